/*
 * Holds an Inspector-assignable UnityEvent on a component marked to run in edit mode; the
 * component itself never invokes it.
 */
using UnityEngine;
using UnityEngine.Events;

[ExecuteInEditMode]
public class ExecuteInEditorMethodHandler : MonoBehaviour
{
    public UnityEvent ExecutingMethod;
}

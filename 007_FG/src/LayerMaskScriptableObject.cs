/*
 * Stores one LayerMask in an asset that several objects can reference.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LayerMaskSO", menuName = "Scriptable Objects/Levels/LayerMask")]
public class LayerMaskScriptableObject : ScriptableObject
{
    public LayerMask layerMask;
}

/*
 * Names the transform a destroy volume removes; when unset, the volume removes this component's
 * own GameObject.
 */
using UnityEngine;

public class LevelEditorDestroyVolumeTarget : MonoBehaviour
{
    [SerializeField]
    private Transform transformToDelete;
    public Transform TransformToDelete => transformToDelete;
}

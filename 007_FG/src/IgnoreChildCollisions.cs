using UnityEngine;

/// <summary>
/// Intended for use where a main collider's children are meant to have
/// separated collider components e.g. segmented flipper obstacles
/// </summary>
public class IgnoreChildCollisions : MonoBehaviour {
    /// <summary>
    /// Main collider whose children should not register collisions with it
    /// </summary>
    [SerializeField]
    private Collider _mainCollider;

    /// <summary>
    /// List of all children colliders in this object and its children
    /// </summary>
    private Collider[] _childColliders;

    /// <summary>
    /// Without a main collider nothing is ignored; colliders added after Start are not covered.
    /// </summary>
    private void Start() {
        if (_mainCollider == null) return;

        // Includes colliders on this object itself, so the main collider is filtered out below.
        _childColliders = GetComponentsInChildren<Collider>();
        foreach (var childCollider in _childColliders) {
            if (childCollider != _mainCollider) {
                Physics.IgnoreCollision(childCollider, _mainCollider);
            }
        }
    }
}

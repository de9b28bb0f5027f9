/*
 * Sets a rigidbody to continuous dynamic collision detection on the game server and to discrete
 * elsewhere, looking on this object or a parent when none is assigned.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class MoveObjectCollisionDetectionSetup : FG.Common.FGBehaviour
{
    [SerializeField] Rigidbody _moveObjectRigidbody;

    // Start is called before the first frame update
    void Start()
    {
        if (_moveObjectRigidbody == null)
            _moveObjectRigidbody = GetComponentInParent<Rigidbody>();

        _moveObjectRigidbody.collisionDetectionMode = GameState.IsGameServer ? CollisionDetectionMode.ContinuousDynamic : CollisionDetectionMode.Discrete;
    }
}

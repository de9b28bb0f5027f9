/*
 * Turns physics for one object on or off as the logical LOD level changes. Rigidbody collision
 * detection, rigidbody interpolation and each listed collider all follow the same threshold test
 * against the config. The original interpolation mode is captured in Awake, so it can be restored
 * when the object comes back in range. This handler never asks to be removed, so it stays
 * subscribed whether or not a client exists.
 */
using FG.Common.LODs;
using MIVAREX.Utility;
using UnityEngine;

public class LogicalLodLevelPhysicsState : MonoBehaviour, ILogicalLodChangedEventHandler
{
    [SerializeField]
    private LodLevelObjectConfig _lodLevelObjectConfig;

    [SerializeField]
    private Rigidbody _rigidbody;

    [SerializeField]
    private Collider[] _colliders;

    private RigidbodyInterpolation _originalRigidbodyInterpolation;

    private void Awake()
    {
        if (_rigidbody != null)
        {
            _originalRigidbodyInterpolation = _rigidbody.interpolation;
        }
    }

    public bool CanPermanentlyDisable(bool hasClient)
    {
        //We don't want to permanently disable this based on having or not having a client
        return false;
    }

    /// <summary>
    /// Every call applies the state in full, with no check against the previous level. Skipping
    /// repeated values is left to the caller.
    /// </summary>
    public void HandleLogicalLodChanged(LodLevel lodLevel)
    {
        var isComponentStateActive = lodLevel <= _lodLevelObjectConfig.LodLevel;

        if (_rigidbody != null)
        {
            _rigidbody.detectCollisions = isComponentStateActive;
            // Out of range, interpolation is set to None. In range, it is restored to the mode
            // captured in Awake.
            _rigidbody.interpolation = isComponentStateActive ? _originalRigidbodyInterpolation : RigidbodyInterpolation.None;
        }

        if (_colliders == null || _colliders.Length == 0)
        {
            return;
        }

        foreach (var c in _colliders)
        {
            if (c == null)
            {
                GDbg.DebugLog($"[LogicalLodLevelPhysicsState] Trying to access null collider in {gameObject.name}. Skip.");
                continue;
            }

            c.enabled = isComponentStateActive;
        }
    }
}

/*
 * Plays a pooled particle effect under _vfxTransform when a player character or ragdoll touches
 * this object. Collision enter and collision stay both go through TryPlayVFX, which needs canPlay
 * set and a collider that GameState resolves to a FallGuysCharacterController on a player or
 * ragdoll layer. Without manual reset, each character triggers the effect once until ResetVFXPool
 * clears the list. With manual reset, the first hit clears canPlay, so other code must set canPlay
 * again before the effect can play.
 */
using System.Collections.Generic;
using FG.Common;
using FG.Common.LODs;
using MIVAREX.Utility;
using UnityEngine;

public class PlayVFXOnFallGuyImpact : FGBehaviour
{
    [SerializeField] private ParticleSystemPool _vfxPool;
    private ParticleSystemPool _vfxPoolInstance;
    [SerializeField] private Transform _vfxTransform;
    [SerializeField] private bool _requireManualReset;

    public bool canPlay;

    private List<FallGuysCharacterController> _fallGuysVFXPlayedFor = new List<FallGuysCharacterController>();

    private void Start()
    {
        // Destroy takes effect at the end of the frame, so the rest of Start still runs on
        // instances without a game client.
        if (!GameState.HasGameClient)
        {
            Destroy(this);
        }

        if (_vfxTransform == null)
        {
            _vfxTransform = transform;
        }

        _vfxPoolInstance = Singleton<ObjectPoolManager>.Instance.GetPool<ParticleSystemPool>(_vfxPool);
    }

    private void OnCollisionEnter(Collision other)
    {
        TryPlayVFX(other);
    }

    private void OnCollisionStay(Collision other)
    {
        TryPlayVFX(other);
    }

    private bool IsValidCollisionObject(Collision other, out FallGuysCharacterController fgcc)
    {
        GameObject go = other.gameObject;
        bool isRagdaolInSolverLayer = go.layer == (int)Layers.PlayerCharacter || go.layer == (int)Layers.PlayerRagdoll;
        bool isRagdaolNotInSolverLayer = go.layer == (int)Layers.Ragdoll;
        bool isRagdollLayer = isRagdaolInSolverLayer || isRagdaolNotInSolverLayer;

        // Both conditions must hold: the collider must map to a character controller, and the hit
        // object must be on one of the three layers above.
        return GameState.IsPlayerOrRagdollCollider(other.collider, out fgcc) && isRagdollLayer;
    }

    private void TryPlayVFX(Collision other)
    {
        FallGuysCharacterController _fgcc;
        if (canPlay && IsValidCollisionObject(other, out _fgcc) && !_fallGuysVFXPlayedFor.Contains(_fgcc))
        {
            _vfxPoolInstance.PlayOneShotAndReturn(Vector3.zero,
                                                  Quaternion.identity,
                                                  _vfxTransform,
                                                  true,
                                                  true,
                                                  true,
                                                  LodLevel.Medium);
            if (_requireManualReset)
            {
                canPlay = false;
                // Clearing the list here means that once canPlay is set again, every character can
                // trigger the effect again.
                _fallGuysVFXPlayedFor.Clear();
            }
            else
            {
                _fallGuysVFXPlayedFor.Add(_fgcc);
            }
        }
    }

    public void ResetVFXPool()
    {
        _fallGuysVFXPlayedFor.Clear();
    }
}

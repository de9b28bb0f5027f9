/*
 * Plays client-side effects when a bounce board launches: an explosion effect chosen by force,
 * plus a fixed tile effect, each played once at a left or right holder. PlayBounceBoardVfx picks
 * the explosion pool by comparing the launch force against the configured thresholds. It then
 * resolves both pool assets to the ObjectPoolManager's live pools and plays a one-shot at the
 * chosen holder's position and rotation.
 */
using FG.Common;
using MIVAREX.Utility;
using System;
using UnityEngine;

public class BounceBoardVFX : FGBehaviour
{
    [SerializeField] private Transform _leftVfxHolder = null;
    [SerializeField] private Transform _rightVfxHolder = null;
    [SerializeField] private Transform _leftTileVfxHolder = null;
    [SerializeField] private Transform _rightTileVfxHolder = null;
    [SerializeField] private BounceBoardVFXThreshold[] _vfxForceThresholds = { };
    [SerializeField] private ParticleSystemPool _vfxTilePool = null;

    private ParticleSystemPool _vfxExplosionPoolInstance = null;
    private ParticleSystemPool _vfxTilePoolInstance = null;

    [Serializable]
    private struct BounceBoardVFXThreshold
    {
        public float ForceThreshold;
        public ParticleSystemPool VfxPool;
    }

    public void PlayBounceBoardVfx(float launchForce, int direction)
    {
        // Returns at once on the game server, so no pools are fetched there.
        if (GameState.IsGameServer) return;

        ParticleSystemPool vfxPool = GetVfxPool(launchForce);
        _vfxExplosionPoolInstance = 
            Singleton<ObjectPoolManager>.Instance.GetPool(vfxPool);

        _vfxTilePoolInstance =
            Singleton<ObjectPoolManager>.Instance.GetPool(_vfxTilePool);

        if (_vfxExplosionPoolInstance != null)
        {
            // Direction 0 selects the right holders; every other value selects the left ones.
            Transform bounceVfxHolder = direction == 0 ? _rightVfxHolder : _leftVfxHolder;
            _vfxExplosionPoolInstance.PlayOneShotAndReturn(bounceVfxHolder.position, bounceVfxHolder.rotation);
        }

        if (_vfxTilePoolInstance != null)
        {
            Transform tileVfxHolder = direction == 0 ? _rightTileVfxHolder : _leftTileVfxHolder;
            _vfxTilePoolInstance.PlayOneShotAndReturn(tileVfxHolder.position, tileVfxHolder.rotation);
        }
    }

    /// <summary>
    /// Needs at least one threshold, since element 0 is the starting choice and also the result
    /// when no later entry qualifies. An entry replaces the choice only if the force is strictly
    /// above its threshold and that threshold is higher than the current one. Example: thresholds
    /// 0, 5, 10 with force 7 pick 5; force exactly 5 picks 0.
    /// </summary>
    private ParticleSystemPool GetVfxPool(float impulseVelocity)
    {
        // Find the max threshold in the list thats under a certain force
        BounceBoardVFXThreshold SortedThreshold = _vfxForceThresholds[0];

        foreach (BounceBoardVFXThreshold threshold in _vfxForceThresholds)
        {
            if (impulseVelocity > threshold.ForceThreshold  && threshold.ForceThreshold > SortedThreshold.ForceThreshold)
            {
                SortedThreshold = threshold;
            }
        }

        return SortedThreshold.VfxPool;
    }
}

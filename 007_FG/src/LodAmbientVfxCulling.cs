/*
 * Turns a fixed set of ambient particle systems on or off as the LOD manager reports level
 * changes. Awake cleans the serialized list and decides whether the component should live at all.
 * Without a game client, or with a Disabled platform level, it stops the particles and removes
 * itself. Otherwise it subscribes to LodManager, which then calls SetLod and SetLogicalLod. Only
 * the visual LOD affects the particles. They play while the reported level is at or below the
 * platform's configured level in enum order.
 */
using System.Collections.Generic;
using FG.Common;
using FG.Common.LODs;
using UnityEngine;

public class LodAmbientVfxCulling : FGBehaviour, ILODAware, ILODSetter
{
    [SerializeField]
    private List<ParticleSystem> _particleSystems;

    [SerializeField]
    private PlatformBasedLod _platformBasedLod;

    /// <summary>
    /// Starts true to match particles that are assumed to be playing, so the first in-range level
    /// changes nothing.
    /// </summary>
    private bool _isParticleActive = true;

    public int LODSubscribeIndex { get; set; } = -1;

    public Vector3 LODPosition => CachedTransform.position;

    public Vector3 LODExtents => Vector3.zero;

    /// <summary>
    /// Starts at the enum's default value, so a first SetLod with that same value returns early.
    /// </summary>
    private LodLevel _currentLodLevel;
    private LodLevel _currentLogicalLodLevel;

    private bool _hasRegistered;

    private void Awake()
    {
      // Null entries are removed in place. The index is stepped back so the element that shifts
      // into the freed slot is still checked.
      for (int i = 0; i < _particleSystems.Count; i++)
      {
        ParticleSystem ps = _particleSystems[i];
        if (ps == null)
        {
          Debug.LogWarning("[LodAmbientVfxCulling] Serialized Particle System is null");
          _particleSystems.Remove(ps);
          i--;
          continue;
        }

        if (ps.emission.burstCount > 0)
        {
          Debug.LogWarning("[LodAmbientVfxCulling] Serialized Particle System contains bursts which is not preferable for ambient VFX");
        }
      }

      if (!GameState.HasGameClient || _platformBasedLod.LodLevel == LodLevel.Disabled)
      {
        SetParticleSystemsActiveState(false);
        Destroy(this);
        return;
      }

      // _hasRegistered records the subscription so that OnDestroy unsubscribes only after a
      // successful Subscribe, and not after the early Destroy above.
      LodManager.Instance.Subscribe(this);
      _hasRegistered = true;
    }

    private void OnDestroy()
    {
      if (_hasRegistered)
      {
        LodManager.Instance.Unsubscribe(this);
      }
    }

    public void SetLod(LodLevel lod)
    {
      if (_currentLodLevel == lod)
      {
        return;
      }
      _currentLodLevel = lod;
      CheckForParticleActiveStateChange();
    }

    public void SetLogicalLod(LodLevel lod)
    {
      if (_currentLogicalLodLevel == lod)
      {
        return;
      }

      _currentLogicalLodLevel = lod;
    }

    private void CheckForParticleActiveStateChange()
    {
        // Active while the current level does not exceed the platform threshold. The particle
        // systems are touched only when this result flips.
        bool newParticleState = _currentLodLevel <= _platformBasedLod.LodLevel;
        if (_isParticleActive == newParticleState)
        {
            return;
        }

        _isParticleActive = newParticleState;
        SetParticleSystemsActiveState(_isParticleActive);
    }

    private void SetParticleSystemsActiveState(bool isActive)
    {
        foreach (ParticleSystem particleSystem in _particleSystems)
        {
            if (isActive)
            {
                // The true argument makes Play and Stop include child particle systems.
                particleSystem.Play(true);
            }
            else
            {
                particleSystem.Stop(true);
            }
        }
    }
}

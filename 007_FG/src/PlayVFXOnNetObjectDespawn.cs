/*
 * Plays a pooled particle effect at this object's position and rotation when its own network
 * object is unspawned. Start disables the component when there is no game client, unless the level
 * editor is active. It then resolves the pool instance and subscribes to the manager's unspawn
 * event only when a MIVAREXNetObject is on the same GameObject. After that, OnEnable and OnDisable
 * add and remove the handler, and the handler filters the manager-wide event down to this object.
 */
using FG.Common;
using FG.Common.Fraggle;
using FG.Common.LODs;
using MIVAREX.Utility;
using UnityEngine;

public class PlayVFXOnNetObjectDespawn : FGBehaviour
{
    [SerializeField, Tooltip("Particle pool to play when this object is despawned")]
    private ParticleSystemPool _despawnVfxPool;
    private ParticleSystemPool _despawnVfxPoolInstance;
    private MIVAREXNetObject _netObject;
    private MIVAREXNetObjectManager _netObjectManager;
    private bool _hasNetObject;

    private void Start()
    {
        if (!GameState.HasGameClient &&
            !Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
        {
            enabled = false;
            return;
        }

        GDbg.assert(_despawnVfxPool != null, "Despawn VFX is missing on PlayVFXOnDespawn component!", gameObject);
        _despawnVfxPoolInstance = Singleton<ObjectPoolManager>.Instance.GetPool<ParticleSystemPool>(_despawnVfxPool);
        GDbg.assert(_despawnVfxPoolInstance != null, "Despawn VFX " + _despawnVfxPool.name + " is not instantiated for PlayVFXOnDespawn component", gameObject);

        _netObjectManager = GameStateView.Instance.GetNetObjectManager;

        if (TryGetComponent(out _netObject))
        {
            _hasNetObject = true;
            // OnEnable already ran before Start, while _hasNetObject was still false, so the first
            // subscription has to happen here.
            _netObjectManager.OnUnspawnNetObject += OnAnyNetObjectUnspawned;
        }
    }

    private void OnEnable()
    {
        if (_hasNetObject)
        {
            _netObjectManager.OnUnspawnNetObject += OnAnyNetObjectUnspawned;
        }
    }

    private void OnDisable()
    {
        if (_hasNetObject)
        {
            _netObjectManager.OnUnspawnNetObject -= OnAnyNetObjectUnspawned;
        }
    }

    private void OnAnyNetObjectUnspawned(MIVAREXNetObject netObject)
    {
        if (netObject == _netObject)
        {
            PlayImmediately();
        }
    }

    public void PlayImmediately()
    {
        _despawnVfxPoolInstance.PlayOneShotAndReturn(CachedTransform.position, CachedTransform.rotation, LodLevel.High, forcePlay: true);
    }
}

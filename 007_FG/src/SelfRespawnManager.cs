/*
 * Relays self-respawn effects over the network by a shared RMI singleton ID. A SelfRespawnerFX
 * calls a Send method, which invokes a registered remote method on every peer with the requester's
 * NetID. Each peer then looks up its own SelfRespawnerFX by that ID in a dictionary filled through
 * Register and Deregister. Requests carrying an invalid NetID are dropped before sending.
 */
using System.Collections.Generic;
using FG.Common;
using FG.Common.Network;
using UnityEngine;


public class SelfRespawnManager : RMIBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake. Any later instance destroys its own GameObject.
    /// </summary>
    public static SelfRespawnManager Instance;
    public static bool HasInstance => Instance != null;

    /// <summary>
    /// Stays -1 until RegisterRemoteMethods stores the index that InvokeMethodEverywhere uses for
    /// the matching handler.
    /// </summary>
    private int _respawnVFXIndex = -1;
    private int _toggleRenderersAndCollidersIndex = -1;

    private Dictionary<uint, SelfRespawnerFX> _selfRespawners = new Dictionary<uint, SelfRespawnerFX>();

    public SelfRespawnManager() : base(RMIBehaviourManager.RMISingletonID.SelfRespawnerRMI)
    {
    }

    protected override void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            DestroyImmediate(gameObject);
        }
        
        base.Awake();
    }

    protected override void RegisterRemoteMethods()
    {
        // The position travels as three floats because the registered remote signature is (uint,
        // float, float, float). PlayRespawnVFX rebuilds the Vector3.
        _respawnVFXIndex = RegisterRemoteMethod(nameof(PlayRespawnVFX), typeof(System.Action<uint, float, float, float>));
        _toggleRenderersAndCollidersIndex = RegisterRemoteMethod(nameof(ToggleRenderersAndColliders), typeof(System.Action<uint, bool>));
    }

    public void SendPlayRespawnVFXEvent(SelfRespawnerFX requester, Vector3 pos)
    {
        if (requester.NetID != (uint)MIVAREXNetID.Invalid)
        {
            InvokeMethodEverywhere(_respawnVFXIndex, requester.NetID, pos.x, pos.y, pos.z);
        }
    }
    
    public void SendToggleRenderersAndColliders(SelfRespawnerFX requester, bool state)
    {
        if (requester.NetID != (uint)MIVAREXNetID.Invalid)
        {
            InvokeMethodEverywhere(_toggleRenderersAndCollidersIndex, requester.NetID, state);
        }
    }

    /// <summary>
    /// Keyed by NetID. A second respawner with the same ID is ignored, so the first one keeps
    /// receiving calls.
    /// </summary>
    public void RegisterSelfRespawnerFX(SelfRespawnerFX selfRespawnerFX)
    {
        if (_selfRespawners.ContainsKey(selfRespawnerFX.NetID) == false)
        {
            _selfRespawners.Add(selfRespawnerFX.NetID, selfRespawnerFX);
        }
    }

    public void DeregisterSelfRespawnerFX(SelfRespawnerFX selfRespawnerFX)
    {
        if (selfRespawnerFX.NetID != (uint)MIVAREXNetID.Invalid)
        {
            _selfRespawners.Remove(selfRespawnerFX.NetID);
        }
    }

    /// <summary>
    /// On each receiving peer, an ID with no registered respawner is ignored without error.
    /// </summary>
    private void PlayRespawnVFX(uint id, float x, float y, float z)
    {
        if (_selfRespawners.TryGetValue(id, out SelfRespawnerFX selfrespawner))
        {
            selfrespawner.PlayRespawnVFX(new Vector3(x, y, z));
        }
    }

    private void ToggleRenderersAndColliders(uint id, bool state)
    {
        if (_selfRespawners.TryGetValue(id, out SelfRespawnerFX selfrespawner))
        {
            selfrespawner.ToggleRenderersAndColliders(state);
        }
    }
}

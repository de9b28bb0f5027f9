/*
 * Plays respawn effects for an object that respawns itself, and hides the object while it is gone.
 * The Request methods act directly in the level editor. On the game server they go through
 * SelfRespawnManager instead, which this object registers with once it has spawned on the network
 * and leaves on unspawn or destroy. PlayRespawnVFX and ToggleRenderersAndColliders do the actual
 * work. Hiding disables child renderers and turns child colliders into triggers after saving their
 * previous trigger flags. Showing waits one physics step before restoring them, and each toggle
 * drops any carried object.
 */
using FG.Common;
using FG.Common.Fraggle;
using MIVAREX.Utility;
using UnityEngine;

public class SelfRespawnerFX : FGBehaviour, IPostSpawnListener, IPreUnspawnListener
{
    [SerializeField] private ParticleSystemPool _respawnParticleSystemPool;
    [SerializeField] [AudioEvent] private string _respawnSFX;
    [SerializeField] private Transform _particleOffsetPosition;
    [SerializeField] private CarryObject _carryObject;

    public static readonly WaitForFixedUpdate WaitForFixedUpdate = new WaitForFixedUpdate();

    private Renderer[] _renderers;
    private Collider[] _colliders;

    private bool[] _previousCollidersState;

    private MIVAREXNetObject _netObject;
    /// <summary>
    /// Before spawn finishes, and after unspawn, this gives MIVAREXNetID.Invalid.
    /// </summary>
    public uint NetID => (uint)(_netObject?.NetID ?? MIVAREXNetID.Invalid);

    protected void Awake()
    {
        if (string.IsNullOrEmpty(_respawnSFX))
        {
            // An empty SFX field falls back to the shared respawn audio event.
            _respawnSFX = AudioManager.EventMasterData.Respawn.GetAudioEvent(false);
        }

        _renderers = GetComponentsInChildren<Renderer>();
        _colliders = GetComponentsInChildren<Collider>();
        // There is one slot per collider found in Awake, indexed in step with _colliders.
        // Colliders added later are not tracked.
        _previousCollidersState = new bool[_colliders.Length];
    }

    private void OnDestroy()
    {
        if (_netObject != null && SelfRespawnManager.HasInstance)
        {
            SelfRespawnManager.Instance.DeregisterSelfRespawnerFX(this);
        }
    }

    public void RequestPlayRespawnVFX(Vector3 pos)
    {
        // The editor path runs locally. Outside the editor only the game server forwards the
        // request, so a call on a client does nothing.
        if (FraggleCommonManager.Instance.IsInLevelEditor)
        {
            PlayRespawnVFX(pos);
        }
        else if (GameState.IsGameServer && SelfRespawnManager.HasInstance)
        {
            SelfRespawnManager.Instance.SendPlayRespawnVFXEvent(this, pos);
        }
    }

    public void RequestToggleRenderersAndColliders(bool state)
    {
        if (FraggleCommonManager.Instance.IsInLevelEditor)
        {
            DoToggleRenderersAndColliders(state);
        }
        else if (GameState.IsGameServer && SelfRespawnManager.HasInstance)
        {
            SelfRespawnManager.Instance.SendToggleRenderersAndColliders(this, state);
        }
    }

    public void PlayRespawnVFX(Vector3 pos)
    {
        // Without a particle pool, neither the particles nor the sound play.
        if (_respawnParticleSystemPool != null)
        {
            var respawnParticlePos = pos;
            if (_particleOffsetPosition != null)
            {
                // The offset transform's position, in this object's local space, is added to pos,
                // so the particles appear at the same relative spot at the respawn location.
                respawnParticlePos += transform.InverseTransformPoint(_particleOffsetPosition.transform.position);
            }

            ObjectPoolManager.Instance.PlayOneShotAndReturn(_respawnParticleSystemPool, respawnParticlePos, Quaternion.identity);

            // The SFX is short enough to play even if gameobject needs to activate
            AudioManager.PlayOneShot(_respawnSFX, respawnParticlePos);
        }
    }

    public void ToggleRenderersAndColliders(bool state)
    {
        if (state)
        {
            // When turning mesh on, need to wait for physics.
            // If we don't wait we can respawn into the ceiling
            StartCoroutine(ToggleRenderersAndCollidersAfterPhysics(state));
        }
        else
        {
            DoToggleRenderersAndColliders(state);
        }
    }

    private System.Collections.IEnumerator ToggleRenderersAndCollidersAfterPhysics(bool state)
    {
        // Uses the shared static wait object and resumes after the next physics step.
        yield return WaitForFixedUpdate;
        DoToggleRenderersAndColliders(state);
    }

    private void DoToggleRenderersAndColliders(bool state)
    {
        if (!_renderers.IsNullOrEmpty())
        {
            foreach (var r in _renderers)
            {
                r.enabled = state;
            }
        }

        if (!_colliders.IsNullOrEmpty())
        {
            for (var i = 0; i < _colliders.Length; i++)
            {
                Collider col = _colliders[i];
                if(col == null)
                    continue;
                
                // Turning on restores the flags saved by the most recent turn-off. Before any
                // turn-off, every saved flag is false.
                if (state)
                {
                    // Restore the previous state
                    col.isTrigger = _previousCollidersState[i];
                }
                else
                {
                    // Store and set collider to trigger so it doesn't interact with players
                    _previousCollidersState[i] = col.isTrigger;
                    col.isTrigger = true;
                }
            }
        }

        // This runs for both states and forces any carrier to release the object with zero
        // velocity and no delay.
        if (_carryObject != null)
            _carryObject.StopCarryImmediately(_carryObject.CarriedByCharacter, Vector3.zero, false, 0f);
    }

    public void OnSpawnFinished(MIVAREXNetObject netObject)
    {
        // Registration needs a net object, so a null one leaves this component unregistered.
        _netObject = netObject;
        if (_netObject != null && SelfRespawnManager.HasInstance)
        {
            SelfRespawnManager.Instance.RegisterSelfRespawnerFX(this);
        }
    }

    public void OnUnspawnBegin(MIVAREXNetObject netObject)
    {
        if (_netObject != null && SelfRespawnManager.HasInstance)
        {
            SelfRespawnManager.Instance.DeregisterSelfRespawnerFX(this);
        }
        // Clearing the reference stops OnDestroy from deregistering a second time.
        _netObject = null;
    }
}

/*
 * Tracks whether the local player is in a vacuum tube, and keeps one contributor registered with
 * AudioMixing for the tube loop while they are. The loop starts on entering this trigger or the
 * linked end trigger. It stops on leaving the end trigger, when the local player unspawns, when
 * level audio is blocked, or when this object is destroyed.
 */
using FG.Common;
using FG.Common.Audio;
using FG.Common.LODs;
using MIVAREX.Utility;
using UnityEngine;

public class VacuumStartAudio : FGBehaviour
{
    /// <summary>
    /// Callers check this before a start, and EndVacuumTubeLoopIfPlaying checks it before removing,
    /// so a contributor is only removed after one was added.
    /// </summary>
    bool _isPlayerLoopPlaying;
    public bool IsPlayerInVacuum { get => _isPlayerLoopPlaying; }

    void Start()
    {
        GameState.GetNetObjectManager.OnPlayerUnspawned += HandlePlayerUnspawned;
    }

    private void OnDestroy()
    {
        if(GameState != null)
        {
            var networkObjectManager = GameState.GetNetObjectManager;
            if(networkObjectManager != null)
            {
                networkObjectManager.OnPlayerUnspawned -= HandlePlayerUnspawned;
            }
        }

        // Ending the loop here keeps the contributor from staying registered after the component
        // is gone.
        EndVacuumTubeLoopIfPlaying();
    }

    private void Update()
    {
        //if can't play, any sound that is part of the vacuum tube will stop
        if (!AudioManager.CanLevelElementPlayAudio())
        {
            EndVacuumTubeLoopIfPlaying();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        FallGuysCharacterController fgcc = null;
        if (!_isPlayerLoopPlaying && GameState.IsPlayerCollider(other, out fgcc))
        {
            if (fgcc.IsLocalPlayer)
            {
                StartVacuumTubeLoop(fgcc);
                fgcc.CacheVactubeAudio(this);
            }
        }
    }
    void HandlePlayerUnspawned(FallGuysCharacterController fgcc)
	{
        if (fgcc.IsLocalPlayer)
        {
            EndVacuumTubeLoopIfPlaying();
        }
    }

    public void StartVacuumTubeLoop(FallGuysCharacterController fgcc)
    {
        AudioManager.PlayOneShot(AudioManager.EventMasterData.VacuumTubeSuction, fgcc.CachedTransform.position); //the 2D event is cancelled out by the 3D event by default

        AudioMixing.Instance.AddVacuumTubesLoopContributor();
        _isPlayerLoopPlaying = true;
    }

    public void EndVacuumTubeLoopIfPlaying()
    {
        if (_isPlayerLoopPlaying)
        {
            AudioMixing.Instance.RemoveVacuumTubesLoopContributor();
            _isPlayerLoopPlaying = false;
        }
    }
}

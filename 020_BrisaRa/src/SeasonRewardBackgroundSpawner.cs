/*
 * Drives the season-rewards backdrop from broadcast events while the component is enabled. The
 * shown event instantiates the celebration VFX prefab as the last child and starts a looping audio
 * event. The celebration event plays the particles. The hidden event triggers a fade-out
 * animation, destroys the instance after a delay and stops the loop.
 */
using UnityEngine;
using FMOD.Studio;
using Events;

public partial class SeasonRewardBackgroundSpawner : MonoBehaviour
{
    private const string kFadeOutTrigger = "FadeOut";
    /// <summary>
    /// The FadeOut animation gets two seconds to play before the instance is removed.
    /// </summary>
    private const float kBackgroundDestroyDelay = 2.0f;

    /* Inspector fields */
    [SerializeField]
    private SeasonRewardBackgroundVFXController _celebrationVFXControllerPrefab;
    
    /* Private attributes */
    private EventSystem.Handle _spawnSeasonRewardsBackground;
    private EventSystem.Handle _playCelebrationVFX;
    private EventSystem.Handle _destroySeasonRewardsBackground;
    private SeasonRewardBackgroundVFXController _celebrationVFXControllerInstance;
    private EventInstance _loopAudioEvent;

    /* Monobehaviour methods */
    private void OnEnable()
    {
        _spawnSeasonRewardsBackground = Broadcaster.Instance.Register<OnSeasonRewardsScreenShown>(SpawnSeasonRewardsBackground);
        _playCelebrationVFX = Broadcaster.Instance.Register<OnPlayCelebrationVFX>(PlayCelebrationVFX);
        // The handles are kept so OnDisable can deregister all three listeners. Events broadcast
        // while the component is disabled are not received.
        _destroySeasonRewardsBackground = Broadcaster.Instance.Register<OnSeasonRewardsScreenHidden>(DestroySeasonRewardsBackground);
    }
    
    private void OnDisable()
    {
        Broadcaster.Instance.Deregister(_spawnSeasonRewardsBackground);
        Broadcaster.Instance.Deregister(_playCelebrationVFX);
        Broadcaster.Instance.Deregister(_destroySeasonRewardsBackground);
    }
    
    private void SpawnSeasonRewardsBackground(OnSeasonRewardsScreenShown evt)
    {
        if (_celebrationVFXControllerPrefab != null)
        {
            _celebrationVFXControllerInstance = Instantiate(_celebrationVFXControllerPrefab, transform);
            _celebrationVFXControllerInstance.transform.SetAsLastSibling();
        }
        
        EventInstance? loopAudioEvent = AudioManager.CreateAudioEvent(
            AudioManager.EventMasterData.SeasonPassPurchaseRewardsLoop, Vector3.zero);
         
        // If the audio event cannot be created, the loop field keeps its earlier value and nothing
        // new starts.
        if (loopAudioEvent.HasValue)
        {
            _loopAudioEvent = loopAudioEvent.Value;
            _loopAudioEvent.start();
        }
    }

    private void PlayCelebrationVFX(OnPlayCelebrationVFX evt)
    {
        if (_celebrationVFXControllerInstance != null && _celebrationVFXControllerInstance.Particle != null)
        {
            _celebrationVFXControllerInstance.Particle.Play(true);
        }
    }

    private void DestroySeasonRewardsBackground(OnSeasonRewardsScreenHidden evt)
    {
        if (_celebrationVFXControllerInstance != null)
        {
            _celebrationVFXControllerInstance.SetAnimationTrigger(kFadeOutTrigger);
            // The field still points at the instance until the next show replaces it, so a
            // celebration event during the fade can still play particles.
            Destroy(_celebrationVFXControllerInstance.gameObject, kBackgroundDestroyDelay);
            AudioManager.StopAudioEvent(ref _loopAudioEvent, false);
        }
    }
}

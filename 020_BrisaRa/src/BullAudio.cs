/*
 * Plays a bull's looping idle sound while ShouldPlayAudio holds, and plays one-shot sounds driven
 * by the charge events of its RMI controller. Update compares this frame's in-range result with
 * the last one and starts or stops the loop only when the result changes. A charge build-up plays
 * a load sound at once and an attack sound after the charge time. That delayed sound is cancelled
 * by a new build-up or by the end of the charge.
 */
using System.Collections;
using FG.Common;
using FMOD.Studio;
using Levels;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UnityEngine;

public class BullAudio : FGBehaviour
{
    [SerializeField]
    private COMMON_BullRMIController _controller = null;
    [SerializeField]
    private Transform _transformOverride = default;
    [SerializeField]
    private Rigidbody _rigidbodyOverride = default;
    [SerializeField]
    private float _maxDistanceToListenerToPlaySound = 60.0f;

    private EventInstance _loopEvt;
    /// <summary>
    /// This is last frame's result, used to detect the moment the loop should start or stop.
    /// </summary>
    private bool _lastLoopFulfilledCondition = false;
    private float _maxDistanceToListenerToPlaySoundSqr = 0f;
    /// <summary>
    /// This is the pending delayed attack sound, kept so it can be stopped.
    /// </summary>
    private Coroutine _chargeCoroutine = null;

    #region MonoBehaviour Functions
    void Start()
    {
        if (_transformOverride == null)
        {
            _transformOverride = CachedTransform;
        }

        if (_rigidbodyOverride == null)
        {
            _rigidbodyOverride = GetComponent<Rigidbody>();
        }

        // The limit is squared once so ShouldPlayAudio can compare squared distances. The default
        // 60 becomes 3600.
        _maxDistanceToListenerToPlaySoundSqr = _maxDistanceToListenerToPlaySound * _maxDistanceToListenerToPlaySound;
    }

    /// <summary>
    /// The handlers are subscribed here and removed in OnDisable, so a disabled bull gets no charge
    /// callbacks.
    /// </summary>
    private void OnEnable()
    {
        _controller.OnBuildUpCharge += ChargeBuildUpAudio;
        _controller.OnEndCharge += ChargeEnd;
        _controller.OnCancelCharge += ChargeCancelAudio;
    }

    private void OnDisable()
    {
        // Stopping the loop here means the next enable finds _lastLoopFulfilledCondition still
        // true. It will not restart the loop until the condition drops and rises again.
        AudioManager.StopAudioEvent(ref _loopEvt);
        
        _controller.OnBuildUpCharge -= ChargeBuildUpAudio;
        _controller.OnEndCharge -= ChargeEnd;
        _controller.OnCancelCharge -= ChargeCancelAudio;
    }

    private void Update()
    {
        bool shouldPlayLoopAudio = ShouldPlayAudio();

        // Start
        if (shouldPlayLoopAudio && !_lastLoopFulfilledCondition)
        {
            StartLoopAudio();
        }
        // Stop
        else if (_lastLoopFulfilledCondition && !shouldPlayLoopAudio)
        {
            AudioManager.StopAudioEvent(ref _loopEvt);
        }

        _lastLoopFulfilledCondition = shouldPlayLoopAudio;
    }
    #endregion

    #region Game Functions
    private void StartLoopAudio()
    {
        var evt = AudioManager.CreateAudioEventAttached(AudioManager.EventMasterData.BullIdle, _transformOverride, _rigidbodyOverride);
        if (evt != null)
        {
            _loopEvt = evt.Value;
            _loopEvt.start();
        }
    }

    /// <summary>
    /// This returns false when the level gate refuses, or when the listener is farther from
    /// _transformOverride than the limit.
    /// </summary>
    private bool ShouldPlayAudio()
    {
        if (!AudioManager.CanLevelElementPlayAudio(false))
        {
            return false;
        }

        var soundToListenerPosDiff = (Singleton<AudioManager>.Instance.Listener.transform.position - _transformOverride.position).sqrMagnitude;

        return soundToListenerPosDiff <= _maxDistanceToListenerToPlaySoundSqr;
    }
    #endregion

    #region Event Callbacks
    /// <summary>
    /// Unlike the cancel sound, the build-up sounds skip the distance check.
    /// </summary>
    public void ChargeBuildUpAudio(float chargeTime)
    {
        AudioManager.PlayOneShotAttached(AudioManager.EventMasterData.BullLoadAttack, gameObject);
        // A new build-up replaces any pending attack sound, so only one is ever queued.
        if(_chargeCoroutine != null)
        {
            StopCoroutine(_chargeCoroutine);
        }
        _chargeCoroutine = StartCoroutine(ChargeAudioAfterSeconds());

        // This local coroutine captures chargeTime, so the attack sound lands exactly that many
        // seconds after the build-up.
        IEnumerator ChargeAudioAfterSeconds()
        {
            yield return CoroutineUtils.WaitForSeconds.Get(chargeTime);
            AudioManager.PlayOneShotAttached(AudioManager.EventMasterData.BullAttack, gameObject);
        };
    }

    public void ChargeCancelAudio()
    {
        if (!ShouldPlayAudio())
        {
            return;
        }

        AudioManager.PlayOneShotAttached(AudioManager.EventMasterData.BullAttackEnd, gameObject);
    }

    /// <summary>
    /// Ending the charge only cancels a pending attack sound and plays nothing itself.
    /// </summary>
    public void ChargeEnd(float maxSpeed)
    {
        if (_chargeCoroutine != null)
        {
            StopCoroutine(_chargeCoroutine);
        }
    }
    #endregion
}

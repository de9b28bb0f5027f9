/*
 * Drives the sounds of one blast ball by listening to global blast ball events and ignoring any
 * that name another object. Activation and alarm sounds play only when ShouldPlayAudio allows it.
 * While activated, Update feeds the activation event a progress value from 0 to 1 based on the
 * countdown. Otherwise Update hands the ball's position to the shared idle audio helper. Explosion
 * and spawn reset both key off the activation event and restart the idle cooldown, while disabling
 * only keys it off.
 */
using FG.Common;
using FG.Common.Audio;
using FMOD.Studio;
using FMODUnity;
using Levels.Obstacles;
using UnityEngine;

public class BlastBallAudio : FGBehaviour, IRandomIdleAudio, IDistanceLimitAudio
{
    // Max distance to listener
    private const float _maxDistanceToListenerToPlaySound = 100.0f;
    
    /// <summary>
    /// These serialized idle settings are exposed through the read-only properties below for the
    /// random idle audio helpers.
    /// </summary>
    [SerializeField]
    private float _idleAudioMinCheckPeriod = 3f;
    [SerializeField]
    private float _idleAudioCheckPeriod = 10f;
    [Range(0f, 1.0f)]
    [SerializeField]
    private float _idleAudioCheckChance = 0.5f;
    [SerializeField]
    private float _idleAudioCheckCooldown = 0f;
    [SerializeField]
    private Rigidbody _rigidbodyOverride = null;

    [SerializeField]
    [AudioEvent]
    private string _activationAudioEvent = null;
    [SerializeField]
    [AudioEvent]
    private string _alarmAudioEvent = null;
    [SerializeField]
    [AudioEvent]
    private string _idleAudioEvent = null;

    /// <summary>
    /// _activated switches Update from idle sounds to activation progress. It is set only when an
    /// activation event was actually requested.
    /// </summary>
    private bool _activated = false;
    private float _activationDuration = 0f;
    private float _activationTimeRemaining = 0f;

    private float _idleAudioCheckTimeRemaining = 0f;
    private float _idleAudioCheckCooldownRemaining = 0f;

    /// <summary>
    /// This holds the looping activation event until StopExplodingAudio keys it off.
    /// </summary>
    private EventInstance _evtInstance;

    public float MinCheckPeriod => _idleAudioMinCheckPeriod;
    public float CheckPeriod => _idleAudioCheckPeriod;
    public float CheckChance => _idleAudioCheckChance;
    public float CheckCooldown => _idleAudioCheckCooldown;
    public string AudioEvent => _idleAudioEvent;
    /// <summary>
    /// These settable properties hold per-object state for the idle and distance interfaces, which
    /// this class does not set directly.
    /// </summary>
    public float CheckTimeRemaining { get ; set; }
    public float CheckCooldownRemaining { get; set; }
    public StudioListener Listener { get; set; }
    public Transform ObjectTransform { get; private set; }
    public float MaxDistanceToListenerToPlaySound => _maxDistanceToListenerToPlaySound;
    public float MaxDistanceToListenerToPlaySoundSqr { get; set; }


    void Start()
    {
        Events.Broadcaster.Instance.Register<OnBlastBallActivated>(OnActivated);
        Events.Broadcaster.Instance.Register<OnBlastBallAlarm>(OnAlarm);
        Events.Broadcaster.Instance.Register<OnBlastBallExploded>(OnExploded);
        Events.Broadcaster.Instance.Register<OnBlastBallSpawnReset>(OnSpawnReset);

        // This runs before the idle setup, so the distance state exists when InitIdleAudio and the
        // first Update use it.
        this.InitDistanceLimit();
        // An empty override falls back to this object's Rigidbody. If there is none,
        // ObjectTransform uses this transform instead.
        if (_rigidbodyOverride == null)
        {
            _rigidbodyOverride = GetComponent<Rigidbody>();
        }

        if(_rigidbodyOverride != null)
        {
            ObjectTransform = _rigidbodyOverride.transform;
        }
        else
        {
            ObjectTransform = transform;
        }
        
        // Initialise idle audio
        this.InitIdleAudio();
    }

    private void OnDestroy()
    {
        Events.Broadcaster.Instance.Deregister<OnBlastBallActivated>(OnActivated);
        Events.Broadcaster.Instance.Deregister<OnBlastBallAlarm>(OnAlarm);
        Events.Broadcaster.Instance.Deregister<OnBlastBallExploded>(OnExploded);
        Events.Broadcaster.Instance.Deregister<OnBlastBallSpawnReset>(OnSpawnReset);
    }

    /// <summary>
    /// Disabling stops the activation sound but leaves the idle cooldown alone.
    /// </summary>
    public void OnDisable()
    {
        StopExplodingAudio();
    }

    private void Update()
    {
        // Blast Activation
        if (_activated)
        {
            // The countdown is clamped at zero, so the progress value stops at 1 rather than going
            // past it.
            _activationTimeRemaining = Mathf.Max(_activationTimeRemaining - Time.deltaTime, 0f);
            
            if (_evtInstance.isValid())
            {
                // For example, a 4 s activation with 1 s left sends 1 − 1/4 = 0.75.
                _evtInstance.setParameterByName(AudioManager.EventMasterData.BlastBallActivateParam, 1f - (_activationTimeRemaining / _activationDuration));
            }
        }
        else
        {

            // Idle audio
            this.UpdateIdleAudio(ObjectTransform.position, this.ShouldPlayAudio());
        }
    }

    public void OnActivated(OnBlastBallActivated evt)
    {
        // Every blast ball receives every broadcast, so each handler first filters on its own
        // GameObject.
        if (evt.ThisBlastBall != gameObject)
        {
            return;
        }

        if (this.ShouldPlayAudio())
        {
            if (!string.IsNullOrEmpty(_activationAudioEvent))
            {
                // The timing is stored only when a sound will play. Otherwise _activated stays
                // false and Update keeps running idle audio.
                _activated = true;
                _activationDuration = evt.ActivatedTime;
                _activationTimeRemaining = evt.ActivatedTime;

                var audioEvt = AudioManager.CreateAudioEventAttached(_activationAudioEvent, _rigidbodyOverride.transform, _rigidbodyOverride); // Use this instead of attachedGameObject for fmod collider reasons
                if (audioEvt != null)
                {
                    _evtInstance = audioEvt.Value;
                    _evtInstance.setParameterByName(AudioManager.EventMasterData.BlastBallActivateParam, 0.0f);
                    _evtInstance.start();
                }
            }
        }
    }

    public void OnAlarm(OnBlastBallAlarm evt)
    {
        if (evt.ThisBlastBall != gameObject)
        {
            return;
        }

        if (this.ShouldPlayAudio())
        {
            if(!string.IsNullOrEmpty(_alarmAudioEvent))
            {
                // The alarm is fire-and-forget: it is started at the ball's current position and
                // released at once. It takes the same progress value the activation event is
                // currently receiving.
                var audioEvt = AudioManager.CreateAudioEvent(_alarmAudioEvent, _rigidbodyOverride.transform.position);
                if (audioEvt != null)
                {
                    audioEvt.Value.setParameterByName(AudioManager.EventMasterData.BlastBallActivateParam, 1f - (_activationTimeRemaining / _activationDuration));
                    audioEvt.Value.start();
                    audioEvt.Value.release();
                }
            }
        }
    }

    public void OnExploded(OnBlastBallExploded evt)
    {
        if (evt.ThisBlastBall != gameObject)
        {
            return;
        }

        StopExplodingAudio();
        
        // Reset the idle audio cooldown so that it doesn't play too soon after an explosion
        this.ResetIdleAudioCooldown();
    }

    public void OnSpawnReset(OnBlastBallSpawnReset evt)
    {
        if (evt.ThisBlastBall != gameObject)
        {
            return;
        }

        StopExplodingAudio();
        
        // Reset the idle audio cooldown so that it doesn't play too soon after a reset
        this.ResetIdleAudioCooldown();
    }

    /// <summary>
    /// Keying off lets the event finish its tail. Clearing the timing returns Update to idle audio.
    /// </summary>
    private void StopExplodingAudio()
    {
        AudioManager.KeyOffAudioEvent(ref _evtInstance);
        
        _activated = false;
        _activationTimeRemaining = 0f;
        _activationDuration = 0f;
    }
}

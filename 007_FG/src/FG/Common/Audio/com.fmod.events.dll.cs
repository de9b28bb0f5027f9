/*
 * Drives FMOD audio that reacts to gameplay. A singleton mixer reference-counts shared loops,
 * raises combo parameters for drum bounces and speed boosts, and holds a time-attack snapshot.
 * Per-object components cover tentacles, trolley bots and character sounds; static extensions add
 * falling voice lines and randomly timed idle sounds. Components count down their timers in
 * Update, while gameplay code pushes events in through public methods. Playback instances come
 * from AudioManager helpers that return a nullable EventInstance, so every caller checks HasValue
 * before starting one. The define at the top sets FMOD_ENABLED for this file, so calls made here
 * to [Conditional("FMOD_ENABLED")] methods stay compiled in.
 */
#define FMOD_ENABLED

using FMOD.Studio;
using FMODUnity;
using MIVAREX.Utility;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

namespace FG.Common.Audio
{
    /// <summary>
    /// Scene-wide mixer reached through Instance. Looping events are kept in fields so they can be
    /// keyed off or stopped later. One-shot drum events are started and released at once.
    /// </summary>
    public class AudioMixing : MonoBehaviour
    {
        // Static instance for Singleton.
        private static AudioMixing _instance;

        // Mixing Data
        [SerializeField] private AudioMixingData _data;

        /// <summary>
        /// Number of live requests for the gravity-zone loop; the loop instance exists only while
        /// this is above zero.
        /// </summary>
        private int _entitiesWantingGravityZonesEffect = 0;
        private EventInstance _gravityZoneInstance;

        // For tracking when to gently end the combo stuff.
        private float _drumsComboRemainingTimeBetweenBounces = 0;
        /// <summary>
        /// Zero-based step of the drum combo, kept within 0..kDrumsComboNumAudioEvents-1.
        /// </summary>
        private int _drumsComboBounceIndex = 0;

        /// <summary>
        /// One pending cooldown entry for a vacuum-tube hit. As a struct it is copied when read
        /// from the list, so changes must be written back by index.
        /// </summary>
        private struct VacuumAudioCooldownInfo
        {
            public FallGuysCharacterController Character;
            public float TimeRemaining;
        }
        // Vacuum tubes stuff
        private List<VacuumAudioCooldownInfo> _vacuumTubesCooldownList = new List<VacuumAudioCooldownInfo>();
        /// <summary>
        /// Reference count for the vacuum loop, managed the same way as the gravity-zone counter.
        /// </summary>
        private int _entitiesWantingVacuumTubesLoop = 0;
        private EventInstance _vacuumLoopInstance;

        // Speed Boost stuff
        private int _speedBoostComboIndex = 0;
        /// <summary>
        /// Looping speed-boost event; its combo and speed-level parameters are pushed while it is
        /// valid.
        /// </summary>
        private EventInstance _speedBoostLoopInstance;
        /// <summary>
        /// Set once the first boost has tried to create the loop; IncreaseSpeedBoostCombo only
        /// sends the combo parameter while this is true.
        /// </summary>
        private bool _speedBoostActive = false;
        /// <summary>
        /// Character whose boost drives the loop. It is only assigned in IncreaseSpeedBoostCombo,
        /// and ResetSpeedBoost does nothing while it is null.
        /// </summary>
        private FallGuysCharacterController _speedBoostTargetCharacter = null;

        private EventInstance _timeAttackSnapshot;

        public static AudioMixing Instance { get { return _instance; } }
        /// <summary>
        /// Lets callers tell whether the speed-boost loop is still a live FMOD handle, for example
        /// to choose between the first-boost and subsequent-boost paths.
        /// </summary>
        public bool IsSpeedBoostLoopInstanceValid() { return _speedBoostLoopInstance.isValid(); }

        #region Consts
        /// <summary>
        /// A drum bounce must follow the previous one within this many seconds, or the combo drops
        /// back to step 0.
        /// </summary>
        private const float kDrumsComboMaxTimeBetweenBounces = 2.5f;
        /// <summary>
        /// Caps the combo parameter: values sent run 1..7.
        /// </summary>
        private const int kDrumsComboNumAudioEvents = 7;
        /// <summary>
        /// Seconds a character stays in the vacuum-tube cooldown list after each hit.
        /// </summary>
        private const float kHitTubeCooldown = 0.5f;
        /// <summary>
        /// Caps the speed-boost combo index at 2.
        /// </summary>
        private const int kSpeedBoostComboNum = 3;
        #endregion
        #region Unity Code
        /// <summary>
        /// Only the first instance registers itself. A missing data asset is logged but not
        /// handled, so the contributor methods that read _data fail later.
        /// </summary>
        private void Awake()
        {
            if (_instance == null)
            {
                _instance = this;
            }

            if (_data == null)
            {
                UnityEngine.Debug.LogError("AudioMixingData on " + gameObject.name + " is null!");
            }
        }

        /// <summary>
        /// Both timers tick once per frame with Time.deltaTime, so they pause whenever the
        /// component is disabled.
        /// </summary>
        private void Update()
        {
            UpdateDrumsCombo();
            UpdateVacuumTubes();
        }

        /// <summary>
        /// Clears combo state and stops every held instance so that nothing keeps looping after the
        /// mixer is disabled.
        /// </summary>
        private void OnDisable()
        {
            ResetDrumsParams();
            ResetAllSnapshotParams();
        }

        #endregion
        #region Snapshot Methods
        /// <summary>
        /// Stops the gravity loop, vacuum loop, speed boost and time-attack snapshot immediately,
        /// and zeroes their counters.
        /// </summary>
        public void ResetAllSnapshotParams()
        {
            ResetGravityZoneParams();
            ResetSpeedBoost(true);
            ResetVacuumTubesParams();
            ResetTimeAttackParams(true);
        }
        private void ResetGravityZoneParams()
        {
            // The HasInstance guard lets this run during teardown, after the AudioManager may
            // already be gone.
            if (Singleton<AudioManager>.HasInstance && _gravityZoneInstance.isValid())
                AudioManager.StopAudioEvent(ref _gravityZoneInstance);
            _entitiesWantingGravityZonesEffect = 0;
        }
        /// <summary>
        /// Only drum timing state is reset here; drum events are released when played, so there is
        /// nothing to stop.
        /// </summary>
        private void ResetDrumsParams()
        {
            _drumsComboRemainingTimeBetweenBounces = 0;
            _drumsComboBounceIndex = 0;
        }
        private void ResetVacuumTubesParams()
        {
            if (Singleton<AudioManager>.HasInstance && _vacuumLoopInstance.isValid())
                AudioManager.StopAudioEvent(ref _vacuumLoopInstance);
            // Pending hit cooldowns are dropped too, so every character can trigger tube audio
            // again straight away.
            _vacuumTubesCooldownList.Clear();
            _entitiesWantingVacuumTubesLoop = 0;
        }
        /// <summary>
        /// Ends the speed-boost loop. If immediate is false the loop is keyed off so its release
        /// part can play; otherwise it is stopped at once. The combo index goes back to 0, but the
        /// target character is kept.
        /// </summary>
        public void ResetSpeedBoost(bool immediate = false)
        {
            // With no target character there is nothing to reset, so even the active flag and
            // combo index stay as they are.
            if (_speedBoostTargetCharacter == null)
            {
                return;
            }

            if (Singleton<AudioManager>.HasInstance && _speedBoostLoopInstance.isValid())
            {
                if (!immediate)
                {
                    AudioManager.KeyOffAudioEvent(ref _speedBoostLoopInstance);
                }
                else
                {
                    AudioManager.StopAudioEvent(ref _speedBoostLoopInstance, true);
                }
            }
            _speedBoostActive = false;
            _speedBoostComboIndex = 0;
        }

        /// <summary>
        /// Lets a character end only its own boost audio; calls for any other character are
        /// ignored.
        /// </summary>
        public void ResetSpeedBoostForCharacter(FallGuysCharacterController charController, bool immediate = false)
        {
            if (_speedBoostTargetCharacter != null && _speedBoostTargetCharacter == charController)
            {
                ResetSpeedBoost(immediate);
            }
        }

        /// <summary>
        /// Unlike the other reset helpers, this one calls AudioManager without the HasInstance
        /// guard.
        /// </summary>
        public void ResetTimeAttackParams(bool immediate = false)
        {
            AudioManager.StopAudioEvent(ref _timeAttackSnapshot, immediate);
        }
        #endregion
        #region Gameplay Code
        private void UpdateDrumsCombo()
        {
            if (_drumsComboRemainingTimeBetweenBounces > 0)
            {
                // Clamped at zero so that the reset check below fires exactly once per timeout.
                _drumsComboRemainingTimeBetweenBounces = Mathf.Max(_drumsComboRemainingTimeBetweenBounces - Time.deltaTime, 0);
                if (_drumsComboRemainingTimeBetweenBounces <= 0)
                {
                    _drumsComboBounceIndex = 0;
                }
            }
        }
        private void UpdateVacuumTubes()
        {
            // Iterates backwards so that RemoveAt does not shift entries that have not been
            // visited yet.
            for (int i = _vacuumTubesCooldownList.Count - 1; i >= 0; i--)
            {
                var timeInfo = _vacuumTubesCooldownList[i];
                float remainingTime = timeInfo.TimeRemaining - Time.deltaTime;
                if (remainingTime <= 0)
                {
                    _vacuumTubesCooldownList.RemoveAt(i);
                }
                else
                {
                    // Writes a fresh struct back, because changing timeInfo alone would only
                    // change a copy.
                    _vacuumTubesCooldownList[i] = new VacuumAudioCooldownInfo { Character = timeInfo.Character, TimeRemaining = remainingTime };
                }
            }
        }

        /// <summary>
        /// Creates the loop, sets its speed-level parameter before start() so it begins at the
        /// right level, then starts it. The active flag is set even if creation failed.
        /// </summary>
        public void OnFirstSpeedBoost(Common.Character.SpeedBoostInstance speedBoost, float simulationTime)
        {
            var answer = AudioManager.CreateAudioEvent(AudioManager.EventMasterData.SpeedBoostSpeedLoop, Vector3.zero);
            if (answer.HasValue)
            {
                _speedBoostLoopInstance = answer.Value;
                OnSubsequentSpeedBoost(speedBoost, simulationTime);
                _speedBoostLoopInstance.start();
            }
            _speedBoostActive = true;
        }
        /// <summary>
        /// Reads the threshold from _speedBoostTargetCharacter, so IncreaseSpeedBoostCombo must
        /// have set a character first. The parameter is 1 when the boost multiplier at
        /// simulationTime reaches the threshold, otherwise 0.
        /// </summary>
        public void OnSubsequentSpeedBoost(Common.Character.SpeedBoostInstance speedBoost, float simulationTime)
        {
            bool isSecondSpeed = speedBoost.GetMoveSpeedMultiplier(simulationTime) >= _speedBoostTargetCharacter.Data.speedBoostMultiplierSecondSpeedThreshold;
            _speedBoostLoopInstance.setParameterByName(AudioManager.EventMasterData.SpeedBoostSpeedLevelParam, isSecondSpeed ? 1.0f : 0.0f);
        }

        /// <summary>
        /// Reference-counted: the first contributor starts the gravity loop and the last removal
        /// keys it off.
        /// </summary>
        public void AddGravityZonesEffectContributor()
        {
            AddContributor(_data.GravityZoneLoopEvent, ref _entitiesWantingGravityZonesEffect, ref _gravityZoneInstance);
        }
        public void RemoveGravityZonesEffectContributor()
        {
            RemoveContributor(ref _entitiesWantingGravityZonesEffect, ref _gravityZoneInstance);
        }
        public void AddVacuumTubesLoopContributor()
        {
            AddContributor(_data.VacuumLoopEvent, ref _entitiesWantingVacuumTubesLoop, ref _vacuumLoopInstance);
        }
        public int GetVacuumTubesLoopContributorsCount()
        {
            return _entitiesWantingVacuumTubesLoop;
        }
        public void RemoveVacuumTubesLoopContributor()
        {
            RemoveContributor(ref _entitiesWantingVacuumTubesLoop, ref _vacuumLoopInstance);
        }

        /// <summary>
        /// Counts a contributor and, only on the 0-to-1 step, creates and starts the shared
        /// instance. Later contributors share that instance, and creation is not retried for them
        /// if the first attempt failed.
        /// </summary>
        private void AddContributor(string guid, ref int entityCounter, ref EventInstance instance, Vector3 position = default(Vector3))
        {
            entityCounter++;
            if (entityCounter == 1)
            {
                var answer = AudioManager.CreateAudioEvent(guid, position);
                if (answer.HasValue)
                {
                    instance = answer.Value;
                    instance.start();
                }
            }
        }
        private void RemoveContributor(ref int entityCounter, ref EventInstance instance)
        {
            // Clamped at zero, so extra removals cannot push the count negative. Any removal that
            // leaves it at zero keys the instance off.
            entityCounter = Mathf.Max(entityCounter - 1, 0);
            if (entityCounter == 0)
            {
                AudioManager.KeyOffAudioEvent(ref instance);
            }
        }
        #endregion
        #region Drums
        /// <summary>
        /// Plays one drum bounce with the current combo step. Example: the first bounce sends 1 and
        /// the step becomes 1; the seventh sends 7 and the step stays 6; later bounces within 2.5 s
        /// keep sending 7.
        /// </summary>
        public void IncreaseDrumsCombo(Vector3 position)
        {
            var answer = AudioManager.CreateAudioEvent(AudioManager.EventMasterData.Drum2DBigBounce, position);
            if (answer.HasValue)
            {
                // Plus one, so the parameter runs 1..7 while the stored step runs 0..6.
                float drumsComboValue = _drumsComboBounceIndex + 1;
                answer.Value.setParameterByName(AudioManager.EventMasterData.DrumsComboParam, drumsComboValue);
                answer.Value.start();
                // Released right after starting so FMOD frees it when it finishes; no handle is
                // kept.
                answer.Value.release();

                if (_drumsComboBounceIndex < kDrumsComboNumAudioEvents - 1)
                {
                    _drumsComboBounceIndex++;
                }
                // Each successful bounce restores the full window, and UpdateDrumsCombo counts it
                // down.
                _drumsComboRemainingTimeBetweenBounces = kDrumsComboMaxTimeBetweenBounces;
            }
        }

        #endregion
        #region Vacuum Tubes
        /// <summary>
        /// Each hit adds its own entry, so repeated hits on one character stack entries that expire
        /// on their own.
        /// </summary>
        public void VacuumTubesHit(FallGuysCharacterController character)
        {
            _vacuumTubesCooldownList.Add(new VacuumAudioCooldownInfo { Character = character, TimeRemaining = kHitTubeCooldown });
        }
        /// <summary>
        /// Linear scan; true while any unexpired entry for this character remains.
        /// </summary>
        public bool VacuumTubesIsCharacterInCooldown(FallGuysCharacterController character)
        {
            for (int i = 0; i < _vacuumTubesCooldownList.Count; i++)
            {
                if (_vacuumTubesCooldownList[i].Character == character) { return true; }
            }
            return false;
        }

        #endregion
        #region Speed Boost
        /// <summary>
        /// Stores the character and raises the combo index, which stops at 2. Example: from a
        /// reset, the first call sends 1, the second 2, and later calls keep sending 2.
        /// </summary>
        public void IncreaseSpeedBoostCombo(FallGuysCharacterController character)
        {
            _speedBoostTargetCharacter = character;
            if (_speedBoostComboIndex < kSpeedBoostComboNum - 1)
            {
                _speedBoostComboIndex++;
            }
            // Before the first boost has set the active flag, only the index changes; its value is
            // sent on a later call.
            if (_speedBoostActive && _speedBoostLoopInstance.isValid())
            {
                float comboValue = _speedBoostComboIndex;
                _speedBoostLoopInstance.setParameterByName(AudioManager.EventMasterData.SpeedBoostComboParam, comboValue);
            }
        }
        #endregion

        /// <summary>
        /// Ends any previous snapshot (not immediately) before creating a new one, so repeated
        /// calls do not stack snapshot instances.
        /// </summary>
        public void StartTimeAttackSnapshot()
        {
            ResetTimeAttackParams();
            var answer = AudioManager.CreateAudioEvent2D(AudioManager.EventMasterData.TimeAttackSnapshot);
            if (answer.HasValue)
            {
                _timeAttackSnapshot = answer.Value;
                _timeAttackSnapshot.start();
            }
        }
    }
}

namespace FG.Common.Audio
{
    /// <summary>
    /// Data asset that supplies the event paths for the mixer's shared loops.
    /// </summary>
    [CreateAssetMenu(fileName = "AudioMixingData", menuName = "Fall Guys/Audio/Mixing Data")]
    public class AudioMixingData : ScriptableObject
    {
        [AudioEvent]
        public string MixingSnapshot;

        [AudioEvent]
        public string GravityZoneLoopEvent;

        [AudioEvent]
        public string VacuumLoopEvent;

        public float CooldownBetweenMixingActivations = 3.0f;
    }
}
namespace FG.Common.Audio
{
    /// <summary>
    /// Tentacle sound component that exposes its asset values through the idle, attached and
    /// distance-limit audio interfaces, so the matching extension methods can run on it. Rotation
    /// audio is a loop guarded by _rotatingAudioPlaying.
    /// </summary>
    public class KrakenTentacleAudio : FGBehaviour, IRandomIdleAudio, IAttachedAudio, IDistanceLimitAudio
    {
        /// <summary>
        /// Surfaced through MaxDistanceToListenerToPlaySound for the distance-limit extension.
        /// </summary>
        private const float _maxDistanceToListenerToPlaySound = 100f;
        [SerializeField]
        private Transform _transformOverride = null;
        [SerializeField]
        private Rigidbody _objectRB = null;
        public Transform TransformOverride { get { return _transformOverride; } }
        public float ImpactStrength { get { return _data.ImpactStrength; } }
        [SerializeField]
        private KrakenTentacleAudioSO _data = null;
        private bool _rotatingAudioPlaying = false;
        private EventInstance _rotationAudio;
        private EventInstance _attackAudio;
        public float MinCheckPeriod { get { return _data.IdleAudioMinCheckPeriod; } }
        public float CheckPeriod { get { return _data.IdleAudioCheckPeriod; } }
        public float CheckChance { get { return _data.IdleAudioCheckChance; } }
        public float CheckCooldown { get { return _data.IdleAudioCheckCooldown; } }
        public string AudioEvent { get { return _data.IdleAudioEvent; } }
        public float CheckTimeRemaining { get; set; }
        public float CheckCooldownRemaining { get; set; }
        public Rigidbody ObjectRigidbody { get { return _objectRB; } }
        public FMODUnity.StudioListener Listener { get; set; }
        public Transform ObjectTransform { get { return _transformOverride; } }
        public float MaxDistanceToListenerToPlaySound { get { return _maxDistanceToListenerToPlaySound; } }
        public float MaxDistanceToListenerToPlaySoundSqr { get; set; }

        /// <summary>
        /// Unity still calls this message, because [Conditional] only drops call sites compiled
        /// without the symbol, and this file defines it.
        /// </summary>
        [Conditional("FMOD_ENABLED")]
        private void OnEnable()
        {
            this.InitDistanceLimit();
        }

        [Conditional("FMOD_ENABLED")]
        private void OnDisable()
        {
            // Non-immediate stops, guarded so they are skipped when the AudioManager is already
            // gone.
            if (Singleton<AudioManager>.HasInstance)
            {
                AudioManager.StopAudioEvent(ref _rotationAudio, false);
                AudioManager.StopAudioEvent(ref _attackAudio, false);
            }
        }

        [Conditional("FMOD_ENABLED")]
        public void OnRotate()
        {
            // Starts the rotation loop only once per rotation and only when distance allows it. A
            // stale handle left from an earlier key-off is stopped immediately, so two rotation
            // loops never overlap.
            if (!_rotatingAudioPlaying && this.ShouldPlayAudio())
            {
                if (_rotationAudio.isValid())
                {
                    AudioManager.StopAudioEvent(ref _rotationAudio, true);
                }
                this.PlayAttachedAudio(_data.RotationAudioEvent, ref _rotationAudio);
                _rotatingAudioPlaying = true;
            }
        }

        /// <summary>
        /// A key-off lets the loop play its release; the flag clears so the next OnRotate can start
        /// a new one.
        /// </summary>
        [Conditional("FMOD_ENABLED")]
        public void StopRotate()
        {
            if (_rotatingAudioPlaying)
            {
                AudioManager.KeyOffAudioEvent(ref _rotationAudio);
                _rotatingAudioPlaying = false;
            }
        }

        [Conditional("FMOD_ENABLED")]
        private void Update()
        {
            // One ShouldPlayAudio result feeds both the idle timer and the rotation cut-off, so
            // they agree within a frame.
            bool shouldPlay = this.ShouldPlayAudio();
            this.UpdateIdleAudio(this.TransformOverride.position, shouldPlay);
            // If the listener moves out of range mid-rotation, the loop is stopped and OnRotate
            // can restart it later.
            if (_rotatingAudioPlaying && !shouldPlay)
            {
                AudioManager.StopAudioEvent(ref _rotationAudio, false);
                _rotatingAudioPlaying = false;
            }
        }

        /// <summary>
        /// Keys off the attack sound so it can end naturally.
        /// </summary>
        [Conditional("FMOD_ENABLED")]
        public void PlayIdle()
        {
            AudioManager.KeyOffAudioEvent(ref _attackAudio);
        }
    }

    /// <summary>
    /// Tuning asset for KrakenTentacleAudio; the idle fields feed the RandomIdleAudioExtensions
    /// timers.
    /// </summary>
    public class KrakenTentacleAudioSO : ScriptableObject
    {
        [Header("Rotation")]
        [AudioEvent]
        public string RotationAudioEvent;

        [Header("Idle Audio")]
        public float IdleAudioMinCheckPeriod = 3.0f;
        public float IdleAudioCheckPeriod = 10.0f;
        /// <summary>
        /// Compared against a roll from 0 to 0.999, so 1 always plays and 0 never does.
        /// </summary>
        [Range(0f, 1f)]
        public float IdleAudioCheckChance = 0.5f;
        /// <summary>
        /// At 0, ResetIdleAudioCooldown has no effect and the idle timer keeps running.
        /// </summary>
        public float IdleAudioCheckCooldown = 0.0f;
        [AudioEvent]
        public string IdleAudioEvent;

        [Header("Impact")]
        [AudioEvent]
        public float ImpactStrength = 200f;
    }

}
namespace FG.Common.Audio
{
    /// <summary>
    /// Serialized audio settings for a single object; it has no behaviour of its own.
    /// </summary>
    public class ObjectAudio : MonoBehaviour
    {
        public AudioConsts.AudioMaterialType AudioMaterialType;
        public bool IsSurface = true;
        public bool OverrideImpactForceThreshold = false;
        public float ImpactForceThreshold = 0;
    }
}

namespace FG.Common.Audio
{
    /// <summary>
    /// Plays looping move and rotate sounds whose parameters follow the rigidbody's speed, with
    /// optional debouncing of starts and stops. It also plays one-shot expression sounds when the
    /// expression value changes.
    /// </summary>
    public class TrolleyBotAudio : FGBehaviour
    {
        [AudioEvent]
        [SerializeField] private string _audioEventWhileMoving = null;
        [AudioParam]
        [SerializeField] private string _movingAudioParam = null;

        [AudioEvent]
        [SerializeField]
        private string _audioEventWhileRotating = null;

        [AudioParam]
        [SerializeField]
        private string _rotatingAudioParam = null;

        [SerializeField] private float _speedForMaxedParam = 10.0f;
        [SerializeField] private float _rotationSpeedForMaxedParam = 10.0f;

        [AudioEvent]
        [SerializeField] private string _audioEventExpression = null;
        [AudioParam]
        [SerializeField] private string _audioParamExpression = null;

        [SerializeField] private Rigidbody _objectRB = null;

        [SerializeField] private float _lowSpeedThreshold = 0.5f;
        [SerializeField] private float _lowRotationSpeedThreshold = 0.5f;
        [SerializeField] private float _stateChangeMinTime = 0.0f;

        [SerializeField] private float _maxDistanceToListenerToPlaySound = 60f;
        [SerializeField] private bool _onlyPlayAfterGameStarted = false;

        [SerializeField] private TMPro.TextMeshProUGUI _debugTrolleybotMesh = null;

        private EventInstance _evtMoving;
        private EventInstance _evtRotating;
        private EventInstance _evtExpression;

        private float _activationMovingTimeElapsed = 0.0f;
        private float _activationRotationTimeElapsed = 0.0f;

        private bool _lastFulfilledConditionMovement = false;
        private bool _lastFulfilledConditionRotation = false;

        /// <summary>
        /// Squared copies set in Start, so Update can compare sqrMagnitude and skip square roots.
        /// </summary>
        private float _lowSpeedThresholdSqr = 0;
        private float _lowRotationSpeedThresholdSqr = 0;
        private float _speedForMaxedParamSqr = 0;
        private float _rotationSpeedForMaxedParamSqr = 0;

        private float _maxDistanceToListenerToPlaySoundSqr;

        /// <summary>
        /// Last parameter values pushed, used to skip redundant setParameterByName calls.
        /// </summary>
        private float _lastSentSpeedAudioParameter;
        private float _lastSentRotationAudioParameter;
        /// <summary>
        /// Null until the first OnExpressionChanged call, and again after OnDisable.
        /// </summary>
        private int? _lastExpression = null;

        private void Start()
        {
            _maxDistanceToListenerToPlaySoundSqr = _maxDistanceToListenerToPlaySound * _maxDistanceToListenerToPlaySound;
            _lowSpeedThresholdSqr = _lowSpeedThreshold * _lowSpeedThreshold;
            _lowRotationSpeedThresholdSqr = _lowRotationSpeedThreshold * _lowRotationSpeedThreshold;
            _speedForMaxedParamSqr = _speedForMaxedParam * _speedForMaxedParam;
            _rotationSpeedForMaxedParamSqr = _rotationSpeedForMaxedParam * _rotationSpeedForMaxedParam;
        }
        /// <summary>
        /// Immediate stops, plus a reset of all transition state, so that re-enabling starts from
        /// silence and the next motion counts as a fresh activation.
        /// </summary>
        private void OnDisable()
        {
            if (Singleton<AudioManager>.HasInstance && _evtMoving.isValid())
            {
                AudioManager.StopAudioEvent(ref _evtMoving, true);
            }
            if (Singleton<AudioManager>.HasInstance && _evtRotating.isValid())
            {
                AudioManager.StopAudioEvent(ref _evtRotating, true);
            }

            _lastFulfilledConditionMovement = false;
            _lastFulfilledConditionRotation = false;
            _activationMovingTimeElapsed = 0;
            _activationRotationTimeElapsed = 0;
            _lastExpression = null;
        }
        private void Update()
        {
            // Velocity and angular velocity are read every frame, even when nothing will play.
            float speedMagnitudeSqr = _objectRB.velocity.sqrMagnitude;
            float rotationSpeedMagnitudeSqr = _objectRB.angularVelocity.sqrMagnitude;

            if (_debugTrolleybotMesh != null)
            {
                // Prints the stored expression minus one; while it is null, that part of the text
                // is empty.
                _debugTrolleybotMesh.text = "Speed: " + Mathf.Sqrt(speedMagnitudeSqr).ToString("0.00") + ". Rot speed: " + Mathf.Sqrt(rotationSpeedMagnitudeSqr).ToString("0.00") + ". Expression: " + (_lastExpression - 1); ;
            }

            // When _onlyPlayAfterGameStarted is false this is always true; otherwise it follows
            // AudioManager.CanLevelElementPlayAudio.
            bool canPlayAudio = !_onlyPlayAfterGameStarted || AudioManager.CanLevelElementPlayAudio();
            bool fulfilledConditionMovement = canPlayAudio && speedMagnitudeSqr >= _lowSpeedThresholdSqr;
            bool fulfilledConditionRotation = canPlayAudio && rotationSpeedMagnitudeSqr >= _lowRotationSpeedThresholdSqr;

            // The listener distance is only measured when at least one condition already holds.
            // Both conditions are then masked by that one check.
            if (fulfilledConditionMovement || fulfilledConditionRotation)
            {
                bool distanceToListenerCheck = (MIVAREX.Utility.Singleton<AudioManager>.Instance.Listener.transform.position - transform.position).sqrMagnitude <= _maxDistanceToListenerToPlaySoundSqr;
                fulfilledConditionMovement &= distanceToListenerCheck;
                fulfilledConditionRotation &= distanceToListenerCheck;
            }

            UpdateMovementSpeed(fulfilledConditionMovement, speedMagnitudeSqr);
            UpdateRotationSpeed(fulfilledConditionRotation, rotationSpeedMagnitudeSqr);
        }

        /// <summary>
        /// Handles one frame of the movement loop: start it on a rising edge of the condition, stop
        /// it on a falling edge, and keep the speed parameter updated while the condition holds.
        /// </summary>
        private void UpdateMovementSpeed(bool fulfilledConditionMovement, float speedMagnitudeSqr)
        {
            // True while a pending edge is still being held back by _stateChangeMinTime.
            bool stateChanged = false;
            bool activateTransition = fulfilledConditionMovement && !_lastFulfilledConditionMovement;
            bool deactivateTransition = !fulfilledConditionMovement && _lastFulfilledConditionMovement;

            if (activateTransition || deactivateTransition)
            {
                // Example with _stateChangeMinTime 0.2 at 60 fps: the time climbs 0.016, 0.033 and
                // so on, and holds the edge until it clamps at 0.2. With the default 0, it clamps
                // to 0 at once and the edge applies in the same frame.
                _activationMovingTimeElapsed = Mathf.Min(_activationMovingTimeElapsed + Time.deltaTime, _stateChangeMinTime);
                if (_activationMovingTimeElapsed < _stateChangeMinTime)
                {
                    stateChanged = true;
                }
            }
            else
            {
                // If the condition returns to its last applied value, the pending time restarts
                // from zero.
                _activationMovingTimeElapsed = 0;
            }

            if (!stateChanged)
            {
                // Start Audio if high enough speed
                if (activateTransition)
                {
                    if (!string.IsNullOrEmpty(_audioEventWhileMoving))
                    {
                        var answer = AudioManager.CreateAudioEventAttached(_audioEventWhileMoving, transform, _objectRB);
                        if (answer.HasValue)
                        {
                            _evtMoving = answer.Value;
                            _evtMoving.start();
                        }
                    }
                }
                // End audio if below min speed for some amount of time
                else if (deactivateTransition)
                {
                    AudioManager.StopAudioEvent(ref _evtMoving);
                }

                if (fulfilledConditionMovement)
                {
                    // Update parameter with speed
                    if (!string.IsNullOrEmpty(_movingAudioParam))
                    {
                        // Normalises the squared speed between the two thresholds, so the curve is
                        // not linear in speed. Example with thresholds 0.5 and 10: a speed of 5
                        // gives (25-0.25)/(100-0.25), about 0.25.
                        float targetParamAmount = Mathf.Clamp01((speedMagnitudeSqr - _lowSpeedThresholdSqr) / (_speedForMaxedParamSqr - _lowSpeedThresholdSqr));
                        // Skips sending when the value has not changed since the last send.
                        if (Math.Abs(_lastSentSpeedAudioParameter - targetParamAmount) > float.Epsilon)
                        {
                            if (_evtMoving.isValid())
                            {
                                _evtMoving.setParameterByName(_movingAudioParam, targetParamAmount);
                            }
                            // Recorded even if no instance exists, so a later start does not
                            // resend the same value.
                            _lastSentSpeedAudioParameter = targetParamAmount;
                        }
                    }
                }
                // Only updated once an edge has applied, so a held-back edge is seen again on the
                // next frame.
                _lastFulfilledConditionMovement = fulfilledConditionMovement;
            }
        }
        /// <summary>
        /// Same debounce and parameter logic as UpdateMovementSpeed, applied to angular speed and
        /// the rotating event.
        /// </summary>
        private void UpdateRotationSpeed(bool fulfilledConditionRotation, float rotationSpeedMagnitudeSqr)
        {
            bool stateChanged = false;
            bool activateTransition = fulfilledConditionRotation && !_lastFulfilledConditionRotation;
            bool deactivateTransition = !fulfilledConditionRotation && _lastFulfilledConditionRotation;

            if (activateTransition || deactivateTransition)
            {
                _activationRotationTimeElapsed = Mathf.Min(_activationRotationTimeElapsed + Time.deltaTime, _stateChangeMinTime);
                if (_activationRotationTimeElapsed < _stateChangeMinTime)
                {
                    stateChanged = true;
                }
            }
            else
            {
                _activationRotationTimeElapsed = 0;
            }

            if (!stateChanged)
            {
                // Start Audio if high enough rotation speed
                if (activateTransition)
                {
                    if (!string.IsNullOrEmpty(_audioEventWhileRotating))
                    {
                        var answer = AudioManager.CreateAudioEventAttached(_audioEventWhileRotating, transform, _objectRB);
                        if (answer.HasValue)
                        {
                            _evtRotating = answer.Value;
                            _evtRotating.start();
                        }
                    }
                }
                // End audio if below min rotation speed for some amount of time
                else if (deactivateTransition)
                {
                    AudioManager.StopAudioEvent(ref _evtRotating);
                }

                if (fulfilledConditionRotation)
                {
                    // Update parameter with speed
                    if (!string.IsNullOrEmpty(_rotatingAudioParam))
                    {
                        // Same normalisation as for movement, using the squared rotation
                        // thresholds.
                        float targetParamAmount = Mathf.Clamp01((rotationSpeedMagnitudeSqr - _lowRotationSpeedThresholdSqr) / (_rotationSpeedForMaxedParamSqr - _lowRotationSpeedThresholdSqr));
                        if (Math.Abs(_lastSentRotationAudioParameter - targetParamAmount) > float.Epsilon)
                        {
                            if (_evtRotating.isValid())
                            {
                                _evtRotating.setParameterByName(_rotatingAudioParam, targetParamAmount);
                            }
                            _lastSentRotationAudioParameter = targetParamAmount;
                        }
                    }
                }
                _lastFulfilledConditionRotation = fulfilledConditionRotation;
            }
        }

        /// <summary>
        /// Plays a one-shot when a positive expression arrives while the previous one is not still
        /// playing and the listener is in range. The first call after creation or disable only
        /// records the value.
        /// </summary>
        public void OnExpressionChanged(int expression)
        {
            if (_lastExpression != null && AudioManager.CanLevelElementPlayAudio())
            {
                bool expressionValid = expression > 0;
                // Counts as not playing when the handle is gone or the query succeeds with any
                // state other than PLAYING. A failed query keeps it counted as playing.
                bool expressionIsNotPlaying = !_evtExpression.isValid() ||
                    (_evtExpression.getPlaybackState(out var currentState) == FMOD.RESULT.OK && currentState != FMOD.Studio.PLAYBACK_STATE.PLAYING);

                if (expressionValid && expressionIsNotPlaying)
                {
                    bool distanceToListenerCheck = (MIVAREX.Utility.Singleton<AudioManager>.Instance.Listener.transform.position - transform.position).sqrMagnitude <= _maxDistanceToListenerToPlaySoundSqr;
                    if (distanceToListenerCheck)
                    {
                        var answer = AudioManager.CreateAudioEventAttached(_audioEventExpression, _objectRB.transform, _objectRB);
                        if (answer.HasValue)
                        {
                            _evtExpression = answer.Value;
                            if (!string.IsNullOrEmpty(_audioParamExpression))
                            {
                                // Subtracting 1 since we are sending from the server 0 or 2 to indicate 0 (no expression) and 1 (expression)
                                float expressionValue = expression == 0 ? 0 : expression - 1;
                                _evtExpression.setParameterByName(_audioParamExpression, expressionValue);
                            }
                            _evtExpression.start();
                            // Released after starting, but the handle is kept so the next call can
                            // ask for its playback state.
                            _evtExpression.release();
                        }
                    }
                }
            }
            _lastExpression = expression;
        }
    }
}

namespace FG.Common.Audio
{
    /// <summary>
    /// Plays a character idle sound on request, keeping only the most recent instance so it can be
    /// replaced or stopped.
    /// </summary>
    public class FallGuysAudioAnimationCallbacks : MonoBehaviour
    {
        [SerializeField] private FallGuysCharacterController _characterController = null;
        private EventInstance _lastEventInstance = default(EventInstance);

        public void StopCurrentAudioEvent()
        {
            AudioManager.StopAudioEvent(ref _lastEventInstance, true);
        }
        /// <summary>
        /// Takes a plain UnityEngine.Object; anything that is not an AudioEvent2D3DPairSO is
        /// ignored.
        /// </summary>
        public void PlayIdleEvent2DLocal3DRemote(UnityEngine.Object data)
        {
            var idleAudioStructure = data as AudioEvent2D3DPairSO;
            if (idleAudioStructure == null)
            {
                return;
            }

            // Treated as local when no controller is set, so it plays in 2D; remote characters get
            // a sound attached to their rigidbody.
            bool isLocal = _characterController == null || _characterController.IsLocalPlayer;
            string audioEvent = idleAudioStructure.GetAudioEvent(isLocal);
            var answer = isLocal ?
                AudioManager.CreateAudioEvent2D(audioEvent) :
                AudioManager.CreateAudioEventAttached(audioEvent, _characterController.transform, _characterController.RigidBody);
            if (answer.HasValue)
            {
                // The previous sound is cut only after the new one is created, so a failed
                // creation leaves it playing.
                AudioManager.StopAudioEvent(ref _lastEventInstance, true);
                _lastEventInstance = answer.Value;
                // Local playback is fully visible at 1; remote playback takes the character's
                // current visibility modifier.
                _lastEventInstance.setParameterByName(AudioManager.EventMasterData.InvisibeansVisibilityParam, isLocal ? 1.0f : _characterController.FXController.AudioVisibilityModifier);
                _lastEventInstance.start();
                // Released so FMOD frees it after it ends; the kept handle still lets
                // StopCurrentAudioEvent cut it off early.
                _lastEventInstance.release();
            }
        }
    }
}
namespace FG.Common.Audio
{
    // Used to prevent the falling VO sound to be played too many times (if a player falls off the map repeatedly).
    public static class FallingAudioExtensions
    {
        /// <summary>
        /// Downward speed, in units per second, that a fall must exceed to trigger the falling
        /// voice line.
        /// </summary>
        private const float _YVelocityToPlayFallingVOSound = -18f;

        /// <summary>
        /// Plays the falling voice line once per fall. The flag stored on the IFallingAudio owner
        /// blocks repeats until StopFallingAudio clears it.
        /// </summary>
        public static void PlayFallingAudio(this IFallingAudio audio, FallGuysCharacterController character)
        {
            if (!AudioManager.CanCharacterPlayAudio(character))
            {
                return;
            }

            // Play falling VO if character is nearly falling
            if (!audio.HasPlayedFallingVOSound && character.RigidBody.velocity.y < _YVelocityToPlayFallingVOSound)
            {
                // Set before the event is created, so a failed creation still counts as played for
                // this fall.
                audio.HasPlayedFallingVOSound = true;
                string audioEvent = AudioManager.EventMasterData.VO_Falling.GetAudioEvent(character.IsLocalPlayer);
                var answer = character.IsLocalPlayer ?
                    AudioManager.CreateAudioEvent(audioEvent, Vector3.zero) :
                    AudioManager.CreateAudioEventAttached(audioEvent, character.CachedTransform, character.RigidBody);
                if (!answer.HasValue)
                {
                    return;
                }
                audio.FallEventInstance = answer.Value;
                audio.FallEventInstance.start();
            }
        }
        /// <summary>
        /// Clears the once-per-fall flag and ends the falling voice line; it does nothing if no
        /// fall was flagged.
        /// </summary>
        public static void StopFallingAudio(this IFallingAudio audio, FallGuysCharacterController character)
        {
            if (audio.HasPlayedFallingVOSound == false)
            {
                return;
            }
            audio.HasPlayedFallingVOSound = false;

            if (character.IsTouchingGround) // otherwise no hit VO will play because falling was interrupted
            {
                character.FXController.PlaySoundOnCharacter(AudioManager.EventMasterData.VO_Hit);
            }

            // Copied to a local because C# cannot pass an interface property by ref.
            var fallEventInstance = audio.FallEventInstance;
            AudioManager.StopAudioEvent(ref fallEventInstance);
        }
    }
}
namespace FG.Common.Audio
{
    /// <summary>
    /// Adds an FMOD StudioListener to this object and registers it with the AudioManager.
    /// </summary>
    public class FGFmodAudioListenerSpawner : MonoBehaviour
    {
        /// <summary>
        /// Stays null when no AudioManager existed at Awake.
        /// </summary>
        public FMODUnity.StudioListener StudioListener { get; private set; }
        private void Awake()
        {
            // The point is to not create a StudioListener if the AudioManager doesn't exist.
            if (Singleton<AudioManager>.HasInstance)
            {
                StudioListener = gameObject.AddComponent<FMODUnity.StudioListener>();
                Singleton<AudioManager>.Instance.ListenerCreated(StudioListener);
            }
        }
    }

}
namespace FG.Common.Audio
{
    /// <summary>
    /// Timer logic for randomly timed idle sounds. The state lives in the implementing object's
    /// CheckTimeRemaining and CheckCooldownRemaining, and the owner calls UpdateIdleAudio every
    /// frame.
    /// </summary>
    public static class RandomIdleAudioExtensions
    {
        // Inits check timer (make sure to call this once during Start or Awake!)
        [Conditional("FMOD_ENABLED")]
        public static void InitIdleAudio(this IRandomIdleAudio idleAudio)
        {
            UnityEngine.Debug.Assert(idleAudio.MinCheckPeriod <= idleAudio.CheckPeriod, "[RandomIdleAudioExtensions.Init] idleAudio.MinCheckPeriod must not be lower than idleAudio.CheckPeriod");
            // Random first wait; for example, with the tentacle defaults of 3 and 10 it is
            // somewhere from 3 to 10 seconds.
            idleAudio.CheckTimeRemaining = UnityEngine.Random.Range(idleAudio.MinCheckPeriod, idleAudio.CheckPeriod);
        }

        // Update gets called in Update (inherited from IRandomIdleAudio's MonoBehaviour's Update)
        [Conditional("FMOD_ENABLED")]
        public static void UpdateIdleAudio(this IRandomIdleAudio idleAudio, Vector3 playPos, bool shouldPlayAudio)
        {
            // While a cooldown runs, the check timer is frozen; when the cooldown ends, a new
            // random wait starts.
            if (idleAudio.CheckCooldownRemaining > 0)
            {
                idleAudio.CheckCooldownRemaining = UnityEngine.Mathf.Max(idleAudio.CheckCooldownRemaining - UnityEngine.Time.deltaTime, 0);
                if (idleAudio.CheckCooldownRemaining <= 0)
                {
                    idleAudio.CheckTimeRemaining = UnityEngine.Random.Range(idleAudio.MinCheckPeriod, idleAudio.CheckPeriod);
                }
            }
            else
            {
                idleAudio.CheckTimeRemaining = UnityEngine.Mathf.Max(idleAudio.CheckTimeRemaining - UnityEngine.Time.deltaTime, 0);
                if (idleAudio.CheckTimeRemaining <= 0)
                {
                    // After the first check, waits use the full CheckPeriod rather than a random
                    // one.
                    idleAudio.CheckTimeRemaining = idleAudio.CheckPeriod;

                    // The roll happens and the timer resets even when shouldPlayAudio is false, so
                    // an out-of-range period is used up without playing.
                    bool play = shouldPlayAudio && !string.IsNullOrEmpty(idleAudio.AudioEvent) && UnityEngine.Random.Range(0f, 0.999f) < idleAudio.CheckChance;
                    if (play)
                    {
                        AudioManager.PlayOneShot(idleAudio.AudioEvent, playPos);
                    }
                }
            }
        }

        // Call this from the class to prevent playing Idle sounds immediately after playing an interrupting sound
        [Conditional("FMOD_ENABLED")]
        public static void ResetIdleAudioCooldown(this IRandomIdleAudio idleAudio)
        {
            // Pauses idle checks for CheckCooldown seconds; UpdateIdleAudio then starts a fresh
            // random wait.
            idleAudio.CheckCooldownRemaining = idleAudio.CheckCooldown;
        }
    }
}

/*
 * Runs one group of boom blasters on a shared, repeating timer. A static registry keyed by group
 * hash creates one manager GameObject per hash as blasters register, and destroys it when the last
 * blaster leaves. Each frame the active cached state (reset, inward or blast) advances against
 * GameState.SimulationTime and writes shader values into one MaterialPropertyBlock, which Update
 * then copies onto every blaster. States pass their overshoot into the next state's start time so
 * the cycle does not drift. Ring audio is tracked per blaster, and rigidbodies hit during a cycle
 * are recorded so repeat hits can be told apart.
 */
using System.Collections;
using System.Collections.Generic;
using FG.Common;
using FG.Common.Audio;
using FMODUnity;
using UnityEngine;
using MIVAREX.Utility;

public class BoomBlasterStateMachine : FGBehaviour, IDistanceLimitAudio
{
    /// <summary>
    /// Seconds before the next blast at which the tell animation fires, once per cycle. With 3
    /// rings of 0.333 s it fires when the reset state has 0.2 s left, because 0.2 + 1.0 = 1.2.
    /// </summary>
    private const float _tellDuration = 1.2f;

    // Boom Blaster Properties
    private BoomBlasterConfigSO _boomBlasterConfig;
    /// <summary>
    /// Null until InitializeInstance runs, which is why OnDisable and DeregisterBoomBlaster check
    /// it.
    /// </summary>
    private List<COMMON_BoomBlaster> _affectedBoomBlasters;

    // Rendering
    private MaterialPropertyBlock _mainPropertyBlock;

    // State
    private BoomBlasterState _activeState;
    /// <summary>
    /// Taken from the blaster that created this machine. When true, the reset state holds on expiry
    /// until OnBoomBlasterActivatedByButton starts the inward state.
    /// </summary>
    private bool _isManuallyActivated;
    /// <summary>
    /// Set when the tell plays and cleared when the blast state begins, so the tell plays once per
    /// blast.
    /// </summary>
    private bool _tellAnimPlayed = false;

    // Physics
    private List<Rigidbody> _rigidbodiesAffectedThisFrame = new List<Rigidbody>();
    /// <summary>
    /// Bodies recorded during the current cycle, cleared each time the reset state begins. New hits
    /// wait in the per-frame list and move here only after the physics step.
    /// </summary>
    private HashSet<Rigidbody> _rigidbodiesAffectedThisCycle = new HashSet<Rigidbody>();

    // SFX instance tracker so we can 1 shot it for each blaster without colliding
    private Dictionary<COMMON_BoomBlaster, FMOD.Studio.EventInstance> _evtRingForBlaster = new Dictionary<COMMON_BoomBlaster, FMOD.Studio.EventInstance>();

    // State Machine Management
    private int _groupHash;
    /// <summary>
    /// Static and shared by all instances, with one machine per group hash. Entries are removed on
    /// destroy, so a later registration with the same hash builds a new machine.
    /// </summary>
    private static Dictionary<int, BoomBlasterStateMachine> _stateMachinesByGroupHash = new Dictionary<int, BoomBlasterStateMachine>();

    public bool IsInResetState => _activeState == _resetState;

    private void OnEnable()
    {
        Events.Broadcaster.Instance.Register<LevelEditorChangedStartDelayParam>(OnChangedStartDelay);
    }

    private void OnDisable()
    {
        // Stops every tracked ring event when the manager is disabled.
        foreach (KeyValuePair<COMMON_BoomBlaster, FMOD.Studio.EventInstance> evt in _evtRingForBlaster)
        {
            FMOD.Studio.EventInstance instance = evt.Value;
            AudioManager.StopAudioEvent(ref instance);
        }

        Events.Broadcaster.Instance.Deregister<LevelEditorChangedStartDelayParam>(OnChangedStartDelay);

        int numBlasters = (_affectedBoomBlasters == null) ? 0 : _affectedBoomBlasters.Count;
        GDbg.DebugLog($"[{nameof(BoomBlasterStateMachine)}] Boom Blaster State Machine ({name}) with {numBlasters} affected Boom Blasters has been disabled.");
    }

    private void OnDestroy()
    {
        GDbg.DebugLog($"[{nameof(BoomBlasterStateMachine)}] Boom Blaster State Machine ({name}) has been destroyed.");
        // SafelyDestroyThis has usually removed the entry already; this second call then finds no
        // matching entry and does nothing.
        RemoveFromStateMachineCollection();
    }

    public void OnChangedStartDelay(LevelEditorChangedStartDelayParam evt)
    {
        // Restarting through Start reseeds the reset state from the current simulation time,
        // realigning the rhythm with the config's current start delay.
        Start();
    }

    /// <summary>
    /// Returns true when rb is already recorded this cycle. Otherwise it queues rb and returns
    /// false. The move into the cycle set waits for WaitForFixedUpdate, so the same body returns
    /// false for every check in that physics step, then true until the next reset.
    /// </summary>
    public bool CheckRigidbodyAffectedThisCycle(Rigidbody rb)
    {
        if (!_rigidbodiesAffectedThisCycle.Contains(rb))
        {
            _rigidbodiesAffectedThisFrame.Add(rb);

            // Only one pending coroutine exists at a time; it nulls this handle when done, so
            // later hits start a new one.
            if (_trackedRigidbodyRoutine == null)
            {
                _trackedRigidbodyRoutine = StartCoroutine(AddRigidbodiesToHashsetAfterPhysicsFrame());
            }

            return false;
        }

        return true;
    }

    private IEnumerator AddRigidbodiesToHashsetAfterPhysicsFrame()
    {
        yield return new WaitForFixedUpdate();

        foreach (Rigidbody rb in _rigidbodiesAffectedThisFrame)
        {
            // The frame list can hold the same body more than once when it was checked several
            // times in one physics step.
            if (!_rigidbodiesAffectedThisCycle.Contains(rb))
            {
                _rigidbodiesAffectedThisCycle.Add(rb);
            }
        }

        _rigidbodiesAffectedThisFrame.Clear();

        _trackedRigidbodyRoutine = null;
    }

    /// <summary>
    /// Finds or creates the machine for the blaster's group hash and adds the blaster once. The
    /// creating blaster's config, and whether it has any activator buttons, set timing and manual
    /// mode for the whole group. Later blasters with the same hash join without changing either.
    /// </summary>
    public static BoomBlasterStateMachine RegisterBoomBlaster(COMMON_BoomBlaster boomBlaster)
    {
        int hash = boomBlaster.GetGroupHash();

        BoomBlasterStateMachine stateMachine;
        if (!_stateMachinesByGroupHash.TryGetValue(hash, out stateMachine))
        {
            stateMachine = new GameObject($"BoomBlasterManager [{boomBlaster.Config.name}]").AddComponent<BoomBlasterStateMachine>();
            _stateMachinesByGroupHash.Add(hash, stateMachine);
            // Runs right after AddComponent, while Unity defers Start to later, so the cached
            // states exist before Start and Update use them.
            stateMachine.InitializeInstance(boomBlaster.Config, hash, boomBlaster.ActivatorButtons != null && boomBlaster.ActivatorButtons.Length > 0);

            GDbg.DebugLog($"[{nameof(BoomBlasterStateMachine)}] A new Boom Blaster State Machine was created ({stateMachine})");
        }

        GDbg.assert(stateMachine != null, "[BoomBlasterStateMachine] Dead state machine found in _stateMachinesByGroupHash, not cleared in OnDestroy?");

        if (!stateMachine._affectedBoomBlasters.Contains(boomBlaster))
        {
            stateMachine._affectedBoomBlasters.Add(boomBlaster);
        }

        GDbg.DebugLog($"[{nameof(BoomBlasterStateMachine)}] Boom Blaster ({boomBlaster}) registered to state machine ({stateMachine})");

        return stateMachine;
    }

    /// <summary>
    /// Removes a known blaster and destroys the whole manager once none remain. Unknown blasters
    /// are ignored.
    /// </summary>
    public void DeregisterBoomBlaster(COMMON_BoomBlaster boomBlaster)
    {
        if (_affectedBoomBlasters != null
            && _affectedBoomBlasters.Contains(boomBlaster))
        {
            GDbg.DebugLog($"[{nameof(BoomBlasterStateMachine)}] Boom Blaster ({boomBlaster}) deregistered from state machine ({this.name})");

            _affectedBoomBlasters.Remove(boomBlaster);

            if (_affectedBoomBlasters.Count == 0)
            {
                GDbg.DebugLog($"[{nameof(BoomBlasterStateMachine)}] Boom Blaster State Machine ({this.name}) has no more affected Boom Blasters and will be destroyed.");
                SafelyDestroyThis();
            }
        }
    }

    /// <summary>
    /// Removes the registry entry only if it still points at this instance, so destroying an old
    /// machine cannot drop a newer one under the same hash.
    /// </summary>
    private void RemoveFromStateMachineCollection()
    {
        BoomBlasterStateMachine stateMachine;
        if (_stateMachinesByGroupHash.TryGetValue(_groupHash, out stateMachine)
            && stateMachine == this)
        {
            _stateMachinesByGroupHash.Remove(_groupHash);
        }
    }

    private void SafelyDestroyThis()
    {
        RemoveFromStateMachineCollection();
        // The registry is cleared before Unity's deferred Destroy takes effect, so a blaster
        // registering in the meantime gets a fresh machine.
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Order matters. _isManuallyActivated and _boomBlasterConfig must be set before the states are
    /// built, because ResetState reads the flag and InwardState reads NumRings in their
    /// constructors. Reset lasts one step, inward one step per ring (3 × 0.333 = 1.0 s), and blast
    /// lasts ForceApplyDuration.
    /// </summary>
    private void InitializeInstance(BoomBlasterConfigSO config, int groupHash, bool isManuallyActivated)
    {
        _boomBlasterConfig = config;
        _groupHash = groupHash;

        _isManuallyActivated = isManuallyActivated;

        _mainPropertyBlock = new MaterialPropertyBlock();
        _affectedBoomBlasters = new List<COMMON_BoomBlaster>();

        // Cache states to avoid allocating to heap on state changes
        _resetState = new ResetState(this, config.StepDuration);
        _inwardState = new InwardState(this, config.StepDuration * config.NumRings);
        _blastState = new BlastState(this, config.ForceApplyDuration);
    }

    public void PlayTellAnim()
    {
        _tellAnimPlayed = true;

        foreach (COMMON_BoomBlaster blaster in _affectedBoomBlasters)
        {
            blaster.PlayTellAnim();
        }
    }

    /// <summary>
    /// Automatic groups push the reset start into the future by phase delay plus StartDelay. For
    /// example, StepDuration 0.333, PhaseDelayNumSteps 1 and StartDelay 0 begin reset at now +
    /// 0.333, so the first reset lasts 0.667 s and this group blasts one step after an otherwise
    /// identical group. Manual groups wait in reset.
    /// </summary>
    public void Start()
    {
        this.InitDistanceLimit();
        ObjectTransform = transform;
        if (_isManuallyActivated)
        {
            ChangeState(_resetState);
        }
        else
        {
            float timePenalty = _boomBlasterConfig.StepDuration * _boomBlasterConfig.PhaseDelayNumSteps;
            timePenalty += _boomBlasterConfig.StartDelay;
            ChangeState(_resetState, -timePenalty);
        }
    }

    private void Update()
    {
        // _activeState is first set in Start, which Unity runs before this component's first
        // Update.
        _activeState.Update(GameState.SimulationTime);

        // Every blaster gets the same block, so the whole group shows the same ring and blast
        // values.
        foreach (COMMON_BoomBlaster blaster in _affectedBoomBlasters)
        {
            blaster.SetPropertyBlock(_mainPropertyBlock);
        }
    }

    /// <summary>
    /// timePenalty is subtracted from now. Positive values backdate the new state by the previous
    /// state's overshoot; negative values delay it.
    /// </summary>
    private void ChangeState(BoomBlasterState state, float timePenalty = 0)
    {
        _activeState = state;
        _activeState.BeginState(GameState.SimulationTime - timePenalty);
    }

    public void OnBoomBlasterActivatedByButton()
    {
        // Starts the inward countdown, pushed later by the group's phase delay; StartDelay is not
        // applied here.
        ChangeState(_inwardState, -_boomBlasterConfig.StepDuration * _boomBlasterConfig.PhaseDelayNumSteps);
    }

    private void PlayRingSFX(COMMON_BoomBlaster blaster)
    {
        // Skipped when level audio is disallowed or when the squared listener distance exceeds the
        // squared threshold, which avoids a square root.
        if (AudioManager.CanLevelElementPlayAudio() == false)
        {
            return;
        }

        var sqrDistanceToListener = (AudioManager.Instance.Listener.transform.position - blaster.transform.position).sqrMagnitude;
        if (sqrDistanceToListener > MaxDistanceToListenerToPlaySoundSqr)
        {
            return;
        }

        FMOD.Studio.EventInstance instance;
        // Stopping the previous event first keeps at most one ring sound per blaster.
        if (_evtRingForBlaster.TryGetValue(blaster, out instance))
        {
            AudioManager.StopAudioEvent(ref instance);
            _evtRingForBlaster.Remove(blaster);
        }

        FMOD.Studio.EventInstance? audioEvent = AudioManager.CreateAudioEvent(AudioManager.EventMasterData.BoomBlasterCounter, blaster.transform.position);
        // When no event is created, nothing is tracked and PlayBlastSFX later finds no entry.
        if (audioEvent.HasValue)
        {
            _evtRingForBlaster[blaster] = audioEvent.Value;
            _evtRingForBlaster[blaster].setParameterByName(AudioManager.EventMasterData.BoomBlasterSpeedParam, blaster.SpeedIndex);
            _evtRingForBlaster[blaster].setParameterByName(AudioManager.EventMasterData.BoomBlasterPowerParam, blaster.PowerIndex);
            _evtRingForBlaster[blaster].start();
        }
    }

    private void PlayBlastSFX(COMMON_BoomBlaster blaster)
    {
        FMOD.Studio.EventInstance instance;
        // Keys off, rather than stops, the tracked ring event and forgets it. Blasters with no
        // tracked event are skipped.
        if (_evtRingForBlaster.TryGetValue(blaster, out instance))
        {
            AudioManager.KeyOffAudioEvent(ref instance);
            _evtRingForBlaster.Remove(blaster);
        }
    }

    #region States
    /// <summary>
    /// Shader IDs are looked up once and shared by all states.
    /// </summary>
    private static readonly int _boomingColorBlendShaderID = Shader.PropertyToID("_BoomingColorBlend");
    private static readonly int _tValShaderID = Shader.PropertyToID("_TVal");

    /// <summary>
    /// Measures the time remaining from _startTime. It fires the tell when the subclass's
    /// time-until-blast is within _tellDuration, and on expiry passes the overshoot to
    /// GoToNextState unless _pauseStateOnExpiry holds it.
    /// </summary>
    private abstract class BoomBlasterState
    {
        protected BoomBlasterStateMachine _stateMachine;

        protected float _duration;
        public float Duration => _duration;
        protected float _startTime;
        protected float _timeRemaining;

        protected bool _pauseStateOnExpiry;

        public BoomBlasterState(BoomBlasterStateMachine owningStateMachine, float duration)
        {
            _stateMachine = owningStateMachine;
            _duration = duration;
        }

        public virtual void BeginState(float startTime)
        {
            _startTime = startTime;
        }

        public virtual void Update(float time)
        {
            // Example: duration 0.333, started at 10.0 and updated at 10.35 gives -0.017, so the
            // next state begins backdated by 0.017 s.
            _timeRemaining = _duration - (time - _startTime);

            if (!_stateMachine._tellAnimPlayed && _timeUntilBlast <= _tellDuration)
            {
                _stateMachine.PlayTellAnim();
            }

            if (_timeRemaining <= 0 && !_pauseStateOnExpiry)
            {
                GoToNextState(-_timeRemaining);
            }
        }

        /// <summary>
        /// Seconds until the group's next blast; the base getter returns 0.
        /// </summary>
        protected virtual float _timeUntilBlast { get; }

        protected abstract void GoToNextState(float timePenalty);
    }

    private class ResetState : BoomBlasterState
    {
        public ResetState(BoomBlasterStateMachine owningStateMachine, float duration) : base(owningStateMachine, duration)
        {
            // Manual groups stay in reset past expiry until a button press moves them on.
            _pauseStateOnExpiry = owningStateMachine._isManuallyActivated;
        }

        public override void BeginState(float startTime)
        {
            base.BeginState(startTime);

            // Clearing here lets every rigidbody count once again in the new cycle.
            _stateMachine._rigidbodiesAffectedThisCycle.Clear();
            _stateMachine._mainPropertyBlock.SetFloat(_boomingColorBlendShaderID, 0);
            _stateMachine._mainPropertyBlock.SetFloat(_tValShaderID, 1);
        }

        protected override void GoToNextState(float timePenalty)
        {
            _stateMachine.ChangeState(_stateMachine._inwardState, timePenalty);
        }

        /// <summary>
        /// Remaining reset time plus the whole inward phase.
        /// </summary>
        protected override float _timeUntilBlast => _timeRemaining + _stateMachine._inwardState.Duration;
    }

    private class InwardState : BoomBlasterState
    {
        private int _numRings;
        /// <summary>
        /// Holds the last ring seen, kept across cycles, so the ring sound starts only when the
        /// index changes into NumRings - 1.
        /// </summary>
        private int? _prevRing = null;

        public InwardState(BoomBlasterStateMachine owningStateMachine, float duration) : base(owningStateMachine, duration)
        {
            _numRings = owningStateMachine._boomBlasterConfig.NumRings;
        }

        public override void BeginState(float startTime)
        {
            base.BeginState(startTime);
        }

        public override void Update(float time)
        {
            // inwardT falls from 1 to 0 over the state, and ring is its floor over NumRings steps.
            // With 3 rings and duration 1.0, elapsed 0 gives ring 3; elapsed 0.1 gives inwardT
            // 0.9, ring 2 and ringT 0.667, and that change into ring 2 starts every blaster's ring
            // sound.
            float inwardT = Mathf.Clamp01(1 - (time - _startTime) / _duration);
            int ring = (int)Mathf.Floor(inwardT * _numRings);
            float ringT = (float)ring / (float)_numRings;

            if (!_prevRing.HasValue || (_prevRing.Value != ring))
            {
                if (ring == _numRings - 1)
                {
                    foreach (COMMON_BoomBlaster blaster in _stateMachine._affectedBoomBlasters)
                    {
                        _stateMachine.PlayRingSFX(blaster);
                    }
                }

                _prevRing = ring;
            }

            // The shader receives a stepped value that changes only when the ring does.
            _stateMachine._mainPropertyBlock.SetFloat(_tValShaderID, ringT);

            // Runs last, so this frame's ring value is written before any switch to the blast
            // state.
            base.Update(time);
        }

        protected override void GoToNextState(float timePenalty)
        {
            _stateMachine.ChangeState(_stateMachine._blastState, timePenalty);
        }

        /// <summary>
        /// Remaining inward time is exactly the time until the blast.
        /// </summary>
        protected override float _timeUntilBlast => _timeRemaining;
    }

    private class BlastState : BoomBlasterState
    {
        public BlastState(BoomBlasterStateMachine owningStateMachine, float duration) : base(owningStateMachine, duration)
        {
        }

        /// <summary>
        /// Clears the tell flag for the next cycle, turns on the blast colour, and for each blaster
        /// keys off its ring sound and enables the blast.
        /// </summary>
        public override void BeginState(float startTime)
        {
            base.BeginState(startTime);

            _stateMachine._tellAnimPlayed = false;

            _stateMachine._mainPropertyBlock.SetFloat(_boomingColorBlendShaderID, 1);

            foreach (COMMON_BoomBlaster blaster in _stateMachine._affectedBoomBlasters)
            {
                _stateMachine.PlayBlastSFX(blaster);
                blaster.SetBlastActive(true);
            }
        }

        protected override void GoToNextState(float timePenalty)
        {
            // Blasts are switched off before the reset state begins.
            foreach (COMMON_BoomBlaster blaster in _stateMachine._affectedBoomBlasters)
            {
                blaster.SetBlastActive(false);
            }

            _stateMachine.ChangeState(_stateMachine._resetState, timePenalty);
        }

        /// <summary>
        /// Time until the next cycle's blast: the rest of this blast plus a full reset phase and a
        /// full inward phase.
        /// </summary>
        protected override float _timeUntilBlast => _timeRemaining + _stateMachine._resetState.Duration + _stateMachine._inwardState.Duration;
    }

    private ResetState _resetState;
    private InwardState _inwardState;
    private BlastState _blastState;
    #endregion // States

    #region Audio
    /// <summary>
    /// Distance in world units; PlayRingSFX compares against the squared value held in
    /// MaxDistanceToListenerToPlaySoundSqr.
    /// </summary>
    private const float kMaxDistanceToListenerToPlaySound = 30;

    public StudioListener Listener { get; set; }
    public Transform ObjectTransform { get; private set; }
    public float MaxDistanceToListenerToPlaySound => kMaxDistanceToListenerToPlaySound;
    public float MaxDistanceToListenerToPlaySoundSqr { get; set; }
    #endregion // Audio

    #region Tracked Rigidbodies
    /// <summary>
    /// Pending coroutine started by CheckRigidbodyAffectedThisCycle; null when none is running.
    /// </summary>
    private Coroutine _trackedRigidbodyRoutine;
    #endregion
}

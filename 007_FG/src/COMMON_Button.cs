/*
 * A networked button that steps through four states (Primed, Pushing, Resetting,
 * ReturningToPrimed) on each FixedUpdate. Only while it is Primed can a body landing on top press
 * it: the server then invokes PressButton on every machine, passing its simulation time.
 * PressButton fires the timed events, moves the button into Pushing and lowers it. It then waits
 * in Resetting for _resetTime. After that it either resets by itself on each machine, or waits
 * until the server allows a reset and invokes ResetButton remotely. Each state's timing is
 * measured from a time the server reported, so all machines move the button in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FG.Common;
using FG.Common.LODs;
using FG.Common.Network;
using LiveOps.Challenges;
using static Rennelor.Tools.Utils.CoroutineUtils;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Serialization;

public class COMMON_Button : RMIBehaviour
{
    #region Inspector variables
    /// <summary>
    /// Sent with the event raised when the local player presses the button.
    /// </summary>
    [SerializeField]
    private ButtonType _buttonType;
    
    [SerializeField]
    private Rigidbody _buttonRB;
    [SerializeField]
    private ColliderEvents _buttonColliderEvents;
    /// <summary>
    /// Offset added to the resting local position to get the pressed position, e.g. rest (0,1,0)
    /// gives (0,0.9,0).
    /// </summary>
    [SerializeField]
    private Vector3 _buttonDepressedPosition = new Vector3(0, -0.1f, 0);
    /// <summary>
    /// Seconds taken to lower the button; zero makes the move finish on the first tick.
    /// </summary>
    [SerializeField]
    private float _buttonLowerTravelTime = 0.2f;
    [FormerlySerializedAs("_buttonTravelTime")]
    [SerializeField]
    private float _buttonRaiseTravelTime = 0.2f;
    /// <summary>
    /// Seconds the button stays down in Resetting before it rises; also passed to each cable's
    /// CheckSetup.
    /// </summary>
    [SerializeField]
    private float _resetTime = 1;
    /// <summary>
    /// Upward velocity change given to bodies touching the button while it rises.
    /// </summary>
    [SerializeField]
    private float _resetLaunchForce = 0;
    [AudioEvent]
    [SerializeField]
    private string _activateAudioEvent;
    [AudioEvent]
    [SerializeField]
    private string _deactivateAudioEvent;

    /// <summary>
    /// Pulsed on clients at each press and checked by CheckCableSetups.
    /// </summary>
    public List<CableController> ConnectedCables;

    /// <summary>
    /// Presses alternate between this list and _flippedButtonEvents, starting with this one.
    /// </summary>
    [SerializeField]
    private List<TimedEvent> _defaultButtonEvents;
    [SerializeField]
    private List<TimedEvent> _flippedButtonEvents;
    
    [Tooltip("Ignore the FlippedButtonEvents and only use the DefaultButtonEvents (best used when the functionality is the same between the two)")]
    [SerializeField]
    private bool _onlyUseDefaultEvents = false;
    /// <summary>
    /// When false, the server keeps the button down until AllowButtonToReset(true) has been called
    /// and the reset time has passed.
    /// </summary>
    [SerializeField]
    private bool _resetButtonAutomatically = true;
    /// <summary>
    /// Awake puts the button down in Resetting without setting a state time, so the duration is
    /// zero; with automatic reset it starts rising on the first FixedUpdate.
    /// </summary>
    [Tooltip("Have the button start in its pressed down state.")]
    [SerializeField]
    private bool _startDepressed;
    
    [Header("Visuals")]
    [SerializeField]
    private Renderer _buttonBaseRenderer;
    [SerializeField]
    private Color _defaultBaseColor;
    [SerializeField]
    private Color _litBaseColour;
    [SerializeField]
    private float _defaultBaseEmissivePower;
    [SerializeField]
    private float _litBaseEmissivePower;
    /// <summary>
    /// When false, IsActuallyLit always returns false, so the base never shows the lit colour.
    /// </summary>
    [SerializeField]
    private bool _isLitWhenPrimed = true;
    [SerializeField]
    private GameObject _particleHolder;
    [SerializeField]
    private ParticleSystemPool _buttonActivateSplashVfxPool;
    
    /// <summary>
    /// When set, only this transform moves, and the rigidbody stays where it is.
    /// </summary>
    [Tooltip("Use this to have the button depress/reset visually if the button is part of a nested rigidbody")]
    [SerializeField]
    private Transform _movingButtonVisuals;
    #endregion

    #region Private variables
    private MaterialPropertyBlock _litMaterialPropertyBlock;
    private ParticleSystemPool _buttonActivateSplashVfxPoolInstance;
    /// <summary>
    /// Holds just the FreezePositionY bit of the original constraints, or nothing, so that bit can
    /// be restored later.
    /// </summary>
    private RigidbodyConstraints _originalYPosConstraint;
    
    /// <summary>
    /// Set on the local client and on the server when a body lands on top while the button is
    /// Primed.
    /// </summary>
    public FallGuysCharacterController LastTriggeringFGCC { get; private set; }
    /// <summary>
    /// Client-side copy used to tell whether the local player made the press; PressButton clears it
    /// each time.
    /// </summary>
    private FallGuysCharacterController _localLastTriggeringFGCC;
    /// <summary>
    /// Seconds the button stays at the top, still launching bodies, before it becomes Primed again.
    /// </summary>
    private const float ReturningToPrimedBuffer = 0.5f;

    public Action OnPress;
    
    protected enum ButtonState
    {
        Primed,
        Pushing,
        Resetting,
        ReturningToPrimed
    }

    /// <summary>
    /// Only Primed accepts presses.
    /// </summary>
    protected ButtonState _currentButtonState = ButtonState.Primed;
    /// <summary>
    /// The start time is in simulation fixed time; together with the duration it gives the fraction
    /// of the state that has passed.
    /// </summary>
    private float _currentStateStartTime;
    private float _currentStateDuration;

    private Vector3 _defaultPositionLocal;
    private Vector3 _depressedPosition;

    private bool _flipped = false;

    /// <summary>
    /// Checked only in server-controlled resets.
    /// </summary>
    private bool _canButtonReset = false;

    /// <summary>
    /// Moves either the rigidbody or the visuals transform; chosen in Awake.
    /// </summary>
    private Action<Vector3> _updatePositionAction;

    /// <summary>
    /// Stops a second buffer coroutine from starting while the top position is reached over several
    /// ticks.
    /// </summary>
    private Coroutine _returningToPrimedCoroutine = null;
    
    #endregion
    
    #region Settings

    /// <summary>
    /// The order matters: positions must exist before ImmediatelySetButtonAsDepressed, and the
    /// property block before UpdateLitVisuals.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        InitDefaultPositionAndUpdatePositionAction();
        _buttonColliderEvents.OnCollisionStayAction += OnCollisionStay;
        _litMaterialPropertyBlock = new MaterialPropertyBlock();
        _originalYPosConstraint = RigidbodyConstraints.FreezePositionY & _buttonRB.constraints;
        
        if (_startDepressed)
        {
            ImmediatelySetButtonAsDepressed();
        }

        // The base is lit only when Primed, so a button that starts down starts unlit.
        UpdateLitVisuals(_currentButtonState == ButtonState.Primed);
        _buttonActivateSplashVfxPoolInstance = Singleton<ObjectPoolManager>.Instance.GetPool(_buttonActivateSplashVfxPool);
    }

    private int _indexPressButton;
    private int _indexResetButton;

    /// <summary>
    /// The stored indices are used with InvokeMethodEverywhere for presses and server-controlled
    /// resets.
    /// </summary>
    protected override void RegisterRemoteMethods()
    {
        _indexPressButton = RegisterRemoteMethod(nameof(PressButton), typeof(Action<float>));
        _indexResetButton = RegisterRemoteMethod(nameof(ResetButton), typeof(Action<float>));
    }

    private void SetRBPosition(Vector3 pos)
    {
        _buttonRB.MoveToLocalPosition(pos);
    }

    private void SetButtonVisualsPosition(Vector3 pos)
    {
        _movingButtonVisuals.localPosition = pos;
    }

    /// <summary>
    /// Takes the resting position from whichever transform will move, then adds the configured
    /// offset.
    /// </summary>
    private void InitDefaultPositionAndUpdatePositionAction()
    {
        if (_movingButtonVisuals == null)
        {
            _defaultPositionLocal = _buttonRB.transform.localPosition;
            _updatePositionAction = SetRBPosition;
        }
        else
        {
            _defaultPositionLocal = _movingButtonVisuals.localPosition;
            _updatePositionAction = SetButtonVisualsPosition;
        }

        _depressedPosition = _defaultPositionLocal + _buttonDepressedPosition;
    }

    private void Start()
    {
        if (transform.parent == null)
        {
        }
    }

    private void OnDestroy()
    {
        _buttonColliderEvents.OnCollisionStayAction -= OnCollisionStay;
    }

    /// <summary>
    /// Runs on every machine. Clients only record who pressed, while the server triggers the press.
    /// Pushing and Resetting ignore contacts.
    /// </summary>
    private void OnCollisionStay(Collision col)
    {
        switch (_currentButtonState)
        {
            case ButtonState.Primed:
                if (col.IsCollisionFromAbove(CachedTransform))
                {
                    if (GameState.IsLocalGameClient)
                    {
                        LastTriggeringFGCC = col.gameObject.GetComponentInParent<FallGuysCharacterController>();
                        _localLastTriggeringFGCC = LastTriggeringFGCC;
                    }

                    if (GameState.IsGameServer)
                    {
                        LastTriggeringFGCC = col.gameObject.GetComponentInParent<FallGuysCharacterController>();
                        InvokeMethodEverywhere(_indexPressButton, GameState.SimulationFixedTime);
                    }
                }
                break;
            // Anything touching the button while it rises, including during the buffer at the top,
            // gets launched.
            case ButtonState.ReturningToPrimed:
                TryApplyResetLaunchForce(col);
                break;
        }

    }

    /// <summary>
    /// A character gets an external force at the first contact point. A dynamic-layer object gets a
    /// velocity change on its parent rigidbody. Anything else is left alone.
    /// </summary>
    private void TryApplyResetLaunchForce(Collision col)
    {
        GameObject collisionObject = col.gameObject;
        int layer = collisionObject.layer;
        if (GameState.IsForceReceptivePlayerCollider(col.collider, out FallGuysCharacterController fgcc))
        {
            Vector3 launchForce = transform.up * _resetLaunchForce;
            fgcc.ApplyExternalForce(transform.up, launchForce, col.GetContact(0).point, CachedGameObject);
        }
        else if (layer == LayersConsts.DYNAMIC_OBJECT_INT)
        {
            Rigidbody rb = collisionObject.GetComponentInParent<Rigidbody>();
            if (rb != null)
            {
                rb.AddForceMT(transform.up * _resetLaunchForce,ForceMode.VelocityChange);
            }
        }
    }

    /// <summary>
    /// Reached on every machine through the remote call, with the server's press time.
    /// </summary>
    public virtual void PressButton(float buttonPressedFixedSimulationTime)
    {
        // The first press has _flipped false, so the default list runs; the toggle below makes the
        // next press use the flipped list.
        List<TimedEvent> prioritizedEvents = (!_onlyUseDefaultEvents && _flipped == true) ? _flippedButtonEvents : _defaultButtonEvents;

        foreach (TimedEvent timedEvent in prioritizedEvents)
        {
            timedEvent.Invoke(buttonPressedFixedSimulationTime);
        }
        
        OnPress?.Invoke();

        // Cable pulses, the stats event and the splash happen only where there is a client.
        if (GameState.HasGameClient)
        {
            foreach (CableController cable in ConnectedCables)
            {
                cable.PulseCable();
            }

            if (_localLastTriggeringFGCC != null && _localLastTriggeringFGCC.IsLocalPlayer)
            {
                // This player triggered the button
                Events.Broadcaster.Instance.RaiseEvent(new LocalPlayerButtonPressTotalEvent(_buttonType));
            }

            // Cleared so that a later press by someone else is not credited to the local player.
            _localLastTriggeringFGCC = null;

            _buttonActivateSplashVfxPoolInstance.PlayOneShotAndReturn(_particleHolder.transform.position, _particleHolder.transform.rotation);
        }
        
        _flipped = !_flipped;
        
        // Lets the rigidbody travel down; the Y freeze is restored when it has risen again.
        _buttonRB.constraints &= ~RigidbodyConstraints.FreezePositionY;

        // Uses the server's press time rather than local time, so the lowering lines up across
        // machines.
        SetStateTime(buttonPressedFixedSimulationTime, _buttonLowerTravelTime);
        _currentButtonState = ButtonState.Pushing;
        if (!string.IsNullOrEmpty(_activateAudioEvent))
        {
            AudioManager.PlayOneShot(_activateAudioEvent, transform.position);
        }

        UpdateLitVisuals(false);
    }
    
    private void SetStateTime(float serverReportedStateStartTime, float stateDuration)
    {
        _currentStateStartTime = serverReportedStateStartTime;
        _currentStateDuration = stateDuration;

    }

    private void FixedUpdate() => HandleState();

    /// <summary>
    /// Besides FixedUpdate, state handlers call this again right after a change, so the new state
    /// runs in the same tick.
    /// </summary>
    private void HandleState()
    {
        switch (_currentButtonState)
        {
            case ButtonState.Primed:
                break;
            case ButtonState.Pushing:
                HandleStatePushed();
                break;
            case ButtonState.Resetting:
                HandleStateResetting();
                break;
            case ButtonState.ReturningToPrimed:
                HandleStateReturningToPrimed();
                break;
        }
    }

    /// <summary>
    /// E.g. start 10.0, duration 0.2, now 10.1 gives 0.5, halfway down; Vector3.Lerp clamps values
    /// past 1.
    /// </summary>
    private void HandleStatePushed()
    {
        float timeElapsed = GetProportionOfStateElapsed();
        
        _updatePositionAction?.Invoke(Vector3.Lerp(_defaultPositionLocal, _depressedPosition, timeElapsed));

        // Snaps to the exact pressed position once the time is up.
        if (timeElapsed >= 1)
        {
            (_movingButtonVisuals == null ? _buttonRB.transform : _movingButtonVisuals).localPosition = _depressedPosition;
            // Out of synch because the next state will kick in before we return to this method
            float stateStartTime = _currentStateStartTime + + _currentStateDuration;
            // The next state starts where this one ended, not at the current time, e.g. 10.0 + 0.2
            // = 10.2 even if this tick is at 10.22.
            _currentButtonState = ButtonState.Resetting;
            SetStateTime(stateStartTime, _resetTime);
            HandleState();   
        }
    }

    /// <summary>
    /// Sets no state time, so Resetting is timed from whatever start and duration were last set.
    /// </summary>
    private void ImmediatelySetButtonAsDepressed()
    {
        _updatePositionAction?.Invoke(_depressedPosition);
        _currentButtonState = ButtonState.Resetting;
    }

    /// <summary>
    /// Does not change the lit visuals or the rigidbody constraints.
    /// </summary>
    protected void ImmediatelySetButtonAsPrimed()
    {
        _updatePositionAction?.Invoke(_defaultPositionLocal);
        _currentButtonState = ButtonState.Primed;
    }

    public void AllowButtonToReset(bool shouldAllow)
    {
        _canButtonReset = shouldAllow;
    }

    /// <summary>
    /// Called locally by the automatic reset, or remotely when the server controls the reset. The
    /// base stays unlit until the buffer routine ends.
    /// </summary>
    public void ResetButton(float buttonResetFixedSimulationTime)
    {
        SetStateTime(buttonResetFixedSimulationTime, _buttonRaiseTravelTime);
        _currentButtonState = ButtonState.ReturningToPrimed;
        if (!string.IsNullOrEmpty(_deactivateAudioEvent))
        {
            AudioManager.PlayOneShot(_deactivateAudioEvent, transform.position);
        }
    }

    /// <summary>
    /// With manual reset, clients do nothing here and wait for the server's remote ResetButton.
    /// </summary>
    private void HandleStateResetting()
    {
        float stateProportionElapsed = GetProportionOfStateElapsed();

        if (_resetButtonAutomatically)
        {
            HandleAutomaticResetState(stateProportionElapsed);
        }
        else if (GameState.IsGameServer)
        {
            HandleServerControlledResetState(stateProportionElapsed);
        }
    }

    /// <summary>
    /// E.g. with a reset time of 1 and Resetting started at 10.2, the button starts rising at 11.2.
    /// </summary>
    private void HandleAutomaticResetState(float stateProportionElapsed) 
    {
        if (stateProportionElapsed >= 1)
        {
            // Out of synch because the next state will kick in before we return to this method
            float stateStartTime = _currentStateStartTime + _currentStateDuration;
            ResetButton(stateStartTime);
            HandleState();
        }
    }

    /// <summary>
    /// The reset time must have passed and the reset must have been allowed; the server stamps the
    /// reset with its current time.
    /// </summary>
    private void HandleServerControlledResetState(float stateProportionElapsed) 
    {
        if (stateProportionElapsed >= 1 && _canButtonReset)
        {
            InvokeMethodEverywhere(_indexResetButton, GameState.SimulationFixedTime);
        }
    }

    /// <summary>
    /// After reaching the top, the state stays ReturningToPrimed during the buffer, so contacts are
    /// still launched.
    /// </summary>
    private void HandleStateReturningToPrimed()
    {
        float timeElapsed = GetProportionOfStateElapsed();

        _updatePositionAction?.Invoke(Vector3.Lerp(_depressedPosition, _defaultPositionLocal, timeElapsed));
        
        if (timeElapsed >= 1)
        {
            (_movingButtonVisuals == null ? _buttonRB.transform : _movingButtonVisuals).localPosition = _defaultPositionLocal;
            // Adds back the Y freeze only if it was set at Awake.
            _buttonRB.constraints |= _originalYPosConstraint;
            if (_currentButtonState != ButtonState.Primed && 
                _returningToPrimedCoroutine == null)
            {
                _returningToPrimedCoroutine = StartCoroutine(ReturnedToPrimedBufferRoutine());
            }
        }
    }

    /// <summary>
    /// After the buffer, the button accepts presses again and the base is lit.
    /// </summary>
    private IEnumerator ReturnedToPrimedBufferRoutine()
    {
        yield return CoroutineUtils.WaitForSeconds.Get(ReturningToPrimedBuffer);
        _currentButtonState = ButtonState.Primed;
        UpdateLitVisuals(true);
        _returningToPrimedCoroutine = null;
    }

    /// <summary>
    /// A zero duration counts as finished, which also avoids dividing by zero. The result is not
    /// clamped and can pass 1, so callers test for &gt;= 1.
    /// </summary>
    private float GetProportionOfStateElapsed()
    {
        if (_currentStateDuration.Equals(0))
        {
            return 1;
        }
        
        float currentTime = GameState.SimulationFixedTime;
        return ((currentTime - _currentStateStartTime) / _currentStateDuration);
    }

    /// <summary>
    /// Only on clients. The property block changes this renderer's emissive values without touching
    /// the shared material.
    /// </summary>
    protected void UpdateLitVisuals(bool isLit)                  
    {
        if (GameState.HasGameClient)
        {
            bool lit = IsActuallyLit(isLit);
            _litMaterialPropertyBlock.SetColor("_EmissiveColor", lit ? _litBaseColour : _defaultBaseColor);
            _litMaterialPropertyBlock.SetFloat("_EmissivePower", lit ? _litBaseEmissivePower : _defaultBaseEmissivePower);
            _buttonBaseRenderer.SetPropertyBlock(_litMaterialPropertyBlock);
        }
    }

    /// <summary>
    /// Subclasses can override this to decide when the base shows as lit.
    /// </summary>
    protected virtual bool IsActuallyLit(bool isLit)
    {
        return isLit && _isLitWhenPrimed;
    }

    /// <summary>
    /// Returns false if any cable rejects _resetTime. A null or empty list only logs a warning and
    /// returns true.
    /// </summary>
    public bool CheckCableSetups()
    {
        bool success = true;
        if (ConnectedCables != null && ConnectedCables.Count > 0)
        {
            foreach (CableController cableController in ConnectedCables)
            {
                if (!cableController.CheckSetup(_resetTime))
                {
                    Debug.LogError("Cable has invalid setup: "+cableController.name, cableController);
                    success = false;
                }
            }
        }
        else
        {
            Debug.LogWarning("Button has no setup cables - ensure they are set up if needed.", this);
        }

        return success;
    }
    #endregion
}

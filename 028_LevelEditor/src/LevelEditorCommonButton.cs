/*
 * Drives a level-editor push button as a four-state machine that advances every FixedUpdate.
 * Contact can press it: a kinematic non-trigger body in the trigger volume, or a collision from
 * above. A press can also arrive through the transmitter's OnEventFired. Each state stores a start
 * time on the fixed simulation clock and a duration, and progress is measured against that clock,
 * so each chained state begins exactly where the previous one ended. Pushing lerps the rigidbody
 * down, Resetting waits out the cooldown, and ReturningToPrimed lerps it back up and launches
 * whatever it touches. Reaching Primed relights it.
 */
using FG.Common.Fraggle;
using FG.Common;
using FG.Common.LODs;
using MIVAREX.Utility;
using UnityEngine;
using Rewired;
using static CollisionExtensions;

[RequireComponent(typeof(LevelEditorTransmitter))] // Guarantee transmitter as master level editor events revolve around object receivers
public class LevelEditorCommonButton : FGBehaviour, IParameterCooldownResponder
{
    /// <summary>
    /// A constant false for the IParameterCooldownResponder member; it has no serialized setting.
    /// </summary>
    public bool AlwaysPulseCableOnButtonPress => false;

    /// <summary>
    /// The states cycle Primed, Pushing, Resetting, ReturningToPrimed, then Primed again. Contact
    /// presses happen only in Primed, and the launch force applies only in ReturningToPrimed.
    /// </summary>
    private enum ButtonState
    {
        Primed,
        Pushing,
        Resetting,
        ReturningToPrimed
    }

    [SerializeField] private Rigidbody _buttonRB;
    [SerializeField, Tooltip("Trigger collider to detect collision with other kinematic rigidbodies")] private Collider _triggerCollider;
    [SerializeField] private ColliderEvents _buttonColliderEvents;
    /// <summary>
    /// This is a local offset from rest to fully pressed. CalculateDefaultAndDepressedPositions
    /// rotates it into world space, so on a button lying on its side, (0,-0.1,0) moves it sideways.
    /// </summary>
    [SerializeField] private Vector3 _buttonDepressedPosition = new Vector3(0f, -0.1f, 0f);
    /// <summary>
    /// Used as the duration of both the downward press lerp and the return lerp.
    /// </summary>
    [SerializeField] private float _buttonTravelTime = 0.2f;
    /// <summary>
    /// The fixed cooldown spent in Resetting, used unless SetRandomCooldown has switched to a
    /// random range.
    /// </summary>
    [SerializeField] private float _resetTime = 1f;
    /// <summary>
    /// Size of the impulse applied along transform.up to bodies hit while the button returns.
    /// </summary>
    [SerializeField] private float _resetLaunchForce;
    [SerializeField] private bool _isLitWhenPrimed = true;

    [SerializeField, AudioEvent] private string _activateAudioEvent;
    [SerializeField, AudioEvent] private string _deactivateAudioEvent;
    [SerializeField] private GameObject _particleHolder;

    [SerializeField] private ParticleSystemPool _buttonActivateSplashVfxPool;
    /// <summary>
    /// Resolved from ObjectPoolManager in Awake; presses play their splash through this instance.
    /// </summary>
    private ParticleSystemPool _buttonActivateSplashVfxPoolInstance;
    private LevelEditorTransmitter _transmitter;

    [Header("Visuals"), SerializeField] private Renderer _buttonBaseRenderer;
    [SerializeField] private Renderer _buttonCasingRenderer;

    [SerializeField] private Color _defaultBaseColor;
    [SerializeField, ColorUsage(true, true)] private Color _litBaseColour;
    [SerializeField] private float _defaultBaseEmissivePower;
    [SerializeField] private float _litBaseEmissivePower;

    private static readonly HashedShaderString EmissiveColor = new HashedShaderString("_EmissionColor");
    private static readonly HashedShaderString EmissivePower = new HashedShaderString("_EmissivePower");

    /// <summary>
    /// One property block per renderer changes emission without creating material instances;
    /// UpdateLitVisuals fills both with the same values.
    /// </summary>
    private MaterialPropertyBlock _litMaterialPropertyBlockButton;
    private MaterialPropertyBlock _litMaterialPropertyBlockCasing;

    /// <summary>
    /// Passed to IsCollisionFromAbove as the angle allowance when judging whether a hit came from
    /// above.
    /// </summary>
    public const float ButtonIncreasedAngleDeviationAllowance = 15f;
    private bool _isRandomCooldown = false;
    private float _randomMinCooldownTime = 0f;
    private float _randomMaxCooldownTime = 0f;
    /// <summary>
    /// Created in SetRandomCooldown and read only when _isRandomCooldown is true, so fixed-cooldown
    /// buttons never touch it.
    /// </summary>
    private FGRandom _fgRandom;
    private ButtonState _currentButtonState;
    /// <summary>
    /// Start time on the GameState.SimulationFixedTime clock. It may be a server-reported or
    /// computed end time rather than the tick the state was entered.
    /// </summary>
    private float _currentStateStartTime;
    private float _currentStateDuration;
    private float _timeSinceStateChange;
    /// <summary>
    /// Every state lerp interpolates between these two world points, so
    /// CalculateDefaultAndDepressedPositions must fill them before any press.
    /// </summary>
    private Vector3 _defaultPosition;
    private Vector3 _depressedPosition;
    
    private bool _flipped = false;
    private bool _canButtonReset;

    private int _indexPressButton;

    /// <summary>
    /// Hooks the child ColliderEvents and the transmitter, so both must exist when Awake runs.
    /// OnDestroy removes the same handlers.
    /// </summary>
    protected void Awake()
    {
        _buttonColliderEvents.OnCollisionStayAction += OnCollisionStay;
        _buttonColliderEvents.OnCollisionEnterAction += OnCollisionEnter;
        _buttonColliderEvents.OnTriggerStayAction += OnTriggerStay;
        _buttonActivateSplashVfxPoolInstance = Singleton<ObjectPoolManager>.Instance.GetPool(_buttonActivateSplashVfxPool);

        _transmitter = GetComponent<LevelEditorTransmitter>();
        _transmitter.OnEventFired += PressButton;
        
        _litMaterialPropertyBlockButton = new MaterialPropertyBlock();
        _litMaterialPropertyBlockCasing = new MaterialPropertyBlock();

        // Keeps the detection trigger from reacting to the button's own colliders, so only outside
        // objects can press it.
        Collider[] buttonColliders = GetComponentsInChildren<Collider>();
        foreach (Collider buttonCollider in buttonColliders)
        {
            if (buttonCollider != _triggerCollider)
            {
                Physics.IgnoreCollision(_triggerCollider, buttonCollider);
            }
        }
    }

    /// <summary>
    /// Runs in the physics step so progress is sampled on the same fixed clock that stamps state
    /// start times.
    /// </summary>
    private void FixedUpdate()
    {
        HandleState();
    }

    private void OnDestroy()
    {
        _buttonColliderEvents.OnCollisionStayAction -= OnCollisionStay;
        _buttonColliderEvents.OnCollisionEnterAction -= OnCollisionEnter;
        _buttonColliderEvents.OnTriggerStayAction -= OnTriggerStay;
        _transmitter.OnEventFired -= PressButton;
    }

    /// <summary>
    /// This path catches kinematic or static bodies, which can give no collision callbacks here. It
    /// ignores build mode, non-Primed states, triggers and dynamic rigidbodies; OnComputeCollision
    /// handles the dynamic ones.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (Singleton<FraggleCommonManager>.HasInstance && Singleton<FraggleCommonManager>.Instance.IsInBuildMode)
        {
            return;
        }

        if (_currentButtonState != ButtonState.Primed)
        {
            return;
        }

        if (other.isTrigger || (other.attachedRigidbody != null && !other.attachedRigidbody.isKinematic))
        {
            return;
        }

        // Only the authority acts on contact. It broadcasts through the transmitter and presses
        // locally, stamped with the current fixed simulation time.
        if (GameState.HasAuthority)
        {
            _transmitter.TriggerNetworkedEvent();
            PressButton(GameState.SimulationFixedTime);
        }
    }
    
    private void OnCollisionStay(Collision collision)
    {
        OnComputeCollision(ref collision);
    }

    private void OnCollisionEnter(Collision collision)
    {
        OnComputeCollision(ref collision);
    }
    
    /// <summary>
    /// Enter and Stay share this logic. In Primed, an authority-side hit from above presses the
    /// button; in ReturningToPrimed, the touching body is launched; in Pushing and Resetting,
    /// contacts are ignored.
    /// </summary>
    private void OnComputeCollision(ref Collision collision)
    {
        switch (_currentButtonState)
        {
            case ButtonState.Primed:
                if (GameState.HasAuthority && collision.IsCollisionFromAbove(CachedTransform, ButtonIncreasedAngleDeviationAllowance))
                {
                    _transmitter.TriggerNetworkedEvent();
                    PressButton(GameState.SimulationFixedTime);
                }
                break;
            case ButtonState.ReturningToPrimed:
                TryApplyResetLaunchForce(collision);
                break;
        }
    }
    
    /// <summary>
    /// The impulse is _resetLaunchForce along this button's up axis; for example, 20 on an upright
    /// button is 20 units straight up. Bodies that are neither characters nor on the listed layer
    /// are left alone, as are layer objects with no Rigidbody in their parents.
    /// </summary>
    private void TryApplyResetLaunchForce(Collision collision)
    {
        GameObject collisionGO = collision.collider.gameObject;
        //If the object is a player, we want to use ApplyExternalForce instead of AddForce
        if (GameState.IsPlayerOrRagdollCollider(collision.collider, out FallGuysCharacterController character))
        {
            Vector3 resetLaunchForceVector = transform.up * _resetLaunchForce;
            character.ApplyExternalForce(transform.up, resetLaunchForceVector, collision.GetContact(0).point, gameObject, false, ForceMode.Impulse, false);
        }
        //If the object is on the DynamicObjects layer
        else if (collisionGO.layer == 12)
        {
            Rigidbody collider1Rb = collisionGO.GetComponentInParent<Rigidbody>();
            //Just have a standard AddForce if it's a regular rigidBody
            if (collider1Rb != null)
            {
                collider1Rb.AddForce(transform.up * _resetLaunchForce, ForceMode.Impulse);
            }
        }
    }

    /// <summary>
    /// Every press goes through here, whether local or from the transmitter. It restarts Pushing
    /// from the given time whatever the current state, plays the splash and optional audio, and
    /// unlights the button.
    /// </summary>
    public virtual void PressButton(float buttonPressedFixedSimulationTime)
    {
        _buttonActivateSplashVfxPoolInstance.PlayOneShotAndReturn(_particleHolder.transform.position, _particleHolder.transform.rotation, default(LodLevel), true, false);
        SetStateTime(buttonPressedFixedSimulationTime, _buttonTravelTime);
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
        _timeSinceStateChange = 0f;
    }

    private void HandleState()
    {
        switch (_currentButtonState)
        {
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

    private void HandleStatePushed()
    {
        // Progress can pass 1 after a late tick; Vector3.Lerp clamps it, so the button stops at
        // the depressed point.
        float progress = GetProportionOfStateElapsed();
        _buttonRB.MovePosition(Vector3.Lerp(_defaultPosition, _depressedPosition, progress));

        // Resetting starts when pushing ended, not at this tick. For example, pressed at 10.0 with
        // 0.2 travel and a 1.0 cooldown, Resetting spans 10.2 to 11.2 even if noticed at 10.25.
        // The recursive HandleState lets overdue states finish within the same tick.
        if (progress >= 1f)
        {
            float resetTimeFixedSimulationTime = _currentStateStartTime + _currentStateDuration;
            // In random mode, a fresh cooldown is drawn for each press at this point.
            float timeForButtonToReset = GetResetTime();
            _currentButtonState = ButtonState.Resetting;
            SetStateTime(resetTimeFixedSimulationTime, timeForButtonToReset);
            HandleState();
        }
    }

    /// <summary>
    /// Lerp with t = 1 gives _defaultPosition exactly, so this snaps up without the return
    /// animation, launch or release sound.
    /// </summary>
    protected void ImmediatelySetButtonAsPrimed()
    {
        _buttonRB.MovePosition(Vector3.Lerp(_depressedPosition, _defaultPosition, 1f));
        _currentButtonState = ButtonState.Primed;
        UpdateLitVisuals(true);
    }

    /// <summary>
    /// Starts the return lerp from the given time and plays the release sound. HandleStateResetting
    /// calls it with the cooldown's end time.
    /// </summary>
    public void ResetButton(float buttonResetFixedSimulationTime)
    {
        SetStateTime(buttonResetFixedSimulationTime, _buttonTravelTime);
        _currentButtonState = ButtonState.ReturningToPrimed;

        if (!string.IsNullOrEmpty(_deactivateAudioEvent))
        {
            AudioManager.PlayOneShot(_deactivateAudioEvent, transform.position);
        }
    }

    /// <summary>
    /// Only waits here; the button holds its depressed position until the cooldown's fraction
    /// reaches 1.
    /// </summary>
    private void HandleStateResetting()
    {
        if (GetProportionOfStateElapsed() >= 1f)
        {
            float buttonReturnFixedSimulationTime = _currentStateStartTime + _currentStateDuration;
            ResetButton(buttonReturnFixedSimulationTime);
            HandleState();
        }
    }

    /// <summary>
    /// Relights on arrival. No further state is chained, because Primed has no timed work.
    /// </summary>
    private void HandleStateReturningToPrimed()
    {
        float progress = GetProportionOfStateElapsed();
        _buttonRB.MovePosition(Vector3.Lerp(_depressedPosition, _defaultPosition, progress));
        if (progress >= 1f)
        {
            _currentButtonState = ButtonState.Primed;
            UpdateLitVisuals(true);
        }
    }

    /// <summary>
    /// Returns the unclamped fraction of the current state elapsed on the fixed simulation clock.
    /// For example, start 10.0, duration 0.2 and now 10.1 give 0.5. A zero duration reports 1, so
    /// zero-length states complete at once without dividing by zero.
    /// </summary>
    private float GetProportionOfStateElapsed()
    {
        if (_currentStateDuration.Equals(0f))
        {
            return 1f;
        }

        float currentFixedSimulationTime = GameState.SimulationFixedTime;
        float currentStateElapsedTime = currentFixedSimulationTime - _currentStateStartTime;
        return currentStateElapsedTime / _currentStateDuration;
    }

    /// <summary>
    /// Captures the rigidbody's current world position as rest; run it once the button is in its
    /// final placement and before any press.
    /// </summary>
    public void CalculateDefaultAndDepressedPositions()
    {
        _defaultPosition = _buttonRB.transform.position;
        _depressedPosition = _defaultPosition + transform.TransformDirection(_buttonDepressedPosition);
    }

    /// <summary>
    /// Snaps to rest, clears timing and relights from any state. The zero duration makes any later
    /// progress read report complete.
    /// </summary>
    public void CompletelyResetButtonState()
    {
        _buttonRB.MovePosition(_defaultPosition);
        _currentButtonState = ButtonState.Primed;
        _currentStateDuration = 0f;
        _currentStateStartTime = 0f;
        UpdateLitVisuals(true);
    }

    private void SetResetTime(float resetTime)
    {
        _resetTime = resetTime;
    }

    private float GetResetTime()
    {
        // Each call in random mode draws a new value from _fgRandom between the configured minimum
        // and maximum.
        if (_isRandomCooldown)
        {
            return _fgRandom.Range(_randomMinCooldownTime, _randomMaxCooldownTime);
        }
        else return _resetTime;
    }

    /// <summary>
    /// Switches back to the fixed cooldown; the random range and generator stay but go unused.
    /// </summary>
    public void SetCooldown(float cooldown)
    {
        _isRandomCooldown = false;
        SetResetTime(cooldown);
    }

    /// <summary>
    /// Each call builds a new generator seeded from this object's instance ID and the round's
    /// random seed.
    /// </summary>
    public void SetRandomCooldown(float minCooldown, float maxCooldown)
    {
        _isRandomCooldown = true;
        _fgRandom = FGRandom.Create((uint)gameObject.GetInstanceID(), GameState.RoundRandomSeed);
        _randomMinCooldownTime = minCooldown;
        _randomMaxCooldownTime = maxCooldown;
    }
    
    protected void UpdateLitVisuals(bool isLit)
    {
        // Only game clients touch the renderers; base and casing receive the same emission colour
        // and power.
        if (GameState.HasGameClient)
        {
            bool isActuallyLit = IsActuallyLit(isLit);
            // Button shader
            _litMaterialPropertyBlockButton.SetColor(EmissiveColor, isActuallyLit ? _litBaseColour : _defaultBaseColor);
            _litMaterialPropertyBlockButton.SetFloat(EmissivePower, isActuallyLit ? _litBaseEmissivePower : _defaultBaseEmissivePower);

            // Casing Shader
            _litMaterialPropertyBlockCasing.SetColor(EmissiveColor, isActuallyLit ? _litBaseColour : _defaultBaseColor);
            _litMaterialPropertyBlockCasing.SetFloat(EmissivePower, isActuallyLit ? _litBaseEmissivePower : _defaultBaseEmissivePower);

            _buttonBaseRenderer.SetPropertyBlock(_litMaterialPropertyBlockButton);
            _buttonCasingRenderer.SetPropertyBlock(_litMaterialPropertyBlockCasing);
        }
    }

    /// <summary>
    /// Virtual rule for lighting: with _isLitWhenPrimed false the button never lights, and
    /// subclasses can override this.
    /// </summary>
    protected virtual bool IsActuallyLit(bool isLit)
    {
        return isLit && _isLitWhenPrimed;
    }
}

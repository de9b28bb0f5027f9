/*
 * Drives a HUD panel for the local player's powerup. Initialise registers for the local-player
 * broadcast, and once that player's character controller is ready, the view model subscribes to
 * the events of its powerup motor function. UpdateUI recomputes visibility, icon, uses-left text
 * and the cooldown and duration fills whenever a powerup is equipped, used, ended or cancelled,
 * starts cooldown or becomes available after an auto-cancel. Separate feedback handlers set the
 * icon colour and cooldown overlay flag and play tweens at once. LateUpdate keeps the fills and
 * panel scale moving each frame between events, and Cleanup hides the panel and removes every
 * motor-function subscription through ResetInventory.
 */
using Events;
using FG.Common.Character;
using BrisaRa.Tweening;
using Rennelor.Logging;
using UnityEngine;

namespace BrisaRa.UI
{
    public sealed class GameplayPowerupInventoryViewModel : GameplayViewModel
    {       
        private bool _displayPowerupInventory = false;
        private bool _displayPowerupCooldownOverlay = false;
        private bool _displayPowerupCooldownOverlayBorder = false;
        private bool _displayPowerupDeniedOverlay = false;
        private bool _displayPowerupDurationOverlay = false;
        /// <summary>
        /// Cached from the motor function's HasPowerupBeenAutoCancelled in UpdateUI; while it is
        /// true, LateUpdate stops whitening the icon and the use-ended feedback leaves the icon's
        /// colour alone.
        /// </summary>
        private bool _powerupUseAutoCancelled = false;
        private bool _showCooldownOverlay = false;
        private bool _showOverlayBorder = false;
        private Color _iconColor;

        /// <summary>
        /// _uiTween animates the whole panel with the Use, UseDenied and GrowAfterUse tweens, while
        /// _iconTween switches the icon between its Ready and NotReady tweens.
        /// </summary>
        [SerializeField]
        private UITweenTriggerComponent _uiTween;
        [SerializeField]
        private UITweenTriggerComponent _iconTween;

        private const string IconReadyTweenName = "Ready";
        private const string IconNotReadyTweenName = "NotReady";
        private const string UseTweenName = "Use";
        private const string GrowAfterUseTweenName = "GrowAfterUse";
        private const string UseDeniedTweenName = "UseDenied";

        /// <summary>
        /// _character comes from the local-player broadcast, and _powerupMotorfunction is set only
        /// once that character reports it is initialised, so it stays null until then and UpdateUI
        /// returns early.
        /// </summary>
        private FallGuysCharacterController _character;
        private MotorFunctionPowerup _powerupMotorfunction;
        private Sprite _powerupIcon;
        private string _usesLeft;
        private float _cooldownPercentage;
        private float _durationPercentage;

        /// <summary>
        /// Set by Initialise and checked in Start to detect a panel that was enabled without being
        /// wired up.
        /// </summary>
        private bool _isInitialised;

        private const string InfiniteString = "∞";

        /// <summary>
        /// Each guarded setter like this one raises a change notification only when the value
        /// differs, so repeated identical assignments from UpdateUI and LateUpdate do not reach
        /// bindings.
        /// </summary>
        public Color IconColor
        {
            get => _iconColor;
            set
            {
                if (_iconColor != value)
                {
                    _iconColor = value;
                    RaisePropertyChanged();
                }
            }
        }

        public bool ShouldDisplayPowerupInventory
        {
            get => _displayPowerupInventory;
            set
            {
                if (_displayPowerupInventory != value)
                {
                    _displayPowerupInventory = value;
                    RaisePropertyChanged();
                }
            }
        }

        public bool ShouldDisplayCooldownOverlay
        {
            get => _displayPowerupCooldownOverlay;
            set
            {
                if (_displayPowerupCooldownOverlay != value)
                {
                    _displayPowerupCooldownOverlay = value;
                    RaisePropertyChanged();
                }
            }
        }

        public bool ShouldDisplayCooldownOverlayBorder
        {
            get => _displayPowerupCooldownOverlayBorder;
            set
            {
                if (_displayPowerupCooldownOverlayBorder != value)
                {
                    _displayPowerupCooldownOverlayBorder = value;
                    RaisePropertyChanged();
                }
            }
        }

        public bool ShouldDisplayPowerupDeniedOverlay
        {
            get => _displayPowerupDeniedOverlay;
            set
            {
                if (_displayPowerupDeniedOverlay != value)
                {
                    _displayPowerupDeniedOverlay = value;
                    RaisePropertyChanged();
                }
            }
        }

        public bool ShouldDisplayPowerupDurationOverlay
        {
            get => _displayPowerupDurationOverlay;
            set
            {
                if (_displayPowerupDurationOverlay != value)
                {
                    _displayPowerupDurationOverlay = value;
                    RaisePropertyChanged();
                }
            }
        }

        public string UsesLeftText
        {
            get => _usesLeft;
            set
            {
                if (_usesLeft != value)
                {
                    _usesLeft = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// This setter and DurationPercentage have no equality check, so every assignment raises a
        /// notification, including the per-frame ones from LateUpdate.
        /// </summary>
        public float CooldownPercentage
        {
            get => _cooldownPercentage;
            set
            {
                _cooldownPercentage = value;
                RaisePropertyChanged();
            }
        }

        public float DurationPercentage
        {
            get => _durationPercentage;
            set
            {
                _durationPercentage = value;
                RaisePropertyChanged();
            }
        }

        public Sprite PowerupIcon
        {
            get => _powerupIcon;
            set
            {
                if (_powerupIcon != value)
                {
                    _powerupIcon = value;
                    RaisePropertyChanged();
                }
            }
        }

        #region [ GameplayUI Overrides ]
        /// <summary>
        /// This only registers for the local-player broadcast; the motor-function wiring happens
        /// later, in OnCharacterControllerInitialized, once that player's controller is ready.
        /// </summary>
        public override void Initialise(ClientGameManager clientGameManager)
        {
            base.Initialise(clientGameManager);
            _eventHandles.Add(Broadcaster.Instance.Register<OnLocalPlayerInitialized>(OnLocalPlayerInitialized));
            _isInitialised = true;
        }

        /// <summary>
        /// ExecuteWhenInitialised defers the motor-function wiring until the character controller
        /// is ready, passing this component along with the callback.
        /// </summary>
        private void OnLocalPlayerInitialized(OnLocalPlayerInitialized initObject)
        {
            _character = initObject.Character;
            _character.ExecuteWhenInitialised(OnCharacterControllerInitialized, this);
        }

        /// <summary>
        /// Without Initialise the panel never registers for the local-player event and so never
        /// gets a motor function, which is why a missing call is logged as an error when Unity
        /// starts the component.
        /// </summary>
        private void Start()
        {
            if (!_isInitialised)
            {
                MTLog.Debug.LogError(Category.Default, "[GameplayPowerupInventoryViewModel] Powerup inventory is active but did not get initialised - this is a sign it needs more setup (either in the touch controls or HUD prefabs)");
            }
        }

        private void OnCharacterControllerInitialized()
        {
            // UpdateUI is attached before the feedback handlers. On the events both listen to (use
            // ended, use cancelled, cooldown started), a plain multicast event calls UpdateUI
            // first, so the feedback handler's colour and overlay settings win.
            _powerupMotorfunction = _character.PowerupMotorFunction;

            // When these actions happen, we just want to update the overall UI since we don't predict any cooldown feedback
            _powerupMotorfunction.OnPowerupPostUsed += UpdateUI;
            _powerupMotorfunction.OnPowerupEquipped += UpdateUI;
            _powerupMotorfunction.OnPowerupUseEnded += UpdateUI;
            _powerupMotorfunction.OnPowerupUseCancelled += UpdateUI;
            _powerupMotorfunction.OnPowerupCooldownStarted += UpdateUI;
            _powerupMotorfunction.OnAutoCancelledPowerupAvailable += UpdateUI;

            // Immediately react whenever these actions are triggered
            _powerupMotorfunction.OnPowerupUseDenied += OnPowerupUseDeniedFeedback;
            // A cancelled use is wired to the denied feedback, so it plays the UseDenied and
            // NotReady tweens.
            _powerupMotorfunction.OnPowerupUseCancelled += OnPowerupUseDeniedFeedback;
            _powerupMotorfunction.OnPowerupCooldownStarted += OnPowerupCooldownStartedFeedback;
            _powerupMotorfunction.OnPowerupUseEnded += OnPowerupUseEndedFeedback;
            _powerupMotorfunction.OnPowerupUsed += OnPowerupUsedFeedback;

            // Update the UI initially (e.g. if somehow the UI is enabled without player being initialised)
            base.RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Returns early until the motor function is stored. The panel shows when a powerup is
        /// equipped or one is still active, and the icon prefers the equipped powerup, falling back
        /// to the active one.
        /// </summary>
        private void UpdateUI(PowerupInstance equippedPowerupInstance, PowerupSO activePowerup)
        {
            if (_powerupMotorfunction == null)
            {
                return;
            }

            ShouldDisplayPowerupInventory = equippedPowerupInstance.IsSet() || activePowerup != null;
            if (ShouldDisplayPowerupInventory)
            {
                // Update the UI
                PowerupSO mostRelevantPowerup = equippedPowerupInstance?.GetPowerup() ?? activePowerup;

                UsesLeftText = GetUsesLeftText(equippedPowerupInstance);
                PowerupIcon = mostRelevantPowerup.DisplayIcon;

                ShouldDisplayCooldownOverlay = _powerupMotorfunction.IsPowerupOnCooldown();
                // The cooldown percentage is inverted so the fill shrinks as cooldown progresses,
                // and values at or below 0.01 snap to 0: a reported 0.4 gives a 0.6 fill, while a
                // reported 0.995 gives 0.005 and shows as 0.
                float cooldownPercentage = 1.0f - _powerupMotorfunction.GetPowerupCooldownPercentage();
                CooldownPercentage = cooldownPercentage <= 0.01f ? 0 : cooldownPercentage;

                ShouldDisplayPowerupDurationOverlay = _powerupMotorfunction.IsPowerupActive();
                float durationPercentage = _powerupMotorfunction.GetPowerupRemainingDurationPercentage();
                DurationPercentage = durationPercentage <= 0.01f ? 0 : durationPercentage;
                _powerupUseAutoCancelled = _powerupMotorfunction.HasPowerupBeenAutoCancelled;

                // The ready border and Ready tween appear only with no cooldown, no active
                // duration and no auto-cancel. UpdateUI never whitens the icon itself; LateUpdate
                // and the feedback handlers do that.
                bool shouldDisplayBorder = !ShouldDisplayCooldownOverlay && !ShouldDisplayPowerupDurationOverlay && !_powerupUseAutoCancelled;
                ShouldDisplayCooldownOverlayBorder = shouldDisplayBorder;
                if(shouldDisplayBorder)
                {
                    _iconTween.PlayOnDemandAnimation(IconReadyTweenName);
                }

                if (_powerupUseAutoCancelled)
                {
                    IconColor = Color.black;
                }
            }
        }

        /// <summary>
        /// Returns an empty string when there is no equipped instance and the infinity sign for
        /// infinite stacks; otherwise it returns x followed by the stack count, so 3 stacks gives
        /// x3.
        /// </summary>
        private string GetUsesLeftText(PowerupInstance equippedPowerupInstance)
        {
            if (equippedPowerupInstance == null)
            {
                return string.Empty;
            }
            if (equippedPowerupInstance.HasInfiniteStacks())
            {
                return InfiniteString;
            }
            return $"x{equippedPowerupInstance.GetStackCount()}";
        }

        /// <summary>
        /// Runs every frame but only while the panel is shown, polling the motor function so the
        /// fills keep moving between the events that drive UpdateUI.
        /// </summary>
        protected override void LateUpdate()
        {
            base.LateUpdate();
            if (_displayPowerupInventory)
            {
                if (ShouldDisplayCooldownOverlay)
                {
                    float cooldownPercentage = 1.0f - _powerupMotorfunction.GetPowerupCooldownPercentage();
                    CooldownPercentage = cooldownPercentage <= 0.01f ? 0 : cooldownPercentage;
                }

                if (ShouldDisplayPowerupDurationOverlay)
                {
                    float durationPercentage = _powerupMotorfunction.GetPowerupRemainingDurationPercentage();
                    // The scale follows the snapped duration: a fill of 0.5 gives a scale of 0.95,
                    // and once the fill snaps to 0 the panel sits at 0.9.
                    DurationPercentage = durationPercentage <= 0.01f ? 0 : durationPercentage;
                    // Maintain the scale of the ui object shrinking if the powerup effect has a duration
                    transform.localScale = Vector3.one * Mathf.Lerp(0.9f, 1.0f, DurationPercentage);
                }

                // Whitening here restores the icon after the black cooldown colour, once both
                // overlays are off and no auto-cancel is pending.
                if (!ShouldDisplayCooldownOverlay && !ShouldDisplayPowerupDurationOverlay && !_powerupUseAutoCancelled)
                {
                    IconColor = Color.white;
                }
            }
        }

        /// <summary>
        /// Darkens the icon and forces the cooldown overlay on immediately, without waiting for the
        /// next poll.
        /// </summary>
        private void OnPowerupCooldownStartedFeedback(PowerupInstance equippedPowerupInstance, PowerupSO activePowerup)
        {
            IconColor = Color.black;
            ShouldDisplayCooldownOverlay = true;
            _iconTween.PlayOnDemandAnimation(IconNotReadyTweenName);
        }

        /// <summary>
        /// On use the icon stays white while the cooldown overlay turns on, so LateUpdate starts
        /// refreshing the cooldown fill; the panel plays its Use tween and the icon drops to
        /// NotReady.
        /// </summary>
        private void OnPowerupUsedFeedback(PowerupInstance equippedPowerupInstance, PowerupSO activePowerup)
        {
            IconColor = Color.white;
            ShouldDisplayCooldownOverlay = true;
            _uiTween.PlayOnDemandAnimation(UseTweenName);
            _iconTween.PlayOnDemandAnimation(IconNotReadyTweenName);
        }

        /// <summary>
        /// Plays tweens only and changes no bound property, leaving the visible state to UpdateUI.
        /// </summary>
        private void OnPowerupUseDeniedFeedback(PowerupInstance equippedPowerupInstance, PowerupSO activePowerup)
        {
            _uiTween.PlayOnDemandAnimation(UseDeniedTweenName);
            _iconTween.PlayOnDemandAnimation(IconNotReadyTweenName);
        }

        /// <summary>
        /// Turns the cooldown overlay off and restores a white icon, except after an auto-cancel,
        /// where the black colour set by UpdateUI remains.
        /// </summary>
        private void OnPowerupUseEndedFeedback(PowerupInstance equippedPowerupInstance, PowerupSO activePowerup)
        {
            if (!_powerupUseAutoCancelled)
            {
                IconColor = Color.white;
            }
            ShouldDisplayCooldownOverlay = false;
            _uiTween.PlayOnDemandAnimation(GrowAfterUseTweenName);
            _iconTween.PlayOnDemandAnimation(IconReadyTweenName);
        }

        /// <summary>
        /// Plays the panel's grow tween with the icon in its NotReady state, without changing any
        /// bound property.
        /// </summary>
        private void OnPowerupUseCancelledFeedback(PowerupInstance equippedPowerupInstance, PowerupSO activePowerup)
        {
            _uiTween.PlayOnDemandAnimation(GrowAfterUseTweenName);
            _iconTween.PlayOnDemandAnimation(IconNotReadyTweenName);
        }

        /// <summary>
        /// Base cleanup runs first; then the panel is hidden and its motor-function handlers are
        /// removed.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            ResetInventory();
        }

        /// <summary>
        /// Hides the cooldown overlay and the panel, then detaches every handler added in
        /// OnCharacterControllerInitialized. _powerupMotorfunction is not cleared, so calling this
        /// again repeats the removals, which a standard event ignores when the handler is absent.
        /// </summary>
        public void ResetInventory()
        {
            ShouldDisplayCooldownOverlay = false;
            ShouldDisplayPowerupInventory = false;
            if (_powerupMotorfunction != null)
            {
                _powerupMotorfunction.OnPowerupUsed -= OnPowerupUsedFeedback;
                _powerupMotorfunction.OnPowerupUseEnded -= OnPowerupUseEndedFeedback;
                _powerupMotorfunction.OnPowerupCooldownStarted -= OnPowerupCooldownStartedFeedback;
                _powerupMotorfunction.OnPowerupUseDenied -= OnPowerupUseDeniedFeedback;
                _powerupMotorfunction.OnPowerupUseCancelled -= OnPowerupUseDeniedFeedback;

                _powerupMotorfunction.OnPowerupPostUsed -= UpdateUI;
                _powerupMotorfunction.OnPowerupEquipped -= UpdateUI;
                _powerupMotorfunction.OnPowerupUseEnded -= UpdateUI;
                _powerupMotorfunction.OnPowerupUseCancelled -= UpdateUI;
                _powerupMotorfunction.OnPowerupCooldownStarted -= UpdateUI;
                _powerupMotorfunction.OnAutoCancelledPowerupAvailable -= UpdateUI;
            }
        }
        #endregion
    }
}

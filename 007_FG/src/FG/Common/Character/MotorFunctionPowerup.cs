/*
 * Runs a character's powerup lifecycle as a state machine of inactive, equipped, use and cooldown
 * states, and re-raises the states' parameterless events as typed events that carry the equipped
 * instance and the active powerup. A local equip request arms the equip motor task and then waits
 * for one of two outcomes. Confirmation comes from UpdatePowerupData when a server snapshot
 * arrives, or comes at once when the local agent is also the server. Failure comes from a timeout
 * checked every local managed update. Using, ending and cancelling act on EquippedPowerupData and
 * ActivePowerup. ShouldApplyStateSnapshot reconciles server snapshots according to the current
 * local state.
 */
using System;
using FG.Common.Character.MotorSystem;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.Character
{
    public class MotorFunctionPowerup : MotorFunction
    {
        #region Private Fields

        /// <summary>
        /// State instances cached in OnPostInit; they stay null until then, which is why
        /// UnRegisterEvents null-checks each one.
        /// </summary>
        private MotorFunctionPowerupStateInactive _inactiveState;
        private MotorFunctionPowerupStateEquipped _equippedState;
        private MotorFunctionPowerupStateUse _useState;
        private MotorFunctionPowerupStateCooldown _cooldownState;
        /// <summary>
        /// Pickup behind the equip request still in progress; it is cleared on confirmation or
        /// failure, so each pickup is notified at most once.
        /// </summary>
        private IPowerupPickup _lastRequestedPickup;
        private MotorTaskEquipPowerup _equipPowerupTask;

        #endregion

        #region Protected Fields

        /// <summary>
        /// One instance per powerup state, handed to the base class through OriginalStates.
        /// </summary>
        protected MotorFunctionState[] _originalStates = new MotorFunctionState[]
        {
            new MotorFunctionPowerupStateInactive(),
            new MotorFunctionPowerupStateEquipped(),
            new MotorFunctionPowerupStateUse(),
            new MotorFunctionPowerupStateCooldown()
        };

        /// <summary>
        /// IDs cached once per type and compared against _currentID and against the state IDs in
        /// server snapshots.
        /// </summary>
        protected static readonly int _equippedStateId = MotorFunctionState.GetID<MotorFunctionPowerupStateEquipped>();
        protected static readonly int _useStateId = MotorFunctionState.GetID<MotorFunctionPowerupStateUse>();
        protected static readonly int _cooldownStateId = MotorFunctionState.GetID<MotorFunctionPowerupStateCooldown>();

        #endregion

        #region Public Events

        public event OnPowerupChangedFunction OnPowerupEquipped;
        public event OnPowerupChangedFunction OnPowerupUsed;
        public event OnPowerupChangedFunction OnPowerupPostUsed;
        public event OnPowerupChangedFunction OnPowerupUseEnded;
        public event OnPowerupChangedFunction OnPowerupUseDenied;
        public event OnPowerupChangedFunction OnPowerupUseCancelled;
        public event OnPowerupChangedFunction OnPowerupCooldownStarted;
        public event OnPowerupChangedFunction OnPowerupUnEquipped;
        public event OnPowerupChangedFunction OnAutoCancelledPowerupAvailable;

        #endregion

        #region Public Misc

        /// <summary>
        /// Shared by every event; because EndActivePowerup clears ActivePowerup before raising
        /// OnPowerupUseEnded, that event always receives null as its second argument.
        /// </summary>
        public delegate void OnPowerupChangedFunction(PowerupInstance equippedPowerupInstance, PowerupSO activePowerup);

        #endregion

        #region Public Properties & Fields

        public PowerupSO ActivePowerup { get; private set; }

        /// <summary>
        /// Yields an empty string when no powerup is set on EquippedPowerupData.
        /// </summary>
        public string EquippedPowerupName => EquippedPowerupData.GetPowerup()?.DisplayName ?? string.Empty;

        protected override MotorFunctionState[] OriginalStates => _originalStates;

        /// <summary>
        /// Written only by EndActivePowerup; the cooldown state adds the powerup's Cooldown to this
        /// value to get its end time.
        /// </summary>
        public float PowerupEndTime { get; private set; }

        /// <summary>
        /// Set by CancelActivePowerup, and cleared by a new equip request or when the equipped
        /// state reports the cancelled powerup as usable again.
        /// </summary>
        public bool HasPowerupBeenAutoCancelled { get; private set; }

        #endregion

        #region Public Frame Messages

        /// <summary>
        /// The state references must be fetched before RegisterEvents, because it subscribes to
        /// their events.
        /// </summary>
        protected override void OnPostInit()
        {
            base.OnPostInit();

            _equipPowerupTask = MotorAgent.MotorTasks.GetTask<MotorTaskEquipPowerup>();
            var useState = GetState<MotorFunctionPowerupStateUse>();
            // Subscribing here is what makes OnManagedUpdate_Local run, and with it the equip
            // timeout check.
            MotorAgent.SubscribeToManagedUpdate_Local(this);
            _inactiveState = GetState<MotorFunctionPowerupStateInactive>();
            _equippedState = GetState<MotorFunctionPowerupStateEquipped>();
            _useState = GetState<MotorFunctionPowerupStateUse>();
            _cooldownState = GetState<MotorFunctionPowerupStateCooldown>();
            RegisterEvents();
        }

        /// <summary>
        /// Raises the unequip event before unsubscribing; if OnPostInit never ran, UnRegisterEvents
        /// skips the null states.
        /// </summary>
        public override void OnDestroy()
        {
            OnPowerupUnEquipped?.Invoke(EquippedPowerupData, ActivePowerup);
            UnRegisterEvents();
        }

        public override void OnManagedUpdate_Local()
        {
            base.OnManagedUpdate_Local();

            // Runs every local update so that an unconfirmed equip request eventually fails.
            HandleEquipPowerpTask_Local();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Starts a client-side equip. It logs and returns without side effects when powerups are
        /// disabled, when it is called on a server for an agent controlled elsewhere, or when the
        /// powerup is invalid for this character.
        /// </summary>
        public void RequestPowerupEquip_Local(PowerupSO powerup, uint startingStacks, bool hasInfiniteStacks,
            float duration, IPowerupPickup pickup)
        {
            if (!CMSGlobalSettings.EnableCharacterPowerups)
            {
                GDbg.DebugLogWarning(
                    "[MotorFunctionPowerup][EquipPowerup_Local] Trying to equip a powerup, but the character poweurps are disabled. This should NEVER happen.");
                return;
            }

            if (MotorAgent.IsGameServer && !MotorAgent.IsControlledLocally)
            {
                GDbg.DebugLogWarning(
                    "[MotorFunctionPowerup][EquipPowerup_Local] Server SHOULDN'T be calling this method, aborting.");
                return;
            }

            if (!powerup.IsValid(MotorAgent.Character))
            {
                GDbg.DebugLogWarning(
                    $"[{nameof(MotorFunctionPowerup)}][EquipPowerup_Local] Can't equip powerup to local player, it's invalid. Please, review configuration for {powerup}");

                return;
            }

            if (hasInfiniteStacks)
            {
                // Infinite stacks are encoded with a stack count of 0.
                startingStacks = 0;
            }

            PowerupState state = new PowerupState();
            // The unchecked byte cast keeps only the low 8 bits, so for example 300 starting
            // stacks becomes 44.
            state.Init(powerup.ID, (byte)startingStacks, duration, hasInfiniteStacks);
            // Must be stored before EquipPowerup_Local, which reads the pickup identifier from it;
            // a null pickup therefore throws there.
            _lastRequestedPickup = pickup;
            EquipPowerup_Local(powerup, state);

            // When the local agent is also the server, the equip is confirmed at once instead of
            // waiting for UpdatePowerupData or the timeout.
            if (MotorAgent.IsGameServer && MotorAgent.IsControlledLocally)
            {
                ConfirmPowerupEquip_Local();
            }
        }

        /// <summary>
        /// Fills the equip task target with the pickup identifier, the state and the current
        /// simulation time. HandleEquipPowerpTask_Local later reads that time back as TriggerTime
        /// to measure the timeout.
        /// </summary>
        protected virtual void EquipPowerup_Local(PowerupSO powerup, PowerupState state)
        {
            _equipPowerupTask.PowerupEquipTarget.Init(_lastRequestedPickup.PowerupPickupIdentifier, state,
                MotorAgent.GameState.SimulationTime);
            _equipPowerupTask.isRequested = true;
            HasPowerupBeenAutoCancelled = false;
            if (DetailedLogs)
            {
                GDbg.DebugLog(
                    $"[{nameof(MotorFunctionPowerup)}][VerifyEquipPowerup_Server] Player has requested equipping powerup: {_equipPowerupTask}");
            }
        }

        /// <summary>
        /// True only while in the cooldown state with a set powerup whose HasCooldown is true.
        /// </summary>
        public bool IsPowerupOnCooldown()
        {
            return _currentID == _cooldownStateId && EquippedPowerupData.IsSet() &&
                   EquippedPowerupData.GetPowerup().HasCooldown;
        }

        /// <summary>
        /// Returns the fraction of cooldown elapsed, for example 1.5 s into a 6 s cooldown gives
        /// 0.25. It is not clamped, and it returns 1 when not on cooldown.
        /// </summary>
        public float GetPowerupCooldownPercentage()
        {
            return IsPowerupOnCooldown()
                ? (CurrentState().TimeActiveLocal / EquippedPowerupData.GetPowerup().Cooldown)
                : 1;
        }

        public bool IsPowerupActive()
        {
            return _currentID == _useStateId && ActivePowerup != null;
        }

        /// <summary>
        /// Returns the fraction of use time remaining, for example 2 s into an 8 s use gives 1 -
        /// 2/8 = 0.75. It returns 0 when no powerup is active, and returns 1 for a negative
        /// duration, which the code treats as unbounded.
        /// </summary>
        public float GetPowerupRemainingDurationPercentage()
        {
            if (!IsPowerupActive())
            {
                return 0;
            }

            float useDuration = _useState.CurrentUsePowerupDuration;
            if (useDuration < 0)
            {
                return 1;
            }

            return 1 - CurrentState().TimeActiveLocal / useDuration;
        }

        public bool IsPowerupEquipped()
        {
            return EquippedPowerupData.IsSet();
        }

        public bool CanUsePowerup(float simulationTime)
        {
            FallGuysCharacterController character = MotorAgent.Character;
            // The validity check runs first, and CanUse is only evaluated when it passes.
            return EquippedPowerupData.IsValid(character) && EquippedPowerupData.CanUse(character, simulationTime);
        }

        /// <summary>
        /// Each of the three failed checks raises OnPowerupUseDenied and returns false. On success,
        /// ActivePowerup is assigned before Use so that OnPowerupUsed handlers passed into Use can
        /// see it. OnPowerupPostUsed fires whatever Use returns.
        /// </summary>
        public bool UseEquippedPowerup(float simulationTime)
        {
            if (!CMSGlobalSettings.EnableCharacterPowerups)
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLog("[MotorFunctionPowerup] Player " + MotorAgent.Character.name +
                                  " has requested to use powerup " + EquippedPowerupName +
                                  ", but Powerups feature is disabled. Aborting.");
                }

                OnPowerupUseDenied?.Invoke(EquippedPowerupData, ActivePowerup);
                return false;
            }

            if (!EquippedPowerupData.IsValid(MotorAgent.Character))
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLog("[MotorFunctionPowerup] Player " + MotorAgent.Character.name +
                                  " has requested to use powerup " + EquippedPowerupName +
                                  ", but EquippedPowerupData is not valid. Aborting.");
                }

                OnPowerupUseDenied?.Invoke(EquippedPowerupData, ActivePowerup);
                return false;
            }

            if (!EquippedPowerupData.CanUse(MotorAgent.Character, simulationTime))
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLog("[MotorFunctionPowerup] Player " + MotorAgent.Character.name +
                                  " has requested to use powerup " + EquippedPowerupName +
                                  ", but the player can't use it right now. Check the CanUse() method of the Powerup for more info.");
                }

                OnPowerupUseDenied?.Invoke(EquippedPowerupData, ActivePowerup);
                return false;
            }

            ActivePowerup = EquippedPowerupData.GetPowerup();
            bool success = EquippedPowerupData.Use(MotorAgent.Character, simulationTime, OnPowerupUsed);
            OnPowerupPostUsed?.Invoke(EquippedPowerupData, ActivePowerup);
            return success;
        }

        /// <summary>
        /// Records endTime in PowerupEndTime, which the cooldown state reads in Begin, so this must
        /// run before entering cooldown for the cooldown end to be right.
        /// </summary>
        public void EndActivePowerup(float endTime)
        {
            if (ActivePowerup == null)
            {
                GDbg.DebugLogWarning("[MotorFunctionPowerup] Can't end Powerup, there's not active Powerup.");
                return;
            }

            ActivePowerup.End(MotorAgent.Character, endTime, EquippedPowerupData);
            ActivePowerup = null;
            PowerupEndTime = endTime;
            OnPowerupUseEnded?.Invoke(EquippedPowerupData, ActivePowerup);
        }

        /// <summary>
        /// Unlike EndActivePowerup, this leaves ActivePowerup set and does not touch
        /// PowerupEndTime.
        /// </summary>
        public void CancelActivePowerup(float simCancelTime, bool autoCancelled = false)
        {
            if (ActivePowerup == null)
            {
                GDbg.DebugLogWarning("[MotorFunctionPowerup] Can't cancel Powerup, there's not active Powerup.");
                return;
            }

            HasPowerupBeenAutoCancelled = autoCancelled;

            ActivePowerup.OnCancel(MotorAgent.Character, simCancelTime, EquippedPowerupData);
            OnPowerupUseCancelled?.Invoke(EquippedPowerupData, ActivePowerup);
        }

        /// <summary>
        /// Matches the powerup that is equipped or the one still active, so a consumed but still
        /// running powerup counts too.
        /// </summary>
        public bool IsSameTypeAsCurrentPowerup(uint powerupID)
        {
            if (EquippedPowerupData.IsSameType(powerupID))
            {
                return true;
            }

            return ActivePowerup != null && ActivePowerup.ID == powerupID;
        }

        public bool IsSameTypeAsCurrentPowerup(PowerupSO powerup)
        {
            return IsSameTypeAsCurrentPowerup(powerup.ID);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Three different state events, denial in equipped and cooldown and failed confirmation in
        /// use, all surface as OnPowerupUseDenied.
        /// </summary>
        private void RegisterEvents()
        {
            _equippedState.OnPowerupUseDenied += TriggerOnPowerupDeniedDelegate;
            _equippedState.OnPowerupEquipped += TriggerPowerupEquippedDelegate;
            _equippedState.OnCancelledPowerupAvailable += AutoCancelledPowerupAvailable;

            _useState.OnPowerupConfirmationFailed += TriggerOnPowerupDeniedDelegate;
            _useState.OnPowerupUnEquipped += TriggerOnPowerupUnequippedDelegate;

            _cooldownState.OnPowerupUseDenied += TriggerOnPowerupDeniedDelegate;
            _cooldownState.OnPowerupCooldownStarted += TriggerOnPowerupCooldownStartedDelegate;
        }

        private void UnRegisterEvents()
        {
            if (_equippedState != null)
            {
                _equippedState.OnPowerupUseDenied -= TriggerOnPowerupDeniedDelegate;
                _equippedState.OnPowerupEquipped -= TriggerPowerupEquippedDelegate;
                _equippedState.OnCancelledPowerupAvailable -= AutoCancelledPowerupAvailable;
            }

            if (_useState != null)
            {
                _useState.OnPowerupConfirmationFailed -= TriggerOnPowerupDeniedDelegate;
                _useState.OnPowerupUnEquipped -= TriggerOnPowerupUnequippedDelegate;
            }

            if (_cooldownState != null)
            {
                _cooldownState.OnPowerupUseDenied -= TriggerOnPowerupDeniedDelegate;
                _cooldownState.OnPowerupCooldownStarted -= TriggerOnPowerupCooldownStartedDelegate;
            }
        }

        /// <summary>
        /// Clearing the flag first means the equipped state, which raises this on every update
        /// while the flag is set and the powerup is usable, triggers it only once.
        /// </summary>
        protected void AutoCancelledPowerupAvailable()
        {
            HasPowerupBeenAutoCancelled = false;
            OnAutoCancelledPowerupAvailable?.Invoke(EquippedPowerupData, ActivePowerup);
        }

        protected void TriggerPowerupEquippedDelegate()
        {
            OnPowerupEquipped?.Invoke(EquippedPowerupData, ActivePowerup);
        }

        protected void TriggerOnPowerupDeniedDelegate()
        {
            OnPowerupUseDenied?.Invoke(EquippedPowerupData, ActivePowerup);
        }

        protected void TriggerOnPowerupCooldownStartedDelegate()
        {
            OnPowerupCooldownStarted?.Invoke(EquippedPowerupData, ActivePowerup);
        }

        protected void TriggerOnPowerupUnequippedDelegate()
        {
            OnPowerupUnEquipped?.Invoke(EquippedPowerupData, ActivePowerup);
        }

        /// <summary>
        /// <para>Called when Authoritative state does not match current state. Use this as an entry point for all state snapshot processing.</para>
        /// <para>Return true if state was modified.</para>
        /// </summary>
        public override bool ShouldApplyStateSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int stateIndex)
        {
            // State the server reports for this function at this snapshot.
            var serverStateID = OrderedStates[stateIndex].ID;

            // Equipped on both sides needs no state change; only the powerup data is synced.
            if (IsCurrentState(_equippedStateId) && serverStateID == _equippedStateId)
            {
                return ShouldApplyStateSnapshotEquippedState(stateSnapshot);
            }

            // The use state is reconciled whatever state the server reports.
            if (IsCurrentState(_useStateId))
            {
                return ShouldApplyStateSnapshotUseState(stateSnapshot, stateIndex, serverStateID);
            }

            if (IsCurrentState(_cooldownStateId))
            {
                return ShouldApplyStateSnapshotCooldownState(stateSnapshot, serverStateID);
            }

            // Reached when local is inactive, or equipped while the server differs. A server use
            // state is never applied from here, and a matching state needs nothing.
            if (serverStateID != CurrentID && serverStateID != _useStateId)
            {
                return HandleStateSnapshotOtherState(stateSnapshot);
            }

            return false;
        }

        /// <summary>
        /// Always returns false, because differences are resolved by updating the data in place
        /// rather than by switching state.
        /// </summary>
        private bool ShouldApplyStateSnapshotEquippedState(NetMotorAgentStateSnapshot stateSnapshot)
        {
            UpdatePowerupDataIfNecessary(stateSnapshot);
            return false;
        }

        private bool ShouldApplyStateSnapshotUseState(NetMotorAgentStateSnapshot stateSnapshot, int stateIndex,
            int serverStateID)
        {
            // The cast holds because the caller only comes here when the current state has
            // _useStateId.
            MotorFunctionPowerupStateUse useState = (MotorFunctionPowerupStateUse)CurrentState();

            // After confirmation, a different powerup on the server cancels the local one and
            // forces equipped, while the same type with a different stack count syncs the data and
            // re-raises OnPowerupUsed.
            if (useState.HasServerConfirmedState)
            {
                bool isSamePowerup = IsSameTypeAsCurrentPowerup(stateSnapshot.PowerupData.id);

                if (!isSamePowerup)
                {
                    CancelActivePowerup(MotorAgent.GameState.SimulationTime);
                    UpdatePowerupData(stateSnapshot);
                    ForceState(_equippedStateId);
                }

                if (isSamePowerup && !stateSnapshot.PowerupData.IsSameStackCount(EquippedPowerupData))
                {
                    UpdatePowerupData(stateSnapshot);
                    OnPowerupUsed?.Invoke(EquippedPowerupData, ActivePowerup);
                }
            }

            // The server being in use confirms the local use once the snapshot frame is at or
            // after the frame where the local state began; the local state is never overwritten
            // here.
            if (serverStateID == _useStateId)
            {
                if (stateSnapshot.FrameNumber >= useState.StateBeginFrameNumber && !useState.HasServerConfirmedState)
                {
                    useState.HasServerConfirmedState = true;

                    if (DetailedLogs)
                    {
                        GDbg.DebugLog("[MotorFunctionPowerup] Server has CONFIRMED powerup use!");
                    }
                }

                return false;
            }

            // An inactive server with no valid powerup data means the powerup was used up there,
            // so the local use counts as confirmed.
            if (serverStateID == InactiveStateID && !stateSnapshot.PowerupData.IsValid())
            {
                useState.HasServerConfirmedState = true;
                OnPowerupUsed?.Invoke(EquippedPowerupData, ActivePowerup);
                return false;
            }

            // Still unconfirmed after the 2.5 s maximum, with a snapshot newer than the state's
            // start: use is denied and true lets the server state overwrite the local one.
            if (!useState.HasServerConfirmedState &&
                useState.TimeActiveLocal > MotorFunctionPowerupStateConfirm.MaxServerConfirmationTime &&
                stateSnapshot.FrameNumber >
                useState.StateBeginFrameNumber)
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLog($"[MotorFunctionPowerup] Server has failed using the powerup. Match server state " +
                                  GetStateByIndex((byte)stateIndex)?.ShortName);
                }

                OnPowerupUseDenied?.Invoke(EquippedPowerupData, ActivePowerup);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Acts only when the server is back in equipped: a different powerup forces equipped, and
        /// a changed stack count syncs the data; both return true.
        /// </summary>
        private bool ShouldApplyStateSnapshotCooldownState(NetMotorAgentStateSnapshot stateSnapshot,
            int serverStateID)
        {
            if (serverStateID == _equippedStateId)
            {
                bool isSamePowerup = IsSameTypeAsCurrentPowerup(stateSnapshot.PowerupData.id);

                if (!isSamePowerup)
                {
                    ForceState(_equippedStateId);
                    return true;
                }

                if (!stateSnapshot.PowerupData.IsSameStackCount(EquippedPowerupData))
                {
                    UpdatePowerupData(stateSnapshot);
                    OnPowerupUsed?.Invoke(EquippedPowerupData, ActivePowerup);
                    return true;
                }
            }

            return false;
        }

        private bool HandleStateSnapshotOtherState(NetMotorAgentStateSnapshot stateSnapshot)
        {
            MotorFunctionState instance = CurrentState();

            // Snapshots from frames at or before the frame where the local state began are
            // ignored, so they cannot undo a more recent local transition.
            if (stateSnapshot.FrameNumber > instance.StateBeginFrameNumber)
            {
                return true;
            }

            return false;
        }

        /// <summary>Called after server state has been confirmed. Use this method to modify states or states fields based on the MotorAgentStateSnapshot.</summary>
        protected override void ApplyStateChangeSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int newStateID)
        {
            // Whatever state is applied, the powerup data is taken from the same snapshot.
            UpdatePowerupData(stateSnapshot);
        }

        #endregion

        #region Private Methods

        private void UpdatePowerupDataIfNecessary(NetMotorAgentStateSnapshot stateSnapshot)
        {
            // Skips reinitialising, and the equipped event and confirmation that come with it,
            // when the data already matches.
            if (!stateSnapshot.PowerupData.Equals(EquippedPowerupData))
            {
                UpdatePowerupData(stateSnapshot);
            }
        }

        /// <summary>
        /// An InvalidId clears the powerup but keeps the snapshot's stack count, duration and
        /// infinite flag. An ID missing from the collection logs an error and returns before any
        /// event or confirmation.
        /// </summary>
        private void UpdatePowerupData(NetMotorAgentStateSnapshot stateSnapshot)
        {
            if (stateSnapshot.PowerupData.id == PowerupSO.InvalidId)
            {
                EquippedPowerupData.Init(null, stateSnapshot.PowerupData.stackCount,
                    stateSnapshot.PowerupData.duration,
                    stateSnapshot.PowerupData.hasInfiniteStacks);
            }
            else
            {
                if (!Singleton<PowerupCollectionManager>.Instance.TryGetPowerupById(
                        stateSnapshot.PowerupData.id,
                        out PowerupSO powerup))
                {
                    GDbg.DebugLogError(
                        $"Powerup with ID {stateSnapshot.PowerupData.id} does not exist in collection!");
                    return;
                }

                EquippedPowerupData.Init(powerup, stateSnapshot.PowerupData.stackCount,
                    stateSnapshot.PowerupData.duration, stateSnapshot.PowerupData.hasInfiniteStacks);
            }

            TriggerPowerupEquippedDelegate();

            // Receiving the server's powerup data is what confirms a pending local equip.
            if (MotorAgent.IsControlledLocally)
            {
                ConfirmPowerupEquip_Local();
            }
        }

        private void HandleEquipPowerpTask_Local()
        {
            // Only clients time out their own requests; on a server the request is confirmed in
            // RequestPowerupEquip_Local instead.
            if (MotorAgent.IsGameServer)
            {
                return;
            }

            // If powerup hasn't been confirmed for some time, probably something happened on the server.
            if (_equipPowerupTask.isRequested)
            {
                float currentTime = MotorAgent.GameState.SimulationTime;
                float requestedTime = _equipPowerupTask.PowerupEquipTarget.TriggerTime;
                // For example, a request at 10.0 s with 0.3 s latency gives 10.0 + 1.5 + 0.6 =
                // 12.1 s. With 0.6 s latency it would be 12.7 s, which the cap below cuts to 12.5
                // s.
                float maxWindow = requestedTime + 1.5f + MotorAgent.GameState.CurrentEstimatedLatency * 2;
                // Cap the window.
                float allowedWindow = Mathf.Min(maxWindow, requestedTime + 2.5f);
                if (currentTime > allowedWindow)
                {
                    // Tells the pickup that the equip failed, passing the time of the original
                    // request.
                    FailedPowerupEquip_Local(requestedTime);
                    MotorAgent.QueueClearMotorTaskRequest(_equipPowerupTask);
                }
            }
        }

        /// <summary>
        /// Notifies the pickup of success and clears it, then queues the task clear so the timeout
        /// check stops seeing the request.
        /// </summary>
        private void ConfirmPowerupEquip_Local()
        {
            if (_lastRequestedPickup != null)
            {
                _lastRequestedPickup.OnPowerupPickedConfirmed_Local(MotorAgent.Character);
                _lastRequestedPickup = null;
            }

            MotorAgent.QueueClearMotorTaskRequest(_equipPowerupTask);
        }

        private void FailedPowerupEquip_Local(float simTime)
        {
            if (_lastRequestedPickup != null)
            {
                _lastRequestedPickup.OnPowerupPickedFailed_Local(MotorAgent.Character, simTime);
                _lastRequestedPickup = null;
            }

            MotorAgent.QueueClearMotorTaskRequest(_equipPowerupTask);
        }

        #endregion

        #region Misc

        private PowerupEquipTarget _lastProcessedRequest = new PowerupEquipTarget();
        /// <summary>
        /// A single readonly instance, changed in place by Init and CopyTo; the states and snapshot
        /// handling all read and write this same object.
        /// </summary>
        public readonly PowerupInstance EquippedPowerupData = new PowerupInstance();

        #endregion
    }
}

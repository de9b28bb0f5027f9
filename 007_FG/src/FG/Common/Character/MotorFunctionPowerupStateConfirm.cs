/*
 * Base for powerup states whose effect a locally controlled client must have confirmed by the
 * server. On Begin, and only on such a client, it resets confirmation and copies the equipped data
 * so that RestoreInitialData can roll it back and raise OnPowerupConfirmationFailed. Confirmation
 * is set through the internal setter, and the first change from false to true calls
 * OnServerConfirmedState. ShouldQuitDueToUnconfirmedState tells subclasses when to give up, after
 * a window that grows with latency up to a cap.
 */
using System;
using FG.Common.Character.MotorSystem;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.Character
{
    public abstract class MotorFunctionPowerupStateConfirm : MotorFunctionState
    {
        public const float ServerConfirmationWindow = 1.5f;
        public const float MaxServerConfirmationTime = 2.5f;
        /// <summary>
        /// Assigned on each Begin, so RestoreInitialData is only usable after Begin has run.
        /// </summary>
        protected MotorFunctionPowerup cmx;

        protected MotorFunctionPowerupStateConfirm(bool isServerOnlyUpdateState = false,
            bool supportManagedUpdateLocal = false, bool supportManagedFixedUpdateLocal = false,
            bool supportManagedUpdateRemote = false)
            : base(isServerOnlyUpdateState, supportManagedUpdateLocal, supportManagedFixedUpdateLocal,
                supportManagedUpdateRemote)
        {
        }

        public event Action OnPowerupConfirmationFailed;

        private bool _hasServerConfirmedState;

        public bool HasServerConfirmedState
        {
            get => _hasServerConfirmedState;
            // The hook fires only on the change from false to true, so setting true again, or
            // resetting to false, does not call it.
            internal set
            {
                if (value && !_hasServerConfirmedState)
                {
                    OnServerConfirmedState();
                }

                _hasServerConfirmedState = value;
            }
        }

        public override void Begin(int prevState)
        {
            base.Begin(prevState);
            cmx = this.GetMotorFunction<MotorFunctionPowerup>();
            if (MotorAgent.IsControlledLocally && !MotorAgent.IsGameServer)
            {
                HasServerConfirmedState = false;
                // Snapshot of the equipped data taken at state entry; RestoreInitialData copies it
                // back when confirmation fails.
                cmx.EquippedPowerupData.CopyTo(_initialClientState);
            }
        }

        protected PowerupInstance _initialClientState = new PowerupInstance();

        protected virtual void RestoreInitialData()
        {
            _initialClientState.CopyTo(cmx.EquippedPowerupData);
            OnPowerupConfirmationFailed?.Invoke();
        }

        protected virtual void OnServerConfirmedState()
        {
        }

        protected virtual bool ShouldQuitDueToUnconfirmedState()
        {
            // Only a locally controlled client that is not the server can time out; servers and
            // remote agents always get false.
            return MotorAgent.IsControlledLocally && !MotorAgent.IsGameServer && !HasServerConfirmedState &&
                   TimeActiveLocal > GetMaxServerConfirmationTime();
        }

        private float GetMaxServerConfirmationTime()
        {
            // For example, 0.4 s of latency gives 1.5 + 0.8 = 2.3 s, while 0.6 s gives 2.7 s,
            // which is capped to 2.5 s.
            float latencyTime = MotorAgent.GameState.CurrentEstimatedLatency * 2;
            float maxWindow = ServerConfirmationWindow + latencyTime;
            // Cap the window.
            return Mathf.Min(maxWindow, MaxServerConfirmationTime);
        }
    }
}

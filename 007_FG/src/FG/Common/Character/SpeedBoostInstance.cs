using System;
using FG.Common.CMS;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.Character
{
/// <summary>
    /// This class will be used per player, instance is never changed
    /// State must be synced across server AND client and computed deterministically
    /// </summary>
    public class SpeedBoostInstance
    {
        /// <summary>
        /// Cached once for all instances; stays null and is retried on the next call while the
        /// settings are not loaded.
        /// </summary>
        private static float? _cachedMaxSpeedBoostMultiplier;
        private const float MaxWaitConfirmationTimeFromServer = 1.0f;

        private static float? GetMaxSpeedBoostMultiplier()
        {
            // Returns null rather than a default when settings are missing, so callers that use
            // .Value need the settings loaded first.
            if (CMSLoader.Instance == null || CMSLoader.Instance.CMSData == null ||
                CMSLoader.Instance.CMSData.SettingsCharacterModifiers == null)
            {
                GDbg.DebugLogWarning("CMS character modifiers settings are not initialized");
                return null;
            }
            
            if (CMSLoader.Instance.CMSData.SettingsCharacterModifiers
                         .TryGetValue("character_modifiers_config", out SettingsCharacterModifiers settingsCharacterModifiers))
            {
                return settingsCharacterModifiers.MaxSpeedBoostMultiplier;
            }

            return null;
        }

        // Time shared is not needed on client unless we want to use it for something
        // NOTE! Time on client will never be 100% in sync due to late activation request arrival to the server OR
        // the client is simulating faster than the server due to lag. To fix this we should apply corrections and
        // practically predict the time to run locally
        private float _localStartedTime = 0.0f; // this parameter only needs to be known on the client
        private float _endTime = 0.0f; // while this time needs to be known on the server

        // we can synchronize this amongst clients for animation
        private bool  _serverVerified  = false;
        private bool  _isValid         = false;

        // These values will be dumped into the snapshot
        private float _currentMovementSpeedMultiplier = 1.0f;
        private float _currentTurnSpeedMultiplier     = 1.0f;

        public void CombineBoost(SpeedBoostData speedBoostData, float simulationTime)
        {
            if (_cachedMaxSpeedBoostMultiplier == null)
            {
                _cachedMaxSpeedBoostMultiplier = GetMaxSpeedBoostMultiplier();
            }

            _localStartedTime = simulationTime;
            // An expired or never-started boost contributes no remaining time, so the new duration
            // alone is used.
            float remainingTime = _isValid ? _endTime - simulationTime : 0.0f;
            // Pick the largest of the remainingTime & the trigger's duration
            float combinedDuration = Math.Max(remainingTime, speedBoostData.ActualDuration);

            _endTime = _localStartedTime + combinedDuration;

            // if we don't allow stacking currently and the trigger does not allow stacking then do not stack speed multipliers,
            // else if we don't allow stacking but the one that just triggered does we choose always the largest
            // else just apply multiplier affect onto current boost
            if ((_isValid == false) || speedBoostData.AllowsStacking)
            {
                _currentMovementSpeedMultiplier *= speedBoostData.MoveSpeedMultiplier;
                // Clamp the max movement speed modifier 
                _currentMovementSpeedMultiplier = Math.Min(_currentMovementSpeedMultiplier, _cachedMaxSpeedBoostMultiplier ?? float.MaxValue);
                // Turn speed is never multiplied, only raised to the larger of the two values.
                _currentTurnSpeedMultiplier     = Math.Max(_currentTurnSpeedMultiplier, speedBoostData.TurnSpeedMultiplier);
            }

            _isValid = true;
        }

        public bool IsActive(float simulationTime)
        {
            if (!_isValid)
            {
                return false;
            }

            // we send RPC to server from client and will wait for verification (when below applies we re-ask the core buffer to add speedup boost)
            if (!_serverVerified && _localStartedTime + MaxWaitConfirmationTimeFromServer <= simulationTime)
            {
                return false;
            }

            // Boosts shorter than 0.1 s are treated as inactive.
            if ( Math.Abs(_endTime - _localStartedTime) < 0.1f )
            {
                return false;
            }

            if (_endTime <= simulationTime)
            {
                return false;
            }

            return true;
        }

        public bool IsValid() { return _isValid; }

        public float GetRemainingTime(float simulationTime)
        {
            return IsActive(simulationTime) ? _endTime - simulationTime : 0.0f;
        }

        public float GetMoveSpeedMultiplier(float simulationTime)
        {
            return IsActive(simulationTime) ? _currentMovementSpeedMultiplier : 1.0f;
        }

        public float GetTurnSpeedMultiplier(float simulationTime)
        {
            return IsActive(simulationTime) ? _currentTurnSpeedMultiplier : 1.0f;
        }

        public void CopyTo(SpeedBoostState state)
        {
            state.isValid                 = _isValid;
            state.startTime               = _localStartedTime;
            state.endTime                 = _endTime;
            state.moveSpeedMultiplier     = _currentMovementSpeedMultiplier;
            state.turnSpeedMultiplier     = _currentTurnSpeedMultiplier;
        }

        public void CopyFrom(SpeedBoostState state)
        {
            // The cap is applied to server data too, so a client never uses a movement multiplier
            // above the configured maximum.
            if (_cachedMaxSpeedBoostMultiplier == null)
            {
                _cachedMaxSpeedBoostMultiplier = GetMaxSpeedBoostMultiplier();
            }

            _localStartedTime = state.startTime;
            _endTime = state.endTime;
            // Any snapshot data counts as server confirmation, which ends the 1 s confirmation
            // timeout.
            _serverVerified = true;
            _isValid = state.isValid;
            _currentMovementSpeedMultiplier = Math.Min(state.moveSpeedMultiplier, _cachedMaxSpeedBoostMultiplier ?? float.MaxValue);
            _currentTurnSpeedMultiplier     = state.turnSpeedMultiplier;
        }

        public void Reset()
        {
            _localStartedTime               = 0.0f;
            _endTime                        = 0.0f;
            _serverVerified                 = false;
            _isValid                        = false;
            _currentMovementSpeedMultiplier = 1.0f;
            _currentTurnSpeedMultiplier     = 1.0f;
        }

        public void VerifyOnServer()
        {
            _serverVerified = true;
        }

        public float GetStartedTime()
        {
            return _localStartedTime;
        }

        public override string ToString()
        {
            return string.Format(
                "SpeedBoost: serverVerified = {0} MoveSpeedMultiplier:{1} TurnSpeedMultiplier:{2}",
                _serverVerified, _currentMovementSpeedMultiplier, _currentTurnSpeedMultiplier);
        }
    }
}

/*
 * Spawns on a timer while the editor object is active and gameplay is running. Update first counts
 * down an optional initial delay, then counts _timeUntilNextSpawn down. When that drops below zero
 * and firing is allowed, it calls TrySpawn. TrySpawn re-arms the timer with a fixed or random
 * cooldown, scaled by the round-progress scaler when one is assigned and delays are not constant.
 * The parameter responder methods set the cooldown, start delay and start-active state, and
 * PlanNextSpawnInSeconds lets other code schedule a single spawn.
 */
using System;
using FG.Common;
using UnityEngine;
using Util;

namespace Levels.Obstacles
{
    public class LevelEditorCommonPrefabSpawnerTimed : LevelEditorCommonPrefabSpawnerBase, IParameterCooldownResponder, IParameterStartActiveResponder, IParameterStartDelayResponder
    {
        [SerializeField]
        public Util.FloatRange delayInSeconds = new Util.FloatRange(1, 2);
        [SerializeField]
        public float delayInSecondsFixed = 1;

        [Range(0, 240)]
        public float initialDelayInSeconds;

        #region Private

        private float _timeUntilNextSpawn = 1;
        private float _elapsedDelay = 0;

        public bool IsAllowedToFire { get; set; } = true;

        private bool _isRandomCooldown = false;
        private bool _isAllowedToFireOnStart = true;

        [SerializeField] private bool _useConstantDelays;
        [SerializeField] private COMMON_RoundProgressValueScaler _delayTimeScaler;

        private bool _plannedSpawn;

        #endregion

        #region Level Editor

        protected override void Start()
        {
            base.Start();
            ResetDelay();
        }

        private void Update()
        {            
            if (!IsObjectCurrentlyActiveAndGamePlaying()) return;
            
            // While _elapsedDelay is positive, only the delay counts down and the spawn timer is
            // frozen. With initialDelayInSeconds 3, about three seconds pass before the spawn
            // countdown starts. The frame that takes the delay below zero still skips the
            // countdown, because readyToFire was already decided.
            bool hasInitialDelay = initialDelayInSeconds > 0 && _elapsedDelay > 0;
            bool readyToFire = !hasInitialDelay;

            if (hasInitialDelay)
            {
                _elapsedDelay -= Time.deltaTime;
            }
            
            if (readyToFire)
            {
                _timeUntilNextSpawn -= Time.deltaTime;

                // When firing is disallowed, the timer keeps sinking below zero, so allowing fire
                // again spawns on the next playing frame.
                if (_timeUntilNextSpawn < 0 && IsAllowedToFire)
                {
                    TrySpawn();
                }
            }
        }

        public override void ResetActiveObject()
        {
            IsAllowedToFire = _isAllowedToFireOnStart;
        }

        #endregion

        #region Methods

        private float GetNextScaledRandomDelayTime()
        {
            // Example: a fixed delay of 1 with UpdateScalar 0.5 gives 0.5 seconds. Without a
            // scaler, or with _useConstantDelays, the delay is not scaled.
            float scalar = !_useConstantDelays && _delayTimeScaler != null ? _delayTimeScaler.UpdateScalar : 1;

            if (_isRandomCooldown) return delayInSeconds.RandomValueInRange * scalar;
            else return delayInSecondsFixed * scalar;
        }

        public override void TrySpawn()
        {
            // The timer is re-armed before the base spawn runs. Clearing _plannedSpawn lets the
            // next PlanNextSpawnInSeconds call take effect.
            _timeUntilNextSpawn = GetNextScaledRandomDelayTime();
            _plannedSpawn = false;
            base.TrySpawn();
        }

        public override void EnableActiveObject()
        {
            base.EnableActiveObject();
            ResetDelay();
        }

        public override void DisableActiveObject()
        {
            base.DisableActiveObject();
        }

        public override void EndActiveObject()
        {
            base.EndActiveObject();
            ResetDelay();
        }

        #endregion
        /// <summary>
        /// Only the first plan after a spawn counts. Later calls are ignored until TrySpawn clears
        /// the flag.
        /// </summary>
        public void PlanNextSpawnInSeconds(float seconds)
        {
            if (_plannedSpawn)
                return;
            _timeUntilNextSpawn = seconds;
            _plannedSpawn = true;
        }

        /// <summary>
        /// Only the spawn timer is set from the base class's _startDelay. The separate
        /// initial-delay countdown is left as is.
        /// </summary>
        protected override void ResetStartDelay()
        {
            _timeUntilNextSpawn = _startDelay;
        }

        /// <summary>
        /// Switches to fixed mode. The new rate applies from the next re-arm, and the countdown
        /// already running is not shortened.
        /// </summary>
        public void SetFireRate(float rate)
        {
            _isRandomCooldown = false;
            delayInSecondsFixed = rate;
        }

        public void SetRandomFireRate(float min, float max)
        {
            _isRandomCooldown = true;
            delayInSeconds = new Util.FloatRange(min, max);
        }

        public void SetCooldown(float cooldown)
        {
            SetFireRate(cooldown);
        }

        public void SetStartDelay(float startDelay)
        {
            // ResetDelay restarts the initial-delay countdown immediately, even mid-game.
            initialDelayInSeconds = startDelay;
            ResetDelay();
        }

        private void ResetDelay()
        {
            // A zero or negative delay gives 0, so Update treats it as no delay.
            if (initialDelayInSeconds > 0)
            {
                _elapsedDelay = initialDelayInSeconds;
            }
            else
            {
                _elapsedDelay = 0;
            }
        }

        public void SetStartActive(bool isActive)
        {
            // Stored separately so that ResetActiveObject can restore this state later.
            _isAllowedToFireOnStart = isActive;
            IsAllowedToFire = _isAllowedToFireOnStart;
        }

        public void SetRandomCooldown(float minCooldown, float maxCooldown)
        {
            SetRandomFireRate(minCooldown, maxCooldown);
        }
    }
}

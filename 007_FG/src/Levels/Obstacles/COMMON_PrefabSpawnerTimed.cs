/*
 * Spawns on a timer. Update counts down while the game is playing and calls TryTriggerSpawn when
 * the timer goes negative. That override reloads the timer with a random delay, optionally scaled
 * by round progress, before attempting the spawn, so a refused spawn is retried after a full
 * delay.
 */
using Util;

using UnityEngine;

namespace Levels.Obstacles
{
    public class COMMON_PrefabSpawnerTimed : COMMON_PrefabSpawnerBase
    {
        //Set this to true to use constant delays. Note that if this is false and no scaler has been set, we ALSO use constant delays!
        [SerializeField]bool _useConstantDelays;
        [SerializeField]COMMON_RoundProgressValueScaler _delayTimeScaler;

        [Range(0f, 240f)]
        public float initialDelayInSeconds = 0;

        public FloatRange delayInSeconds = new FloatRange(1, 2);

        private float _timeUntilNextSpawn = 1f;

        private bool _plannedSpawn;

        protected override void Start()
        {
            base.Start();
            // The first spawn waits for the initial delay plus the countdown time still remaining,
            // or plus 5 s when there is no game state.
            _timeUntilNextSpawn = initialDelayInSeconds + (GameState != null ? GameState.CountdownTimeRemaining : 5f);
        }

        void Update()
        {
            if (GameState != null && !GameState.IsGamePlaying)
            {
                return;
            }
            
            _timeUntilNextSpawn -= Time.deltaTime;

            if (_timeUntilNextSpawn < 0f)
            {
                TryTriggerSpawn();
            }
        }

        float GetNextScaledRandomDelayTime()
        {
            // Example: a range of 1 to 2 that rolls 1.5 with a scaler value of 0.5 gives 0.75 s.
            // Constant delays or a missing scaler use a multiplier of 1.
            float delayTimeMultiplier = !_useConstantDelays && _delayTimeScaler != null ? _delayTimeScaler.UpdateScalar : 1.0f;
            return delayInSeconds.RandomValueInRange * delayTimeMultiplier;
        }

        public override bool TryTriggerSpawn()
        {
            _timeUntilNextSpawn = GetNextScaledRandomDelayTime();
            _plannedSpawn = false;
            return base.TryTriggerSpawn();
        }

        public void PlanNextSpawnInSeconds(float seconds)
        {
            // Only the first plan since the last trigger takes effect; later calls are ignored
            // until TryTriggerSpawn clears the flag.
            if (_plannedSpawn) return;
            _timeUntilNextSpawn = seconds;
            _plannedSpawn = true;
        }
    }
}

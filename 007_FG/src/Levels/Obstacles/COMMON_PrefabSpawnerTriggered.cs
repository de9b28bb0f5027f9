/*
 * Spawns prefabs in timed bursts when triggered, and tells an optional button whether it may
 * reset. A trigger starts a coroutine that calls the base spawn once per unit of the burst,
 * waiting a cached interval between spawns but not after the last one. Starting a new burst stops
 * any burst still running. After each spawn, and every half second from Update, the component
 * checks whether spawning is possible and passes the result to the button.
 */
using System.Collections;
using Rennelor.Tools.Utils;
using UnityEngine;

namespace Levels.Obstacles
{
    public class COMMON_PrefabSpawnerTriggered : COMMON_PrefabSpawnerBase, IButtonActivatable
    {
        [Tooltip("Only needed for button triggers in order to reset the button once the prefab is spawned.")]
        [SerializeField] private COMMON_Button _button;
        
        // We actually spawn on trigger
        public bool IsActivated => false;
        public bool AlwaysPulseCableOnButtonPress => true;

        /// <summary>
        /// Number of spawns per trigger; zero or less runs the routine without spawning.
        /// </summary>
        [SerializeField] private int _burstQuantity = 1;
        [SerializeField] private float _burstTimeOffset = 0.2f;
        
        private const float PollingTime = 0.5f;
        private float _currentPollingTime;
        private int _quantityToSpawn;
        private Coroutine _spawnRoutine;
        /// <summary>
        /// Cached in Awake from _burstTimeOffset, so later changes to the offset have no effect.
        /// </summary>
        private WaitForSeconds _burstWait;
        
        protected override void Awake()
        {
            base.Awake();
            _burstWait = CoroutineUtils.WaitForSeconds.Get(_burstTimeOffset);
        }
        
        /// <summary>
        /// The result is computed before the burst starts, so it reports whether this trigger
        /// should spawn, not whether each spawn succeeded.
        /// </summary>
        public override bool TryTriggerSpawn()
        {
            bool wouldCauseSpawn = CanPerformSpawn() && SelectedEntryIndex != -1;
            
            TrySpawn(_burstQuantity);
            
            return wouldCauseSpawn;
        }
        
        /// <summary>
        /// Restarting replaces a burst in progress, so any spawns it had left are dropped and the
        /// new quantity starts from zero.
        /// </summary>
        public void TrySpawn(int quantity)
        {
            if (_spawnRoutine != null) StopCoroutine(_spawnRoutine);
            _spawnRoutine = StartCoroutine(TrySpawnRoutine(quantity));
        }

        /// <summary>
        /// With quantity 3 and offset 0.2, spawns happen at 0, 0.2 and 0.4 seconds; with quantity 1
        /// there is no wait at all.
        /// </summary>
        private IEnumerator TrySpawnRoutine(int quantity)
        {
            _quantityToSpawn = quantity;
            while (_quantityToSpawn > 0) //do instant wait if quantity is 1
            {
                base.TryTriggerSpawn();
                PollCanSpawn();
                
                if (--_quantityToSpawn > 0)
                {
                    yield return _burstWait;
                }
            }
        }
        
        private void Update()
        {
            // Subtracting the period rather than resetting to zero keeps the leftover time, so the
            // average polling rate stays at one check per 0.5 seconds.
            _currentPollingTime += Time.deltaTime;
            if (_currentPollingTime > PollingTime)
            {
                PollCanSpawn();

                _currentPollingTime -= PollingTime;
            }
        }
        
        private void PollCanSpawn()
        {
            bool canSpawn = ClearNullEntriesAndCheckCanSpawn();

            if (_button != null)
            {
                _button.AllowButtonToReset(canSpawn);
            }
        }
    }
}

/*
 * Runs a score zone filled with bubbles that players burst for points until a fixed score capacity
 * has been handed out. Bubbles come from several weighted pools, each with its own point value,
 * and both the pool selector and each pool are seeded from a random source built from the zone's
 * unique id and the round seed. The draws happen inside methods invoked on every peer. When a
 * burst is reported, points are awarded and a network call either swaps the bubble for a fresh one
 * while capacity remains or removes it, and the zone ends once the remaining score reaches zero.
 * Init must run before Begin so the pools exist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FG.Common;
using FG.Common.Network;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
using MIVAREX.Utility;

namespace Levels.ScoreZone
{
    public class BubbleZone : ScoreZone
    {
        [SerializeField] private BubblePoolSerializable[] _bubblePools;
        [SerializeField] private BubbleZoneVFX _zoneVFX;
        [SerializeField] private BubbleZoneConfig _bubbleZoneConfig;

        /// <summary>
        /// Picks which bubble pool to draw from, by weight; built once in InitBubblePool and
        /// reseeded each time the zone begins.
        /// </summary>
        private WeightedPoolSeeded<BubblePool> _weightedBubblePools;
        private FGRandom _rand;

        private int _numActiveBubbles;
        /// <summary>
        /// Sum of the values of every bubble drawn since the zone began, counted at draw time
        /// rather than when the bubble appears; further draws stop once it reaches ScoreCapacity.
        /// </summary>
        private int _totalSpawnedScore;
        /// <summary>
        /// Capacity minus the value of bubbles burst so far; the zone ends when a removing burst
        /// leaves it at zero or below.
        /// </summary>
        private int _remainingScore;
        private int _playerCount;
        // mapping of individual bubbles to the bubble pool the came from for burst de-duplication
        private Dictionary<SpawnableCollectable, int> _bubblePoolIndices = new Dictionary<SpawnableCollectable, int>();

        /// <summary>
        /// Indices returned by RegisterRemoteMethod, used to invoke the matching method on every
        /// peer.
        /// </summary>
        private int _updatePlayerCountNetworkActionIdx;
        private int _burstBubbleNetworkActionIdx;
        private int _replaceBubbleNetworkActionIdx;

        /// <summary>
        /// Counters used only by the log messages.
        /// </summary>
        int _debugBurstBubblesCount = 0;
        int _debugSpawnedBubblesCount = 0;

        protected override void Start()
        {
            base.Start();
            ZoneEndNetworkAction(); //begin with all bubbles hidden
        }

        public override void Begin()
        {
            // The player count is sent before base.Begin invokes ZoneBeginNetworkAction, because
            // that action sizes the starting bubble count from _playerCount.
            InvokeMethodEverywhere(_updatePlayerCountNetworkActionIdx, ScoreZoneManager.NumPlayers);
            base.Begin();
        }

        protected override void RegisterRemoteMethods()
        {
            base.RegisterRemoteMethods();
            _burstBubbleNetworkActionIdx = RegisterRemoteMethod("BurstBubble", typeof(Action<int, int>));
            _replaceBubbleNetworkActionIdx = RegisterRemoteMethod("ReplaceBubble", typeof(Action<int, int>));
            _updatePlayerCountNetworkActionIdx = RegisterRemoteMethod("UpdatePlayerCount", typeof(Action<int>));
        }

        protected override void ZoneEndNetworkAction()
        {
            base.ZoneEndNetworkAction();

            // Stops pending respawn coroutines so a bubble queued by ReplaceBubble cannot appear
            // after the zone has ended.
            StopAllCoroutines();
            HideAllBubbles();
            _zoneVFX.SetStateIndicators(false);
        }

        protected override void ZoneBeginNetworkAction()
        {
            base.ZoneBeginNetworkAction();
            _debugBurstBubblesCount = 0;
            _debugSpawnedBubblesCount = 0;
            _totalSpawnedScore = 0;
            // ScoreCapacity is converted to int here, dropping any fraction.
            _remainingScore = (int)_bubbleZoneConfig.ScoreCapacity;
            _numActiveBubbles = GetNumActiveBubbles(_playerCount);
            _zoneVFX.SetStateIndicators(true);
            // Pools must be refreshed and reseeded before SpawnStartBubbles draws from them.
            RefreshAndReseedBubblePool();
            SpawnStartBubbles();
        }

        public void UpdatePlayerCount(int playerCount)
        {
            _playerCount = playerCount;
        }

        private void RefreshAndReseedBubblePool()
        {
            // Draws from _rand in a fixed order: the selector first, then each pool by index.
            _weightedBubblePools.Seed((uint)_rand.Range(0, uint.MaxValue));
            for (int i = 0, c = _weightedBubblePools.Count; i < c; i++)
            {
                var bubblePool = _weightedBubblePools.PeekItemByIndex(i).Entry;
                bubblePool.Refresh();
                bubblePool.Seed((uint)_rand.Range(0, uint.MaxValue));
            }
        }

        private void InitBubblePool()
        {
            // Each pool gets its own seed from _rand, and the selector is seeded last, so _rand
            // must already exist.
            var entryPool = new WeightedEntry<BubblePool>[_bubblePools.Length];
            for (int i = 0; i < _bubblePools.Length; i++)
            {
                var bubbleObjectPool = new BubblePool(_bubblePools[i].Bubbles, _bubblePools[i].Value,
                        (uint)_rand.Range(0, uint.MaxValue));
                entryPool[i] = new WeightedEntry<BubblePool>(_bubblePools[i].Weight, bubbleObjectPool);
            } 
            _weightedBubblePools = new WeightedPoolSeeded<BubblePool>(entryPool, (uint)_rand.Range(0, uint.MaxValue));
        }

        public override void Init(ScoreZoneManager manager, Action<ScoreZone> onZoneEnd)
        {
            base.Init(manager, onZoneEnd);
            // Created before InitBubblePool, which consumes it.
            _rand = FGRandom.Create(UniqueId, GameState.RoundRandomSeed);
            InitBubblePool();
        }

        private int GetNumActiveBubbles(int playerCount)
        {
            // Example: with BubblesPerPlayer 2 and MinActiveBubbles 6, two players give max(4, 6)
            // = 6 and ten players give 20; either result is then capped at the number of trigger
            // volumes.
            int totalBubbles =
                (int)Mathf.Max(playerCount * _bubbleZoneConfig.BubblesPerPlayer,
                    _bubbleZoneConfig.MinActiveBubbles);
            return totalBubbles > _triggerVolumes.Length ? _triggerVolumes.Length : totalBubbles;
                
        }

        private void HideAllBubbles()
        {
            // Each trigger volume is cast to BubbleZoneTrigger, so every IScoreZoneTrigger under
            // this zone must be one.
            foreach (BubbleZoneTrigger zoneVolume in _triggerVolumes)
                ((BubbleZoneTrigger)zoneVolume).Bubble.Hide();
        }

        public void OnBubbleBurst(SpawnableCollectable bubble, MIVAREXNetObject playerNetObj)
        {
            // A burst reported for a bubble that isn't currently spawned awards nothing.
            if (!bubble.Spawned)
                return;
            _debugBurstBubblesCount++;
            LogBubbleStats("bursting");
            // get bubble pool
            var bubblePool = _weightedBubblePools.PeekItemByIndex(_bubblePoolIndices[bubble]).Entry;
            GameStateServerActioner.AwardPoints(playerNetObj, bubblePool.Value);
            int bubbleIdx = bubblePool.GetItemIndex(bubble);
            _remainingScore -= bubblePool.Value;
            // Example with capacity 10: while drawn bubbles total less than 10, each burst bubble
            // is replaced; once draws reach 10, bursts only remove bubbles, and the burst that
            // takes _remainingScore to 0 or below fires the zone end callback.
            if (_totalSpawnedScore < _bubbleZoneConfig.ScoreCapacity)
                // replace bubble
                InvokeMethodEverywhere(_replaceBubbleNetworkActionIdx, _bubblePoolIndices[bubble], bubbleIdx);
            else
            {
                // remove bubble from zone
                InvokeMethodEverywhere(_burstBubbleNetworkActionIdx, _bubblePoolIndices[bubble], bubbleIdx);
                if (_remainingScore <= 0)
                {
                    GDbg.DebugLog("Zone [" + name + "] depleted.");
                    _onZoneEnd?.Invoke(this);
                }
            }
        }

        /// <summary>
        /// The first argument is the pool index and the second is the bubble's index inside that
        /// pool, as sent by OnBubbleBurst. The bubble goes back to its pool so it can be drawn
        /// again.
        /// </summary>
        private void BurstBubble(int bubbleIdx, int oldBubbleIdx)
        {
            var bubblePool = _weightedBubblePools.PeekItemByIndex(bubbleIdx).Entry;
            var bubble = bubblePool.PeekItemByIndex(oldBubbleIdx);
            bubblePool.ReturnItemToPool(bubble);
            bubble.CollectWhenReady(); // hide bubbles no matter what
        }

        private void ReplaceBubble(int bubbleIdx, int oldBubbleIdx)
        {
            // The burst bubble is returned to its pool before the draw, so it can be chosen as its
            // own replacement.
            BurstBubble(bubbleIdx, oldBubbleIdx);
            // The draw adds to _totalSpawnedScore now, although the bubble only appears after the
            // respawn wait.
            var newBubble = GetRandomValidBubbleToSpawn();

            StartCoroutine(SpawnBubbleAfterWait(newBubble));
        }

        private IEnumerator SpawnBubbleAfterWait(SpawnableCollectable bubble)
        {
            // Yields the configured wait object; ZoneEndNetworkAction stops this coroutine if the
            // zone ends first.
            yield return _bubbleZoneConfig.BubbleRespawnWait;
            bubble.Spawn();
            _debugSpawnedBubblesCount++;
            LogBubbleStats("spawning");
        }

        private SpawnableCollectable GetRandomValidBubbleToSpawn()
        {
            // Get a bubble pool whose value the zone can currently support
            var pool = _weightedBubblePools.PeekRandomItem(op => 
                !op.Entry.Empty && 
                op.Entry.Value <= _bubbleZoneConfig.ScoreCapacity - _totalSpawnedScore, 
              out var poolIndex);

            var bubbleToSpawn = pool.PopRandomItem(out var bubbleIndex);

            // A bubble keeps the pool index from its first draw, and the check keeps Add from
            // throwing when it is drawn again.
            if (!_bubblePoolIndices.ContainsKey(bubbleToSpawn))
            {
                _bubblePoolIndices.Add(bubbleToSpawn, poolIndex);
            }

            // A negative pool value adds nothing to the spawned total.
            _totalSpawnedScore += Mathf.Max(0, pool.Value);
            return bubbleToSpawn;
        }

        private void SpawnStartBubbles()
        {
            // Stops at the active bubble count or when capacity is reached; with capacity 10 and
            // bubbles worth 5, only two start bubbles appear even if six are allowed.
            for (int i = 0; i < _numActiveBubbles && (_totalSpawnedScore < _bubbleZoneConfig.ScoreCapacity); i++)
            {
                _debugSpawnedBubblesCount++;
                GetRandomValidBubbleToSpawn().Spawn();
            }
            GDbg.DebugLog($"Bubble zone [{name}] spawned {_debugSpawnedBubblesCount} start bubbles");
        }

        private void LogBubbleStats(string action)
        {
            // Points awarded are shown as capacity minus the remaining score.
            GDbg.DebugLog("Zone [" + name + "] " + action + " bubble.\n" +
                      $"{_debugSpawnedBubblesCount} bubbles spawned for a total of {_totalSpawnedScore} points.\n" +
                      $"{_debugBurstBubblesCount} bubbles burst for a total of {_bubbleZoneConfig.ScoreCapacity - _remainingScore} points awarded.");
        }
    }
}

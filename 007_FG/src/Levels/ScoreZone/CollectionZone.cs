/*
 * Drives a zone whose child collectables all spawn when the zone begins and are each collected
 * once for their value. The zone ends when every one has been collected. Collectables are found in
 * Awake and given fixed indices by child order, so a collection sent by index through the network
 * call hides the same object on each peer. Start hides them and broadcasts how many there are.
 */
using System;
using System.Collections.Generic;
using Events;
using FG.Common;
using FG.Common.Network;
using MIVAREX.Utility;

namespace Levels.ScoreZone
{
    /// <summary>
    /// Broadcast from Start with the number of collectables the zone holds.
    /// </summary>
    public struct CollectionZoneInitEvent : IEvent
    {
        public int TotalCollectables { get; }

        public CollectionZoneInitEvent(int totalCollectables)
        {
            TotalCollectables = totalCollectables;
        }
    }
    public class CollectionZone : ScoreZone
    {
        private const string k_zoneType = "CollectionZone";
        private SpawnableCollectable[] _collectables;
        private int _remainingCollectablesCount;
        /// <summary>
        /// Maps each collectable to its position in _collectables, so it can be named by index in
        /// network calls.
        /// </summary>
        private Dictionary<SpawnableCollectable, int> _collectableIndices = new Dictionary<SpawnableCollectable, int>();
        private int _registerCollectionNetworkActionIdx;

        protected override void RegisterRemoteMethods()
        {
            base.RegisterRemoteMethods();
            _registerCollectionNetworkActionIdx = RegisterRemoteMethod("CollectionNetworkAction", typeof(Action<int>));
        }

        protected override void Awake()
        {
            base.Awake();
            // Includes nested children; the order returned here fixes each collectable's index.
            _collectables = GetComponentsInChildren<SpawnableCollectable>();
            for (int i = 0, j = _collectables.Length; i < j; i++)
            {
                _collectableIndices.Add(_collectables[i], i);
            }
        }

        protected override void Start()
        {
            base.Start();
            foreach (var bubble in _collectables)
            {
                // Collectables stay hidden until the zone begins.
                bubble.Hide();
            }

            if (_collectables != null)
            {
                Broadcaster.Instance.Broadcast(new CollectionZoneInitEvent(_collectables.Length));
            }
        }

        public void RegisterCollection(SpawnableCollectable collectable, MIVAREXNetObject playerNetObj)
        {
            GameStateServerActioner.AwardPoints(playerNetObj, collectable.Value);
            // The lookup throws for a collectable that isn't under this zone.
            InvokeMethodEverywhere(_registerCollectionNetworkActionIdx, _collectableIndices[collectable]);
            // Counts down from the total set at zone begin; with three collectables the third
            // collection takes the count from 1 to 0 and ends the zone.
            if (--_remainingCollectablesCount <= 0)
            {
                _onZoneEnd?.Invoke(this);
            }
        }

        public void CollectionNetworkAction(int idx)
        {
            _collectables[idx].CollectWhenReady();
        }

        protected override void ZoneBeginNetworkAction()
        {
            base.ZoneBeginNetworkAction();
            SpawnCollectibles();
            // Reset on each begin so the countdown starts from the full set.
            _remainingCollectablesCount = _collectables.Length;
        }

        private void SpawnCollectibles()
        {
            GDbg.DebugLog($"[{k_zoneType}] Spawning {_collectables.Length} collectables");
            foreach (var collectable in _collectables)
            {
                collectable.Spawn();
            }
        }
    }
}

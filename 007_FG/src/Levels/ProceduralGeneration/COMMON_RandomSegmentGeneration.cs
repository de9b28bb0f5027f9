 using FG.Common;
using UnityEngine;
using UnityEngine.Networking;
using MIVAREX.Utility;
using System.Collections.Generic;


namespace Levels.ProceduralGeneration
{
    /// <summary>
    /// This class sets up a list of indexes that represents one selected prefab for each tier based on the configs with the given random seed but supports persisted serialized data.
    /// </summary>
    public abstract class COMMON_RandomSegmentGeneration : FGBehaviour, INetworkedSerialisableComponent
    {
        /// <summary>
        ///  This should be the same for all synced clients and preferably unique in the scene
        /// </summary>
        [Tooltip("If you have multiple instances of this in the scene, give each a different ObjectId")][SerializeField] private uint _objectId;
        [SerializeField] protected RandomObjectTiersConfig randomObjectTiersConfig;
        public abstract NASType ComponentType { get; }
        protected List<int> _tiersPrefabIndeces;
        private FGRandom _random;

        protected virtual void Awake() 
        { 
            // The seed combines this component's object id with the round seed, so every client
            // that shares both picks the same prefabs. Two instances with equal ids would pick in
            // lockstep.
            _random = FGRandom.Create(_objectId, GameState.RoundRandomSeed);
            // Draws one index per tier in tier order. Changing the order or number of draws shifts
            // every later pick.
            _tiersPrefabIndeces = randomObjectTiersConfig.GetRandomPrefabIndexesForAllTiers(ref _random);
            HandleInitialSetup();
        }

        /// <summary>
        /// Runs after the indexes are set in Awake. Data received later through NetDeserialise
        /// replaces the list but does not rerun this.
        /// </summary>
        protected abstract void HandleInitialSetup();


        public virtual void NetSerialise(NetworkWriter writer)
        {
            // The layout is the count first, then one Int32 per tier, and NetDeserialise reads it
            // back in the same order.
            writer.Write(_tiersPrefabIndeces.Count);
            foreach (var i in _tiersPrefabIndeces)
                writer.Write(i);
        }


        public virtual void NetDeserialise(NetworkReader reader)
        {
            int count = reader.ReadInt32();
            // A negative count, or one above the configured tier count, is rejected and the
            // current list is kept. A count below the tier count is still accepted.
            if (count < 0 || count > randomObjectTiersConfig.TierCount)
            {
                GDbg.DebugLogError($"[COMMON_RandomSegmentGeneration] Received tier index count {count} does not match the configured tier count {randomObjectTiersConfig.TierCount}.");
                return;
            }
            _tiersPrefabIndeces = new List<int>(count);
            for (int i = 0; i < count; i++)
                _tiersPrefabIndeces.Add( reader.ReadInt32());
        }
    }
}

/*
 * Picks, for one zone, how many child Collectables to spawn and which CMS collectable type each
 * gets, using weighted random choice. It then initialises them and reports the count and positions
 * back to CollectableManager. When a trigger fires on the server, OnCollected broadcasts the
 * collectable index and the collector's NetID through a registered remote method. DoCollected then
 * runs on every machine, and only the client whose local player matches that NetID marks the
 * collectable as collected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FG.Common;
using FG.Common.CMS;
using FG.Common.Network;
using UnityEngine;

namespace LiveOps.Collections
{
    public class CollectableZone : RMIBehaviour
    {
        private CollectableManager _collectableManager;
        private Collectable[] _collectables;
        private int _collectNetworkActionIdx;
        private SpawnData _collectableSpawnData;

        /// <summary>
        /// Per-zone result returned to CollectableManager and broadcast in CollectablesInitEvent.
        /// </summary>
        public struct SpawnData
        {
            public int amountSpawned;
            public List<Vector3> spawnLocations;
        }
        
        /// <summary>
        /// With no child collectables or no type spawns configured, the out data has zero spawned
        /// and an empty location list.
        /// </summary>
        public void Init(CollectableManager collectableManager, MonoBehaviour coroutineRunner, CollectableCMSZone cmsZoneData, out SpawnData collectableSpawnData)
        {
            int amountToSpawn = 0;
            List<Vector3> spawnLocations = new List<Vector3>();
            
            _collectableManager = collectableManager;
            _collectables = GetComponentsInChildren<Collectable>();

            if (_collectables != null && !cmsZoneData.CollectableTypeSpawns.IsNullOrEmpty())
            {
                // Min and max are percentages of the child count, truncated. For example, with 10
                // children, 30 and 50 give min 3 and max 5. Random.Range with int bounds excludes
                // the upper bound, so max + 1 yields 3 to 5 inclusive.
                int min = (int)(_collectables.Length * (cmsZoneData.MinSpawnValue / 100f));
                int max =  (int)(_collectables.Length * (cmsZoneData.MaxSpawnValue / 100f));

                amountToSpawn = UnityEngine.Random.Range(min, max + 1);
                
                System.Random r = new System.Random();

                //Randomise the list
                var collectables = _collectables.OrderBy(x => r.Next()).ToArray();
                
                //figure out which spawns we should use
                //sort our items into groups that respond to the item types
                Dictionary<int, List<Collectable>> typeGroupedCollectables = new Dictionary<int, List<Collectable>>();
                
                //create our own bag to grab types from, so we can support any probability
                int totalProb = 0;
                // The sum of SpawnValue across types is the total weight that the draw below is
                // scaled to.
                for (int i = 0; i < cmsZoneData.CollectableTypeSpawns.Length; i++)
                {
                    totalProb += cmsZoneData.CollectableTypeSpawns[i].SpawnValue;
                }
                
                // Each of the first amountToSpawn shuffled collectables gets a type by cumulative
                // weight. With weights 1 and 3 (total 4), a draw of 2.5 passes 1 and stops at 4,
                // so type index 1 is chosen. With a total of 0, the draw is 0 and index 0 is
                // chosen.
                for (int i = 0; i < amountToSpawn; i++)
                {
                    //grab a random prob value and check against our types
                    float probVal = UnityEngine.Random.Range(0f, (float)totalProb);
                    float probTot = 0;
                    for (int j = 0; j < cmsZoneData.CollectableTypeSpawns.Length; j++)
                    {
                        probTot += cmsZoneData.CollectableTypeSpawns[j].SpawnValue;
                        if (probTot >= probVal)
                        {
                            //add this to our type group list first
                            if (typeGroupedCollectables.ContainsKey(j))
                            {
                                typeGroupedCollectables[j].Add(collectables[i]);
                            }
                            else
                            {
                                typeGroupedCollectables.Add(j, new List<Collectable>{collectables[i]});
                            }
                            break;
                        }
                    }
                }
                
                // Walks the children in their original order, so i here is the scene index later
                // sent over the network, not the shuffled position.
                for (int i = 0; i < _collectables.Count(); i++)
                {
                    bool hasFound = false;
                    
                    // Default to first one just in case..
                    string type = cmsZoneData.CollectableTypeSpawns[0].CollectableType.Id;

                    foreach (KeyValuePair<int, List<Collectable>> typeGroup in typeGroupedCollectables)
                    {
                        if (typeGroup.Value.Contains(_collectables[i]))
                        {
                            type = cmsZoneData.CollectableTypeSpawns[typeGroup.Key].CollectableType.Id;
                            hasFound = true;
                            break;
                        }
                    }
                    
                    // The server initialises every child. Children not drawn get the first type as
                    // their default. A client initialises only the children its own draw selected.
                    if (GameState.IsGameServer || hasFound)
                    {
                        _collectables[i].Init(_collectableManager, coroutineRunner, this, type, i, cmsZoneData.ZoneId);
                        spawnLocations.Add(_collectables[i].transform.position);
                    }
                }
            }
            
            collectableSpawnData = new SpawnData {amountSpawned = amountToSpawn, spawnLocations = spawnLocations};
        }

        public void DisableAllCollectables()
        {
            if (_collectables != null)
            {
                for (int i = 0; i < _collectables.Length; i++)
                {
                    _collectables[i].Disable();
                }
            }
        }
        
        protected override void RegisterRemoteMethods()
        {
            // The string must match the DoCollected method name, and the signature must stay int
            // plus string.
            _collectNetworkActionIdx = RegisterRemoteMethod("DoCollected", typeof(Action<int, string>));
        }

        public void OnCollected(Collectable collectable, int collectableIdx, MIVAREXNetObject netObj)
        {
            // The NetID is sent as a string and converted back in DoCollected.
            InvokeMethodEverywhere(_collectNetworkActionIdx, collectableIdx, netObj.NetID.ToString());
        }

        /// <summary>
        /// Skipped on the server, and on any client whose local player isn't the collector, so only
        /// the collecting player sees its collectable collected.
        /// </summary>
        public void DoCollected(int collectableIdx, string str)
        {
            // we should be network legal by the time the for loop is executed!
            // so all netObjects should become valid!
            if(!GameState.IsGameServer && _collectableManager != null && _collectableManager.LocalPlayer != null && _collectableManager.LocalPlayer.NetID.IsValid() && _collectableManager.LocalPlayer.NetID == (MIVAREXNetID)str && _collectables != null && _collectables.Length >= collectableIdx)
            {
                _collectables[collectableIdx].DoCollected();
            }
        }

        /// <summary>
        /// Forwards the debug-object visibility to each collectable. It does nothing before Init
        /// has filled _collectables.
        /// </summary>
        public void ToggleAllCollectableDebugObject(bool activeState)
        {
            if (_collectables != null)
            {
                for (int i = 0; i < _collectables.Length; i++)
                {
                    _collectables[i].ToggleDebugObject(activeState);
                }
            }
        }
    }
}

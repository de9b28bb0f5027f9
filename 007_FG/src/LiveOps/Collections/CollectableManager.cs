/*
 * Loads the CollectableData addressable once, holds a loadable reference to it, and after the data
 * is ready subscribes to collect and hide events and broadcasts CollectableDataLoaded. Each round,
 * Init matches the scene's zone mappings to the CMS round by key, initialises every matched
 * CollectableZone with this manager, and broadcasts the gathered spawn data in
 * CollectablesInitEvent. Two static flags carry round-wide state for other code. Init resets them,
 * and OnDestroy resets them again while undoing the event registrations and the asset reference.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Events;
using FG.Common;
using MIVAREX.Utility;
using FG.Common.Loadables;
using FG.Common.CMS;

namespace LiveOps.Collections
{
    public class CollectableManager : MonoBehaviour
    {
        /// <summary>
        /// Addressable reference to the CollectableData asset; Awake wraps it in a loader and loads
        /// it if the LoadableAssetManager doesn't have it yet.
        /// </summary>
        [SerializeField] private AssetReference _collectableDataAssetRef = null;
        private CollectableData _collectableData = null;
        
        /// <summary>
        /// Scene-side zones. In Init each mapping's CMSKey is compared with the ZoneId of every CMS
        /// zone in the chosen round.
        /// </summary>
        [SerializeField]
        private CollectableZoneMapping[] _collectableZones = null;
        public CollectableZoneMapping[] CollectableZones => _collectableZones;
        
        public CollectableSpawnSchema CollectableSpawnSchema { get; private set; }
        public CollectableCMSRound CollectableRound { get; private set; }
        /// <summary>
        /// Set from outside. CollectableZone.DoCollected compares its NetID with the collector id
        /// sent over the network. Init clears it when the feature is off.
        /// </summary>
        public MIVAREXNetObject LocalPlayer { get; set; }

        /// <summary>
        /// Static so other code can read it without an instance. It is true only when at least one
        /// scene mapping found its CMS zone in the last Init.
        /// </summary>
        public static bool CollectablesEnabledInRound { get; private set; }
        /// <summary>
        /// True when the matched zones of the round name more than one distinct collectable type
        /// id.
        /// </summary>
        public static bool MultipleCollectableTypesFound { get; private set; }
        
        // Hud
        private Dictionary<string, int> _collected = new Dictionary<string, int>();
        
        // Event Handle
        private EventSystem.Handle? _collectableCollectedEvent = null;
        /// <summary>
        /// Both event handles stay null until the asset is available, because registration happens
        /// only after the load completes.
        /// </summary>
        private EventSystem.Handle? _collectablesHideEvent = null;
        /// <summary>
        /// Set once the data is loaded. The HasValue check in OnDestroy makes removal happen only
        /// if a reference was actually added.
        /// </summary>
        private LoadableReference? _collectableDataReference = null;

        #region Monobehaviours

        private void Awake()
        {
            // Both branches below end in the same state: data stored, reference added, both events
            // registered, and CollectableDataLoaded broadcast. Any change to one branch should be
            // made to the other.
            GenericAddressableLoadableAsset<CollectableData> assetLoader = new GenericAddressableLoadableAsset<CollectableData>(_collectableDataAssetRef);
            
            if (!Singleton<LoadableAssetManager>.Instance.IsAssetLoaded(assetLoader))
            {
                // Asynchronous path: everything in this callback runs only when the request
                // completes. Collect or hide events broadcast before then are not received.
                GenericLoadAssetRequest request = new GenericLoadAssetRequest(this, assetLoader, sceneAsset =>
                {
                    _collectableData = assetLoader.LoadedAsset;
                    _collectableDataReference = new LoadableReference(gameObject, assetLoader);
                    Singleton<LoadableAssetManager>.Instance.AddLoadableReference(_collectableDataReference.Value);

                    _collectableCollectedEvent =
                        Broadcaster.Instance.Register<CollectableCollectedEvent>(OnCollectableCollectedEvent);
                    _collectablesHideEvent =
                        Broadcaster.Instance.Register<CollectablesHideEvent>(OnCollectablesHideEvent);
                    
                    Broadcaster.Instance.Broadcast(new CollectableDataLoaded { CollectableData = _collectableData });
                });
                Singleton<LoadableAssetManager>.Instance.EnqueueRequest(request);                
            }
            else
            {
                _collectableData = assetLoader.LoadedAsset;
                _collectableDataReference = new LoadableReference(gameObject, assetLoader);
                Singleton<LoadableAssetManager>.Instance.AddLoadableReference(_collectableDataReference.Value);

                _collectableCollectedEvent = Broadcaster.Instance.Register<CollectableCollectedEvent>(OnCollectableCollectedEvent);
                _collectablesHideEvent = Broadcaster.Instance.Register<CollectablesHideEvent>(OnCollectablesHideEvent);
                
                Broadcaster.Instance.Broadcast(new CollectableDataLoaded { CollectableData = _collectableData });
            }
        }

        private void OnDestroy()
        {
            Broadcaster.Instance.Deregister(_collectableCollectedEvent);
            Broadcaster.Instance.Deregister(_collectablesHideEvent);
            
            // Guards the case where the manager singleton is already null at teardown, as well as
            // a load that never finished.
            if (Singleton<LoadableAssetManager>.Instance != null && _collectableDataReference.HasValue)
            {
                Singleton<LoadableAssetManager>.Instance.RemoveLoadableReference(_collectableDataReference.Value);
            }
            
            // Reset so a later Init or a scene without a manager doesn't read the previous round's
            // flags.
            CollectablesEnabledInRound = false;
            MultipleCollectableTypesFound = false;
        }

        public void Init(bool featureEnabled, CollectableSpawnSchema collectableSpawnSchema)
        {
            // Flags are cleared before anything else, so a disabled feature or a missing schema
            // leaves both false.
            CollectablesEnabledInRound = false;
            MultipleCollectableTypesFound = false;
            
            if (featureEnabled)
            {
                // The first type id seen is the reference value. For example, zone A offers type
                // coin and zone B offers coin and star: the star entry differs from coin and sets
                // MultipleCollectableTypesFound.
                string firstCollectableTypeId = string.Empty;
                CollectableSpawnSchema = collectableSpawnSchema;
                if (CollectableSpawnSchema != null && CollectableZones != null)
                {
                    // The round is chosen from the current game options' final-round flag and
                    // round index.
                    CollectableRound = CollectableSpawnSchema.FindCorrectRound(NetworkGameData.currentGameOptions_.IsFinalRound, NetworkGameData.currentGameOptions_.RoundIndex);
                    Dictionary<string, CollectableZone.SpawnData> spawnData = new Dictionary<string, CollectableZone.SpawnData>();
                    foreach (var zoneMapping in CollectableZones)
                    {
                        bool hasFoundZone = false;

                        // Only the first CMS zone whose id matches is used, because of the break.
                        // Two scene mappings with the same key would make spawnData.Add throw,
                        // since Dictionary.Add rejects a repeated key.
                        foreach (var cmsZone in CollectableRound.Zones)
                        {
                            if (zoneMapping.CMSKey == cmsZone.ZoneId)
                            {
                                foreach (var collectableTypeSpawns in cmsZone.CollectableTypeSpawns)
                                {
                                    if (string.IsNullOrEmpty(firstCollectableTypeId))
                                    {
                                        firstCollectableTypeId = collectableTypeSpawns.CollectableType.Id;
                                    }
                                    else if (!string.Equals(firstCollectableTypeId, collectableTypeSpawns.CollectableType.Id))
                                    {
                                        MultipleCollectableTypesFound = true;
                                    }
                                }
                                
                                // This manager is passed both as the owning manager and as the
                                // MonoBehaviour that runs coroutines for the zone's collectables.
                                zoneMapping.Zone.Init(this, this, cmsZone, out CollectableZone.SpawnData zoneSpawnData);

                                hasFoundZone = true;

                                spawnData.Add(cmsZone.ZoneId, zoneSpawnData);
                                break;
                            }
                        }

                        // A scene mapping with no CMS zone only triggers the assert. Its zone is
                        // not initialised and adds nothing to spawnData.
                        Debug.Assert(hasFoundZone, $"[CollectableManager] no set zone mapping found in scene for key {zoneMapping.CMSKey}!");

                        if (hasFoundZone)
                        {
                            CollectablesEnabledInRound = true;
                        }
                    }
                    
                    // Spawn data is keyed by CMS zone id. The broadcast is sent even when no zone
                    // matched, with an empty dictionary.
                    Broadcaster.Instance.Broadcast(new CollectablesInitEvent { CollectableSpawnSchema = collectableSpawnSchema, SpawnData = spawnData});
                }
            }
            else
            {
                // Disabled feature: the local player and schema are cleared and every zone's
                // GameObject is deactivated, so no collectables show this round.
                LocalPlayer = null;
                CollectableSpawnSchema = null;
                foreach (var zoneMapping in CollectableZones)
                {
                    zoneMapping.Zone.transform.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Keeps a running total per collectable name by adding evt.Count. The HUD popup always
        /// shows the fixed text "+1" with the event's icon.
        /// </summary>
        private void OnCollectableCollectedEvent(CollectableCollectedEvent evt)
        {
            if (_collected.ContainsKey(evt.Name))
                _collected[evt.Name] += evt.Count;
            else
                _collected.Add(evt.Name, evt.Count);

            Broadcaster.Instance.Broadcast(new PlayerHudScoreEvent("+1", evt.Icon));
        }
        
        /// <summary>
        /// Hides every collectable in every zone, but only after an Init that enabled collectables.
        /// </summary>
        private void OnCollectablesHideEvent(CollectablesHideEvent evt)
        {
            if(CollectablesEnabledInRound && CollectableZones != null)
            {
                foreach(var zoneMapping in CollectableZones)
                {
                    zoneMapping.Zone.DisableAllCollectables();
                }
            }
        }
        #endregion
    }
}

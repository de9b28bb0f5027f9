/*
 * Debug hooks for collectables, driven by two options events: one respawns every collectable zone
 * from its CMS data, and the other toggles each zone's debug markers. Both handlers look up the
 * collectable manager lazily, pair each zone mapping with the CMS zones of the current round by
 * key, and act only on matches. Both run only when the manager has a spawn schema and zone
 * mappings.
 */
#region

using System.Collections.Generic;
using FG.Common;
using FG.Common.CMS;
using LiveOps.Collections;
using Events;
using UnityEngine;

#endregion

namespace BrisaRa.LiveEvents
{
    public class CollectionsDebugCommands : MonoBehaviour
    {
        private CollectableManager _collectableManager;

        /// <summary>
        /// The manager is found on first use and cached. Because the check uses Unity's overloaded
        /// null test, a destroyed manager, or one that was not found, causes a new search on the
        /// next access.
        /// </summary>
        private CollectableManager CollectableManager
        {
            get
            {
                if (_collectableManager == null)
                {
                    _collectableManager = FindObjectOfType<CollectableManager>();
                }

                return _collectableManager;
            }
        }

        private readonly List<EventSystem.Handle> _eventHandles = new();

        private void Start()
        {
            _eventHandles.Add(Broadcaster.Instance.Register<SROptions.RespawnCollectablesEvent>(OnRespawnCollectablesEvent));
            _eventHandles.Add(Broadcaster.Instance.Register<SROptions.RevealCollectableSpawnsEvent>(OnRevealCollectableSpawnsEvent));
        }

        private void OnDestroy()
        {
            // Releases both registrations made in Start when this object is destroyed.
            foreach (var handle in _eventHandles)
            {
                Broadcaster.Instance.Deregister(handle);
            }
        }   
        
        private void OnRespawnCollectablesEvent(SROptions.RespawnCollectablesEvent evt)
        {
            // Each zone's Init writes its own spawn data out into this one variable.
            var spawnData = new CollectableZone.SpawnData();

            if (CollectableManager.CollectableSpawnSchema != null && CollectableManager.CollectableZones != null)
            {
                foreach (var zoneMapping in CollectableManager.CollectableZones)
                {
                    var zoneCMSData = CollectableManager.CollectableRound.Zones;
                    // Every CMS zone is compared against each mapping, so a mapping whose key
                    // matches several CMS zones is reinitialised once per match.
                    foreach (var cmsZone in zoneCMSData)
                    {
                        if (zoneMapping.CMSKey == cmsZone.ZoneId)
                        {
                            // Existing collectables are disabled before Init so the respawn does
                            // not stack on top of them.
                            zoneMapping.Zone.DisableAllCollectables();
                            zoneMapping.Zone.Init(CollectableManager, CollectableManager, cmsZone, out spawnData);
                        }
                    }
                }
            }
        }

        private void OnRevealCollectableSpawnsEvent(SROptions.RevealCollectableSpawnsEvent evt)
        {
            if (CollectableManager.CollectableSpawnSchema != null && CollectableManager.CollectableZones != null)
            {
                foreach (var zoneMapping in CollectableManager.CollectableZones)
                {
                    var zoneCMSData = CollectableManager.CollectableRound.Zones;
                    foreach (var cmsZone in zoneCMSData)
                    {
                        if (zoneMapping.CMSKey == cmsZone.ZoneId)
                        {
                            // ActiveState comes straight from the options event, so the same event
                            // both shows and hides the markers.
                            zoneMapping.Zone.ToggleAllCollectableDebugObject(evt.ActiveState);
                        }
                    }
                }
            }
        }
    }
}

/*
 * Keeps the latest collision-type table from the CMS data and answers whether a given type string
 * is one of its keys. Awake subscribes to the parsed-data event and also reads the loader's data
 * at once if it is already ready, so the table is filled whichever happens first. OnDestroy
 * removes the subscriptions.
 */
using System;
using System.Collections.Generic;
using FG.Common.CMS;
using MIVAREX.Utility;
using UnityEngine;
namespace FG.Common
{
    public class ChallengeMetricsManager : Singleton<ChallengeMetricsManager>
    {
        /// <summary>
        /// Handles returned by Register, kept so each subscription can be removed again in
        /// OnDestroy.
        /// </summary>
        private readonly List<Events.EventSystem.Handle> _broadcastHandles = new();
        private CollisionTypeCMSSData _collisionTypes = null;
        
        private void Awake()
        {
            _broadcastHandles.Add(Events.Broadcaster.Instance.Register<CMSDataParsedEvent>(HandleCMSDataParsed));

            if (CMSLoader.Instance != null && CMSLoader.Instance.State == CMSLoaderState.Ready)
            {
                UpdateData(CMSLoader.Instance.CMSData.CollisionTypes);
            }
        }

        private new void OnDestroy()
        {
            base.OnDestroy();
            
            foreach (var handle in _broadcastHandles)
            {
                Events.Broadcaster.Instance.Deregister(handle);
            }
            _broadcastHandles.Clear();
        }
        
        private void HandleCMSDataParsed(CMSDataParsedEvent evt)
        {
            UpdateData(CMSLoader.Instance.CMSData.CollisionTypes);
        }
        
        private void UpdateData(CollisionTypeCMSSData data)
        {
            _collisionTypes = data;
        }

        /// <summary>
        /// Linear search using ordinal, case-sensitive String.Equals on each key; returns false
        /// until data has been received.
        /// </summary>
        public bool IsKnownCollisionType(string type)
        {
            if (_collisionTypes != null)
            {
                foreach (var entry in _collisionTypes)
                {
                    if (String.Equals(entry.Key, type))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}

/*
 * Makes the scene's bot navigation data reachable through ServiceLocator: the first instance
 * registers itself on Awake, a second one only logs an error, and destruction unregisters.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FG.Common.AI
{
    public class BotNavigationData : MonoBehaviour
    {
        public Transform NavmeshLinkParent;
        public Transform PathCollectionParent;

        public List<BotNavigationPathCollection> PathCollections;

        private void Awake()
        {
            if (ServiceLocator.Service<BotNavigationData>.Exists == false)
                ServiceLocator.Service<BotNavigationData>.Register(this, false);
            else
                Debug.LogError("An instance of BotNavigationData already exists! Delete one from this scene.");
        }

        private void OnDestroy() => ServiceLocator.Service<BotNavigationData>.Unregister(this, false);
    }
}

/*
 * Keeps the listed components only on a networked game server; in every other case Awake removes
 * or disables them along with this component, depending on _shouldDestroyComponents. Null list
 * entries are skipped.
 */
using FG.Common;
using MIVAREX.Utility;
using System.Collections.Generic;
using UnityEngine;

namespace Levels
{
    public class ServerOnlyComponent : FGBehaviour
    {
        [SerializeField] private bool _shouldDestroyComponents = true; // else set to false to disable components instead of destroying them.
        private void Awake()
        {
            // Both flags must be true, so a non-networked session also strips the components.
            if(GameState.IsNetworkedGame && GameState.IsGameServer)
            {
                // Do nothing, the player-host should just use the preconfigured setup.
            }
            else
            {
                // Ensure each of the components are destroyed.
                LogDebug($"[ServerOnlyComponent] {gameObject.name} is killing/disabling {_components.Count + 1} components.");
                
                foreach(var monoBehaviour in _components)
                {
                    if (monoBehaviour != null)
                    {
                        if (_shouldDestroyComponents)
                        {
                            Destroy(monoBehaviour);                        
                        } else
                        {
                            monoBehaviour.enabled = false;                        
                        }
                    }
                }
                
                // This component follows the same destroy-or-disable choice as the listed ones.
                if (_shouldDestroyComponents)
                {
                    Destroy(this);
                } else
                {
                    this.enabled = false;                
                }
            }
        }

        /// <summary>
        /// Inspector list of behaviours that exist only for the server.
        /// </summary>
        [SerializeField] List<MonoBehaviour> _components = new List<MonoBehaviour>();
    }
}

/*
 * Shows the serialized bubble zone objects when the level's spawn type matches this manager, and
 * hides them otherwise.
 */
namespace LiveOps.GameModes
{
    using System.Collections.Generic;
    using FG.Common;
    using UnityEngine;

    public class GameModeLevelManagerBubble : GameModeLevelManager
    {
        [SerializeField] List<GameObject> _bubbleZones;

        protected override void OnGameModeEnabled()
        {
            // A null or empty list is skipped, so a manager with no zones assigned does nothing in
            // either hook.
            if (_bubbleZones.IsNullOrEmpty() == false)
            {
                for (int i = 0; i < _bubbleZones.Count; i++)
                {
                    _bubbleZones[i].SetActive(true);
                }
            }
        }

        protected override void OnGameModeDisabled()
        {
            if (_bubbleZones.IsNullOrEmpty() == false)
            {
                for (int i = 0; i < _bubbleZones.Count; i++)
                {
                    _bubbleZones[i].SetActive(false);
                }
            }
        }
    }
}

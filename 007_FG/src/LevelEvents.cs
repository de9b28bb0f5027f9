/*
 * Declares an unload event carrying whether the level was from the editor. It also defines a
 * component that switches listed objects on or off by player count, first in Awake using the
 * initial round count. The count is used raw or as a percentage of a configured maximum.
 */
using System.Collections.Generic;
using Levels;
using Rennelor;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;


public static class LevelLoadEvents
{
    public class GameLevelUnloadedEvent : Events.IEvent
    {
        public GameLevelUnloadedEvent(bool inWasLevelEditor = false)
        {
            WasLevelEditor = inWasLevelEditor;
        }

        public bool WasLevelEditor;
    }
}


public class LevelPlayerCountHandler : FG.Common.FGBehaviour
{
    [SerializeField] private List<ObjectToPlayerCountRelation> _objectToPlayerCountRelations = new List<ObjectToPlayerCountRelation>();
    /// <summary>
    /// When true, bounds are percentages of _maxPlayerCount rather than player counts.
    /// </summary>
    [SerializeField] private bool _changeToPercentageBased = false;

    [SerializeField] private int _maxPlayerCount = 0;

    #region Unity Functions

    private void Awake()
    {
        // Runs once; later calls with other counts set every listed object again.
        ManagePlayingParticipantCount((int)GameState.InitialRoundPlayerCount);
    }



    #endregion
    
    #region Methods

    public void ManagePlayingParticipantCount(int playingParticipantCount)
    {
        GDbg.DebugLog($"[{nameof(LevelPlayerCountHandler)}] - Manage player count: {playingParticipantCount}, relation is populated: {!_objectToPlayerCountRelations.IsNullOrEmpty()}");

        if (!_objectToPlayerCountRelations.IsNullOrEmpty())
        {
            GDbg.DebugLog($"[{nameof(LevelPlayerCountHandler)}] - Object relation count is: {_objectToPlayerCountRelations.Count}");
            foreach (var objectRelation in _objectToPlayerCountRelations)
            {
                GDbg.DebugLog($"[{nameof(LevelPlayerCountHandler)}] - Checking relation object: {objectRelation.GameObject.name},\nshould enable at: {objectRelation.EnableAt} and disable ({objectRelation.UseDisableAt}) at {objectRelation.DisableAt}");
                bool shouldBeActive = ShouldEnableObject(objectRelation, playingParticipantCount);

                // Every listed object is set either way, so objects outside their range are
                // switched off.
                objectRelation.GameObject.SetActive(shouldBeActive);
            }
        }
    }

    private bool ShouldEnableObject(ObjectToPlayerCountRelation objectRelation, int playerCount)
    {
        // Example: 12 players with a maximum of 60 gives 20.
        float value = _changeToPercentageBased ? ((float)playerCount / (float)_maxPlayerCount) * 100f : playerCount;

        // The object is off from DisableAt, e.g. enable 10 and disable 20 leaves it
        // on only from 10 up to but not including 20.
        if (objectRelation.UseDisableAt && objectRelation.EnableAt <= value && value < objectRelation.DisableAt)
        {
            return true;
        }

        // Without DisableAt there is no upper bound.
        if (!objectRelation.UseDisableAt && objectRelation.EnableAt <= value)
        {
            return true;
        }

        return false;
    }

    #endregion
}

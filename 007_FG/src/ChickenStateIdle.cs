/*
 * Chicken idle state that leaves for a path after a wait, or for avoidance when players are near.
 */
using FG.Common.FSM;
using System;
using UnityEngine;

[Serializable]
public class ChickenStateIdle : NPCStateIdle
{
    SphereCastAvoidanceSensor _playerAvoidanceSensor;

    [Space]
    public float timeToGoToPath = 1f;

    public void Setup(NPCAI NPCAI, DiscreteRaycastingAvoidanceSensor obstacleAvoidance, SphereCastAvoidanceSensor playerAvoidanceSensor)
    {
 
        // Base setup stores the AI and obstacle sensor; the player sensor is kept here for the
        // transition check.
        Setup(NPCAI, obstacleAvoidance);

        _playerAvoidanceSensor = playerAvoidanceSensor;
    }

    public override int TargetState()
    {
        // With timeToGoToPath = 1, once more than one second has passed in idle and at least one
        // AIPath exists, this wins even if players are detected, because it is checked first.
        if (TimeInState > timeToGoToPath && AIPath.availablePaths.Count > 0)
        {
            return State.GetID<ChickenStateFollowPath>();
        }

        if ( _playerAvoidanceSensor.detectedCount > 0)
        {
            return State.GetID<ChickenStateAvoid>();
        }
        
        return base.TargetState();
    }
}

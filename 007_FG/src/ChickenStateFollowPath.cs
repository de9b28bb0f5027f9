/*
 * Chicken path-following that returns to idle at the path's end and switches to avoiding when any
 * player is detected.
 */
using FG.Common.FSM;
using System;
using UnityEngine;
using UnityEngine.AI;

[Serializable]
public class ChickenStateFollowPath : NPCStateFollowPath
{
    public override int TargetState()
    {
        // Reaching the end wins over a detected player, so the chicken goes idle first.
        if (_reachedEndPath)
        {
            return State.GetID<ChickenStateIdle>();
        }
        
        if (_playerAvoidanceSensor.detectedCount > 0)
        {
            return State.GetID<ChickenStateAvoid>();
        }

        return base.TargetState();
    }
}

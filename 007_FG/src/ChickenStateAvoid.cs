using FG.Common.FSM;
using System;
using UnityEngine;

[Serializable]
public class ChickenStateAvoid : NPCStateAvoid
{
    /// <summary>
    /// Losing sight of all players while avoiding drops the chicken back to idle.
    /// </summary>
    public override int TargetState()
    {   
        if (_playerAvoidanceSensor.detectedCount == 0)
        {
            return State.GetID<ChickenStateIdle>();
        }

        return base.TargetState();
    }

}

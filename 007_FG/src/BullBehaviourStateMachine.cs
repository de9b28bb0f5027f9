/*
 * Builds the bull's three behaviour states (idle, chase, charge), hands each its sensors, and
 * registers them in order.
 */
using System;
using UnityEngine;

[Serializable]
public class BullBehaviourStateMachine : NPCBehaviourStateMachine
{
    public BullStateIdle idleState = new BullStateIdle();
    public BullStateChase chaseState = new BullStateChase();
    public BullStateCharge chargeState = new BullStateCharge();

    public void Init(BullAI bullAI)
    {
        idleState.Setup(bullAI, bullAI.obstacleAvoidanceSensor, bullAI.playerTargetSensor);
        AddState(idleState);

        // Chase also receives the charge state instance so it can refer to it.
        chaseState.Setup(bullAI, bullAI.obstacleAvoidanceSensor, bullAI.playerTargetSensor, chargeState);
        AddState(chaseState);

        chargeState.Setup(bullAI, bullAI.obstacleAvoidanceSensor);
        AddState(chargeState);

        // The parameterless Init runs only after all three states are added.
        Init();
    }
}

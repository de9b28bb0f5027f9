/*
 * Wires the chicken's idle, avoid and follow-path states to the chicken's obstacle and player
 * sensors and registers them.
 */
using System;
using UnityEngine;

[Serializable]
public class ChickenBehaviourStateMachine : NPCBehaviourStateMachine
{
    public void Init(ChickenAI chickenAI)
    {
        idleState.Setup(chickenAI, chickenAI.obstacleAvoidance, chickenAI.playerAvoidanceSensor);
        AddState(idleState); 

        avoidState.Setup(chickenAI, chickenAI.obstacleAvoidance, chickenAI.playerAvoidanceSensor);
        AddState(avoidState);

        followPathState.Setup(chickenAI, chickenAI.obstacleAvoidance, chickenAI.playerAvoidanceSensor);
        AddState(followPathState);
        // Called after all three AddState calls, so the machine starts with every state known.
        Init();
    }

    /// <summary>
    /// Field initialisers run at construction, so these states already exist when Init runs, even
    /// though they are declared below it.
    /// </summary>
    public ChickenStateIdle idleState = new ChickenStateIdle();
    public ChickenStateAvoid avoidState = new ChickenStateAvoid();
    public ChickenStateFollowPath followPathState = new ChickenStateFollowPath();
}

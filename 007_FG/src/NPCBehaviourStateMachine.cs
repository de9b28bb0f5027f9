/*
 * Shared state machine type whose states are all NPCStates.
 */
using FG.Common.FSM;
using System;

[Serializable]
public class NPCBehaviourStateMachine : StateMachine<NPCState>
{
}

/*
 * Base NPC state holding the owning NPCAI and its transform.
 */
using FG.Common.FSM;
using UnityEngine;

public abstract class NPCState : State
{
    protected NPCAI NPCAI;

    public Transform transform => NPCAI.transform;

    public void Setup(NPCAI NPCAI)
    {
        this.NPCAI = NPCAI;
    }
}

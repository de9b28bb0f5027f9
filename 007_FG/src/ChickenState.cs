/*
 * Base for chicken states that keeps the owning ChickenAI and exposes its transform.
 */
using FG.Common.FSM;
using UnityEngine;

public abstract class ChickenState : State
{
    protected ChickenAI chickenAI;

    public Transform transform => chickenAI.transform;

    public virtual void Setup(ChickenAI chickenAI)
    {
        this.chickenAI = chickenAI;
    }
}

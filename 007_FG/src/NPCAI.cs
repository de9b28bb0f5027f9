using System.Collections.Generic;
using UnityEngine;
using Levels;

/// <summary>
/// Base NPC brain. It runs only on the server and removes itself on clients.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class NPCAI : FG.Common.FGBehaviour
{
    NPCBehaviourStateMachine _stateMachine;

    public Vector3 targetDirection { get; private set; }

    protected List<Sensor> _sensors = new List<Sensor>();

    public bool IsServer => GameState.IsGameServer;

    public NPCBehaviourStateMachine FSM => _stateMachine;

    public NPCController NPC { get; private set; }

    void Start()
    {
       // Clients destroy the component so only the server drives NPC movement.
       if (!IsServer )
        {
            Destroy(this);
            return;
        }

        NPC = GetComponent<NPCController>();

        // Init after networked objects spawn to prevent clients from setting bot position when
        // spawning on the network.
        InitAI();
    }

    protected virtual void FixedUpdate()
    {
        if (!IsServer)
            return;

        // Sensors and states update only while the NPC can move. The last target direction is
        // still sent every step.
        if (NPC.CanMove)
        {
            foreach (var sensor in _sensors)
            {
                sensor.UpdateSensor();
            }

            _stateMachine.UpdateState();
        }

        NPC.TryMove(new NPCController.NPCInput(targetDirection));
    }

    public void SetRotationToTargetDirection(Vector3 direction)
    {
        NPC.SetRotationToTargetDirection(direction);
        
        SetTargetDirection(direction);
    }

    /// <summary>
    /// Direction is flattened to the horizontal plane before normalising. A purely vertical input
    /// becomes zero.
    /// </summary>
    public void SetTargetDirection(Vector3 direction)
    {
        direction.y = 0;

        targetDirection = direction.normalized;
    }

    protected virtual void InitAI()
    {
    }
    /// <summary>
    /// Call in subclasses to finish off AI init once sensors and state machine have been configured
    /// </summary>
    protected void InitAI(NPCBehaviourStateMachine stateMachine)
    {
        foreach (var sensor in _sensors)
        {
            sensor.Init(transform);
        }
        
        _stateMachine = stateMachine;
        _stateMachine.Begin();
    }
}

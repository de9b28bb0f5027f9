/*
 * Drives a bull NPC. Setup registers a target sensor and an obstacle sensor and builds the bull
 * state machine before handing off to the shared NPC setup. Each physics step adds extra downward
 * pull.
 */
using FG.Common;
using UnityEngine;

public class BullAI : NPCAI
{
    [Header("AI - Configuration")]
    public BullBehaviourStateMachine stateMachine;
    public Rigidbody rigidbody;
    [Header("AI - Sensors")]
    public BullDetectTargetSensor playerTargetSensor;
    public DiscreteRaycastingAvoidanceSensor obstacleAvoidanceSensor;
    
    public float triggerIncreasedValuesRoundTimeBoundary = 30f;

    [SerializeField] float extraGravityForce = 5f;

    protected override void InitAI()
    {
        // Sensors must be in _sensors before the base InitAI(stateMachine) call, because that call
        // initialises each listed sensor with this transform.
        _sensors.Add(playerTargetSensor);
        _sensors.Add(obstacleAvoidanceSensor);
        // Registers the states, which need the sensors above, before the base call begins the
        // machine.
        stateMachine.Init(this);

        InitAI(stateMachine);
    }

    protected override  void FixedUpdate()
    {
        base.FixedUpdate();
        // ForceMode.Acceleration ignores mass, so the default 5 adds 5 m/s² of downward
        // acceleration on top of normal gravity, after the base step has set movement.
        rigidbody.AddForceMT(Vector3.down * extraGravityForce, ForceMode.Acceleration);
    }
}

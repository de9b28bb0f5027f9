/*
 * Drives a carryable chicken NPC. It avoids players and obstacles through two sensors and is
 * stunned when a carrier lets go. Setup fetches the CarryObject, subscribes to its release event,
 * registers the sensors, then builds and starts the state machine.
 */
using DG.Tweening;
using FG.Common;
using Unity.Mathematics;
using UnityEngine;

[RequireComponent(typeof(Rigidbody), typeof(CarryObject))]
public class ChickenAI : NPCAI
{
    [Header("AI - Configuration")]
    [SerializeField] ChickenBehaviourStateMachine stateMachine;

    public CarryObject carryObject { get; private set; }

    [Header("AI - Sensors")]
    public SphereCastAvoidanceSensor playerAvoidanceSensor;
    public DiscreteRaycastingAvoidanceSensor obstacleAvoidance;

    protected override void InitAI()
    {
        carryObject = GetComponent<CarryObject>();
        // Subscribes on setup, so every carry release from then on triggers the handler below.
        carryObject.OnStopBeingCarried += OnStopBeingCarried;

        _sensors.Add(playerAvoidanceSensor);
        _sensors.Add(obstacleAvoidance);

        stateMachine.Init(this);
        InitAI(stateMachine);
    }

    void OnStopBeingCarried(FallGuysCharacterController carrier)
    {
        // The carrier argument is ignored, so the chicken is stunned however it was dropped.
        NPC.Stun();
    }
}

/*
 * Chases the sensor's target and decides when to start a charge. Each TargetState call counts down
 * a roll delay. Once it expires, and the target is close enough, within the trigger angle and the
 * path ahead is clear, a random roll may configure BullStateCharge and switch to it. A separate
 * random delay periodically clears the target so detection runs again, and losing the target
 * returns to idle. Movement speed is refreshed each update from the remaining round time.
 */
using System;
using FG.Common.FSM;
using MIVAREX.Utility;
using UnityEngine;

[Serializable]
public class BullStateChase : NPCStateChase
{
    [SerializeField] private Collider bodyCollider;
    [SerializeField] private float triggerChargeAngle = 45f;
    [SerializeField] private float triggerChargeDistance;
    [SerializeField] private float minTriggerChargeDistance;
    [SerializeField] private float triggerChargeRollDelay = 1.5f;
    /// <summary>
    /// Chance out of 100 that a roll which passes the checks starts a charge.
    /// </summary>
    [Range(1, 100)]
    [SerializeField] private float triggerChargeRollPercentage = 50f;
    [SerializeField] private Util.FloatRange retargetDelay = new Util.FloatRange(5, 5);
    [SerializeField] private float increasedSpeedOverride;

    private float _currentChargeRollDelay;
    private float _currentRetargetDelay;
    private float _colliderWidth;
    private BullStateCharge _bullStateCharge;
    private BullDetectTargetSensor _bullTargetSensor;
    private BullAI _bullAI;

    public void Setup(BullAI bullAI, DiscreteRaycastingAvoidanceSensor obstacleAvoidanceSensor, BullDetectTargetSensor playerTargetSensor, BullStateCharge bullStateCharge)
    {
        // The base receives the same sensor, so _playerTargetSensor and _bullTargetSensor refer to
        // one object.
        Setup(bullAI, obstacleAvoidanceSensor, playerTargetSensor);
        _bullAI = bullAI;
        _bullStateCharge = bullStateCharge;
        _bullTargetSensor = playerTargetSensor;
        // Full world-space width of the body bounds, used as the sphere-cast radius in the
        // clearance check.
        _colliderWidth = bodyCollider.bounds.size.x;
    }
    
    public override int TargetState()
    {
        if (_playerTargetSensor.HasTarget)
        {
            _currentChargeRollDelay -= Time.deltaTime;
            // The delay is reset only after a roll; while the target fails the checks it stays at
            // or below zero and is retested on every call.
            if (_currentChargeRollDelay <= 0)
            {
                if (CheckTargetValid() && CheckChargeClearance(out float dist))
                {
                    float roll = UnityEngine.Random.Range(0f, 100f);
                    _currentChargeRollDelay = triggerChargeRollDelay;
                    // The roll is a float from 0 to 100, so a percentage of 50 starts a charge
                    // roughly half the time.
                    if (triggerChargeRollPercentage >= roll)
                    {
                        // MaxValue means the forward sphere cast found no steep surface, so the
                        // charge keeps its own chargeDistance.
                        if (dist != float.MaxValue)
                        {
                            _bullStateCharge.chargeDistanceOverride = dist;
                        }
                        _bullStateCharge.endSpeed = _bullAI.GameState.GameplayTimeRemaining <= _bullAI.triggerIncreasedValuesRoundTimeBoundary ? increasedSpeedOverride : SpeedOverride;
                        return State.GetID<BullStateCharge>();
                    }
                }
            }

            CheckForRetarget();
        } 
        else
        {
            return State.GetID<BullStateIdle>();
        }

        return base.TargetState();
    }

    private bool CheckTargetValid()
    {
        return _bullTargetSensor.CheckTargetWithinDistance(triggerChargeDistance) &&
               _bullTargetSensor.CheckTargetWithinAngle(_playerTargetSensor.TargetObject, triggerChargeAngle);
    }
    
    private bool CheckChargeClearance(out float dist)
    {
        dist = float.MaxValue;
        _obstacleAvoidanceSensor.CheckForObstacle(_bullStateCharge.chargeDistance, _colliderWidth, out dist);
        // Needs the nearest steep hit to be farther than minTriggerChargeDistance, or no such hit
        // at all, and no hits from the avoidance sensor's last raycast sweep.
        return dist > minTriggerChargeDistance && _obstacleAvoidanceSensor.hitPoints.Count == 0;
    }
    
    private void CheckForRetarget()
    {
        _currentRetargetDelay -= Time.deltaTime;
        if (_currentRetargetDelay <= 0)
        {
            _currentRetargetDelay = UnityEngine.Random.Range(retargetDelay.Min, retargetDelay.Max);
            // Dropping the target makes the sensor run a fresh detection on its next update, which
            // may pick the same target or another.
            _bullTargetSensor.ClearTarget();
        }
    }
    
    protected override void OnBegin()
    {
        _noiseSeed = UnityEngine.Random.value;
        NPCAI.NPC.SpeedOverride = SpeedOverride;
        _currentChargeRollDelay = triggerChargeRollDelay;
        _currentRetargetDelay = UnityEngine.Random.Range(retargetDelay.Min, retargetDelay.Max);
    }
    
    protected override void OnUpdateState()
    {
        base.OnUpdateState();
        _bullAI.NPC.SpeedOverride = _bullAI.GameState.GameplayTimeRemaining <= _bullAI.triggerIncreasedValuesRoundTimeBoundary ? increasedSpeedOverride : SpeedOverride;
    }
}

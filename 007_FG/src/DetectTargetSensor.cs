/*
 * Keeps a single target for an AI. While none is held, each update overlaps a sphere, keeps
 * objects that pass the distance, angle and line-of-sight tests, shuffles them and takes the
 * first. A held target is kept under looser lose limits, with a timer that drops it after it
 * lingers outside the detection zone. The steering direction it reports is a flat unit vector
 * toward the target.
 */
using System;
using System.Collections.Generic;
using MIVAREX.Utility;
using UnityEngine;

[Serializable]
public class DetectTargetSensor : Sensor
{
    /// <summary>
    /// Size of the overlap buffer; colliders beyond 32 in one query are not returned.
    /// </summary>
    public const int MAX_COLLISION_RESULTS = 32;
    
    [Header("Configuration")]
    public bool checkLineOfSight = true;
    public float detectionRadius = 5f;
    public float detectionAngle = 60f;
    /// <summary>
    /// The lose radius and angle are the outer limits for keeping a held target. Between these and
    /// the detection limits, the target survives only for giveUpReDetectionTime.
    /// </summary>
    public float loseDetectionRadius = 8f;
    public float loseDetectionAngle = 90f;
    public float giveUpReDetectionTime = 1f;
    public float alwaysDetectedRadius = 2f;

    [SerializeField] [Space] 
    protected LayerMask detectionLayerMask;
    [SerializeField] 
    protected LayerMask obstacleLayerMask;
    
    [SerializeField] [Header("Internal")]
    protected List<GameObject> detectedObjects = new List<GameObject>();
    [SerializeField] 
    protected List<GameObject> validTargets = new List<GameObject>();
    
    protected Collider[] _colliderCache = new Collider[MAX_COLLISION_RESULTS];
    protected int _sphereCastResultCount;
    /// <summary>
    /// Seconds a held target has spent outside the detection zone; reset whenever a new target is
    /// picked.
    /// </summary>
    protected float _targetOutOfRangeTimer = .0f;

    public GameObject TargetObject { get; protected set; }
    public bool HasTarget => TargetObject != null;
    
    public override void UpdateSensor()
    {
        // Detection only runs while no target is held; a held target is checked against the looser
        // keep rules instead.
        if (TargetObject == null)
        {
            PerformDetection();
        }
        else
        {
            if (!CheckTargetStillValid())
            {
                TargetObject = null;
            }
        }
        
        // Sets targetDirection from CalculateTargetDirection after the target has been updated.
        base.UpdateSensor();
    }

    public void ClearTarget()
    {
        TargetObject = null;
    }
    
    public override void DrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, detectionRadius);
        
        foreach (var go in detectedObjects)
        {
            Gizmos.color = validTargets.Contains(go) ? Color.red : Color.green;
            Gizmos.DrawLine(transform.position, go.transform.position);
        }
    }

    protected bool CheckTargetStillValid()
    {
        Vector3 dirToTarget = TargetObject.transform.position - transform.position;
        float dist = dirToTarget.magnitude;

        // in range, then we can skip additional checks and keep a target
        if (dist <= alwaysDetectedRadius)
        {
            _targetOutOfRangeTimer = .0f;
            return true;
        }

        // out of range, give up immediately
        if (dist >= loseDetectionRadius)
        {
            return false;
        }

        // With the defaults (detect 5 m and 60°, lose 8 m and 90°, give up after 1 s), a target 6
        // m away at 30° passes these checks and starts the timer below. It is dropped after about
        // a second unless it returns inside 5 m and 60°.
        float angleToTarget = Vector3.Angle(transform.forward, dirToTarget);
        if (angleToTarget >= loseDetectionAngle)
        {
            return false;
        }

        if (checkLineOfSight && !HasLineOfSightWith(TargetObject))
        {
            return false;
        }

        // outside of detection zone, start timer
        if (dist > detectionRadius || angleToTarget > detectionAngle)
        {
            _targetOutOfRangeTimer += Time.deltaTime;

            // give up
            if (_targetOutOfRangeTimer >= giveUpReDetectionTime)
            {
                return false;
            }
        }

        // inside detection zone, no need for a timer
        else
        {
            _targetOutOfRangeTimer = .0f;
        }

        return true;
    }
    
    protected bool IsValidTarget(GameObject go)
    {
        Vector3 dirToTarget = go.transform.position - transform.position;

        // too close (within always detected radius)
        float dist = dirToTarget.magnitude;
        // Inside alwaysDetectedRadius the angle and line-of-sight checks are skipped.
        if (dist <= alwaysDetectedRadius)
        {
            return true;
        }

        // too far
        if (dist > detectionRadius)
        {
            return false;
        }

        // outside of detection angle
        float angleToTarget = Vector3.Angle(transform.forward, dirToTarget);
        if (angleToTarget >= detectionAngle)
        {
            return false;
        }

        // something is between me and my target (obstacle)
        if (checkLineOfSight)
        {
            return HasLineOfSightWith(go);
        }

        // all good, this is a valid target to detect
        return true;
    }
    
    protected virtual void PerformDetection()
    {
        detectedObjects.Clear();
        validTargets.Clear();
        
        _sphereCastResultCount = Physics.OverlapSphereNonAlloc(transform.position, detectionRadius, _colliderCache, detectionLayerMask);

        for (int i = 0; i < _sphereCastResultCount; i++)
        {
            GameObject go = _colliderCache[i].gameObject;
            // add detected object - useful for showing detection lines in gizmos
            detectedObjects.Add(go);
            
            if (IsValidTarget(go))
            {
                validTargets.Add(go);
            }
        }

        if (validTargets.Count == 0)
        {
            return;
        }
        
        validTargets.Shuffle();
        
        // just take the first one for now.
        _targetOutOfRangeTimer = .0f;
        TargetObject = validTargets[0];
    }

    protected bool HasLineOfSightWith(GameObject target)
    {
        Vector3 dirToTarget = target.transform.position - transform.position;

        // Casting against both obstacle and detection layers makes the first hit either the target
        // or whatever blocks it. The ray stops at loseDetectionRadius, so farther targets return
        // false.
        if (Physics.Raycast(transform.position, dirToTarget, out var hit, loseDetectionRadius, obstacleLayerMask | detectionLayerMask, QueryTriggerInteraction.Ignore))
        {
            return hit.collider.gameObject == target;
        }

        return false;
    }
        
    public override Vector3 CalculateTargetDirection()
    {
        Vector3 dir = Vector3.zero;
        if (TargetObject != null)
        {
            Vector3 toTarget = TargetObject.transform.position - transform.position;
            // Height is removed before normalising, so the result is a horizontal unit vector, or
            // zero when no target is held.
            toTarget.y = 0f;
            toTarget.Normalize();
            dir = toTarget;
        }

        return dir;
    }
}

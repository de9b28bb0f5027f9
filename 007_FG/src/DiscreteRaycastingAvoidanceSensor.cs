/*
 * Produces a steering direction away from nearby steep obstacles. At a set rate, a fan of raycasts
 * across the avoidance cone adds each hit's surface normal into targetDirectionRaw, weighted by
 * nearness and by per-layer multipliers; targetDirection then eases toward it on every update.
 * Sweeps run twice as often while the previous one found hits. CheckForObstacle offers a separate
 * forward sphere cast, which the chase state uses together with hitPoints to judge whether a
 * charge path is clear.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DiscreteRaycastingAvoidanceSensor : Sensor
{
    [SerializeField] [Header("Configuration")] [Range(0, 180)]
    private float avoidanceAngle = 45f;
    [SerializeField] 
    private float heightOffset = .5f;
    [SerializeField] 
    private float avoidanceDistance = 3f;
    [SerializeField] 
    private float avoidanceSmooth = 10f;
    [Range(0f, 60f)]
    [SerializeField] 
    private float slopeAngleLimit = 45f;
    [SerializeField] 
    private bool resetTargetDirectionToForward = true;
    
    [SerializeField] [Header("Performance")]
    private int raycastCount = 16;
    [SerializeField] 
    private float updateRate = 25f;

    [Space]
    [SerializeField]
    private LayerMask obstacleLayerMask;
    
    [Header("Internal")]
    public List<Vector3> hitPoints = new List<Vector3>();
    
    [SerializeField]
    private LayerAvoidanceMultiplier[] layerAvoidanceMultipliers;
    public Vector3 targetDirectionRaw { get; private set; }
    
    [Serializable]
    public struct LayerAvoidanceMultiplier
    {
        public LayerMask LayerMask;
        public float Multiplier;
    }

    private float lastCheck;

    /// <summary>
    /// At the default 25 per second a sweep runs every 0.04 s, shortening to 0.02 s while the last
    /// sweep found hits.
    /// </summary>
    private float timeBetweenChecks => 1 / (updateRate * rateMultiplier);
    private float rateMultiplier => hitPoints.Count > 0 ? 2 : 1;

    
    public void Init(Transform transform, LayerMask obstacleLayer)
    {
        this.transform = transform;
        this.obstacleLayerMask = obstacleLayer;
        // A random start within one interval spreads apart the first sweeps of several sensors.
        lastCheck = UnityEngine.Random.Range(0, timeBetweenChecks);
    }

    public override void UpdateSensor()
    {
        if (Time.time > lastCheck + timeBetweenChecks)
        {
            CheckAvoidance();
        }
        
        // targetDirection eases toward the raw result each update; with avoidanceSmooth 10 at 60
        // frames per second it moves about a sixth of the way.
        targetDirection = Vector3.Lerp(targetDirection, targetDirectionRaw, avoidanceSmooth * Time.deltaTime);
    }

    public override void DrawGizmos()
    {
        if(transform == null) return;
        
        DrawAvoidanceCone();

        Gizmos.color = Color.blue;
        Gizmos.DrawRay(transform.position, targetDirectionRaw);
        
        Gizmos.color = Color.cyan;
        Gizmos.DrawRay(transform.position, targetDirection);
        
        Gizmos.color = Color.magenta;

        foreach (var hit in hitPoints)
        {
            Gizmos.DrawLine(transform.position, hit);
            Gizmos.DrawSphere(hit, .1f);
        }
    }
    
    private void DrawAvoidanceCone()
    {
        Vector3 pos = transform.position;
        Vector3 avoidanceDir = CalculateForwardDirectionRotated(avoidanceAngle);
        Vector3 negativeAvoidanceDir = CalculateForwardDirectionRotated(-avoidanceAngle);

        Gizmos.color = Color.white;
        Gizmos.DrawRay(pos, avoidanceDir * avoidanceDistance);
        Gizmos.DrawRay(pos, negativeAvoidanceDir * avoidanceDistance);
        int detail = 8; // for cone precision
        for (int i = 0; i < detail; i++)
        {
            Vector3 dir0 = CalculateForwardDirectionRotated(Mathf.Lerp(-avoidanceAngle, avoidanceAngle, i / (float)detail)) * avoidanceDistance;
            Vector3 dir1 = CalculateForwardDirectionRotated(Mathf.Lerp(-avoidanceAngle, avoidanceAngle, (i + 1) / (float)detail)) * avoidanceDistance;
            Gizmos.DrawLine(pos + dir0, pos + dir1);
        }
    }

    public void Validate()
    {
        // Keeps the interval finite, since an update rate of zero would divide by zero.
        updateRate = Mathf.Max(0.01f, updateRate);
    }

    private void CheckAvoidance()
    {
        hitPoints.Clear();
        lastCheck = Time.time;
        targetDirectionRaw = Vector3.zero;
        for (int i = 0; i < raycastCount; i++)
        {
             targetDirectionRaw += GetAvoidanceStep(i);
        }

        // Sums longer than one are normalised, while shorter ones keep their length, so weak or
        // distant hits give a weaker push.
        if (targetDirectionRaw.sqrMagnitude > 1f)
        {
            targetDirectionRaw = targetDirectionRaw.normalized;
        }

        // we need to smooth back to standard move if we've fully resolved hits
        if (resetTargetDirectionToForward)
        {
            // Lerp clamps its factor to 0..1, so a unit-length targetDirection snaps to forward,
            // while one of length 0.5 moves a quarter of the way.
            targetDirection = Vector3.Lerp(targetDirection, transform.forward, targetDirection.sqrMagnitude);
        }
    }
    
    private Vector3 GetAvoidanceStep(int raycastIndex)
    {
        // random tilt within the cone slice we've been assigned
        float skewTilt = Mathf.Lerp(-avoidanceAngle / raycastCount, avoidanceAngle / raycastCount, UnityEngine.Random.value);
        // offset this angle based on the cast index to assign a "section" of the cone that we've got
        float skew = Mathf.Lerp(-avoidanceAngle, avoidanceAngle, raycastIndex / (float)raycastCount) + skewTilt;
        
        // With avoidanceAngle 45 and 16 rays, ray 0 aims within about 2.8 degrees of -45 and ray
        // 15 within about 2.8 degrees of 39.4, re-randomised on every sweep.
        Vector3 dir = CalculateForwardDirectionRotated(skew);
        Vector3 rayStart = transform.position + Vector3.up * heightOffset;
        if (Physics.Raycast(rayStart, dir, out RaycastHit hit, avoidanceDistance, obstacleLayerMask, QueryTriggerInteraction.Ignore))
        {
            // Surfaces whose normal lies within slopeAngleLimit of up count as walkable and are
            // ignored.
            if (Vector3.Angle(hit.normal, Vector3.up) > slopeAngleLimit)
            {
                hitPoints.Add(hit.point);
                float dist = Vector3.Distance(rayStart, hit.point);
                // Nearer hits weigh more: a hit 1.5 m away with avoidanceDistance 3 gives 0.5, and
                // one at the ray origin gives 1.
                float distRatio = 1 - dist / avoidanceDistance;
                Vector3 avoidanceDir = hit.normal;

                // apply multipliers for layers
                float weight = 1;
                // The first entry whose mask contains the hit object's layer sets the weight; with
                // no match it stays 1.
                foreach (var multiplier in layerAvoidanceMultipliers)
                {
                    if ((multiplier.LayerMask.value & 1 << hit.transform.gameObject.layer) > 0)
                    {
                        weight = multiplier.Multiplier;
                        break;
                    }
                }
                
                return distRatio * weight * avoidanceDir;
            }
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Unlike the sweep, this casts a single sphere straight ahead using the caller's range and
    /// radius; distance stays MaxValue unless a steep surface is hit.
    /// </summary>
    public bool CheckForObstacle(float avoidanceDistance, float radius, out float distance)
    {
        distance = float.MaxValue;
        
        Vector3 origin = transform.position + Vector3.up * heightOffset;
        Vector3 dir = transform.forward;
        Ray ray = new Ray(origin, dir);
        if (Physics.SphereCast(ray, radius, out RaycastHit hit, avoidanceDistance, obstacleLayerMask, QueryTriggerInteraction.Ignore))
        {
            if (Vector3.Angle(hit.normal, Vector3.up) > slopeAngleLimit)
            {
                distance = Vector3.Distance(hit.point, origin);
                return true;
            }
        }

        return false;
    }
    
    private Vector3 CalculateForwardDirectionRotated(float angle)
    {
        return (Quaternion.AngleAxis(angle, Vector3.up) * transform.forward).normalized;
    }
}

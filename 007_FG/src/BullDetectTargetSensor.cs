/*
 * Finds a target for the bull the same way as its base detector, then orders the valid targets
 * before taking the first. Candidates come from a sphere overlap, are filtered by IsValidTarget,
 * shuffled, and sorted. When the bull stands inside the home sphere, targets inside that sphere
 * come first; otherwise targets within the charge angle come first. The charge angle set in Init
 * is shared by the sort and by the public angle check, which the chase state also calls with its
 * own trigger angle.
 */
using System;
using MIVAREX.Utility;
using UnityEngine;

[Serializable]
public class BullDetectTargetSensor : DetectTargetSensor
{
    /// <summary>
    /// Its position and radius define the home sphere; when it is null, sorting always uses the
    /// charge-angle order.
    /// </summary>
    public SphereCollider homeCollider;

    private float _chargeAngle;

    /// <summary>
    /// Stores the charge angle, then lets the base store the transform; both must be set before the
    /// sensor is updated.
    /// </summary>
    public void Init(Transform transform, float chargeAngle)
    {
        _chargeAngle = chargeAngle;
        base.Init(transform);
    }
    
    protected override void PerformDetection()
    {
        detectedObjects.Clear();
        validTargets.Clear();

        // Fills at most MAX_COLLISION_RESULTS colliders into the shared cache; the returned count
        // bounds the loop in CalcTargets.
        _sphereCastResultCount = Physics.OverlapSphereNonAlloc(transform.position, detectionRadius, _colliderCache, detectionLayerMask);

        CalcTargets();

        if (validTargets.Count == 0)
        {
            return;
        }
        // Shuffling first means targets that the comparison ranks equal are not taken in overlap
        // order.
        validTargets.Shuffle();
        SortTargets();
        
        // just take the first one for now.
        _targetOutOfRangeTimer = .0f;
        TargetObject = validTargets[0];
    }

    private void CalcTargets()
    {
        for (int i = 0; i < _sphereCastResultCount; i++)
        {
            GameObject go = _colliderCache[i].gameObject;
            detectedObjects.Add(go);
            if (IsValidTarget(go))
            {
                validTargets.Add(go);
            }
        }
    }

    private void SortTargets()
    {
        // The home check uses the bull's own position and is re-evaluated for every pair. With a
        // home radius of 10, a bull 6 from the centre gets the home-zone ordering and a bull 12
        // away gets the default one.
        validTargets.Sort((a, b) =>
        {
            if (homeCollider != null)
            {
                float distance = Vector3.Distance(transform.position, homeCollider.transform.position);
                bool withinRange = distance < homeCollider.radius;
                if (withinRange)
                {
                    return InHomeZoneTargetComparison(a, b);
                }
            }

            return DefaultTargetComparison(a, b);
        });
    }

    private int InHomeZoneTargetComparison(GameObject a, GameObject b)
    {
        float distanceA = Vector3.Distance(a.transform.position, homeCollider.transform.position);
        bool aInHomeZone = distanceA < homeCollider.radius;
        bool aInChargeAngle = CheckTargetWithinAngle(a, _chargeAngle);
                    
        float distanceB = Vector3.Distance(b.transform.position, homeCollider.transform.position);
        bool bInHomeZone = distanceB < homeCollider.radius;
        bool bInChargeAngle = CheckTargetWithinAngle(b, _chargeAngle);

        // An in-zone target also wins when both are in the zone and only it is within the charge
        // angle; otherwise the two compare equal.
        if ((aInHomeZone && !bInHomeZone) || (aInHomeZone && aInChargeAngle && !bInChargeAngle))
        {
            return -1;
        }
        if ((bInHomeZone && !aInHomeZone) || (bInHomeZone && bInChargeAngle && !aInChargeAngle))
        {
            return 1;
        }

        return 0;
    }

    private int DefaultTargetComparison(GameObject a, GameObject b)
    {
        bool aInChargeAngle = CheckTargetWithinAngle(a, _chargeAngle);
        bool bInChargeAngle = CheckTargetWithinAngle(b, _chargeAngle);
        // A target within the charge angle always sorts ahead; if both are, they compare equal.
        if (aInChargeAngle && !bInChargeAngle)
        {
            return -1;
        }
        if (bInChargeAngle && !aInChargeAngle)
        {
            return 1;
        }
        return 0;
    }

    public bool CheckTargetWithinDistance(float distance)
    {
        if (TargetObject != null)
        {
            return Vector3.Distance(TargetObject.transform.position, transform.position) < distance;
        }

        return false;
    }

    public bool CheckTargetWithinAngle(GameObject ob, float angle)
    {
        if (ob != null)
        {
            Vector3 direction = ob.transform.position - transform.position;
            // Measures the angle between the bull's forward and the full vector to the object,
            // height included, so it spans 0 to 180 degrees; an object exactly at the limit fails,
            // and null fails.
            return Vector3.Angle(transform.forward, direction) < angle;
        }

        return false;
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sensor that collects colliders within the outer detection radius and produces a horizontal push
/// away from the ones it decides to avoid.
/// </summary>
[System.Serializable]
public class SphereCastAvoidanceSensor : Sensor
{
    [Header("Configuration")]
    public bool checkLineOfSight = true;

    /// <summary>
    /// x is the inner radius where avoidance is full strength, y the outer radius where it fades to
    /// zero and detection stops. Keep x below y.
    /// </summary>
    public Vector2 detectionRadius = new Vector2(2, 10);

    public int detectedCount => objectsToAvoid.Count;

    // cache space to avoid memory allocation for sphere cast arrays
    public const int MAX_COLLISION_RESULTS = 32;

    [Space]
    [SerializeField] private LayerMask detectionLayerMask;
    [SerializeField] private LayerMask obstacleLayerMask;

    [Header("Internal")]
    // list of gameObjects detected
    [SerializeField]
    private List<GameObject> detectedObjects = new List<GameObject>();

    // list of objects to avoid
    [SerializeField]
    private List<GameObject> objectsToAvoid = new List<GameObject>();

    // store in memory the number of collisions recorded in a sphere cast
    // between the valid ranges
    private int _sphereCastResultCount;

    // dynamic array to avoid memory allocation in no alloc physic operations
    // huge implications on GC performance
    private Collider[] _colliderCache = new Collider[MAX_COLLISION_RESULTS];

    #region Public accessors

    public void Init(Transform transform, LayerMask detectionLayer, LayerMask obstacleLayer)
    {
        // Replaces the transform the base Sensor works from, so every position, sphere and ray is
        // measured from this one.
        this.transform = transform;
        detectionLayerMask = detectionLayer;
        obstacleLayerMask = obstacleLayer;
    }

    public override void UpdateSensor()
    {
        // perform detection using sphereCast
        PerformDetection();

        // eventually calculate the adapted target sensor distance
        // based on distance factor
        targetDirection = CalculateTargetDirection();
    }

    public override void DrawGizmos()
    {
        // we draw the detection sphere
        Gizmos.DrawWireSphere(transform.position, detectionRadius.x);
        // Outer sphere marks the detection range, inner sphere the full-strength avoidance range.
        Gizmos.DrawWireSphere(transform.position, detectionRadius.y);

        // for each detected object, draw line towards it
        foreach (var detectedObject in detectedObjects)
        {
            // red if we want to avoid it, green otherwise
            Gizmos.color = this.objectsToAvoid.Contains(detectedObject) ? Color.red : Color.green;

            Gizmos.DrawLine(transform.position, detectedObject.transform.position);
        }
    }

    #endregion

    #region Private methods

    private bool IsAnAvoidableObject(GameObject go)
    {
        if (checkLineOfSight)
        {
            // check if the object is in the line of sight
            return HasLineOfSightWith(go, Vector3.zero);
        }

        // With the line-of-sight check off, every detected object gets avoided.
        return true;
    }

    private void PerformDetection()
    {
        // clear the list of detected and ignored objects before starting
        detectedObjects.Clear();
        // Both lists are rebuilt on every update, so they only hold results from the latest
        // detection.
        objectsToAvoid.Clear();

        // perform an overlap sphere and store the number of objects detected - count
        _sphereCastResultCount = Physics.OverlapSphereNonAlloc(
            transform.position,
            detectionRadius.y,
            _colliderCache,
            detectionLayerMask
        );

        // iterate over all the detected objects
        for (int i = 0; i < _sphereCastResultCount; i++)
        {
            // OverlapSphereNonAlloc returns at most MAX_COLLISION_RESULTS hits, so any colliders
            // past 32 are dropped. Only the first count entries of the cache are valid for this
            // call.
            GameObject go = _colliderCache[i].gameObject;

            // add it to the list of detected objects
            detectedObjects.Add(go);

            // check if it's in the line of sight
            if (IsAnAvoidableObject(go))
            {
                // add it to the list of objects to avoid
                objectsToAvoid.Add(go);
            }
        }
    }

    /// <summary>
    /// check if an object is in the line of sight
    /// </summary>
    /// <param name="target"></param>
    /// <param name="offset"></param>
    /// <returns></returns>
    private bool HasLineOfSightWith(GameObject target, Vector3 offset)
    {
        // calculate direction
        Vector3 dir = (target.transform.position + offset) - transform.position;

        // The ray only hits obstacleLayerMask and reaches as far as the outer radius. A target
        // counts as visible only when it is the first thing hit, so it must also sit on an
        // obstacle layer.
        if (Physics.Raycast(transform.position, dir, out RaycastHit hit, detectionRadius.y, obstacleLayerMask, QueryTriggerInteraction.Ignore))
        {
            // check it's exactly the target we were looking for
            return hit.collider.gameObject == target;
        }

        // we didn't hit anything, this is weird
        return false;
    }

    /// <summary>
    /// Each avoided object adds a flat unit vector pointing away from it, weighted 1 at or inside
    /// radius x and 0 at or beyond radius y. With radii (2, 10), an object 6 units away gives a
    /// weight of 0.5.
    /// </summary>
    public override Vector3 CalculateTargetDirection()
    {
        // this method 1st calculates the distance, then adapts the factor
        Vector3 dir = Vector3.zero;

        foreach (var go in objectsToAvoid)
        {
            // calculate distance
            float distance = Vector3.Distance(go.transform.position, transform.position);

            // evaluate
            float factor = 1 - Mathf.InverseLerp(detectionRadius.x, detectionRadius.y, distance);

            // assign direction
            Vector3 dirToObj = (transform.position - go.transform.position);
            // Height is zeroed before normalizing so the push stays horizontal. An object directly
            // above or below gives a zero vector and adds nothing.
            dirToObj.y = 0; // do not account for height
            dirToObj.Normalize();
            dir += (factor * dirToObj);
        }

        // The sum is capped at length 1, and a total shorter than 1 is kept as it is. With no
        // objects the result is zero.
        if (dir.sqrMagnitude > 1)
            dir.Normalize();

        return dir;
    }

    #endregion
}

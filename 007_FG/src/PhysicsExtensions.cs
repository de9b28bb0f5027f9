/*
 * Tests whether a collider would overlap anything on given layers if its root were placed at a
 * chosen position and rotation. It also wraps Unity ray and sphere casts with debug drawing.
 * FindCollidersCollisionsByMask picks a GetColliderData overload by collider type. Each overload
 * uses a ToLocal helper to scale the shape by the absolute lossy scale, then moves it from its
 * place under root into the requested pose before an overlap query fills the caller's buffer.
 * Shapes are shrunk by AllowedCollisionOverlap so surfaces that only touch are not reported, and
 * each query or cast draws its shape through PhysicsVisualization.
 */
using Cinemachine.Utility;
using UnityEngine;
using static FG.Common.PhysicsVisualization;

public static class PhysicsExtensions
{
    /// <summary>
    /// Margin in world units taken off box half extents, sphere radii and capsule radii, so a shape
    /// resting exactly against another does not count as overlapping.
    /// </summary>
    const float AllowedCollisionOverlap = 0.001f;
    /// <summary>
    /// Seconds the collision shapes stay drawn after each overlap test.
    /// </summary>
    const float PhysicsVisualizationCollisionTime = 0.05f;
    
    /// <summary>
    /// Returns how many colliders on layerMask the shape would touch if root stood at position with
    /// rotation, writing them into collidingObjectsBuffer; the NonAlloc queries stop at the
    /// buffer's length. position and rotation are the pose for root, and GetColliderData turns them
    /// into the collider's own pose. Returns 0 for a trigger unless bypassTriggerCheck is set, and
    /// for collider types with no case below.
    /// </summary>
    public static int FindCollidersCollisionsByMask(this Collider collider, Transform root, Vector3 position, Quaternion rotation, LayerMask layerMask, ref Collider[] collidingObjectsBuffer, bool bypassTriggerCheck = false)
    {
        var numColliders = 0;
        if (!collider.isTrigger || bypassTriggerCheck)
        {
            // Every query passes QueryTriggerInteraction.Ignore, so trigger volumes in the scene
            // never count as hits.
            switch (collider)
            {
                // Box: an oriented box with the scaled half extents minus the margin, at the pose
                // GetColliderData writes back into position and rotation.
                case BoxCollider boxCollider:
                    boxCollider.GetColliderData(root, ref position, ref rotation, out var halfExtents);
                    numColliders = Physics.OverlapBoxNonAlloc(position, halfExtents, collidingObjectsBuffer, rotation, layerMask, QueryTriggerInteraction.Ignore);
                    DrawBox(boxCollider.bounds.size, position, rotation, PhysicsVisualizationCollisionTime, tag: VisualizationTag.Collision);
                    break;
                // Sphere: ToLocalSpaceSphere gets no margin here, so it is taken off the radius at
                // the query and at the drawing; rotation is only read.
                case SphereCollider sphereCollider:
                    sphereCollider.GetColliderData(root, rotation, ref position, out var sphereRadius);
                    numColliders = Physics.OverlapSphereNonAlloc(position, sphereRadius - AllowedCollisionOverlap, collidingObjectsBuffer, layerMask, QueryTriggerInteraction.Ignore);
                    DrawPoint(position, sphereRadius - AllowedCollisionOverlap, PhysicsVisualizationCollisionTime, tag: VisualizationTag.Collision);
                    break;
                // Capsule: GetColliderData returns both end-cap centres already in world space, so
                // position and rotation are only read and the height output is not needed.
                case CapsuleCollider capsuleCollider:
                    capsuleCollider.GetColliderData(root, position, rotation, out var capsulePoint0, out var capsulePoint1, out var capsuleRadius, out _);
                    numColliders = Physics.OverlapCapsuleNonAlloc(capsulePoint0, capsulePoint1, capsuleRadius, collidingObjectsBuffer, layerMask, QueryTriggerInteraction.Ignore);
                    DrawCapsule(position, capsulePoint0, capsulePoint1, capsuleRadius, PhysicsVisualizationCollisionTime, tag: VisualizationTag.Collision);
                    break;
                // Mesh: approximated by an oriented box at the pose GetColliderData computes,
                // sized by meshCollider.bounds.extents.
                case MeshCollider meshCollider:
                    meshCollider.GetColliderData(root, ref position, ref rotation, out var meshHalfExtents);
                    numColliders = Physics.OverlapBoxNonAlloc(position, meshCollider.bounds.extents, collidingObjectsBuffer, rotation, layerMask, QueryTriggerInteraction.Ignore);
                    DrawBox(meshCollider.bounds.size, position, rotation, PhysicsVisualizationCollisionTime, tag: VisualizationTag.Collision);
                    break;
            }
        }

        return numColliders;
    }

    /// <summary>
    /// Gives the centre offset and half extents scaled by the absolute lossy scale, so mirrored
    /// scale still gives positive extents, then shrinks each half extent by boundsOffset. Example:
    /// size (2,1,1), scale (-2,1,1), offset 0.001 gives (1.999,0.499,0.499). The centre is scaled
    /// but not rotated; GetColliderData applies rotation.
    /// </summary>
    static void ToLocalBox(this BoxCollider box, out Vector3 center, out Vector3 halfExtents, float boundsOffset = 0f)
    {
        center = box.center;
        var lossyScale = box.transform.lossyScale;
        var absScale = AbsVec3(lossyScale);
        center.Scale(absScale);

        halfExtents = Vector3.Scale(absScale, box.size) * 0.5f;
        halfExtents.x -= boundsOffset;
        halfExtents.y -= boundsOffset;
        halfExtents.z -= boundsOffset;
    }

    /// <summary>
    /// Same as ToLocalBox for a Bounds value: bounds.center is first turned from world into the
    /// transform's local space, then scaled; half extents are half of bounds.size times the
    /// absolute scale, minus boundsOffset.
    /// </summary>
    static void ToLocalBounds(this Bounds bounds, Transform transform, out Vector3 center, out Vector3 halfExtents, float boundsOffset = 0f)
    {
        center = transform.InverseTransformPoint(bounds.center);
        var lossyScale = transform.lossyScale;
        var absScale = AbsVec3(lossyScale);
        center.Scale(absScale);

        halfExtents = Vector3.Scale(absScale, bounds.size) * 0.5f;
        halfExtents.x -= boundsOffset;
        halfExtents.y -= boundsOffset;
        halfExtents.z -= boundsOffset;
    }

    /// <summary>
    /// The centre is scaled per axis, but the radius uses the largest absolute scale axis: scale
    /// (1,3,2) with radius 0.5 gives 1.5.
    /// </summary>
    static void ToLocalSpaceSphere(this SphereCollider sphere, out Vector3 center, out float radius, float boundsOffset = 0f)
    {
        center = sphere.center;

        var lossyScale = sphere.transform.lossyScale;
        var absScale = AbsVec3(lossyScale);
        center.Scale(absScale);

        // Sphere colliders need to apply the the maxvalue scaling because they're always uniformly sized
        radius = MaxVec3(absScale) * sphere.radius;
        radius -= boundsOffset;
    }

    /// <summary>
    /// Turns the capsule into two end-cap centres around its scaled centre, still local and
    /// unrotated. Example: direction 1, scale (1,2,1), radius 0.5, height 2, offset 0.001 gives
    /// radius 0.499, height 4 and points centre ± (0,1.501,0).
    /// </summary>
    static void ToLocalSpaceCapsule(this CapsuleCollider capsule, float boundsOffset, out Vector3 point0, out Vector3 point1, out float radius, out float height)
    {
        radius = 0;
        height = 0;
        var center = capsule.center;
        var lossyScale = capsule.transform.lossyScale;
        var absScale = AbsVec3(lossyScale);
        center.Scale(absScale);
        var direction = Vector3.zero;
        // Values 0, 1 and 2 pick the X, Y and Z axis; any other value leaves radius, height and
        // direction at zero.
        switch (capsule.direction)
        {
            case 0: // x
                radius = Mathf.Max(absScale.y, absScale.z) * capsule.radius;
                height = absScale.x * capsule.height;
                direction = Vector3.right;
                break;
            case 1: // y
                radius = Mathf.Max(absScale.x, absScale.z) * capsule.radius;
                height = absScale.y * capsule.height;
                direction = Vector3.up;
                break;
            case 2: // z
                radius = Mathf.Max(absScale.x, absScale.y) * capsule.radius;
                height = absScale.z * capsule.height;
                direction = Vector3.forward;
                break;
        }

        //In this case the capsule turns into a sphere
        if (height < radius * 2)
        {
            // Here height * 0.5 - radius would be negative and the points would cross; a zero
            // direction puts both on the centre, so the query sees a sphere.
            direction = Vector3.zero;
        }

        // Taking the margin off after the sphere test lengthens the segment by as much as the
        // radius shrinks, so the tips stay height / 2 from the centre and only the width narrows.
        radius -= boundsOffset;

        point0 = center + direction * (height * 0.5f - radius);
        point1 = center - direction * (height * 0.5f - radius);
    }
    
    static Vector3 AbsVec3(Vector3 v)
    {
        return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
    }

    static float MaxVec3(Vector3 v)
    {
        return Mathf.Max(v.x, Mathf.Max(v.y, v.z));
    }
    
    /// <summary>
    /// Moves the requested root pose onto the box. The box centre's world position is put into
    /// root's local space, rotated by the requested rotation and added to position. Example: root
    /// and box unrotated with unit scale, centre 1 above root, position (5,0,0) and identity
    /// rotation give (5,1,0).
    /// </summary>
    static void GetColliderData(this BoxCollider boxCollider, Transform root, ref Vector3 position, ref Quaternion rotation, out Vector3 halfExtents)
    {
        boxCollider.ToLocalBox(out var center, out halfExtents, AllowedCollisionOverlap);

        var colliderTransform = boxCollider.transform;
        // Adding the rotated centre offset to the transform position gives the box centre in world
        // space before the conversion to root space.
        var relativeColliderPosition = root.InverseTransformPoint(colliderTransform.position + colliderTransform.rotation * center);
        var relativeColliderOffset = rotation * relativeColliderPosition;

        position += relativeColliderOffset;
        // Composes the requested rotation with the collider's rotation relative to root, so the
        // box keeps its tilt under root.
        rotation *= boxCollider.transform.rotation * Quaternion.Inverse(root.rotation);
    }

    /// <summary>
    /// Moves position onto the sphere centre as the box overload does; rotation only turns the
    /// offset, since a sphere needs no orientation.
    /// </summary>
    static void GetColliderData(this SphereCollider sphereCollider, Transform root, Quaternion rotation, ref Vector3 position, out float radius)
    {
        sphereCollider.ToLocalSpaceSphere(out var center, out radius);
        var relativePosition = root.InverseTransformPoint(sphereCollider.transform.position + center);
        position += rotation * relativePosition;
    }

    /// <summary>
    /// positionRotation carries the capsule's rotation relative to root into the requested
    /// rotation. The transform position is moved as in the box overload, then the local end points
    /// from ToLocalSpaceCapsule are rotated by positionRotation and shifted by it.
    /// </summary>
    static void GetColliderData(this CapsuleCollider capsuleCollider, Transform root, Vector3 position, Quaternion rotation, out Vector3 point0, out Vector3 point1, out float capsuleRadius, out float height, float offset = AllowedCollisionOverlap)
    {
        var capsuleColliderTransform = capsuleCollider.transform;
        var positionRotation = rotation * capsuleColliderTransform.rotation * Quaternion.Inverse(root.rotation);

        position += rotation * root.InverseTransformPoint(capsuleColliderTransform.position);

        capsuleCollider.ToLocalSpaceCapsule(offset, out point0, out point1, out capsuleRadius, out height);

        point0 = positionRotation * point0 + position;
        point1 = positionRotation * point1 + position;
    }

    /// <summary>
    /// Like the box overload, but centre and half extents come from the collider's bounds through
    /// ToLocalBounds.
    /// </summary>
    static void GetColliderData(this MeshCollider meshCollider, Transform root, ref Vector3 position, ref Quaternion rotation, out Vector3 halfExtents)
    {
        meshCollider.bounds.ToLocalBounds(meshCollider.transform, out var center, out halfExtents, AllowedCollisionOverlap);

        var colliderTransform = meshCollider.transform;
        var relativeColliderPosition = root.InverseTransformPoint(colliderTransform.position + colliderTransform.rotation * center);

        position += rotation * relativeColliderPosition;
        rotation *= meshCollider.transform.rotation * Quaternion.Inverse(root.rotation);
    }

    /// <summary>
    /// Splits the ray into origin and direction for the overload below.
    /// </summary>
    public static bool Raycast
        (
            Ray ray,
            float maxDistance,
            out RaycastHit raycastHit,
            int layerMask = Physics.DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.Ignore,
            Color? hitColor = null,
            Color? missColor = null,
            float duration = 0f,
            VisualizationTag visualizationTag = VisualizationTag.None
        )
    {
        return Raycast(ray.origin, ray.direction, maxDistance, out raycastHit, layerMask, queryTriggerInteraction, hitColor, missColor, duration, visualizationTag);
    }
    
    /// <summary>
    /// Runs Physics.Raycast, then draws the ray for duration seconds, passing hitColor on a hit and
    /// missColor on a miss.
    /// </summary>
    public static bool Raycast
    (
        Vector3 origin,
        Vector3 direction,
        float maxDistance,
        out RaycastHit raycastHit,
        int layerMask = Physics.DefaultRaycastLayers,
        QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.Ignore,
        Color? hitColor = null,
        Color? missColor = null,
        float duration = 0f, 
        VisualizationTag visualizationTag = VisualizationTag.None
    )
    {
        bool hit = Physics.Raycast(origin, direction, out raycastHit, maxDistance, layerMask, queryTriggerInteraction);
        DrawRaycast(origin, direction, maxDistance, duration, hit ? hitColor : missColor, visualizationTag);

        return hit;
    }

    /// <summary>
    /// Perfoms a spherecast with visualization drawn in the editor.
    /// </summary>
    public static bool SphereCast
    (
        Ray ray, 
        float radius, 
        out RaycastHit hitInfo, 
        float maxDistance, 
        int layerMask = Physics.DefaultRaycastLayers,
        QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.Ignore,
        Color? hitColor = null, 
        Color? missColor = null, 
        float duration = 0, 
        VisualizationTag visualizationTag = VisualizationTag.None
    )
    {
        // Splits the ray for the overload below, which takes radius before direction.
        return SphereCast(ray.origin, radius, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction, hitColor, missColor, duration, visualizationTag);
    }
    
    /// <summary>
    /// Perfoms a spherecast with visualization drawn in the editor.
    /// </summary>
    public static bool SphereCast
    (
        Vector3 origin, 
        float radius,
        Vector3 direction, 
        out RaycastHit hitInfo, 
        float maxDistance, 
        int layerMask = Physics.DefaultRaycastLayers,
        QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.Ignore,
        Color? hitColor = null, 
        Color? missColor = null, 
        float duration = 0, 
        VisualizationTag visualizationTag = VisualizationTag.None
    )
    {
        // The drawing depends on the result: a hit draws the sphere at hitInfo, a miss draws the
        // whole sweep out to maxDistance.
        var hit = Physics.SphereCast(origin, radius, direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        
        
        if (hit)
        {
            DrawSphereCastHit(origin, direction, radius, hitInfo, true, duration, hitColor, visualizationTag);
        }
        else
        {
            DrawSphereCastNoHit(origin, direction, maxDistance, radius, duration, missColor, visualizationTag);
        }

        return hit;
    }
}

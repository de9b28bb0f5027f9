using System.Collections.Generic;
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;

public class GeometryHashUtils {
    public static void RemoveGeometryIfSetup( GameObject go, GeometryHashID geometryHashComponent = null ) {
        if ( geometryHashComponent == null ) {
            geometryHashComponent = go.GetComponent<GeometryHashID>();
        }

        if ( geometryHashComponent != null ) {
            Object.DestroyImmediate( geometryHashComponent );
            // isStatic is cleared only when a component was found and removed.
            go.isStatic = false;
        }
    }

    public static void RemoveStaticGeometryIfSetup( GameObject go, StaticGeometryHashID staticHashComponent = null ) {
        if ( staticHashComponent == null ) {
            staticHashComponent = go.GetComponent<StaticGeometryHashID>();
        }

        if ( staticHashComponent != null ) {
            go.isStatic = false;
            Object.DestroyImmediate( staticHashComponent );
        }
    }

    public static void RemoveOfflineGrabTargetIfSetup( GameObject go, OfflineGrabTargetID offlineGrabTarget = null ) {
        if ( offlineGrabTarget == null )
            offlineGrabTarget = go.GetComponent<OfflineGrabTargetID>();

        if ( offlineGrabTarget != null ) {
            go.isStatic = false;
            Object.DestroyImmediate( offlineGrabTarget );
        }
    }

    // Implemented as a shortcut to StaticGeometryHashIDEditor.GetAttachedRigidbody because GetAttachedRigidbody always fails in edit - mode
    // See https://forum.unity.com/threads/attachedrigidbody-always-null-in-edit-mode.515023/ 
    public static Rigidbody GetAttachedRigidbody( Collider coll ) {
        Rigidbody attachedRigidbody = coll.attachedRigidbody;

        if ( attachedRigidbody == null ) {
            // This includes coll's own GameObject and inactive parents. Element 0 is the nearest
            // Rigidbody.
            Rigidbody[] componentsInParent = coll.GetComponentsInParent<Rigidbody>( true );

            if ( componentsInParent != null && componentsInParent.Length > 0 ) {
                attachedRigidbody = componentsInParent[0];
            }
        }
            
        return attachedRigidbody;
    }

    public static List<GeometryHashID> GenerateUniqueHashesForGeometry( List<GeometryHashID> geometryHashIds ) {
        int geomHashIDCount = geometryHashIds.Count;
        // Captured before any removal, so the allowed ID range 1..objectCount stays based on the
        // full original count even as the list shrinks.
        int objectCount = geomHashIDCount;

        HashSet<uint> idsInUse = new HashSet<uint>( geomHashIDCount );

        // find all the components that have unique ids and remove them from the list

        for ( int i = 0; i < geomHashIDCount; i++ ) {
            GeometryHashID geometryHashComponent = geometryHashIds[ i ];

            // When two components share an ID, the first one keeps it and the later one is queued
            // for a new ID. For example, IDs 2,2,0,9 keep the first 2 and hand out 1,3,4 to the
            // rest.
            if ( IsCurrentIdValid( geometryHashComponent.HashID, objectCount, idsInUse ) ) {
                idsInUse.Add( geometryHashComponent.HashID );
                // This mutates the caller's list, which ends up holding only the components still
                // needing an ID.
                geometryHashIds.RemoveAt( i );

                // Reset loop - the ordering of the geometryHashIds has been changed by the removal
                i--;
                geomHashIDCount--;
            }
        }

        int geometryCount = geometryHashIds.Count;

        if ( geometryCount > 0 ) {
            GDbg.DebugLog( $"[GeometryHashManager] Generating new Unique Scene Ids for {geometryCount} components." );
        }

        // Find a free unique geometry id for the remaining components

        List<GeometryHashID> geometryComponentsRefIDsChanged = new List<GeometryHashID>( geometryCount );

        // Kept IDs are all at most objectCount, so the free slots in 1..objectCount always cover
        // every queued component.
        for ( uint newID = 1;
              newID < objectCount + 1;
              newID++ ) {
            if ( geometryCount == 0 ) // there are no more components to iterate over!
            {
                return geometryComponentsRefIDsChanged;
            }

            if ( idsInUse.Contains( newID ) == false ) {
                GeometryHashID geometryHashComponent = geometryHashIds[ 0 ];
                geometryHashIds.RemoveAt( 0 );

                // The return value holds only components whose ID changed. Components that kept
                // theirs are not included.
                geometryHashComponent.SetHashIDAndRegister( newID );

                geometryComponentsRefIDsChanged.Add( geometryHashComponent );
                geometryCount--;
            }
        }

        return geometryComponentsRefIDsChanged;
    }

    public static bool IsCurrentIdValid( uint id, int objectCount, HashSet<uint> idsInUse ) {
        // Zero counts as unset. Capping at objectCount keeps IDs dense, so a stray large ID is
        // reassigned.
        return id != 0 && id <= objectCount && idsInUse.Contains( id ) == false;
    }

    public static bool ShouldApplyStaticGeometry( GameObject go ) {
        Collider coll = go.GetComponent<Collider>();
        bool     hasCollider = coll != null;
        Rigidbody attachedRigidbody = hasCollider ? GetAttachedRigidbody( coll ) : null;
        bool hasAttachedRigidBody = attachedRigidbody != null;
        // A disabled collider or any Rigidbody above it rules out static geometry.
        bool shouldApplyStatic = hasCollider && coll.enabled && !hasAttachedRigidBody;
        return shouldApplyStatic;
    }

    public static bool ShouldApplyDynamicGeometry(GameObject go)
    {
        if (go.CompareTag("DynamicGeometry"))
        {
            Rigidbody rb = go.GetComponent<Rigidbody>();
            return rb != null && rb.isKinematic;
        }
        return false;
    }

    public static bool ShouldApplyOfflineGrabTargetHash(GameObject go)
    {
        if (go.CompareTag("GrabbableObject")) 
        {
            // RB required for grab objects (KinematicCollisionDetector adds the RB at runtime if a component other than OfflineGrabTargetHashIDs is added)
            Rigidbody rb = go.GetComponent<Rigidbody>();
            return rb != null;
        }
        return false;
    }

    public static void SanitizeGeometryHashObject(GameObject go) {
        GeometryHashID[] geometryIDs = go.GetComponents<GeometryHashID>();

        // Clean up any accidental double ups of these components
        if ( geometryIDs.Length > 1 ) {
            // The first component is kept, so its ID survives.
            for ( int i = 1; i < geometryIDs.Length; i++ ) {
                Object.DestroyImmediate( geometryIDs[ i ] );
            }
        }
    }

    // Seems odd to return a component when we could just return a bool - but we need to assign new components into a list to be sorted for unique IDs
    public static GeometryHashID AddGeometryHash( GameObject go, bool isStaticGeometry, bool isDynamicGeometry, bool isOfflineGrabTarget) {
        // Static takes priority over dynamic, and dynamic over grab target. The method returns
        // null when no flag is set.
        if ( isStaticGeometry ) {
            go.isStatic = true;
            return go.AddComponent<StaticGeometryHashID>();
        }
        else if (isDynamicGeometry)
        {
            return go.AddComponent<DynamicGeometryHashID>();
        }
        else if ( isOfflineGrabTarget) {
            return go.AddComponent<OfflineGrabTargetID>();
        }

        return null;
    }

    public static bool HasParentWithKinematicRigidbody(GameObject go)
    {
        // This includes go's own Rigidbody and inactive parents.
        Rigidbody[] parentRbs = go.GetComponentsInParent<Rigidbody>(true);

        if (parentRbs.Length == 0)
        {
            return false;
        }

        for (int i = 0; i < parentRbs.Length; i++)
        {
            if (!parentRbs[i].isKinematic)
            {
                // A single non-kinematic Rigidbody anywhere in the chain gives false.
                return false;
            }
        }

        // Return true only if all parent rigidbodies are kinematic
        return true;
    }
}

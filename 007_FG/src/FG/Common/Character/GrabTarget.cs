using System;
using UnityEngine;
using UnityEngine.Networking;
using FG.Common.ExtensionMethods;
using MIVAREX.Utility;

namespace FG.Common.Character {
    public class GrabTarget : IEquatable<GrabTarget> {
        private const float EqualityVector3Precision = 0.001f;

        /// <summary>
        /// A single shared instance; it is public and mutable, so changing it affects every user.
        /// </summary>
        public static GrabTarget None = new GrabTarget {TargetType = Type.None};
        public Vector3 CachedLocalPosition { get; set; } // position relative to the hooked game object
        public Vector3 CachedLocalDirection { get; set; } // direction relative to the hooked game object	
        /// <summary>
        /// A value of -1 means unset; it is only sent on the network for Swing targets.
        /// </summary>
        public sbyte CachedMetaData { get; set; }
        public static Func<JointTargetDescription, GameObject> FindObjectForJointTargetDescription = null;
        /// <summary>
        /// Created once and changed in place through Override and Invalidate, so copying between
        /// targets does not allocate.
        /// </summary>
        private readonly JointTargetDescription _jtd = new JointTargetDescription(MIVAREXNetID.Invalid, JointTargetObjectType.Undefined);
        private GameObject _targetGameObject;
        private Transform _targetRootTransform;
        public Transform RootTransform => _targetRootTransform;
        private sbyte _childColliderIndex;
        public Type TargetType { get; private set; } = Type.None;
        private int _tryToInitializeCounter = 0;
        private const int maxTryToInitializeCounter = 5;
        public void SetObjectForGrabTarget(GameObject target, Type type) {
            if (target == null) {
                throw new System.ArgumentNullException($"{nameof(TargetGameObject)} value");
            }

            // Setting the same object again does nothing; if the object cannot be described for
            // the network the target is cleared, not kept half-set.
            if (_targetGameObject != target) {
                if (FindAndSetJointTargetDescription(this, target, out Transform rootTranform, type)) {
                    _targetGameObject = target;
                    _targetRootTransform = rootTranform;
                    TargetType = type;
                    _tryToInitializeCounter = 0;
                } else {
                    Clear();
                }
            }
        }

        public GameObject TargetGameObject {
            get {
                // The object is found lazily from the network description, with at most
                // maxTryToInitializeCounter tries, so an unresolved id is not searched for on
                // every read.
                if (IsValid && _targetGameObject == null && _tryToInitializeCounter < maxTryToInitializeCounter) {
                    TryToInitializeTargetGameObject();
                    _tryToInitializeCounter++;
                }

                return _targetGameObject;
            }
        }

	    /// <summary>
	    /// By clearing we also call clear on the reference objects
	    /// </summary>
        public GrabTarget() {
            Clear();
        }

        /// <summary>
        /// Can be called multiple times on a grab target without causing side effects
        /// </summary>
	    public bool IsValid => _jtd.IsValid();
        
	    public bool IsMovable => _jtd.IsValid() && _jtd.objectType == JointTargetObjectType.Dynamic;
	    
	    /// <summary>
	    /// If grab target is not already clear, will clear it; otherwise does nothing.
	    /// </summary>
	    public void Clear() {
	        if (_targetGameObject != null || _jtd.IsValid()) {
	            ClearAllVariables();
	        }
	    }
	    
        private void ClearAllVariables() {
            _targetGameObject = null;
            _targetRootTransform = null;
            _jtd.Invalidate();
            _childColliderIndex = -1;
            _tryToInitializeCounter = 0;
		    TargetType = Type.None;
		    CachedLocalDirection = Vector3.zero;
		    CachedLocalPosition = Vector3.zero;
		    CachedMetaData = -1;
	    }

	    public virtual bool IsGameObjectEligibleForGrab(GameObject gameObject) {
	        // By design, we want to be able to grab NetObjects. If it does not have one, we reject it   
	        return gameObject.GetComponentInParent<MIVAREXNetObject>() != null;
	    }

        public override string ToString() {
            return $"grabTarget type:{TargetType} jtd:{_jtd} p:{CachedLocalPosition} colInd:{_childColliderIndex} meta={CachedMetaData}";
	    }

	    public string ToShort() {
	        return $"t:{TargetType} jtd:{_jtd}";
        }

	    public void Deserialize(NetworkReader reader) {
	        // The read order must exactly match Serialize: type, description, then position,
	        // collider index, direction and metadata only where valid and the type needs them.
	        TargetType = (Type) reader.ReadByte();
	        _jtd.Deserialize(reader);
	        if (_jtd.IsValid()) {
	            CachedLocalPosition = reader.ReadVector3Compact();
	            _childColliderIndex = reader.ReadSByte();
	            if (TargetType == Type.Mantle || TargetType == Type.Player || TargetType == Type.Swing) {
	                CachedLocalDirection = reader.ReadVector3Compact();
	            }

	            if (TargetType == Type.Swing) {
		            CachedMetaData = reader.ReadSByte();
	            }
            }
            else {
	            ClearAllVariables();
            }

            // After a fresh read the lazy lookup gets its full number of tries again.
            _tryToInitializeCounter = 0;
        }

        public void Serialize(NetworkWriter writer) {
	        writer.Write((byte)TargetType);
            _jtd.Serialize(writer);
            if (_jtd.IsValid()) {
                writer.WriteCompact(CachedLocalPosition);
                writer.Write(_childColliderIndex);
                if (TargetType == Type.Mantle || TargetType == Type.Player || TargetType == Type.Swing) {
                    writer.WriteCompact(CachedLocalDirection);
                }

                if (TargetType == Type.Swing) {
                    writer.Write(CachedMetaData);
                }
            }
        }

        /// <summary>
        /// Copy changes between two grab targets. Copy to should be the target which we are updating changes into (eg
        /// the local grab target in the reconciliation process.
        /// Needed at run-time to work in-place no memory releases.
        /// </summary>
        /// <param name="copyTo">The place where the changes will be copied into</param>
        /// <returns></returns>
        public bool CopyChangesTo(GrabTarget copyTo) {
            return CopyChangesToWithReason(copyTo) != CopyChanges.None;
        }

        /// <summary>
        /// Snapshot copy data from a grab target to another grab target.
        /// Preserve game object if already initialized -
        /// this is only called in case we hook up a new grab target from the server.
        /// </summary>
        /// <param name="copyTo"></param>
        public void NetworkSnapshotCopyTo(GrabTarget copyTo) {
            // Nothing to copy when both sides are empty; the copy target's game object is left
            // alone so it resolves again from the copied description.
            if (_jtd.IsValid() == false && copyTo._jtd.IsValid() == false) return;

            _jtd.CopyChangesTo(copyTo._jtd);
            copyTo._childColliderIndex = _childColliderIndex;

            copyTo.TargetType = TargetType;
            copyTo.CachedLocalPosition = CachedLocalPosition;
            copyTo.CachedLocalDirection = CachedLocalDirection;
	        copyTo.CachedMetaData = CachedMetaData;
        }

        /// <summary>
        /// Needed at run-time to work in-place no memory releases.
        /// </summary>
        /// <param name="copyTo"></param>
        /// <returns></returns>
        public CopyChanges CopyChangesToWithReason(GrabTarget copyTo) {
	        CopyChanges reason = CopyChanges.None;
	        // A different description, collider index or type counts as a different object; the
	        // resolved game object and root are copied with it so the target does not need to look
	        // them up again.
	        if (!(_jtd.Equals(copyTo._jtd) && copyTo._childColliderIndex == _childColliderIndex) || copyTo.TargetType != TargetType) {
                // If the game object wasn't the same, the jtd likely isn't the same either, copy game object and everything else.
                copyTo._targetGameObject = _targetGameObject;
                copyTo._targetRootTransform = _targetRootTransform;
                _jtd.CopyChangesTo(copyTo._jtd);
                copyTo._childColliderIndex = _childColliderIndex;
                copyTo.TargetType = TargetType;
                reason = CopyChanges.Object;
            }

            // Cached data
            // Always use V3Equal(), and call it (as opposed to FG.Common.ExtensionMethods.UnityEngineExtensionClass.V3Equal())
            // to avoid ambiguity with node's Vector3d.V3Equal() causing runtime exception JITting call.
            if (!Vector3ExtensionClass.V3Equal(copyTo.CachedLocalDirection, CachedLocalDirection, EqualityVector3Precision)) {
                copyTo.CachedLocalDirection = CachedLocalDirection;
                reason = AddCachedDataFlag(reason);

            }

            if (!Vector3ExtensionClass.V3Equal(copyTo.CachedLocalPosition, CachedLocalPosition, EqualityVector3Precision)) {
                copyTo.CachedLocalPosition = CachedLocalPosition;
                reason = AddCachedDataFlag(reason);
            }

            if (!copyTo.CachedMetaData.Equals(CachedMetaData)) {
	            copyTo.CachedMetaData = CachedMetaData;
	            reason = AddCachedDataFlag(reason);
            }

            if (copyTo._tryToInitializeCounter != 0) {
                copyTo._tryToInitializeCounter = 0;
            }

	        return reason;
	    }

        private CopyChanges AddCachedDataFlag(CopyChanges copyChanges) {
            // Merges flags: None or CachedData become CachedData, Object becomes
            // ObjectAndCachedData, matching the enum's values 2 and 1|2=3.
            if (copyChanges == CopyChanges.None || copyChanges == CopyChanges.CachedData) {
                return CopyChanges.CachedData;
            }
            return CopyChanges.ObjectAndCachedData;
        }

        /// <summary>
        /// Check, if the target reference is the same, regardless of the local position.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool IsTargetTheSame(GrabTarget other) {
            return TargetType == other.TargetType && _jtd.Equals(other._jtd) && _childColliderIndex == other._childColliderIndex;
        }

        public bool Equals(GrabTarget other) {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Compares the resolved game objects, and reading TargetGameObject can try a lookup,
            // so this comparison may cause side effects.
            return _jtd.Equals(other._jtd) && Equals(TargetGameObject, other.TargetGameObject) && _childColliderIndex == other._childColliderIndex && TargetType == other.TargetType;
        }

        public override bool Equals(object obj) {
            return Equals(obj as GrabTarget);
        }

        public override int GetHashCode() {
            int hashCode = _jtd.IsValid() ? _jtd.GetHashCode() : 0;
            // 397 is an odd prime multiplier that spreads the two hashes apart.
            hashCode = (hashCode * 397) ^ (TargetGameObject != null ? TargetGameObject.GetHashCode() : 0);
            
            return hashCode;
        }

        private void TryToInitializeTargetGameObject() {
            if (!_jtd.IsValid()) {
                _targetGameObject = null;
                _targetRootTransform = null;

            } else if (FindObjectForJointTargetDescription == null) {
                GDbg.DebugLog("[GrabTarget].InitializeTargetGameObject, FindRigidBodyForJointTargetDescription function not set for GrabTarget!");
                _targetGameObject = null;
                _targetRootTransform = null;

            } else {
                // sets hooked game object
                GameObject go = FindObjectForJointTargetDescription(_jtd);
                // A child collider index of 0 or more means the grab was on a child of the found
                // root, so the exact child is found again by index.
                if (go != null && _childColliderIndex >= 0) {
                    go.GetComponentsInChildren<Collider>(_reusedCachedColliders);
                    if (_reusedCachedColliders.Count > _childColliderIndex && _reusedCachedColliders[_childColliderIndex] != null) {
                        _targetGameObject = _reusedCachedColliders[_childColliderIndex].gameObject;
                        ClearColliders();
                    } else {
                        // reached when we're going from Sever -> Client and our Geohash will be resolved in a few seconds.
                        GDbg.DebugLog($"[GrabTarget].InitializeTargetGameObject Could not find child collider {_childColliderIndex} on {go.name} when hooking up game object");
                    }
                } else {
                    _targetGameObject = go;
                    if (_targetGameObject == null) {
                        GDbg.DebugLog("[GrabTarget].InitializeTargetGameObject Target Game Object is null, when it should be valid");
                    }
                }

                // The root transform stays the found object even when the target is one of its
                // child colliders.
                _targetRootTransform = go != null ? go.transform : null;
            }
        }

        protected virtual bool FindAndSetJointTargetDescription(GrabTarget grabTarget, GameObject targetGameObject, out Transform rootTransform, Type type) {
            rootTransform = null;
            if (targetGameObject == null) {
                Debug.LogError("[GrabTarget].FindAndSetJointTargetDescription, targetGameObject is null!");
                return false;
            }

            // to keep the logic simple, MIVAREXNetObject priority is on top of GeometryHashID.
            MIVAREXNetObject mivarexNetObject = targetGameObject.GetComponent<MIVAREXNetObject>();
            if (mivarexNetObject != null) {
                rootTransform = mivarexNetObject.transform;
                return SetJointTargetDescription(grabTarget, targetGameObject, JointTargetObjectType.Dynamic, mivarexNetObject.NetID, null);
            }

            GeometryHashID geometryHashID = targetGameObject.GetComponent<GeometryHashID>();
            if (geometryHashID != null) {
                rootTransform = geometryHashID.transform;
                return SetJointTargetDescription(grabTarget, targetGameObject, JointTargetObjectType.Static, new MIVAREXNetID(geometryHashID.HashID), null);
            }

            mivarexNetObject = targetGameObject.GetComponentInParent<MIVAREXNetObject>();
            if (mivarexNetObject != null) {
                rootTransform = mivarexNetObject.transform;
                return SetJointTargetDescription(grabTarget, targetGameObject, JointTargetObjectType.Dynamic, mivarexNetObject.NetID, mivarexNetObject.gameObject);
            }

            geometryHashID = targetGameObject.GetComponentInParent<GeometryHashID>();
            if (geometryHashID != null) {
                rootTransform = geometryHashID.transform;
                return SetJointTargetDescription(grabTarget, targetGameObject, JointTargetObjectType.Static, new MIVAREXNetID(geometryHashID.HashID), geometryHashID.gameObject);
            }

            return false;

        }

        protected static bool SetJointTargetDescription(GrabTarget grabTarget, GameObject targetGameObject, JointTargetObjectType objectType, MIVAREXNetID netID, GameObject childColliderRoot) {
            if (netID.IsValid() == false) {
                Debug.LogWarning($"[GrabTarget].SetJointTargetDescription failed for {targetGameObject}, {objectType} handle invalid ID {netID}");
                return false;
            }

            grabTarget._jtd.Override(netID, objectType);
            if (childColliderRoot != null) {
                grabTarget._childColliderIndex = DetermineChildColliderIndex(targetGameObject, childColliderRoot);
            }
            else {
                grabTarget._childColliderIndex = -1;
            }

            return true;
        }

        private static sbyte DetermineChildColliderIndex(GameObject targetGameObject, GameObject rootObject) {
            // Problem:
            // We use colliders to find the grab target. GetOrSetGrabHandle spawns a joint attached to this child object,
            // but sends the remote JointTargetDescription which is just the root object (MIVAREXNetID),
            // so they lose track of which child we actually grabbed.
            // This would result in the other clients spawning a joint on the wrong collider.
            // We need to find the index of the child collider, and restore it in InitializeTargetGameObject
            
            rootObject.GetComponentsInChildren<Collider>(_reusedCachedColliders);

            // sbyte indexing means only the first 127 colliders can be encoded; past that the
            // target is not found.
            for (int i = 0; i < _reusedCachedColliders.Count && i <= sbyte.MaxValue; i++) {
                if (_reusedCachedColliders[i].gameObject == targetGameObject) {
                    ClearColliders();
                    return (sbyte)i;
                }
            }

            ClearColliders();
            return -1;
        }

        private static void ClearColliders() {
            for (int i = 0; i < _reusedCachedColliders.Count; i++) {
                // The list is static and shared by all grab targets, so it is not safe to use from
                // more than one thread and each use must empty it afterwards.
                _reusedCachedColliders[i] = null;	// prevent memory leaks by not calling list clear and keeping reserved memory
            }
        }

        private static readonly System.Collections.Generic.List<Collider> _reusedCachedColliders = new System.Collections.Generic.List<Collider>(10); // +1 index loop, should accommodate all
        
        // Used in GrabTarget.CopyChangesToWithReason
        public enum CopyChanges {
	        /// <summary>
	        /// Values are bit flags: Object is 1, CachedData is 2, both together are 3.
	        /// </summary>
	        None = 0,
	        Object = 1,
	        CachedData = 2,
	        ObjectAndCachedData = 3,
        }

        /// <summary>
        /// Sent as a single byte, so values must stay below 256 and existing numbers must not
        /// change.
        /// </summary>
        public enum Type {
            None = 0,
            Grab,
            Player,
            Mantle,
            Swing
        }
    }
}

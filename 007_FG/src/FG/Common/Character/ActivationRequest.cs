/*
 * Represents one request to activate a networked target, either an object or a character modifier,
 * at a given start time. Serialize writes the target, the start time as a 16-bit float and a flag
 * byte. The scope short follows only when the flag bit is set, and Deserialize reads the fields
 * back in the same order. Instances are refilled through CopyChangesTo and reset through Clear, so
 * pooled and preallocated requests can be reused.
 */
using FG.Common.ExtensionMethods;
using UnityEngine.Networking;

namespace FG.Common.Character
{
    public class ActivationRequest
    {
        /// <summary>
        /// The target object is readonly and is only ever filled by copying into it, so each
        /// request keeps the same target instance for its whole lifetime.
        /// </summary>
        public readonly JointTargetDescription activationTarget = new JointTargetDescription(MIVAREXNetID.Invalid, JointTargetObjectType.Undefined);

        private float _activationStartTime;
        public float ActivationStartTime
        {
            get { return _activationStartTime; }
        }

        /// <summary>
        /// Bit flags that tell the reader which optional fields follow; SpecificScope is the only
        /// bit defined.
        /// </summary>
        private byte _debugFlags = 0;

        //Used to find the right character modifier that we should add this modifier to by going "up" the modifier chain
        private short _specificScope = 0;

        public ActivationRequest()
        {
            _activationStartTime = 0;
        }

        public ActivationRequest(JointTargetDescription target, float startTime)
        {
            target.CopyChangesTo(activationTarget);
            _activationStartTime = startTime;
        }

        private enum ActivationRequestDebugFlags
        {
            SpecificScope = 1 << 0
        }

        /// <summary>
        /// The scope is cast to short. Only a positive value sets the flag bit that makes Serialize
        /// write it, and this method never clears the bit; only Clear, Deserialize or copying
        /// resets it.
        /// </summary>
        public void SetSpecificScope(int scope)
        {
            _specificScope = (short)scope;
            
            if(_specificScope > 0)
                _debugFlags |= (byte)ActivationRequestDebugFlags.SpecificScope;
        }

        public short GetSpecificScope()
        {
            return _specificScope;
        }

        public void Serialize(NetworkWriter writer)
        {
            activationTarget.Serialize(writer);
            // Write16 pairs with ReadFloat16 in Deserialize; the time is sent as a 16-bit float,
            // so it loses precision in transit.
            writer.Write16(_activationStartTime);
            writer.Write(_debugFlags);
            if ((_debugFlags & (byte) ActivationRequestDebugFlags.SpecificScope) > 0)
            {
                writer.Write(_specificScope);
            } 
        }

        public void Deserialize(NetworkReader reader)
        {
            activationTarget.Deserialize(reader);
            _activationStartTime = reader.ReadFloat16();
            _debugFlags = reader.ReadByte();
            if ((_debugFlags & (byte)ActivationRequestDebugFlags.SpecificScope) > 0)
            {
                _specificScope = reader.ReadInt16();
            }
            else
            {
                // The scope is reset when the flag is absent, so a reused instance does not keep a
                // scope from an earlier read.
                _specificScope = 0;
            }
        }

        public void Clear()
        {
            // Every field is reset, so the instance can go back to a pool or a preallocated slot
            // and be refilled.
            activationTarget.Invalidate();
            _activationStartTime = 0;
            _debugFlags = 0;
            _specificScope = 0;
        }
        
        #region Manual Network Snapshot copy
        /// <summary>
        /// Copies field by field into an existing instance instead of allocating a new one.
        /// </summary>
        public void CopyChangesTo(ActivationRequest copyTo)
        {
            activationTarget.CopyChangesTo(copyTo.activationTarget);
            copyTo._activationStartTime = _activationStartTime;
            copyTo._debugFlags = _debugFlags;
            copyTo._specificScope = _specificScope;
        }

        public void NetworkSnapshotCopyTo(ActivationRequest copyTo)
        {
            CopyChangesTo(copyTo);
        }

        #endregion
    }
}

/*
 * Identifies the target of an RPC as a tagged union: _subjectType selects whether _netID or
 * _sceneHash carries the value, and the other field stays at its default. The factories set
 * exactly one payload, Serialise writes the type byte then that payload, and Deserialise reads it
 * back through the same factories.
 */
using System;

namespace FG.Common.RPC
{
    /// <summary>
    /// RPCSubjectId is how Remote Procedure Calls will be routed to their objects
    /// Similar in stucture to MIVAREXNetID
    /// </summary>
    [Obsolete("RPC is deprecated, use RMI instead, more info in RMIBehaviour.cs")]
    public struct RPCSubjectId
    {
        /// <summary>
        /// Invalid is 0, so default(RPCSubjectId) is Invalid; the byte values here are also the
        /// wire tags.
        /// </summary>
        public enum SubjectType
        {
            Invalid,
            MIVAREXNetObject,
            SceneHashedComponent
        }

        /// <summary>
        /// The struct has no Equals override, so dictionary lookups compare all three fields,
        /// including the unused payload.
        /// </summary>
        public SubjectType _subjectType;
        public MIVAREXNetID _netID;
        public UInt32 _sceneHash;

        /// <summary>
        /// Make a network spawned callable RPC component subject id
        /// </summary>
        public static RPCSubjectId CreateFromMIVAREXNetId(MIVAREXNetID netID)
        {
            return new RPCSubjectId {_subjectType = SubjectType.MIVAREXNetObject, _netID = netID};
        }

        /// <summary>
        /// Make a (scene-preplaced) Callable RPC component subject id
        /// </summary>
        public static RPCSubjectId CreateFromSceneHash(UInt32 sceneHash)
        {
            return new RPCSubjectId {_subjectType = SubjectType.SceneHashedComponent, _sceneHash = sceneHash};
        }

        #region Serialisation

        public void Serialise(FGBinaryWriter writer)
        {
            // An Invalid id is written as this byte alone, with no payload.
            writer.Write((byte) _subjectType);

            switch (_subjectType)
            {
                case SubjectType.Invalid:
                    break;
                case SubjectType.MIVAREXNetObject:
                    _netID.Serialise(writer);
                    break;
                case SubjectType.SceneHashedComponent:
                    writer.Write(_sceneHash);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public static RPCSubjectId Deserialise(FGBinaryReader reader)
        {
            // Left at its default for the Invalid tag, which yields an Invalid id.
            RPCSubjectId thisRPCSubject = new RPCSubjectId();
            
            byte subjectType = reader.ReadByte();
            switch (subjectType)
            {
                case (byte) SubjectType.Invalid:
                    break;
                case (byte) SubjectType.MIVAREXNetObject:
                    thisRPCSubject = CreateFromMIVAREXNetId(MIVAREXNetID.Deserialise(reader));
                    break;
                case (byte) SubjectType.SceneHashedComponent:
                    // Reads the hash as Int32 and casts to uint; in an unchecked context the bits
                    // are kept, so -1 becomes 4294967295.
                    thisRPCSubject = CreateFromSceneHash((uint) reader.ReadInt32());
                    break;
                default:
                    // Any byte beyond SceneHashedComponent throws, which RPCReceiver catches and
                    // logs.
                    throw new ArgumentOutOfRangeException("Received unhandled RPCSubject type of " + subjectType);
            }

            return thisRPCSubject;
        }
        #endregion

        public override string ToString()
        {
            // Only the payload that matches the type is shown; an out-of-range type throws here.
            switch (_subjectType)
            {
                case SubjectType.Invalid:
                    return "<RPCSubject INVALID>";
                case SubjectType.MIVAREXNetObject:
                    return string.Format("<RPCSubject netId={0}>", _netID);
                case SubjectType.SceneHashedComponent:
                    return string.Format("<RPCSubject _sceneHash={0}>", _sceneHash);
                default:
                    throw new ArgumentOutOfRangeException("RPCSubjectId had invalid subject type");
            }
        }

    }
}

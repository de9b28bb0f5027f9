/*
 * Names a joint target by network id and object type and writes it to, or reads it from, a network
 * stream. The format is one byte for the type, followed by the id only when the type is not
 * Undefined. Invalidate, CopyChangesTo and Override change an instance in place, which lets
 * PortalData keep readonly instances and update them field by field.
 */
using MIVAREX.Utility;
using System;
using UnityEngine.Networking;

namespace FG.Common
{
    /////////////////////////////////////////////////////////////////////////////
    // joint data which travels with snapshots
    public sealed class JointTargetDescription
    {
        public JointTargetObjectType objectType;
        /// <summary>
        /// Starts invalid until a constructor or Override sets it.
        /// </summary>
        public MIVAREXNetID objectIdentifier = MIVAREXNetID.Invalid;

        public JointTargetDescription(MIVAREXNetID netId, JointTargetObjectType objType)
        {
            objectIdentifier = netId;
            objectType = objType;
        }
        public override string ToString()
        {
            return $"id={objectIdentifier} type={objectType}";
        }
        /// <summary>
        /// Must mirror Serialize. An Undefined type reads no id bytes and resets the id to Invalid.
        /// </summary>
        public void Deserialize(NetworkReader reader)
        {
            objectType = (JointTargetObjectType)reader.ReadByte();
            if (objectType != JointTargetObjectType.Undefined)
            {
                objectIdentifier.Deserialise(reader);
                GDbg.assert(objectIdentifier.IsValid(), "Deserialize Assert " + objectType + " JTD:" + objectIdentifier);
            }
            else
            {
                objectIdentifier = MIVAREXNetID.Invalid;
            }
        }

        /// <summary>
        /// Example: an Undefined target writes only its type byte.
        /// </summary>
        public void Serialize(NetworkWriter writer)
        {
            writer.Write((byte)objectType);
            if (objectType != JointTargetObjectType.Undefined)
            {
                GDbg.assert(objectIdentifier.IsValid(), "Serialize Assert JTD:" + objectIdentifier);
                objectIdentifier.Serialise(writer);
            }
        }

        public void Invalidate()
        {
            objectIdentifier.Clear();
            objectType = JointTargetObjectType.Undefined;
        }

        /// <summary>
        /// True only when the type is defined and the id is valid.
        /// </summary>
        public bool IsValid()
        {
            return objectType != JointTargetObjectType.Undefined && objectIdentifier.IsValid();
        }

        /// <summary>
        /// Copies each field that differs and returns true if any did; PortalData.CopyChangesTo
        /// uses this to report changes.
        /// </summary>
        public bool CopyChangesTo(JointTargetDescription copyChangesTo)
        {
            bool hasChanged = false;
            if (!objectIdentifier.Equals(copyChangesTo.objectIdentifier))
            {
                copyChangesTo.objectIdentifier = objectIdentifier;
                hasChanged = true;
            }
            if (objectType != copyChangesTo.objectType)
            {
                copyChangesTo.objectType = objectType;
                hasChanged = true;
            }
            return hasChanged;
        }

        public void Override(MIVAREXNetID netId, JointTargetObjectType objType)
        {
            objectIdentifier = netId;
            objectType = objType;
        }

        /// <summary>
        /// This overload does not override object.Equals, and jtd must not be null.
        /// </summary>
        public bool Equals(JointTargetDescription jtd)
        {
            return (objectType == jtd.objectType) && (objectIdentifier.Equals(jtd.objectIdentifier));
        }

        /// <summary>
        /// Uses only the id, so descriptions equal under Equals, with the same type and id, hash
        /// the same.
        /// </summary>
        public override int GetHashCode()
        {
            return objectIdentifier.GetHashCode();
        }
    }
}

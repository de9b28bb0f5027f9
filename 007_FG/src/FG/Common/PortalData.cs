/*
 * Portal traversal state for one character, serialised with snapshots. The start and end targets
 * use the JointTargetDescription format, followed by a uint frame and a compact Vector3. Equality
 * ignores EntryPoint, and the hash uses only the start portal. CopyChangesTo copies fields and
 * reports whether any differed. NetworkSnapshotCopyTo copies everything unless both sides lack a
 * valid start or both lack a valid end.
 */
using MIVAREX.Utility;
using System;
using UnityEngine;
using UnityEngine.Networking;
using FG.Common.ExtensionMethods;

namespace FG.Common
{

    public sealed class PortalData : IEquatable<PortalData>
    {
        //joint data for the start portal
        public readonly JointTargetDescription StartPortalNetID = new JointTargetDescription(MIVAREXNetID.Invalid, JointTargetObjectType.Undefined);
        //joint data for the end portal
        public readonly JointTargetDescription EndPortalNetID = new JointTargetDescription(MIVAREXNetID.Invalid, JointTargetObjectType.Undefined);
        //Camera frame - the frame the portal was entered at
        public uint FrameStart;
        //where the character entered the portal
        public Vector3 EntryPoint;

        /// <summary>
        /// Compares start, end and FrameStart but not EntryPoint. Example: the same portals and
        /// frame with different entry points are equal.
        /// </summary>
        public bool Equals(PortalData other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            bool startPortalIdEqual = StartPortalNetID.Equals(other.StartPortalNetID);
            bool endPortalIdEqual = EndPortalNetID.Equals(other.EndPortalNetID);
            bool frameStartEqual = FrameStart.Equals(other.FrameStart);

            return (startPortalIdEqual && endPortalIdEqual && frameStartEqual);
        }

        /// <summary>
        /// A non-PortalData argument becomes null through as and compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            PortalData other = obj as PortalData;
            return Equals(other);
        }

        /// <summary>
        /// Uses only the start portal, which objects equal under Equals always share.
        /// </summary>
        public override int GetHashCode()
        {
            return StartPortalNetID.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("(PortalData) [start:{0}, end:{1}, frame_start: {2}, entry_point: {3}]", StartPortalNetID, EndPortalNetID, FrameStart, EntryPoint);
        }

        /// <summary>
        /// Example: if neither this nor copyTo has a valid start portal, nothing is copied; the
        /// same holds for the end portal. Otherwise all four fields are copied, including invalid
        /// targets.
        /// </summary>
        public void NetworkSnapshotCopyTo(PortalData copyTo)
        {
            if (!StartPortalNetID.IsValid() && !copyTo.StartPortalNetID.IsValid())
                return;

            if (!EndPortalNetID.IsValid() && !copyTo.EndPortalNetID.IsValid())
                return;

            StartPortalNetID.CopyChangesTo(copyTo.StartPortalNetID);
            EndPortalNetID.CopyChangesTo(copyTo.EndPortalNetID);
            copyTo.FrameStart = FrameStart;
            copyTo.EntryPoint = EntryPoint;
        }

        public bool IsValid()
        {
            return StartPortalNetID.IsValid() && EndPortalNetID.IsValid();
        }

        /// <summary>
        /// Field order must match Serialize exactly, or later reads would be misaligned.
        /// </summary>
        public void Deserialize(NetworkReader reader)
        {
            StartPortalNetID.Deserialize(reader);
            EndPortalNetID.Deserialize(reader);
            FrameStart = reader.ReadUInt32();
            EntryPoint = reader.ReadVector3Compact();
        }

        public void Serialize(NetworkWriter writer)
        {
            StartPortalNetID.Serialize(writer);
            EndPortalNetID.Serialize(writer);
            writer.Write(FrameStart);
            writer.WriteCompact(EntryPoint);
        }

        /// <summary>
        /// Returns the instance to the state of a freshly constructed one.
        /// </summary>
        public void Clear()
        {
            StartPortalNetID.Invalidate();
            EndPortalNetID.Invalidate();
            FrameStart = 0;
            EntryPoint = Vector3.zero;
        }

        /// <summary>
        /// Each comparison runs and is ORed in, so every differing field is copied before the
        /// method returns true.
        /// </summary>
        public bool CopyChangesTo(PortalData copyTo)
        {
            bool hasChanged = StartPortalNetID.CopyChangesTo(copyTo.StartPortalNetID);
            hasChanged |= EndPortalNetID.CopyChangesTo(copyTo.EndPortalNetID);

            bool hasFrameStartChanged = false;
            if (FrameStart != copyTo.FrameStart)
            {
                copyTo.FrameStart = FrameStart;
                hasFrameStartChanged = true;
            }
            hasChanged |= hasFrameStartChanged;

            bool hasEntryPointChanged = false;
            if (EntryPoint != copyTo.EntryPoint)
            {
                copyTo.EntryPoint = EntryPoint;
                hasEntryPointChanged = true;
            }
            hasChanged |= hasEntryPointChanged;

            return hasChanged;
        }

        /// <summary>
        /// Same comparison as Equals without the null and reference checks, so other must not be
        /// null.
        /// </summary>
        public bool EssentialDataEqual(PortalData other)
        {
            return StartPortalNetID.Equals(other.StartPortalNetID) &&
                   EndPortalNetID.Equals(other.EndPortalNetID) &&
                   FrameStart.Equals(other.FrameStart);
        }
    }
}

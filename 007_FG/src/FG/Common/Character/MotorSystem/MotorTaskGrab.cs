/*
 * Grab task holding one grab target that is synced over the network and reassigned by the local
 * player. LocalPlayerTryToReassignTarget decides whether a new target replaces the current one. It
 * uses the frame of the last accepted change and the numeric order of GrabTarget.Type values as
 * priority. The mantle code here calls it with type Mantle. Serialization sends the target only
 * when its type is not None, behind a boolean flag.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using MIVAREX.Utility;

namespace FG.Common.Character.MotorSystem
{
    public class MotorTaskGrab : MotorTask
    {
        public readonly GrabTarget target = new GrabTarget();

        /// <summary>
        /// Frame of the last accepted local change. It starts at 0, so a first call with any
        /// positive frame takes the later-frame branch.
        /// </summary>
        private int _lastTargetChangeFrameOnlyLocalPlayer = 0;

        /// <summary>
        /// Let the player change its own grab actions
        /// </summary>
        public bool LocalPlayerTryToReassignTarget(GrabTarget newTarget, GrabTarget.Type interactionSource, int currentLocalFrame, bool force = false, bool detailedLogs = false)
        {
            string oldTargetString = null;
            if(detailedLogs)
            {
                oldTargetString = target.ToString();
            }

            bool hasChanged = false;
            // force copies the new target over without frame or priority checks, and the frame is
            // still recorded below.
            if (force)
            {
                newTarget.CopyChangesTo(target);
                hasChanged = true;
            }
            else
            {
                // On a frame later than the last change the priority rules apply. A call on an
                // earlier frame matches neither branch and changes nothing.
                if (currentLocalFrame > _lastTargetChangeFrameOnlyLocalPlayer)
                {
                    // The current one being assigned is None.
                    if (newTarget.TargetType == GrabTarget.Type.None)
                    {
                        // B1. The input from MotorFunctionOut is of the source.
                        if (target.TargetType == interactionSource)
                        {
                            // Reached only when the new target is None and the current type equals
                            // interactionSource, so a source can release only a target of its own
                            // type. ClearTask here clears only the target, leaving other task
                            // fields such as isRequested as they are.
                            ClearTask();
                            hasChanged = true;
                        }
                        else
                        {
                        }
                    }
                    // The current one assigned wasn't None
                    else
                    {
                        // A1. Previous one were the same, we can reassign it.
                        if (target.TargetType == newTarget.TargetType)
                        {
                            // A target of the same type is refreshed in place with the new data.
                            newTarget.CopyChangesTo(target);
                            hasChanged = true;
                        }
                        // A2. Previous one was empty, assign
                        else if (target.TargetType == GrabTarget.Type.None)
                        {
                            newTarget.CopyChangesTo(target);
                            hasChanged = true;
                        }
                        // A3. Previous one has higher priority, override
                        else if (newTarget.TargetType > target.TargetType)
                        {
                            // Priority is the enum order. A new type with a greater value replaces
                            // the current one; a smaller value leaves it untouched and returns
                            // false.
                            newTarget.CopyChangesTo(target);
                            hasChanged = true;
                        }
                        // A4. Previous one has lower priority we do not override
                        else
                        {

                        }
                    }
                }
                else if (currentLocalFrame == _lastTargetChangeFrameOnlyLocalPlayer)
                {
                    // A5. If the target was none. We should assign to something instead of none.
                    if (target.TargetType == GrabTarget.Type.None && newTarget.TargetType != GrabTarget.Type.None)
                    {
                        // On the same frame as the last change, only filling a None target is
                        // allowed. A second caller in that frame cannot displace the first,
                        // whatever its priority.
                        newTarget.CopyChangesTo(target);
                        hasChanged = true;
                    }
                    else
                    {
                    }
                }
            }

            if (hasChanged)
            {
                // Recording the frame is what lets the same-frame rule above hold back later
                // callers in this frame.
                _lastTargetChangeFrameOnlyLocalPlayer = currentLocalFrame;

                if (detailedLogs)
                {
                    GDbg.DebugLogWarning($"Grab Task: LocalPlayerTryToReassignTarget({force}) -> new {target} / old {oldTargetString}");
                }
            }

            // OfflineMotorFunctionMantle.CanHang treats a false result as a failed hang and clears
            // its own target.
            return hasChanged;
        }

        protected override void ClearTask()
        {
            target.Clear();
        }

        public override string ToString()
        {
            return $"grab={target} cachedPos={target.CachedLocalPosition} cachedDir={target.CachedLocalDirection}";
        }

        public override void Deserialize(NetworkReader reader)
        {
            // Cleared before reading, so a false hasTarget flag leaves the target cleared rather
            // than holding values from a previous message.
            target.Clear();
            base.Deserialize(reader);

            var hasTarget = reader.ReadBoolean();
            if (hasTarget)
            {
                target.Deserialize(reader);
            }
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);
            // A None target is sent as a single false flag with no target bytes. Deserialize
            // mirrors this order.
            var hasTarget = target.TargetType != GrabTarget.Type.None;
            writer.Write(hasTarget);
            if (hasTarget)
            {
                target.Serialize(writer);
            }
        }

        public override bool CopyChangesTo(MotorTask copyTo, out SnapshotChange? overrideImportance)
        {
            bool added = base.CopyChangesTo(copyTo, out overrideImportance);
            var other = (MotorTaskGrab)copyTo;
            added |= target.CopyChangesTo(other.target);
            return added;
        }

        public override void NetworkSnapshotCopyTo(MotorTask copyTo)
        {
            base.NetworkSnapshotCopyTo(copyTo);
            var other = (MotorTaskGrab)copyTo;
            target.NetworkSnapshotCopyTo(other.target);
        }
    }
}

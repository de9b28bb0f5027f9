/*
 * Holds a free-movement input vector for a no-clip motor task and derives from it whether
 * horizontal and vertical movement are wanted. Every write through DesiredMove clamps each axis to
 * [-1, 1] and recomputes the two flags, which keeps the flags consistent with the vector.
 * Deserialize, CopyChangesTo, NetworkSnapshotCopyTo and ClearTask all write through that setter,
 * except for the zeroing branch in Deserialize, which sets the same values directly. On the wire,
 * the vector is sent only when a flag is set, packed as one byte per axis.
 */
using MIVAREX.Utility;
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace FG.Common.Character
{
    public class MotorTaskNoClip : MotorSystem.MotorTask
    {
        /// <summary>
        /// An axis counts as movement only when its absolute value is strictly above this, so an
        /// axis of exactly 0.001 does not count.
        /// </summary>
        public static readonly float DesiredMoveAxisThreshold = 0.001f;
        private Vector3 _desiredMove = Vector3.zero;
        private bool _shouldVerticallyMove = false;
        private bool _shouldHorizontallyMove = false;

        public override string ToString()
        {
            return $"noClip:{isRequested}, desiredMove={_desiredMove}";
        }

        public Vector3 DesiredMove
        {
            get
            {
                return _desiredMove;
            }
            set
            {
                _desiredMove = value;
                _desiredMove.x = Mathf.Clamp(_desiredMove.x, -1f, 1f);
                _desiredMove.y = Mathf.Clamp(_desiredMove.y, -1f, 1f);
                _desiredMove.z = Mathf.Clamp(_desiredMove.z, -1f, 1f);

                // Horizontal covers x and z together, so (0, 0, 0.5) sets only the horizontal
                // flag, while (0, -1, 0) sets only the vertical one.
                _shouldHorizontallyMove = Mathf.Abs(_desiredMove.x) > MotorTaskNoClip.DesiredMoveAxisThreshold || Mathf.Abs(_desiredMove.z) > MotorTaskNoClip.DesiredMoveAxisThreshold;
                _shouldVerticallyMove = Mathf.Abs(_desiredMove.y) > MotorTaskNoClip.DesiredMoveAxisThreshold;
            }
        }

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);
            bool hasDesiredMove = reader.ReadBoolean();
            if (hasDesiredMove)
            {
                DesiredMove = new Vector3(
                    Maths.ByteToFloat(reader.ReadByte(), -1f, 1f),
                    Maths.ByteToFloat(reader.ReadByte(), -1f, 1f),
                    Maths.ByteToFloat(reader.ReadByte(), -1f, 1f));
            }
            else
            {
                _desiredMove = Vector3.zero;
                _shouldHorizontallyMove = false;
                _shouldVerticallyMove = false;
            }
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);
            // A vector whose axes all fall within the threshold, such as (0.0005, 0, 0), is sent
            // as a lone false, and the receiver then holds exactly zero.
            bool hasDesiredMove = _shouldHorizontallyMove || _shouldVerticallyMove;
            writer.Write(hasDesiredMove);
            if (hasDesiredMove)
            {
                writer.Write(Maths.FloatToByte(DesiredMove.x, -1f, 1f));
                writer.Write(Maths.FloatToByte(DesiredMove.y, -1f, 1f));
                writer.Write(Maths.FloatToByte(DesiredMove.z, -1f, 1f));
            }
        }

        public override bool CopyChangesTo(MotorSystem.MotorTask copyTo, out SnapshotChange? overrideImportance)
        {
            bool changed = base.CopyChangesTo(copyTo, out overrideImportance);

            MotorTaskNoClip noClipTypedCopyTo = (MotorTaskNoClip)copyTo;

            // Vector3.Equals compares components exactly, so any difference marks a change, and
            // assigning through the setter also refreshes the target's flags.
            if (!DesiredMove.Equals(noClipTypedCopyTo.DesiredMove))
            {
                noClipTypedCopyTo.DesiredMove = DesiredMove;
                changed = true;
            }

            return changed;
        }

        public override void NetworkSnapshotCopyTo(MotorSystem.MotorTask copyTo)
        {
            base.NetworkSnapshotCopyTo(copyTo);

            MotorTaskNoClip copyToTask = (MotorTaskNoClip)copyTo;

            copyToTask.DesiredMove = this._desiredMove;
        }


        protected override void ClearTask()
        {
            DesiredMove = Vector3.zero;
        }

        public bool ShouldVerticallyMove
        {
            get
            {
                return _shouldVerticallyMove;
            }
        }

        public bool ShouldHorizontallyMove
        {
            get
            {
                return _shouldHorizontallyMove;
            }
        }
    }
}

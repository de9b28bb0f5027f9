/*
 * Movement input task storing a horizontal direction. The DesiredMove setter clamps x and z to
 * [-1, 1], zeroes y and caches ShouldMove. Deserialize, change copying, snapshot copying and
 * clearing all assign through that setter, so they keep these rules. On the wire each axis is
 * packed into one byte over the range [-1, 1].
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using MIVAREX.Utility;

namespace FG.Common.Character.MotorSystem
{
    /// <summary>
    /// Amount of movement input, expressed as a vector (as opposed to polar)
    /// </summary>
    public class MotorTaskMove : MotorTask
    {
        private Vector3 _desiredMove;
        private bool _shouldMove;

        public Vector3 DesiredMove
        {
            get
            {
                return _desiredMove;
            }
            set
            {
                _desiredMove = value;
                // Example: assigning (1.5, 2, -0.3) stores (1, 0, -0.3) with ShouldMove true;
                // assigning (0, 5, 0) stores zero with ShouldMove false.
                _desiredMove.x = Mathf.Clamp(_desiredMove.x, -1f, 1f);
                _desiredMove.y = 0f;
                _desiredMove.z = Mathf.Clamp(_desiredMove.z, -1f, 1f);
                // Any nonzero x or z counts, however small; the mantle climb-up state cancels on
                // this flag once its minimum duration has passed.
                _shouldMove = (_desiredMove.x != 0f || _desiredMove.z != 0f);
            }
        }

        public bool ShouldMove
        {
            get
            {
                return _shouldMove;
            }
        }

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);

            // Only x and z travel on the wire; y is rebuilt as 0. The read order must match
            // Serialize: x then z.
            var tempDesiredMove = new Vector3(reader.ReadByte().ByteToFloat(-1f, 1f), 0f, reader.ReadByte().ByteToFloat(-1f, 1f));

            // The check only logs a warning. The setter on the next line still clamps the value.
            RunServerCheck(tempDesiredMove);

            DesiredMove = tempDesiredMove;
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);
            writer.Write(DesiredMove.x.FloatToByte(-1f, 1f));
            writer.Write(DesiredMove.z.FloatToByte(-1f, 1f));
        }

        public override bool CopyChangesTo(MotorTask copyTo, out SnapshotChange? overrideImportance)
        {
            bool added = base.CopyChangesTo(copyTo, out overrideImportance);
            var other = (MotorTaskMove)copyTo;
            // Vector3.Equals compares components exactly, so any difference, however small,
            // triggers a copy.
            if(!DesiredMove.Equals(other.DesiredMove))
            {
                other.DesiredMove = DesiredMove;
                added = true;
            }
            return added;
        }

        public override void NetworkSnapshotCopyTo(MotorTask copyTo)
        {
            base.NetworkSnapshotCopyTo(copyTo);
            var other = (MotorTaskMove)copyTo;
            other.DesiredMove = _desiredMove;
        }

        protected override void ClearTask()
        {
            DesiredMove = Vector3.zero;
        }

        private void RunServerCheck(Vector3 desiredMove)
        {
            if (Mathf.Abs(desiredMove.x) > 1f || Mathf.Abs(desiredMove.y) > 0f || Mathf.Abs(desiredMove.z) > 1f)
            {
                Debug.LogWarning("DesiredMove Vector provided in MotorTaskMove is Invalid!");
            }
        }
    }
}

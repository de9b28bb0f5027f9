/*
 * Base for one motor task: a request flag plus subclass data that is serialized and copied between
 * snapshot collections. Equality and hashing look only at taskType and isRequested. Two tasks of
 * the same type whose other subclass fields differ still compare equal.
 */
using System;
using UnityEngine.Networking;

namespace FG.Common.Character.MotorSystem
{
    public abstract class MotorTask : IEquatable<MotorTask>
    {
        internal MotorTaskType taskType;

        private bool _isRequested = false;

        public bool isRequested
        {
            get
            {
                return _isRequested;
            }

            set
            {
                if (_isRequested == value)
                    return;

                _isRequested = value;
                // ClearTask runs once on each change from true to false. Setting the same value
                // again does nothing.
                if (!value)
                    ClearTask();
            }
        }

        public virtual bool ForceNetworkSyncWhileActive { get; } = false;

        protected virtual void ClearTask()
        {
        }

        public virtual void Deserialize(NetworkReader reader)
        {
        }

        public virtual void Serialize(NetworkWriter writer)
        {
        }

        public MotorTask Copy()
        {
            // MemberwiseClone makes a shallow copy, so any reference-type fields in a subclass are
            // shared with the original.
            return (MotorTask)MemberwiseClone();
        }

        /// <summary>
        /// Copy motor tasks over, the entire motor task won't be copied.
        /// Instead, the variables that need to be buffered will be copied.
        /// </summary>
        /// <param name="copyTo"></param>
        public virtual void NetworkSnapshotCopyTo(MotorTask copyTo)
        {
            if (_isRequested != copyTo._isRequested)
                copyTo.isRequested = _isRequested;
        }

        public virtual bool CopyChangesTo(MotorTask copyTo, out SnapshotChange? overrideImportance)
        {
            overrideImportance = null;

            // Returns true only when the flag differed. The base never sets an override, so the
            // collection falls back to its per-task table.
            if (isRequested != copyTo.isRequested)
            {
                copyTo.isRequested = isRequested;
                return true;
            }

            return false;
        }

        public bool Equals(MotorTask other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return taskType == other.taskType &&
                   isRequested == other.isRequested;
        }

        public override bool Equals(object obj)
        {
            MotorTask motorTask = obj as MotorTask;

            return Equals(motorTask);
        }

        public override int GetHashCode()
        {
            return ((int)taskType * 397) ^ isRequested.GetHashCode();
        }

        public override string ToString()
        {
            return String.Empty;
        }
    }
}

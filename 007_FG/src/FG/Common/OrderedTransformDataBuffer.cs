namespace FG.Common
{
    using System;
    using System.Collections.Generic;
    using MIVAREX.Utility;

    /// <summary>
    /// Timestamped TransformData
    /// </summary>
    public struct TimedTransformData : IComparable<TimedTransformData>
    {
        public TransformData data;
        public float timestamp;
        public TransformFlags flags;
        public uint localFrameNumber;

        public int CompareTo(TimedTransformData other)
        {
            // Ordering is by timestamp only, so equal timestamps compare as equal regardless of
            // the data they carry.
            return timestamp.CompareTo(other.timestamp);
        }

        public override string ToString()
        {
            return string.Format("<t={0} pos={1} rot={2} vel={3} avel={4} flags={5}>",
                timestamp, data.position, data.rotation, data.velocity, data.angularVelocity, flags);
        }

    }

    /// <summary>
    /// Helper to sort snapshots by timestamp, and manage trimming the buffer.
    /// </summary>
    public class OrderedTransformDataBuffer
    {
        public OrderedTransformDataBuffer(int maxExpectedSnapshots)
        {
            _receivedSnapshots = new List<TimedTransformData>(maxExpectedSnapshots);

            // On a freshly created buffer this check always passes because the list is empty.
            VerifySnapshotOrdering();
        }

        #region Public properties
        public int Count => _receivedSnapshots.Count;

        public IEnumerable<TimedTransformData> Values => _receivedSnapshots.AsReadOnly();

        public float TimeOfLastSnapshot
        {
            get
            {
                if (_receivedSnapshots.Count > 0)
                {
                    // The list is kept sorted, so the last element is the newest. An empty buffer
                    // returns NaN, and any comparison with NaN is false.
                    return _receivedSnapshots[_receivedSnapshots.Count - 1].timestamp;
                }
                else
                {
                    return float.NaN;
                }
                
            }
        }

        #endregion

        #region Public methods
        public void Clear()
        {
            _receivedSnapshots.Clear();
        }

        /// <summary>
        /// Sort by timestamp -  we DO attempt sequencing of any discovered order violations.
        /// (However, we don't de-duplicate, nor attempt forward/backward unreliable messages in
        /// order - think of the available bandwidth for those, especially for those with connection
        /// by phone users.
        /// </summary>
        /// <remarks>In many cases we will already be receiving timestamped ordered messages, so
        /// performance considerations are more important - most messages will just avoid all of the swaps -
        /// see the MIVAREX.Utility implementation for more details and asserts included.</remarks> 
        public void AddSorted(TimedTransformData snapShot)
        {
            UtilityList.AddSorted(_receivedSnapshots, snapShot);

            // Checks the whole list on every insert, so each add costs time proportional to the
            // buffer size. Out-of-order data throws ArgumentOutOfRangeException.
            VerifySnapshotOrdering();
        }

        public bool TryGetFirstSnapshotAfter(float time, out TimedTransformData result)
        {
            for (var i = 0; i < _receivedSnapshots.Count; i++)
            {
                // A strict greater-than is used here. Together with the less-than-or-equal test
                // below, a snapshot exactly at the given time counts as the earlier bracket, never
                // the later one.
                if (_receivedSnapshots[i].timestamp > time)
                {
                    result = _receivedSnapshots[i];
                    return true;
                }
            }

            result = new TimedTransformData();
            return false;
        }

        public bool TryGetLastSnapshotNoLaterThan(float time, out TimedTransformData result)
        {
            for (var i = _receivedSnapshots.Count - 1; 0 <= i; i--)
            {
                if (_receivedSnapshots[i].timestamp <= time)
                {
                    result = _receivedSnapshots[i];
                    return true;
                }
            }

            result = new TimedTransformData();
            return false;
        }

        /// <summary>
        /// Removes snapshots older than 'time' param and is not the most recent snapshot
        /// 
        /// More so, we keep the most recent past state and the following future state
        /// for the purposes of interpolation
        /// </summary>
        /// <param name="time">Timestamp for which snapshots more recently occurring timestamps are kept</param>
        public void RemoveSurplusSnapshots(float time)
        {
            // Fewer than three snapshots are never trimmed.
            if (_receivedSnapshots.Count < 3)
            {
                return;
            }

            var indexLastSkipped = -1;
            for (var i = 0; i < _receivedSnapshots.Count; i++)
            {
                if (_receivedSnapshots[i].timestamp < time)
                {
                    indexLastSkipped = i;
                }
                else
                {
                    break;
                }
            }

            // we need at least two spare values for an interpolation to be valid
            if (indexLastSkipped > 2)
            {
                _receivedSnapshots.RemoveRange(0, indexLastSkipped - 2);
            }
        }

        /// <summary>
        /// Checks that the snapshots are ordered the correct way. Valid sequencing is a basic
        /// expectation of later use, and a failure indicates a serious problem.
        /// Future optimisation can be done on it
        /// </summary>
        public void VerifySnapshotOrdering()
        {
            var lastTimestamp = float.NegativeInfinity;
            foreach (var snapshot in _receivedSnapshots)
            {
                if (snapshot.timestamp < lastTimestamp)
                    throw new ArgumentOutOfRangeException("Snapshot was not in time order!");

                lastTimestamp = snapshot.timestamp;
            }
        }

        public IEnumerable<TimedTransformData> GetSnapshots()
        {
            // Returns the live list, not a read-only view like Values, so callers can modify it
            // and break the ordering.
            return _receivedSnapshots;
        }

        /// <summary>
        /// Calculates the number of snapshots in the buffer that are older than time t
        /// Useful for testing buffer integrity, but reasonably slow
        /// </summary>
        /// <param name="t">Timestamp</param>
        public int CountSpareSnapshots(float t)
        {
            for (var i = 0; i < _receivedSnapshots.Count; i++)
            {
                if (_receivedSnapshots[i].timestamp > t)
                {
                    // Despite the summary, this counts snapshots after the first one newer than t.
                    // For example, with timestamps 1, 2, 3, 4 and t = 1.5, the result is 2. If
                    // none are newer than t, it returns 0.
                    return _receivedSnapshots.Count - (i + 1);
                }
            }

            return 0;
        }
        #endregion

        #region Data member
        private readonly List<TimedTransformData> _receivedSnapshots;
        #endregion
    }
}

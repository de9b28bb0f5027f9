/*
 * Tracks retries for one network request. The count starts at the number of configured wait
 * durations, and each ConsumeRetryGetWaitDuration call spends one retry and returns how long to
 * wait. The factory hands out states with the 0.5, 5 and 15 second schedule or with none.
 */
using JetBrains.Annotations;

namespace FG.Common.UGCNetworking
{
    public class UGCNetworkRetryState
    {
        private readonly float[] _retryWaitDurations;

        public int NumRetriesRemaining { get; private set; }

        public UGCNetworkRetryState([NotNull] float[] retryWaitDurations)
        {
            this._retryWaitDurations = retryWaitDurations;
            NumRetriesRemaining = _retryWaitDurations.Length;
        }

        public float ConsumeRetryGetWaitDuration()
        {
            // The count drops before indexing. With {0.5, 5, 15}, the first call leaves 2 and
            // returns index 0 (0.5s), the second returns index 1 (5s), and the third hits zero and
            // returns the last value (15s).
            NumRetriesRemaining -= 1;

            if (HasConsumedAllRetries)
            {
                // With no configured durations, the first call drops the count to -1 and returns
                // the 1-second fallback.
                return _retryWaitDurations.Length > 0 ? _retryWaitDurations[_retryWaitDurations.Length - 1] : 1f;
            }
            return _retryWaitDurations[_retryWaitDurations.Length - NumRetriesRemaining - 1];
        }

        public bool HasConsumedAllRetries => NumRetriesRemaining <= 0;
    }

    public static class UGCNetworkRetryStateFactory
    {
        private static readonly float[] RetryWaitDurations = {0.5f, 5f, 15f};
        private static readonly float[] NoRetryWaitDurations = new float[0];

        public static UGCNetworkRetryState CreateStateUsingRetries()
        {
            return new UGCNetworkRetryState(RetryWaitDurations);
        }

        /// <summary>
        /// Starts with zero retries, so HasConsumedAllRetries is already true before any call.
        /// </summary>
        public static UGCNetworkRetryState CreateStateWithoutRetries()
        {
            return new UGCNetworkRetryState(NoRetryWaitDurations);
        }
    }
}

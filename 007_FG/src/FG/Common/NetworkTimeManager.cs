namespace FG.Common
{
    using MIVAREX.Utility;
    using UnityEngine;

    /// <summary>
    /// Interface for managing an estimate of remote time, based on 
    /// the snapshot timestamps the server has included in updates
    /// </summary>
    /// <remarks>
    /// <para>
    /// Incoming timestamp registrations are drastically smoothed,
    /// so emphasis is placed on inner-timeline snapshot interpolation,
    /// and updated sparingly. This value has a lot of uses internally for more accurate
    /// adjustment of other remote objects, such as spectators and enemies, and so needs
    /// to be low-noise.
    /// </para>
    /// <para>
    /// The estimate should always be ahead or on par with the latest received timestamp,
    /// and it is extrapolated forward in time at every update inbetween registrations.
    /// </para>
    /// </remarks>
    public class NetworkTimeManager
    {
        private const float MinTimeAdvanceFactor = 0.6f; //< Prevent time from running too slow
        private const float MaxTimeAdvanceFactor = 2f; //< Prevent time from running too fast

        private const float RoundTripEstimate = 0.05f; //< Default uncertainty, if we don't have actual measurements

        /// <summary>
        /// Becomes later over time, based upon extrapolations.
        /// </summary>
        public float EstimatedRemoteTimeNow
        {
            // We intend ExtrapolatedRemoteTime to mean "the best guess for remote time now," which if measurements
            // are slow, does mean we're slightly behind the server.
            // The server doesn't predict space/time from some past point, it does the physics "live", people can and
            // do claim it doesn't result in responding to current position with current action.
            // So, we could compensate for approximately half of RTT if it's available to be closer to reality.
            get
            {
                // Until a round trip has been measured, a 0.05 second lead is assumed. After that,
                // half the average round trip is used, so a 0.1 second average adds 0.05 seconds.
                float oneWayEstimate = _roundTripAverage.Empty ?
                    RoundTripEstimate : _roundTripAverage.Average * 0.5f;
                return _extrapolatedRemoteTimestamp._timestamp + oneWayEstimate;
            }
        }

        /// <summary>
        /// Extrapolated timestamp of time remote, allowing tracking time cheaply inbetween timestamp registrations
        /// </summary>>
        /// <remarks>This effectively acts as a "Now" for the remote state time, very quickly responding to timeline updates.
        /// It's useful information, but highly jittery</remarks>
        public float ExtrapolatedRemoteTime => _extrapolatedRemoteTimestamp._timestamp;

        /// <summary>
        /// Smoothed time estimate based on the extrapolated state time.
        /// Slower to react to large corrections, and designed to ease corrections
        /// by gradually accelerating/decelerating time to meet the updated timestamp
        /// </summary>
        public float SmoothedExtrapolatedRemoteTime
        {
            get
            {
                return _smoothedExtrapolatedRemoteTime;
            }
            private set
            {
                // The setter records the size of the change, so assigning the same value twice
                // leaves a step of zero.
                _smoothedExtrapolatedRemoteTimeStep = value - _smoothedExtrapolatedRemoteTime;
                _smoothedExtrapolatedRemoteTime = value;
            }
        }

        public float SmoothedExtrapolatedRemoteTimeStep => _smoothedExtrapolatedRemoteTimeStep;

        public float SmoothedTimeError => _smoothedExtrapolatedRemoteTime - _extrapolatedRemoteTimestamp._timestamp;

        public NetworkTimeManager(float initialRemoteTime)
        {
            ResetToNewRemoteTime(initialRemoteTime);
        }

        public void UpdateSimulationTime(float localTimeElapsed)
        {
            // The elapsed time is also a divisor in UpdateSmoothedTime, so a zero step would
            // divide by zero.
            GDbg.assert(localTimeElapsed > 0, "NetworkTimeManager was not given a positive amount of time to advance");

            _extrapolatedRemoteTimestamp._timestamp += localTimeElapsed;
            UpdateSmoothedTime(localTimeElapsed);
        }

        public void RegisterRemoteTimestamp(Timestamp snapshotTimestamp)
        {
            // Timestamps that are older or equal are ignored, so replayed or late snapshots never
            // move the estimate backwards.
            if (_latestRemoteTimestamp.IsOlderThan(snapshotTimestamp))
            {
                // This is checked before the assignment, so the logged error is measured against
                // the pre-update extrapolation.
                ConsiderLoggingSyncWarning(snapshotTimestamp);
                _latestRemoteTimestamp = snapshotTimestamp;
                _extrapolatedRemoteTimestamp = _latestRemoteTimestamp;
            }
        }

        public void RegisterRoundTripTime(float roundTripDurationSeconds)
        {
            _roundTripAverage.Add(roundTripDurationSeconds);
        }

        public void ResetToNewRemoteTime(float newTime)
        {
            _latestRemoteTimestamp._timestamp = newTime;
            _extrapolatedRemoteTimestamp._timestamp = newTime;
            // Goes through the property setter, so the recorded step becomes the jump to newTime.
            SmoothedExtrapolatedRemoteTime = newTime;

            _roundTripAverage.Reset();
        }

        private void UpdateSmoothedTime(float localTimeElapsed)
        {
            float timeDifference = _extrapolatedRemoteTimestamp._timestamp - _smoothedExtrapolatedRemoteTime;
            // A ratio of 1 means the smoothed time is exactly one tick behind the target. Values
            // above 1 speed it up, and values below 1 slow it down.
            float timeDifferenceProportion = timeDifference / localTimeElapsed;
            float adaptedTimeStep = DetermineClampedTimeStep(localTimeElapsed, timeDifferenceProportion);
            SmoothedExtrapolatedRemoteTime += adaptedTimeStep;
        }

        /// <summary>
        /// Determines a sensible timestep to advance by using a logistic function,
        /// with a range doubled and shifted, using the passed proportion as the input.
        /// </summary>
        /// <param name="localTimeElapsed">Realtime elapsed for this tick</param>
        /// <param name="timeDifferenceProportion">For a given localTimeElapsed, this represents how much
        /// space we travel in time relative to a 1:1 ratio - applying timeDifferenceProportion time over
        /// localTimeElapsed. The adaptedTimeStep returned will accelerate towards this by up to 2x.</param>
        private float DetermineClampedTimeStep(float localTimeElapsed, float timeDifferenceProportion)
        {
            // Skew range of timeDifferenceProportion values to -1f:1f
            // "skewFactor" was found experimentally
            float logisticPoint = (timeDifferenceProportion - 1f) * 0.65f;

            // Get the output of the logistic at the point relative to these constrained skewed values
            // 2 * Logistic, to cover requested range [0:2] before adjustment
            float newScale = Maths.Logistic(logisticPoint) * 2;

            // Scale time by output of the logistic function
            float adaptedTimeStep = newScale * localTimeElapsed;

            // Cap the minimum time advance - we don't want to slow down too much
            float minTimeAdvance = MinTimeAdvanceFactor * localTimeElapsed;

            // Cap the maximum time advance - going too fast distorts sequence issues
            float maxTimeAdvance = MaxTimeAdvanceFactor * localTimeElapsed;

            // The clamp keeps the step between 0.6 and 2 times the elapsed time, so the smoothed
            // time always moves forward and never jumps more than double. For example, a 0.016
            // second tick gives between 0.0096 and 0.032 seconds.
            float clampedOutput = Mathf.Clamp(adaptedTimeStep, minTimeAdvance, maxTimeAdvance);
            GDbg.assert(clampedOutput > 0);

            return clampedOutput;
        }

        private void ConsiderLoggingSyncWarning(Timestamp snapshotTimestamp)
        {
            float currentRealtime = Time.realtimeSinceStartup;

            // Don't spam things to the log
            if (_lastReportedErrorTime < (currentRealtime - 1f))
            {
                float syncError = snapshotTimestamp._timestamp - _extrapolatedRemoteTimestamp._timestamp;

                if (Mathf.Abs(syncError) >= 0.75f)
                {
                    Debug.LogWarningFormat("[NetworkTimeManager] RegisterRemoteTimestamp - significant error of {0} relative to server time", syncError);
                    _lastReportedErrorTime = currentRealtime;
                }
            }
        }

        private Timestamp _latestRemoteTimestamp;
        private Timestamp _extrapolatedRemoteTimestamp;
        private float _smoothedExtrapolatedRemoteTime;
        
        // Record the step for last change in time, primarily for logging/debugging
        private float _smoothedExtrapolatedRemoteTimeStep;

        private float _lastReportedErrorTime = float.NegativeInfinity;

        private CircularAverage _roundTripAverage = new CircularAverage( roundTripMeasurementsToKeep);
        /// <summary>
        /// The constant is initialised at compile time, so its use in the field initialiser above
        /// is valid despite the order.
        /// </summary>
        private const int roundTripMeasurementsToKeep = 5;
    }
}

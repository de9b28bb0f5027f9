namespace FG.Common
{
    /// <summary>
    /// Counts events making a running average of the number of events that have happened per second.
    /// </summary>
    public class AveragedCountAccumulator
    {
        //Length of time to accumulate events for before ticking the buffer.
        private const float MeasurementPeriodS = 1f;
        //Number of values to retain to average counts. E.g.: if 5 then we'll average the counts across 5 seconds.
        private const int EventCount = 5;
        //Accumulator scale factor; this could be derived from the above two constants but they'll remain fixed for now.
        private const float AccumulatorMultiplier = 0.2f;
    
        /// <summary>
        /// Time left in the current period. It can go negative before the tick.
        /// </summary>
        private float _measurementTimeRemaining = MeasurementPeriodS;
        private int _eventAccumulator = 0; //No. of events in the current measurement period.
        private int _nextMeasurementIndex = 0; //Index in the event count buffer; that we're currently measuring.
        private readonly int[] _eventCounts = new int[EventCount]; //Buffer of event counts per measurement period.
    
        /// <summary>
        /// Updates our measurements looking for when we've exhausted the current measurement period.
        /// </summary>
        public void Update(float time)
        {
            _measurementTimeRemaining -= time;
            // Only one period is committed per call. A long frame covering several periods adds
            // them up over the next calls.
            if (_measurementTimeRemaining <= 0f)
            {
                RecordEventsForPeriod();
                // Adding keeps any overshoot. E.g. -0.1 becomes 0.9, so the next period is
                // shortened to match.
                _measurementTimeRemaining += MeasurementPeriodS; //Don't reset simply, in case per-frame execution rate drifts longer than measurement periods.
            }
        }
    
        /// <summary>
        /// Gets the current running average.
        /// </summary>
        public float Average
        {
            // Sums the five buffered periods and scales by 0.2. E.g. counts 3,5,4,6,2 give 20 *
            // 0.2 = 4 events per second.
            get
            {
                // Slots not yet filled count as zero, so the average reads low for the first five
                // seconds.
                var accumulator = 0f;
                foreach (var events in _eventCounts)
                {
                    accumulator += events;
                }
            
                accumulator *= AccumulatorMultiplier;
                return accumulator;
            }
        }
    
        /// <summary>
        /// Record an event for measurement.
        /// </summary>
        public void RecordEvent()
        {
            ++_eventAccumulator;
        }

        /// <summary>
        /// Commits the current events to the count buffer. Moves on to the next measurement period.
        /// </summary>
        private void RecordEventsForPeriod()
        {
            _eventCounts[_nextMeasurementIndex] = _eventAccumulator;
            _eventAccumulator = 0;
            // Ring buffer. The oldest period's slot is overwritten next.
            _nextMeasurementIndex = (_nextMeasurementIndex + 1) % _eventCounts.Length;
        }
    }
}

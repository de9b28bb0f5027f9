using UnityEngine;

namespace Catapult.Analytics.Batching
{
    /// <summary>
    /// Decides when the current batch is sent: by size (ShouldSendBatch) or by timer (Update).
    /// CanAddAnotherEvent caps the batch size.
    /// </summary>
    public class TimedAnalyticsBatching : IAnalyticsBatching
    {
        public class Settings
        {
            private const float DefaultSendWithFrequencySecs = 20f;
            
            // Send the batch as soon as it reaches AT LEAST this size
            public int SendAtBatchSize = 30;
            public bool SendAtBatchSizeEnabled = true;
            
            // How often to send an analytics batch, measured in seconds
            public float SendWithFrequencySecs = DefaultSendWithFrequencySecs;
            // The timer will not be counted down unless the batch is at least this size
            public int SendWithFrequencyMinBatchSize = 5;
            // An event must be send after this amount of time has passed since the timer started counting down
            public float ForceSendWithFrequencySecs = DefaultSendWithFrequencySecs * 2f;
            // When the min batch size is reached, the timer will increase the remaining time to counting down not
            // reach below this amount passing the event has been added
            public float SendWithFrequencyMinTimeAfterEventAddedSecs = 3f;
            // Only this total amount of can be added when checking to increase the amount of time remaining 
            public float SendWithFrequencyMaxTotalDelaySecs = 6f;

            // Don't allow more events to be added after batch is at least this size and wait until after the batch has
            // been sent
            public int MaxBatchSize = 50;
        }

        private Settings _settings;
        
        private bool _sendBatchOnTimer;
        private bool _forceSendBatchOnTimer;
        private bool _sendDelayHasMaxLimit;
        
        private float _secsUntilNextSend;
        private float _secsUntilNextForceSend;
        
        private float _remainingTotalDelay;
        
        public TimedAnalyticsBatching(Settings settings)
        {
            SetSettings(settings);
        }

        public void SetSettings(Settings settings)
        {
            _settings = settings;

            // A value below float.Epsilon, such as zero or a negative number, turns that timer or
            // the delay cap off.
            _sendBatchOnTimer = _settings.SendWithFrequencySecs >= float.Epsilon;
            _forceSendBatchOnTimer = _settings.ForceSendWithFrequencySecs >= float.Epsilon;
            _sendDelayHasMaxLimit = _settings.SendWithFrequencyMaxTotalDelaySecs >= float.Epsilon;
            
            // Changing settings restarts both timers and the delay budget.
            ResetTimeVars();
        }

        public void Update(float deltaTime, int currentBatchCount, out bool shouldSend)
        {
            var noTimedSendingEnabled = !_sendBatchOnTimer && !_forceSendBatchOnTimer;
            var batchSizeIsZero = currentBatchCount == 0;
            // Timers freeze while the batch is empty; they only restart in OnBatchSent or
            // SetSettings.
            if (noTimedSendingEnabled || batchSizeIsZero)
            {
                shouldSend = false;
                return;
            }
            
            // Counts down whenever the batch is non-empty; the minimum batch size only gates the
            // send decision below.
            if (_sendBatchOnTimer && _secsUntilNextSend > 0f)
            {
                _secsUntilNextSend = Mathf.Max(_secsUntilNextSend - deltaTime, 0f);
            }
            
            if (_forceSendBatchOnTimer && _secsUntilNextForceSend > 0f)
            {
                _secsUntilNextForceSend = Mathf.Max(_secsUntilNextForceSend - deltaTime, 0f);
            }
            
            // if batch size is at least the minimum size for timed sends and there is no time remaining, then
            // we should send
            var shouldSendTimedBatch = _sendBatchOnTimer &&
                                       currentBatchCount >= _settings.SendWithFrequencyMinBatchSize &&
                                       _secsUntilNextSend <= 0f;

            // checking the forced time, unless we are already going to send because of the timed send
            var shouldForceSendTimedBatch = !shouldSendTimedBatch &&
                                            _forceSendBatchOnTimer &&
                                            _secsUntilNextForceSend <= 0f;

            shouldSend = shouldSendTimedBatch || shouldForceSendTimedBatch;
        }

        public bool ShouldSendBatch(int currentBatchCount)
        {
            var checkToSendEnabled = _settings.SendAtBatchSizeEnabled;
            var batchLargeEnough = currentBatchCount >= _settings.SendAtBatchSize;
            return checkToSendEnabled && batchLargeEnough;
        }

        public bool CanAddAnotherEvent(int currentBatchCount)
        {
            // A batch holds at most MaxBatchSize events; with the default of 50, the 51st waits
            // for the next batch.
            return currentBatchCount < _settings.MaxBatchSize;
        }

        public void OnEventAdded(int currentBatchCount)
        {
            var isTimedSendConditionMet = _sendBatchOnTimer && currentBatchCount >= _settings.SendWithFrequencyMinBatchSize;

            // Neither timer is extended once the batch is full, so a full batch is not held back.
            if (isTimedSendConditionMet && currentBatchCount < _settings.MaxBatchSize)
            {
                _secsUntilNextSend = CheckToIncreaseTimeUntilSending(_secsUntilNextSend);
            }

            // The force timer is only extended while the regular timer can't fire, either because
            // it is disabled or because the batch is below its minimum size.
            var isForceSendConditionMet = _forceSendBatchOnTimer &&
                                     (!_sendBatchOnTimer ||
                                      currentBatchCount < _settings.SendWithFrequencyMinBatchSize);
                                      
            if (isForceSendConditionMet && currentBatchCount < _settings.MaxBatchSize)
            {
                _secsUntilNextForceSend = CheckToIncreaseTimeUntilSending(_secsUntilNextForceSend);
            }
        }

        /// <summary>
        /// After an event is added, pushes a nearly expired timer back up to the minimum, paid for
        /// from the total delay budget. With defaults, 1 s left and a budget of 6 becomes 3 s left
        /// with a budget of 4; an event at 0.5 s left then brings it back to 3 s with a budget of
        /// 1.5.
        /// </summary>
        private float CheckToIncreaseTimeUntilSending(float secsRemaining)
        {
            var minDelayAfterAddingEvent = _settings.SendWithFrequencyMinTimeAfterEventAddedSecs;
            var hasNotPassedMinAfterAddingEvent = secsRemaining < minDelayAfterAddingEvent;
            
            if (hasNotPassedMinAfterAddingEvent && 
                (!_sendDelayHasMaxLimit || _remainingTotalDelay > 0f))
            {
                var additionalSecsNeeded = minDelayAfterAddingEvent - secsRemaining;
                // The budget deduction is clamped to what is left, so the budget ends at zero
                // rather than below it.
                if (_sendDelayHasMaxLimit && _remainingTotalDelay < additionalSecsNeeded)
                {
                    additionalSecsNeeded = _remainingTotalDelay;
                }

                _remainingTotalDelay -= additionalSecsNeeded;
                secsRemaining = minDelayAfterAddingEvent;
            }

            return secsRemaining;
        }
        
        public void OnBatchSent()
        {
            ResetTimeVars();
        }
        
        /// <summary>
        /// Restores full timers and the full budget; runs after every send.
        /// </summary>
        private void ResetTimeVars()
        {
            _secsUntilNextSend = _settings.SendWithFrequencySecs;
            _secsUntilNextForceSend = _settings.ForceSendWithFrequencySecs;
            _remainingTotalDelay = _settings.SendWithFrequencyMaxTotalDelaySecs;
        }
    }
}

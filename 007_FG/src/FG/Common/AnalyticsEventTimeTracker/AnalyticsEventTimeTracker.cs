using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Events;
using Rennelor.Strings;
using MIVAREX.Utility;


namespace FG.Common.AnalyticsEventTimeTracker
{
    /// <summary>
    ///     The Analytics Event Time Tracker allows you to register a flow for which multiple steps are available, call a Track on that flow after every step
    ///     and at the end it will log a report on how long did each step take. Additionally the debugging info is only available on Debug
    /// </summary>
    public class AnalyticsEventTimeTracker : IAnalyticsEventTimeTrackerData
    {
        public List<StepTrackedData> Steps { get => _stepsTracked; }
        public bool IsTracking { get => _isTracking; }
        public FinalState FlowFinalState { get => _finalState; }
        public string ErrorReason { get => _errorReason; }
        

        private readonly List<StepTrackedData> _stepsTracked = new List<StepTrackedData>();
        private FinalState _finalState;
        private string _errorReason;
        private string _flowTracked;
        private bool _isTracking;
        private EventSystem.Handle? _flowStepTrackingHandle;
        public Action OnTrackingFinished;

        public AnalyticsEventTimeTracker(string flowTracked)
        {
            _flowTracked = flowTracked;
        }
        
        /// <summary>
        ///  Calling StartTracking subscribes this tracker to a flow. Every time a step is logged using the <see cref="TrackFlowUpdateEvent"/>
        ///  this tracker will listen to it.
        /// </summary>
        public void StartTracking()
        {
            _isTracking = true;
            
            // Registration happens only once, so calling StartTracking again while already
            // tracking does not add a second listener.
            if (!_flowStepTrackingHandle.HasValue)
            {
                _flowStepTrackingHandle = Broadcaster.Instance.Register<FlowStepTrackingUpdateEvent>(OnFlowStepTrackingUpdate);
            }
        }

        /// <summary>
        ///     Clear will reset all data stored in this tracker and deregister it from the <see cref="FlowStepTrackingUpdateEvent"/>
        /// </summary>
        public void Clear()
        {
            _stepsTracked.Clear();
            
            // Clear is also called at the end of every completed flow, so after it the tracker
            // listens to nothing until StartTracking is called again.
            if(_flowStepTrackingHandle.HasValue)
            {
                Broadcaster.Instance.Deregister<FlowStepTrackingUpdateEvent>(OnFlowStepTrackingUpdate);
                _flowStepTrackingHandle = null;
            }
            _isTracking = false;
        }

        /// <summary>
        /// Tracks an event around flows + steps used to monitor analytics around the performance of flows.
        /// It is required that this will only be called after calling the <see cref="StartTracking"/> function first!
        /// </summary>
        public static void TrackFlowUpdateEvent(string trackingFlowId, string flowStepId, string uiId = null, bool isFinal = false, FinalState finalState = FinalState.Success, string errorReason = null)
        {
            FlowStepTrackingUpdateEvent onFlowStepTrackingEvent = new()
            {
                TrackingFlowId = trackingFlowId,
                UIID = uiId,
                FlowStepId = flowStepId,
                IsFinal = isFinal,
                FinalState = finalState,
                ErrorReason = errorReason
            };
            
            // Every registered tracker receives this broadcast, and each one keeps only the events
            // whose flow id matches its own.
            Broadcaster.Instance.Broadcast(onFlowStepTrackingEvent);
        }
        
        /// <summary>
        /// Called when a flow step is completed.
        /// </summary>
        private void OnFlowStepTrackingUpdate(FlowStepTrackingUpdateEvent stepEvent)
        {
            // Events for other flows are ignored, so several trackers with different flow ids can
            // listen at the same time.
            if (_flowTracked == stepEvent.TrackingFlowId)
            {
                // The final step is recorded before the report is built, so the report lists it
                // and its time gap.
                TrackStep(stepEvent.FlowStepId, stepEvent.UIID, stepEvent.IsFinal);

                if (stepEvent.IsFinal)
                {
                    TrackingCompleted(stepEvent);
                }
            }
        }
        
        /// <summary>
        /// Tracks what time the given step was called
        /// </summary>
        private void TrackStep(string stepId, string uiId, bool isFinal)
        {
            // Step ids are expected to be unique within one flow; a repeated id trips this assert.
            GDbg.assert(_stepsTracked == null || _stepsTracked.Where(step => step.StepID == stepId).Count() == 0, null, null);
            
            GDbg.DebugLog("[AnalyticsEventTimeTracker] Step " + stepId + " in UI " + uiId + " logged");
            // UTC time is used so that the differences between steps are not affected by local
            // clock shifts.
            StepTrackedData stepData = new StepTrackedData() { StepID = stepId, UIID = uiId, Time = DateTime.UtcNow, IsFinal = isFinal };
            
            _stepsTracked.Add(stepData);
        }

        /// <summary>
        /// Called when the all flow steps are completed and the logger needs to display the time each step took.
        /// </summary>
        public void TrackingCompleted(FlowStepTrackingUpdateEvent finalEvent)
        {
            // The error reason is kept only when the final state is Error; on any other state the
            // previous value stays.
            _finalState = finalEvent.FinalState;
            if (_finalState == FinalState.Error)
            {
                _errorReason = finalEvent.ErrorReason;
            }

            // The order matters here: the report and the OnTrackingFinished listeners read the
            // steps before Clear empties them.
            LogReport();

            OnTrackingFinished?.Invoke();

            // Always Clear when you're done tracking an event.
            Clear();
        }

        /* Log the final report only on Development Builds, for easier Debug */
        [Conditional("DEBUG")]
        public void LogReport()
        {
            if (Steps.IsNullOrEmpty() == false)
            {
                // Build a report step by step.
                MTStringBuilder builder = MTString.GetBuilderFromPool();
                builder.Append("[AnalyticsEventTimeTracker] StepLoggedReport:\n");
                
                StepTrackedData previousStep = null;
                foreach (StepTrackedData step in Steps)
                {
                    // The first step has no predecessor, so it shows "." instead of an elapsed
                    // time. For steps at 10:00:00 and 10:00:02 the second line reads 00:00:02.
                    string timeDifference = previousStep != null ? MTString.Format("Time since last step: {0}.", step.Time.Subtract(previousStep.Time)) : ".";
                    string uiLogged = step.UIID != null ? MTString.Format("in UI: {0} ", step.UIID) : "";
                    builder.AppendFormat("Step: {0} {1} Time: {2} {3} \n", step.StepID, uiLogged, step.Time, timeDifference);
                
                    if (step.IsFinal)
                    {
                        string reason = (_finalState == FinalState.Error) ? "Reason: " + _errorReason : "";
                        builder.Append(string.Format("\nTracking finished with state: {0}. {1}", _finalState, reason));
                    }
                    
                    previousStep = step;
                }

                // This returns the pooled builder, so the builder must not be used after this
                // line.
                GDbg.DebugLog(builder.ToStringAndReturnToPool(ref builder));
            }
        }
    }
    
    public class FlowStepTrackingUpdateEvent : IEvent
    {
        public string TrackingFlowId;
        public string FlowStepId;
        public string UIID;
        public bool IsFinal;
        public string ErrorReason;
        public FinalState FinalState;
        
        public FlowStepTrackingUpdateEvent() { }

        /// <summary>
        /// Note that here errorReason comes before finalState, which is the opposite order from
        /// TrackFlowUpdateEvent.
        /// </summary>
        public FlowStepTrackingUpdateEvent(string flowId, string stepId, string uiId = null, bool isFinal = false, string errorReason = null,
            FinalState finalState = FinalState.Success)
        {
            TrackingFlowId = flowId;
            FlowStepId = stepId;
            UIID = uiId;
            IsFinal = isFinal;
            ErrorReason = errorReason;
            FinalState = finalState;
        }
    }

    public class StepTrackedData
    {
        public string StepID;
        public string UIID;
        public DateTime Time;
        public bool IsFinal;
    }
}

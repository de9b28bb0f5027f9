/*
 * Records analytics event commands for on-screen inspection as they move from batched to tracked.
 * HandleAnalyticEventBatched appends a command to the batched list. A later tracked report moves
 * it to the tracked list. Pausing snapshots both lists, and the properties return those snapshots
 * while the live lists keep changing underneath. Clearing batched events remembers the cleared
 * commands, so their later tracked reports are dropped instead of reappearing.
 */
using System.Collections.Generic;
using Catapult.Services.Gateway.Protocol.Client;

namespace Catapult.Analytics.Monitoring
{
    public class AnalyticsMonitor : IAnalyticsMonitor
    {
        /// <summary>
        /// While paused, these return the snapshot lists, so readers see a fixed view.
        /// </summary>
        public List<LogAnalyticsEventCommand> BatchedEvents => _isPaused ? _batchedEventsPausedCopy : _batchedEvents;
        public List<LogAnalyticsEventCommand> TrackedEvents => _isPaused ? _trackedEventsPausedCopy : _trackedEvents;
        
        /// <summary>
        /// Commands cleared from the batched view before being tracked. Each entry is consumed by
        /// the first matching tracked report.
        /// </summary>
        private readonly List<LogAnalyticsEventCommand> _ignoredBatchedEvents;
        private readonly List<LogAnalyticsEventCommand> _batchedEvents;
        private readonly List<LogAnalyticsEventCommand> _trackedEvents;

        private bool _isPaused;
        
        private List<LogAnalyticsEventCommand> _batchedEventsPausedCopy;
        private List<LogAnalyticsEventCommand> _trackedEventsPausedCopy;

        public AnalyticsMonitor()
        {
            _ignoredBatchedEvents = new List<LogAnalyticsEventCommand>();
            _batchedEvents = new List<LogAnalyticsEventCommand>();
            _batchedEventsPausedCopy = new List<LogAnalyticsEventCommand>();
            _trackedEvents = new List<LogAnalyticsEventCommand>();
            _trackedEventsPausedCopy = new List<LogAnalyticsEventCommand>();
            
            // Every instance joins the shared tracker and asks for the GUI, which is created at
            // most once.
            AnalyticsMonitorTracker.RegisterMonitor(this);
            AnalyticsMonitorGui.CheckToCreateInstance();
        }

        public void Pause()
        {
            // Repeated calls return early, so the snapshot is the one taken at the first Pause.
            // This matters because the GUI calls Pause on every pass while paused.
            if (_isPaused)
            {
                return;
            }

            _batchedEventsPausedCopy.AddRange(_batchedEvents);
            _trackedEventsPausedCopy.AddRange(_trackedEvents);
            
            _isPaused = true;
        }

        public void Unpause()
        {
            if (!_isPaused)
            {
                return;
            }
            
            _batchedEventsPausedCopy.Clear();
            _trackedEventsPausedCopy.Clear();

            _isPaused = false;
        }

        public void ClearBatchedEvents()
        {
            // Live batched commands go into the ignore list, so a later tracked report for them is
            // discarded.
            _ignoredBatchedEvents.AddRange(_batchedEvents);

            _batchedEvents.Clear();

            // Snapshot entries are added as well, skipping ones already ignored, so the paused
            // view empties too without duplicate ignore entries.
            foreach (var evt in _batchedEventsPausedCopy)
            {
                if (!_ignoredBatchedEvents.Contains(evt))
                {
                    _ignoredBatchedEvents.Add(evt);
                }
            }

            _batchedEventsPausedCopy.Clear();
        }

        public void ClearTrackedEvents()
        {
            _trackedEvents.Clear();
            
            _trackedEventsPausedCopy.Clear();
        }

        public void HandleAnalyticEventBatched(LogAnalyticsEventCommand eventCommand)
        {
            _batchedEvents.Add(eventCommand);
        }

        public void HandleAnalyticsEventTracked(LogAnalyticsEventCommand eventCommand)
        {
            // If event has been cleared from the batched events list, don't add to tracked events list
            var wasCleared = _ignoredBatchedEvents.Remove(eventCommand);
            if (wasCleared)
            {
                return;
            }
            
            // An unignored command moves from the live batched list to the live tracked list.
            // Snapshots are left untouched while paused.
            _batchedEvents.Remove(eventCommand);
            _trackedEvents.Add(eventCommand);
        }

        public void HandleAnalyticsEventsTracked(LogAnalyticsEventsCommand eventCommands)
        {
            // Each command in the batch is handled on its own, so ignore matching applies per
            // command.
            foreach (var eventCommand in eventCommands.AnalyticsEventCommands)
            {
                HandleAnalyticsEventTracked(eventCommand);
            }
        }
    }
}

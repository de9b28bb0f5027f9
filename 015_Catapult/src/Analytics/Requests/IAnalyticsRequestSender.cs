using System;
using UniRx;
using Catapult.Services.Gateway.Protocol.Client;

namespace Catapult.Analytics.Requests
{
    /// <summary>
    /// Responsible for sending request to send analytics.
    /// </summary>
    public interface IAnalyticsRequestSender : System.IDisposable
    {
        /// <summary>
        /// True if event tracking is disabled.
        /// </summary>
        bool EventTrackingDisabled { get; }

        /// <summary>
        /// True if we can send analytics.
        /// </summary>
        bool CanSend { get; }

        /// <summary>
        /// Connects to the analytics endpoint if required.
        /// </summary>
        void ConnectIfNecessary();

        /// <summary>
        /// Tick Update.
        /// </summary>
        void Update();

        /// <summary>
        /// Sends a command to track events.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>IObservable.</returns>
        IObservable<Unit> TrackEvents(LogAnalyticsEventsCommand command);
    }
}

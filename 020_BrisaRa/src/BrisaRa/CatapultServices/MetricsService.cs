/*
 * Sends player metric updates to the backend and also sends the updates carried by debug metric
 * events. The constructor registers HandleDebugMetricsEvent with the global Broadcaster. Each such
 * event is forwarded to LogMetricUpdate, and a failure is logged as a warning and reported.
 * LogMetricUpdate tags the command with a private-lobby context only when the selected game mode
 * is PrivateLobby.
 */
using System;
using System.Collections.Generic;
using Catapult;
using Catapult.Network;
using Catapult.Network.RemoteServices;
using Catapult.Network.Requests;
using Catapult.Protocol;
using Events;
using FallGuys.Player.Protocol.Client.Metrics;
using MIVAREX.Utility;
using DebugMetricsEvent = SROptions.DebugMetricsEvent;
using UnityEngine;

namespace BrisaRa.CatapultServices
{
    public class MetricsService : BaseConnectionRemoteService, IMetricsService
    {
        public MetricsService()
        {
            Broadcaster.Instance.Register<DebugMetricsEvent>(HandleDebugMetricsEvent);
        }

        private void HandleDebugMetricsEvent(DebugMetricsEvent e)
        {
            LogMetricUpdate(e.Updates).SubscribeWithOnError(HandleMetricUpdateRequestFailed);
        }

        /// <summary>
        /// Only debug-triggered updates are subscribed here; other callers of LogMetricUpdate
        /// handle the returned observable themselves.
        /// </summary>
        private void HandleMetricUpdateRequestFailed(Exception error)
        {
            Debug.LogWarning("MetricUpdateRequestFailed");
            
            FGReporting.SendReportForFailedRequest("LogMetricUpdate", error);
        }

        public IObservable<Result> LogMetricUpdate(List<MetricUpdateCollection> metricUpdateCollections)
        {
            // Outside private lobbies ContextTypes is sent as null, not as an empty list.
            List<MetricContextType> contextTypes = null;
            if (Singleton<ShowsManager>.Instance.SelectedGameMode == ShowsManager.GameMode.PrivateLobby)
            {
                contextTypes = new List<MetricContextType> {MetricContextType.PrivateLobby};
            }
            
            var logMetricUpdateCommand = new LogMetricUpdateCommand
            {
                MetricUpdateCollections = metricUpdateCollections,
                ContextTypes = contextTypes,
            };

            var message = logMetricUpdateCommand.ToMessage();
            return SendRequest(CatapultServicesManager.CreateDefaultRequestSender(), RequestSenderConfig.Defaults.Config, message);
        }
    }
}

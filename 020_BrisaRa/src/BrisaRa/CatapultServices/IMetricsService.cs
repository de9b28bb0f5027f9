/*
 * Declares one remote call that sends a list of metric update collections and yields an untyped
 * Result.
 */
using System;
using System.Collections.Generic;
using Catapult.Network.RemoteServices;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.Metrics;

namespace BrisaRa.CatapultServices
{
    public interface IMetricsService : IConnectionRemoteService
    {
        IObservable<Result> LogMetricUpdate(List<MetricUpdateCollection> metricUpdateCollections);
    }
}

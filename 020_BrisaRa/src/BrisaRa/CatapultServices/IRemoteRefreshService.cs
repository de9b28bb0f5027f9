/*
 * Declares refresh bookkeeping: a settable ShouldUpdate flag, a nullable LastUpdate and a non-null
 * date for the next update.
 */
using System;
using Catapult.Network.RemoteServices;

namespace  BrisaRa.CatapultServices
{
    public interface IRemoteRefreshService : IConnectionRemoteService
    {
        bool ShouldUpdate { get; set; }
        DateTime? LastUpdate { get; }

        DateTime GetDateForNextUpdate();
    }
}

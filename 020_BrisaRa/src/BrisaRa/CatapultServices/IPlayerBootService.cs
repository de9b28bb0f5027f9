/*
 * Declares a single remote Load call whose observable yields an untyped Result.
 */
using System;
using Catapult.Network.RemoteServices;
using Catapult.Protocol;

namespace BrisaRa.CatapultServices
{
    public interface IPlayerBootService : IConnectionRemoteService
    {
        IObservable<Result> Load();
    }
}

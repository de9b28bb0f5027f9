/*
 * Declares cached PlayerTargets with an IsLoaded flag, a Load yielding a Message, and a call that
 * takes a list of content ids and yields TargetingResultsDto.
 */
using System;
using System.Collections.Generic;
using Catapult.Network.RemoteServices;
using Catapult.Protocol;
using FallGuys.Common.Targeting.Protocol.Client;

namespace BrisaRa.CatapultServices
{
    public interface IPlayerTargetService : IConnectionRemoteService
    {
        PlayerTargetsData PlayerTargets { get; }
        bool IsLoaded { get; }

        IObservable<Message> Load();
        IObservable<Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto>> GetTargetedItems(List<string> contentIds);
    }
}

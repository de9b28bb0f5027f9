/*
 * Contract for played UGC levels: a property holding the latest list, plus a call that fetches the
 * played levels.
 */
using Catapult.Network.RemoteServices;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.Episodes;
using System;
using System.Collections.Generic;

namespace Catapult.Network.RemoteServices
{
	public interface IUGCLevelService : IConnectionRemoteService
	{
		List<PlayedUgcLevelDto> LatestPlayedUgcLevelDto { get; }

		IObservable<Result<PlayedUgcLevelsResponse>> GetPlayedUgcLevels();
	}
}

/*
 * Remote service contract that checks entitlements for an account type and returns a
 * ProcessedDlcsDto result.
 */
using Catapult.Network.RemoteServices;
using Catapult.Protocol;
using FallGuys.Store.Protocol.Client.Dtos;
using System;

namespace BrisaRa.CatapultServices
{
	public interface IIdentityService : IConnectionRemoteService
	{
		IObservable<Result<ProcessedDlcsDto>> CheckEntitlements(string accountType);
	}
}

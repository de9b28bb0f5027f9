using System;
using BrisaRa.CatapultServices;
using Catapult.Network.Requests;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.EpicEntitlements;
using FallGuys.Store.Protocol.Client.Dtos;

/// <summary>
/// The store's remote service on the Epic store. Real-money offers are paid for on the platform, so
/// what the player owns from them is only what the game services report after checking the
/// platform's pending DLC purchases and refunds.
/// </summary>
public class EGSStoreRemoteService : StoreRemoteService, IEGSStoreRemoteService
{
	public EGSStoreRemoteService(string primaryStoreId, string secondaryStoreId, IRewardService rewardService)
		: base(primaryStoreId, secondaryStoreId, rewardService)
	{
	}

	/// <summary>
	/// The result is handed back as the game services answer it; the caller applies the items
	/// added and removed.
	/// </summary>
	public IObservable<Result<ProcessedDlcsDto>> CheckEGSDLCAndRefunds()
	{
		return SendRequest<ProcessPendingEgsDlcPurchasesCommand, ProcessedDlcsDto>(
			CreateRequestSender(),
			RequestSenderConfig.Defaults.Config,
			new ProcessPendingEgsDlcPurchasesCommand().ToMessage());
	}
}

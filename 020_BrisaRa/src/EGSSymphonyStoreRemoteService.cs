/*
 * Syncs Epic store entitlements. SyncEntitlements builds a SyncEntitlementsForEpicCommand from the
 * sync point, the Epic product user id and the purchased product's details, then sends it through
 * the base class's request sender. The reply is mapped to its body, and a failed reply becomes an
 * exception on the returned observable.
 */
using System;
using BrisaRa.CatapultServices;
using Catapult.Network.Requests;
using Catapult.Protocol;
using Epic.OnlineServices;
using FallGuys.Gateway.Protocol.Client.Entitlements;
using FG.Common;
using PlayEveryWare.EpicOnlineServices;
using UniRx;

/// <summary>
/// The store's remote service on the Epic store: entitlements bought on the platform are synced
/// through the game services, which answer the items gained and lost.
/// </summary>
public class EGSSymphonyStoreRemoteService : SymphonyStoreRemoteService, IEGSSymphonyStoreRemoteService
{
	/// <summary>
	/// Sent in place of each product field when no purchased product is given.
	/// </summary>
	private const string NoProductDetails = "no_product_details";

	public EGSSymphonyStoreRemoteService(IRewardService rewardService) : base(rewardService)
	{
	}

	public IObservable<SyncEntitlementsResult> SyncEntitlements(SyncPointType syncPointType, SyncProductDetails purchasedProduct)
	{
		Utf8String puid = null;
		// If no product user id is available, puid stays null and the command is sent without one.
		EOSManager.Instance.GetProductUserId()?.ToString(out puid);

		var command = new SyncEntitlementsForEpicCommand
		{
			SyncPoint = syncPointType,
			Puid = puid,
			CurrencyCode = purchasedProduct?.ISOCurrencyCode ?? NoProductDetails,
			StoreId = purchasedProduct?.StoreId ?? NoProductDetails,
			StorefrontId = purchasedProduct?.StorefrontId ?? NoProductDetails,
			SectionId = purchasedProduct?.SectionId ?? NoProductDetails,
			IapId = purchasedProduct?.IapId ?? NoProductDetails,
			StoreSessionId = purchasedProduct?.StoreSessionId ?? AnalyticsUtilsClient.StoreSessionId,
		};

		return SendRequest<SyncEntitlementsForEpicCommand, SyncEntitlementsResult>(
				CreateRequestSender(),
				RequestSenderConfig.Defaults.Config,
				command.ToMessage())
			.Select(result => result.IsSuccess
				? result.Body
				: throw new Exception($"[{nameof(EGSSymphonyStoreRemoteService)}] entitlement sync failed: {result.Error?.Message}"));
	}
}

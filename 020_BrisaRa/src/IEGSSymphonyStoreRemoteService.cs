/*
 * Contract that syncs entitlements at a given sync point, for a purchased product.
 */
using Catapult.Protocol;
using FallGuys.Gateway.Protocol.Client.Entitlements;
using FG.Common;
using System;

public interface IEGSSymphonyStoreRemoteService
{
	IObservable<SyncEntitlementsResult> SyncEntitlements(SyncPointType syncPointType, SyncProductDetails purchasedProduct);
}

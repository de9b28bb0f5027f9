/*
 * Sends an Amazon entitlement check to the server and applies the returned item changes to the
 * player's local inventory. A successful reply with a body has its added items and then its
 * removed items passed to a generic item handler, which is fetched once and then reused. Items the
 * handler cannot handle are skipped. If any add or remove reports a change, an account reward
 * analytics event is tracked with the player's currencies from before and after the changes.
 */
using System;
using static CatapultAnalyticsClient.Account;
using static CatapultAnalyticsClient.RewardAnalyticsData;
using Catapult.Modules.Items.Protocol.Dtos;
using Catapult.Network;
using Catapult.Network.Requests;
using Catapult.Network.RemoteServices;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.AmazonEntitlements;
using FallGuys.Store.Protocol.Client.Dtos;
using UniRx;

namespace BrisaRa.CatapultServices
{
	public class IdentityService : BaseConnectionRemoteService, IIdentityService
	{
		private IItemHandler _itemHandler;
		
		public IObservable<Result<ProcessedDlcsDto>> CheckEntitlements(string accountType)
		{
			Message<CheckAmazonEntitlementsCommand> request = new CheckAmazonEntitlementsCommand().ToMessage();
			// UpdateCache runs as a side effect for each result the request observable emits,
			// before the caller sees it.
			return SendRequest<CheckAmazonEntitlementsCommand, ProcessedDlcsDto>(CatapultServicesManager.CreateDefaultRequestSender(), RequestSenderConfig.Defaults.Config, request)
				.Do((Result<ProcessedDlcsDto> result) => UpdateCache(accountType, result));
		}

		private void UpdateCache(string accountType, Result<ProcessedDlcsDto> result)
		{
			if (!result.IsSuccess || result.Body == null)
			{
				return;
			}
			// The currency snapshot is taken before any item is touched, so that the snapshot at
			// the end can show what the entitlement changes did.
			RewardCurrencies currenciesBeforeChange = AnalyticsUtilsClient.GetCurrenciesOfPlayer();
			
			bool hasChanges = false;
			ProcessedDlcsDto body = result.Body;
			if (body.ItemsAdded != null && body.ItemsAdded.Count > 0)
			{
				foreach (ItemAddedDto item in body.ItemsAdded)
				{
					if (GetItemHandler().CanHandleItem(item.ContentType, item.ContentId))
					{
						// Once any add reports a change, the OR keeps the flag true. For example,
						// if the first item returns true and the second false, the flag stays
						// true.
						hasChanges |= GetItemHandler().TryAddItem(item);
					}
				}
			}

			if (body.ItemsRemoved != null && body.ItemsRemoved.Count > 0)
			{
				foreach (ItemRemovedDto item in body.ItemsRemoved)
				{
					if (GetItemHandler().CanHandleItem(item.ContentType, item.ContentId))
					{
						hasChanges |= GetItemHandler().TryRemoveItem(item);
					}
				}
			}

			if (hasChanges)
			{
				RewardCurrencies currenciesAfterChange = AnalyticsUtilsClient.GetCurrenciesOfPlayer();
				AccountRewardEvent.TrackEvent(accountType, body, currenciesBeforeChange, currenciesAfterChange);
			}
		}

		/// <summary>
		/// Fetches the handler on first use and keeps it in the field, so every later call reuses
		/// the same instance.
		/// </summary>
		private IItemHandler GetItemHandler()
		{
			if (_itemHandler == null)
			{
				_itemHandler = ServiceUtils.GetGenericItemHandler();
			}

			return _itemHandler;
		}
	}
}

/*
 * Progress bar showing crown shards toward the next crown, with its upper limit taken from a CMS
 * economy setting. Handlers are registered in Awake and removed in OnDestroy. Start reads CMS data
 * if it has already loaded and seeds the value from the wallet. Later CMS-parsed and wallet-update
 * events refresh the limit and the value.
 */
using FG.Common.CMS;
using BrisaRa.CatapultServices;
using UnityEngine;

namespace BrisaRa
{
    public class CrownShardsProgressViewModel : ProgressViewModel
	{
		private const string ShardsToCrownConversionKey = "shards_to_crown";
		[SerializeField] private bool _useWallet;
		/// <summary>
		/// Used as the bar limit divisor until a CMS value replaces it.
		/// </summary>
		private int _shardsToCrownsConversion = 4;

		private Events.EventSystem.Handle? _cmsDataParsedHandle;
		private Events.EventSystem.Handle? _onWalletUpdatedHandle;

		private void Awake()
		{
			// Registering in Awake means events raised before Start are still received.
			_cmsDataParsedHandle = Events.Broadcaster.Instance.Register<FG.Common.CMS.CMSDataParsedEvent>(OnCMSDataParsed);
			_onWalletUpdatedHandle = Events.Broadcaster.Instance.Register<WalletUpdateEvent>(OnWalletUpdated);
		}

		private void Start()
		{
			if (CMSLoader.Instance != null && CMSLoader.Instance.State == CMSLoaderState.Loaded)
			{
				ReadCMSData(CMSLoader.Instance.CMSData);
			}

			if (PlayerTargetSettings.CrownShardsEnabled && _useWallet && CatapultServices.CatapultServices.Instance != null && CatapultServices.CatapultServices.Instance.PlayerWalletService?.Wallet != null)
			{
				IPlayerWalletService playerWalletService = CatapultServices.CatapultServices.Instance.PlayerWalletService;

				// In case someone changed the conversion setting
				int crownShards = playerWalletService.Wallet.CrownShards;
				// For example, with a conversion of 4 and 9 shards in the wallet, this logs a
				// warning and shows 9 % 4 = 1.
				if (crownShards >= _shardsToCrownsConversion)
				{
					Debug.LogWarning($"Crown shards not converted to crowns - crown shards in wallet: {crownShards}");
					crownShards %= _shardsToCrownsConversion;
				}

				SetCrownShards(crownShards);
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			Events.Broadcaster.Instance.Deregister(_cmsDataParsedHandle);
			Events.Broadcaster.Instance.Deregister(_onWalletUpdatedHandle);
		}

		/// <param name="crownShards">Crown shard value between 0 and FGPlayerStatusComponent.CrownShardsToEarnCrown</param>
		public void SetCrownShards(int crownShards)
		{
			SetCurrentProgress(crownShards);
		}

		private void ReadCMSData(FallGuysCMSData cmsData)
		{
			if (!PlayerTargetSettings.CrownShardsEnabled || cmsData?.SettingsEconomy == null)
			{
				return;
			}

			if (cmsData.SettingsEconomy.TryGetValue(ShardsToCrownConversionKey, out var shardsToCrownsConversion))
			{
				// The CMS value is cast to int, which drops any fraction. The progress range
				// becomes 0 to that value.
				_shardsToCrownsConversion = (int) shardsToCrownsConversion.Value;
				SetProgressLimits(0, _shardsToCrownsConversion);
			}
		}

		private void OnCMSDataParsed(CMSDataParsedEvent evt)
		{
			ReadCMSData(evt.CMSData);
		}

		private void OnWalletUpdated(WalletUpdateEvent evt)
		{
			// The wallet's shard count is passed on unchanged; only Start reduces it by the
			// conversion.
			if (!_useWallet || evt.Wallet == null)
			{
				return;
			}

			SetCrownShards(evt.Wallet.CrownShards);
		}
	}
}

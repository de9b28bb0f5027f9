/*
 * Null-tolerant helpers for wallet DTOs. GetCopy builds a new wallet holding the four currency
 * fields, with zeros if the wallet is null. Each AsString method formats one balance in the
 * localised culture, or returns "0" for a null wallet.
 */
using FallGuys.Player.Protocol.Client.Wallet;
using Localisation;

namespace BrisaRa
{
	public static class WalletDtoExtensions
	{
		public static WalletDto GetCopy(this WalletDto wallet)
		{
			// Only these four fields are set on the new instance.
			return new WalletDto
			{
				Crowns = wallet?.Crowns ?? 0,
				Kudos = wallet?.Kudos ?? 0,
				CrownShards = wallet?.CrownShards ?? 0,
				GemsGranted = wallet?.GemsGranted ?? 0
			};
		}

		public static string GemsAsString(this WalletDto wallet)
		{
			return wallet?.GemsGranted.ToLocalizedCultureString() ?? "0";
		}

		public static string KudosAsString(this WalletDto wallet)
		{
			return wallet?.Kudos.ToLocalizedCultureString() ?? "0";
		}
		
		public static string CrownShardsAsString(this WalletDto wallet)
		{
			return wallet?.CrownShards.ToLocalizedCultureString() ?? "0";
		}

		public static string CrownsAsString(this WalletDto wallet)
		{
			return wallet?.Crowns.ToLocalizedCultureString() ?? "0";
		}
	}
}

using Catapult.Network.Gateway;
using Catapult.UserInfo;

namespace BrisaRa
{
    public static class BuildWatermarkUtils
    {
        /// <summary>
        /// Returns null when there is no gateway connection. It may also return null or blank if
        /// neither identity can be read.
        /// </summary>
        public static string TryGetUsersSupportId()
        {
            if (CatapultGatewayConnection.Instance == null)
            {
                return null;
            }

            string accountId = null;

            if (CatapultGatewayConnection.Instance.TryGetExtraIdentity("CatapultSupport", out var extraIdentity))
            {
                accountId = extraIdentity.Value;
            }

            // Some tokens don't carry the support ID. If the extra identity was invalid then fall back to the account ID instead.
            if (string.IsNullOrWhiteSpace(accountId))
            {
                CatapultGatewayConnection.Instance.TryGetAccountId(out accountId);
            }

            return accountId;
        }
    }
}

/*
 * Dynamic field that shows the user's support ID from BuildWatermarkUtils on each login event, and
 * logs the account ID when one is available.
 */
using MIVAREX.Utility;
using Catapult.Network.Gateway;
using Events;

namespace BrisaRa
{
    public class UserInfoWatermarkField : BaseBuildWatermarkField
    {
        private EventSystem.Handle? _handle;

        private const bool Enabled = true;

        public override BuildWatermarkText.ValueType ValueType
        {
            get
            {
                return BuildWatermarkText.ValueType.Dynamic;
            }
        }

        protected override string GetInitialStringValue()
        {
            return null;
        }

        private void Start()
        {
            _handle = Events.Broadcaster.Instance.Register<LoginSuccessfulEvent>(UpdateUserInfo);
        }

        public void UpdateUserInfo(LoginSuccessfulEvent eventInfo)
        {
            // A null support ID still shows the label with nothing after it.
            StringValue.Value = "SupportID: " + BuildWatermarkUtils.TryGetUsersSupportId();
            if (CatapultGatewayConnection.Instance.TryGetAccountId(out var accountId))
            {
                GDbg.DebugLog("[UserInfo] Account Id: " + accountId);
            }
        }
    
        private void OnDestroy()
        {
            // Deregisters the handle taken in Start.
            Events.Broadcaster.Instance.Deregister(_handle);
        }
    }
}

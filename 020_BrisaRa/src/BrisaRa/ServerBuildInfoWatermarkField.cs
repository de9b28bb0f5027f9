/*
 * Dynamic field that shows the server's build string after login and clears it on disconnect. A
 * login with server ID 0 also clears it, while a non-zero ID with empty build info leaves the
 * previous value in place.
 */
using Rennelor.Tools;

namespace BrisaRa
{
    public class ServerBuildInfoWatermarkField : BaseBuildWatermarkField
    {
        private Events.EventSystem.Handle? _loginHandle;
        private Events.EventSystem.Handle? _onDisconnectHandle;

        public override BuildWatermarkText.ValueType ValueType => BuildWatermarkText.ValueType.Dynamic;

        protected override string GetInitialStringValue()
        {
            return null;
        }

        private void Start()
        {
            // The handles are kept so that OnDestroy can deregister both.
            _loginHandle = Events.Broadcaster.Instance.Register<OnSuccessfulLogin>(OnLoginToServer);
            _onDisconnectHandle = Events.Broadcaster.Instance.Register<OnDisconnectFromServer>(OnDisconnect);
        }

        private void OnLoginToServer(OnSuccessfulLogin eventMessage)
        {
            uint serverId = eventMessage.successMessage.ServerId;
            // Server ID 0 counts as no server and clears the field.
            if (serverId != 0)
            {
                string serverBuildInfo = eventMessage.successMessage.ServerBuildInfo;

                if (!string.IsNullOrEmpty(serverBuildInfo))
                {
                    StringValue.Value = $"Server {serverBuildInfo}";
                }
            }
            else
            {
                StringValue.Value = null;
            }
        }

        private void OnDisconnect(OnDisconnectFromServer eventMessage)
        {
            // A null value makes BuildWatermarkText skip this field's line.
            StringValue.Value = null;
        }

        private void OnDestroy()
        {
            Events.Broadcaster.Instance.Deregister(_loginHandle);
            Events.Broadcaster.Instance.Deregister(_onDisconnectHandle);
        }
    }
}

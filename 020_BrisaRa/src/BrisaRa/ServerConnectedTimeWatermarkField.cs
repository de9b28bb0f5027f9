/*
 * Dynamic field that shows the server time reported at login and is cleared on disconnect or when
 * the login carries server ID 0.
 */
using System;
using Rennelor.Tools;
using MIVAREX.Utility;

namespace BrisaRa
{
    public class ServerConnectedTimeWatermarkField : BaseBuildWatermarkField
    {
        private Events.EventSystem.Handle? _loginHandle;
        private Events.EventSystem.Handle? _onDisconnect;

        public override BuildWatermarkText.ValueType ValueType => BuildWatermarkText.ValueType.Dynamic;

        protected override string GetInitialStringValue()
        {
            return null;
        }

        private void Start()
        {
            _loginHandle = Events.Broadcaster.Instance.Register<OnSuccessfulLogin>(OnLoginToServer);
            _onDisconnect = Events.Broadcaster.Instance.Register<OnDisconnectFromServer>(OnDisconnect);
        }

        private void OnLoginToServer(OnSuccessfulLogin eventMessage)
        {
            uint serverId = eventMessage.successMessage.ServerId;

            if (serverId != 0)
            {
                DateTime time = eventMessage.successMessage.ServerTime;
                // Day/month/year with 24-hour time, using the invariant culture so the text does
                // not change with the device locale; the value is formatted as received, with no
                // time-zone conversion here.
                string timeDisplay = time.ToString("dd/MM/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                StringValue.Value = $"Server Connection Time (UTC): {timeDisplay}";
            }
            else
            {
                StringValue.Value = null;
            }
        }

        private void OnDisconnect(OnDisconnectFromServer eventMessage)
        {
            // A null value hides the line until the next login with a non-zero server ID.
            StringValue.Value = null;
        }

        private void OnDestroy()
        {
            // Deregisters both handles taken in Start.
            Events.Broadcaster.Instance.Deregister(_loginHandle);
            Events.Broadcaster.Instance.Deregister(_onDisconnect);
        }
    }
}

/*
 * Dynamic field that shows the current server session. A debug IP-change event shows the IP alone.
 * A login with a non-zero server ID shows the session ID, with the last known IP in front of it
 * when there is one. A disconnect, the main menu or a zero server ID clears the text.
 */
using FG.Common;
using static FG.Common.GameStateMachine;
using FGDebug;
using MIVAREX.Utility;

namespace BrisaRa
{
    public class ServerSessionWatermarkField : BaseBuildWatermarkField
    {
        private Events.EventSystem.Handle? _loginHandle;
        private Events.EventSystem.Handle? _onDisconnect;
        private Events.EventSystem.Handle? _onServerIPChange;
        /// <summary>
        /// The last IP from the debug event; it survives main-menu returns and is reset only on
        /// disconnect.
        /// </summary>
        private string _serverIP;

        public override BuildWatermarkText.ValueType ValueType => BuildWatermarkText.ValueType.Dynamic;

        protected override string GetInitialStringValue()
        {
            return null;
        }

        private void Start()
        {
            GlobalGameStateClient.Instance.OnStateChanged += OnClientStateChanged;
            _onServerIPChange = Events.Broadcaster.Instance.Register<GlobalDebug.DebugOnServerIPChange>(OnServerIPChange);
            _loginHandle = Events.Broadcaster.Instance.Register<OnSuccessfulLogin>(OnLoginToServer);
            _onDisconnect = Events.Broadcaster.Instance.Register<OnDisconnectFromServer>(OnDisconnect);
        }

        private void OnServerIPChange(GlobalDebug.DebugOnServerIPChange serverIPChange)
        {
            _serverIP = serverIPChange.ip;
            StringValue.Value = $"Session: {_serverIP}";
        }

        private void OnClientStateChanged(IGameState gameState)
        {
            if (gameState is StateMainMenu)
            {
                // Clears the text but keeps _serverIP, so the next login still includes it.
                StringValue.Value = null;
            }
        }

        private void OnLoginToServer(OnSuccessfulLogin eventMessage)
        {
            uint serverId = eventMessage.successMessage.ServerId;

            if (serverId != 0)
            {
                string sessionId = eventMessage.successMessage.GetSessionIdWithoutExtension();

                if (_serverIP != null)
                {
                    StringValue.Value = $"Session: {_serverIP} - {sessionId}";
                }
                else
                {
                    StringValue.Value = $"Session: {sessionId}";
                }
            }
            else
            {
                StringValue.Value = null;
            }
        }

        private void OnDisconnect(OnDisconnectFromServer eventMessage)
        {
            StringValue.Value = null;
            // Once the IP is reset, a later login with no new IP event shows the session ID alone.
            _serverIP = null;
        }

        private void OnDestroy()
        {
            // HasInstance avoids unsubscribing when no state client exists.
            if (GlobalGameStateClient.HasInstance)
            {
                GlobalGameStateClient.Instance.OnStateChanged -= OnClientStateChanged;
            }

            Events.Broadcaster.Instance.Deregister(_loginHandle);
            Events.Broadcaster.Instance.Deregister(_onDisconnect);
            Events.Broadcaster.Instance.Deregister(_onServerIPChange);
        }
    }
}

using Events;
using FG.Common;

namespace BrisaRa
{
    /// <summary>
    /// Asks the client to go back to the main menu. With the default reason (a plain client exit)
    /// and no server connection the menu scene is simply reloaded; any other reason goes through
    /// the disconnecting state first so the server is told.
    /// </summary>
    public class ReloadGameEvent : IEvent
    {
        public bool SkipSplashScreen { get; }

        public EnumDisconnectReasonGraceful DisconnectReason { get; set; } = EnumDisconnectReasonGraceful.Client_Exited;

        public ReloadGameEvent(bool skipSplashScreen = false)
        {
            SkipSplashScreen = skipSplashScreen;
        }
    }

    /// <summary>
    /// Raised once the client has finished disconnecting from a game server.
    /// </summary>
    public struct OnDisconnectFromServer : IEvent
    {
    }

    /// <summary>
    /// Raised when a game server refused the client's login.
    /// </summary>
    public struct OnUnsuccessfulLogin : IEvent
    {
    }
}

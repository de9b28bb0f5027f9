/*
 * Event payloads for the Events broadcaster: a server status with an optional IP and port, a match
 * status with an optional player count, a matchmaking cancel with splash and error flags, and a
 * friend connection carrying a display name.
 */
namespace BrisaRa
{
    public class OnServerStatusUpdate : Events.IEvent
    {
        public OnServerStatusUpdate(string statusMessage, string ipAdress = null, string portAddress = null)
        {
            status = statusMessage;
            ip = ipAdress;
            port = portAddress;
        }
        public string status = null;
        public string ip = null;
        public string port = null;
    }

    public class OnMatchStatusUpdate : Events.IEvent
    {
        public OnMatchStatusUpdate(string statusMessage, int? playerCount = null)
        {
            status = statusMessage;
            numberOfPlayers = playerCount;
        }
        public string status = null;
        public int? numberOfPlayers = null;
    }

    public class CancelMatchmakingEvent : Events.IEvent
    {
        /// <summary>
        /// By default the splash is skipped and no error is flagged.
        /// </summary>
        public CancelMatchmakingEvent(bool skipSplash = true, bool error = false)
        {
            SkipSplash = skipSplash;
            Error = error;
        }

        public bool SkipSplash;
        public bool Error;
    }

    /// <summary>
    /// A struct, so the payload is passed by value rather than by reference.
    /// </summary>
    public struct OnFriendConnectedEvent : Events.IEvent
    {
        public OnFriendConnectedEvent(string displayName)
        {
            DisplayName = displayName;
        }

        public string DisplayName;
    }
}

/*
 * Strips the last dot-separated suffix from the connected-client message's server session id and
 * returns null or empty ids unchanged.
 */
namespace FG.Common
{
    public static class GameMessageServerConnectedClientExtensions
    {
        /// <summary>The server's session id with any trailing ".extension" part dropped.</summary>
        public static string GetSessionIdWithoutExtension(this GameMessageServerConnectedClient message)
        {
            string sessionId = message.ServerSessionId;
            if (string.IsNullOrEmpty(sessionId))
            {
                return sessionId;
            }
            int dot = sessionId.LastIndexOf('.');
            // Only the last dot counts, and a dot at index 0 is kept: "a.b.c" gives "a.b", while
            // ".x" stays ".x".
            return dot > 0 ? sessionId.Substring(0, dot) : sessionId;
        }
    }
}

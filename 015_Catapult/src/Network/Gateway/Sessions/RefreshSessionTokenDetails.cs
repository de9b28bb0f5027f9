using Catapult.Services.Gateway.Protocol.Client;

namespace Catapult.Network.Gateway.Sessions
{
    /// <summary>
    /// Holds what a session refresh needs: the content update waiting to be applied and the content
    /// url from the last login.
    /// </summary>
    public class RefreshSessionTokenDetails
    {
        public ContentUpdateNotification PendingContentUpdate { get; }
        public string ExistingContentUrl { get; }
        
        public RefreshSessionTokenDetails(ContentUpdateNotification pendingContentUpdate, string existingContentUrl)
        {
            PendingContentUpdate = pendingContentUpdate;
            ExistingContentUrl = existingContentUrl;
        }

        /// <summary>
        /// If the content url is different to the last login response we know a resync is required
        /// GameFuel will require new content for the same content branch and version
        /// Ignore values which are not relevant at this stage (token rotation as this may well be about to happen)
        /// </summary>
        public bool IsDifferentContentUrl()
        {
            return PendingContentUpdate.ContentUrl != ExistingContentUrl;
        }
    }
}

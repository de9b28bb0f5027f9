namespace Catapult.Network.Http
{
    /// <summary>
    /// Internal side of the auth provider that can change the token, so HasToken follows SetToken
    /// and ClearToken.
    /// </summary>
    public interface IHttpAuthProviderInternal : IHttpAuthProvider
    {
        /// <summary>
        /// Sets the authentication token for a request.
        /// </summary>
        /// <param name="token">The token.</param>
        void SetToken(string token);

        /// <summary>
        /// Clears the authentication token.
        /// </summary>
        void ClearToken();
    }
}

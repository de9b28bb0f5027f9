namespace Catapult.Network.Http
{
    /// <summary>
    /// An authorization provider.
    /// </summary>
    public interface IHttpAuthProvider
    {
        /// <summary>
        /// Checks if authorization token exists
        /// </summary>
        bool HasToken { get; }
        
        /// <summary>
        /// Adds the authentication header.
        /// </summary>
        void AddHeader(IHttpHeaderProvider headerProvider);
    }
}

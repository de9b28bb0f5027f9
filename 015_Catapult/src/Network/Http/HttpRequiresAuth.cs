namespace Catapult.Network.Http
{
    /// <summary>
    /// Flags whether a request needs the auth provider to add its header before sending.
    /// </summary>
    public enum HttpRequiresAuth
    {
        /// <summary>
        /// The request does not require authentication.
        /// </summary>
        No = 0,
        
        /// <summary>
        /// The request requires authentication.
        /// </summary>
        Yes = 1
    }
}

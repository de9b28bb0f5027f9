namespace Catapult.Network.Connections
{
    /// <summary>
    /// A connection state.
    /// </summary>
    public enum NetConnectionState
    {
        /// <summary>
        /// In this state, the connection has not been initialized and is ready for use.
        /// </summary>
        None            = 0,
        
        /// <summary>
        /// In this state, the connection is attempting to connect to the server.
        /// </summary>
        Connecting      = 1,
        
        /// <summary>
        /// In this state, the connection is attempting to authenticate with the server.
        /// </summary>
        Authenticating  = 2,
        
        /// <summary>
        /// In this state, the connection is connected to the server.
        /// </summary>
        Connected       = 3,
        
        /// <summary>
        /// In this state, the connection is disconnected from the server.
        /// </summary>
        Closed          = 4
    }
}

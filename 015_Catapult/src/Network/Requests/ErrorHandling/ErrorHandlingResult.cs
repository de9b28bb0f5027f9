namespace Catapult.Network.Requests.ErrorHandling
{
    /// <summary>
    /// The operation that should be done with the error encountered in the network request.
    /// </summary>
    public enum ErrorHandlingResult
    {
        /// <summary>
        /// Attempts to resend the request again.
        /// </summary>
        RetryRequest    = 0,
        /// <summary>
        /// Aborts the request resulting in tke network exception.
        /// </summary>
        AbortRequest    = 1,
    }
}

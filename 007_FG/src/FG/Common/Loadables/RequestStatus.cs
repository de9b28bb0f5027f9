namespace FG.Common.Loadables
{
    public enum RequestStatus
    {
        /// <summary>
        /// The request is in progress.
        /// </summary>
        Pending,
        /// <summary>
        /// The request has finished successfully.
        /// </summary>
        Completed,
        /// <summary>
        /// The request has been cancelled.
        /// </summary>
        Cancelled
    }
}

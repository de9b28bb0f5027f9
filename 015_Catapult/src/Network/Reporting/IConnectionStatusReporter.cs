namespace Catapult.Network.Reporting
{
    /// <summary>
    /// A connection status reporter.
    /// </summary>
    public interface IConnectionStatusReporter
    {
        /// <summary>
        /// Determines if this reporter is disabled.
        /// </summary>
        bool Disabled { get; }
    }
}

/*
 * Reporter that always reports itself disabled and does nothing else.
 */
namespace Catapult.Network.Reporting
{
    public class NullConnectionStatusReporter : IConnectionStatusReporter
    {
        public bool Disabled => true;
    }
}

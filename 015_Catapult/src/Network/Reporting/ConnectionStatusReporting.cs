/*
 * Hands out one reporting context per service name, all sharing the reporter given at
 * construction; a context's Disabled flag just reads that shared reporter.
 */
using System.Collections.Generic;

namespace Catapult.Network.Reporting
{
    public class ConnectionStatusReporting
    {
        private readonly IConnectionStatusReporter _reporter;
        private readonly Dictionary<string, Context> _contexts;

        public ConnectionStatusReporting(IConnectionStatusReporter reporter)
        {
            _reporter = reporter;
            _contexts = new Dictionary<string, Context>();
        }

        /// <summary>
        /// Lazily creates and caches the context, so repeated calls with the same name return the
        /// same instance; a null name makes the dictionary throw.
        /// </summary>
        public Context GetContext(string serviceName)
        {
            if (!_contexts.TryGetValue(serviceName, out var context))
            {
                context = new Context(serviceName, _reporter);
                _contexts.Add(serviceName, context);
            }

            return context;
        }

        /// <summary>
        /// Builds an instance whose contexts all report Disabled as true.
        /// </summary>
        public static ConnectionStatusReporting WithNullReporter()
        {
            var reporter = new NullConnectionStatusReporter();
            var instance = new ConnectionStatusReporting(reporter);

            return instance;
        } 

        public class Context
        {
            private string _serviceName;
            private IConnectionStatusReporter _reporter;

            /// <summary>
            /// Reads the reporter on every access rather than caching the value.
            /// </summary>
            public bool Disabled => _reporter.Disabled;

            public Context(string serviceName, IConnectionStatusReporter reporter)
            {
                _serviceName = serviceName;
                _reporter = reporter;
            }
        }
    }
}

/*
 * Bundles the retry policy, middleware list and optional overrides used when sending a request.
 * Defaults builds the standard setup: a RetryPolicy from a fresh RetryPolicyConfigBuilder and a
 * middleware list holding only RemoveOperationHeaderRequestMiddleware. Defaults.Config lazily
 * creates one shared instance, whereas the other factory methods return new objects on each call.
 */
using System.Collections.Generic;

namespace Catapult.Network.Requests
{
    using Middleware;
    using Retries;

    public class RequestSenderConfig
    {
        public RetryPolicy RetryPolicy { get; set; }
        public List<IRequestMiddleware> Middleware { get; set; }
        public RequestConfigOverrides RequestConfigOverrides;

        public static class Defaults
        {
            private static RequestSenderConfig _config;
            /// <summary>
            /// Every caller gets the same mutable instance, so changing its middleware or policy
            /// affects all users of Config.
            /// </summary>
            public static RequestSenderConfig Config
            {
                get
                {
                    if (_config == null)
                    {
                        _config = CreateDefaultSenderConfig();
                    }
                    return _config;
                }
            }

            public static RetryPolicyConfigBuilder CreateDefaultRetryPolicyBuilder()
            {
                return new RetryPolicyConfigBuilder();
            }

            public static List<IRequestMiddleware> CreateDefaultMiddleware()
            {
                return new List<IRequestMiddleware> {new RemoveOperationHeaderRequestMiddleware()};
            }

            /// <summary>
            /// Starts from a fresh default config rather than the shared one, so setting overrides
            /// never touches Defaults.Config.
            /// </summary>
            public static RequestSenderConfig CreateDefaultRequestSenderConfigWithOverrides(
                RequestConfigOverrides overrides)
            {
                var config = CreateDefaultSenderConfig();
                config.RequestConfigOverrides = overrides;
                return config;
            }

            private static RequestSenderConfig CreateDefaultSenderConfig()
            {
                return new RequestSenderConfig
                {
                    RetryPolicy = RetryPolicy.Create(CreateDefaultRetryPolicyBuilder()),
                    Middleware = CreateDefaultMiddleware(),
                    RequestConfigOverrides = null
                };
            }
        }
    }
}

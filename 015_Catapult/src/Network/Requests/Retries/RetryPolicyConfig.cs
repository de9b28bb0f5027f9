using System;
using System.Collections.Generic;

namespace Catapult.Network.Requests.Retries
{
    using Protocol;

    /// <summary>
    /// Retry policy config, contains user-provided config used to determine if requests should retry on response or exception.
    ///
    /// Since exceptions produced by network errors vary from platform to platform, we use a lower level Http Status code that
    /// should standardiseably similar. Errors CANNOT occur at this level (they are bubbled up by our backend as Http 200), so use
    /// caution if you define status codes greater than 500 that they actually signifiy a real error.
    ///
    /// On all platforms however, connectivity errors will produce a `IOException`
    /// </summary>
    public class RetryPolicyConfig
    {
        public int MaxRetries { get; set; }

        public List<Predicate<ushort>> RetryOnErrorRules { get; } = new List<Predicate<ushort>>();
        public List<Predicate<Type>> RetryOnExceptionRules { get; } = new List<Predicate<Type>>();

        public Func<int, TimeSpan> DelayProvider { get; set; }

        /// <summary>
        /// Defaults are two retries and the quadratic 750 ms delay.
        /// </summary>
        public RetryPolicyConfig()
        {
            MaxRetries = 2;
            DelayProvider = GetDefaultRetryDelay;
        }

        public static TimeSpan GetDefaultRetryDelay(int retryNum) {
            return GetRetryDelay(750, retryNum);
        }


        /// <summary>
        /// Grows with the square of the retry number. With a 750 ms base, retries 1, 2 and 3 wait
        /// 750, 3000 and 6750 ms, and retry 0 waits nothing.
        /// </summary>
        public static TimeSpan GetRetryDelay(int retryBaseMs, int retryNum) {
            return TimeSpan.FromMilliseconds((retryNum * retryNum * retryBaseMs));
        }
    }
}

/*
 * Decides from a RetryPolicyConfig whether a failed request gets another attempt and how long to
 * wait first. Both ShouldRetry overloads stop once retryCount reaches MaxRetries; otherwise they
 * return true as soon as any configured rule matches. A default config has empty rule lists, so
 * nothing is retried until rules are added.
 */
namespace Catapult.Network.Requests.Retries
{
    using System;
    using Protocol;

    /// <summary>
    /// Retry policy, for a given request determines if it should be retried given a response, or exception
    /// </summary>
    public class RetryPolicy
    {
        private readonly RetryPolicyConfig _config;


        private RetryPolicy(RetryPolicyConfig config)
        {
            _config = config;
        }


        public bool ShouldRetry(IResult statusResult, int retryCount)
        {
            // A successful result is never retried, whatever the count.
            if (statusResult.IsSuccess)
            {
                return false;
            }

            if (retryCount < _config.MaxRetries && _config.RetryOnErrorRules != null)
            {
                foreach (var predicate in _config.RetryOnErrorRules)
                {
                    // Rules see the error code narrowed to ushort.
                    var shouldRetry = predicate.Invoke((ushort) statusResult.GetErrorCode());
                    if (shouldRetry)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool ShouldRetry(Exception exception, int retryCount)
        {
            // Rules match on the exception's runtime type, so exception must not be null.
            var exceptionType = exception.GetType();

            if (retryCount < _config.MaxRetries && _config.RetryOnExceptionRules != null)
            {
                foreach (var predicate in _config.RetryOnExceptionRules)
                {
                    var shouldRetry = predicate.Invoke(exceptionType);
                    if (shouldRetry)
                    {
                        return true;
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// The default provider gives numRetries squared times 750 ms: 0, 750 and 3000 ms for 0, 1
        /// and 2.
        /// </summary>
        public TimeSpan GetRetryDelay(int numRetries)
        {
            if (_config.DelayProvider != null)
            {
                return _config.DelayProvider(numRetries);
            }

            return TimeSpan.Zero;
        }


        public static RetryPolicy Create(RetryPolicyConfigBuilder builder)
        {
            return new RetryPolicy(builder.Build());
        }
    }
}

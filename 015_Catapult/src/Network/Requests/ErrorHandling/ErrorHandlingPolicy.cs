/*
 * Picks which error-handling step deals with a failed request, and answers retry questions from
 * the ErrorHandlingPolicyConfig that Create builds. Both lookups walk ErrorHandlingSteps in list
 * order and return the first step whose DoesHandle matches. Because the builder's Build sorts the
 * steps by descending Priority, a higher-priority step wins over any later step that also matches.
 * CanRetry and GetRetryDelay read MaxRetries and RetryDelayProvider from the same config.
 */
using System;
using Catapult.Network.Requests.ErrorHandling.Steps;

namespace Catapult.Network.Requests.ErrorHandling
{
    using Protocol;

    /// <summary>
    /// Contains the logic to look up which error handling step processes a given status result and exceptions
    /// </summary>
    public class ErrorHandlingPolicy
    {
        private static ErrorHandlingPolicy _noPolicy;
        private readonly ErrorHandlingPolicyConfig _config;


        private ErrorHandlingPolicy(ErrorHandlingPolicyConfig config)
        {
            _config = config;
        }


        /// <summary>
        /// Matches on an HTTP-style status code plus an optional server code. A config with no
        /// steps added leaves the list null, so this returns false with a null step.
        /// </summary>
        public bool TryFindStepToHandle(Message request, int statusCode, int? serverCode,
            out IErrorHandlingStep step)
        {
            if (_config.ErrorHandlingSteps != null)
            {
                foreach (var errorHandlingStep in _config.ErrorHandlingSteps)
                {
                    if (errorHandlingStep.DoesHandle(request, statusCode, serverCode))
                    {
                        step = errorHandlingStep;
                        return true;
                    }
                }
            }

            step = null;
            return false;
        }

        /// <summary>
        /// Uses the same first-match walk as the status overload, but each step decides from the
        /// request and the exception.
        /// </summary>
        public bool TryFindStepToHandle(Message request, Exception exception, out IErrorHandlingStep step)
        {
            if (_config.ErrorHandlingSteps != null)
            {
                foreach (var errorHandlingStep in _config.ErrorHandlingSteps)
                {
                    if (errorHandlingStep.DoesHandle(request, exception))
                    {
                        step = errorHandlingStep;
                        return true;
                    }
                }
            }

            step = null;
            return false;
        }



        /// <summary>
        /// retryCount counts the retries already made. With the default MaxRetries of 2, counts 0
        /// and 1 allow another try and 2 does not.
        /// </summary>
        public bool CanRetry(int retryCount)
        {
            return retryCount < _config.MaxRetries;
        }

        /// <summary>
        /// With the default provider the delay is retryCount squared times 750 ms, so 2 gives 3000
        /// ms. A config with no provider gets no wait.
        /// </summary>
        public TimeSpan GetRetryDelay(int retryCount)
        {
            if (_config.RetryDelayProvider != null)
            {
                return _config.RetryDelayProvider(retryCount);
            }

            return TimeSpan.Zero;
        }


        public static ErrorHandlingPolicy Create(ErrorHandlingPolicyConfigBuilder builder)
        {
            return new ErrorHandlingPolicy(builder.Build());
        }

        public static class Defaults
        {
            /// <summary>
            /// Adds six built-in steps, but the final lookup order comes from their Priority values
            /// once Build sorts them, not from this call order.
            /// </summary>
            public static ErrorHandlingPolicyConfigBuilder CreateDefaultBuilder()
            {
                return new ErrorHandlingPolicyConfigBuilder()
                    .AddErrorHandlingStep(new MaintenanceModeStep())
                    .AddErrorHandlingStep(new AccountIsBannedStep())
                    .AddErrorHandlingStep(new SessionTokenExpiredStep())
                    .AddErrorHandlingStep(new UnauthenticatedStep())
                    .AddErrorHandlingStep(new RateLimitExceededStep())
                    .AddErrorHandlingStep(new ServiceUnavailableStep());
            }
        }
    }
}

/*
 * Holds the settings behind ErrorHandlingPolicy and assembles them through a builder. The builder
 * owns one config instance and adds steps to it, refusing a second step of the same runtime type.
 * Build sorts the steps in place by descending Priority and hands back that same instance, so
 * steps added after Build still change the returned config.
 */
namespace Catapult.Network.Requests.ErrorHandling
{
    using System;
    using System.Collections.Generic;
    using Catapult.Logging;
    using Network.Requests.ErrorHandling;
    using Network.Requests.Retries;
    using Steps;

    public class ErrorHandlingPolicyConfig
    {
        private static ErrorHandlingPolicyConfig _noneConfig;

        /// <summary>
        /// Defaults to two retries and a delay of retryNum squared times 750 ms taken from
        /// RetryPolicyConfig, so retry 1 waits 750 ms and retry 2 waits 3000 ms. ErrorHandlingSteps
        /// stays null until a step is added.
        /// </summary>
        public ErrorHandlingPolicyConfig()
        {
            MaxRetries = 2;
            RetryDelayProvider = RetryPolicyConfig.GetDefaultRetryDelay;
        }
        public List<IErrorHandlingStep> ErrorHandlingSteps
        {
            get; set;
        }

        public Func<int, TimeSpan> RetryDelayProvider { get; set; }

        public int MaxRetries
        {
            get;
            set;
        }
    }

    public class ErrorHandlingPolicyConfigBuilder
    {
        private readonly ErrorHandlingPolicyConfig _config = new ErrorHandlingPolicyConfig();

        /// <summary>
        /// step must not be null, since its type is compared. A duplicate returns the builder
        /// unchanged and logs a warning unless warnIfAlreadyExists is false.
        /// </summary>
        public ErrorHandlingPolicyConfigBuilder AddErrorHandlingStep(IErrorHandlingStep step, bool warnIfAlreadyExists = true, bool highPriority = false)
        {
            if (_config.ErrorHandlingSteps == null)
            {
                _config.ErrorHandlingSteps = new List<IErrorHandlingStep>();
            }
            else
            {
                for (int i = 0, count = _config.ErrorHandlingSteps.Count; i < count; i++)
                {
                    IErrorHandlingStep existingErrorStep = _config.ErrorHandlingSteps[i];
                    if (existingErrorStep?.GetType() != step.GetType()) continue;
                    if (warnIfAlreadyExists)
                    {
                        NetworkLogger.Warning("An ErrorHandlingStep of type {Type} already exists on the config, another won't be added",
                            step.ToString());
                    }

                    return this;
                }
            }

            // A high priority step goes ahead of the steps already added.
            _config.ErrorHandlingSteps.Insert(highPriority ? 0 : _config.ErrorHandlingSteps.Count, step);
            return this;
        }

        public ErrorHandlingPolicyConfig Build()
        {
            _config.ErrorHandlingSteps?.Sort(CompareErrorHandlingSteps);
            return _config;
        }

        /// <summary>
        /// Orders higher Priority first: priorities 5 and 0 compare as -1, which puts the 5 ahead.
        /// Equal priorities compare as 0, and List.Sort is unstable, so equal-priority steps may
        /// not keep their insertion order.
        /// </summary>
        private int CompareErrorHandlingSteps(IErrorHandlingStep stepA, IErrorHandlingStep stepB)
        {
            if (stepA.Priority == stepB.Priority)
            {
                return 0;
            }

            return stepA.Priority > stepB.Priority ? -1 : 1;
        }
    }
}

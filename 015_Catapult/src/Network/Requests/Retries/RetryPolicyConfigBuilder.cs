/*
 * Build returns the same default-initialized RetryPolicyConfig instance on every call.
 */
namespace Catapult.Network.Requests.Retries
{
    public class RetryPolicyConfigBuilder
    {
        private readonly RetryPolicyConfig _config = new RetryPolicyConfig();

        public RetryPolicyConfig Build()
        {
            return _config;
        }
    }
}

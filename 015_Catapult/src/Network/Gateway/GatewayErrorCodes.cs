namespace Catapult.Network.Gateway
{
    /// <summary>Server codes the gateway reports in an error's details.</summary>
    public static class GatewayErrorCodes
    {
        public const int GATEWAY_ERROR_RANDOM_TEST = 1;
    }
}

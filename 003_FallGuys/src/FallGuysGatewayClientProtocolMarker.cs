namespace FallGuys.Gateway.Protocol.Client
{
    /// <summary>
    /// Names the gateway client protocol's assembly, whose version is the protocol version a client
    /// reports.
    /// </summary>
    public sealed class FallGuysGatewayClientProtocolMarker
    {
    }
}

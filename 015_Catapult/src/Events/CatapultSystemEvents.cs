/*
 * Event payloads for the CatapultEvents hub about gateway state. One reports a disconnection with
 * its error and whether a reconnect will follow, and the other carries the session token, ETag and
 * protocol version of a started session.
 */
using System;

namespace Catapult.Events
{
    public readonly struct GatewayDisconnectedEvent : CatapultEvents.IEvent
    {
        public readonly Exception Error;
        public readonly bool WillReconnect;

        public GatewayDisconnectedEvent(Exception error, bool willReconnect)
        {
            Error = error;
            WillReconnect = willReconnect;
        }
    }

    public struct SessionStartedEvent : CatapultEvents.IEvent
    {
        public string SessionToken;
        public string ETag;
        public string ProtocolVersion;

        public SessionStartedEvent(string sessionToken, string eTag, string protocolVersion)
        {
            SessionToken = sessionToken;
            ETag = eTag;
            ProtocolVersion = protocolVersion;
        }
    }
}

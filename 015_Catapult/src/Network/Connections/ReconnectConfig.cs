/*
 * Reconnect policy with quadratic backoff: attempt n is allowed while n is below
 * MaxReconnectAttempts, and it waits n squared times RetryBaseMs.
 */
namespace Catapult.Network.Connections
{
    using System;

    public struct ReconnectConfig : IReconnectConfig
    {
        public int MaxReconnectAttempts { get; set; }
        public int RetryBaseMs { get; set; }

        public bool CanReconnect(int reconnectNum)
        {
            return reconnectNum < MaxReconnectAttempts;
        }

        public TimeSpan GetDelay(int reconnectNum)
        {
            // With the default 1000 ms base, attempt 2 waits 2 * 2 * 1000 = 4000 ms.
            return TimeSpan.FromMilliseconds(reconnectNum * reconnectNum * RetryBaseMs);
        }

        public static ReconnectConfig Default = new ReconnectConfig
        {
            MaxReconnectAttempts = 3,
            RetryBaseMs = 1000,
        };
    }
}

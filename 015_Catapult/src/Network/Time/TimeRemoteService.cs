/*
 * Tracks server time from the timestamp header on incoming messages and answers time queries from
 * the registered value, or from the local UTC clock until one arrives.
 */
using System;
using Catapult.Network.RemoteServices;
using Catapult.Protocol;
using Catapult.Protocol.Headers;
using UniRx;

namespace Catapult.Network.Time
{
    public class TimeRemoteService : BaseConnectionRemoteService, ITimeRemoteService
    {
        private readonly IServerTimeProvider _timeProvider;

        public TimeRemoteService(IServerTimeProvider timeProvider)
        {
            _timeProvider = timeProvider;

            // Every incoming message with a timestamp header updates the provider, so the latest
            // such message wins.
            this.OnIncomingMessage<Message>().Subscribe(OnIncomingMessage);
        }

        private void OnIncomingMessage(Message message)
        {
            if(message.TryGetHeader(out TimestampHeader timestampHeader))
            {
                var utc = timestampHeader.Utc;

                if(utc.Kind != DateTimeKind.Utc)
                {
                    // SpecifyKind relabels without shifting the value: a Local 10:00 becomes 10:00
                    // UTC.
                    utc = DateTime.SpecifyKind(utc, DateTimeKind.Utc);
                }

                SetCurrentServerTime(utc);
            }
        }

        public void SetCurrentServerTime(DateTime serverTimeUtc)
        {
            _timeProvider.RegisterServerTime(serverTimeUtc);
        }

        public DateTime GetCurrentServerTime()
        {
            if(_timeProvider.HasRegisteredTime)
            {
                // if we've received time from the server, calculate based off that and the current timer stopwatch
                return _timeProvider.CalculateCurrentServerTime();
            }

            // if we can't calculate it, just return now
            Logging.NetworkLogger.Debug("TimeRemoteService: No record of server time was available, returning UtcNow");
            // This fallback is the device clock, not the server's.
            return DateTime.UtcNow;
        }
        
        public long GetCurrentServerTimeInUnixTimestamp()
        {
            var dt = GetCurrentServerTime();
            // Truncates to whole seconds: 1970-01-01 00:01:30.9 UTC gives 90.
            var msg = new DateTimeOffset(dt).ToUnixTimeSeconds();
            return msg;
        }
    }
}

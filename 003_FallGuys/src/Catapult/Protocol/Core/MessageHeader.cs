using System;

namespace Catapult.Protocol
{
    /// <summary>Base of the headers a message carries.</summary>
    public class MessageHeader
    {
    }
}

namespace Catapult.Protocol.Headers
{
    public enum OperationType
    {
        Request,
        Response,
        OneWay,
        Keepalive
    }

    /// <summary>Marks a message as request, response, one-way or keep-alive, and pairs a response with its request.</summary>
    public class OperationHeader : MessageHeader
    {
        public OperationHeader()
        {
        }

        public OperationHeader(Guid requestId, OperationType type)
        {
            RequestId = requestId;
            Type = type;
        }

        public Guid RequestId { get; set; }

        public OperationType Type { get; set; }
    }

    /// <summary>The activity a request belongs to (kept across its retries).</summary>
    public class CorrelationHeader : MessageHeader
    {
        public CorrelationHeader()
        {
        }

        public CorrelationHeader(Guid activityId)
        {
            ActivityId = activityId;
        }

        public Guid ActivityId { get; set; }
    }

    /// <summary>The server clock when the message was sent.</summary>
    public class TimestampHeader : MessageHeader
    {
        public DateTime Utc { get; set; }
    }

    public class RequestTimeHeader : MessageHeader
    {
        public DateTime DateTimeUtc { get; set; }
    }

    /// <summary>Debug: asks the server to act at another time, by offset or absolute.</summary>
    public class DateTimeOverrideHeader : MessageHeader
    {
        public DateTimeOverrideHeader()
        {
        }

        public DateTimeOverrideHeader(TimeSpan offset)
        {
            Offset = offset;
        }

        public DateTimeOverrideHeader(DateTime absoluteDateTimeUtc)
        {
            AbsoluteDateTimeUtc = absoluteDateTimeUtc;
        }

        public TimeSpan Offset { get; set; }

        public DateTime AbsoluteDateTimeUtc { get; set; }
    }

    public class TraceHeader : MessageHeader
    {
        public long TraceId { get; set; }

        public long? ParentSpanId { get; set; }

        public long SpanId { get; set; }

        public bool Sampled { get; set; }

        public bool Debug { get; set; }
    }
}

namespace Catapult.Protocol.Internal
{
    public class AuthHeader : MessageHeader
    {
        public string Token { get; set; }
    }
}

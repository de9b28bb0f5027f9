using System;
using System.Collections.Generic;
using System.Globalization;

namespace Catapult.Protocol
{
    /// <summary>
    /// Several messages the server sends as one reply.
    /// </summary>
    public class MessageBatch
    {
        public List<Message> Messages { get; set; } = new List<Message>();
    }

    public partial class DateTimeOffsetSurrogate
    {
        public static implicit operator DateTimeOffsetSurrogate(DateTimeOffset value)
        {
            return new DateTimeOffsetSurrogate { DateTimeOffsetString = value.ToString("o", CultureInfo.InvariantCulture) };
        }
    }
}

namespace Catapult.Protocol.Internal
{
    public partial class ErrorMessage
    {
        public bool IsSuccess => Error == null;

        public int GetErrorCode() => Error?.ErrorCode ?? 0;
    }
}

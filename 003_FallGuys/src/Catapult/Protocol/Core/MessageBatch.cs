/*
 * Converts a DateTimeOffset into its string-holding surrogate, and gives ErrorMessage constructors
 * plus checks that treat a null Error as success with code 0.
 */
using System;
using System.Globalization;

namespace Catapult.Protocol
{
    public partial class DateTimeOffsetSurrogate
    {
        public static implicit operator DateTimeOffsetSurrogate(DateTimeOffset value)
        {
            // The invariant round-trip format keeps the offset, whatever the current culture.
            return new DateTimeOffsetSurrogate { DateTimeOffsetString = value.ToString("o", CultureInfo.InvariantCulture) };
        }
    }
}

namespace Catapult.Protocol.Internal
{
    public partial class ErrorMessage
    {
        public ErrorMessage() { }

        public ErrorMessage(ErrorDescription error) { Error = error; }

        public bool IsSuccess => Error == null;

        public int GetErrorCode() => Error?.ErrorCode ?? 0;
    }
}

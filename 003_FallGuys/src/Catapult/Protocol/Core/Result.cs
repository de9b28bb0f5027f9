using Catapult.Protocol.Internal;

namespace Catapult.Protocol
{
    /// <summary>A reply: success when it carries no error.</summary>
    public interface IResult
    {
        ErrorDescription Error { get; }

        bool IsSuccess { get; }

        int GetErrorCode();
    }

    /// <summary>A reply without a body (field 1 is the error).</summary>
    public class Result : Message, IResult
    {
        public ErrorDescription Error { get; set; }

        public bool IsSuccess => Error == null;

        /// <summary>The error's status code, or 0 on success.</summary>
        public int GetErrorCode() => Error?.ErrorCode ?? 0;
    }

    /// <summary>A reply with a body (field 1) or an error (field 2).</summary>
    public class Result<T> : Result
    {
        public Result()
        {
        }

        public Result(T body)
        {
            Body = body;
        }

        public T Body { get; set; }
    }
}

namespace Catapult.Protocol
{
    public enum CatapultStatusCode : ushort
    {
        MsgError = 1
    }
}

namespace Catapult.Protocol.Internal
{
    /// <summary>An error a service sends back: status code, texts and optional details.</summary>
    public class ErrorDescription
    {
        public ushort StatusCode { get; set; }

        public string ErrorString { get; set; }

        public string Message { get; set; }

        public ErrorDetails Details { get; set; }

        public ErrorDescription() { }

        /// <summary>An error with its status, message, the server's own code and the technical reason.</summary>
        public ErrorDescription(CatapultStatusCode statusCode, string message, int serverCode, string technicalMessage)
        {
            StatusCode = (ushort)statusCode;
            Message = message;
            Details = new ErrorDetails { ServerCode = serverCode, TechnicalMessage = technicalMessage };
        }

        /// <summary>The status code as the callers read it.</summary>
        public int ErrorCode => StatusCode;
    }

    /// <summary>The server's own code and reason, with the error it wraps, if any.</summary>
    public class ErrorDetails
    {
        public int ServerCode { get; set; }

        public string Reason { get; set; }

        public string TechnicalMessage { get; set; }

        public ErrorDescription Inner { get; set; }
    }
}

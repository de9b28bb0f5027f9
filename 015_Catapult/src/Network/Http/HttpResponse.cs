using System.Collections.Generic;

namespace Catapult.Network.Http
{
    /// <summary>
    /// Marks a type that a JSON reply body is read into.
    /// </summary>
    public interface IHttpResponseBody
    {
    }

    /// <summary>
    /// A successful reply: its status, headers and the body read into TResponseBody.
    /// </summary>
    public class HttpResponse<TResponseBody> where TResponseBody : IHttpResponseBody
    {
        public int StatusCode { get; }
        public Dictionary<string, string> Headers { get; }
        public TResponseBody Body { get; }

        public HttpResponse(int statusCode, Dictionary<string, string> headers, TResponseBody body)
        {
            StatusCode = statusCode;
            Headers = headers ?? new Dictionary<string, string>();
            Body = body;
        }
    }

    /// <summary>
    /// What an IHttpWrapper fills in once a request has finished.
    /// </summary>
    public class HttpRawResponse
    {
        public enum ErrorTypes
        {
            Network,
            Response
        }

        public int StatusCode { get; set; }
        public Dictionary<string, string> Headers { get; set; }
        public string Body { get; set; }
        public string ErrorString { get; set; }
        public ErrorTypes? ErrorType { get; set; }
    }
}

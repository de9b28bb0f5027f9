/*
 * Wraps the result of a UGC web request: the response object, a success or error outcome, and an
 * optional client-injected error. The public constructor also logs a diagnostic dump of the
 * response type, headers and body. The formation-error path builds an error response for a request
 * that failed before being sent, and it does not log.
 */
using System.Collections.Generic;
using System.Text;
using MIVAREX.Utility;

namespace FG.Common.UGCNetworking
{
    public class ResponseHandlerObject
    {
        public bool Succeeded => ResponseOutcome == ResponseOutcomeValue.Success;
        public bool Failed => !Succeeded;

        public readonly object Response;
        public readonly ResponseOutcomeValue ResponseOutcome;

        /// <summary>
        /// Stays null unless the formation-error factory sets it with a code other than
        /// Unspecified; HasClientInjectedError reads it.
        /// </summary>
        public UGCClientInjectedError? clientInjectedError = null;

        /// <summary>
        /// Copies only the response and the outcome, so clientInjectedError keeps its null default
        /// instead of taking the other instance's value.
        /// </summary>
        protected ResponseHandlerObject(ResponseHandlerObject other)
        {
            this.Response = other.Response;
            this.ResponseOutcome = other.ResponseOutcome;
        }

        public ResponseHandlerObject(UGCNetworkAzure.WebResponse response, ResponseOutcomeValue responseOutcome)
        {
            Response = response;
            ResponseOutcome = responseOutcome;

            StringBuilder builder = new StringBuilder("[Print Web Response Diagnostics Start]\n");

            if (Response != null)
            {
                builder.AppendFormat("Response Type : {0}\n", Response.GetType());
                
                // The typed parameter is used here because Response is held as object, which
                // exposes no headers.
                AppendResponseHeaders(response.headers, builder);
                UGCNetworkAzure.SafeAppendResponse(builder, Response.ToString());
            }
            else
            {
                builder.AppendFormat("Response was null");
            }
            builder.AppendLine("[Print Web Response Diagnostics End]");
            GDbg.DebugLog(builder.ToString());
        }

        protected ResponseHandlerObject(string preRequestSentErrorText)
        {
            Response = UGCNetworkAzure.WebResponse.CreateWebResponseForWebRequestFormationError(preRequestSentErrorText);
            ResponseOutcome = ResponseOutcomeValue.Error;
        }

        /// <summary>
        /// A code of Unspecified leaves clientInjectedError null, which lets callers tell an
        /// injected error from an ordinary formation error.
        /// </summary>
        public static ResponseHandlerObject CreateResponseHandlerObjectForWebRequestFormationError(string preRequestSentErrorText, UGCClientInjectedError.ClientInjectedErrorCode clientInjectedErrorCode = UGCClientInjectedError.ClientInjectedErrorCode.Unspecified)
        {
            ResponseHandlerObject output = new ResponseHandlerObject(preRequestSentErrorText);

            if (clientInjectedErrorCode != UGCClientInjectedError.ClientInjectedErrorCode.Unspecified)
            {
                output.clientInjectedError = new UGCClientInjectedError(clientInjectedErrorCode);
            }
            return output;
        }

        private static void AppendResponseHeaders(Dictionary<string, string> responseHeaders, StringBuilder stringBuilder)
        {
            stringBuilder.AppendLine("Response Headers       :");
            if (responseHeaders == null)
            {
                stringBuilder.AppendLine("    null");
                return;
            }

            foreach (KeyValuePair<string, string> kvp in responseHeaders)
            {
                stringBuilder.AppendFormat("    {0} = {1}\n", kvp.Key, kvp.Value);
            }
        }

        public bool HasClientInjectedError(out UGCClientInjectedError error)
        {
            // When no error is set, error receives the struct's default value and the method
            // returns false.
            error = clientInjectedError.GetValueOrDefault();
            return clientInjectedError.HasValue;
        }
    }
}

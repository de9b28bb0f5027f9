/*
 * Local sanitiser backend for the batching base class. Each batch is answered after a 10 s timer,
 * according to the selected TestCase. The reply is fed back through HandleSanitisationResponse
 * under an incrementing request id. It never rate limits unless the debug toggle forces it, and
 * SetTestCase can switch behaviour between batches.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using MIVAREX.Utility;
using UniRx;

namespace FG.Common
{
    public class TestSanitiserService : BaseStringConcatSanitiserService
    {
        public enum TestCase
        {
            NoChange,
            Change,
            Timeout,
            ThrowError
        }
        
        /// <summary>
        /// A fixed value, which matters because the base constructor reads it before this class's
        /// constructor runs.
        /// </summary>
        public override int BatchMaxByteCount => 1024;

        public TestSanitiserService(int batchLifetimeMs, TestCase testCase = TestCase.NoChange) : base(new NullRateLimitingTracker(), batchLifetimeMs, '␞')
        {
            _testCase = testCase;
        }

        public void SetTestCase(TestCase testCase)
        {
            _testCase = testCase;
        }

        /// <summary>
        /// Ids start at 0 and increase per batch; the subscription delivers either a result or an
        /// error for that id once the timer ends.
        /// </summary>
        protected override int SendSanitiseRequest(string batchedValue)
        {
            int id = _nextRequestId;
            _nextRequestId++;
            
            SanitiseString(batchedValue)
                .Subscribe(result => HandleSanitiseStringResult(id, result),
                    error => HandleSanitiseStringError(id, error));

            return id;
        }

        private IObservable<SanitiserResult> SanitiseString(string text)
        {
            // mimic network request wait
            var responseTask = Observable.Timer(TimeSpan.FromSeconds(10));
            int textBytes = Encoding.UTF8.GetByteCount(text);
            // Batches over 1024 UTF-8 bytes fail after the same wait, which is how overflow tests
            // produce an error.
            if (textBytes > BatchMaxByteCount)
            {
                var error = new Exception($"String byte count is higher than max ({textBytes}/{BatchMaxByteCount})");
                return responseTask.ContinueWith(Observable.Throw<SanitiserResult>(error));
            }
            switch (_testCase)
            {
                case TestCase.NoChange:
                    var responseStr = CreateResult(text, false);
                    return responseTask.ContinueWith(Observable.Return(responseStr));
                case TestCase.Change:
                    // Every character except the separator becomes '*', so the reply still splits
                    // into as many parts as were sent.
                    var regex = $"[^{_separator}]";
                    text = Regex.Replace(text, regex, "*");
                    var responseObj = CreateResult(text, true);
                    return responseTask.ContinueWith(Observable.Return(responseObj));
                case TestCase.Timeout:
                    var response3 = CreateResult(text, false);
                    // The extra 99999 s delay far outlasts the caller's timeout of 30 s plus batch
                    // wait, so callers see a timeout instead of a reply.
                    return responseTask.Delay(TimeSpan.FromSeconds(99999))
                        .ContinueWith(Observable.Return(response3));
                case TestCase.ThrowError:
                    var exception = new Exception("Testing");
                    return responseTask.ContinueWith(Observable.Throw<SanitiserResult>(exception));
            }

            // Reached only for values outside the enum; the text is returned unchanged.
            var errorResult = CreateResult(text, false);
            return responseTask.ContinueWith(Observable.Return(errorResult));
        }

        private void HandleSanitiseStringResult(int requestId, SanitiserResult result)
        {
            var response = new SanitisationResponse()
            {
                RequestId = requestId,
                ReturnedString = result.Text,
                HasChanged = result.HasChanged
            };
            HandleSanitisationResponse(response);
        }

        private void HandleSanitiseStringError(int requestId, Exception error)
        {
            GDbg.DebugLogWarning($"[TestSanitiserService] Error occured with request {requestId}, error:\n{error}");
            // Any backend error becomes an error response with the code text 400, so all entries
            // of the batch fail together.
            var response = new SanitisationResponse()
            {
                RequestId = requestId,
                HasChanged = false,
                ErrorString = "400",
                IsErrorCode = true
            };
            HandleSanitisationResponse(response);
        }

        private static SanitiserResult CreateResult(string text, bool hasChanged)
        {
            return new SanitiserResult()
            {
                Text = text,
                HasChanged = hasChanged
            };
        }

        private TestCase _testCase;
        private int _nextRequestId;
    }
}

/*
 * Batches strings for a remote sanitiser and fans the reply back out to each caller.
 * SanitiseString adds each string to the current batch and returns a Subject for that string. A
 * batch is sent when Update finds it due, or when a new string would not fit.
 * TriggerSanitiseRequest moves the waiting entries into _activeRequests under the id returned by
 * the subclass's SendSanitiseRequest. The subclass later reports the reply through
 * HandleSanitisationResponse, which splits the returned text by the separator and matches the
 * parts to entries by position. The rate limiting tracker gates both queuing and sending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MIVAREX.Utility;
using UniRx;
using UnityEngine;

namespace FG.Common
{
    public abstract class BaseStringConcatSanitiserService : ISanitiserService
    {
        public int SeparatorByteCount => _stringBatching.SeparatorByteCount;

        public abstract int BatchMaxByteCount { get; }
        public int? BatchLifetimeMsOverride => null;
        
        /// <summary>
        /// BatchMaxByteCount is abstract and is read here, inside the base constructor, before any
        /// derived constructor body runs. Overrides must therefore return a value that does not
        /// depend on derived-class fields.
        /// </summary>
        protected BaseStringConcatSanitiserService(IRateLimitingTracker rateLimitingTracker, int batchLifetimeMs, char separator = '␞')
        {
            _rateLimitingTracker = rateLimitingTracker;
            _separator = separator;
            _stringBatching = new StringConcatBatching(BatchMaxByteCount, separator, batchLifetimeMs);
        }

        /// <summary>
        /// Must be called regularly: apart from a SanitiseString call whose string does not fit,
        /// this is the only place a due batch is sent.
        /// </summary>
        public void Update()
        {
            if (_stringBatching.ShouldSendBatch())
            {
                TriggerSanitiseRequest();
            }
        }

        public IObservable<SanitiserResult> SanitiseString(string text, out TimeSpan timeout)
        {
            timeout = SanitiserConsts.Timeout;
            
            // While limited, the caller gets an immediate error carrying an asterisk-masked copy
            // of the text, and nothing is queued.
            if (_rateLimitingTracker.IsRateLimitActive)
            {
                return Observable.Throw<SanitiserResult>(new SanitiserRateLimitedException(text));
            }
            
            // Flushing first means the current batch is sent without this string, and this string
            // then starts the next batch.
            if (!_stringBatching.CanAddValue(text))
            {
                TriggerSanitiseRequest();
            }
            
            _stringBatching.AddValue(text);
            
            var entry = new Entry
            {
                Text = text,
                Callback = new Subject<SanitiserResult>()
            };
            _currentBatchCallbacks.Add(entry);

            // The caller's timeout covers the wait until the batch goes out plus the request
            // itself; for example, with 400 ms left on the batch it is 30 s plus 400 ms.
            timeout = SanitiserConsts.Timeout + TimeSpan.FromMilliseconds(_stringBatching.MsUntilBatchIsSent);

            return entry.Callback;
        }

        protected abstract int SendSanitiseRequest(string batchedValue);

        private void TriggerSanitiseRequest()
        {
            if (_rateLimitingTracker.IsRateLimitActive)
            {
                // Queued callers are failed at once while limited, and the batched text is dropped
                // from the batcher.
                _stringBatching.RetrieveBatchedValue();
                for (int i = 0, num = _currentBatchCallbacks.Count; i < num; ++i)
                {
                    var entry = _currentBatchCallbacks[i];
                    entry.Callback.OnError(new SanitiserRateLimitedException(entry.Text));
                }
                
                _currentBatchCallbacks.Clear();
                return;
            }
            
            // The count and text are read before the send so the log line describes this batch,
            // and the byte count uses the batcher's own encoding.
            int numStrings = _stringBatching.NumBatchedStrings;
            string batchedValue = _stringBatching.RetrieveBatchedValue();
            int batchedByteCount = _stringBatching.Encoding.GetByteCount(batchedValue);
            GDbg.DebugLog($"[BaseStringConcatSanitiserService] Sending {numStrings} batched names for sanitisation, stringLength: {batchedValue.Length}, byteCount: {batchedByteCount}");

            if (!_debugAllowOverflowMaxByteCount)
            {
                GDbg.assert(batchedByteCount <= BatchMaxByteCount);
            }
            
            // The entries are copied because _currentBatchCallbacks is cleared and refilled for
            // the next batch while this request is in flight.
            var entries = new List<Entry>(_currentBatchCallbacks);
            _currentBatchCallbacks.Clear();
            var requestId = SendSanitiseRequest(batchedValue);
            _rateLimitingTracker.OnRequestSent();
            // The id links the eventual response back to these entries, in the order they were
            // batched.
            _activeRequests.Add(requestId, entries);
        }

        /// <summary>
        /// Responses with an unknown id are logged and dropped. Known ids are removed before
        /// dispatch, so a request's entries are completed at most once through this path.
        /// </summary>
        protected void HandleSanitisationResponse(SanitisationResponse response)
        {
            if (!_activeRequests.TryGetValue(response.RequestId, out var entries))
            {
                Debug.LogWarning($"[BaseStringConcatSanitiserService] Received unknown sanitised string with id: {response.RequestId}");
                return;
            }
            _activeRequests.Remove(response.RequestId);
            
            if (response.IsErrorCode)
            {
                var error = new Exception($"Sanitisation error: {response.ErrorString} when attempting to sanitise {entries.Count} strings");
                HandleSanitiseRequestFailed(error, entries);
                return;
            }
            
            HandleSanitisedRequestSucceeded(response, entries);
        }

        /// <summary>
        /// Turns a send failure into an error response under InvalidRequestId and routes it through
        /// HandleSanitisationResponse.
        /// </summary>
        protected void HandleExceptionSendingRequest(Exception e)
        {
            var response = new SanitisationResponse
            {
                RequestId = SanitiserConsts.InvalidRequestId,
                ErrorString = e.Message,
                IsErrorCode = true
            };
            HandleSanitisationResponse(response);
        }

        /// <summary>
        /// Parts are matched to entries by index. If 'ab' and 'cd' were batched and the reply
        /// splits into '**' and 'cd', the first caller gets '**' with HasChanged true and the
        /// second gets 'cd' with HasChanged false.
        /// </summary>
        private void HandleSanitisedRequestSucceeded(SanitisationResponse response, List<Entry> entries)
        {
            string[] processedNames = _stringBatching.SplitString(response.ReturnedString);
            bool mismatchedResultCount = processedNames.Length != entries.Count;
            // A different part count means positions can no longer be trusted, so every entry
            // fails; the debug flag forces this path for testing.
            bool shouldThrowError = mismatchedResultCount || _debugThrowBatchCountMismatchError;
            if (shouldThrowError)
            {
                HandleBatchCountMismatch(response, entries, processedNames.Length);
                return;
            }

            // If we didn't return into the error block above, we received the correct number
            // of names back
            for (int i = 0, num = processedNames.Length; i < num; ++i)
            {
                string processedName = processedNames[i];
                var entry = entries[i];
                var result = new SanitiserResult
                {
                    Text = processedName, 
                    HasChanged = (processedName != entry.Text)
                };

                entry.Callback.OnNext(result);
                entry.Callback.OnCompleted();
            }
        }

        private void HandleBatchCountMismatch(SanitisationResponse response, List<Entry> entries, int numReceived)
        {
            // The sent batch is rebuilt from the entries for the log, because the batched string
            // itself was not kept.
            string originalName = string.Join(_stringBatching.SeparatorChar.ToString(), entries.Select(e => e.Text));
            string expectedName = response.ReturnedString;
            GDbg.DebugLogError(
                $"[BaseStringConcatSanitiserService] The number of received strings didn't match what was sent in the batch, see below.\nOriginal String:\n{originalName}\nReturned String:\n{expectedName}");
            var error = new BatchCountMismatchException(numReceived, entries.Count, response.HasChanged);
            
            HandleSanitiseRequestFailed(error, entries);
        }

        /// <summary>
        /// Every caller in the failed batch receives the same exception instance.
        /// </summary>
        private void HandleSanitiseRequestFailed(Exception error, List<Entry> entries)
        {
            for (int i = 0, num = entries.Count; i < num; ++i)
            {
                entries[i].Callback.OnError(error);
            }
        }

        public void Debug_ToggleAllowOverflowMaxByteCount(bool enabled)
        {
            _debugAllowOverflowMaxByteCount = enabled;
            _stringBatching.Debug_ToggleAllowOverflowMaxByteCount(enabled);
        }

        public void Debug_ToggleThrowBatchCountMismatchError(bool enabled)
        {
            _debugThrowBatchCountMismatchError = enabled;
        }

        public void Debug_ForceSetRateLimitingActive(bool active)
        {
            _rateLimitingTracker.Debug_ForceSetRateLimitingActive(active);
        }

        private struct Entry
        {
            public string Text;
            public Subject<SanitiserResult> Callback;
        }

        protected struct SanitisationResponse
        {
            public int RequestId;
            public string ReturnedString;
            public bool HasChanged;
            public string ErrorString;
            public bool IsErrorCode;
        }
        
        private readonly IStringBatching _stringBatching;
        protected readonly IRateLimitingTracker _rateLimitingTracker;
        protected readonly char _separator;
        private readonly List<Entry> _currentBatchCallbacks = new List<Entry>();
        private readonly Dictionary<int, List<Entry>> _activeRequests = new Dictionary<int, List<Entry>>();
        private bool _debugAllowOverflowMaxByteCount;
        private bool _debugThrowBatchCountMismatchError;
    }
}

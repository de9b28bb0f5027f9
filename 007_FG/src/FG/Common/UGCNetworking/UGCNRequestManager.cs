/*
 * Tracks outstanding UGC network requests for each customer object and keeps a three-level state
 * (none, non-blocking, blocking) that listeners receive through ActiveRequestsStateChanged. Each
 * CreateManagedUGCNRequest overload wraps the caller's handler in a ManagedRequestData, starts the
 * call through UGCNetworkAzure.MakeRequest and then registers the wrapper. When the request's
 * handler fires, the wrapper first calls the customer's handler and then RemoveActiveRequest,
 * which shrinks that customer's list and recomputes the state. Adding a request can only raise the
 * state, while removing one can lower it, with a full rescan when the current state is blocking.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using MIVAREX.Utility;

namespace FG.Common.UGCNetworking
{
    public class UGCNRequestManager : Singleton<UGCNRequestManager>
    {
        /// <summary>
        /// Ordered by strength: the state is blocking if any active request blocks input,
        /// non-blocking if requests exist but none block, and none otherwise.
        /// </summary>
        public enum EActiveRequestsState
        {
            NoRequestsActive,
            NonBlockingRequestsActive,
            BlockingRequestsActive
        }

        /// <summary>
        /// Keyed by the customer object, with a list per customer so one customer can hold several
        /// requests at once; RemoveActiveRequest drops a key as soon as its list becomes empty.
        /// </summary>
        private readonly Dictionary<object, List<ManagedRequestData>> _activeCustomers = new Dictionary<object, List<ManagedRequestData>>();

        /// <summary>
        /// Raised only when the state actually changes, because UpdateActiveRequestsState returns
        /// early when the new state equals the current one.
        /// </summary>
        public event Action<EActiveRequestsState> ActiveRequestsStateChanged;

        // At the moment this is only updated when new requests are made or existing requests are removed.
        // If the ServicesEnvironment/Config changes this may need to be updated in the future.
        public EActiveRequestsState ActiveRequestsState { get; private set; } = EActiveRequestsState.NoRequestsActive;

        private UGCNRequestManager() { }

        /// <summary>
        /// The customer's handler is not passed to MakeRequest directly: MakeRequest gets the
        /// wrapper's InitialUGCNRequestHandler, which forwards to requestHandler and then
        /// unregisters the request.
        /// </summary>
        public void CreateManagedUGCNRequest(
            object customer,
            [NotNull] Func<WebRequestDataNoParams, IEnumerator> requestDelegate,
            ResponseHandler requestHandler = null,
            bool blocksInput = true,
            bool isLoginRequired = true)
        {
            var requestData = new ManagedRequestData(customer, blocksInput, requestHandler, RemoveActiveRequest);
            UGCNetworkAzure.MakeRequest(new WebRequestDataNoParams(this, requestHandler), requestDelegate, requestData.InitialUGCNRequestHandler, isLoginRequired);
            AddActiveRequest(customer, requestData);
        }

        public void CreateManagedUGCNRequest<TParams>(
            object customer,
            [NotNull] Func<TParams, IEnumerator> requestDelegate,
            TParams parameters,
            ResponseHandler requestHandler = null,
            bool blocksInput = true,
            bool isLoginRequired = true)
            where TParams : UGCNEndpointParameters
        {
            var requestData = new ManagedRequestData(customer, blocksInput, requestHandler, RemoveActiveRequest);
            UGCNetworkAzure.MakeRequest(this, parameters, requestDelegate, requestData.InitialUGCNRequestHandler, isLoginRequired);
            AddActiveRequest(customer, requestData);
        }


        /// <summary>
        /// Single point where the state is written, so the change log and event fire exactly once
        /// per real transition.
        /// </summary>
        private void UpdateActiveRequestsState(EActiveRequestsState newState)
        {
            if (ActiveRequestsState == newState) return;

            ActiveRequestsState = newState;
            GDbg.DebugLog($"[UGCN Request Manager] New State: {ActiveRequestsState}");
            ActiveRequestsStateChanged?.Invoke(ActiveRequestsState);
        }

        /// <summary>
        /// Only ever raises the state. Example: in NonBlockingRequestsActive, adding a request with
        /// blocksInput true moves to BlockingRequestsActive, while adding a non-blocking one leaves
        /// it unchanged; in BlockingRequestsActive nothing can change.
        /// </summary>
        private void AddActiveRequest([NotNull] object customer, [NotNull] ManagedRequestData data)
        {
            if (_activeCustomers.ContainsKey(customer)) _activeCustomers[customer].Add(data);
            else _activeCustomers.Add(customer, new List<ManagedRequestData> {data});

            switch (ActiveRequestsState)
            {
                case EActiveRequestsState.NoRequestsActive:
                {
                    UpdateActiveRequestsState(data.blocksInput ? EActiveRequestsState.BlockingRequestsActive : EActiveRequestsState.NonBlockingRequestsActive);
                    break;
                }

                case EActiveRequestsState.NonBlockingRequestsActive:
                {
                    if (data.blocksInput) UpdateActiveRequestsState(EActiveRequestsState.BlockingRequestsActive);
                    break;
                }

                case EActiveRequestsState.BlockingRequestsActive:
                {
                    break;
                }

                default: throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// A null or unknown customer is logged as an error, but the state is still re-evaluated
        /// below.
        /// </summary>
        private void RemoveActiveRequest(object customer, [NotNull] ManagedRequestData data)
        {
            if (customer != null && _activeCustomers.TryGetValue(customer, out List<ManagedRequestData> activeCustomersData))
            {
                if (!activeCustomersData.Remove(data)) GDbg.DebugLogError($"[UGCN Request Manager] Unable to remove data for customer {customer}");
                if (activeCustomersData.Count == 0) _activeCustomers.Remove(customer);
            }
            else GDbg.DebugLogError("[UGCN Request Manager] Web request finished for a customer that no longer exists");

            switch (ActiveRequestsState)
            {
                case EActiveRequestsState.NoRequestsActive:
                {
                    GDbg.DebugLogWarning("[UGCN Request Manager] Tried to remove an active request but the state was already NoRequestsActive");
                    break;
                }

                // No active request blocks input in this state, so removal can only move to
                // NoRequestsActive, and only once no customers remain.
                case EActiveRequestsState.NonBlockingRequestsActive:
                {
                    if (_activeCustomers.Count == 0) UpdateActiveRequestsState(EActiveRequestsState.NoRequestsActive);
                    break;
                }

                // The removed request may have been the only one blocking input, so every
                // remaining request must be checked.
                case EActiveRequestsState.BlockingRequestsActive:
                {
                    UpdateActiveRequestsStateFromActiveRequests();
                    break;
                }

                default: throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Example: customer A holds one non-blocking request and customer B holds one blocking and
        /// one non-blocking request, giving BlockingRequestsActive; after B's blocking request is
        /// removed the scan finds no blocker and yields NonBlockingRequestsActive.
        /// </summary>
        private void UpdateActiveRequestsStateFromActiveRequests()
        {
            var newState = EActiveRequestsState.NoRequestsActive;
            if (_activeCustomers.Count > 0)
            {
                newState = EActiveRequestsState.NonBlockingRequestsActive;
                foreach (KeyValuePair<object, List<ManagedRequestData>> keyValuePair in _activeCustomers.Where(key => key.Value.Count > 0))
                {
                    if (keyValuePair.Value.Find(requestData => requestData.blocksInput) == null)
                        continue;
                    newState = EActiveRequestsState.BlockingRequestsActive;
                    break;
                }
            }

            UpdateActiveRequestsState(newState);
        }

        /// <summary>
        /// Ties one request to its customer and input-blocking flag so that completion can be
        /// routed back to the manager; the customer object is stored in _level.
        /// </summary>
        private class ManagedRequestData
        {
            private readonly ResponseHandler _customersResponseHandler;
            private readonly object _level;

            private readonly Action<object, ManagedRequestData> _onFinished;
            public readonly bool blocksInput;

            public ManagedRequestData(object level, bool blockInput, ResponseHandler customersResponseHandler, [NotNull] Action<object, ManagedRequestData> onFinished)
            {
                _customersResponseHandler = customersResponseHandler;
                blocksInput = blockInput;
                _onFinished = onFinished;
                _level = level;
            }

            /// <summary>
            /// Runs once the request finishes, calling the customer's handler before unregistering,
            /// so that handler still sees this request counted in ActiveRequestsState.
            /// </summary>
            public void InitialUGCNRequestHandler(ResponseHandlerObject responseHandlerObject)
            {
                // An unsuccessful response is logged as a timeout and a successful response that
                // is not a WebResponse is logged as an error; in both cases the customer's handler
                // still runs.
                if (!responseHandlerObject.Succeeded) GDbg.DebugLogWarning("[UGCN Request Manager] Request timed out");
                else if (!(responseHandlerObject.Response is UGCNetworkAzure.WebResponse)) GDbg.DebugLogError("[UGCN Request Manager] Response was not a WebResponse instance");

                _customersResponseHandler?.Invoke(responseHandlerObject);

                // Passes back the stored customer so RemoveActiveRequest can find this request's
                // list.
                _onFinished?.Invoke(_level, this);
            }
        }
    }
}

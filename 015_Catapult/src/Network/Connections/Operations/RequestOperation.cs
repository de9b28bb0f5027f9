/*
 * Record of a request queued for sending: its id, message, operation type and optional overrides,
 * which are null when none are given. Its AsyncSubject<Unit> carries only completion or failure,
 * never a response value. The properties can be set only in the constructor.
 */
using System;
using Catapult.Network.Requests;
using Catapult.Protocol;
using Catapult.Protocol.Headers;
using UniRx;

namespace Catapult.Network.Connections.Operations
{
    public class RequestOperation
    {
        public Guid RequestId { get; private set; }
        public AsyncSubject<Unit> TCS { get; private set; }
        public Message Request { get; private set; }
        public OperationType OperationType { get; private set; }
        public RequestConfigOverrides ConfigOverrides { get; private set; }
        public RequestOperation(Guid requestId, AsyncSubject<Unit> tcs, Message request, OperationType operationType, RequestConfigOverrides configOverrides = null)
        {
            RequestId = requestId;
            TCS = tcs;
            Request = request;
            OperationType = operationType;
            ConfigOverrides = configOverrides;
        }
    }
}

/*
 * Base for objects that call their own public methods by name: locally through reflection,
 * remotely by having RPCHelper serialise the call into a message that the relayer sends, or both.
 * Each instance keeps its own serialiser and writer, which RPCHelper points at each new message's
 * buffer.
 */
namespace FG.Common.RPC
{
    /// <summary>
    /// Base class for objects that support remote method invocation.
    /// Just a convenience, has boilerplate for most cases.
    /// </summary>
    [System.Obsolete("RPC is deprecated, use RMI instead via base class RMIBehaviour")]
    public abstract class RPCCallableBase : IRPCCallable
    {
        protected RPCCallableBase(RPCMessageRelayer relayer)
        {
            SetRelayer(relayer);
        }

        protected RPCCallableBase(RPCSubjectId subjectId, RPCMessageRelayer relayer)
        {
            SubjectId = subjectId;
            SetRelayer(relayer);
        }

        public void SetRelayer(RPCMessageRelayer messageRelayer)
        {
            _relayer = messageRelayer;
        }

        public RPCSubjectId SubjectId { get; set; }

        public void InvokeMethodRemotely(string methodName, params object[] arguments)
        {
            // SubjectId is embedded in the message so the receiving side can find the target
            // object.
            var rpc = RPCHelper.CreateRPCMessage(SubjectId, this, _rpcSerialiser, _fgBinaryWriter, methodName, arguments);
            _relayer.Invoke(ref rpc);
        }

        public void InvokeMethodLocally(string methodName, params object[] arguments)
        {
            RPCHelper.InvokeLocalMethod(SubjectId, this, methodName, arguments);
        }

        public void InvokeMethodEverywhere(string methodName, params object[] arguments)
        {
            // The local call runs first, so an exception from the local method prevents the remote
            // send.
            InvokeMethodLocally(methodName, arguments);
            InvokeMethodRemotely(methodName, arguments);
        }

        private RPCMessageRelayer _relayer;

        private readonly RPCSerialiser _rpcSerialiser = new RPCSerialiser();

        /// <summary>
        /// Reused across calls; CreateRPCMessage retargets it with SetDestination each time.
        /// </summary>
        private readonly FGBinaryWriter _fgBinaryWriter = new FGBinaryWriter();
    }
}

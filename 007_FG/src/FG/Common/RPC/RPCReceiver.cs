/*
 * Turns a raw execute-RPC message into a local method call. It decodes the payload with
 * RPCSerialiser, resolves the target through the injected finder delegate, then invokes the named
 * method with the decoded arguments. One reader is reused across messages, so calls share its
 * state.
 */
using System;

namespace FG.Common.RPC
{
    [Obsolete("RPC is deprecated, use RMI instead, more info in RMIBehaviour.cs")]
    public class RPCReceiver
    {
        private readonly RPCSerialiser _rpcSerialiser;
        private readonly FGBinaryReader _fgBinaryReader;
        private readonly RPCSubjectFinder _subjectFinder;

        public RPCReceiver(RPCSubjectFinder subjectFinder)
        {
            _subjectFinder = subjectFinder;
            _rpcSerialiser = new RPCSerialiser();
            _fgBinaryReader = new FGBinaryReader();
        }

        public void HandleRPCMessage(GameMessageServerExecuteRPC msg)
        {
            try
            {
                // Only the first DataLength bytes of the buffer are decoded; anything after them
                // is ignored.
                var memoryStream = new System.ArraySegment<byte>(msg.byteBuffer, 0, msg.DataLength);

                _fgBinaryReader.SetSource(memoryStream);
                RPCSerialiser.RPCData deserialisedRPC = _rpcSerialiser.DeserialiseRpc(_fgBinaryReader);

                IRPCCallable receiver = _subjectFinder.Invoke(deserialisedRPC.objectIdentifier);
                if (receiver == null)
                {
                    //not thrown because Ghost Player objects get RPCs before Creation Messages arrive
                    return;
                }

                receiver.InvokeMethodLocally(deserialisedRPC.methodName, deserialisedRPC.arguments);
            }
            catch (Exception e)
            {
                // Any decode, lookup or invocation failure is logged and swallowed, so callers
                // never see it.
                UnityEngine.Debug.LogException(e);
            }
        }
    }
}

/*
 * Wires a server component to the example client in the same process: its relayer calls
 * MessageSender, which hands each message straight to the client's receiver.
 */
using UnityEngine;

namespace FG.Common.RPC.Example
{
	public class RPCTestServer
	{
		RPCTestClient rpcReceiver;

		void MessageSender(ref GameMessageServerExecuteRPC msg)
		{
			rpcReceiver.ReceiveRPCMessage(msg);
		}

		void ServerSetup(RPCTestClient tc)
		{
			rpcReceiver = tc;
		}

		public void Main()
		{
			RPCSubjectId subjectId = RPCSubjectId.CreateFromSceneHash(123456);
			DummyRMIComponent serverThing = new DummyRMIComponent(subjectId, new RPCMessageRelayer(MessageSender));
            DummyRMIComponent clientThing = new DummyRMIComponent(subjectId, new RPCMessageRelayer(MessageSender));

            var net = new RPCTestClient();
            net.ClientSetup(clientThing);

            // MessageSender dereferences rpcReceiver, so this must run before any remote
            // invocation.
            ServerSetup(net);

            serverThing.InvokeMethodRemotely("OurBoringRPCMethod", 10, 25);
		}
	}
}

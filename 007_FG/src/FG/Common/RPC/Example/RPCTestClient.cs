/*
 * Client side of the RPC example, routing each received message to one local component.
 */
namespace FG.Common.RPC.Example
{
    public class RPCTestClient
    {
        DummyRMIComponent localThing;
        private RPCReceiver rpcReceiver;

        public void ClientSetup(DummyRMIComponent dummy)
        {
            localThing = dummy;
            // The finder ignores the subject id, so every message targets localThing.
            rpcReceiver = new RPCReceiver(x => localThing);
        }

        public void ReceiveRPCMessage(GameMessageServerExecuteRPC msg)
        {
            rpcReceiver.HandleRPCMessage(msg);
        }
    }
}

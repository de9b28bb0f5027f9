/*
 * Delegate that takes a GameMessageServerExecuteRPC by ref, so a relayer can change the caller's
 * message.
 */
namespace FG.Common.RPC
{
	public delegate void RPCMessageRelayer(ref GameMessageServerExecuteRPC rpcMsg);
}

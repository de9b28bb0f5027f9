/*
 * Delegate mapping an RPCSubjectId to its IRPCCallable.
 */
namespace FG.Common.RPC
{
	public delegate IRPCCallable RPCSubjectFinder(RPCSubjectId subjectId);
}

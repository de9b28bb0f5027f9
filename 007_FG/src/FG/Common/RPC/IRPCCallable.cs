/*
 * Deprecated RPC contract: the Obsolete attribute makes each use raise a compiler warning that
 * points to RMIBehaviour. Methods are invoked by name with params arguments.
 */
using System;

namespace FG.Common.RPC
{
	[Obsolete("RPC is deprecated, use RMIBehaviour instead")]
	public interface IRPCCallable
	{
		RPCSubjectId SubjectId { get; }

		void SetRelayer(RPCMessageRelayer messageRelayer);

		void InvokeMethodRemotely(string methodName, params object[] arguments);
		void InvokeMethodLocally(string methodName, params object[] arguments);
		void InvokeMethodEverywhere(string methodName, params object[] arguments);
	}
}

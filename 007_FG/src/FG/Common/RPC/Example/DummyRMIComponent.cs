/*
 * Sample component on RPCCallableBase whose one method only logs the two integers it receives.
 */
using FG.Common.RPC;
using UnityEngine;

namespace FG.Common.RPC.Example
{
	public class DummyRMIComponent : RPCCallableBase
	{
		/// <summary>
		/// Passes both arguments unchanged to the base constructor.
		/// </summary>
		public DummyRMIComponent (RPCSubjectId subjectId, RPCMessageRelayer relayer)
			: base(subjectId, relayer) { }

		public void OurBoringRPCMethod (int arg1, int arg2)
		{ Debug.LogFormat("Invoked OurBoringRPCMethod with arguments {0} and {1}", arg1, arg2); }
	}
}

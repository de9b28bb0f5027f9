/*
 * Event payload that carries one IRPCCallable reference; the constructor only stores it in the
 * public field.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Scripting;
using FG.Common.RPC;

namespace FG.Common
{
    public struct OnRPCAwake : Events.IEvent
    {
        public IRPCCallable obj;

        public OnRPCAwake(IRPCCallable obj)
        {
            this.obj = obj;
        }
    }
}

using System;

namespace FG.Common.RPC
{
    /// <summary>
    /// Thrown, and expected to be caught, when attempting to invoke a method but it seems like
    /// that method does not exist or is inaccessible. To resolve this issue:
    /// 1) Ensure that the method exists
    /// 2) Name the method exactly as it's typed, for example via ( nameof() )
    /// 3) (In iOS) Check whether the method existed but got stripped out when building
    /// </summary>
    public class RPCNoSuchMethodException : Exception
    {
        public RPCNoSuchMethodException(IRPCCallable subject, string methodName)
            : base(CreateMessage(subject, methodName))
        {
        }

        /// <summary>
        /// Keeps the underlying failure as InnerException.
        /// </summary>
        public RPCNoSuchMethodException(IRPCCallable subject, string methodName, Exception inner)
            : base(CreateMessage(subject, methodName), inner)
        {
        }

        /// <summary>
        /// subject must not be null because GetType is called on it; RPCHelper checks this before
        /// throwing.
        /// </summary>
        private static string CreateMessage(IRPCCallable subject, string methodName)
        {
            return "RPC subject " + subject + " of type " + subject.GetType().Name +
                   " had no accessible method called '" + methodName + "'";
        }
    }
}

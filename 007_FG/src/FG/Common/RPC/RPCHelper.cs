using System;
using System.Reflection;

using UnityEngine;

namespace FG.Common.RPC
{
    [System.Obsolete("RPC is deprecated, use RMI instead, more info in RMIBehaviour.cs")]
    public static class RPCHelper
    {
        /// <summary>
        /// Create a message that invokes a remote method.
        /// </summary>
        /// <param name="subjectId">Subject id.</param>
        /// <param name="subject">The object subject to the method invocation.</param>
        /// <param name="rpcSerialiser">RPC serialiser that knows about different types.</param>
        /// <param name="methodName">Method name to invoke remotely.</param>
        /// <param name="arguments">Arguments that will be provided to the remote method.</param>
        public static GameMessageServerExecuteRPC CreateRPCMessage(RPCSubjectId subjectId, IRPCCallable subject, RPCSerialiser rpcSerialiser, FGBinaryWriter fgBinaryWriter, string methodName, params object[] arguments)
        {
            if (subject == null)
            {
                throw new ArgumentNullException(nameof(subject));
            }

            if (rpcSerialiser == null)
            {
                throw new ArgumentNullException(nameof(rpcSerialiser));
            }

            // Find method info of requested method.
            MethodInfo methodInfo = subject.GetType().GetMethod(methodName);
            if (methodInfo == null)
            {
                throw new RPCNoSuchMethodException(subject, methodName);
            }

            // Write information into RPC Message
            var message = GameMessageFactory.AllocateMessage<GameMessageServerExecuteRPC>();
            // The segment covers the whole 900-byte buffer; writing past it raises
            // RPCWriteBeyondEndOfBuffer.
            var messageByteBuffer = new ArraySegment<byte>(message.byteBuffer);
            fgBinaryWriter.SetDestination(messageByteBuffer);
            try
            {
                int bytesWritten = rpcSerialiser.SerialiseRpc(fgBinaryWriter, message.byteBuffer, subjectId, methodInfo, arguments);
                message.DataLength = bytesWritten;
            }
            catch( RPCWriteBeyondEndOfBuffer )
            {
                Debug.LogErrorFormat("[RPCHelper] Attempted to write RPC data past the end of the buffer of length {0}. Subject {1}, Method {2}", message.byteBuffer.Length, subjectId, methodName);
            }

            return message;
        }

        /// <summary>
        /// Invoke a method on an object locally.
        /// </summary>
        /// <param name="subject">The object subject to the method invocation.</param>
        /// <param name="methodName">The name of the method to invoke.</param>
        /// <param name="arguments">Arguments that will be provided to the remote method.</param>
        public static void InvokeLocalMethod(RPCSubjectId subjectId, IRPCCallable subject, string methodName, params object[] arguments)
        {
            if (subject == null)
            {
                throw new ArgumentNullException(nameof(subject));
            }

            if (methodName == null)
            {
                throw new ArgumentNullException(nameof(methodName));
            }

            if (arguments == null)
            {
                throw new ArgumentNullException(nameof(arguments));
            }

            MethodInfo methodInfo = subject.GetType().GetMethod(methodName);
            if (methodInfo != null)
            {
                // The arguments must match the method's parameters in count and type, or Invoke
                // throws. Exceptions thrown by the method arrive wrapped in
                // TargetInvocationException.
                methodInfo.Invoke(subject, arguments);
            }
            else
            {
                throw new RPCNoSuchMethodException(subject, methodName);
            }
        }
    }
}

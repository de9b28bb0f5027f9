using System;
using UnityEngine;
using FG.Common.RPC;
using System.Diagnostics.CodeAnalysis;
#pragma warning disable 618

namespace FG.Common
{
    /// <summary>
    /// FGBehaviour extension to support remote procedure calling.
    /// </summary>
    /// <remarks>
    /// <para>
    /// See RPCSystem.cs for more information about what rpc is and how it works at a high level.
    /// <para/>
    /// This mechanism works on the principle of the .NET Reflection system being able to use a
    /// string to identify an arbitrary member method to invoke.
    /// <para/>
    /// Your subclass defines what you can call through invokeMethodRemotely,
    /// using the [systemName + methodName] of the target method.
    /// <para/>
    /// Therefore, you don't need to declare a common interface to use this, but the
    /// methods/names MUST match on client and server!
    /// <para/>
    /// Thus, it's recommended that you set this up shortly after creation, so that you aren't trying to invoke a
    /// method that doesn't exist/isn't initialised yet.
    /// </remarks>
    [Obsolete("RPC is deprecated, use RMI instead via implementing RMIBehaviour as a base class")]
    public class RPCFGBehaviour : FGBehaviour, IRPCCallable
    {
        [SuppressMessage("Correctness", "CA2201: Do not raise reserved exceptions.")]
        public virtual RPCSubjectId SubjectId
        {
            // Derived classes must override this. Every call path below reads SubjectId, so
            // without an override they throw.
            get { throw new NotImplementedException("Classes derived from RPCFGBehaviour need to override the SubjectId get property"); }
        }

        public void SetRelayer(RPCMessageRelayer relayer)
        {
            if (relayer == null)
            {
                throw new ArgumentNullException("relayer");
            }
            
            _relayer = relayer;
            // A new serialiser is created on each call, so SetRelayer is what enables remote
            // invokes. Until it is called, _relayer is null.
            _rpcSerialiser = new RPCSerialiser();
        }
        
        /// <summary>
        /// Compose and invoke an RPC method on all other connection(s).
        /// </summary>
        /// <remarks>
        /// IMPORTANT: Call SetRelayer(gameMessageRelayer) before using this method.
        /// <para/>
        /// Pass param types that are non RPC Serialiser friendly (like Object) and you'll get runtime InvalidCastExceptions. 
        /// </remarks>
        /// <param name="methodName">Name of the method to call, which will be looked up using Reflection in the Rx internals</param>
        /// <param name="arguments">Params to serialise and invoke with the named method</param>
        public void InvokeMethodRemotely(string methodName, params object[] arguments)
        {
            GameMessageServerExecuteRPC msg = RPCHelper.CreateRPCMessage(
            
                SubjectId, this, _rpcSerialiser, _fgBinaryWriter, methodName, arguments);
            
            _relayer.Invoke(ref msg);
        }

        /// <summary>
        /// Invoke the specified rpc method line on this connection
        /// </summary>
        /// <remarks>
        /// Consider using InvokeMethodEverywhere to do the same action on all machines
        /// </remarks>
        /// <param name="methodName">Name of a reflective method to invoke, prepended with Rpc, eg. setVelocity -> RpcSetVelocity</param>
        /// <param name="arguments">Serialisable target RPC method parameter(s)</param>
        public void InvokeMethodLocally(string methodName, params object[] arguments)
        {
            RPCHelper.InvokeLocalMethod(SubjectId, this, methodName, arguments); 
        }

        /// <summary>
        /// Use to invoke the same action everywhere (locally, and sends rpc to elsewhere)
        /// </summary>
        /// <param name="methodName">Name of an RPC method to run - invoke locally first, then managers NetObject to send via the server</param>
        /// <param name="arguments">Serialised target RPC method parameter(s)</param>
        public void InvokeMethodEverywhere(string methodName, params object[] arguments)
        {
            // Runs locally first, so if the local method throws, nothing is sent to the other
            // connections.
            InvokeMethodLocally(methodName, arguments);
            InvokeMethodRemotely(methodName, arguments);
        }

        #region Data members
        private RPCSerialiser _rpcSerialiser;
        private RPCMessageRelayer _relayer;

        private readonly FGBinaryWriter _fgBinaryWriter = new FGBinaryWriter();
        #endregion
    }
}

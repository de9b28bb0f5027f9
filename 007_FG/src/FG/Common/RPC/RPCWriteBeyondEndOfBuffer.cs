/*
 * Plain exception type with the three usual constructors, adding no fields or behaviour of its
 * own.
 */
using System;

namespace FG.Common.RPC
{
	public class RPCWriteBeyondEndOfBuffer : Exception {
		public RPCWriteBeyondEndOfBuffer() {}

		public RPCWriteBeyondEndOfBuffer(string message) : base(message) {}

		public RPCWriteBeyondEndOfBuffer(String message, Exception inner) : base(message, inner) {}
	}
}

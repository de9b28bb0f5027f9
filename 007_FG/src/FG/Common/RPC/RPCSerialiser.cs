/*
 * Encodes an RPC call to a binary writer and decodes it back. The layout is the subject id, the
 * method name string, an Int32 argument count, then each argument as a one-byte type tag followed
 * by its value. Writing and reading mirror each other step by step, so a change to one side, or to
 * the order of the Types enum, must be made on the other as well.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace FG.Common.RPC
{
    public class RPCSerialiser
    {
        /// <summary>
        /// Decoded call: target id, method name, and boxed arguments in wire order.
        /// </summary>
        public struct RPCData
        {
            public RPCSubjectId objectIdentifier;
            public string methodName;
            public object[] arguments;
        }

        /// <summary>
        /// Values are the wire tags, Byte 0 through Float 4 in declaration order; reordering or
        /// inserting members changes the format.
        /// </summary>
        private enum Types
        {
            Byte,
            Boolean,
            Integer,
            String,
            Float,
        }

        #region Writing RPC Data
        private void Serialise(FGBinaryWriter bw, Byte val) { bw.Write(val); }
        private void Serialise(FGBinaryWriter bw, Boolean val) { bw.Write(val); }
        private void Serialise(FGBinaryWriter bw, Int32 val) { bw.Write(val); }
        private void Serialise(FGBinaryWriter bw, string val) { bw.Write(val); }
        private void Serialise(FGBinaryWriter bw, float val) { bw.Write(val); }
        private void Serialise(FGBinaryWriter bw, RPCSubjectId objectIdentifier) { objectIdentifier.Serialise(bw); }

        /// <summary>
        /// Tags are written as a single byte, which limits Types to 256 members.
        /// </summary>
        private void SerialiseTypeTag(FGBinaryWriter bw, Types t) {Serialise(bw, (byte)t);}

        /// <summary>
        /// Only the name is written; parameter types are not.
        /// </summary>
        private void SerialiseMethodInfo(FGBinaryWriter bw, MethodInfo methodInfo) { Serialise(bw, methodInfo.Name);}

        /// <summary>
        /// Matches the boxed runtime type exactly: a short, long, double or null reaches the
        /// default branch and throws before any tag is written.
        /// </summary>
        private void SerialiseTaggedObject(FGBinaryWriter bw, object obj)
        {
            switch (obj)
            {
                case byte b:
                {
                    SerialiseTypeTag(bw, Types.Byte);
                    Serialise(bw, (byte)obj);
                    return;
                }
                case bool b:
                {
                    SerialiseTypeTag(bw, Types.Boolean);
                    Serialise(bw, (bool)obj);
                    return;
                }
                case int i:
                {
                    SerialiseTypeTag(bw, Types.Integer);
                    Serialise(bw, (int)obj);
                    return;
                }
                case string s:
                {
                    SerialiseTypeTag(bw, Types.String);
                    Serialise(bw, (string)obj);
                    return;
                }
                case float f:
                {
                    SerialiseTypeTag(bw, Types.Float);
                    Serialise(bw, (float)obj);
                    return;
                }
                default:
                    throw new ArgumentException("Unsupported object type to serialise");
            }
        }

        /// <summary>
        /// RPC Method to write to MemoryStream/BinaryWriter
        /// </summary>
        public int SerialiseRpc(FGBinaryWriter bw, byte[] buffer, RPCSubjectId objectIdentifier, MethodInfo methodInfo, params Object[] argumentList)
        {
            // If an argument later proves unsupported, the id, name and count are already in the
            // writer when the exception is thrown.
            Serialise(bw, objectIdentifier);
            SerialiseMethodInfo(bw, methodInfo);

            // Example: two int arguments 10 and 25 give count 2, then tag 2 with 10 and tag 2 with
            // 25.
            Serialise(bw, argumentList.Length);
            foreach (object argument in argumentList)
            {
                SerialiseTaggedObject(bw, argument);
            }

            return bw.Position;
        }
        #endregion

        #region Reading RPC Data
        private object DeserialiseTaggedObject(FGBinaryReader br)
        {
            // The tag byte is cast without a range check; values outside Types fall to the default
            // branch.
            Types t = DeserialiseTypeTag(br);

            switch (t)
            {
                case Types.Byte:
                {
                    Deserialise(br, out byte val);
                    return val;
                }
                case Types.Boolean:
                {
                    Deserialise(br, out bool val);
                    return val;
                }
                case Types.Integer:
                {
                    Deserialise(br, out Int32 val);
                    return val;
                }
                case Types.String:
                {
                    Deserialise(br, out string val);
                    return val;
                }
                case Types.Float:
                {
                    Deserialise(br, out float val);
                    return val;
                }
                default: throw new ArgumentOutOfRangeException();
            }
        }
        private Types DeserialiseTypeTag(FGBinaryReader br)
        {
            byte tag = br.ReadByte();

            return (Types)tag;
        }

        private void Deserialise(FGBinaryReader br, out byte val) { val = br.ReadByte(); }
        private void Deserialise(FGBinaryReader br, out bool val) { val = br.ReadBoolean(); }
        /// <summary>
        /// Pairs with Serialise(Int32); both the argument count and Integer arguments use it.
        /// </summary>
        private void Deserialise(FGBinaryReader br, out Int32 val) { val = br.ReadInt32(); }
        private void Deserialise(FGBinaryReader br, out string val) { val = br.ReadString(); }
        private void Deserialise(FGBinaryReader br, out float val) { val = br.ReadSingle(); }
        private void Deserialise(FGBinaryReader br, out RPCSubjectId val) { val = RPCSubjectId.Deserialise(br); }

        /// <summary>
        /// RPC Method to read from MemoryStream/BinaryReader
        /// </summary>
        public RPCData DeserialiseRpc(FGBinaryReader br)
        {
            // Reads fields in exactly the order SerialiseRpc wrote them.
            Deserialise(br, out RPCSubjectId objectIdentifier);

            Deserialise(br, out string methodName);

            Deserialise(br, out int argumentCount);

            // A negative count would otherwise skip the loop silently and yield an empty argument
            // list.
            if (argumentCount < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(argumentCount), "Received negative RPC argument count of " + argumentCount);
            }

            List<object> arguments = new List<object>();

            // Each argument consumes its own tag plus value, so one unknown tag aborts the whole
            // call with an exception.
            for (int i = 0; i < argumentCount; ++i)
            {
                object argument = DeserialiseTaggedObject(br);
                arguments.Add(argument);
            }

            // arguments becomes an object[] of boxed values, empty when the count is zero.
            return new RPCData()
                {
                    objectIdentifier = objectIdentifier,
                    methodName = methodName,
                    arguments = arguments.ToArray()
                };
        }
        #endregion
    }
}

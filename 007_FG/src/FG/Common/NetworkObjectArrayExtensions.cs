/*
 * Serialises an object array to UNET's NetworkWriter and reads it back in the same layout: a
 * packed element count, then for each element one ElementType byte followed by its value. Each
 * supported type has its own tag, so a boxed byte, int or uint comes back as that same type rather
 * than widened.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace FG.Common
{
	/// <summary>
	/// Writes a loosely typed parameter list (RMI arguments, set switcher overrides) as a packed
	/// count then, per element, a type tag and the value. Byte segments come back as byte arrays.
	/// </summary>
	public static class NetworkObjectArrayExtensions
	{
		/// <summary>
		/// The byte value of each tag is the wire format, so reordering or inserting members
		/// changes what both ends read.
		/// </summary>
		private enum ElementType : byte
		{
			Null,
			Bool,
			Byte,
			Int,
			UInt,
			Float,
			String,
			Bytes,
			Vector3,
			Quaternion
		}

		public static void WriteObjectArray(this NetworkWriter writer, object[] array)
		{
			// A null array is written as count 0 and therefore reads back as an empty array, not
			// null.
			writer.WritePackedUInt32(array == null ? 0u : (uint)array.Length);
			if (array == null)
			{
				return;
			}
			foreach (object element in array)
			{
				switch (element)
				{
					case null: writer.Write((byte)ElementType.Null); break;
					case bool b: writer.Write((byte)ElementType.Bool); writer.Write(b); break;
					case byte b: writer.Write((byte)ElementType.Byte); writer.Write(b); break;
					case int i: writer.Write((byte)ElementType.Int); writer.Write(i); break;
					case uint u: writer.Write((byte)ElementType.UInt); writer.Write(u); break;
					case float f: writer.Write((byte)ElementType.Float); writer.Write(f); break;
					case string s: writer.Write((byte)ElementType.String); writer.Write(s); break;
					case byte[] bytes: writer.Write((byte)ElementType.Bytes); writer.WriteBytesFull(bytes); break;
					case ArraySegment<byte> segment:
						writer.Write((byte)ElementType.Bytes);
						// ToArray copies only the segment's Count bytes from its offset, so the
						// reader gets a plain byte[] of that length.
						writer.WriteBytesAndSize(segment.ToArray(), segment.Count);
						break;
					case Vector3 v: writer.Write((byte)ElementType.Vector3); writer.Write(v); break;
					case Quaternion q: writer.Write((byte)ElementType.Quaternion); writer.Write(q); break;
					// Any other type, such as long or double, throws here after the earlier
					// elements have already been written.
					default: throw new ArgumentException("Cannot send a parameter of type " + element.GetType());
				}
			}
		}

		public static object[] ReadObjectArray(this NetworkReader reader)
		{
			// The count comes straight from the stream and sizes the array before any element is
			// read.
			var objects = new object[reader.ReadPackedUInt32()];
			for (int i = 0; i < objects.Length; i++)
			{
				var type = (ElementType)reader.ReadByte();
				switch (type)
				{
					case ElementType.Null: objects[i] = null; break;
					case ElementType.Bool: objects[i] = reader.ReadBoolean(); break;
					case ElementType.Byte: objects[i] = reader.ReadByte(); break;
					case ElementType.Int: objects[i] = reader.ReadInt32(); break;
					case ElementType.UInt: objects[i] = reader.ReadUInt32(); break;
					case ElementType.Float: objects[i] = reader.ReadSingle(); break;
					case ElementType.String: objects[i] = reader.ReadString(); break;
					case ElementType.Bytes: objects[i] = reader.ReadBytesAndSize(); break;
					case ElementType.Vector3: objects[i] = reader.ReadVector3(); break;
					case ElementType.Quaternion: objects[i] = reader.ReadQuaternion(); break;
					// A tag with no case, for example one from a mismatched writer, throws with
					// its byte value in the message.
					default: throw new IndexOutOfRangeException("Unknown parameter type " + (byte)type);
				}
			}
			return objects;
		}
	}
}

/*
 * Compact optional-parameter block shared by the generic client-request and server-event messages.
 * Every property setter records its field in a one-byte presence mask. Serialize writes that mask
 * and then only the marked fields, in one fixed order, and Deserialize reads the mask and the same
 * fields back in that order. Clear empties both the mask and the values.
 */
using MIVAREX.Utility;
using System;
using UnityEngine.Networking;
using FG.Common.ExtensionMethods;

namespace FG.Common.Messages
{
	public struct GameMessageGenericPayload
	{
		/// <summary>
		/// The eight flags fill every bit of the byte sent on the wire. A new parameter would need
		/// a wider mask and a format change on both sides.
		/// </summary>
		[Flags]
		private enum RelevantProperties : byte
		{
			None = 0,
			IntParam1 = 1,
			IntParam2 = 2,
			FloatParam1 = 4,
			FloatParam2 = 8,
			StrParam1 = 0x10,
			StrParam2 = 0x20,
			MivarexNetID = 0x40,
			ObjectArray = 0x80
		}

		/// <summary>
		/// Limit for both string parameters. Serialize and Deserialize pass the literal 128, so
		/// changing this constant alone does not change the wire limit.
		/// </summary>
		public const int MaxStringLength = 128;

		/// <summary>
		/// A field is sent only when its bit is set. Bits are set by the setters, even for 0 or
		/// null, and cleared only by Clear.
		/// </summary>
		private RelevantProperties _relevantProperties;

		private int _intParam1;

		private int _intParam2;

		private float _floatParam1;

		private float _floatParam2;

		private string _strParam1;

		private string _strParam2;

		private MIVAREXNetID _mivarexNetId;

		private object[] _objectArray;

		public int IntParam1
		{
			get
			{
				return _intParam1;
			}
			set
			{
				_intParam1 = value;
				_relevantProperties |= RelevantProperties.IntParam1;
			}
		}

		public int IntParam2
		{
			get
			{
				return _intParam2;
			}
			set
			{
				_intParam2 = value;
				_relevantProperties |= RelevantProperties.IntParam2;
			}
		}

		public float FloatParam1
		{
			get
			{
				return _floatParam1;
			}
			set
			{
				_floatParam1 = value;
				_relevantProperties |= RelevantProperties.FloatParam1;
			}
		}

		public float FloatParam2
		{
			get
			{
				return _floatParam2;
			}
			set
			{
				_floatParam2 = value;
				_relevantProperties |= RelevantProperties.FloatParam2;
			}
		}

		public string StrParam1
		{
			get
			{
				return _strParam1;
			}
			set
			{
				_strParam1 = value;
				_relevantProperties |= RelevantProperties.StrParam1;
			}
		}

		public string StrParam2
		{
			get
			{
				return _strParam2;
			}
			set
			{
				_strParam2 = value;
				_relevantProperties |= RelevantProperties.StrParam2;
			}
		}

		public MIVAREXNetID MivarexNetId
		{
			get
			{
				return _mivarexNetId;
			}
			set
			{
				_mivarexNetId = value;
				_relevantProperties |= RelevantProperties.MivarexNetID;
			}
		}

		public object[] ObjectArray
		{
			get
			{
				return _objectArray;
			}
			set
			{
				_objectArray = value;
				_relevantProperties |= RelevantProperties.ObjectArray;
			}
		}

		/// <summary>
		/// Resets every value and the mask, so a reused payload sends nothing until properties are
		/// set again.
		/// </summary>
		public void Clear()
		{
			_relevantProperties = RelevantProperties.None;
			_intParam1 = 0;
			_intParam2 = 0;
			_floatParam1 = 0f;
			_floatParam2 = 0f;
			_strParam1 = null;
			_strParam2 = null;
			_mivarexNetId = default(MIVAREXNetID);
			_objectArray = null;
		}

		/// <summary>
		/// Assigns only the fields whose bits are set. Fields without a bit keep whatever this
		/// struct held before.
		/// </summary>
		public void Deserialize(NetworkReader reader)
		{
			_relevantProperties = (RelevantProperties)reader.ReadByte();
			if ((_relevantProperties & RelevantProperties.IntParam1) != 0)
			{
				// Ints travel as packed uint32 and are cast back. In the default unchecked context
				// a negative value round-trips, for example -1 goes out as 4294967295 and returns
				// as -1.
				_intParam1 = (int)reader.ReadPackedUInt32();
			}
			if ((_relevantProperties & RelevantProperties.IntParam2) != 0)
			{
				_intParam2 = (int)reader.ReadPackedUInt32();
			}
			if ((_relevantProperties & RelevantProperties.FloatParam1) != 0)
			{
				_floatParam1 = reader.ReadSingle();
			}
			if ((_relevantProperties & RelevantProperties.FloatParam2) != 0)
			{
				_floatParam2 = reader.ReadSingle();
			}
			short maxLength;
			if ((_relevantProperties & RelevantProperties.StrParam1) != 0)
			{
				maxLength = 128;
				_strParam1 = reader.ReadShortString(in maxLength);
			}
			if ((_relevantProperties & RelevantProperties.StrParam2) != 0)
			{
				maxLength = 128;
				_strParam2 = reader.ReadShortString(in maxLength);
			}
			if ((_relevantProperties & RelevantProperties.MivarexNetID) != 0)
			{
				_mivarexNetId.Deserialise(reader);
			}
			if ((_relevantProperties & RelevantProperties.ObjectArray) != 0)
			{
				_objectArray = reader.ReadObjectArray();
			}
		}

		/// <summary>
		/// Writes the mask byte first, then the present fields in the same order Deserialize reads
		/// them. Reordering either method breaks decoding.
		/// </summary>
		public void Serialize(NetworkWriter writer)
		{
			writer.Write((byte)_relevantProperties);
			if ((_relevantProperties & RelevantProperties.IntParam1) != 0)
			{
				writer.WritePackedUInt32((uint)_intParam1);
			}
			if ((_relevantProperties & RelevantProperties.IntParam2) != 0)
			{
				writer.WritePackedUInt32((uint)_intParam2);
			}
			if ((_relevantProperties & RelevantProperties.FloatParam1) != 0)
			{
				writer.Write(_floatParam1);
			}
			if ((_relevantProperties & RelevantProperties.FloatParam2) != 0)
			{
				writer.Write(_floatParam2);
			}
			short maxLength;
			if ((_relevantProperties & RelevantProperties.StrParam1) != 0)
			{
				maxLength = 128;
				writer.WriteShortString(_strParam1, in maxLength);
			}
			if ((_relevantProperties & RelevantProperties.StrParam2) != 0)
			{
				maxLength = 128;
				writer.WriteShortString(_strParam2, in maxLength);
			}
			if ((_relevantProperties & RelevantProperties.MivarexNetID) != 0)
			{
				_mivarexNetId.Serialise(writer);
			}
			if ((_relevantProperties & RelevantProperties.ObjectArray) != 0)
			{
				writer.WriteObjectArray(_objectArray);
			}
		}
	}
}

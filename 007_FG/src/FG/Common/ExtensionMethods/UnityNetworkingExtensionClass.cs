/*
 * Extension methods that read and write compact binary values through UNet's NetworkWriter and
 * NetworkReader. Floats are quantised into 8, 12 or 16 bits across a caller-given range, or stored
 * as IEEE half floats. Vector3s are packed into 32 or 48 bits using per-axis bit budgets. Strings,
 * GUIDs and small byte arrays are written with a length prefix. Each Write method has a Read
 * counterpart that must be called in the same order with the same range, bit counts and limits,
 * because nothing in the stream describes the format. Several static buffers are shared across
 * calls to avoid allocation, so bytes left in them are only valid until the next call that uses
 * the same buffer.
 */
using System;
using System.Text;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Networking;

namespace FG.Common.ExtensionMethods {
	public static class UnityNetworkingExtensionClass {
		/// <summary>
		/// Field masks for slicing the 48-bit value of the custom bounded format: 15 bits each for
		/// x and y, 18 bits for z.
		/// </summary>
		private static readonly ulong BitMaskFirst15 = Maths.Create64BitMask(0, 15);
		private static readonly ulong BitMaskFirst16 = Maths.Create64BitMask(0, 16);
		private static readonly ulong BitMaskFirst18 = Maths.Create64BitMask(0, 18);
		/// <summary>
		/// Largest integer each bit width can hold (2^n − 1). A quantised value is always the
		/// proportion of a range multiplied by one of these.
		/// </summary>
		private const float MaxValue8Bit = 255f;
		private const float MaxValue10Bit = 1023f;
		private const float MaxValue11Bit = 2047f;
		private const float MaxValue12Bit = 4095f;
		private const float MaxValue15Bit = 32767f;
		private const float MaxValue16bit = 65535f;
		private const float MaxValue18Bit = 262143f;
		/// <summary>
		/// The 3072-byte UTF-8 limit is 768 characters × 4 bytes, the longest UTF-8 encoding of a
		/// single code point.
		/// </summary>
		private const uint MaxShortStringLength = 768u;
		private const uint MaxShortStringUTF8Length = 3072u;

		/// <summary>
		/// Bit16 is the enum's zero value, and it is the default for both ReadClampedFloat and
		/// WriteClamped.
		/// </summary>
		public enum FloatCompression {
			Bit16,
			Bit8,
		}

		/// <summary>
		/// Must be paired with WriteClamped using the same min, max and compression, since only the
		/// quantised integer is on the wire. Any unknown compression value falls back to 16 bits,
		/// as the writer does.
		/// </summary>
		public static float ReadClampedFloat(this NetworkReader reader, float min, float max,
			FloatCompression compression = FloatCompression.Bit16) {
			switch (compression) {
				case FloatCompression.Bit8:
					return reader.ReadFloat8(min, max);
				case FloatCompression.Bit16:
				default:
					return reader.ReadFloat16(min, max);
			}
		}

		public static void WriteClamped(this NetworkWriter writer, float input, float min, float max,
			FloatCompression compression = FloatCompression.Bit16) {
			// Clamping first keeps the proportion inside 0..1, so the rounded value fits the byte
			// or ushort it is cast to.
			input = Mathf.Clamp(input, min, max);
			switch (compression) {
				case FloatCompression.Bit8:
					writer.Write8(input, min, max);
					break;
				case FloatCompression.Bit16:
				default:
					writer.Write16(input, min, max);
					break;
			}
		}

		static float ReadFloat8(this NetworkReader reader, float min, float max) {
			var nbits = reader.ReadByte();
			// Maps the byte linearly back over the range. For example, byte 128 with min 0 and max
			// 1 gives 128/255 ≈ 0.502, so the step size is (max − min)/255.
			return min + (max - min) * (nbits / MaxValue8Bit);
		}

		static void Write8(this NetworkWriter writer, float input, float min, float max) {
			var uResult = (byte) Mathf.Round(Maths.ProportionOfRange(input, min, max) * MaxValue8Bit);
			writer.Write(uResult);
		}

		static float ReadFloat16(this NetworkReader reader, float min, float max) {
			var nbits = reader.ReadUInt16();
			// Same reconstruction as the 8-bit path but with 65535 steps. For example, 16384 with
			// min 0 and max 10 gives 10 × 16384/65535 ≈ 2.5001.
			return min + (max - min) * (nbits / MaxValue16bit);
		}

		static void Write16(this NetworkWriter writer, float input, float min, float max) {
			var uResult = (ushort) Mathf.Round(Maths.ProportionOfRange(input, min, max) * MaxValue16bit);
			writer.Write(uResult);
		}

		/// <summary>
		/// Reads a half precision float
		/// </summary>
		public static float ReadFloat16(this NetworkReader reader) {
			// Unlike the ranged overload, no min or max is needed, but precision falls with
			// magnitude and values beyond half-float range (±65504) cannot be represented.
			return Mathf.HalfToFloat(reader.ReadUInt16());
		}

		/// <summary>
		/// Writes a float as a half precision float
		/// </summary>
		/// <param name="input">input float to write</param>
		public static void Write16(this NetworkWriter writer, float input) {
			writer.Write(Mathf.FloatToHalf(input));
		}

		/// <summary>
		/// Reads three half floats (6 bytes) in x, y, z order to match WriteCompact.
		/// </summary>
		public static Vector3 ReadVector3Compact(this NetworkReader reader) {
			var x = reader.ReadUInt16();
			var y = reader.ReadUInt16();
			var z = reader.ReadUInt16();
			var output = new Vector3(Mathf.HalfToFloat(x), Mathf.HalfToFloat(y), Mathf.HalfToFloat(z));
			return output;
		}

		public static void WriteCompact(this NetworkWriter writer, Vector3 input) {
			ushort x = Mathf.FloatToHalf(input.x);
			ushort y = Mathf.FloatToHalf(input.y);
			ushort z = Mathf.FloatToHalf(input.z);

			writer.Write(x);
			writer.Write(y);
			writer.Write(z);
		}

		/// <param name="bounds">It is important to use bounds with a proportional aspect ratio with the same magnitude for accuracy.</param>
		public static void WriteCompactBounded(this NetworkWriter writer, Vector3 input, Vector3Int bitsPerAxis, Bounds bounds) {
			// Packs the three axes into one 64-bit accumulator: x in the lowest bitsPerAxis.x
			// bits, y above it, then z. Only three 16-bit words are written afterwards, so the bit
			// counts must sum to 48 or less, or the top bits are dropped. For example, 10 bits on
			// an axis gives axisMax 1023.
			var bitPos = 0;
			UInt64 totalWritten = 0;
			for (int axis = 0; axis < 3; axis++) {
				var axisMax = Mathf.Pow(2, bitsPerAxis[axis]) - 1;
				var relPos = Mathf.Clamp(Maths.Map(input[axis], bounds.min[axis], bounds.max[axis], 0, axisMax), 0, axisMax);
				// The value is clamped to 0..axisMax, so a point outside the bounds cannot spill
				// into the next axis's bits.
				UInt64 relPosRounded = (UInt64)Mathf.RoundToInt(relPos);
				totalWritten |= relPosRounded << bitPos;
				bitPos += bitsPerAxis[axis];
			}

			// Write compiled Uint
			bitPos = 0;
			// Emits the accumulator as three 16-bit chunks, low bits first, regardless of the
			// per-axis widths. The stream is therefore always 6 bytes.
			for (int i = 0; i < 3; i++) {
				var bitMask = Maths.Create64BitMask(bitPos, 16);
				var compactValue = (UInt16) ((totalWritten & bitMask) >> bitPos);
				writer.Write(compactValue);
				bitPos += 16;
			}
		}

		public static Vector3 ReadVector3CompactBounded(this NetworkReader reader, Vector3Int bitsPerAxis, Bounds bounds) {
			Vector3 value = new Vector3();
			var bitPos = 0;
			UInt64 arrived = 0;
			// Rebuilds the 48-bit accumulator from three ushorts in the same low-to-high order the
			// writer used.
			for (int i = 0; i < 3; i++) {
				var compactValue = reader.ReadUInt16();
				var shifted = (UInt64) compactValue << (bitPos);
				arrived |= shifted;
				bitPos += 16;
			}

			bitPos = 0;
			// Slices each axis out using the same running bit offset as the writer. The integer is
			// then mapped from 0..axisMax back into the bounds on that axis.
			for (int axis = 0; axis < 3; axis++) {
				var bitMask = Maths.Create64BitMask(bitPos, bitsPerAxis[axis]);
				UInt64 value16Bits = (arrived & bitMask) >> bitPos;
				var axisMax = Mathf.Pow(2, bitsPerAxis[axis]) - 1;
				value[axis] = Maths.Map((float)value16Bits, 0, axisMax, bounds.min[axis], bounds.max[axis]);
				bitPos += bitsPerAxis[axis];
			}

			return value;
		}

		public static void WriteCompactBoundedCustom(this NetworkWriter writer, Vector3 input, Vector3 min, Vector3 max,
			bool enforceRange = false) {
			// The asserts only report out-of-range input. Clamp01 below still clamps the value
			// either way, so out-of-range points are written as the nearest edge.
			if (enforceRange) {
				GDbg.assert(min.x <= input.x && input.x <= max.x, "[WriteCompactBounded] Position falls outside X bounds: " + input.ToString("F2"));
				GDbg.assert(min.y <= input.y && input.y <= max.y, "[WriteCompactBounded] Position falls outside Y bounds: " + input.ToString("F2"));
				GDbg.assert(min.z <= input.z && input.z <= max.z, "[WriteCompactBounded] Position falls outside Z bounds: " + input.ToString("F2"));
			}

			// x and y get 15 bits (32767 steps) and z gets 18 bits (262143 steps), filling exactly
			// 48 bits: x at bits 0–14, y at 15–29, z at 30–47.
			UInt64 xCompact = (UInt64)Mathf.Round(Mathf.Clamp01(Maths.ProportionOfRange(input.x, min.x, max.x)) * MaxValue15Bit);
			UInt64 yCompact = (UInt64)Mathf.Round(Mathf.Clamp01(Maths.ProportionOfRange(input.y, min.y, max.y)) * MaxValue15Bit);
			UInt64 zCompact = (UInt64)Mathf.Round(Mathf.Clamp01(Maths.ProportionOfRange(input.z, min.z, max.z)) * MaxValue18Bit);

			UInt64 totalWritten = xCompact | yCompact << 15 | zCompact << 30;

			// Written as three ushorts, low word first. ReadVector3CompactBoundedCustom
			// reassembles them in that order.
			writer.Write((UInt16)((totalWritten >> 0) & BitMaskFirst16));
			writer.Write((UInt16)((totalWritten >> 16) & BitMaskFirst16));
			writer.Write((UInt16)((totalWritten >> 32) & BitMaskFirst16));
		}

		public static Vector3 ReadVector3CompactBoundedCustom(this NetworkReader reader, Vector3 min, Vector3 max) {
			var compactValue16 = reader.ReadUInt16();
			var compactValue32 = reader.ReadUInt16();
			var compactValue64 = reader.ReadUInt16();
			// Reassembles the 48-bit value. Each field is then masked out at its offset and passed
			// to Maths.Map with that field's maximum and the axis range.
			var bitsTogether = (UInt64)compactValue16 | (UInt64)compactValue32 << 16 | (UInt64)compactValue64 << 32;

			var output = new Vector3() {
				x = Maths.Map((float)(bitsTogether & BitMaskFirst15), MaxValue15Bit, min.x, max.x),
				y = Maths.Map((float)((bitsTogether >> 15) & BitMaskFirst15), MaxValue15Bit, min.y, max.y),
				z = Maths.Map((float)((bitsTogether >> 30) & BitMaskFirst18), MaxValue18Bit, min.z, max.z),
			};

			return output;
		}

		public static void WriteCompactBounded48(this NetworkWriter writer, Vector3 input, Vector3 min, Vector3 max, bool enforceRange = false) {
			if (enforceRange) {
				GDbg.assert(min.x <= input.x && input.x <= max.x, "[WriteCompactBounded] Position falls outside X bounds: " + input.ToString("F2"));
				GDbg.assert(min.y <= input.y && input.y <= max.y, "[WriteCompactBounded] Position falls outside Y bounds: " + input.ToString("F2"));
				GDbg.assert(min.z <= input.z && input.z <= max.z, "[WriteCompactBounded] Position falls outside Z bounds: " + input.ToString("F2"));
			}

			// One full ushort per axis, so every axis has 65535 steps across its range, for 6
			// bytes in total.
			var xCompact = (UInt16)Mathf.Round(Mathf.Clamp01(Maths.ProportionOfRange(input.x, min.x, max.x)) * MaxValue16bit);
			var yCompact = (UInt16)Mathf.Round(Mathf.Clamp01(Maths.ProportionOfRange(input.y, min.y, max.y)) * MaxValue16bit);
			var zCompact = (UInt16)Mathf.Round(Mathf.Clamp01(Maths.ProportionOfRange(input.z, min.z, max.z)) * MaxValue16bit);

			writer.Write(xCompact);
			writer.Write(yCompact);
			writer.Write(zCompact);
		}

		public static Vector3 ReadVector3CompactBounded48(this NetworkReader reader, Vector3 min, Vector3 max) {
			var xCompact = reader.ReadUInt16();
			var yCompact = reader.ReadUInt16();
			var zCompact = reader.ReadUInt16();

			// For example, xCompact 32768 with min.x −10 and max.x 10 gives −10 + 20 × 32768/65535
			// ≈ 0.00015.
			var output = new Vector3() {
				x = min.x + (max.x - min.x) * (xCompact / MaxValue16bit),
				y = min.y + (max.y - min.y) * (yCompact / MaxValue16bit),
				z = min.z + (max.z - min.z) * (zCompact / MaxValue16bit),
			};

			return output;
		}
		
		public static void WriteCompactBounded32(this NetworkWriter writer, Vector3 input, Vector3 min, Vector3 max, bool enforceRange = false) {
			if (enforceRange) {
				GDbg.assert(min.x <= input.x && input.x <= max.x, "[WriteCompactBounded] Vector falls outside X bounds: " + input.ToString("F2") + ", min: " + min.ToString("F2") + ", max: " + max.ToString("F2"));
				GDbg.assert(min.y <= input.y && input.y <= max.y, "[WriteCompactBounded] Vector falls outside Y bounds: " + input.ToString("F2") + ", min: " + min.ToString("F2") + ", max: " + max.ToString("F2"));
				GDbg.assert(min.z <= input.z && input.z <= max.z, "[WriteCompactBounded] Vector falls outside Z bounds: " + input.ToString("F2") + ", min: " + min.ToString("F2") + ", max: " + max.ToString("F2"));
			}

			// Uses 11 bits for x, 10 bits for y and 11 bits for z, totalling 32. The y axis
			// therefore has half the resolution (1023 steps) of the others.
			UInt32 xCompact = (UInt32)Mathf.Round(Mathf.Clamp01(Maths.ProportionOfRange(input.x, min.x, max.x)) * MaxValue11Bit);
			UInt32 yCompact = (UInt32)Mathf.Round(Mathf.Clamp01(Maths.ProportionOfRange(input.y, min.y, max.y)) * MaxValue10Bit);
			UInt32 zCompact = (UInt32)Mathf.Round(Mathf.Clamp01(Maths.ProportionOfRange(input.z, min.z, max.z)) * MaxValue11Bit);

			// Layout: x in bits 0–10, y in bits 11–20, z in bits 21–31.
			var bitsTogether = xCompact | yCompact << 11 | zCompact << 21;

			writer.Write(bitsTogether);
		}
		
		public static Vector3 ReadVector3CompactBounded32(this NetworkReader reader, Vector3 min, Vector3 max) {
			var bitsTogether = reader.ReadUInt32();

			// 2047u masks bits 0–10 for x. 2095104u is 1023 << 11, masking bits 11–20 for y.
			// Shifting by 21 leaves the top 11 bits for z.
			var output = new Vector3() {
				x = Maths.Map((float)(bitsTogether & 2047u), MaxValue11Bit, min.x, max.x),
				y = Maths.Map((float)((bitsTogether & 2095104u) >> 11), MaxValue10Bit, min.y, max.y),
				z = Maths.Map((float)(bitsTogether >> 21), MaxValue11Bit, min.z, max.z),
			};

			return output;
		}

		/// <summary>
		/// Quantises two values sharing one range to 12 bits each (4095 steps) and packs them into
		/// 24 bits. value1 takes bits 0–11 and value2 takes bits 12–23.
		/// </summary>
		public static void WriteFloatsTo24(this NetworkWriter writer, float value1, float value2, float min, float max) {
			UInt32 compact1 = (UInt32)Mathf.Round(Mathf.Clamp01((Maths.ProportionOfRange(value1, min, max))) * MaxValue12Bit);
			UInt32 compact2 = (UInt32)Mathf.Round(Mathf.Clamp01((Maths.ProportionOfRange(value2, min, max))) * MaxValue12Bit);

			var bitsTogether = compact1 | compact2 << 12;

			// Sends 3 bytes: the low byte, then bits 8–23 as a ushort.
			writer.Write((byte)(bitsTogether & 255u));
			writer.Write((UInt16)(bitsTogether >> 8));
		}

		public static void ReadFloatsFrom24(this NetworkReader reader, out float value1, out float value2, float min, float max) {
			byte bitsFrom1 = reader.ReadByte();
			UInt16 bitsFrom2 = reader.ReadUInt16();

			// Undoes the writer's split by putting the ushort back above the first byte. The 4095u
			// mask then recovers value1, and the shift by 12 recovers value2.
			UInt32 bitsTogether = ((UInt32)bitsFrom2 << 8) | bitsFrom1;

			value1 = Maths.Map((float)(bitsTogether & 4095u), MaxValue12Bit, min, max);
			value2 = Maths.Map((float)(bitsTogether >> 12), MaxValue12Bit, min, max);
		}

		#region Custom Container

		/// <summary>
		/// Read and write string to binary with a flexible length but also allowing for the length
		/// of bytes written to be controlled by the max length
		/// </summary>

		static readonly byte[] StaticBuffer = new byte[UInt16.MaxValue + 1];
		/// <summary>
		/// StaticBuffer serves writing and StaticBuffer2 serves reading. Each holds 65536 bytes,
		/// the largest length the write-side assert allows.
		/// </summary>
		static readonly byte[] StaticBuffer2 = new byte[UInt16.MaxValue + 1];
		/// <summary>
		/// Format: a 7-bit variable-length byte count followed by the raw UTF-8 bytes. Encoding
		/// goes through the shared StaticBuffer, and the bytes are then copied out one Write call
		/// at a time.
		/// </summary>
		public static void WriteBinaryWriterString(this NetworkWriter writer, string text) {
			Encoding encoding = Encoding.UTF8;
			int byteCount = encoding.GetByteCount(text);

			GDbg.assert(byteCount < UInt16.MaxValue);
			Write7BitEncodedInt(writer, byteCount);
			GDbg.assert(writer.Position > 0);
			encoding.GetBytes(text, 0, text.Length, StaticBuffer, 0);
			for (int index = 0; index < byteCount; ++index) {
				writer.Write(StaticBuffer[index]);
			}
		}

		/// <summary>
		/// Emits 7 bits per byte, low bits first, and sets the top bit on every byte except the
		/// last. For example, 300 is written as 0xAC then 0x02. Negative values are treated as uint
		/// and take 5 bytes.
		/// </summary>
		public static void Write7BitEncodedInt(this NetworkWriter writer, int value) {
			unchecked {
				uint remaining;
				for (remaining = (uint)value; remaining >= 128U; remaining >>= 7)
					writer.Write((byte)(remaining | 128U));

				writer.Write((byte)remaining);
			}
		}

		/// <summary>
		/// Reverses Write7BitEncodedInt. Each byte contributes its low 7 bits (the sbyte.MaxValue
		/// mask) at a growing shift, and a clear top bit ends the value. At most 5 bytes are read
		/// before the FormatException.
		/// </summary>
		public static int Read7BitEncodedInt(this NetworkReader reader) {
			unchecked {
				int result = 0;
				int shift = 0;
				while (shift != 35) {
					byte currentByte = reader.ReadByte();
					result |= (currentByte & sbyte.MaxValue) << shift;
					shift += 7;
					if (((uint)currentByte & 128U) == 0U)
						return result;
				}

				throw new FormatException("Failed to read a 7BitEncodedInt correctly");
			}
		}

		/// <summary>
		/// Reads the varint byte count, then that many bytes into StaticBuffer2. A count larger
		/// than that buffer makes ReadBytes throw before anything is read.
		/// </summary>
		public static string ReadBinaryReaderString(this NetworkReader reader) {
			Decoder utF8Decoder = Encoding.UTF8.GetDecoder();
			int length = Read7BitEncodedInt(reader);
			reader.ReadBytes(StaticBuffer2, length);
			string decodedString = Encoding.UTF8.GetString(StaticBuffer2, 0, length);
			return decodedString;
		}

		// For some reason this version of networking writer does not have a read bytes method so adding one here
		public static void ReadBytes(this NetworkReader reader, byte[] destination, int count, int offset = 0) {
			if (destination == null) {
				throw new ArgumentNullException("destination");
			}

			if (count < 0) {
				throw new IndexOutOfRangeException("NetworkReader ReadBytes " + count);
			}

			if (count > destination.Length - offset) {
				throw new IndexOutOfRangeException("NetworkReader ReadBytes " + count + " is too large for buffer");
			}

			while (count > 0) {
				destination[offset] = reader.ReadByte();
				offset++;
				count--;
			}
		}

		// More memory/performance efficient way to write a short string to binary.
		// You can write your own limit on bytes written which is more predictable for ensuring
		// CCU limitations based on data sent
		static Encoding StaticEncodingUTF8 = new UTF8Encoding();
		/// <summary>
		/// Sized above the 3072-byte UTF-8 limit, so the largest string the limits allow always
		/// fits.
		/// </summary>
		static byte[] StaticStringWriteBuffer = new byte[4096];
		static byte[] StaticStringReaderBuffer = new byte[4096];
		static char[] StaticNewStringChars = new char[4096];

		/// <summary>
		/// A null string is written as a single zero byte, which reads back as length 0.
		/// ReadShortString turns that into an empty string, so null and empty are indistinguishable
		/// after a round trip. The caller's maxLength must itself be at most 768.
		/// </summary>
		public static void WriteShortString(this NetworkWriter writer, string value, in short maxLength) {
			if (value == null) {
				writer.Write((byte)0);
			} else {
				int numBytesShouldWrite = StaticEncodingUTF8.GetByteCount(value);

				if (numBytesShouldWrite > 3072 || value.Length > 768 || value.Length > maxLength || maxLength > 768) {
					throw new IndexOutOfRangeException(
						$"WriteShortString too long: {value.Length}, when Max is {maxLength}, writing (first {Mathf.Min(maxLength, 32)} chars): {value.Substring(0, Mathf.Min(maxLength, 32))}");
				}
				int numBytesWritten = StaticEncodingUTF8.GetBytes(value, 0, value.Length, StaticStringWriteBuffer, 0);

				GDbg.assert(numBytesShouldWrite == numBytesWritten, "[UnityNetworkingExtensionClass].WriteShortString, length and number of bytes to write did not match!");
				
				// Length is sent as UNet's packed uint, which takes one byte for short strings,
				// followed by the UTF-8 bytes from the shared write buffer.
				writer.WritePackedUInt32((uint)numBytesWritten);
				writer.Write(StaticStringWriteBuffer, numBytesWritten);
			}
		}

		public static string ReadShortString(this NetworkReader reader, in short maxLength) {
			// maxLength is checked before anything is read, so a bad argument leaves the stream
			// untouched.
			if (maxLength > 768) {
				throw new IndexOutOfRangeException("ReadShortString called expecting more than limit of 512 characters to be read, expected: " + maxLength);
			}

			int numRead = (int)reader.ReadPackedUInt32();
			if (numRead == 0)
				return "";
			if (numRead > MaxShortStringUTF8Length) {
				throw new IndexOutOfRangeException("ReadShortString too long: " + numRead);
			}
			if (numRead < 0) {
				throw new IndexOutOfRangeException("ReadShortString negative length: " + numRead);
			}

			// The payload bytes are consumed before the character-count check. If that check
			// throws, the reader has already advanced past the string.
			reader.ReadBytes(StaticStringReaderBuffer, numRead);
			int charCount = StaticEncodingUTF8.GetCharCount(StaticStringReaderBuffer, 0, numRead);
			// Enforces the limit in characters, not bytes. A 3072-byte payload of 4-byte sequences
			// decodes to at most 768 characters.
			if (charCount > maxLength || charCount > 768) {
				throw new IndexOutOfRangeException("ReadShortString too long: " + charCount);
			}
			StaticEncodingUTF8.GetChars(StaticStringReaderBuffer, 0, Mathf.Min(numRead, 4096), StaticNewStringChars, 0);
			// Copies the decoded characters out of the shared array into a new string, so later
			// calls cannot change the result.
			return new string(StaticNewStringChars, 0, charCount);
		}

		public static void Write(this NetworkWriter writer, System.Guid value) {
			// Always writes exactly the 16 bytes from Guid.ToByteArray.
			writer.Write(value.ToByteArray(), 16);
		}

		static byte[] s_TempGUID = new byte[16];

		public static System.Guid ReadGuid(this NetworkReader reader) {
			// The shared 16-byte buffer is reused on every call. The returned Guid is a value
			// built from those bytes, so the next read does not alter it.
			reader.ReadBytes(s_TempGUID, 16);
			return new System.Guid(s_TempGUID);
		}

		#endregion

		#region more misc...

		/// <summary>
		/// Write a byte array (max value 255), this is better than just copying an array.
		/// Essentially read/write for generic byte array container instead of individual types
		/// </summary>
		public static void WriteShortBytes(this NetworkWriter writer, in byte[] bytes, in byte maxLength) {
			// A null array is sent as a zero length, which ReadShortBytes reports as false, just
			// like an empty array.
			if (bytes == null) {
				writer.Write((byte)0);
			} else {
				// The length travels as a single byte, so neither 255 nor the caller's maxLength
				// may be exceeded.
				if (bytes.Length > Byte.MaxValue || bytes.Length > maxLength) {
					throw new IndexOutOfRangeException(
						$"WriteShortBytes data too long: {bytes.Length}, when Max is {maxLength}");
				}

				writer.Write((byte)bytes.Length);
				writer.Write(bytes, bytes.Length);
			}
		}
		
		//Always pass in maxLength that is correct so we don't resize the array and create unnecessary memory buffers
		//Make sure the destination array is large enough to always fit maxLength even if we aren't filling it
		public static bool ReadShortBytes(this NetworkReader reader, byte[] destination, in byte maxLength) {
			if (destination == null) { throw new System.ArgumentNullException("destination"); }

			// A size of 0 returns false without touching destination. Otherwise exactly size bytes
			// are written from index 0, and the rest of destination keeps its old contents.
			byte size = reader.ReadByte();
			if (size == 0)
				return false;

			if (size > maxLength) {
				throw new IndexOutOfRangeException("ReadShortBytes data too long: " + size);
			}

			reader.ReadBytes(destination, size);
			return true;
		}

		#endregion
	}
}

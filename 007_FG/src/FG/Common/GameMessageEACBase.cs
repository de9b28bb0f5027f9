/*
 * Wraps a byte buffer of at most MaxBufferSize bytes, shared by the client and server variants. On
 * the wire it writes the length, then a count of two to four random ints as padding, then the
 * bytes. Deserialize reads the length, checks its range, skips the padding and fills the existing
 * array.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace FG.Common
{
	public abstract class GameMessageEACBase : GameMessageBase, ICopyable<GameMessageEACBase>
	{
		public const ushort MaxBufferSize = 512;
		public int bufferLength { get; private set; }

		public byte[] buffer { get; private set; }


		private System.Random _random = new System.Random();

		protected GameMessageEACBase(EnumGameMessageType gmt) : base(gmt)
		{
			this.buffer = new byte[MaxBufferSize];
		}

		public void SetBuffer(byte[] otherBuffer, int otherBufferLength)
		{
			if (this.buffer == null)
			{
				this.buffer = new byte[MaxBufferSize];
			}

			this.bufferLength = otherBufferLength;
			if (this.bufferLength > MaxBufferSize)
			{
				Debug.LogError(string.Format("Buffer size > buffer.Length => {0} > {1}", otherBufferLength, this.buffer.Length));
			}

			for (int i = 0; i < otherBufferLength; ++i)
			{
				this.buffer[i] = otherBuffer[i];
			}
		}

		public override void Refurbish()
		{
			this.bufferLength = 0;
			this.buffer.Initialize();
		}

		public void CopyFrom(GameMessageEACBase original)
		{
			Array.Copy(original.buffer, this.buffer, original.bufferLength);
			this.bufferLength = original.bufferLength;
		}

		public override void Serialize(NetworkWriter writer)
		{
			base.Serialize(writer);

			writer.Write(this.bufferLength);

			// Next(2, 5) excludes its upper bound, so the count is 2, 3 or 4.
			int numRandoms = _random.Next(2, 5);
			writer.Write(numRandoms);
			for (int i = 0; i < numRandoms; i++)
			{
				writer.Write(_random.Next());
			}

			writer.Write(this.buffer, this.bufferLength);
		}

		public override void Deserialize(NetworkReader reader)
		{
			base.Deserialize(reader);
			int receivedLength = reader.ReadInt32();
			// Rejecting out-of-range lengths before reading keeps ReadBytesNoAlloc within the
			// fixed 512-byte array. bufferLength is reset first so the instance does not keep a
			// stale length.
			if (receivedLength < 0 || receivedLength > MaxBufferSize)
			{
				this.bufferLength = 0;
				throw new IndexOutOfRangeException(string.Format("[GameMessageEACBase].Deserialize, buffer length {0} is outside 0..{1}", receivedLength, MaxBufferSize));
			}
			this.bufferLength = receivedLength;

			int numRandoms = reader.ReadInt32();
			for (int i = 0; i < numRandoms; i++)
			{
				// Each padding value is four bytes wide, so reading it as a float skips the same
				// width that Write(int) produced. The values are discarded.
				reader.ReadSingle();
			}

			reader.ReadBytesNoAlloc(this.buffer, this.bufferLength);
		}
	}
}

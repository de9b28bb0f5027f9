// Stand-in for the rest of the engine's networking (UNet) writer: little-endian values, UNet's length-prefixed
// strings and byte arrays, its packed (variable-length) integers and message framing.
using System;
using System.Text;

namespace UnityEngine.Networking
{
    public partial class NetworkWriter
    {
        private int m_MessageStart = -1;

        /// <summary>
        /// The bytes are copied in and then cut away by SeekZero, so the writer starts empty and
        /// never writes into the caller's array. The engine's writer writes into the array it is
        /// given.
        /// </summary>
        public NetworkWriter(byte[] buffer) : this() { m_Writer.Write(buffer); SeekZero(); }

        /// <summary>
        /// This also cuts the stream to zero length, so bytes past the position are lost, where the
        /// engine's SeekZero only moves the position back to the start.
        /// </summary>
        public void SeekZero() { m_Stream.SetLength(0); m_Stream.Position = 0; }
        public byte[] AsArray() => ToArray();
        public ArraySegment<byte> AsArraySegment() => new ArraySegment<byte>(m_Stream.GetBuffer(), 0, (int)m_Stream.Position);

        /// <summary>Starts a game message: its one-byte type comes first (the game reads the type from a packet's
        /// first byte); a packet holds one such message, so it carries no size.</summary>
        public void StartMessage(byte msgType)
        {
            SeekZero();
            m_Writer.Write(msgType);
            m_MessageStart = -1;
        }
        public void StartMessage(short msgType)
        {
            SeekZero();
            m_Writer.Write((ushort)0);
            m_Writer.Write(msgType);
            m_MessageStart = (int)m_Stream.Position;
        }
        public void FinishMessage()
        {
            if (m_MessageStart < 0) return;
            long end = m_Stream.Position;
            m_Stream.Position = 0;
            m_Writer.Write((ushort)(end - m_MessageStart));
            m_Stream.Position = end;
        }

        public void Write(sbyte value) => m_Writer.Write(value);
        public void Write(char value) => m_Writer.Write((byte)value);
        public void Write(bool value) => m_Writer.Write((byte)(value ? 1 : 0));
        public void Write(ushort value) => m_Writer.Write(value);
        public void Write(int value) => m_Writer.Write(value);
        public void Write(uint value) => m_Writer.Write(value);
        public void Write(long value) => m_Writer.Write(value);
        public void Write(ulong value) => m_Writer.Write(value);
        public void Write(float value) => m_Writer.Write(value);
        public void Write(double value) => m_Writer.Write(value);
        public void Write(decimal value) => m_Writer.Write(value);

        /// <summary>A string is its UTF-8 byte count (two bytes) then the bytes; null writes as empty.</summary>
        public void Write(string value)
        {
            if (value == null) { m_Writer.Write((ushort)0); return; }
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            if (bytes.Length >= 32768) throw new IndexOutOfRangeException("Serialize(string) too long: " + value.Length);
            m_Writer.Write((ushort)bytes.Length);
            m_Writer.Write(bytes);
        }

        public void Write(byte[] buffer, int count)
        {
            if (count > ushort.MaxValue) { Debug.LogError("NetworkWriter Write: buffer is too large (" + count + ") bytes. The maximum buffer size is 64K bytes."); return; }
            m_Writer.Write(buffer, 0, count);
        }
        public void Write(byte[] buffer, int offset, int count)
        {
            if (count > ushort.MaxValue) { Debug.LogError("NetworkWriter Write: buffer is too large (" + count + ") bytes. The maximum buffer size is 64K bytes."); return; }
            m_Writer.Write(buffer, offset, count);
        }
        /// <summary>A byte array with its length in front (two bytes); null writes as length zero.</summary>
        public void WriteBytesAndSize(byte[] buffer, int count)
        {
            if (buffer == null || count == 0) { m_Writer.Write((ushort)0); return; }
            if (count > ushort.MaxValue) { Debug.LogError("NetworkWriter WriteBytesAndSize: buffer is too large (" + count + ") bytes. The maximum buffer size is 64K bytes."); return; }
            m_Writer.Write((ushort)count);
            m_Writer.Write(buffer, 0, count);
        }
        public void WriteBytesFull(byte[] buffer)
        {
            if (buffer == null) { m_Writer.Write((ushort)0); return; }
            WriteBytesAndSize(buffer, buffer.Length);
        }

        /// <summary>UNet's packed unsigned integer: 1 to 5 bytes, small values shortest.</summary>
        public void WritePackedUInt32(uint value)
        {
            if (value <= 240) { Write((byte)value); return; }
            if (value <= 2287)
            {
                Write((byte)((value - 240) / 256 + 241));
                Write((byte)((value - 240) % 256));
                return;
            }
            if (value <= 67823)
            {
                Write((byte)249);
                Write((byte)((value - 2288) / 256));
                Write((byte)((value - 2288) % 256));
                return;
            }
            if (value <= 16777215)
            {
                Write((byte)250);
                Write((byte)(value & 0xFF));
                Write((byte)((value >> 8) & 0xFF));
                Write((byte)((value >> 16) & 0xFF));
                return;
            }
            Write((byte)251);
            m_Writer.Write(value);
        }

        public void Write(Vector2 value) { Write(value.x); Write(value.y); }
        public void Write(Vector3 value) { Write(value.x); Write(value.y); Write(value.z); }
        public void Write(Vector4 value) { Write(value.x); Write(value.y); Write(value.z); Write(value.w); }
        public void Write(Quaternion value) { Write(value.x); Write(value.y); Write(value.z); Write(value.w); }
        public void Write(Color value) { Write(value.r); Write(value.g); Write(value.b); Write(value.a); }
        public void Write(Color32 value) { Write(value.r); Write(value.g); Write(value.b); Write(value.a); }
        public void Write(MessageBase msg) => msg.Serialize(this);
    }
}

// Stand-in for the rest of the engine's networking (UNet) reader: reads back what NetworkWriter writes.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public partial class NetworkReader
    {
        public NetworkReader() : this(new byte[0]) { }
        public NetworkReader(NetworkWriter writer) : this(writer.ToArray()) { }

        public int Length => (int)m_Reader.BaseStream.Length;
        public void SeekZero() => m_Reader.BaseStream.Position = 0;
        public void Replace(byte[] buffer) => m_Reader = new BinaryReader(new MemoryStream(buffer ?? new byte[0]));
        public void Replace(ArraySegment<byte> segment) => m_Reader = new BinaryReader(new MemoryStream(segment.Array ?? new byte[0], segment.Offset, segment.Count));

        private void Need(int count, string what)
        {
            if (m_Reader.BaseStream.Position + count > m_Reader.BaseStream.Length)
                throw new IndexOutOfRangeException("NetworkReader:" + what + " out of range:" + ToString());
        }

        public sbyte ReadSByte() { Need(1, "ReadSByte"); return m_Reader.ReadSByte(); }
        public char ReadChar() => (char)ReadByte();
        public bool ReadBoolean() => ReadByte() == 1;
        public ushort ReadUInt16() { Need(2, "ReadUInt16"); return m_Reader.ReadUInt16(); }
        public int ReadInt32() { Need(4, "ReadInt32"); return m_Reader.ReadInt32(); }
        public uint ReadUInt32() { Need(4, "ReadUInt32"); return m_Reader.ReadUInt32(); }
        public long ReadInt64() { Need(8, "ReadInt64"); return m_Reader.ReadInt64(); }
        public ulong ReadUInt64() { Need(8, "ReadUInt64"); return m_Reader.ReadUInt64(); }
        public float ReadSingle() { Need(4, "ReadSingle"); return m_Reader.ReadSingle(); }
        public double ReadDouble() { Need(8, "ReadDouble"); return m_Reader.ReadDouble(); }
        public decimal ReadDecimal() { Need(16, "ReadDecimal"); return m_Reader.ReadDecimal(); }

        public string ReadString()
        {
            ushort numBytes = ReadUInt16();
            if (numBytes == 0) return string.Empty;
            if (numBytes >= 32768) throw new IndexOutOfRangeException("ReadString() too long: " + numBytes);
            return Encoding.UTF8.GetString(ReadBytes(numBytes));
        }

        public byte[] ReadBytes(int count)
        {
            if (count < 0) throw new IndexOutOfRangeException("NetworkReader ReadBytes " + count);
            Need(count, "ReadBytes");
            return m_Reader.ReadBytes(count);
        }
        public void ReadBytes(byte[] buffer, int count)
        {
            Need(count, "ReadBytes");
            m_Reader.BaseStream.Read(buffer, 0, count);
        }
        public void ReadBytesNoAlloc(byte[] buffer, int count) => ReadBytes(buffer, count);
        public byte[] ReadBytesAndSize()
        {
            ushort sz = ReadUInt16();
            return sz == 0 ? new byte[0] : ReadBytes(sz);
        }

        public uint ReadPackedUInt32()
        {
            byte a0 = ReadByte();
            if (a0 < 241) return a0;
            byte a1 = ReadByte();
            if (a0 <= 248) return (uint)(240 + 256 * (a0 - 241) + a1);
            byte a2 = ReadByte();
            if (a0 == 249) return (uint)(2288 + 256 * a1 + a2);
            byte a3 = ReadByte();
            if (a0 == 250) return (uint)(a1 + (a2 << 8) + (a3 << 16));
            byte a4 = ReadByte();
            if (a0 == 251) return (uint)(a1 + (a2 << 8) + (a3 << 16) + (a4 << 24));
            throw new IndexOutOfRangeException("ReadPackedUInt32() failure: " + a0);
        }

        public Vector2 ReadVector2() => new Vector2(ReadSingle(), ReadSingle());
        public Vector3 ReadVector3() => new Vector3(ReadSingle(), ReadSingle(), ReadSingle());
        public Vector4 ReadVector4() => new Vector4(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle());
        public Quaternion ReadQuaternion() => new Quaternion(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle());
        public Color ReadColor() => new Color(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle());
        public Color32 ReadColor32() => new Color32(ReadByte(), ReadByte(), ReadByte(), ReadByte());

        public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new()
        {
            var msg = new TMsg();
            msg.Deserialize(this);
            return msg;
        }

        public override string ToString() => $"NetBuf sz:{Length} pos:{Position}";
    }
}

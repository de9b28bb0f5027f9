// Stand-in for the engine's networking (UNet) reader and writer: little-endian values in a growing buffer.
using System;
using System.IO;

namespace UnityEngine.Networking
{
    public partial class NetworkWriter
    {
        private readonly MemoryStream m_Stream = new MemoryStream();
        private readonly BinaryWriter m_Writer;

        public NetworkWriter() { m_Writer = new BinaryWriter(m_Stream); }

        public short Position => (short)m_Stream.Position;

        public byte[] ToArray() => m_Stream.ToArray();

        public void Write(byte value) => m_Writer.Write(value);
        public void Write(short value) => m_Writer.Write(value);
    }

    public partial class NetworkReader
    {
        private BinaryReader m_Reader;

        public NetworkReader(byte[] buffer) { m_Reader = new BinaryReader(new MemoryStream(buffer)); }

        public uint Position => (uint)m_Reader.BaseStream.Position;

        /// <summary>
        /// Reading past the end throws EndOfStreamException here, where the engine's reader throws
        /// IndexOutOfRangeException.
        /// </summary>
        public byte ReadByte() => m_Reader.ReadByte();
        public short ReadInt16() => m_Reader.ReadInt16();
    }
}

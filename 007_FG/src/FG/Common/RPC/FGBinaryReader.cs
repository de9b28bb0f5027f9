/*
 * Decodes values from a byte segment in the layout FGBinaryWriter produces: single bytes, booleans
 * as 0 or 1, Int32 values as 7-bit groups with a continuation bit, strings as such a length
 * followed by strict UTF-8 bytes, and floats as four bytes passed through FGTypeConverter. One
 * cursor, reset by SetSource, moves forward one byte per ConsumeByte, so values must be read in
 * exactly the order they were written. Strings are copied through a scratch buffer sized at
 * construction, which is why ReadString caps both the encoded byte count and the decoded length.
 */
using System;
using System.Text;

using UnityEngine;
using UnityEngine.Assertions;

namespace FG.Common.RPC
{
    public class FGBinaryReader
    {
        const int MaxStringLength = 64;   // Anything bigger than 16 probably indicates corruption. Allow some space for unicode characters?
        public FGBinaryReader() : this(new ArraySegment<byte>(Array.Empty<byte>())) {}

        private readonly byte[] _buffer = Array.Empty<byte>();

        public FGBinaryReader(ArraySegment<byte> source)
        {
            SetSource(source);
            // No byte-order mark, and invalid byte sequences throw rather than being replaced with
            // substitute characters.
            _encoding = new UTF8Encoding( false, true );
            // Holds the largest encoding of a MaxStringLength string, which ReadString checks the
            // incoming byte count against before copying into it.
            _buffer = new byte[Mathf.Max(_encoding.GetMaxByteCount(MaxStringLength), 16)];
        }

        public void SetSource(ArraySegment<byte> source)
        {
            if (source.Array == null) throw new ArgumentNullException("Array");
            _source = source;
            _position = 0;
        }

        public byte ReadByte()
        {
            return ConsumeByte();
        }

        public bool ReadBoolean()
        {
            var value = ConsumeByte();
            switch (value)
            {
                case 0: return false;
                case 1: return true;
            }

            throw new ArgumentOutOfRangeException("ReadBoolean received invalid value " + value);
        }

        public int ReadInt32()
        {
            return Read7BitEncodedInt();
        }

        public string ReadString()
        {
            var byteCount = Read7BitEncodedInt();
            var maxByteCount = _encoding.GetMaxByteCount(MaxStringLength);
            if (byteCount > maxByteCount)
                throw new ArgumentOutOfRangeException("String to be read had byte count of " + byteCount + ", exceeds maximum byte count of " + maxByteCount);

            for (int i = 0; i < byteCount; i++)
            {
                _buffer[i] = ConsumeByte();
            }

            var stringValue = _encoding.GetString( _buffer, 0, byteCount );
            // A byte count within the cap can still decode to too many characters, e.g. 100 ASCII
            // bytes give 100 chars, so the decoded length is checked as well.
            if (stringValue.Length > MaxStringLength)
                throw new ArgumentOutOfRangeException("String had length of " + stringValue.Length + ", would maximum length of " + MaxStringLength);

            return stringValue;
        }
        
        public float ReadSingle()
        {
            FGTypeConverter converter = new FGTypeConverter();
            converter.byte0 = ConsumeByte();
            converter.byte1 = ConsumeByte();
            converter.byte2 = ConsumeByte();
            converter.byte3 = ConsumeByte();

            return converter.floatValue;
        }

        private byte ConsumeByte()
        {
            byte b = _source.Array[_source.Offset + _position];
            ++_position;

            return b;
        }

        private int Read7BitEncodedInt()
        {
            // Read out an Int32 7 bits at a time.  The high bit
            // of the byte when on means to continue reading more bytes.
            int count = 0;
            int shift = 0;
            byte b;
            do
            {
                // Check for a corrupted stream.  Read a max of 5 bytes.
                if (shift == 5 * 7)  // 5 bytes max per Int32, shift += 7
                    throw new FormatException("7bit encoded int was encoded wrongly");

                b = ReadByte();
                // Groups are little-endian: bytes 0xAC 0x02 give 44 | (2 << 7) = 300.
                count |= (b & 0x7F) << shift;
                shift += 7;
            } while(( b & 0x80) != 0 );

            // Only a fifth byte can set bit 31, so this fires when the writer encoded a negative
            // int.
            Assert.IsTrue(count >= 0, "Unsigned int read out seemed unsigned. Is this desired?");
            return count;
        }

        private ArraySegment<byte> _source;
        private int _position;
        private Encoding _encoding;
        private Encoder _encoder;
    }
}

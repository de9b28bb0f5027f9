/*
 * Encodes values into a caller-supplied byte segment in the layout FGBinaryReader reads back,
 * advancing one cursor that SetDestination resets and Position reports, so Position after a
 * sequence of writes is the payload length. Ints and uints use 7-bit groups with a continuation
 * bit, strings a byte-count prefix then strict UTF-8, and floats the four bytes of
 * FGTypeConverter. Every byte goes through AppendByte, which turns an out-of-range array index
 * into RPCWriteBeyondEndOfBuffer.
 */
using System;
using System.Text;

using UnityEngine;
using Encoder = System.Text.Encoder;

namespace FG.Common.RPC
{
    public class FGBinaryWriter
    {
        private const int MaxStringLength = 64; // Set a sensible limit on stirng length
        public int Position => _position;

        public FGBinaryWriter() : this(new ArraySegment<byte>(Array.Empty<byte>()))
        {
        }

        public FGBinaryWriter(ArraySegment<byte> destination)
        {
            SetDestination(destination);

            // Do not use standard UTF8. Standard impl silently ignores encoding issues, which we don't want
            _encoding = new UTF8Encoding(false, true);
            var maxBytes = _encoding.GetMaxByteCount(MaxStringLength);
            // Large enough for any string passing the MaxStringLength check, so GetBytes in
            // Write(string) never runs past it.
            _tempBuffer = new byte[maxBytes];
        }

        public void SetDestination(ArraySegment<byte> destination)
        {
            if (destination.Array == null) throw new ArgumentNullException("Array");
            _destination = destination;
            _position = 0;
        }

        public void Write(byte val)
        {
            AppendByte(val);
        }

        public void Write(bool val)
        {
            AppendByte(val ? (byte) 1 : (byte) 0);
        }

        public void Write(int val)
        {
            Write7BitEncodedInt(val);
        }

        public void Write(string val)
        {
            if (val == null) throw new ArgumentNullException("val");
            // The cap counts UTF-16 chars, the same unit the reader checks after decoding.
            if (val.Length > MaxStringLength)
                throw new ArgumentOutOfRangeException("val", "String exceeded maximum length of " + MaxStringLength);

            var byteCount = _encoding.GetByteCount(val);
            // The prefix is the encoded byte count, not the char count: "é" is one char but two
            // bytes, so 2 is written.
            Write7BitEncodedInt(byteCount);

            var bytesWritten = _encoding.GetBytes(val, 0, val.Length, _tempBuffer, 0);
            AppendBytes(_tempBuffer, (ushort) bytesWritten);
        }

        public void Write(uint val)
        {
            // Same bit pattern: values above int.MaxValue become negative and so take five bytes
            // on the wire.
            Write((int) val);
        }

        public void Write(float val)
        {
            FGTypeConverter converter = new FGTypeConverter();
            converter.floatValue = val;

            AppendByte(converter.byte0);
            AppendByte(converter.byte1);
            AppendByte(converter.byte2);
            AppendByte(converter.byte3);
        }

        private void Write7BitEncodedInt(int value)
        {
            // Write out an int 7 bits at a time.  The high bit of the byte,
            // when on, tells reader to continue reading more bytes.
            uint v = (uint) value;
            // Example: 300 writes 0xAC (low seven bits 44 plus the continuation bit), then 0x02.
            while (v >= 128)
            {
                AppendByte((byte) (v | 128));
                v >>= 7;
            }

            AppendByte((byte) v);
        }

        private void AppendBytes(byte[] stringBuffer, ushort numBytes)
        {
            for (int i = 0; i < numBytes; i++)
            {
                var b = stringBuffer[i];
                AppendByte(b);
            }
        }

        private void AppendByte(byte b)
        {
            try
            {
                _destination.Array[_destination.Offset + _position] = b;
                ++_position;
            }
            catch(IndexOutOfRangeException ex)
            {
                // Wrapping gives callers such as RPCHelper a single exception type to catch for an
                // overfull buffer.
                throw new RPCWriteBeyondEndOfBuffer("Attempted to write byte outside the designated array segment", ex);
            }
        }

        private ArraySegment<byte> _destination;
        private int _position;
        private readonly Encoding _encoding;
        private readonly byte[] _tempBuffer;
    }
}

/*
 * Writes an int into a byte array in big-endian order, most significant byte first; for example,
 * 0x01020304 at offset 0 gives 01 02 03 04.
 */
using System;

namespace FG.Common
{
    public static class Int32Extension
    {
        public static void CopyToByteArray(this int source, byte[] destination, int offset)
        {
            if (destination == null) throw new ArgumentException("Destination array cannot be null");
            // Both checks throw before anything is written, so the array is left unchanged on
            // failure.
            if (destination.Length < offset + 4) throw new ArgumentException("Not enough room in the destination array");

            destination[offset] = (byte)(source >> 24);
            destination[offset + 1] = (byte)(source >> 16);
            destination[offset + 2] = (byte)(source >> 8);
            destination[offset + 3] = (byte)(source);
        }
    }

}

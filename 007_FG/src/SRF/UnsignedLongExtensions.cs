using UnityEngine;

namespace SRF
{
    /// <summary>
    /// Contains extension methods for the <c>unsigned Long</c> type.
    /// </summary>
    public static class UnsignedLongExtensions
    {
        /// <summary>
        /// Sets a single bit on a UInt64 at the specified position (index).
        /// </summary>
        /// <param name="val">The 64-bit integer to operate on.</param>
        /// <param name="position">The bit index or array offset [0..63].</param>
        /// <param name="bitState">Which state to set the bit to?</param>
        /// <example>myLongVal.SetBitAtPosition(3, true)</example>
        public static void SetBitAtPosition(this ref ulong val, int position, bool bitState)
        {
            // An out-of-range position leaves val unchanged, since a shift count of 64 would wrap
            // to 0.
            if (!CheckPositionIsValid(position)) return;
            
            ulong bit = bitState ? (ulong)1 : (ulong)0;
            // 1UL keeps the shift 64-bit so positions 32 to 63 work.
            ulong mask = 1UL << position;
            val = (val & ~mask) | (bit << position);
        }

        /// <summary>
        /// Toggles a single bit on an Long at the specified position (index).
        /// </summary>
        /// <param name="val">The 64-bit integer to operate on.</param>
        /// <param name="position">The bit index or array offset [0..63].</param>
        /// <example>myLongVal.ToggleBitAtPosition(3);</example>
        public static void ToggleBitAtPosition(this ref ulong val, int position)
        {
            // An invalid position logs the error twice, in the read and in the set, and leaves val
            // unchanged.
            var currentBitState = !ReadBitAsBoolAtPosition(val, position);
            SetBitAtPosition(ref val, position, currentBitState);
        }
        
        /// <summary>
        /// Gets a single bit on a UInt64 at the specified position (index).
        /// </summary>
        /// <param name="val">The 64-bit integer to operate on.</param>
        /// <param name="position">The bit index or array offset [0..63].</param>
        /// <returns>True if the bit was filled, false if the bit was empty.</returns>
        public static bool ReadBitAsBoolAtPosition(this ulong val, int position)
        {
            if (!CheckPositionIsValid(position)) return false;
            
            // In an unchecked context the cast keeps all 64 bits, so bit 63 becomes the sign bit
            // and is still read.
            return (((1L << position) & (long)val) != 0);
        }

        /// <summary>
        /// Gets a single bit on a UInt64 at the specified position (index).
        /// </summary>
        /// <param name="val">The 64-bit integer to operate on.</param>
        /// <param name="position">The bit index or array offset [0..63].</param>
        /// <returns>1 if the bit was filled, 0 if the bit was empty.</returns>
        public static int ReadBitAtPosition(this ulong val, int position)
        {
            if (!CheckPositionIsValid(position)) return -1;

            // An unsigned shift brings in zeros, so this yields only 0 or 1.
            return (int)((val >> position) & 1);
        }

        /// <summary>
        /// Helpers for concatenating and splitting 2 uints into one ulong
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        public static ulong ConcatenateUints(uint a, uint b)
        {
            // The cast must come before the shift, because a uint shifted by 32 is shifted by 0. a
            // fills the high half and b the low, so a=1, b=2 gives 0x0000000100000002.
            return (ulong)a << 32 | b;
        }

        public static void SplitToUInts(this ulong val, out uint a, out uint b)
        {
            // This reverses ConcatenateUints: a takes the high 32 bits, and b takes the low 32
            // bits by truncation.
            a = (uint)(val >> 32);
            b = (uint)val;
        }

        /// <summary>
        /// Checks that the provided bit index is within the bounds of a <see cref="System.UInt64"/> type.
        /// </summary>
        /// <param name="position">The bit index or array offset [0..63].</param>
        /// <returns>True if the position is valid, false and logs an error if not.</returns>
        private static bool CheckPositionIsValid(int position)
        {
            if (position < 0 || position >= 64)
            {
                Debug.LogError("Position parameter must be between 0 and 64");
                return false;
            }

            return true;
        }
    }
}

using UnityEngine;

namespace SRF
{
    /// <summary>
    /// Contains extension methods for the <c>Long</c> type.
    /// </summary>
    public static class LongExtensions
    {
        /// <summary>
        /// Sets a single bit on an Int64 at the specified position (index).
        /// </summary>
        /// <param name="val">The 64-bit integer to operate on.</param>
        /// <param name="position">The bit index or array offset [0..63].</param>
        /// <param name="bitState">Which state to set the bit to?</param>
        /// <example>myLongVal.SetBitAtPosition(3, true)</example>
        public static void SetBitAtPosition(this ref long val, int position, bool bitState)
        {
            // An out-of-range position leaves val unchanged; otherwise C# would mask the shift
            // count to its low 6 bits, so 64 would act as 0.
            if (!CheckPositionIsValid(position)) return;
            
            long bit = bitState ? 1 : 0;
            // 1L keeps the shift 64-bit, and position 63 selects the sign bit.
            long mask = 1L << position;
            // Clearing first makes this work whatever the old bit was: 0b1010 at position 1 with
            // false gives 0b1000.
            val = (val & ~mask) | (bit << position);
        }

        /// <summary>
        /// Toggles a single bit on an Long at the specified position (index).
        /// </summary>
        /// <param name="val">The 64-bit integer to operate on.</param>
        /// <param name="position">The bit index or array offset [0..63].</param>
        /// <example>myLongVal.ToggleBitAtPosition(3);</example>
        public static void ToggleBitAtPosition(this ref long val, int position)
        {
            // With an invalid position the read returns false and the set then rejects it, so the
            // error is logged twice and val stays unchanged.
            var currentBitState = !ReadBitAsBoolAtPosition(val, position);
            SetBitAtPosition(ref val, position, currentBitState);
        }
        
        /// <summary>
        /// Gets a single bit on an Int64 at the specified position (index).
        /// </summary>
        /// <param name="val">The 64-bit integer to operate on.</param>
        /// <param name="position">The bit index or array offset [0..63].</param>
        /// <returns>True if the bit was filled, false if the bit was empty.</returns>
        public static bool ReadBitAsBoolAtPosition(this long val, int position)
        {
            if (!CheckPositionIsValid(position)) return false;
            
            return (((1L << position) & val) != 0);
        }

        /// <summary>
        /// Gets a single bit on an Int64 at the specified position (index).
        /// </summary>
        /// <param name="val">The 64-bit integer to operate on.</param>
        /// <param name="position">The bit index or array offset [0..63].</param>
        /// <returns>1 if the bit was filled, 0 if the bit was empty.</returns>
        public static int ReadBitAtPosition(this long val, int position)
        {
            // -1 marks an invalid position, apart from the 0 and 1 results.
            if (!CheckPositionIsValid(position)) return -1;

            // The shift sign-extends negative values, but masking with 1 keeps only the wanted
            // bit.
            return (int)((val >> position) & 1);
        }

        /// <summary>
        /// Checks that the provided bit index is within the bounds of an <see cref="System.Int64"/> type.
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

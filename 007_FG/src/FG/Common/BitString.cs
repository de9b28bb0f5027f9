using System;
using System.Text;

namespace FG.Common
{
    /// <summary>
    /// A fixed number of bits packed into longs. As text, character i is '1' or '0' for bit i.
    /// Two bit strings are equal when they hold the same number of bits with the same values.
    /// </summary>
    [Serializable]
    public class BitString : IEquatable<BitString>
    {
        private const int BitsPerLong = 64;

        public int NumBits;
        public long[] Longs;

        public int NumLongs => Longs?.Length ?? 0;

        public static int NumLongsRequiredForBits(int numBits)
        {
            return (numBits + BitsPerLong - 1) / BitsPerLong;
        }

        public BitString(int numBits)
        {
            NumBits = numBits;
            Longs = new long[NumLongsRequiredForBits(numBits)];
        }

        public bool ReadBitAsBoolAtPosition(int position)
        {
            return (Longs[position / BitsPerLong] & (1L << (position % BitsPerLong))) != 0;
        }

        public void ToggleBitAtPosition(int position)
        {
            Longs[position / BitsPerLong] ^= 1L << (position % BitsPerLong);
        }

        /// <summary>
        /// Sets the bits from text: bit i is set when character i is '1'. Bits past the text's end
        /// are cleared; characters past <see cref="NumBits"/> are ignored.
        /// </summary>
        public void Overwrite(string bits)
        {
            Array.Clear(Longs, 0, Longs.Length);
            for (int i = 0, n = Math.Min(bits.Length, NumBits); i < n; i++)
            {
                if (bits[i] == '1')
                {
                    ToggleBitAtPosition(i);
                }
            }
        }

        public override string ToString()
        {
            var builder = new StringBuilder(NumBits);
            for (int i = 0; i < NumBits; i++)
            {
                builder.Append(ReadBitAsBoolAtPosition(i) ? '1' : '0');
            }

            return builder.ToString();
        }

        public bool Equals(BitString other)
        {
            if (ReferenceEquals(other, null) || other.NumBits != NumBits || other.NumLongs != NumLongs)
            {
                return false;
            }

            for (int i = 0; i < NumLongs; i++)
            {
                if (Longs[i] != other.Longs[i])
                {
                    return false;
                }
            }

            return true;
        }

        public override bool Equals(object obj) => Equals(obj as BitString);

        public override int GetHashCode()
        {
            int hash = NumBits;
            for (int i = 0; i < NumLongs; i++)
            {
                hash = hash * 31 + Longs[i].GetHashCode();
            }

            return hash;
        }

        /// <summary>
        /// A new bit string of the same length with every bit flipped.
        /// </summary>
        public static BitString operator ~(BitString a)
        {
            var result = new BitString(a.NumBits);
            for (int i = 0; i < a.NumBits; i++)
            {
                if (!a.ReadBitAsBoolAtPosition(i))
                {
                    result.ToggleBitAtPosition(i);
                }
            }

            return result;
        }

        public static bool operator ==(BitString a, BitString b) => ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && a.Equals(b));

        public static bool operator !=(BitString a, BitString b) => !(a == b);
    }
}

using System.Text;

namespace MIVAREX.Utility
{
    /// <summary>
    /// CRC-32 (IEEE) of a string's UTF-8 bytes: the numeric id that content item ids are looked up
    /// and sent by. A null or empty string hashes to 0.
    /// </summary>
    public static class Crc32
    {
        public static uint Calc(string text)
        {
            if (string.IsNullOrEmpty(text))
                return 0;
            return System.IO.Hashing.Crc32.HashToUInt32(Encoding.UTF8.GetBytes(text));
        }
    }
}

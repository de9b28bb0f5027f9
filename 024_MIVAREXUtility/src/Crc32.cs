using System.Text;

namespace MIVAREX.Utility
{
    /// <summary>
    /// CRC-32 (IEEE, reflected, polynomial 0xEDB88320) of a string's UTF-8 bytes: the numeric id
    /// that content item ids are looked up and sent by. A null or empty string hashes to 0.
    /// </summary>
    public static class Crc32
    {
        private static readonly uint[] Table = BuildTable();

        private static uint[] BuildTable()
        {
            var table = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint c = i;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                table[i] = c;
            }
            return table;
        }

        public static uint Calc(string text)
        {
            if (string.IsNullOrEmpty(text))
                return 0;
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(text))
                crc = Table[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return ~crc;
        }
    }
}

/*
 * Reads keys straight from PlayerPrefs through the wrapper; bytes are derived from the stored
 * string.
 */
using System.Text;

namespace DeviceIO.KeyStorage
{
    public class PlayerPrefsKeyReader : IKeyReader
    {
        public string GetString(string keyName, string defaultValue)
        {
            var read = PlayerPrefsWrapper.GetString(keyName, defaultValue);
            return read;
        }

        public int GetInt(string keyName, int defaultValue)
        {
            int read = PlayerPrefsWrapper.GetInt(keyName, defaultValue);
            return read;
        }

        public byte[] GetBytes(string keyName, byte[] defaultValue)
        {
            string defaultValueString = defaultValue == null ? null : Encoding.UTF8.GetString(defaultValue);
            string read = GetString(keyName, defaultValueString);
            // Stored text becomes bytes as UTF-8; a null default with a missing key yields null
            // rather than an empty array.
            return read == null ? null : Encoding.UTF8.GetBytes(read);
        }
    }
}

/*
 * Writes straight to PlayerPrefs through the wrapper.
 */
namespace DeviceIO.KeyStorage
{
    public class PlayerPrefsKeyWriter : IKeyWriter
    {
        public bool SetString(string keyName, string keyValue)
        {
            PlayerPrefsWrapper.SetString(keyName, keyValue);
            // Always reports success, since the wrapper call returns nothing to check.
            return true;
        }

        public bool SetInt(string keyName, int keyValue)
        {
            PlayerPrefsWrapper.SetInt(keyName, keyValue);
            return true;
        }

        public void DeleteKey(string keyName)
        {
            PlayerPrefsWrapper.DeleteKey(keyName);
        }
    }
}

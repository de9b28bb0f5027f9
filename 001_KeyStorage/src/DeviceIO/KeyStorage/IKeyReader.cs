/*
 * Reads string, int or byte values by key, falling back to a supplied default.
 */
namespace DeviceIO.KeyStorage
{
    public interface IKeyReader
    {
        string GetString(string keyName, string defaultValue);
        int GetInt(string keyName, int defaultValue);

        byte[] GetBytes(string keyName, byte[] defaultValue);
    }
}

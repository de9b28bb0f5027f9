/*
 * Writes string or int values by key, or deletes a key.
 */
namespace DeviceIO.KeyStorage
{
    public interface IKeyWriter
    {
        bool SetString(string keyName, string keyValue);
        bool SetInt(string keyName, int keyValue);
        void DeleteKey(string keyName);
    }
}

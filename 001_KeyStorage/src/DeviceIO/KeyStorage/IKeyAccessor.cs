/*
 * Typed read and write of a stored value by key name.
 */
namespace DeviceIO.KeyStorage
{
    public interface IKeyAccessor
    {
        T Get<T>(string keyName, T defaultReturnValue, out bool deserializeFailed);
        bool Set<T>(string keyName, T obj);
    }
}

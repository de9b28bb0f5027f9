/*
 * Contract for turning objects into text and back, with caller-supplied defaults for empty input.
 */
namespace DeviceIO.KeyStorage
{
    public interface IDataFormatter
    {
        string Serialize(object serializableObject);
        T Deserialize<T>(string serializedData, T defaultReturnValue);
        T Deserialize<T>(byte[] bytes, T defaultReturnValue);
    }
}

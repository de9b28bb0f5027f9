/*
 * Stores typed values as JSON strings through an injected reader and writer, so any backing store
 * that handles strings can hold objects.
 */
namespace DeviceIO.KeyStorage
{
    public class KeyAccessor : IKeyAccessor
    {
        private readonly IKeyReader _keyReader;
        private readonly IKeyWriter _keyWriter;
        private readonly JsonDataFormatter _jsonDataFormatter = new JsonDataFormatter();

        public KeyAccessor(IKeyReader keyReader, IKeyWriter keyWriter)
        {
            _keyReader = keyReader;
            _keyWriter = keyWriter;
        }

        public T Get<T>(string keyName, T defaultReturnValue, out bool deserializeFailed)
        {
            deserializeFailed = false;

            // Reads with a null default, so a missing key and an empty stored string both return
            // defaultReturnValue without parsing.
            string json = _keyReader.GetString(keyName, null);
            if (string.IsNullOrEmpty(json))
            {
                return defaultReturnValue;
            }

            try
            {
                var deserialized = _jsonDataFormatter.Deserialize<T>(json, defaultReturnValue);
                return deserialized;
            }
            catch (System.Exception ex)
            {
                string copy = json;
                UnityEngine.Debug.LogWarning($"[KeyAccessor] Failed to deserialize key: {keyName}, value: {copy}, exception: {ex}");
                deserializeFailed = true;
                // The exception still propagates after logging, so callers must catch it; a
                // catching caller does see the flag as true, because out arguments write through
                // to the caller's variable.
                throw;
            }
        }

        public bool Set<T>(string keyName, T obj)
        {
            string jsonString = _jsonDataFormatter.Serialize(obj);
            return _keyWriter.SetString(keyName, jsonString);
        }
    }
}

/*
 * Moves stored values from the binary layout to JSON one key at a time, tracking progress in a
 * version number kept under a key that each subclass names. A caller checks IsRequired, calls
 * Upgrade for each key, then calls MarkComplete so that later IsRequired calls return false. Each
 * key is read as raw bytes, plain text or Base64 text, depending on the read method given to the
 * constructor. It is then deserialized with BinaryFormatter and written back under the same key as
 * JSON.
 */
#pragma warning disable 618 // Suppressing BinaryFormatter obsolete warnings.

using System;
using System.Text;

namespace DeviceIO.KeyStorage
{
    public abstract class KeyUpgrader : IKeyUpgrader
    {
        private readonly IKeyReader _keyReader;
        private readonly IKeyWriter _keyWriter;
        private readonly KeyReadMethod _keyReadMethod;

        private readonly IDataFormatter _binaryDataFormatter = new BinaryDataFormatter();
        private readonly IDataFormatter _jsonDataFormatter = new JsonDataFormatter();

        /// <summary>
        /// Key under which the layout version is read and written; the subclass chooses the name.
        /// </summary>
        protected abstract string PlayerPrefsVersionKey { get; }

        protected KeyUpgrader(IKeyReader keyReader, IKeyWriter keyWriter, KeyReadMethod keyReadMethod)
        {
            _keyReader = keyReader;
            _keyWriter = keyWriter;
            _keyReadMethod = keyReadMethod;
        }

        public bool IsRequired()
        {
            // A store with no version key reads as Binary, so any value other than Json, including
            // unknown ones, counts as still needing an upgrade.
            int playerPrefsVersion = _keyReader.GetInt(PlayerPrefsVersionKey, KeyVersion.Binary);
            return playerPrefsVersion != KeyVersion.Json;
        }

        public void Upgrade(string key)
        {
            int playerPrefsVersion = _keyReader.GetInt(PlayerPrefsVersionKey, KeyVersion.Binary);
            // Only Binary has a conversion; any other version leaves the key untouched.
            switch (playerPrefsVersion)
            {
                case KeyVersion.Binary:
                    UpgradeFromBinary(key);
                    break;
            }
        }

        public void MarkComplete()
        {
            _keyWriter.SetInt(PlayerPrefsVersionKey, KeyVersion.Current);
        }

        private void UpgradeFromBinary(string key)
        {
            try
            {
                object deserialized;
                switch (_keyReadMethod)
                {
                    case KeyReadMethod.Bytes:
                        deserialized = GetDeserializedObjectViaBytes(key);
                        break;

                    case KeyReadMethod.String:
                        deserialized = GetDeserializedObjectViaString(key, false);
                        break;

                    case KeyReadMethod.Base64String:
                        deserialized = GetDeserializedObjectViaString(key, true);
                        break;

                    default:
                        throw new NotImplementedException($"Unhandled {nameof(KeyReadMethod)}: {_keyReadMethod}");
                }

                // Null means the key held nothing, so nothing is written.
                if (deserialized != null)
                {
                    string json = _jsonDataFormatter.Serialize(deserialized);
                    _keyWriter.SetString(key, json);
                }
            }
            catch (Exception ex)
            {
                // Any failure to read or convert drops the key entirely, so a bad value is lost
                // rather than left in binary form.
                _keyWriter.DeleteKey(key);
                UnityEngine.Debug.LogError($"Unable to upgrade key {key}. {ex}");
            }
        }

        private object GetDeserializedObjectViaBytes(string key)
        {
            byte[] deserialized = _keyReader.GetBytes(key, null);
            if (deserialized == null)
            {
                return null;
            }

            return _binaryDataFormatter.Deserialize<object>(deserialized, null);
        }

        private object GetDeserializedObjectViaString(string key, bool isBase64)
        {
            string deserialized = _keyReader.GetString(key, null);

            if (string.IsNullOrEmpty(deserialized))
            {
                return null;
            }

            // Plain text is re-encoded as UTF-8 bytes before it is handed to the binary formatter.
            byte[] bytes = isBase64
                ? System.Convert.FromBase64String(deserialized)
                : Encoding.UTF8.GetBytes(deserialized);

            return _binaryDataFormatter.Deserialize<object>(bytes, null);
        }

        protected enum KeyReadMethod
        {
            Bytes,
            String,
            Base64String
        }
    }
}

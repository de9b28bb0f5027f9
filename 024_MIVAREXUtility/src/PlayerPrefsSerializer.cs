/*
 * Reads and writes Prefs settings through a key accessor, with Keys supplying the string key for
 * each setting. The static constructor runs before the first Set or Load. If the upgrader reports
 * that an upgrade is required, it upgrades every known key, marks the upgrade complete and saves.
 * It then builds the accessor from a reader and a writer. Failures in either direction are logged
 * rather than thrown, and Load falls back to the caller's default.
 */
using UnityEngine;
using DeviceIO.KeyStorage;

namespace MIVAREX.Utility
{
    public class PlayerPrefsSerializer
    {
        private static readonly IKeyAccessor _keyAccessor;

        // Upgrades the keys within player prefs before they are first used -
        // don't remove it unless you're sure it's no-longer necessary
        static PlayerPrefsSerializer()
        {
            PlayerPrefsKeyUpgrader keyUpgrader = new PlayerPrefsKeyUpgrader();
            if (keyUpgrader.IsRequired())
            {
                foreach (var prefKey in Keys.KeyNames)
                {
                    keyUpgrader.Upgrade(prefKey);
                }
                keyUpgrader.MarkComplete();

                PlayerPrefsWrapper.Save();
            }

            var keyReader = new PlayerPrefsKeyReader();
            var keyWriter = new PlayerPrefsKeyWriter();
            _keyAccessor = new KeyAccessor(keyReader, keyWriter);
        }

        /// <summary>
        /// The save sits in finally, so it runs whether or not the write threw; passing save =
        /// false lets a caller batch several Sets and save once.
        /// </summary>
        public static void Set(Keys.Prefs pref, object serializableObject, bool save = true)
        {
            var key = Keys.Get(pref);
            try
            {
                _keyAccessor.Set(key, serializableObject);
            }
            catch (System.Exception ex)
            {
                Debug.LogError($"[PlayerPrefsSerializer] Failed to serialize value: {serializableObject}, for key: {key}. Exception: {ex}");
            }
            finally
            {
                if (save)
                {
                    PlayerPrefsWrapper.Save();
                }
            }
        }

        public static T Load<T>(Keys.Prefs pref, T defaultReturnValue = default, bool destroyDataOnDeserializeFailed = false)
        {
            var key = Keys.Get(pref);
            T deserializedObject;
            var didDestroy = false;
            try
            {
                deserializedObject =_keyAccessor.Get(key, defaultReturnValue, out didDestroy);
            }
            catch (System.Exception ex)
            {
                // didDestroy is an out argument, so a value the accessor assigned before throwing
                // is still visible here; if none was assigned it stays false. Deletion needs both
                // that report and the caller's opt-in, otherwise the stored value is left in
                // place.
                if (didDestroy && destroyDataOnDeserializeFailed)
                {
                    PlayerPrefsWrapper.DeleteKey(key);
                    PlayerPrefsWrapper.Save();
                }
                GDbg.DebugLogError($"[PlayerPrefsSerializer] Failed to deserialize key: {key}. Exception: {ex}");
                return defaultReturnValue;
            }

            return deserializedObject;
        }
    }
}

/*
 * Upgrader bound to PlayerPrefs, keeping its version under a fixed key and reading old values as
 * Base64 text.
 */
#pragma warning disable 618 // Suppressing BinaryFormatter obsolete warnings.


namespace DeviceIO.KeyStorage
{
    public class PlayerPrefsKeyUpgrader : KeyUpgrader
    {
        private const string playerPrefsVersionKey = "PlayerPrefVersion";
        protected override string PlayerPrefsVersionKey => playerPrefsVersionKey;

        public PlayerPrefsKeyUpgrader() : base(new PlayerPrefsKeyReader(), new PlayerPrefsKeyWriter(), KeyReadMethod.Base64String)
        {
        }
    }
}

/*
 * Checks player-prefs key storage in three ways. Values set through the wrapper and a KeyAccessor
 * must survive Save and Reload. A float stored as Base64 BinaryFormatter bytes must be rewritten
 * as JSON text by the upgrader, which then records the Json version. A value that cannot be parsed
 * must both throw and set the accessor's failure flag.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using DeviceIO.KeyStorage;
using MIVAREX.Utility;
using UnityEngine;
using Xunit;

namespace Tests.Foundation
{
    public class KeyStorageTests
    {
        [Fact]
        public void SavedValuesOutliveARestart()
        {
            PlayerPrefsWrapper.SetBool("Tutorial_Done", true);
            new KeyAccessor(new PlayerPrefsKeyReader(), new PlayerPrefsKeyWriter()).Set("Loadout", new[] { 3, 1, 4 });
            // Save has to come before Reload, which stands for a restart, so the reload reads the
            // new values back.
            PlayerPrefsWrapper.Save();

            PlayerPrefs.Reload();

            Assert.True(PlayerPrefsWrapper.GetBool("Tutorial_Done"));
            int[] loadout = new KeyAccessor(new PlayerPrefsKeyReader(), new PlayerPrefsKeyWriter()).Get("Loadout", new int[0], out bool failed);
            Assert.Equal(new[] { 3, 1, 4 }, loadout);
            Assert.False(failed);
        }

        [Fact]
        public void BinaryKeyIsUpgradedToJsonAndMissingKeyGivesDefault()
        {
            string key = Keys.Get(Keys.Prefs.MasterVolume);
            using (var stream = new MemoryStream())
            {
#pragma warning disable SYSLIB0011
                new BinaryFormatter().Serialize(stream, 0.75f);
#pragma warning restore SYSLIB0011
                PlayerPrefsWrapper.SetString(key, Convert.ToBase64String(stream.ToArray()));
            }
            // Without the version key the upgrader sees the prefs as old, so IsRequired is true;
            // MusicVolume is removed so that Load has to fall back to its default.
            PlayerPrefsWrapper.DeleteKey("PlayerPrefVersion");
            PlayerPrefsWrapper.DeleteKey(Keys.Get(Keys.Prefs.MusicVolume));
            // The serializer upgrades once per run, on first use (which another test may have made):
            // run that upgrade here as it does.
            var upgrader = new PlayerPrefsKeyUpgrader();
            Assert.True(upgrader.IsRequired());
            // Each known key is upgraded in turn, and MarkComplete then writes the version that is
            // checked below.
            foreach (string name in Keys.KeyNames) upgrader.Upgrade(name);
            upgrader.MarkComplete();

            Assert.Equal(0.75f, PlayerPrefsSerializer.Load(Keys.Prefs.MasterVolume, 1f));
            // After the upgrade the stored string is the float as plain JSON text, 0.75, and no
            // longer Base64.
            Assert.Equal("0.75", PlayerPrefsWrapper.GetString(key));
            Assert.Equal(KeyVersion.Json, PlayerPrefsWrapper.GetInt("PlayerPrefVersion"));
            Assert.Equal(0.5f, PlayerPrefsSerializer.Load(Keys.Prefs.MusicVolume, 0.5f));
        }

        [Fact]
        public void KeyAccessorReportsAValueItCannotRead()
        {
            PlayerPrefsWrapper.SetString("Broken", "{not json");
            var accessor = new KeyAccessor(new PlayerPrefsKeyReader(), new PlayerPrefsKeyWriter());
            bool failed = false;
            // Get sets failed before the exception leaves it, so the flag captured by the lambda
            // is true after the throw.
            Assert.ThrowsAny<Exception>(() => accessor.Get("Broken", 0, out failed));
            Assert.True(failed);
        }
    }
}

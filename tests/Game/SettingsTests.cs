using System;
using System.Reflection;
using BrisaRa;
using DeviceIO.KeyStorage;
using FG.Common;
using Localisation;
using MIVAREX.Utility;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    /// <summary>Settings: what the options menu changes is kept in the prefs file and read back on the next run.</summary>
    public class SettingsTests
    {
        [Fact]
        public void ServerSettingsSavedFromOptionsAreReadBackAfterRestart()
        {
            // The server settings page writes its fields and saves them (ServerSettingsViewModel).
            new ServerSettings { ServerAddress = "127.0.0.1", ServerPort = 15123, MatchmakingEnv = MatchmakingEnvironment.QA }.SaveDebugSettings();

            PlayerPrefs.Reload();

            // Kept under the stored key names the prefs enum gives its members.
            Assert.Equal("15123", PlayerPrefsWrapper.GetString("LastServerPort"));
            var afterRestart = new ServerSettings();
            afterRestart.LoadDebugSettings();
            Assert.Equal("127.0.0.1", afterRestart.ServerAddress);
            Assert.Equal(15123, afterRestart.ServerPort);
            Assert.Equal(MatchmakingEnvironment.QA, afterRestart.MatchmakingEnv);
        }

        [Fact]
        public void UnsetPortFallsBackToDefaultAndIsWrittenBack()
        {
            new ServerSettings { ServerAddress = null, ServerPort = 0, MatchmakingEnv = MatchmakingEnvironment.Dev }.SaveDebugSettings();

            var settings = new ServerSettings();
            settings.LoadDebugSettings();

            Assert.Equal("", settings.ServerAddress);
            Assert.Equal(15099, settings.ServerPort);
            PlayerPrefs.Reload();
            Assert.Equal(15099, PlayerPrefsSerializer.Load(Keys.Prefs.DebugServerSettings_LastServerPort, 0));
        }

        [Fact]
        public void LanguageChosenInOptionsIsKeptAndReadBackAfterRestart()
        {
            string previousLanguage = LocalisationUtils.LanguageCode, previousLocale = LocalisationUtils.LocaleCode;
            try
            {
                // The options' language setting sets the codes unsaved; the options save then saves
                // the prefs (GraphicsSettings.Save).
                LocalisationUtils.OverrideDeviceLanguage("fr", "fr-FR");
                PlayerPrefsWrapper.Save();
                PlayerPrefs.Reload();

                // On the next run the class loads the language again (its static constructor's loader).
                typeof(LocalisationUtils).GetMethod("LoadLanguageAndLocale", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

                Assert.Equal("fr", LocalisationUtils.LanguageCode);
                Assert.Equal("fr-FR", LocalisationUtils.LocaleCode);
            }
            finally
            {
                LocalisationUtils.OverrideDeviceLanguage(previousLanguage, previousLocale, true);
            }
        }

        [Fact]
        public void EveryPrefsMemberIsStoredUnderItsOwnKeyName()
        {
            // Keys.Get indexes the names by the member's value: a member sharing a value with
            // another (an alias) would shift every later key onto its neighbour's stored entry.
            foreach (FieldInfo field in typeof(Keys.Prefs).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                string expected = field.GetCustomAttribute<KeyNameAttribute>()?.KeyName ?? field.Name;
                Assert.Equal(expected, Keys.Get((Keys.Prefs)field.GetValue(null)));
            }
        }
    }
}

using System;
using System.Linq;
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
        public void TheStartsSettingsScreenLowersTheMasterVolumeWithThePadAndSavesItOnLeavingAndDiscardsAGraphicsChange()
        {
            MonoBehaviour[] singletons = MatchmakingPartyTests.Singletons();
            // The start's pad (the controller last used), the boot's input manager and the event system.
            var pad = new StartPad();
            pad.Press(Start.Pad.SubmitButton);
            var input = new BootInput();
            typeof(RewiredManager).GetProperty(nameof(RewiredManager.RewiredEnabled)).SetValue(RewiredManager.Instance, true); // as its start sets it in a client
            RewiredManager.Instance.ResetMapStackAndSetActive(RewiredManager.MenuControlMap, 0);
            var menu = new GameObject("main menu");
            menu.SetActive(false);
            FG.Common.ServiceLocator.Service<MainMenuManager>.Register(menu.AddComponent<MainMenuManager>());
            // The settings screen as the start's main menu makes it, shown and focused as its tab is switched to.
            var parent = new GameObject("settings");
            parent.SetActive(false);
            var screen = UnityEngine.Object.Instantiate(CustomiserStoreTests.StartPrefab<SettingsScreenViewModel>("SettingsPrefab"), parent.transform);
            screen.SetData(new SettingsData(null));
            var master = screen.GetComponentInChildren<MasterVolumeOptionViewModel>(true);
            var profile = (PlayerProfile)typeof(OptionViewModel).GetField("_playerProfile", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(master);
            var audio = typeof(PlayerProfile).GetProperty(nameof(PlayerProfile.AudioSettings));
            AudioSettings previous = profile.AudioSettings;
            var settings = new AudioSettings();
            settings.LoadSettings();
            settings.MasterVolume = 1f;
            audio.SetValue(profile, settings);
            var graphicsSettings = typeof(PlayerProfile).GetProperty(nameof(PlayerProfile.GraphicsSettings));
            GraphicsSettings previousGraphics = profile.GraphicsSettings;
            graphicsSettings.SetValue(profile, new GraphicsSettings(null));
            profile.GraphicsSettings.LoadSettings();
            bool vSync = profile.GraphicsSettings.VSync;
            var saved = Keys.KeyNames.Where(PlayerPrefsWrapper.HasKey).ToDictionary(k => k, k => PlayerPrefsWrapper.GetString(k));
            try
            {
                parent.SetActive(true);
                screen.OnGainFocus();
                EngineLoop.RunFrames(2);
                // Its audio button, selected first, opens the audio page; the stick selects the master volume and lowers it.
                pad.Press(Start.Pad.SubmitButton);
                Assert.True(ServicesSession.RunFramesUntil(() => master.isActiveAndEnabled));
                pad.Press(Start.Pad.VerticalAxis);
                pad.Press(Start.Pad.HorizontalAxis, value: -1f);
                // Leaving with the pad's back saves it.
                pad.Press(Start.Pad.BackButton);
                Assert.False(master.isActiveAndEnabled);
                PlayerPrefs.Reload();
                Assert.Equal(0.9f, PlayerPrefsSerializer.Load(Keys.Prefs.MasterVolume, 1f), 3);

                // Right to the graphics button, whose page's vertical sync the stick turns over; leaving with the pad's
                // back shows the unsaved-changes popup, where the back again discards the change and leaves.
                var graphics = screen.GetComponentInChildren<GraphicsOptionsViewModel>(true);
                pad.Press(Start.Pad.HorizontalAxis);
                pad.Press(Start.Pad.SubmitButton);
                Assert.True(ServicesSession.RunFramesUntil(() => graphics.isActiveAndEnabled));
                pad.Press(Start.Pad.VerticalAxis);
                pad.Press(Start.Pad.HorizontalAxis, value: -1f);
                Assert.NotEqual(vSync, graphics.GetComponentInChildren<VSyncOptionViewModel>().Value);
                var unsaved = (GameObject)typeof(GraphicsOptionsViewModel).GetField("_discardChangesPopup", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(graphics);
                pad.Press(Start.Pad.BackButton);
                Assert.True(unsaved.activeSelf);
                pad.Press(Start.Pad.BackButton);
                Assert.False(unsaved.activeSelf);
                Assert.False(graphics.isActiveAndEnabled);
                // Not saved: after a restart it reads as before.
                PlayerPrefs.Reload();
                Assert.Equal(vSync, PlayerPrefsSerializer.Load(Keys.Prefs.VSync, GraphicsSettings.DefaultVSync));
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(parent);
                audio.SetValue(profile, previous);
                graphicsSettings.SetValue(profile, previousGraphics);
                foreach (string key in Keys.KeyNames)
                    if (saved.TryGetValue(key, out string value)) PlayerPrefsWrapper.SetString(key, value); else PlayerPrefsWrapper.DeleteKey(key);
                FG.Common.ServiceLocator.Service<MainMenuManager>.Unregister(null, true);
                UnityEngine.Object.DestroyImmediate(menu);
                input.Dispose();
                pad.Dispose();
                foreach (MonoBehaviour made in MatchmakingPartyTests.Singletons().Except(singletons)) MatchmakingPartyTests.Forget(made);
            }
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

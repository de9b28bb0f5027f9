/*
 * Holds the local player's profile as a Unity asset: customisation selections built from the
 * cosmetics service's loadout, plus graphics, audio, profile and extra-controls settings read from
 * player prefs. LoadSettings loads the server debug settings first, then creates each settings
 * object once and reuses it, loads it, and raises PlayerProfileSettingsLoadedEvent at the end so
 * listeners see complete values. AudioSettings registers for ApplyInitialAudioSettings when it is
 * constructed. On that event it either applies its values to the audio manager or rebuilds the
 * FMOD runtime when the saved surround mode needs a different speaker mode. While enabled, the
 * profile also answers a debug unlock event by asking the cosmetics service to grant every
 * cosmetic to the current account.
 */
using BrisaRa.UI;
using FGDebug;
using System;
using UnityEngine;
using Events;
using Catapult;
using Catapult.Network.Gateway;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.Cosmetics;
using UnityEngine.Rendering.PostProcessing;
using MIVAREX.Utility;
using FG.Common;

namespace BrisaRa
{
    [CreateAssetMenu]
    public class PlayerProfile : ScriptableObject
    {
        /// <summary>
        /// Filled with the first PlatformServices instance by the DefaultToFirstInstance attribute;
        /// both PlatformAccountName and DebugOverridePlatformAccountName go through its identity
        /// provider.
        /// </summary>
        [DefaultToFirstInstance(typeof(PlatformServices))]
        [SerializeField] private PlatformServices platformServicesSo;
        public CustomisationSelections CustomisationSelections;

        public GraphicsSettings GraphicsSettings { get; private set; }
        public AudioSettings AudioSettings { get; private set; }
        public ProfileSettings ProfileSettings { get; private set; }
        public PlayerProfileExtraControlsSettings ExtraControlsSettings { get; private set; }
        public TouchSettings TouchSettings { get; private set; }

        /// <summary>
        /// Read on every access rather than cached, so a name written by
        /// DebugOverridePlatformAccountName shows up here at once.
        /// </summary>
        public string PlatformAccountName => platformServicesSo.IdentityProvider.DisplayName;

        [SerializeField] private PostProcessProfile _PCPostProcessProfile = null;

        /// <summary>
        /// Nullable handle returned by the broadcaster registration in OnEnable and handed back in
        /// OnDisable, so the debug handler is only attached while the asset is enabled.
        /// </summary>
        private Events.EventSystem.Handle? _showAllCustomiserItemsHandle;

        private void OnEnable()
        {
            _showAllCustomiserItemsHandle = Broadcaster.Instance.Register<GlobalDebug.DebugUnlockAllCustomiserItems>(ShowAllCustomiserItems);
        }

        private void OnDisable()
        {
            Broadcaster.Instance.Deregister(_showAllCustomiserItemsHandle);
        }

        private void ShowAllCustomiserItems(GlobalDebug.DebugUnlockAllCustomiserItems unlockAllCustomiserItems)
        {
            // The grant needs both a live gateway connection and an account id from it; if either
            // is missing, only an error is logged and no request is sent.
            if (CatapultGatewayConnection.Instance != null && CatapultGatewayConnection.Instance.TryGetAccountId(out string accountId))
            {
                CatapultServices.CatapultServices.Instance.PlayerCosmeticsService.Debug_GrantAllCosmetics(accountId).SubscribeWithOnError(HandleRequestFailed);
            }
            else
            {
                Debug.LogError("Could not get Account Id");
            }
        }

        /// <summary>
        /// Error path for the grant request: logs a warning, shows an OK-only warning popup built
        /// from localisation keys, and sends a failure report tagged "GrantAllCosmetics".
        /// </summary>
        private void HandleRequestFailed(Exception error)
        {
            Debug.LogWarning("Request failed: " + error);
            PopupManager.Instance.Show(PopupInteractionType.Warning, new ModalMessageData
            {
                Title = "request_error",
                Message = "request_error_save_config",
                ModalType = UIModalMessage.ModalType.MT_OK,
            });
            FGReporting.SendReportForFailedRequest("GrantAllCosmetics", error);
        }

        public void DebugOverridePlatformAccountName(string nameOverride)
        {
            // Writes straight into the shared identity provider, so every reader of its
            // DisplayName sees the override, not only this profile.
            platformServicesSo.IdentityProvider.DisplayName = nameOverride;
        }

        public void LoadCustomisationSelections()
        {
            // Replaces the selections object with a new one built from whatever loadout the
            // cosmetics service holds at the time of the call, so it should run after that loadout
            // has arrived.
            CustomisationSelections = CustomisationSelections.FromLoadoutDto(CatapultServices.CatapultServices.Instance.PlayerCosmeticsService.Loadout, -1);
        }

        public void LoadSettings()
        {
            // Server debug settings are loaded before any of the player settings below.
            serverSettings.LoadDebugSettings();

            // The ??= keeps one instance across repeated LoadSettings calls; for AudioSettings
            // this matters because its constructor registers an event handler, so each extra
            // instance would add another registration.
            GraphicsSettings ??= new GraphicsSettings(_PCPostProcessProfile);
            GraphicsSettings.LoadSettings();
            // Graphics settings are applied as soon as they load. Audio is only loaded here and is
            // applied later through the ApplyInitialAudioSettings event.
            GraphicsSettings.ApplySettings();

            AudioSettings ??= new AudioSettings();
            AudioSettings.LoadSettings();

            ProfileSettings ??= new ProfileSettings();
            ProfileSettings.LoadSettings();

            ExtraControlsSettings ??= new PlayerProfileExtraControlsSettings();
            ExtraControlsSettings.LoadSettings();

            // Raised only after every settings object has loaded, so handlers can read all of them
            // from the profile passed in the event.
            Broadcaster.Instance.RaiseEvent(new PlayerProfileSettingsLoadedEvent(this));
        }

        [SerializeField]
        public ServerSettings serverSettings;
    }

    /// <summary>
    /// Audio and voice chat preferences: loaded from and saved to player prefs, and pushed as
    /// global parameters to the audio manager.
    /// </summary>
    public class AudioSettings
    {
        public const float DefaultMasterVolume = 1f;
        public const float DefaultMusicVolume = 1f;
        public const float DefaultSFXVolume = 1f;
        public const bool DefaultMuteAudioOnFocusLost = true;
        public const bool DefaultSpectatorMusic = true;
        public const AudioFormats DefaultAudioFormat = AudioFormats.Default;
        public const AudioSurroundModes DefaultAudioSurroundMode = AudioSurroundModes.Stereo;
        public const float DefaultPan = 0.5f;

        /// <summary>
        /// Voice chat volumes default to 50, unlike the 1 used for master, music and SFX volume, so
        /// the two groups are on different scales.
        /// </summary>
        public const float DefaultVoiceChatVolume = 50;
        public const float DefaultVoiceChatInputVolume = 50;
        public const VoiceChatTalkMode DefaultVoiceChatTalkMode = VoiceChatTalkMode.PushToTalk;

        public float MasterVolume;
        public float MusicVolume;
        public float SFXVolume;

        public float VoiceChatVolume;
        public float VoiceChatInputVolume;
        public string VoiceChatInputDevice;
        public VoiceChatTalkMode VoiceChatTalkMode;

        public bool MuteAudioOnFocusLost;
        public bool SpectatorMusic;

        public AudioFormats AudioFormat;
        public AudioSurroundModes AudioSurroundMode;
        public float AudioPan;

        private const string PrefsIdMasterVol = "MasterVolume";
        private const string PrefsIdMusicVol = "MusicVolume";
        private const string PrefsIdSFXVol = "SFXVolume";
        private const string PrefsIdMuteAudioOnFocusLost = "MuteAudioOnFocusLost";
        private const string PrefsIdSpectatorMusic = "SpectatorMusic";
        private const string PrefsIdAudioFormat = "AudioFormat";
        private const string PrefsIdAudioSurroundMode = "AudioSurroundMode";
        private const string PrefsIdAudioPan = "AudioPan";

        private const string PrefsIdVoiceChatVolume = "VoiceChatVolume";
        private const string PrefsIdVoiceChatInputVolume = "VoiceChatInputVolume";
        private const string PrefsIdVoiceChatTalkMode = "VoiceChatTalkMode";
        private const string PrefsIdVoiceChatInputDevice = "VoiceChatInputDevice";

        /// <summary>
        /// Handle for the ApplyInitialAudioSettings registration made in the constructor; the
        /// finalizer uses it to deregister.
        /// </summary>
        private Events.EventSystem.Handle? _applyInitialAudioSettings;

        public AudioSettings()
        {
            // Registers as soon as the object is built, so the event reaches every AudioSettings
            // instance that has been created.
            _applyInitialAudioSettings = Broadcaster.Instance.Register<ApplyInitialAudioSettings>(ApplyInitialAudioSettings);
        }

        ~AudioSettings()
        {
            if (_applyInitialAudioSettings.HasValue)
            {
                Broadcaster.Instance.Deregister(_applyInitialAudioSettings.Value);
            }
        }

        public void LoadSettings()
        {
            // Each value is read with its matching Default constant as the fallback argument.
            MasterVolume = PlayerPrefsSerializer.Load(Keys.Prefs.MasterVolume, DefaultMasterVolume);
            MusicVolume = PlayerPrefsSerializer.Load(Keys.Prefs.MusicVolume, DefaultMusicVolume);
            SFXVolume = PlayerPrefsSerializer.Load(Keys.Prefs.SfxVolume, DefaultSFXVolume);
            MuteAudioOnFocusLost = PlayerPrefsSerializer.Load(Keys.Prefs.MuteAudioOnFocusLost, DefaultMuteAudioOnFocusLost);
            SpectatorMusic = PlayerPrefsSerializer.Load(Keys.Prefs.SpectatorMusic, DefaultSpectatorMusic);
            // Enums are stored as ints and cast back, so reordering AudioFormats or
            // AudioSurroundModes would change what existing saved numbers mean.
            AudioFormat = (AudioFormats)PlayerPrefsSerializer.Load(Keys.Prefs.AudioFormat, (int)DefaultAudioFormat);
            AudioSurroundMode = (AudioSurroundModes)PlayerPrefsSerializer.Load(Keys.Prefs.AudioSurroundMode, (int)DefaultAudioSurroundMode);
            AudioPan = PlayerPrefsSerializer.Load(Keys.Prefs.AudioPan, DefaultPan);


            VoiceChatVolume = PlayerPrefsSerializer.Load(Keys.Prefs.VoiceChatVolume, DefaultVoiceChatVolume);
            VoiceChatInputVolume = PlayerPrefsSerializer.Load(Keys.Prefs.VoiceChatInputVolume, DefaultVoiceChatInputVolume);
            VoiceChatTalkMode = (VoiceChatTalkMode)PlayerPrefsSerializer.Load(Keys.Prefs.VoiceChatTalkMode, (int)DefaultVoiceChatTalkMode);
            // The input device falls back to an empty string.
            VoiceChatInputDevice = PlayerPrefsSerializer.Load(Keys.Prefs.VoiceChatInputDevice, "");
        }

        public void SaveSettings()
        {
            PlayerPrefsSerializer.Set(Keys.Prefs.MasterVolume, MasterVolume);
            PlayerPrefsSerializer.Set(Keys.Prefs.MusicVolume, MusicVolume);
            PlayerPrefsSerializer.Set(Keys.Prefs.SfxVolume, SFXVolume);
            PlayerPrefsSerializer.Set(Keys.Prefs.MuteAudioOnFocusLost, MuteAudioOnFocusLost);
            PlayerPrefsSerializer.Set(Keys.Prefs.SpectatorMusic, SpectatorMusic);
            PlayerPrefsSerializer.Set(Keys.Prefs.AudioFormat, (int)AudioFormat);
            PlayerPrefsSerializer.Set(Keys.Prefs.AudioSurroundMode, (int)AudioSurroundMode);
            PlayerPrefsSerializer.Set(Keys.Prefs.AudioPan, AudioPan);

            PlayerPrefsSerializer.Set(Keys.Prefs.VoiceChatVolume, VoiceChatVolume);
            PlayerPrefsSerializer.Set(Keys.Prefs.VoiceChatInputVolume, VoiceChatInputVolume);
            PlayerPrefsSerializer.Set(Keys.Prefs.VoiceChatTalkMode, (int)VoiceChatTalkMode);
            PlayerPrefsSerializer.Set(Keys.Prefs.VoiceChatInputDevice, VoiceChatInputDevice);

            // Called once, after every value has been set.
            PlayerPrefsWrapper.Save();
        }

        public void ApplySettings()
        {
            // Does nothing when no AudioManager exists yet, so values loaded earlier only reach
            // the mixer on a later call.
            if (Singleton<AudioManager>.HasInstance)
            {
                AudioManager.SetGlobalParam(AudioManager.EventMasterData.MasterVolumeParam, MasterVolume);
                AudioManager.SetGlobalParam(AudioManager.EventMasterData.MusicVolumeParam, MusicVolume);
                AudioManager.SetGlobalParam(AudioManager.EventMasterData.SFXVolumeParam, SFXVolume);

                Singleton<AudioManager>.Instance.MuteAudioOnFocusLostSetting = MuteAudioOnFocusLost;

                Singleton<AudioManager>.Instance.SpectatorMusic = SpectatorMusic;

                // Each AudioFormats value maps to a fixed integer for the global parameter; a
                // value not listed keeps 0.
                int audioFormat = 0;

                switch (AudioFormat)
                {
                    case AudioFormats.Default:
                        audioFormat = 0;
                        break;

                    case AudioFormats.TV:
                        audioFormat = 3;
                        break;

                    case AudioFormats.Headphones:
                        audioFormat = 5;
                        break;
                }

                AudioManager.SetGlobalParam(AudioManager.EventMasterData.AudioFormatParam, audioFormat);
                // Pan only takes effect in Mono. Every other surround mode sends a centred 0.5, so
                // a saved AudioPan of 0.2 is only used while the mode is Mono.
                AudioManager.SetGlobalParam(AudioManager.EventMasterData.AudioPanParam, AudioSurroundMode != AudioSurroundModes.Mono ? 0.5f : AudioPan);
            }
        }

        private void ApplyInitialAudioSettings(ApplyInitialAudioSettings evt)
        {
            // Example: the saved mode is _5_1, which converts to _5POINT1. If the current speaker
            // mode is STEREO, the audio system is rebuilt, and ReloadAudioSystem applies the
            // settings itself; when the modes already match, only ApplySettings runs.
            if (AudioManager.SpeakerMode != ConvertSurroundIntoFMODEnum(AudioSurroundMode))
            {
                ReloadAudioSystem();
            }
            else
            {
                ApplySettings();
            }
        }

        /// <summary>
        /// Runs synchronously. It does nothing if no RuntimeManager exists.
        /// </summary>
        public void ReloadAudioSystem()
        {
            // FindObjectsOfTypeAll also returns inactive objects; only the first RuntimeManager
            // found is used.
            var runtimeManager = Resources.FindObjectsOfTypeAll<FMODUnity.RuntimeManager>();
            var audioManager = runtimeManager.Length > 0 ? runtimeManager[0] : null;
            if (audioManager == null) return;

            // The old runtime object is destroyed immediately, not at the end of the frame, so
            // Reinitialize below does not find it again.
            UnityEngine.Object.DestroyImmediate(audioManager.gameObject);

            // The speaker mode is set before reinitialising so that the new audio system starts
            // with it.
            AudioManager.SpeakerMode = ConvertSurroundIntoFMODEnum(AudioSurroundMode);

            // After the rebuild, settings are applied again and sound banks are requested to load,
            // because the rebuilt system starts with neither.
            Singleton<AudioManager>.Instance.Reinitialize();

            ApplySettings();
            Broadcaster.Instance.Broadcast(new FMODUnity.LoadSoundBanksEvent(AudioConsts.SoundBanksConsts.SoundBanksToLoadOnAudioSystemReload, true));
        }

        public FMOD.SPEAKERMODE ConvertSurroundIntoFMODEnum(AudioSurroundModes mode)
        {
            // Mono and Stereo both use the STEREO speaker mode; Mono differs only in the pan sent
            // by ApplySettings.
            switch (mode)
            {
                case AudioSettings.AudioSurroundModes.Mono:
                case AudioSettings.AudioSurroundModes.Stereo:
                    return FMOD.SPEAKERMODE.STEREO;
                case AudioSettings.AudioSurroundModes._5_1:
                    return FMOD.SPEAKERMODE._5POINT1;
                case AudioSettings.AudioSurroundModes._7_1:
                    return FMOD.SPEAKERMODE._7POINT1;

            }
            // Any value not matched above also falls back to STEREO.
            return FMOD.SPEAKERMODE.STEREO;
        }

        /// <summary>
        /// Stored in prefs by their integer position: Default 0, TV 1, Headphones 2.
        /// </summary>
        public enum AudioFormats
        {
            Default,
            TV
            , Headphones
        }

        /// <summary>
        /// Stored in prefs by their integer position: Mono 0, Stereo 1, _5_1 2, _7_1 3.
        /// </summary>
        public enum AudioSurroundModes
        {
            Mono,
            Stereo,
            _5_1,
            _7_1
        }
    }

    /// <summary>
    /// Broadcast event that carries why the crossplay matchmaking setting changed; the reason is
    /// set in the constructor and is read-only afterwards.
    /// </summary>
    public struct CrossplayMatchmakingSettingChangedEvent : IEvent
    {
        public enum Reasons
        {
            ChangedInSettingsMenu, // from settings menu
            EnabledWhenJoiningParty,
            PermissionDisabled,
        }

        public Reasons Reason { get; private set; }

        public CrossplayMatchmakingSettingChangedEvent(Reasons reason)
        {
            Reason = reason;
        }
    }
}

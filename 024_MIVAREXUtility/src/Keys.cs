using System;
using System.Linq;
using System.Reflection;
using DeviceIO.KeyStorage;
using UnityEngine;

namespace MIVAREX.Utility
{
    /// <summary>
    /// Maps each Prefs member to the string key its value is stored under. Renaming a member keeps
    /// saved data; changing a [KeyName] string points the member at a different stored entry.
    /// </summary>
    public static class Keys
    {
        /// <summary>
        /// Filled on the first read of KeyNames and kept for the rest of the run.
        /// </summary>
        private static string[] _keyNames;

        /// <summary>
        /// Get indexes KeyNames with (int)pref, so members must keep the default values 0 to N-1 in
        /// declaration order. An explicit value outside that range makes Get throw
        /// IndexOutOfRangeException.
        /// </summary>
        public enum Prefs
        {
            // Audio
            [KeyName("MasterVolume")] Audio_MasterVolume,
            [KeyName("MusicVolume")] Audio_MusicVolume,
            [KeyName("SFXVolume")] Audio_SFXVolume,
            [KeyName("MuteAudioOnFocusLost")] Audio_MuteOnFocusLost,
            [KeyName("SpectatorMusic")] Audio_SpectatorMusic,
            [KeyName("AudioFormat")] Audio_Format,
            [KeyName("AudioSurroundMode")] Audio_SurroundMode,
            [KeyName("AudioPan")] Audio_Pan,

            // Voice chat
            [KeyName("VoiceChatVolume")] VoiceChat_Volume,
            [KeyName("VoiceChatInputVolume")] VoiceChat_InputVolume,
            [KeyName("VoiceChatTalkMode")] VoiceChat_TalkMode,
            [KeyName("VoiceChatInputDevice")] VoiceChat_InputDevice,

            // Graphics
            [KeyName("GraphicPreset")] Graphics_Preset,
            [KeyName("ResolutionW")] Graphics_ResolutionW,
            [KeyName("ResolutionH")] Graphics_ResolutionH,
            [KeyName("ResolutionHz")] Graphics_ResolutionHz,
            [KeyName("Windowed")] Graphics_Windowed,
            [KeyName("Vsync")] Graphics_Vsync,
            [KeyName("TargetFrameRate")] Graphics_TargetFrameRate,
            [KeyName("TextureQuality")] Graphics_TextureQuality,
            [KeyName("ShadowsQuality")] Graphics_ShadowsQuality,
            [KeyName("ShadowsEnabled")] Graphics_ShadowsEnabled,
            [KeyName("MotionBlur")] Graphics_MotionBlur,
            [KeyName("Bloom")] Graphics_Bloom,
            [KeyName("DepthOfField")] Graphics_DepthOfField,
            [KeyName("AmbientOcclusion")] Graphics_AmbientOcclusion,
            [KeyName("Antialiasing")] Graphics_Antialiasing,
            [KeyName("AnisotropicFiltering")] Graphics_AnisotropicFiltering,
            [KeyName("ScreenSpaceReflections")] Graphics_ScreenSpaceReflections,
            [KeyName("Menu3DBackground")] Graphics_3DMenuBackground,
            [KeyName("StaticMenuBackground")] Graphics_StaticMenuBackground,

            // Gameplay
            [KeyName("CrossplayMatchmaking")] Gameplay_CrossplayMatchmaking,
            [KeyName("FallFeed")] Gameplay_FallFeed,
            [KeyName("FallFeedFontSize")] Gameplay_FallFeedFontSize,
            [KeyName("SquadLeaderboard")] Gameplay_SquadLeaderboard,
            [KeyName("AutoHang")] Gameplay_AutoHang,
            [KeyName("CrownPrompt")] Gameplay_ShowCrownPrompt,
            [KeyName("SpectatorCount")] Gameplay_ShowSpectatorCount,

            // Server region
            [KeyName("ServerRegion")] Region_ServerRegionCms,

            // Notifications
            [KeyName("OnlineToastNotificationEnabled")] Notifications_FriendOnlineToast,

            //  License
            [KeyName("LicensedMusic")] StreamerMode_LicensedMusic,

            // Mobile
            [KeyName("DefaultOverrides")] Mobile_PrefsIdDefaultOverrides,
            [KeyName("InitialAutoDetect")] Mobile_InitialAutoDetect,
            [KeyName("ResolutionScale")] Mobile_ResolutionScale,
            [KeyName("PostProcessPreset")] Mobile_PostProcessPreset,
            [KeyName("FPSPreset")] Mobile_FPSPreset,
            [KeyName("TouchCameraSensitivityX")] Mobile_TouchCameraSensitivityX,
            [KeyName("TouchCameraSensitivityY")] Mobile_TouchCameraSensitivityY,
            [KeyName("EnableCameraAssist")] Mobile_EnableCameraAssist,
            [KeyName("EnableDynamicJoystick")] Mobile_EnableDynamicJoystick,
            [KeyName("TouchJumpDiveControlScheme")] Mobile_TouchJumpDiveControlScheme,
            [KeyName("ShowPlayerNames")] Mobile_ShowPlayerNames,
            [KeyName("EnableGrabAssist")] Mobile_EnableGrabAssist,
            [KeyName("HapticsEnabled")] Gameplay_HapticsEnabled,
            [KeyName("PushNotificationsEnabled")] Gameplay_PushNotificationsEnabled,

            // Input
            [KeyName("SensitivityMouse")] Input_SensitivityMouse,
            [KeyName("SensitivityJoystick")] Input_SensitivityJoystick,
            [KeyName("SensitivityMouseX")] Input_SensitivityMouseX,
            [KeyName("SensitivityMouseY")] Input_SensitivityMouseY,
            [KeyName("SensitivityJoystickX")] Input_SensitivityJoystickX,
            [KeyName("SensitivityJoystickY")] Input_SensitivityJoystickY,
            [KeyName("Rumble")] Input_Rumble,

            // DebugServerSettings
            [KeyName("LastServerAddress")] DebugServerSettings_LastServerAddress,

            [KeyName("LastServerPort")] DebugServerSettings_LastServerPort,

            // LIVE_EVENT
            [KeyName("ActiveLiveEvent")] LiveEvents_ActiveEvent,
            [KeyName("StartedLiveEvent")] LiveEvents_StartedEvent,
            [KeyName("CompletedLiveEventChallenges")] LiveEvents_CompletedChallenges,
            [KeyName("CompletedLiveEventMilestones")] LiveEvents_CompletedMilestones,

            [KeyName("LastMatchmakingEnvironment")] Core_LastMatchmakingEnvironment, // MIVAREXEnv

            [KeyName("NewsfeedArticlesRead")]     Newsfeed_ArticlesRead,

            /// <summary>
            /// Key strings are used exactly as written, including their case.
            /// </summary>
            [KeyName("startedChallenges")] Challenges_Started,

            [KeyName("completedChallenges")] Challenges_Completed,

            [KeyName("private_lobbies_favourite_shows")] PrivateLobbies_FavouriteShows,

            //Plugins
            [KeyName("BacktraceManagerLastLimiterValue")] Backtrace_LastLimiterValue,
            [KeyName("BacktraceEnabledValue")] BacktraceEnabledValue,
            [KeyName("SentryEnabledValue")] SentryEnabledValue,
            [KeyName("SentryLimiterValue")] SentryLimiterValue,
            [KeyName("SentrySamplingValue")] SentrySamplingValue,
            [KeyName("ForceSentryValue")] Debug_ForceSentryValue,
            [KeyName("ForceBackedValue")] Debug_ForceBacktraceValue,

            // show selections
            [KeyName("ShowSelectorSeenPips")] ShowSelector_SeenPips,

            // fmodgraphy
            [KeyName("GraphyFMODBus")] Graphy_FMODBusIndex,
        }

        /// <summary>
        /// Returns the cached array itself, not a copy, so writing into it changes what Get
        /// returns.
        /// </summary>
        public static string[] KeyNames
        {
            get
            {
                if (_keyNames == null)
                {
                    _keyNames = GetKeyNames();
                }

                return _keyNames;
            }
        }

        /// <summary>
        /// Starts from the member names, so a member without [KeyName] is stored under its own enum
        /// name.
        /// </summary>
        private static string[] GetKeyNames()
        {
            var enumType = typeof(Prefs);
            var keyNames = Enum.GetNames(enumType);
            var enumValues = Enum.GetValues(enumType);
            // GetNames and GetValues are both sorted by underlying value, so slot i of keyNames
            // belongs to enumValues[i].
            for (int i = 0; i < enumValues.Length; i++)
            {
                var e = enumValues.GetValue(i);
                var memberInfo = enumType.GetMember(enumType.GetEnumName(e));
                var keyNameAttr =
                    memberInfo[0].GetCustomAttributes(typeof(KeyNameAttribute), false).FirstOrDefault() as KeyNameAttribute;
                if (keyNameAttr != null)
                {
                    keyNames[i] = keyNameAttr.KeyName;
                }
            }

            // Duplicates are only logged, not rejected. Two members given the same key, for
            // example both "Bloom", would read and write one shared stored value.
            var duplicateKeys =
                from keyName in keyNames
                group keyName by keyName
                into grp
                where grp.Count() > 1
                select grp.Key;
            var duplicateKeysList = duplicateKeys.ToArray();
            if (duplicateKeysList.Length > 0)
            {
                Debug.LogError($"The following [KeyName] values are duplicated in the Prefs enum: {string.Join(",", duplicateKeysList)}");
            }

            return keyNames;
        }

        public static string Get(Prefs pref)
        {
            // Throws IndexOutOfRangeException for a value outside 0 to N-1, such as a cast from an
            // arbitrary int.
            return KeyNames[(int) pref];
        }
    }
}

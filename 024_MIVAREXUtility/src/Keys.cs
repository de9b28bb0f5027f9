/*
 * Maps each member of the Prefs enum to the string key under which that setting is stored.
 * GetKeyNames reads every member's [KeyName] attribute by reflection into an array indexed by the
 * member's numeric value. KeyNames builds that array on first access and keeps it for later calls.
 * Get turns a Prefs value into its key by indexing that array, so it relies on the enum's values
 * running 0, 1, 2 and so on in declaration order. Duplicate key strings are reported through
 * Debug.LogError but are still returned.
 */
using System;
using System.Linq;
using System.Reflection;
using DeviceIO.KeyStorage;
using UnityEngine;

namespace MIVAREX.Utility
{
    public static class Keys
    {
        /// <summary>
        /// Cached result of GetKeyNames; null until KeyNames is first read, then kept for every
        /// later read.
        /// </summary>
        private static string[] _keyNames;

        /// <summary>
        /// Members carry no explicit values, so each one's number is its position counted from
        /// zero, and Get uses that number as an array index. An explicit value that leaves a gap or
        /// repeats would make Get return another member's key. The stored key is the [KeyName]
        /// string, not the member name, so renaming a member keeps its key while editing the string
        /// changes it.
        /// </summary>
        public enum Prefs
        {
            // Audio
            [KeyName("MasterVolume")] MasterVolume,
            [KeyName("MusicVolume")] MusicVolume,
            /// <summary>
            /// SfxVolume is the third member, value 2, so Get(Prefs.SfxVolume) returns KeyNames[2],
            /// which is "SFXVolume"; the key is spelled differently from the member name.
            /// </summary>
            [KeyName("SFXVolume")] SfxVolume,
            [KeyName("MuteAudioOnFocusLost")] MuteAudioOnFocusLost,
            [KeyName("SpectatorMusic")] SpectatorMusic,
            [KeyName("AudioFormat")] AudioFormat,
            [KeyName("AudioSurroundMode")] AudioSurroundMode,
            [KeyName("AudioPan")] AudioPan,

            // Voice chat
            [KeyName("VoiceChatVolume")] VoiceChatVolume,
            [KeyName("VoiceChatInputVolume")] VoiceChatInputVolume,
            [KeyName("VoiceChatTalkMode")] VoiceChatTalkMode,
            [KeyName("VoiceChatInputDevice")] VoiceChatInputDevice,

            // Graphics
            [KeyName("GraphicPreset")] GraphicPreset,
            [KeyName("ResolutionW")] ResolutionW,
            [KeyName("ResolutionH")] ResolutionH,
            [KeyName("ResolutionHz")] ResolutionHz,
            [KeyName("Windowed")] Windowed,
            [KeyName("Vsync")] VSync,
            [KeyName("TargetFrameRate")] TargetFrameRate,
            [KeyName("TextureQuality")] TextureQuality,
            [KeyName("ShadowsQuality")] ShadowsQuality,
            [KeyName("ShadowsEnabled")] ShadowsEnabled,
            [KeyName("MotionBlur")] MotionBlur,
            [KeyName("Bloom")] Bloom,
            [KeyName("DepthOfField")] DepthOfField,
            [KeyName("AmbientOcclusion")] AmbientOcclusion,
            [KeyName("Antialiasing")] Antialiasing,
            [KeyName("AnisotropicFiltering")] AnisotropicFiltering,
            [KeyName("ScreenSpaceReflections")] ScreenSpaceReflections,
            /// <summary>
            /// The key string differs from the member name here, so the stored value is found under
            /// "Menu3DBackground".
            /// </summary>
            [KeyName("Menu3DBackground")] Enable3DMenuBackground,
            [KeyName("StaticMenuBackground")] StaticMenuBackground,

            // Gameplay
            [KeyName("CrossplayMatchmaking")] CrossplayMatchmaking,
            [KeyName("FallFeed")] FallFeed,
            [KeyName("FallFeedFontSize")] FallFeedFontSize,
            [KeyName("SquadLeaderboard")] ShowSquadLeaderboard,
            [KeyName("AutoHang")] AutoHang,
            [KeyName("CrownPrompt")] CrownPrompt,
            [KeyName("SpectatorCount")] SpectatorCount,

            // Server region
            [KeyName("ServerRegion")] ServerRegionId,

            // Notifications
            [KeyName("OnlineToastNotificationEnabled")] OnlineNotificationEnabled,

            //  License
            [KeyName("LicensedMusic")] LicensedMusic,

            // Mobile
            [KeyName("DefaultOverrides")] Mobile_PrefsIdDefaultOverrides,
            [KeyName("InitialAutoDetect")] Mobile_InitialAutoDetect,
            [KeyName("ResolutionScale")] Mobile_ResolutionScale,
            [KeyName("PostProcessPreset")] Mobile_PostProcessPreset,
            [KeyName("FPSPreset")] Mobile_FPSPreset,
            [KeyName("TouchCameraSensitivityX")] TouchCameraSensitivityX,
            [KeyName("TouchCameraSensitivityY")] TouchCameraSensitivityY,
            [KeyName("EnableCameraAssist")] EnableCameraAssist,
            [KeyName("EnableDynamicJoystick")] EnableDynamicJoystick,
            [KeyName("TouchJumpDiveControlScheme")] TouchJumpDiveControlScheme,
            [KeyName("ShowPlayerNames")] ShowPlayerNames,
            [KeyName("EnableGrabAssist")] EnableGrabAssist,
            [KeyName("HapticsEnabled")] Gameplay_HapticsEnabled,
            [KeyName("PushNotificationsEnabled")] Gameplay_PushNotificationsEnabled,

            // Input
            [KeyName("SensitivityMouse")] CameraSensitivity,
            [KeyName("SensitivityJoystick")] JoystickSensitivity,
            [KeyName("SensitivityMouseX")] CameraSensitivityMouseX,
            [KeyName("SensitivityMouseY")] CameraSensitivityMouseY,
            [KeyName("SensitivityJoystickX")] CameraSensitivityJoystickX,
            [KeyName("SensitivityJoystickY")] CameraSensitivityJoystickY,
            [KeyName("Rumble")] Rumble,

            // DebugServerSettings
            [KeyName("LastServerAddress")] DebugServerSettings_LastServerAddress,

            [KeyName("LastServerPort")] DebugServerSettings_LastServerPort,

            // LIVE_EVENT
            [KeyName("ActiveLiveEvent")] CurrentActiveLiveEvent,
            [KeyName("StartedLiveEvent")] CurrentLiveEventNotification,
            [KeyName("CompletedLiveEventChallenges")] CompletedChallenges,
            [KeyName("CompletedLiveEventMilestones")] ClaimedMilestones,

            [KeyName("LastMatchmakingEnvironment")] Core_LastMatchmakingEnvironment, // MIVAREXEnv

            [KeyName("NewsfeedArticlesRead")]     NEWSFEED,

            /// <summary>
            /// Key strings are compared exactly, including case, so these lower-case keys count as
            /// distinct from any capitalised key with the same letters.
            /// </summary>
            [KeyName("startedChallenges")] AnalyticsStartedChallenges,

            [KeyName("completedChallenges")] AnalyticsCompletedChallenges,

            [KeyName("private_lobbies_favourite_shows")] FraggleShowList,

            //Plugins
            [KeyName("BacktraceManagerLastLimiterValue")] BacktraceUuid,
            [KeyName("BacktraceEnabledValue")] BacktraceEnabled,
            [KeyName("SentryEnabledValue")] SENTRY_REPORT_TOOL_ENABLED_VALUE,
            [KeyName("SentryLimiterValue")] SENTRY_REPORT_LIMITER_VALUE,
            [KeyName("SentrySamplingValue")] SentrySamplingRate,
            [KeyName("ForceSentryValue")] ForceEnableSentry,
            [KeyName("ForceBackedValue")] ForceEnableBacktrace,

            // show selections
            [KeyName("ShowSelectorSeenPips")] ShowSelectorSeenShows,

            // fmodgraphy
            [KeyName("GraphyFMODBus")] Graphy_FMODBusIndex,
        }

        public static string[] KeyNames
        {
            get
            {
                // Built lazily, so the reflection in GetKeyNames runs only on the first read of
                // KeyNames or the first call to Get.
                if (_keyNames == null)
                {
                    _keyNames = GetKeyNames();
                }

                return _keyNames;
            }
        }

        private static string[] GetKeyNames()
        {
            var enumType = typeof(Prefs);
            // Enum.GetNames and Enum.GetValues both list members ordered by value, so index i
            // names the same member in both arrays. Starting from the names means a member without
            // [KeyName] keeps its own name as its key.
            var keyNames = Enum.GetNames(enumType);
            var enumValues = Enum.GetValues(enumType);
            for (int i = 0; i < enumValues.Length; i++)
            {
                var e = enumValues.GetValue(i);
                // GetMember by name yields the field for this enum member; attributes are read
                // without inheritance, and only the first KeyNameAttribute found is used.
                var memberInfo = enumType.GetMember(enumType.GetEnumName(e));
                var keyNameAttr =
                    memberInfo[0].GetCustomAttributes(typeof(KeyNameAttribute), false).FirstOrDefault() as KeyNameAttribute;
                if (keyNameAttr != null)
                {
                    keyNames[i] = keyNameAttr.KeyName;
                }
            }

            // Groups identical key strings and keeps those that appear more than once; the
            // grouping is case-sensitive.
            var duplicateKeys =
                from keyName in keyNames
                group keyName by keyName
                into grp
                where grp.Count() > 1
                select grp.Key;
            var duplicateKeysList = duplicateKeys.ToArray();
            if (duplicateKeysList.Length > 0)
            {
                // Duplicates are only logged, not removed, so two members sharing a [KeyName] read
                // and write the same stored value.
                Debug.LogError($"The following [KeyName] values are duplicated in the Prefs enum: {string.Join(",", duplicateKeysList)}");
            }

            return keyNames;
        }

        public static string Get(Prefs pref)
        {
            // There is no range check, so a Prefs value outside the declared members, such as one
            // cast from an out-of-range int, throws IndexOutOfRangeException from the array
            // access.
            return KeyNames[(int) pref];
        }
    }
}

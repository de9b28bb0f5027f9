/*
 * Works out and caches device capability flags (slow device, poor battery, low memory) in static
 * state, and saves the slow-device and forced-low-fidelity choices in player prefs so later runs
 * reuse them. Init reads or computes the flags, then finishes through PostInit: at once if the CMS
 * loader is ready, otherwise when a CMSDataParsedEvent arrives. PostInit also loads the CMS model
 * and graphics-device score tables. The IsSlowDevice and IsPoorBatteryDevice getters call Init
 * lazily, while CheckDeviceQualityScore reads the tables directly and so needs PostInit to have
 * run first.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Events;
using FG.Common.CMS;
using UnityEngine;

namespace BrisaRa
{
    public class DeviceQualityInfo
    {
        /// <summary>
        /// Init overwrites this in both of its branches, so the getter never returns this starting
        /// value.
        /// </summary>
        private static bool _isSlowDevice = true;
        private static bool _forceLowFidelityDevice;
        private const string _forceLowFidelityDeviceKey = "DeviceQualityManager.ForceLowFidelityDevice";
        private static bool _isPoorBatteryDevice;
        private static bool _isInitialized;
        private static bool _isFirstCheckForCrippledDevice = true;
        // IsSlowDevice key
        private const string _slowDeviceKey = "DeviceQualityManager.SlowDevice";
        /// <summary>
        /// Compared with SystemInfo.systemMemorySize in megabytes: a 3072 MB device counts as low
        /// memory, a 4096 MB one does not.
        /// </summary>
        private const int _lowMemory = 3072;

        private static DeviceQualityCollection[] _supportedDeviceModels;
        private static DeviceQualityCollection[] _supportedGraphicDevices;

        private static bool _isFirstCheckForLowMemoryDevice = true;

        /// <summary>
        /// The patterns are unanchored and start with .*, so they match the id anywhere in the
        /// model string, for example "SM-G920F". Matching is case-sensitive.
        /// </summary>
        static readonly List<string> WhiteListedDeviceModels = new List<string>()
        {
            ".*SM-G920.*", // samsung s6
            ".*SM-G925.*", // samsung s6 edge
        };

        public enum FidelityConfig
        {
            Auto = 0,
            High,
            Low,
            ExtraHigh
        }

        public static void Init(Action onInit = null)
        {
            // A saved value wins over computing, so the check runs only on a first launch, or
            // after the key is cleared. The setter then saves its result.
            if (PlayerPrefsWrapper.HasKey(_slowDeviceKey))
            {
                _isSlowDevice = PlayerPrefsWrapper.GetInt(_slowDeviceKey, 0) == 1;
            }
            else
            {
                IsSlowDevice = ComputeIsSlowDevice(); //Compute IsSlowDevice
            }

            if (PlayerPrefsWrapper.HasKey(_forceLowFidelityDeviceKey))
            {
                _forceLowFidelityDevice = PlayerPrefsWrapper.GetInt(_forceLowFidelityDeviceKey, 0) == 1;
            }

            _isPoorBatteryDevice = ComputeIsPoorBatteryDevice(); //Compute IsPoorBatteryDevice

            // if the CMS is ready, just go straight and init settings manager
            if (CMSLoader.Instance.State == CMSLoaderState.Ready)
            {
                PostInit(CMSLoader.Instance.CMSData, onInit);
            }
            else
            {
                // wait for cms to load and then init the settings manager
                Broadcaster.Instance.Register<CMSDataParsedEvent>((CMSDataParsedEvent eventData) => PostInit(eventData.CMSData, onInit) );
            }
        }

        static void PostInit(FallGuysCMSData cmsData, Action onInit)
        {
            // This flag is set only here. Each getter access before the CMS data arrives therefore
            // runs Init again and registers another listener.
            _isInitialized = true;
            Debug.Log($"DeviceQualityManager: Running with {nameof(IsSlowDevice)} == {IsSlowDevice}; {nameof(IsPoorBatteryDevice)} == {IsPoorBatteryDevice}");
            
            _supportedDeviceModels = cmsData.SettingsAutoDetect["singleton"].ModelNames;
            _supportedGraphicDevices = cmsData.SettingsAutoDetect["singleton"].GraphicDevices;

            onInit?.Invoke();
        }

        public static bool IsSlowDevice
        {
            get
            {
                if(_isInitialized == false)
                {
                    Init();
                }

                return _isSlowDevice;
            }
            // Every write is logged and saved as 1 or 0, so the value carries over to later
            // sessions through Init.
            private set
            {
                Debug.Log($"DeviceQualityManager: {nameof(IsSlowDevice)} set to {value}");
                _isSlowDevice = value;
                PlayerPrefsWrapper.SetInt(_slowDeviceKey, value ? 1 : 0);
            }
        }
        
        public static bool IsPoorBatteryDevice
        {
            get
            {
                if(_isInitialized == false)
                {
                    Init();
                }

                return _isPoorBatteryDevice;
            } 
        }

        /// <summary>
        /// Builds a new Regex for each pattern on each call and returns at the first match. It
        /// returns false when no pattern matches.
        /// </summary>
        public static bool IsWhiteListedDevice(string deviceModel)
        {
            for (int i = 0; i < DeviceQualityInfo.WhiteListedDeviceModels.Count; i++)
            {
                Regex regex = new Regex(DeviceQualityInfo.WhiteListedDeviceModels[i]);

                if (regex.IsMatch(deviceModel))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks the device model table first and returns the score of the first entry found as a
        /// case-insensitive substring. The graphics table is consulted only when no model matches,
        /// and the result is 0 when neither does. For example, model "SM-G920F" against an entry
        /// "sm-g920" with score 5 returns 5. Before PostInit both arrays are null and the foreach
        /// throws.
        /// </summary>
        public static int CheckDeviceQualityScore()
        {
            int score = 0;
            foreach (DeviceQualityCollection material in _supportedDeviceModels)
            {
                if (SystemInfo.deviceModel.ToUpper().Contains(material.String.ToUpper()))
                {
                    score += material.QualityScore;
                    return score;
                }
            }
            foreach (DeviceQualityCollection material in _supportedGraphicDevices)
            {
                if (SystemInfo.graphicsDeviceName.ToUpper().Contains(material.String.ToUpper()))
                {
                    score += material.QualityScore;
                    return score;
                }
            }
            return score;
        }

        static bool ComputeIsSlowDevice()
        {
            // white listed device always will have high fidelity
            string deviceModel = UnityEngine.SystemInfo.deviceModel;
            if (IsWhiteListedDevice(deviceModel))
            {
                Debug.Log($"DeviceQualityManager: Device Model {deviceModel} is whitelisted.");
                return false;
            }

            return false;
        }

        /// <summary>
        /// Sets both the slow-device flag and the forced flag and saves each one, so
        /// IsLowMemoryDevice reports true now and, once Init has reloaded the flag, on later runs.
        /// </summary>
        public static void SimulateLowFidelityDevice(bool isLowFidelity)
        {
            DeviceQualityInfo.IsSlowDevice = isLowFidelity;
            _forceLowFidelityDevice = isLowFidelity;
            PlayerPrefsWrapper.SetInt(_forceLowFidelityDeviceKey, isLowFidelity ? 1 : 0);
        }

        static bool ComputeIsPoorBatteryDevice()
        {
            return false;
        }

        public static bool IsCrippledDevice
        {
            get
            {
                bool crippled = false;
                if (_isFirstCheckForCrippledDevice)
                {
                    _isFirstCheckForCrippledDevice = false;
                }
                return crippled;
            }
        }

        public static bool IsIPad
        {
            get
            {
                bool isIpad = false;
                return isIpad;
            }
        }

        public static bool IsLowMemoryDevice
        {
            get
            {
                // The memory size is logged only on the first read. Later reads skip the log.
                if (_isFirstCheckForLowMemoryDevice)
                {
                    _isFirstCheckForLowMemoryDevice = false;
                    Debug.Log("SystemMemorySize: " + SystemInfo.systemMemorySize + " megabytes");
                }
                // A forced low-fidelity setting reports low memory whatever the real memory size
                // is.
                if (_forceLowFidelityDevice)
                {
                    return true;
                }
                return SystemInfo.systemMemorySize <= _lowMemory;
            }
        }

        /// <summary>
        /// Becomes true only once PostInit has run, not merely when Init has been called.
        /// </summary>
        public static bool IsInitialized { get => _isInitialized; }
    }
}

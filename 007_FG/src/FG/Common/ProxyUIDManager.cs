/*
 * Supplies a per-install identifier that stays the same across runs until it is three days old.
 * The first read of GetProxyUID loads a JSON record of the identifier and a UTC timestamp from
 * PlayerPrefsWrapper. If the record is missing or too old, it creates and saves a fresh GUID, then
 * caches the value in static fields for the rest of the process.
 */
using MIVAREX.Utility;
using Newtonsoft.Json;
using System;
using UniRx;
using UnityEngine;

namespace FG.Common
{
    /// <summary>
    /// This class persists the Guid in PlayerPrefs for 3 days, so previous actions from the instance of the game could be linked together.
    /// There are many cases when the Guid gets out of the sync, so the backend cannot (and should not) be relied on this Guid to link any events.
    /// </summary>
    public static class ProxyUIDManager
    {
        private const string kPlayerPrefsKeyPrefix = "ProxyUIDSaveInfo";
        private const int kNumberOfDaysToUseTheSameProxyUID = 3;
        private class ProxyUIDSaveInfo
        {
            public string Guid;
            public DateTime DateTime;

            /// <summary>
            /// Json.NET can build this class through this constructor, matching its parameter names
            /// to the saved Guid and DateTime.
            /// </summary>
            public ProxyUIDSaveInfo(string guid, DateTime dateTime)
            {
                Guid = guid;
                DateTime = dateTime;
            }
        }
        
        private static bool _initialized = false;
        private static string _guid = string.Empty;
        
        public static string GetProxyUID
        {
            get
            {
                // Off the main thread this only logs an error and still goes on to read
                // PlayerPrefs.
                if (!MainThreadDispatcher.IsInMainThread)
                {
                    GDbg.DebugLogError("[ProxyUIDManager] GetProxyUID should only be called from the main thread, to avoid issues with calling PlayerPrefs from another thread");
                }

                if (!_initialized)
                {
                    Load(out _guid, out DateTime dateTime);

                    // The timestamp is written only when a GUID is created, so the GUID rotates
                    // three days after creation even if it is read daily; a missing record gives
                    // DateTime.MinValue, which also forces a new GUID.
                    if (_guid.IsNullOrEmpty() || dateTime < DateTime.UtcNow.AddDays(-kNumberOfDaysToUseTheSameProxyUID))
                    {
                        _guid = GenerateNewGUID();
                        Save(_guid, DateTime.UtcNow);
                    }

                    _initialized = true;
                }
                
                return _guid;
            }
        }

        private static string GenerateNewGUID()
        {
            return System.Guid.NewGuid().ToString();
        }

        private static void Save(string guid, DateTime dateTime)
        {
            ProxyUIDSaveInfo proxyUIDInfo = new ProxyUIDSaveInfo(guid, dateTime);

            PlayerPrefsWrapper.SetString(kPlayerPrefsKeyPrefix, JsonConvert.SerializeObject(proxyUIDInfo));
        }

        private static void Load(out string guid, out DateTime dateTime)
        {
            string cachedJsonString = PlayerPrefsWrapper.GetString(kPlayerPrefsKeyPrefix, "");

            ProxyUIDSaveInfo cachedProxyUIDSaveInfo = null;

            if (!string.IsNullOrWhiteSpace(cachedJsonString))
            {
                cachedProxyUIDSaveInfo = JsonConvert.DeserializeObject<ProxyUIDSaveInfo>(cachedJsonString);
            }

            guid = cachedProxyUIDSaveInfo != null ? cachedProxyUIDSaveInfo.Guid : string.Empty;
            dateTime = cachedProxyUIDSaveInfo != null ? cachedProxyUIDSaveInfo.DateTime : DateTime.MinValue;
        }
    }
}

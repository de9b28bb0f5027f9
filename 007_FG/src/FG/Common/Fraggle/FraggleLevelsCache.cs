/*
 * Keeps recently used creative levels in two LRU caches that share string keys made of share code,
 * '~' and version: one holds raw level JSON, the other the parsed FraggleLevelData. Adding goes
 * through AddToCache, which builds the key from the data's LevelInfoDto and writes to both caches.
 * Lookups by share code and optional version rebuild the same key through GetLevelCacheKey. When
 * no version is given, the latest one is taken from the keys held in the JSON cache, so data
 * cached without JSON does not count toward it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FG.Common.CMS;
using MIVAREX.Utility;
using UnityEngine;
using Application = UnityEngine.Application;

namespace FG.Common.Fraggle
{
    public class FraggleLevelsCache
    {
        /// <summary>
        /// The static capacities below are set before any instance is built, so declaring them
        /// later does not leave these caches at zero. The two caches evict independently, so a key
        /// can remain in one after leaving the other.
        /// </summary>
        private LRUCache<string, string> _JSONCache = new(CacheJSONLevelCapacity);
        private LRUCache<string, FraggleLevelData> _levelDataCache = new(CacheFraggleLevelDataCapacity);
        private static readonly int CacheJSONLevelCapacity = 20;
        private static readonly int CacheFraggleLevelDataCapacity = 50;

        public bool HasLevelJSONInCache(string key)
        {
            return _JSONCache.DoesKeyExist(key);
        }

        /// <summary>
        /// With a null version the key uses the latest cached JSON version, which is 0 when no JSON
        /// for the share code is held.
        /// </summary>
        public bool HasLevelJSONInCache(string sharecode, int? version)
        {
            return HasLevelJSONInCache(GetLevelCacheKey(sharecode, version));
        }

        public bool HasLevelDataInCache(string key)
        {
            return _levelDataCache.DoesKeyExist(key);
        }

        public bool HasLevelDataInCache(string sharecode, int? version)
        {
            return HasLevelDataInCache(GetLevelCacheKey(sharecode, version));
        }

        /// <summary>
        /// Only deserializes the server response; nothing is read from or written to either cache.
        /// </summary>
        public LevelInfoDto GenerateLevelInfoDtoFromServerResponse(string responseString)
        {
            LevelInfoDto levelInfoResponse =
                CreativeModeJSONObject<LevelInfoDto>.DeserializeObject(responseString, includeCommonWrapper: true);
        
            return levelInfoResponse;
        }
        
        // Returns the Key that was used for referencing level data stored in the cache
        public string AddLevelJSONAndDataToCache(string levelJSON, FraggleLevelData leveldata)
        {
            return AddToCache(levelJSON, leveldata);
        }

        public string AddLevelDataToCache(FraggleLevelData leveldata)
        {
            // Caches the data alone, so GetLatestVersion will not see this entry, since it reads
            // only the JSON cache keys.
            return AddToCache(null, leveldata);
        }
        
        // Returns the Key that was used for referencing level data stored in the cache
        private string AddToCache(string levelJSON, FraggleLevelData leveldata)
        {
            // Stays empty when the data, its LevelInfoDto or its share code is missing, in which
            // case nothing is cached and callers get the empty key.
            string key = string.Empty;
            string sharecode = leveldata?.LevelInfoDto?.ShareCode;
            
            if (!sharecode.IsNullOrEmpty())
            {
                // Example: share code ABC and version 4 give the key ABC~4, which is used for both
                // caches.
                key = GetLevelCacheKey(sharecode, leveldata.LevelInfoDto.Version);
                
                // Add FraggleLevelData to cache
                _levelDataCache.Add(key, leveldata);
                
                // Add level JSON to cache, if the JSON exists
                if (!string.IsNullOrEmpty(levelJSON))
                {
                    _JSONCache.Add(key, levelJSON);
                }
            }
            else
            {
                GDbg.DebugLogWarning("[FraggleLevelsCache] : No FraggleLevelData to generate a key to cache level data\n");
            }
            
            return key;
        }

        public FraggleLevelData GetFraggleLevelDataFromCache(string sharecode, int? version = null)
        {
            return GetFraggleLevelDataFromCache(GetLevelCacheKey(sharecode, version));
        }

        public FraggleLevelData GetFraggleLevelDataFromCache(string key)
        {
            FraggleLevelData leveldata = null;

            // A missing key and a stored null both end in the warning below and a null result.
            if (_levelDataCache.DoesKeyExist(key))
            {
                leveldata = _levelDataCache.Get(key);
                if (!Equals(leveldata, null))
                {
                    return leveldata;
                }
            }

            GDbg.DebugLogWarning($"[FraggleLevelsCache] : Failed to find cached level data for '{key}'\n");
            return leveldata;
        }

        public string GetLevelJSONFromCache(string sharecode, int? version)
        {
            return GetLevelJSONFromCache(GetLevelCacheKey(sharecode, version));
        }
        
        public string GetLevelJSONFromCache(string key)
        {
            // A miss returns string.Empty rather than null, so callers should test for emptiness.
            if (_JSONCache.DoesKeyExist(key))
            {
                return _JSONCache.Get(key);
            }

            GDbg.DebugLogWarning($"[FraggleLevelsCache] : Failed to find JSON level data for '{key}'\n");
            return string.Empty;
        }
        
        public LevelInfoDto GetLevelInfoDtoFromCache(string key)
        {
            // Null when the level data is not cached; the miss is already logged by
            // GetFraggleLevelDataFromCache.
            return GetFraggleLevelDataFromCache(key)?.LevelInfoDto;
        }

        public LevelInfoDto GetLevelInfoDtoFromCache(string sharecode, int? version)
        {
            return GetLevelInfoDtoFromCache(GetLevelCacheKey(sharecode, version));
        }

        public DlcLevelsSchema GetCMSDataFromCache(string key)
        {
            return GetFraggleLevelDataFromCache(key)?.LevelCMSData;
        }

        // Returns the key used to store level data
        // If no version provided, will use latest version
        public string GetLevelCacheKey(string sharecode, int? version)
        {
            // Example: share code ABC with a null version and JSON keys ABC~2 and ABC~5 cached
            // gives ABC~5; with none cached it gives ABC~0.
            if (version == null)
            {
                version = GetLatestVersion(sharecode);
            }
            
            return $"{sharecode}~{version}";
        }

        public void GetLevelCacheKey(string key, out string sharecode, out int version)
        {
            // Splits a key back into its parts, so ABC~5 gives ABC and 5; GetLevelVersion shows
            // what happens to keys without a version part.
            sharecode = GetLevelSharecode(key);
            version = GetLevelVersion(key);
        }

        public string GetLevelSharecode(string key)
        {
            // A string without '~' comes back whole, which lets GetLatestVersion pass a bare share
            // code as its key.
            return key.Split('~').FirstOrDefault();
        }

        public int GetLevelVersion(string key)
        {
            // A key with no '~' yields a null element, which int.Parse rejects with
            // ArgumentNullException; a non-numeric version part throws FormatException.
            return int.Parse(key.Split('~').ElementAtOrDefault(1));
        }

        public int GetLatestVersion(string key)
        {
            // Stays 0 when no cached JSON key matches, so 0 serves as the version for levels with
            // no cached JSON.
            int result = 0;
            List<string> sameSharecodes = GetVersions(key);
            foreach (string sameSharecode in sameSharecodes)
            {
                int version = GetLevelVersion(sameSharecode);
                if (result < version)
                    result = version;
            }
            return result;
        }

        public List<string> GetVersions(string key)
        {
            string filter = GetLevelSharecode(key);
            // Reads the JSON cache's LRU key list directly and keeps every key that contains the
            // share code as a substring; the data cache is not consulted.
            return _JSONCache._listLRU.Where(x => x.Contains(filter)).Select(x => x).ToList();
        }
    }
}

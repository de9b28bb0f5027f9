/*
 * Carries one level object, kept in a private field for Unity serialization and exposed to
 * Json.NET under the key level.
 */
using TMPro;
using UnityEngine;
using Newtonsoft.Json;
using System;
using System.Net.Http;

namespace FG.Common
{
    [Serializable]
    public class LevelJsonRoot : CreativeModeJSONObject<LevelJsonRoot>
    {
        [SerializeField]
        LevelInfoDto _level;
        [JsonProperty(PropertyName = "level")]
        public LevelInfoDto Level { get => _level; set => _level = value; }
    }
}

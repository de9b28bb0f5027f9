/*
 * Builds one shared settings object holding the CrossPlatformMemberIDJsonConverter and, once
 * ConfigureDefaultSettings is called, makes Json.NET's JsonConvert use it as its default.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using Newtonsoft.Json;

namespace FG.Common.Serialization
{
    [UsedImplicitly]
    public static class JsonSetup
    {
        private static readonly JsonSerializerSettings _settings;

        static JsonSetup()
        {
            _settings = new JsonSerializerSettings
            {
                Converters = new List<JsonConverter> { new CrossPlatformMemberIDJsonConverter() }
            };
        }

        [UsedImplicitly]
        public static void ConfigureDefaultSettings()
        {
            // Assigned as a delegate, so each default-settings lookup returns the same instance;
            // changes to it affect all such calls.
            JsonConvert.DefaultSettings = GetSerializerSettings;
        }

        // Used by JsonConvert
        public static JsonSerializerSettings GetSerializerSettings()
        {
            return _settings;
        }
    }
}

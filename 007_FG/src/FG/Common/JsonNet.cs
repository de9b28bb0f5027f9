/*
 * Turns auth-token protocol objects from LorroRo.Level.Protocol.AuthTokens into serializable DTOs
 * that carry their own JSON key names. PlatformNameDto is filled from a string dictionary, and
 * PlayerBadgeDto wraps one. PlaylistDto converts each protocol level into a LevelInfoDto. Its
 * static helper parses playlist JSON through these constructors and hands back only the first
 * level.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace FG.Common
{
    /// <summary>
    /// The JSON keys here are short platform codes, and the dictionary constructor below reads the
    /// same strings, so both paths fill the same fields.
    /// </summary>
    [Serializable]
    public class PlatformNameDto
    {
        [SerializeField]
        private string _eos;
        [JsonProperty(PropertyName = "eos")]
        public string EOS
        {
            get { return _eos; }
            set { _eos = value; }
        }
        [SerializeField]
        private string _playStation;
        [JsonProperty(PropertyName = "psn")]
        public string PlayStation
        {
            get { return _playStation; }
            set { _playStation = value; }
        }
        [SerializeField]
        private string _xbox;
        [JsonProperty(PropertyName = "xbl")]
        public string Xbox
        {
            get { return _xbox; }
            set { _xbox = value; }
        }
        [SerializeField]
        private string _switch;
        [JsonProperty(PropertyName = "nintendo")]
        public string Switch
        {
            get { return _switch; }
            set { _switch = value; }
        }
        [SerializeField]
        private string _steam;
        [JsonProperty(PropertyName = "steam")]
        public string Steam
        {
            get { return _steam; }
            set { _steam = value; }
        }

        public PlatformNameDto()
        {
        }

        /// <summary>
        /// If the dictionary is null, all five names stay null. If a key is absent, its field is
        /// null too, because TryGetValue outputs the default value when it finds no match.
        /// </summary>
        public PlatformNameDto(IReadOnlyDictionary<string, string> authTokenPlatformNameDto)
        {
            if (authTokenPlatformNameDto != null)
            {
                // Each call writes straight into the backing field, so the property setters are
                // not run during construction.
                authTokenPlatformNameDto.TryGetValue("eos", out _eos);
                authTokenPlatformNameDto.TryGetValue("psn", out _playStation);
                authTokenPlatformNameDto.TryGetValue("xbl", out _xbox);
                authTokenPlatformNameDto.TryGetValue("nintendo", out _switch);
                authTokenPlatformNameDto.TryGetValue("steam", out _steam);
            }
        }
    }

    [Serializable]
    public class PlayerBadgeDto
    {
        [SerializeField]
        private PlatformNameDto _platformNames;
        /// <summary>
        /// The JSON key is name_per_platform, not the property name, so payloads must use that key.
        /// </summary>
        [JsonProperty(PropertyName = "name_per_platform")]
        public PlatformNameDto PlatformNames
        {
            get { return _platformNames; }
            set { _platformNames = value; }
        }
        [SerializeField]
        private string _nicknameId;
        [JsonProperty(PropertyName = "nickname_content_id")]
        public string NicknameId
        {
            get { return _nicknameId; }
            set { _nicknameId = value; }
        }
        [SerializeField]
        private string _nameplateId;
        [JsonProperty(PropertyName = "nameplate_content_id")]
        public string NameplateId
        {
            get { return _nameplateId; }
            set { _nameplateId = value; }
        }

        public PlayerBadgeDto() { }

        /// <summary>
        /// Nickname and nameplate are always copied. PlatformNames is created only when Names is
        /// non-null; otherwise it stays null.
        /// </summary>
        public PlayerBadgeDto(LorroRo.Level.Protocol.AuthTokens.PlayerBadgeDto authTokenPlayerBadgeDto)
        {
            _nicknameId = authTokenPlayerBadgeDto.NickName;
            _nameplateId = authTokenPlayerBadgeDto.NamePlate;
            if (authTokenPlayerBadgeDto.Names != null)
            {
                PlatformNames = new PlatformNameDto(authTokenPlayerBadgeDto.Names);
            }
        }
    }

    public class PlaylistDto
    {
        /// <summary>
        /// These two keys are PascalCase, unlike the snake_case keys on the other DTOs, so they
        /// must match that casing exactly.
        /// </summary>
        [JsonProperty(PropertyName = "Levels")]
        public List<LevelInfoDto> Levels;
        [JsonProperty(PropertyName = "PlaylistId")]
        public string PlaylistId;

        public PlaylistDto() { }
        public PlaylistDto(LorroRo.Level.Protocol.AuthTokens.PlaylistDto authTokenPlaylistDto)
        {
            // Levels is always non-null after this constructor. It is empty when the source
            // playlist has no levels.
            this.Levels = new List<LevelInfoDto>();
            PlaylistId = authTokenPlaylistDto.Identifier;
            if (authTokenPlaylistDto.Levels != null)
            {
                // The protocol levels are copied into a new list before the loop. Their order is
                // kept, so Levels[0] matches the first protocol entry.
                List<LorroRo.Level.Protocol.AuthTokens.LevelMetadataDto> levels = new List<LorroRo.Level.Protocol.AuthTokens.LevelMetadataDto>(authTokenPlaylistDto.Levels);
                foreach (LorroRo.Level.Protocol.AuthTokens.LevelMetadataDto level in levels)
                {
                    this.Levels.Add(new LevelInfoDto(level));
                }
            }
        }

        /// <summary>
        /// Returns true only when the parsed playlist has at least one level. In every other case
        /// it returns false and leaves levelInfoDto null.
        /// </summary>
        public static bool TryGetLevelFromAuthTokenPlaylistJson(string jsonPlaylist, out LevelInfoDto levelInfoDto)
        {
            bool success = false;
            levelInfoDto = null;
            // No playlist JSON, or JSON that reads as no playlist (for example the text "null"),
            // gives no level, the same as a playlist without levels.
            var authTokenPlaylist = jsonPlaylist != null ? JsonConvert.DeserializeObject<LorroRo.Level.Protocol.AuthTokens.PlaylistDto>(jsonPlaylist) : null;
            PlaylistDto playlistDto = authTokenPlaylist != null ? new PlaylistDto(authTokenPlaylist) : null;

            // For example, a playlist with three levels yields Levels[0] and true. Later entries
            // are ignored.
            if (playlistDto != null && playlistDto.Levels != null && playlistDto.Levels.Count > 0)
            {
                success = true;
                levelInfoDto = playlistDto.Levels[0];
            }
            else
            {
                // The raw JSON text is logged on failure. Malformed JSON is not caught here, so
                // the exception from DeserializeObject reaches the caller.
                Debug.LogError("There was an error trying to retrieve a level from the current playlist: " + jsonPlaylist);
            }
            return success;
        }
    }
}

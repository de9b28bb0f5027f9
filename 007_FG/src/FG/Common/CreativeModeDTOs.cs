using System;
using System.Collections.Generic;
using MIVAREX.Utility;
using Newtonsoft.Json;
using UnityEngine;

namespace FG.Common
{
    [Serializable]
    public class FraggleAuthTokenDto : CreativeModeJSONObject<FraggleAuthTokenDto>
    {

        [SerializeField]
        private string _tokenType;
        [JsonProperty(PropertyName = "token_type")]
        public string TokenType
        {
            get { return _tokenType; }
            set { _tokenType = value; }
        }

        [SerializeField]
        private string _tokenValue;
        [JsonProperty(PropertyName = "token_value")]
        public string TokenValue
        {
            get { return _tokenValue; }
            set { _tokenValue = value; }
        }

        public FraggleAuthTokenDto() { }

    }

    [Obsolete("LevelDto/LevelVersionDto is deprecated and will be removed soon. Please use LevelAggregateDto/LevelVersionMetadataDto instead")]
    [Serializable]
    public class LevelVersionDto : CreativeModeJSONObject<LevelVersionDto>
    {
        [SerializeField]
        private string _title;
        [JsonProperty(PropertyName = "title")]
        public string Title
        {
            get => _title;
            set => _title = value;
        }

        [SerializeField]
        private string _description;
        [JsonProperty(PropertyName = "description")]
        public string Description
        {
            get => _description;
            set => _description = value;
        }

        [SerializeField]
        private int _version;
        [JsonProperty(PropertyName = "version")]
        public int Version
        {
            get => _version;
            set => _version = value;
        }

        [SerializeField]
        private int _maxPlayers;
        [JsonProperty(PropertyName = "max_players")]
        public int MaxPlayers
        {
            get => _maxPlayers;
            set => _maxPlayers = value;
        }

        [SerializeField]
        private string _levelJsonUrl;
        [JsonProperty(PropertyName = "level_json_url")]
        public string LevelJsonUrl
        {
            get => _levelJsonUrl;
            set => _levelJsonUrl = value;
        }

        [SerializeField]
        private string _thumbnailImageUrl;
        [JsonProperty(PropertyName = "thumbnail_image_url")]
        public string ThumbnailImageUrl
        {
            get => _thumbnailImageUrl;
            set => _thumbnailImageUrl = value;
        }

        [SerializeField]
        private bool _draft;
        [JsonProperty(PropertyName = "draft")]
        public bool Draft
        {
            get => _draft;
            set => _draft = value;
        }

        [SerializeField]
        private bool _banned;
        [JsonProperty(PropertyName = "banned")]
        public bool Banned
        {
            get => _banned;
            set => _banned = value;
        }

        public LevelVersionDto() { }

    }

    /// <summary>
    /// It's recommended to use this Dto as a "Base class" for holding onto a single version of a gateway level, and NOT for holding onto the entire level aggregate.
    /// If you need to hold onto the full level aggregate at the same time, I recommend you create a subclass and have it contain this Dto (or a copy of this Dto)
    /// at its top level, and make sure you read the ListOfVersions as well.
    /// </summary>
    [Serializable]
    public class LevelVersionMetadataDto
    {
        /// <summary>
        /// Values are single bits so that the grouped masks below can test membership with one AND.
        /// For example, status Depublished (32) AND UnpublishedFlags (1|8|32|128 = 169) gives 32,
        /// which is non-zero, so it counts as unpublished.
        /// </summary>
        [Flags]
        public enum EStatus
        {
            //Here, we keep a list of status types which match gateway status representations.
            //Please keep in sync with change in other locations in the codebase.
            None = 0,
            Drafted = 1 << 0,
            Unmoderated = 1 << 1,
            PublishedAndUnmoderated = 1 << 2,
            DepublishedAndUnmoderated = 1 << 3,
            Published = 1 << 4,
            Depublished = 1 << 5,
            Archived = 1 << 6,
            Rejected = 1 << 7,
            Banned = 1 << 8,

            //This flag may be returned by gateway if a level hasnt been uploaded to them, it is artificial / doesnt exist on gateway
            Fresh = 1 << 9
        }
        public const EStatus PublishedFlags = EStatus.PublishedAndUnmoderated | EStatus.Published;
        public const EStatus UnmoderatedFlags = EStatus.Unmoderated | EStatus.PublishedAndUnmoderated | EStatus.DepublishedAndUnmoderated;
        public const EStatus UnpublishedFlags = EStatus.Drafted | EStatus.DepublishedAndUnmoderated | EStatus.Depublished | EStatus.Rejected;
        public const EStatus IsPublishableFlags = EStatus.Drafted | EStatus.DepublishedAndUnmoderated | EStatus.Depublished;

        //This doesn't currently match the godplan gateway flags, gateway will error on attempting to publish a rejected level, so for the moment, rejected is treated as not archivable through a state change
        public const EStatus IsArchivableFlags = EStatus.Drafted | EStatus.DepublishedAndUnmoderated | EStatus.Depublished | EStatus.Rejected | EStatus.Banned;

        [SerializeField]
        private int _version;
        [JsonProperty(PropertyName = "version")]
        public int Version
        {
            get => _version;
            set => _version = value;
        }

        [SerializeField]
        private bool _isCompleted;
        [JsonProperty(PropertyName = "is_completed")]
        public bool IsCompleted
        {
            get => _isCompleted;
            // Once ClientVersion is set to a version below 10.4.0, every write stores true
            // whatever value is given. Because properties are set in JSON order, a client_version
            // that comes after is_completed does not affect the value read.
            set => _isCompleted = !IsZeroValidationEnabled() ? value : true;
        }

        [SerializeField]
        private EStatus _status = EStatus.None;
        /// <summary>
        /// Written and read as the enum member name. Combined flags use Newtonsoft's
        /// comma-separated form, e.g. "Drafted, Banned".
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public EStatus Status
        {
            get => _status;
            set => _status = value;
        }

        [JsonIgnore]
        public bool IsVersionPublished => (_status & PublishedFlags) != EStatus.None;
        [JsonIgnore]
        public bool IsVersionUnpublished => (_status & UnpublishedFlags) != EStatus.None;
        [JsonIgnore]
        public bool IsVersionUnderModeration => (_status & UnmoderatedFlags) != EStatus.None;
        [JsonIgnore]
        public bool IsVersionPublishable => (_status & IsPublishableFlags) != EStatus.None;
        [JsonIgnore]
        public bool IsVersionArchivable => (_status & IsArchivableFlags) != EStatus.None;
        /// <summary>
        /// These two compare for equality rather than masking, so a status holding Rejected or
        /// Fresh together with any other bit reads false.
        /// </summary>
        [JsonIgnore]
        public bool IsVersionRejected => _status == EStatus.Rejected;
        [JsonIgnore]
        public bool IsFresh => _status == EStatus.Fresh;

        [SerializeField]
        private string _title;
        [JsonProperty(PropertyName = "title")]
        public string Title
        {
            get => _title;
            set => _title = value;
        }

        [SerializeField]
        private string _description;
        [JsonProperty(PropertyName = "description")]
        public string Description
        {
            get => _description;
            set => _description = value;
        }

        [SerializeField]
        private int _maxPlayerCount;
        [JsonProperty(PropertyName = "max_player_count")]
        public int MaxPlayerCount
        {
            get => _maxPlayerCount;
            set => _maxPlayerCount = value;
        }

        [SerializeField]
        private string _sceneUrl;
        [JsonProperty(PropertyName = "scene_url")]
        public string SceneUrl
        {
            get => _sceneUrl;
            set => _sceneUrl = value;
        }

        [SerializeField]
        private string _thumbUrl;
        [JsonProperty(PropertyName = "thumb_url")]
        public string ThumbUrl
        {
            get => _thumbUrl;
            set => _thumbUrl = value;
        }

        [SerializeField]
        private string _platformId;
        [JsonProperty(PropertyName = "platform_id")]
        public string PlatformId
        {
            get => _platformId;
            set => _platformId = value;
        }

        private DateTime? _lastModifiedDate;
        /// <summary>
        /// Nullable, so a missing or null date stays null rather than becoming DateTime.MinValue.
        /// </summary>
        [JsonProperty(PropertyName = "last_modified_date", DefaultValueHandling = DefaultValueHandling.Include)]
        public DateTime? LastModifiedDate
        {
            get => _lastModifiedDate;
            set => _lastModifiedDate = value;
        }

        /// <summary>
        /// Derived from Config and never serialized under its own name. It returns 0 when the key
        /// is absent, Config is null, or the value can't be converted.
        /// </summary>
        [JsonIgnore]
        public int TimeLimitSeconds
        {
            get
            {
                return GetConfigValue<int>("time_limit_seconds");
            }
        }
        [JsonIgnore]
        public int QualificationPercentage
        {
            get
            {
                return GetConfigValue<int>("qualification_percentage");
            }
        }

        [SerializeField]
        private string _gameModeId;
        [JsonProperty(PropertyName = "game_mode_id")]
        public string GameModeId
        {
            get => _gameModeId;
            set => _gameModeId = value;
        }

        [SerializeField]
        private string _levelThemeId;
        [JsonProperty(PropertyName = "level_theme_id")]
        public string LevelThemeId
        {
            get => _levelThemeId;
            set => _levelThemeId = value;
        }

        [SerializeField]
        private string _clientVersion;
        [JsonProperty(PropertyName = "client_version")]
        public string ClientVersion
        {
            get => _clientVersion;
            set => _clientVersion = value;
        }

        [SerializeField]
        private Dictionary<string, object> _config;
        [JsonProperty(PropertyName = "config")]
        public Dictionary<string, object> Config
        {
            get => _config;
            set => _config = value;
        }

        /// <summary>
        /// Convert.ChangeType handles numeric JSON values; for example, a long 90 from Newtonsoft
        /// becomes the int 90. Only InvalidCastException is caught, so a FormatException or
        /// OverflowException, such as the string "abc" or a value above int.MaxValue, escapes to
        /// the caller.
        /// </summary>
        T GetConfigValue<T>(string key)
        {
            if (Config == null)
                return default(T);

            object valueObj = default(T);
            if (Config.TryGetValue(key, out valueObj))
            {
                try
                {
                    return (T)Convert.ChangeType(valueObj, typeof(T));
                }
                catch (InvalidCastException)
                {
                    GDbg.DebugLogError($"Type {typeof(T)} is not the config value {key} type");
                }
            }
            return default(T);
        }

        /// <summary>
        /// Shallow copy: the copy shares the same Config dictionary as the source, so a change to
        /// one shows in both. _clientVersion is not copied.
        /// </summary>
        protected LevelVersionMetadataDto(LevelVersionMetadataDto other)
        {
            _version = other._version;
            _isCompleted = other._isCompleted;
            _status = other._status;
            _title = other._title;
            _description = other._description;
            _maxPlayerCount = other._maxPlayerCount;
            _sceneUrl = other._sceneUrl;
            _thumbUrl = other._thumbUrl;
            _platformId = other._platformId;
            _lastModifiedDate = other._lastModifiedDate;
            _gameModeId = other._gameModeId;
            _levelThemeId = other._levelThemeId;
            _config = other._config;
        }

        public LevelVersionMetadataDto() { }

        /// <summary>
        /// Use this *ONLY* to create levels that have not been uploaded to gateway and are only supposed to exist within the local machine.
        /// This is dangerous because it doesn't include version and other metadata that defines these levels as "local", and care should be taken not to
        /// pass them to UploadLevel/DeleteLevel functions (which are designed to take in the result of GetLevelAggregateInfo(), which will already prevent local levels from being treated as such).
        /// </summary>
        public static LevelVersionMetadataDto Debug_CreateNewLocalLevelVersion(string levelTitle, string jsonFileName, string description, int maxPlayers, string thumbnail, Dictionary<string, object> config)
        {
            //Leave out values that are only known after version created on Server
            return new LevelVersionMetadataDto()
            {
                Status = EStatus.Fresh,
                Version = -1,
                Title = levelTitle,
                Description = description,
                MaxPlayerCount = maxPlayers,
                SceneUrl = jsonFileName,
                ThumbUrl = thumbnail,
                Config = config
            };
        }

        private bool IsZeroValidationEnabled()
        {
            // With no client version recorded, IsCompleted is kept as given.
            if(string.IsNullOrEmpty(_clientVersion))
            {
                return false;
            }

            // new Version throws on text that isn't dotted numbers, so a malformed client_version
            // makes writes to IsCompleted throw.
            Version clientVersion = new Version(_clientVersion);
            // Comparison is by component, so "10.3.9" and "9.9" are below this and "10.4" counts
            // as equal.
            Version minClientVersion = new Version(10, 4, 0);
            if (clientVersion < minClientVersion)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// It's recommended to use this Dto as a "Base class" for holding onto the data that defines the entire level aggregate on Gateway (everything that is not the actual level.json itself)
    /// If you need to hold more data with it, create a subclass that contains this data at the top level.
    /// </summary>
    [Serializable]
    public class LevelSnapshotDto : CreativeModeJSONObject<LevelSnapshotDto>
    {
        private string _shareCode;
        [JsonProperty(PropertyName = "share_code")]
        public string ShareCode
        {
            get => _shareCode;
            set => _shareCode = value;
        }

        private PlayerBadgeDto _author;
        [JsonProperty(PropertyName = "author")]
        public PlayerBadgeDto Author
        {
            get => _author;
            set => _author = value;
        }

        private LevelVersionMetadataDto _versionMetadata;
        [JsonProperty(PropertyName = "version_metadata")]
        public LevelVersionMetadataDto VersionMetadata
        {
            get => _versionMetadata;
            set => _versionMetadata = value;
        }

        private int _playCount;
        [JsonProperty(PropertyName = "play_count")]
        public int PlayCount
        {
            get => _playCount;
            set => _playCount = value;
        }

        private Dictionary<string, List<GatewayImageDto>> _images;
        [JsonProperty(PropertyName = "images")]
        public Dictionary<string, List<GatewayImageDto>> Images
        {
            get => _images;
            set => _images = value;
        }

        public LevelSnapshotDto() { }

    }

    /// <summary>
    /// This is the class format we serialize locally to indicate within which *gameplay aggregate version* a particular piece of level metadata was stored within.
    /// It is mean to guarantee less breaking changes to local meta data, while also letting us add more or tweak existing meta data in the future,
    /// without having to revalidate anything. Make sure to always append new versions directly to this enum, and never remove existing enumerated values from this enum.
    /// Never touch the _CurrentVersion, except for when you are introducing new data we must be able to cross validated, or the old meta data needs to be "updated" to a new format.
    /// </summary>
    [Serializable]
    public class LocalLevelMetaDataJSONObject : CreativeModeJSONObject<LocalLevelMetaDataJSONObject>
    {
        /// <summary>
        /// Values are stored by name through StringEnumConverter, so renaming a member breaks
        /// existing files. Reordering changes only the underlying numbers.
        /// </summary>
        public enum ELocalLevelMetaDataVersion
        {
            V0_LevelDto,
            V1_LevelAggregateDto
        }

        /// <summary>
        /// Used only by IsLatestVersion to compare against; the constructor writes V1 directly, so
        /// both need updating together.
        /// </summary>
        const ELocalLevelMetaDataVersion _CurrentVersion = ELocalLevelMetaDataVersion.V1_LevelAggregateDto;

        /// <summary>
        /// readonly fields are filled during deserialization through the JsonConstructor
        /// parameters, whose names match these property names.
        /// </summary>
        [JsonProperty(PropertyName = "version")]
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public readonly ELocalLevelMetaDataVersion Version;

        [JsonProperty(PropertyName = "meta_data")]
        public readonly string MetaDataJSONString;

        public LocalLevelMetaDataJSONObject(LevelAggregateDto levelObject)
        {
            Version = ELocalLevelMetaDataVersion.V1_LevelAggregateDto;
            // The aggregate is stored as a nested JSON string, not as an object, so it has to be
            // deserialized a second time after reading this wrapper.
            levelObject.SerializeObject(out MetaDataJSONString, Formatting.None);
        }

        [JsonConstructor]
        LocalLevelMetaDataJSONObject(ELocalLevelMetaDataVersion version, string meta_data)
        {
            Version = version;
            MetaDataJSONString = meta_data;
        }

        /// <summary>
        /// Will return true if the meta data within the string is the latest version available (meaning it does not need to be updated)
        /// </summary>
        public static bool IsLatestVersion(string JSONString)
        {
            LocalLevelMetaDataJSONObject levelMetaDataObj;
            // Text that fails to parse counts as not latest, and an error is written.
            if (!DeserializeObject(JSONString, out levelMetaDataObj, logErrors: true))
                return false;

            return levelMetaDataObj.IsLatestVersion();
        }

        public bool IsLatestVersion() => Version == _CurrentVersion;
    }

    /// <summary>
    /// DTO for round pool objects that include paging.
    /// Inherits fields from RoundPoolDto and adds paging data.
    /// Used for dev creative queue.
    /// </summary>
    [Serializable]
    public class PagedRoundPoolDto : RoundPoolDto
    {
        /// <summary>
        /// Paging is added on top of the base round-pool fields under the "paging" key.
        /// </summary>
        [JsonProperty(PropertyName = "paging")]
        public PagingDto Paging { get; set; }
    }

    [Serializable]
    public class PagingDto : CreativeModeJSONObject<PagingDto>
    {
        /// <summary>
        /// Page and PageSize are taken exactly as received; whether pages start at 0 or 1 is
        /// decided by the sender.
        /// </summary>
        [JsonProperty(PropertyName = "total_count")]
        public int TotalCount { get; set; }

        [JsonProperty(PropertyName = "page")]
        public int Page { get; set; }

        [JsonProperty(PropertyName = "page_size")]
        public int PageSize { get; set; }
    }
}

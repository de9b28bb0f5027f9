using System;
using System.Collections.Generic;
using System.Linq;
using MIVAREX.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Text;
using UnityEngine;
using Rennelor.Tools.Utils;

namespace FG.Common
{
    [Serializable]
    public class CachingDto : CreativeModeJSONObject<CachingDto>
    {
        /// <summary>The expiry time of the data</summary>
        [JsonProperty(PropertyName = "expiry")]
        public System.DateTime Expiry { get; set; }

        /// <summary>The number of seconds until the data expires</summary>
        [JsonProperty(PropertyName = "expiresInSeconds")]
        public int ExpiresInSeconds { get; set; }
    }

    /// <summary>
    /// CatapultProblemDetails
    /// </summary>
    [Serializable]
    public class CatapultProblemDetails : CreativeModeJSONObject<CatapultProblemDetails>
    {
        private string _type;
        ///<summary>type of problem (default is about:blank).<para>  underlying field name: <c>type</c>  </para></summary>
        [JsonProperty(PropertyName = "type")]
        public string Type
        {
            get { return this._type; }
            set { this._type = value; }
        }

        private string _title;
        ///<summary>title an explanation of the issue.<para>  underlying field name: <c>title</c>  </para></summary>
        [JsonProperty(PropertyName = "title")]
        public string Title
        {
            get { return this._title; }
            set { this._title = value; }
        }

        private int _status;
        ///<summary>status the http status code returned with the response.<para>  underlying field name: <c>status</c>  </para></summary>
        [JsonProperty(PropertyName = "status")]
        public int Status
        {
            get { return this._status; }
            set { this._status = value; }
        }

        private string _detail;
        ///<summary>detail explanation specific to this occurence of the issue.<para>  underlying field name: <c>detail</c>  </para></summary>
        [JsonProperty(PropertyName = "detail")]
        public string Detail
        {
            get { return this._detail; }
            set { this._detail = value; }
        }

        private string _instance;
        ///<summary>instance unique URI for this problem occurence.<para>  underlying field name: <c>instance</c>  </para></summary>
        [JsonProperty(PropertyName = "instance")]
        public string Instance
        {
            get { return this._instance; }
            set { this._instance = value; }
        }

        private int _errorCode;
        ///<summary>errorCode errorCode catapult specific error code.<para>  underlying field name: <c>errorCode</c>  </para></summary>
        [JsonProperty(PropertyName = "errorCode")]
        public int ErrorCode
        {
            get { return this._errorCode; }
            set { this._errorCode = value; }
        }

    }

    public abstract class CreativeModeJSONObjectBase
    {
        /// <summary>
        /// These are static and shared by every derived type, so concurrent serialise or
        /// deserialise calls would mix their error lists and formatting.
        /// </summary>
        protected static readonly List<string> _errors = new List<string>();
        protected static readonly JsonSerializerSettings _serializerSettings = new JsonSerializerSettings()
        {
            Error = delegate(object sender, Newtonsoft.Json.Serialization.ErrorEventArgs args)
            {
                // Marking each error handled lets Json.NET continue, so all problems are collected
                // rather than the first one thrown.
                _errors.Add(args.ErrorContext.Error.Message);
                args.ErrorContext.Handled = true;
            },
        };
        protected static readonly StringBuilder _errorStatement = new StringBuilder();

        protected CreativeModeJSONObjectBase() { }
    }

    public abstract class CreativeModeJSONObject<TDerivedType> : CreativeModeJSONObjectBase where TDerivedType : CreativeModeJSONObject<TDerivedType>
    {
        public static TDerivedType DeserializeObject(string JSONString, bool logErrors = true, bool includeCommonWrapper = false)
        {
            // The common wrapper is a root object whose one member holds the payload.
            if (includeCommonWrapper)
                JSONString = Newtonsoft.Json.Linq.JObject.Parse(JSONString).Properties().FirstOrDefault()?.Value.ToString(Formatting.None);
            CreativeModeJSONObject<TDerivedType>.DeserializeObject(JSONString, out TDerivedType result, logErrors);
            return result;
        }

        public static bool DeserializeObject(string JSONString, out TDerivedType result, bool logErrors = true)
        {
            // Cleared before every call so earlier failures do not count against this one.
            _errors.Clear();
            // A result is still returned even when errors occurred; callers must check the bool to
            // know it is partial.
            result = JsonConvert.DeserializeObject<TDerivedType>(JSONString, _serializerSettings);
            if (_errors.IsNullOrEmpty()) return true;

            if (logErrors)
            {
                // The two string pieces join with no space between the type name and "as".
                _errorStatement.Clear().AppendLine($"Could not deserialise JSONString to type {typeof(TDerivedType)}" + "as the following errors occured:")
                    .Append(string.Join("\n", _errors));
                GDbg.DebugLogError(_errorStatement);
            }
            return false;
        }

        public string SerializeObject(Formatting formatting = Formatting.None)
        {
            SerializeObject(out string result, formatting);
            return result;
        }

        public bool SerializeObject(out string result, Formatting formatting = Formatting.None)
        {
            _errors.Clear();
            // Formatting is written into the shared settings and stays set for later calls until
            // another serialise changes it.
            _serializerSettings.Formatting = formatting;

            result = JsonConvert.SerializeObject(this as TDerivedType, _serializerSettings);

            if (_errors.IsNullOrEmpty()) return true;

            _errorStatement.Clear().AppendLine($"Could not serialise JSONObject ({typeof(TDerivedType)}) as the following errors occured:")
                .Append(string.Join("\n", _errors));
            GDbg.DebugLogError(_errorStatement);
            // On any error the partial output is discarded and null returned.
            result = null;
            return false;
        }
    }
    
        [Serializable]
    public class DuplicateLevelResponse : CreativeModeJSONObject<DuplicateLevelResponse>
    {
        private LevelSnapshotDto _duplicatedLevel;
    
        /// <summary>
        /// DuplicatedLevel data that can be sent to catapult on publish request.
        /// </summary>
        [JsonProperty(PropertyName = "duplicated_level")]
        public LevelSnapshotDto DuplicatedLevel { get => _duplicatedLevel; set => _duplicatedLevel = value; }
    }
    
    
        /// <summary>
    /// This serializable class represents a single image for a CreativeMode level
    /// </summary>
    public class GatewayImageDto : CreativeModeJSONObject<GatewayImageDto>
    {
        //The following constants are available for setting the status of a level
        [JsonIgnore] public const string AcceptedStatus = "acc";
        [JsonIgnore] public const string RejectedStatus = "rej";
        [JsonIgnore] public const string PendingStatus = "pen";

        //The client can request a preview image of their current level to use prior to saving it to Catapult
        //By using this constant as the name, the current level's image will be fetched
        [JsonIgnore] public const string PreviewImageName = "PreviewImage";


        #region Unity Inspector Serializable Fields
        //In the inspector, "status" can be set to the constants above
        [SerializeField] private string _status;

        [SerializeField] private string _url;

        [SerializeField] private DateTime _createdAt;
        #endregion

        ///<summary>status the status which determines if this image has been accepted, rejected or is pending. <para>  underlying field name: <c>status</c>  </para></summary>
        [JsonProperty(PropertyName = "status")] public string Status { get => _status; set => _status = value; }

        ///<summary>url The URL at which this image resides. Empty if awaiting review. <para>  underlying field name: <c>url</c>  </para></summary>
        [JsonProperty(PropertyName = "url")] public string Url { get => _url; set => _url = value; }

        ///<summary>createdAt The date this image was created. <para>  underlying field name: <c>createdAt</c>  </para></summary>
        [JsonProperty(PropertyName = "createdAt")] public DateTime createdAt { get => _createdAt; set => _createdAt = value; }

    }

    [Serializable]
    public class GetLevelsResponse : CreativeModeJSONObject<GetLevelsResponse>
    {
        [JsonIgnore]
        public int Count => _aggregates.Length;

        public LevelAggregateDto GetLevelFromShareCode(string shareCode)
        {
            // Returns the first aggregate matching the share code exactly.
            return ArrayUtils.Find(_aggregates, dto => dto.ShareCode == shareCode);
        }

        [SerializeField] private LevelAggregateDto[] _aggregates;

        ///<summary>aggregates <para>  underlying field name: <c>aggregates</c>  </para></summary>
        [JsonProperty(PropertyName = "aggregates")]
        public LevelAggregateDto[] Aggregates { get => _aggregates; set => _aggregates = value; }

        public LevelAggregateDto GetLevelFromTitle(string title)
        {
            // LatestVersion logs an error and gives null for levels without versions, so such an
            // entry would throw here.
            return ArrayUtils.Find(_aggregates, dto => dto.LatestVersion.Title == title);
        }

        //OBSOLETE: Please use Aggregates instead
        [SerializeField] [Obsolete(
            "GetLevelsResponse.Levels is deprecated and will be removed soon. Please use GetLevelsResponse.Aggregates instead")]
        private LevelDto[] _levels;

        ///<summary>levels <para>  underlying field name: <c>levels</c>  </para></summary>
        [Obsolete(
            "GetLevelsResponse.Levels is deprecated and will be removed soon. Please use GetLevelsResponse.Aggregates instead")]
        [JsonProperty(PropertyName = "levels")]
        public LevelDto[] Levels { get => _levels; set => _levels = value; }
    }

    [Serializable]
    public class SearchedLevelsResponse
    {
        [SerializeField] private SearchedLevelResponse[] _levels;

        ///<summary>levels <para>  underlying field name: <c>levels</c>  </para></summary>
        [JsonProperty(PropertyName = "levels")]
        public SearchedLevelResponse[] Levels { get => _levels; set => _levels = value; }
    }

    [Serializable]
    public class SearchedLevelResponse
    {
        [JsonProperty(PropertyName = "version")] private int version;

        private DateTime _lastSearchedDate;

        ///<summary>last_searched_date  <para>  underlying field name: <c>last_searched_date</c>  </para></summary>
        [JsonProperty(PropertyName = "last_searched_date")]
        public DateTime LastSearchedDate { get => _lastSearchedDate; set => _lastSearchedDate = value; }

        private string _shareCode;

        ///<summary>shareCode  <para>  underlying field name: <c>share_code</c>  </para></summary>
        [JsonProperty(PropertyName = "share_code")]
        public string ShareCode { get => _shareCode; set => _shareCode = value; }
    }

    [Serializable]
    public class JSONWithShareCodeAndVersion : CreativeModeJSONObject<JSONWithShareCodeAndVersion>
    {
        #region Unity Serializable Fields

        [SerializeField] private string _shareCode;
        [SerializeField] private int _version;
        [SerializeField] private LevelSnapshotDto _snapshot;

        #endregion

        ///<summary>shareCode <para>  underlying field name: <c>share_code</c>  </para></summary>
        [JsonProperty(PropertyName = "share_code")]
        public string ShareCode { get => _shareCode; set => _shareCode = value; }

        ///<summary>version <para>  underlying field name: <c>version</c>  </para></summary>
        [JsonProperty(PropertyName = "version")]
        public int Version { get => _version; set => _version = value; }

        ///<summary>snapshot <para>  underlying field name: <c>snapshot</c>  </para></summary>
        [JsonProperty(PropertyName = "snapshot")]
        public LevelSnapshotDto Snapshot { get => _snapshot; set => _snapshot = value; }
    }

    [Serializable]
    public class LevelAggregateDto : CreativeModeJSONObject<LevelAggregateDto>
    {
        [SerializeField] private string _shareCode;
        [SerializeField] private PlayerBadgeDto _author;

        [ReadOnly]
        [SerializeField]
        private LevelVersionMetadataDto[] _versionHistory;
        [SerializeField]private int _playCount;
        [SerializeField] private Dictionary<string, List<GatewayImageDto>> _images;

        ///<summary>shareCode <para>  underlying field name: <c>share_code</c>  </para></summary>
        [JsonProperty(PropertyName = "share_code")]
        public string ShareCode { get => _shareCode; set => _shareCode = value; }

        ///<summary>author <para>  underlying field name: <c>author</c>  </para></summary>
        [JsonProperty(PropertyName = "author")]
        public PlayerBadgeDto Author { get => _author; set => _author = value; }

        ///<summary>Version history <para>  underlying field name: <c>version_history</c>  </para></summary>
        [JsonProperty(PropertyName = "version_history")]
        public LevelVersionMetadataDto[] VersionHistory
        {
            get => _versionHistory;
            set
            {
                _versionHistory = value;
                // Every assignment sorts ascending by Version, so the last element is always the
                // newest; a null or single-item array is kept as given.
                if (_versionHistory?.Length > 1)
                {
                    // Array.Sort is not stable, so entries with equal Version may change order.
                    Array.Sort(_versionHistory, (a, b) => a.Version.CompareTo(b.Version));
                }
            }
        }

        ///<summary>playCount <para>  underlying field name: <c>play_count</c>  </para></summary>
        [JsonProperty(PropertyName = "play_count")]
        public int PlayCount { get => _playCount; set => _playCount = value; }

        ///<summary>images <para>  underlying field name: <c>images</c>  </para></summary>
        [JsonProperty(PropertyName = "images")]
        public Dictionary<string, List<GatewayImageDto>> Images { get => _images; set => _images = value; }

        public LevelAggregateDto() {}

        public LevelAggregateDto(LevelInfoDto infoDto)
        {
            _shareCode = infoDto.ShareCode;
            _author = infoDto.Creator;
            // Holds only the latest version, built from the info fields, so history-based checks
            // see a single version.
            var fakeLatestVersion = new LevelVersionMetadataDto
            {
                Version = infoDto.Version,
                Title = infoDto.Title,
                Description = infoDto.Description,
                MaxPlayerCount = infoDto.MaxPlayers,
                SceneUrl = infoDto.LevelJsonUrl,
                ThumbUrl = infoDto.ThumbnailImageUrl,
                PlatformId = infoDto.Platform,
                Config = infoDto.Config,
                IsCompleted = infoDto.IsCompleted
                //Don't bother mapping VersionMetadata from Info as its wildly inaccurate anyway
            };
            // Assigned through the property so the sorting setter runs.
            VersionHistory = new LevelVersionMetadataDto[]
            {
                fakeLatestVersion
            };

            _playCount = infoDto.PlayCount;
        }
        
        public LevelAggregateDto(LevelSnapshotDto snapshotDto)
        {
            _shareCode = snapshotDto.ShareCode;
            _author = snapshotDto.Author;
            VersionHistory = new LevelVersionMetadataDto[]{ snapshotDto.VersionMetadata };
            _playCount = snapshotDto.PlayCount;
            _images = snapshotDto.Images;
        }

        public void UpdateLevelVersions(LevelVersionMetadataDto[] newData)
        {
            VersionHistory = newData;
        }
        
        [JsonIgnore]
        public string Title => LatestVersion?.Title;
        [JsonIgnore]
        public string Description => LatestVersion?.Description;
        [JsonIgnore]
        public int VersionCount => VersionHistory?.Length ?? 0;

        /// <summary>
        /// The latest (most recent) version of this level
        /// </summary>
        [JsonIgnore]
        public LevelVersionMetadataDto LatestVersion
        {
            get
            {
                // Relies on the ascending sort done in the VersionHistory setter.
                if (!VersionHistory.IsNullOrEmpty())
                {
                    return VersionHistory[VersionHistory.Length - 1];
                }

                GDbg.DebugLogError("This level has no versions. A level must have at least one version.");
                return null;
            }
        }
        
        /// <summary>
        /// The level is currently under moderation, so do not allow play or publish states
        /// </summary>
        [JsonIgnore]
        public bool IsLevelUnderModeration => LatestVersion?.IsVersionUnderModeration ?? false;
        /// <summary>
        /// The level does not have any filtered content and can be published on the server
        /// </summary>
        [JsonIgnore]
        public bool IsLevelPublishable => LatestVersion?.IsVersionPublishable ?? false;
        /// <summary>
        /// This is the latest version available of the level. Equivalent to if the level has moderated versions or not.
        /// </summary>
        [JsonIgnore]
        public bool IsPublished => (LatestVersion?.IsVersionPublished ?? false) || HasUnpublishedChanges;
        /// <summary>
        /// The level has been tagged as "rejected"
        /// </summary>
        [JsonIgnore]
        public bool HasModerationFailed => LatestVersion?.IsVersionRejected ?? false;

        /// <summary>
        /// This level has previous (before the latest accepted)
        /// versions but the latest one has not been accepted
        /// </summary>
        [JsonIgnore]
        public bool HasUnpublishedChanges
        {
            get
            {
                // If there is only one version, then there can be no unpublished changes
                if (VersionCount < 2 || LatestVersion.IsVersionPublished)
                {
                    return false;
                }

                // Start at the second last version and work backwards
                for (int i = VersionHistory.Length - 2; i >= 0; i--)
                {
                    var version = VersionHistory[i];

                    // If any previous version was rejected, we have no unpublished changes (until a new one is accepted)
                    if (version.IsVersionRejected)
                    {
                        // Scanning back, a rejected version found before any accepted one ends the
                        // search with false.
                        break;
                    }

                    // If an accepted version is found earlier in the history, then this level
                    // is considered as having unpublished changes
                    if (version.IsVersionPublished)
                    {
                        return true;
                    }
                }

                // We got to the start of the history without seeing any successfully moderated version, so
                // the level has no unpublished changes
                return false;
            }
        }

        /// <summary>
        /// The latest version that is moderated or pending moderation
        /// </summary>
        [JsonIgnore] public LevelVersionMetadataDto GetLatestPublishedVersion
        {
            get
            {
                // Throws when VersionHistory is null; an empty array gives null.
                for (int i = VersionHistory.Length-1; i >= 0; i--)
                {
                    var version = VersionHistory[i];
                    // If a version has been rejected as we go back in time, then we don't need to search back further as none of
                    // the remaining versions will have published files since the last published version
                    if (version.IsVersionRejected)
                    {
                        // Stops at the first rejection walking back, so accepted versions older
                        // than it are not returned.
                        break;
                    }

                    if (version.IsVersionPublished)
                    {
                        return version;
                    }
                }

                return null;
            }
        }


        /// <summary>
        /// This LevelAggregateDto is a completely local level, that doesn't exist on Catapult
        /// </summary>
        [field:NonSerialized]
        [JsonIgnore] public bool LocalLevel { get; private set; } 

        public static LevelAggregateDto Debug_CreateNewLocalLevel(string levelName, string jsonFileName, string description, int maxPlayers, string thumbnail, Dictionary<string, object> config)
        {
            // A null or empty name logs an error and returns null instead of a level.
            if (levelName.IsNullOrEmpty())
            {
                GDbg.DebugLogError("Cannot Serialise level with null name");
                return null;
            }

            var newLevel = new LevelAggregateDto
            {
                VersionHistory = new[]
                {
                    LevelVersionMetadataDto.Debug_CreateNewLocalLevelVersion(levelName, jsonFileName, description, maxPlayers,
                        thumbnail, config),
                }
            };
            // The local flag has a private setter, so it is set after construction through this
            // method.
            newLevel.Debug_SetLocal();
            return newLevel;
        }

        public void Debug_SetLocal()
        {
            LocalLevel = true;
        }
    }
    
        [Obsolete(
        "LevelDto/LevelVersionDto is deprecated and will be removed soon. Please use LevelAggregateDto/LevelVersionMetadataDto instead")]
    [Serializable]
    public class LevelDto : CreativeModeJSONObject<LevelDto>
    {
        [SerializeField] private LevelVersionDto[] _versions;
        [SerializeField] private string _levelId;
        [SerializeField] private string _shareCode;
        [SerializeField] private string[] _tags;
        [SerializeField] private bool _banned;
        [SerializeField] private bool _requiresChanges;
        [SerializeField] private bool _published;

        ///<summary>versions <para>  underlying field name: <c>versions</c>  </para></summary>
        [JsonProperty(PropertyName = "versions")]
        public LevelVersionDto[] Versions { get => _versions; set => _versions = value; }

        ///<summary>levelId <para>  underlying field name: <c>level_id</c>  </para></summary>
        [JsonProperty(PropertyName = "level_id")]
        public string LevelId { get => _levelId;
            set
            {
                _levelId = value;
            }
            
        }

        ///<summary>shareCode <para>  underlying field name: <c>share_code</c>  </para></summary>
        [JsonProperty(PropertyName = "share_code")]
        public string ShareCode { get => _shareCode;
            set
            {
                _shareCode = value;
            }
        }

        ///<summary>tags <para>  underlying field name: <c>tags</c>  </para></summary>
        [JsonProperty(PropertyName = "tags")]
        public string[] Tags { get => _tags; set => _tags = value; }

        ///<summary>banned <para>  underlying field name: <c>banned</c>  </para></summary>
        [JsonProperty(PropertyName = "banned")]
        public bool Banned { get => _banned; set => _banned = value; }

        ///<summary>requiresChanges <para>  underlying field name: <c>requires_changes</c>  </para></summary>
        [JsonProperty(PropertyName = "requires_changes")]
        public bool RequiresChanges { get => _requiresChanges; set => _requiresChanges = value; }

        ///<summary>published <para>  underlying field name: <c>published</c>  </para></summary>
        [JsonProperty(PropertyName = "published")]
        public bool Published { get => _published; set => _published = value; }
    }
    
        [Serializable]
    public class LevelsArrayJsonRoot : CreativeModeJSONObject<LevelsArrayJsonRoot>
    {
        [SerializeField] private LevelInfoDto[] _levels;
    
        ///<summary>levels  <para>  underlying field name: <c>levels</c>  </para></summary>
        [JsonProperty(PropertyName = "levels")]
        public LevelInfoDto[] Levels { get =>  _levels; set => _levels = value; }
    }
    
    
        /// <summary>
    /// Makes a top-level JSON object which contains an array of Level data that was returned
    /// by GetLevelVersions() in LevelsDataManager
    /// Useful for deserializing Catapult data
    /// </summary>
    [Serializable]
    public class LevelVersionsArrayJsonRoot : CreativeModeJSONObject<LevelVersionsArrayJsonRoot>
    {
        [SerializeField] private LevelInfoDto[] _levelVersions;

        ///<summary>levelVersions  <para>  underlying field name: <c>level_versions</c>  </para></summary>
        [JsonProperty(PropertyName = "level_versions")]
        public LevelInfoDto[] LevelVersions { get => _levelVersions; set => _levelVersions = value; }
    }
}

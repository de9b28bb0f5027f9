/*
 * Holds the metadata of a user-made level: ids, share code, title, description, version, player
 * limit, URLs, tags, platform, play count, config and completion flag. Each value sits in a
 * private Unity-serialized field and is exposed through a property with a JSON key. An instance
 * can come from JSON through the empty constructor, from a LevelMetadataDto, from a
 * LevelAggregateDto paired with a LevelVersionMetadataDto, or from CreatePlaceholderData.
 * ShowImageCMS derives an info image name from the share code, and GetCreatorPlatformName picks
 * the creator's display name for a platform code.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using MIVAREX.Utility;
using LorroRo.Level.Protocol.AuthTokens;

namespace FG.Common
{
	[System.Serializable]
	public class LevelInfoDto : CreativeModeJSONObject<LevelInfoDto>
    {
		/// <summary>
		/// Count of show-info images, so ShowImageCMS only yields indices 1 to 3.
		/// </summary>
		private const int MAX_IMAGE_INDEX = 3;

		/// <summary>
		/// Returns an empty string when data is null or the share code's first character is not a
		/// digit. For example, a leading '7' gives 7 % 3 = 1, so "ugc_showinfo_1", and a leading
		/// '6' gives 0, which becomes "ugc_showinfo_3".
		/// </summary>
		public static string ShowImageCMS(LevelInfoDto data)
        {
			string imagePath = string.Empty;

			if (data != null)
            {

				// Get the first character of the string.
				string firstCharacter = data.ShareCode[0].ToString();

				int characterToIntValue;
				// Convert it to an int, and if it errors, leave the function.
				if (int.TryParse(firstCharacter, out characterToIntValue))
                {

					// Lifts a digit of 0 up to 1, so a leading '0' gives image 1. The upper bound
					// is the value itself, so digits 1 to 9 pass through unchanged.
					characterToIntValue = Mathf.Clamp(characterToIntValue, 1, characterToIntValue);

					// Using the remainder from the max image index, get the image number value.
					int imageNumber = characterToIntValue % MAX_IMAGE_INDEX;

					// If the remaining is 0, then set it to be the max image index.
					int finalImageIndex = imageNumber == 0 ? MAX_IMAGE_INDEX : imageNumber;

					// Format string and finish.
					imagePath = string.Format("ugc_showinfo_{0}", finalImageIndex);
				}
            }

			return imagePath;
        }

		#region Properties

		/// <summary>
		/// Holds the creator's names per platform. GetCreatorPlatformName reads it, and it stays
		/// null when a source gives no badge.
		/// </summary>
		[JsonProperty(PropertyName = "player_badge")]
		public PlayerBadgeDto Creator
        {
			get { return _creator; }
			set { _creator = value; }
		}

        [JsonProperty(PropertyName = "level_id")]
        public string LevelId
        {
			get { return _levelId; }
			set { _levelId = value; }
		}

		[JsonProperty(PropertyName = "share_code")]
		public string ShareCode
		{
			get { return _shareCode; }
			set { _shareCode = value; }
		}

		[JsonProperty(PropertyName = "title")]
		public string Title
        {
			get { return _title; }
			set { _title = value; }
		}

		[JsonProperty(PropertyName = "description")]
		public string Description
        {
			get { return _description; }
			set { _description = value; }
		}

		[JsonProperty(PropertyName = "version")]
		public int Version
        {
			get { return _version; }
			set { _version = value; }
		}

		[JsonProperty(PropertyName = "max_players")]
		public int MaxPlayers
        {
			get { return _maxPlayers; }
			set { _maxPlayers = value; }
		}

		[JsonProperty(PropertyName = "level_json_url")]
		public string LevelJsonUrl
        {
			get { return _levelJsonUrl; }
			set { _levelJsonUrl = value; }
		}

		[JsonProperty(PropertyName = "thumbnail_image_url")]
		public string ThumbnailImageUrl
        {
			get { return _thumbnailImageUrl; }
			set { _thumbnailImageUrl = value; }
		}

		[JsonProperty(PropertyName = "tags")]
		public string[] Tags
        {
            get { return _tags; }
            set { _tags = value; }
        }

		[JsonProperty(PropertyName = "platform")]
		public string Platform
        {
			get { return _platform; }
			set { _platform = value; }
		}

		[JsonProperty(PropertyName = "play_count")]
		public int PlayCount
        {
			get { return _playCount; }
			set { _playCount = value; }
		}

		[JsonProperty(PropertyName = "config")]
		public Dictionary<string, object> Config { get => _config; set => _config = value; }
		
		[JsonProperty(PropertyName = "is_completed")]
		public bool IsCompleted { get => _isCompleted; set => _isCompleted = value; }
        #endregion

        #region Constructor

        public LevelInfoDto()
        {
        }

        /// <summary>
        /// Copies the metadata field by field, leaving play count at 0 and IsCompleted false. Tags
        /// are copied into a new array. Creator is only set when a badge is present.
        /// </summary>
        public LevelInfoDto(LevelMetadataDto authTokenLevelInfoDto)
        {
            _levelId = authTokenLevelInfoDto.LevelId;
            _shareCode = authTokenLevelInfoDto.ShareCode;
            _title = authTokenLevelInfoDto.Title;
            _description = authTokenLevelInfoDto.Description;
            _version = authTokenLevelInfoDto.Version;
            _maxPlayers = authTokenLevelInfoDto.MaxPlayersCount;
            _levelJsonUrl = authTokenLevelInfoDto.LevelJsonUrl;
            _thumbnailImageUrl = authTokenLevelInfoDto.ThumbnailImageUrl;
            _platform = authTokenLevelInfoDto.PlatformId;
            if (!authTokenLevelInfoDto.Configuration.IsNullOrEmpty())
            {
                // On a parse failure the error is only logged and _config stays null, so
                // construction still succeeds.
                try
                {
                    _config = JsonConvert.DeserializeObject<Dictionary<string, object>>(authTokenLevelInfoDto.Configuration);
                }
                catch
                {
                    GDbg.DebugLogError("[LevelInfoDto][LevelMetadataDto] There was an error deserialising the Configuration object");
                }
            }
            if (authTokenLevelInfoDto.Tags != null)
            {
                List<string> tagList = new List<string>(authTokenLevelInfoDto.Tags);
                _tags = tagList.ToArray();
            }
            if (authTokenLevelInfoDto.PlayerBadge != null) _creator = new PlayerBadgeDto(authTokenLevelInfoDto.PlayerBadge);
        }

        /// <summary>
        /// Builds a stand-alone instance with marker texts, 40 players, a creator whose platform
        /// names are all empty, and an empty tag array. It needs no server data.
        /// </summary>
        public static LevelInfoDto CreatePlaceholderData()
        {
            var editorLevelInfo = new LevelInfoDto();
            editorLevelInfo.Title = "<placeholder Title>";
            editorLevelInfo.Description = "<placeholder Description>";
            editorLevelInfo.Platform = "<placeholder Platform>";
            editorLevelInfo.MaxPlayers = 40;
            editorLevelInfo.Creator = new PlayerBadgeDto
            {
                NameplateId = "",
                NicknameId = "",
                PlatformNames = new PlatformNameDto
                {
                    EOS = "",
                    PlayStation = "",
                    Steam = "",
                    Switch = "",
                    Xbox = ""
                }
            };
            editorLevelInfo.ShareCode = "0000-0000-0000";
            editorLevelInfo.LevelJsonUrl = "";
            editorLevelInfo.LevelId = "";
            editorLevelInfo.Tags = new string[0];
            editorLevelInfo.ThumbnailImageUrl = "";
            return editorLevelInfo;
        }

		/// <summary>
		/// Maps the game's platform code to one of the creator's names. "ps4"/"ps5" read the
		/// PlayStation name, "xsx"/"xb1" the Xbox name, and "switch"/"win"/"steam" the EOS name.
		/// Any other code also reads EOS but is flagged as a fallback. For example, "ps5" with an
		/// empty PlayStation name and EOS name "abc" returns "abc", or "abc_ps5:EOS_Fallback" with
		/// the debug option on.
		/// </summary>
		public string GetCreatorPlatformName(string platform)
        {
			// Returns before the switch, which would otherwise dereference a missing creator or
			// name set.
			if (_creator == null || _creator.PlatformNames == null)
            {
				// If the debug option is on and there's no name to use.
				if (SROptions.Current.DebugCreatorIDNames) return "DEBUG: null creator"; else return string.Empty;
			}

			string platformName;
			// Only the PlayStation and Xbox cases change this, so switch/win/steam report EOS
			// without counting as a fallback.
			string platformUsed = "EOS";
			bool usedFallback = false;
			switch (platform)
			{
				case "ps4":
				case "ps5":
					platformName = _creator.PlatformNames.PlayStation;
					platformUsed = "PlayStation";
					break;
				case "xsx":
				case "xb1":
					platformName = _creator.PlatformNames.Xbox;
					platformUsed = "Xbox";
					break;
				case "switch":
				case "win":
				case "steam":
					platformName = _creator.PlatformNames.EOS;
					break;
				default:
					platformName = _creator.PlatformNames.EOS;
					usedFallback = true;
					break;
			}

			// If the platform name does not exist, fallback to EOS. This was done since EOS is meant to be the main ID for an account.
			if (string.IsNullOrWhiteSpace(platformName))
            {
				// If the EOS name is also blank, that blank value is returned unless the debug
				// option swaps it for "NULL".
				platformName = _creator.PlatformNames.EOS;
				platformUsed = "EOS";
				usedFallback = true;
			}

            // Show debug names, if we have the option for it.
            if (SROptions.Current.DebugCreatorIDNames)
			{
				// The debug label has the form name_platformCode:sourceName, plus "_Fallback" when
				// EOS replaced the chosen source.
				if (string.IsNullOrWhiteSpace(platformName))
                {
					platformName = "NULL";
				}

				// Display the creator platform name, followed by the platform the game uses, and the platform we used to get the creator's name.
				platformName = platformName + "_" + platform + ":" + platformUsed;

				// If we had to use a fallback, say it at the end.
				if (usedFallback)
				{
					platformName += "_Fallback";
				}
			}

			return platformName;
		}

		/// <summary>
		/// Uses the share code as both LevelId and ShareCode. Platform and Creator stay null, so
		/// GetCreatorPlatformName returns an empty string or its debug marker for these instances.
		/// </summary>
		public LevelInfoDto(LevelAggregateDto levelAggregateDto, LevelVersionMetadataDto levelVersionMetadataDto)
		{
			_levelId = levelAggregateDto.ShareCode;
			_shareCode = levelAggregateDto.ShareCode;
			_title = levelVersionMetadataDto.Title;
			_description = levelVersionMetadataDto.Description;
			_version = levelVersionMetadataDto.Version;
			_maxPlayers = levelVersionMetadataDto.MaxPlayerCount;
			_levelJsonUrl = levelVersionMetadataDto.SceneUrl;
			_thumbnailImageUrl = levelVersionMetadataDto.ThumbUrl;
			_playCount = levelAggregateDto.PlayCount;
			_config = levelVersionMetadataDto.Config;
			_isCompleted = levelVersionMetadataDto.IsCompleted;

			// Tags hold just the play count as text. For example, a play count of 152 gives
			// ["152"].
			_tags = new string[]{ levelAggregateDto.PlayCount.ToString() };

			// Platform is not used, as this will be all :UGC name.
        }
        #endregion

        #region Fields

        /// <summary>
        /// Private fields carry SerializeField so Unity serializes them, while JSON uses the
        /// JsonProperty names on the properties.
        /// </summary>
        [SerializeField]
		private PlayerBadgeDto _creator;

		[SerializeField]
		private string _levelId;
		[SerializeField]
		private string _shareCode;
		[SerializeField]
		private string _title;
		[SerializeField]
		private string _description;
		[SerializeField]
		private int _version;
		[SerializeField]
		private int _maxPlayers;
		[SerializeField]
		private string _levelJsonUrl;
		[SerializeField]
		private string _thumbnailImageUrl;
		[SerializeField]
		private string[] _tags;
		[SerializeField]
		private string _platform;
		[SerializeField]
		private int _playCount;
		[SerializeField]
		private Dictionary<string, object> _config;
		[SerializeField]
		private bool _isCompleted;
        #endregion
    }
}

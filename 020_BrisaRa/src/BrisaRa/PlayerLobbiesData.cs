using System.Collections.Generic;
using System.Linq;
using FG.Common;

namespace BrisaRa
{
    /// <summary>
    /// One entry of a private lobby show tab: a built-in show (PrivateLobbyShowData) or a
    /// player-made level (FragglePlobbiesLevelData). The rest is read through PlayerLobbiesDataExtension.
    /// </summary>
    public abstract class PlayerLobbiesData
    {
        public abstract string ShowId { get; }
        public abstract string ShowName { get; }
    }

    public class PrivateLobbyShowData : PlayerLobbiesData
    {
        private readonly string _showId;
        private readonly string _showName;

        public readonly string ShowDescription;
        public readonly string ShowImageCMS;
        public readonly string PlayersRequirementText;
        public bool IsFavourite;

        public PrivateLobbyShowData(string showId, string showName, string showDescription, string showImageCMS, string playersRequirementText, bool isFavourite)
        {
            _showId = showId;
            _showName = showName;
            ShowDescription = showDescription;
            ShowImageCMS = showImageCMS;
            PlayersRequirementText = playersRequirementText;
            IsFavourite = isFavourite;
        }

        public override string ShowId => _showId;
        public override string ShowName => _showName;
    }

    public class FragglePlobbiesLevelData : PlayerLobbiesData
    {
        public class TagData
        {
            public readonly string Text;

            public TagData(string text)
            {
                Text = text;
            }
        }

        public readonly LevelInfoDto LevelInfo;
        public readonly List<TagData> Tags;

        public FragglePlobbiesLevelData(LevelInfoDto levelInfo)
        {
            LevelInfo = levelInfo;
            Tags = (levelInfo.Tags ?? new string[0]).Select(tag => new TagData(tag)).ToList();
        }

        // A level is known to the lobby by its share code.
        public override string ShowId => LevelInfo.ShareCode;
        public override string ShowName => LevelInfo.Title;
    }

    public static class PlayerLobbiesDataExtension
    {
        public static T ConvertData<T>(this PlayerLobbiesData data) where T : PlayerLobbiesData => data as T;

        public static bool IsFraggle(this PlayerLobbiesData data) => data is FragglePlobbiesLevelData;

        public static bool IsFavourite(this PlayerLobbiesData data) => data is PrivateLobbyShowData show && show.IsFavourite;

        public static string ShowDescription(this PlayerLobbiesData data) =>
            data is FragglePlobbiesLevelData level ? level.LevelInfo.Description : (data as PrivateLobbyShowData)?.ShowDescription;

        public static string ShowImageCMS(this PlayerLobbiesData data) =>
            data is FragglePlobbiesLevelData level ? LevelInfoDto.ShowImageCMS(level.LevelInfo) : (data as PrivateLobbyShowData)?.ShowImageCMS;

        public static string PlayersRequirementText(this PlayerLobbiesData data) =>
            data is FragglePlobbiesLevelData level ? level.LevelInfo.MaxPlayers.ToString() : (data as PrivateLobbyShowData)?.PlayersRequirementText;

        // Built-in shows have no share code or version.
        public static string ShowShareCode(this PlayerLobbiesData data) => (data as FragglePlobbiesLevelData)?.LevelInfo.ShareCode ?? string.Empty;

        public static int ShowVersion(this PlayerLobbiesData data) => (data as FragglePlobbiesLevelData)?.LevelInfo.Version ?? 0;

        public static List<FragglePlobbiesLevelData.TagData> Tags(this PlayerLobbiesData data) =>
            (data as FragglePlobbiesLevelData)?.Tags ?? new List<FragglePlobbiesLevelData.TagData>();

        public static int TagsCount(this PlayerLobbiesData data) => data.Tags().Count;

        public static string CreatorName(this PlayerLobbiesData data) =>
            data is FragglePlobbiesLevelData level ? level.LevelInfo.GetCreatorPlatformName(level.LevelInfo.Platform) : string.Empty;

        public static string CreatorNicknameID(PlayerLobbiesData data) => (data as FragglePlobbiesLevelData)?.LevelInfo.Creator?.NicknameId;

        public static string CreatorNameplate(PlayerLobbiesData data) => (data as FragglePlobbiesLevelData)?.LevelInfo.Creator?.NameplateId;
    }

    /// <summary>Two entries are the same show when their ids match.</summary>
    public class LevelComparer : IEqualityComparer<PlayerLobbiesData>
    {
        public bool Equals(PlayerLobbiesData x, PlayerLobbiesData y) => x?.ShowId == y?.ShowId;

        public int GetHashCode(PlayerLobbiesData obj) => obj.ShowId?.GetHashCode() ?? 0;
    }
}

/*
 * Builds the show-selector view of a show. The constructor copies the display, party size, reward
 * and tag fields from the CMSShow argument. It adds the availability window, image URL, share
 * code, level auth token and chosen game mode passed in by the caller. After construction the
 * values are plain settable members, except ShowImageUrl, which only code inside the class can
 * change.
 */
using System;
using FG.Common.CMS;
using Rennelor.Tools.ParsingUtils;

namespace BrisaRa
{
    public partial class ShowSelectorShow
    {
        public string Id { get; set; }
        public string ShowName { get; set; }
        public int MinPartySize { get; set; }
        public int MaxPartySize { get; set; }
        public SizeSwitch PrivateLobbySize { get; set; }
        public string ShowDescription { get; set; }
        public SettingsEpisodeRewards EpisodeRewards { get; set; }
        public Episode DefaultEpisode { get; set; }
        public ShowTypeSwitch ShowType { get; set; }
        public string ShowImage { get; set; }
        public DlcImagesSchema ShowImageCMS { get; set; }
        public bool HideCountdown { get; set; }
        public ShowTag ShowTag { get; set; }
        public ShowTag CreatorTag { get; set; }
        public string ContentLabel { get; set; }
        public CMSColour ShowSelectorTileColour { get; set; }
        public bool UseLocalImage { get; set; }
        /// <summary>
        /// This is derived from ShowType on every read, so ShowType must be non-null whenever it is
        /// read.
        /// </summary>
        public bool IsSquadShow { get => ShowType.Type == ShowTypeSwitch.ShowType.Squad; }
        public DateTime StartDate { get; set; }
        public DateTime? ExpiryDate { get; set; }
        public string ShowImageUrl { get; private set; }
        public string ShareCode { get; set; }
        public string LevelAuthToken { get; set; }
        public ShowsManager.GameMode GameModeSelected;

        /// <summary>
        /// shareCode and authToken default to null and gameMode defaults to Public, so a plain
        /// public show needs only the first four arguments.
        /// </summary>
        public ShowSelectorShow(Show CMSShow, DateTime opensAt, DateTime closesAt, string showImageUrl, string shareCode = null, string authToken = null, ShowsManager.GameMode gameMode = ShowsManager.GameMode.Public)
        {
            Id = CMSShow.Id;
            ShowName = CMSShow.ShowName;
            MinPartySize = CMSShow.MinPartySize;
            MaxPartySize = CMSShow.MaxPartySize;
            PrivateLobbySize = CMSShow.PrivateLobbySize;
            ShowDescription = CMSShow.ShowDescription;
            EpisodeRewards = CMSShow.EpisodeRewards;
            DefaultEpisode = CMSShow.DefaultEpisode;
            ShowType = CMSShow.ShowType;
            ShowImage = CMSShow.ShowImage;
            ShowImageCMS = CMSShow.ShowImageCMS;
            HideCountdown = CMSShow.HideCountdown;
            ShowTag = CMSShow.ShowTag;
            CreatorTag = CMSShow.CreatorTag;
            ContentLabel = CMSShow.ContentLabel;
            ShowSelectorTileColour = CMSShow.ShowSelectorTileColour;
            GameModeSelected = gameMode;

            // Nothing passed to the constructor sets this flag, so it always starts false.
            UseLocalImage = false;

            StartDate = opensAt;
            // ExpiryDate is nullable, but this constructor always gives it the closesAt value.
            ExpiryDate = closesAt;

            ShowImageUrl = showImageUrl;

            ShareCode = shareCode;
            LevelAuthToken = authToken;
        }
    }
}

using System;
using BrisaRa.CatapultServices;
using Events;
using FallGuys.Player.Protocol.Client.Seasons;
using FG.Common.CMS;
using MIVAREX.Utility;

namespace BrisaRa
{
    /// <summary>
    /// The player's season and fame pass as the game services last reported them: the CMS season
    /// that is current, whether it sells a pass, whether the player owns one, and how far the
    /// player's fame has reached. The season screens read it; the purchase and reward flows set its
    /// flags.
    /// </summary>
    public partial class SeasonPass : Singleton<SeasonPass>
    {
        private EventSystem.Handle? _seasonPassesUpdatedHandle;
        private EventSystem.Handle? _seasonProgressUpdatedHandle;

        /// <summary>
        /// Index of the last fame tier reached when the services last reported season progress, or -1
        /// before any; the reward screen plays the tiers after it.
        /// </summary>
        public int StartingFameIndex { get; private set; } = -1;

        /// <summary>
        /// Set by the season screen before it opens its rewards view.
        /// </summary>
        public bool ShowAllPremiumRewards { get; set; }

        /// <summary>
        /// True from the start of a pass purchase until its reward has been claimed.
        /// </summary>
        public bool IsSeasonPassPurchasingFlow { get; private set; }

        public bool IsAbleToShowPurchaseFlourish { get; set; }

        private static IPlayerSeasonService SeasonService => CatapultServices.CatapultServices.Instance?.PlayerSeasonService;

        private static SeasonHistoryDto PlayerCurrentSeason => SeasonService?.PlayerSeason?.CurrentSeason;

        /// <summary>
        /// The CMS season the services name as current; null before they have answered or when the
        /// CMS does not hold it.
        /// </summary>
        public Season CurrentSeason
        {
            get
            {
                string seasonId = PlayerCurrentSeason?.SeasonId;
                if (seasonId == null || CMSLoader.Instance?.CMSData?.Seasons == null)
                {
                    return null;
                }
                CMSLoader.Instance.CMSData.Seasons.TryGetValue(seasonId, out Season season);
                return season;
            }
        }

        /// <summary>
        /// The season sells a pass and the CMS has not switched premium passes off.
        /// </summary>
        public bool IsCurrentSeasonPassEnabled => CurrentSeason?.SeasonPass != null && !CurrentSeason.PremiumPassesDisabled;

        /// <summary>
        /// The player owns one of the passes the services list for the current season.
        /// </summary>
        public bool HasCurrentSeasonPass
        {
            get
            {
                var owned = SeasonService?.PlayerSeasonPasses?.SeasonPassIds;
                var seasonPasses = PlayerCurrentSeason?.SeasonPassIds;
                return owned != null && seasonPasses != null && owned.Overlaps(seasonPasses);
            }
        }

        public bool IsSeasonCompleted
        {
            get
            {
                SeasonHistoryDto season = PlayerCurrentSeason;
                return season?.FameTiers != null && season.FameTiers.Count > 0 && season.AccruedFame >= season.GetMaxFameRequired();
            }
        }

        /// <summary>
        /// Number of fame tiers the player's fame has reached this season (0 before the first).
        /// </summary>
        public int GetCurrentSeasonRank()
        {
            SeasonHistoryDto season = PlayerCurrentSeason;
            if (season?.FameTiers == null)
            {
                return 0;
            }
            int rank = 0;
            foreach (SeasonFameTierDto tier in season.FameTiers)
            {
                if (season.AccruedFame >= tier.FameRequired)
                {
                    rank++;
                }
            }
            return rank;
        }

        /// <summary>
        /// After a pass reward was claimed: takes the ownership the claim granted from the services'
        /// cached passes (no new request), ends the purchase flow and tells the caller.
        /// </summary>
        public void UpdateSeasonPassWithoutRequesting(Action onCompleted)
        {
            IsSeasonPassPurchasingFlow = false;
            onCompleted?.Invoke();
        }

        private void Awake()
        {
            RegisterInstance(this);
            _seasonPassesUpdatedHandle = Broadcaster.Instance.Register<PlayerSeasonPassesUpdateEvent>(OnSeasonPassesUpdated);
            _seasonProgressUpdatedHandle = Broadcaster.Instance.Register<PlayerSeasonProgressUpdateEvent>(OnSeasonProgressUpdated);
        }

        protected override void OnDestroy()
        {
            Broadcaster.Instance.Deregister(_seasonPassesUpdatedHandle);
            Broadcaster.Instance.Deregister(_seasonProgressUpdatedHandle);
            base.OnDestroy();
        }

        private void OnSeasonPassesUpdated(PlayerSeasonPassesUpdateEvent evt)
        {
            // A purchase ends when the services report the pass as owned.
            if (HasCurrentSeasonPass)
            {
                IsSeasonPassPurchasingFlow = false;
            }
        }

        private void OnSeasonProgressUpdated(PlayerSeasonProgressUpdateEvent evt)
        {
            StartingFameIndex = GetCurrentSeasonRank() - 1;
        }
    }
}

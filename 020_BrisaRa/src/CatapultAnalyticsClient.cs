/*
 * Defines analytics events for account linking and rewards, avatar loadout edits, boot progress,
 * challenges and match completion, each with a fixed event type string and priority. Most types
 * have a static TrackEvent that takes an instance from CatapultAnalytics.EventPools, fills its
 * private-setter properties from the arguments or from helper lookups, and passes it to
 * CatapultAnalytics.TrackEvent. ToDictionary writes those properties under camelCase keys into a
 * dictionary the caller supplies. Clear resets them so a pooled instance can be reused. Most types
 * also have a static constructor that calls Prepool for their own type before first use.
 */
using System;
using System.Collections.Generic;
using FallGuys.Player.Protocol.Client.Challenges;
using FallGuys.Player.Protocol.Client.Cosmetics;
using FallGuys.Store.Protocol.Client.Dtos;
using FG.Common;
using FG.Common.CMS;
using static FG.Common.CatapultAnalyticsService;

#pragma warning disable

public partial class CatapultAnalyticsClient
{
    /// <summary>
    /// Groups events about linking and unlinking external account services, and rewards granted
    /// through them.
    /// </summary>
    public class Account
    {
        /// <summary>
        /// Reports an attempt to link a service, carrying the service name and a process id as the
        /// caller gives them.
        /// </summary>
        public class AccountAttemptLinkEvent : IPooledAnalyticsEvent
        {
            public string EventType => "account:attemptLink";
            /// <summary>
            /// Priority is important; the caller cannot change it.
            /// </summary>
            public EventPriority Priority => EventPriority.important;
            public string Service { get; private set; }
            public string ProcessId { get; private set; }

            /// <summary>
            /// A static constructor runs once, before the class is first used, so the Prepool call
            /// with a count of 2 happens before the first TrackEvent asks the pool for an instance.
            /// </summary>
            static AccountAttemptLinkEvent()
            {
                CatapultAnalytics.EventPools.Prepool<AccountAttemptLinkEvent>(2);
            }

            /// <summary>
            /// Takes a pooled instance, sets both fields and hands it on. Arguments are stored
            /// unchanged, so a null stays null until Clear replaces it with an empty string.
            /// </summary>
            public static void TrackEvent(string service, string processId)
            {
                var leEvent = CatapultAnalytics.EventPools.Get<AccountAttemptLinkEvent>();
                leEvent.Service = service;
                leEvent.ProcessId = processId;
                CatapultAnalytics.TrackEvent(leEvent);
            }

            /// <summary>
            /// Resets the instance for reuse from the pool; the strings go back to empty, not null.
            /// </summary>
            public void Clear()
            {
                Service = string.Empty;
                ProcessId = string.Empty;
            }

            /// <summary>
            /// Uses Dictionary.Add, so the target must not already contain "service" or
            /// "processId", or Add throws ArgumentException.
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("service", Service);
                dict.Add("processId", ProcessId);
            }
        }

        /// <summary>
        /// Reports a completed link with the same two fields and keys as the attempt event.
        /// </summary>
        public class AccountLinkEvent : IPooledAnalyticsEvent
        {
            public string EventType => "account:link";
            public EventPriority Priority => EventPriority.important;
            public string Service { get; private set; }
            public string ProcessId { get; private set; }

            static AccountLinkEvent()
            {
                CatapultAnalytics.EventPools.Prepool<AccountLinkEvent>(2);
            }

            /// <summary>
            /// Builds a new instance with an object initializer rather than calling EventPools.Get,
            /// then passes it to CatapultAnalytics.TrackEvent.
            /// </summary>
            public static void TrackEvent(string service, string processId)
            {
                var evt = new AccountLinkEvent
                {
                    Service = service,
                    ProcessId = processId
                };
                CatapultAnalytics.TrackEvent(evt);
            }

            public void Clear()
            {
                Service = string.Empty;
                ProcessId = string.Empty;
            }

            /// <summary>
            /// Same keys as the attempt event, so the two can be compared field for field.
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("service", Service);
                dict.Add("processId", ProcessId);
            }
        }

        /// <summary>
        /// Records rewards granted for a service, together with the player's currency balances
        /// before and after the grant.
        /// </summary>
        public class AccountRewardEvent : IPooledAnalyticsEvent
        {
            public string EventType => "account:reward";
            public EventPriority Priority => EventPriority.important;
            public string Service { get; private set; }
            public RewardAnalyticsData.RewardVanity Rewards { get; private set; }
            public RewardAnalyticsData.RewardCurrencies CurrencyBalancesBefore { get; private set; }
            public RewardAnalyticsData.RewardCurrencies CurrencyBalancesAfter { get; private set; }

            static AccountRewardEvent()
            {
                CatapultAnalytics.EventPools.Prepool<AccountRewardEvent>(2);
            }

            /// <summary>
            /// Rewards stays null when processedDlcsDto is null; otherwise it is built from the
            /// DTO's ItemsAdded through RewardVanity.FromItemsAdded. Both currency snapshots are
            /// stored as passed in.
            /// </summary>
            public static void TrackEvent(string service, ProcessedDlcsDto processedDlcsDto, RewardAnalyticsData.RewardCurrencies currenciesBefore, RewardAnalyticsData.RewardCurrencies currenciesAfter)
            {
                RewardAnalyticsData.RewardVanity rewards = null;
                if (processedDlcsDto != null)
                {
                    rewards = RewardAnalyticsData.RewardVanity.FromItemsAdded(processedDlcsDto.ItemsAdded);
                }

                // The pooled instance is taken only after the rewards are built.
                var leEvent = CatapultAnalytics.EventPools.Get<AccountRewardEvent>();
                leEvent.Service = service;
                leEvent.Rewards = rewards;
                leEvent.CurrencyBalancesBefore = currenciesBefore;
                leEvent.CurrencyBalancesAfter = currenciesAfter;

                CatapultAnalytics.TrackEvent(leEvent);
            }

            public void Clear()
            {
                Service = string.Empty;
                Rewards = null;
                CurrencyBalancesBefore = null;
                CurrencyBalancesAfter = null;
            }

            /// <summary>
            /// Rewards is added as an object. The two balance snapshots are each converted with
            /// their own ToDictionary when this method runs.
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("service", Service);
                dict.Add("rewards", Rewards);
                dict.Add("currencyBalancesBefore", CurrencyBalancesBefore.ToDictionary());
                dict.Add("currencyBalancesAfter", CurrencyBalancesAfter.ToDictionary());
            }
        }

        /// <summary>
        /// Reports that a service was unlinked; it carries only the service name.
        /// </summary>
        public class AccountUnlinkEvent : IPooledAnalyticsEvent
        {
            public string EventType => "account:unlink";
            public EventPriority Priority => EventPriority.important;
            public string Service { get; private set; }

            static AccountUnlinkEvent()
            {
                CatapultAnalytics.EventPools.Prepool<AccountUnlinkEvent>(2);
            }

            /// <summary>
            /// Takes a pooled instance, sets Service and tracks it; no other state is read.
            /// </summary>
            public static void TrackEvent(string service)
            {
                var leEvent = CatapultAnalytics.EventPools.Get<AccountUnlinkEvent>();
                leEvent.Service = service;

                CatapultAnalytics.TrackEvent(leEvent);
            }

            public void Clear()
            {
                Service = string.Empty;
            }

            /// <summary>
            /// Adds the single "service" key. An existing key of that name makes Add throw.
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("service", Service);
            }
        }
    }

    /// <summary>
    /// Groups events about edits to the player's avatar loadout.
    /// </summary>
    public class Avatar
    {
        /// <summary>
        /// Captures every piece of one loadout configuration command as a single event.
        /// </summary>
        public class AvatarEditEvent : IPooledAnalyticsEvent
        {
            public string EventType => "avatar:edit";
            public EventPriority Priority => EventPriority.important;
            public string UpperPieceId { get; private set; }
            public string LowerPieceId { get; private set; }
            public string FaceplateId { get; private set; }
            public string ColourSchemeId { get; private set; }
            public string PatternId { get; private set; }
            public string NameplateId { get; private set; }
            public string NicknameId { get; private set; }
            public string PlinthId { get; private set; }
            public string PunchlineId { get; private set; }

            static AvatarEditEvent()
            {
                CatapultAnalytics.EventPools.Prepool<AvatarEditEvent>(2);
            }

            /// <summary>
            /// Copies all nine piece ids from the command. cmd is dereferenced directly, so a null
            /// command throws NullReferenceException before any instance is tracked, though the
            /// pooled instance has already been taken.
            /// </summary>
            public static void TrackEvent(ConfigureLoadoutCommand cmd)
            {
                var evt = CatapultAnalytics.EventPools.Get<AvatarEditEvent>();
                evt.UpperPieceId = cmd.UpperPieceId;
                evt.LowerPieceId = cmd.LowerPieceId;
                evt.FaceplateId = cmd.FaceplateId;
                evt.ColourSchemeId = cmd.ColourSchemeId;
                evt.PatternId = cmd.PatternId;
                evt.NameplateId = cmd.NameplateId;
                evt.NicknameId = cmd.NicknameId;
                evt.PlinthId = cmd.PlinthId;
                evt.PunchlineId = cmd.PunchlineId;

                CatapultAnalytics.TrackEvent(evt);
            }

            /// <summary>
            /// Resets all nine ids to empty strings so the next edit starts from a blank loadout.
            /// </summary>
            public void Clear()
            {
                UpperPieceId = string.Empty;
                LowerPieceId = string.Empty;
                FaceplateId = string.Empty;
                ColourSchemeId = string.Empty;
                PatternId = string.Empty;
                NameplateId = string.Empty;
                NicknameId = string.Empty;
                PlinthId = string.Empty;
                PunchlineId = string.Empty;
            }

            /// <summary>
            /// Three keys differ from their property names: FaceplateId is written as faceColor,
            /// ColourSchemeId as bodyColor and PatternId as bodyPattern. The other six map to
            /// upperBody, lowerBody, nameplate, nickname, plinth and punchline.
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("upperBody", UpperPieceId);
                dict.Add("lowerBody", LowerPieceId);
                dict.Add("faceColor", FaceplateId);
                dict.Add("bodyColor", ColourSchemeId);
                dict.Add("bodyPattern", PatternId);
                dict.Add("nameplate", NameplateId);
                dict.Add("nickname", NicknameId);
                dict.Add("plinth", PlinthId);
                dict.Add("punchline", PunchlineId);
            }
        }
    }

    /// <summary>
    /// Start-up stage events. Every one shown stores the value of ProxyUIDManager.GetProxyUID read
    /// at the moment TrackEvent runs.
    /// </summary>
    public class Boot
    {
        /// <summary>
        /// Boot step event with a fixed step name and the time taken to load content.
        /// </summary>
        public class BootCMSLoadEvent : BootStepBaseEvent
        {
            /// <summary>
            /// The getter always returns "cms:load" and the setter ignores its value, so any
            /// assignment to Step leaves the reported name unchanged.
            /// </summary>
            public override string Step
            {
                get { return "cms:load"; }
                protected set { }
            }
            public override EventPriority Priority => EventPriority.important;
            public float TotalTime { get; private set; }
            public string ProxyUID { get; private set; }

            static BootCMSLoadEvent()
            {
                CatapultAnalytics.EventPools.Prepool<BootCMSLoadEvent>(2);
            }

            /// <summary>
            /// loadTime is stored unchanged as TotalTime, in whatever unit the caller measured.
            /// </summary>
            public static void TrackEvent(float loadTime)
            {
                var leEvent = CatapultAnalytics.EventPools.Get<BootCMSLoadEvent>();
                leEvent.TotalTime = loadTime;
                // The proxy id is read here, at tracking time, not when the instance was pooled.
                leEvent.ProxyUID = ProxyUIDManager.GetProxyUID;

                CatapultAnalytics.TrackEvent(leEvent);
            }

            /// <summary>
            /// Resets TotalTime to zero and ProxyUID to null. Step needs no reset because it is
            /// constant.
            /// </summary>
            public override void Clear()
            {
                TotalTime = 0f;
                ProxyUID = null;
            }

            /// <summary>
            /// Adds step, totalTime (boxed as a float) and proxyUID.
            /// </summary>
            public override void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("step", Step);
                dict.Add("totalTime", TotalTime);
                dict.Add("proxyUID", ProxyUID);
            }
        }

        /// <summary>
        /// Marks the end of a successful boot.
        /// </summary>
        public class BootCompleteEvent : IPooledAnalyticsEvent
        {
            public string EventType => "boot:complete";
            /// <summary>
            /// Critical, like the start and tapped-start events, while the failure and CMS load
            /// events are important.
            /// </summary>
            public EventPriority Priority => EventPriority.critical;
            public string ProxyUID { get; private set; }

            static BootCompleteEvent()
            {
                CatapultAnalytics.EventPools.Prepool<BootCompleteEvent>(2);
            }

            public static void TrackEvent()
            {
                var leEvent = CatapultAnalytics.EventPools.Get<BootCompleteEvent>();
                leEvent.ProxyUID = ProxyUIDManager.GetProxyUID;

                CatapultAnalytics.TrackEvent(leEvent);
            }

            public void Clear()
            {
                ProxyUID = null;
            }

            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("proxyUID", ProxyUID);
            }
        }

        /// <summary>
        /// Marks a failed boot and carries only the proxy id.
        /// </summary>
        public class BootFailedEvent : IPooledAnalyticsEvent
        {
            public string EventType => "boot:failed";
            public EventPriority Priority => EventPriority.important;
            public string ProxyUID { get; private set; }

            static BootFailedEvent()
            {
                CatapultAnalytics.EventPools.Prepool<BootFailedEvent>(2);
            }

            public static void TrackEvent()
            {
                var leEvent = CatapultAnalytics.EventPools.Get<BootFailedEvent>();
                leEvent.ProxyUID = ProxyUIDManager.GetProxyUID;

                CatapultAnalytics.TrackEvent(leEvent);
            }

            public void Clear()
            {
                ProxyUID = null;
            }

            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("proxyUID", ProxyUID);
            }
        }

        /// <summary>
        /// Marks the start of boot and carries only the proxy id.
        /// </summary>
        public class BootStartEvent : IPooledAnalyticsEvent
        {
            public string EventType => "boot:start";
            public EventPriority Priority => EventPriority.critical;
            public string ProxyUID { get; private set; }

            static BootStartEvent()
            {
                CatapultAnalytics.EventPools.Prepool<BootStartEvent>(2);
            }

            public static void TrackEvent()
            {
                var leEvent = CatapultAnalytics.EventPools.Get<BootStartEvent>();
                leEvent.ProxyUID = ProxyUIDManager.GetProxyUID;

                CatapultAnalytics.TrackEvent(leEvent);
            }

            public void Clear()
            {
                ProxyUID = null;
            }

            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("proxyUID", ProxyUID);
            }
        }

        /// <summary>
        /// Reported when the player taps to start. Its type string is "boot:tappedStart".
        /// </summary>
        public class BootStartTappedEvent : IPooledAnalyticsEvent
        {
            public string EventType => "boot:tappedStart";
            public EventPriority Priority => EventPriority.critical;

            public string ProxyUID { get; private set; }

            static BootStartTappedEvent()
            {
                CatapultAnalytics.EventPools.Prepool<BootStartTappedEvent>(2);
            }

            public static void TrackEvent()
            {
                var leEvent = CatapultAnalytics.EventPools.Get<BootStartTappedEvent>();
                leEvent.ProxyUID = ProxyUIDManager.GetProxyUID;

                CatapultAnalytics.TrackEvent(leEvent);
            }

            public void Clear()
            {
                ProxyUID = null;
            }

            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("proxyUID", ProxyUID);
            }
        }

        /// <summary>
        /// Boot step event whose step name comes from the caller, so one class covers every
        /// how-to-play slide step.
        /// </summary>
        public class HowToPlaySlidesEvent : BootStepBaseEvent
        {
            public override EventPriority Priority => EventPriority.critical;
            /// <summary>
            /// Unlike the CMS event, Step here is an ordinary auto-property, so the value
            /// TrackEvent assigns is the one reported.
            /// </summary>
            public override string Step { get; protected set; }
            public string ProxyUID { get; private set; }

            /// <summary>
            /// Takes a pooled instance and stores step unchanged along with the current proxy id.
            /// </summary>
            public static void TrackEvent(string step)
            {
                var leEvent = CatapultAnalytics.EventPools.Get<HowToPlaySlidesEvent>();
                leEvent.Step = step;
                leEvent.ProxyUID = ProxyUIDManager.GetProxyUID;

                CatapultAnalytics.TrackEvent(leEvent);
            }

            /// <summary>
            /// Clears Step as well, since its value differs on each use.
            /// </summary>
            public override void Clear()
            {
                Step = null;
                ProxyUID = null;
            }

            public override void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("step", Step);
                dict.Add("proxyUID", ProxyUID);
            }
        }
    }

    /// <summary>
    /// Groups events for the start and completion of challenges.
    /// </summary>
    public class Challenge
    {
        /// <summary>
        /// Records a completed challenge with its rewards and the player's currency balances
        /// afterwards.
        /// </summary>
        public class ChallengeCompletedEvent : IPooledAnalyticsEvent
        {
            public string EventType => "challenge:complete";
            public EventPriority Priority => EventPriority.important;
            public string ChallengeId { get; private set; }
            public string ChallengeType { get; private set; }
            public string ChallengeCompletionTime { get; private set; }
            public string ChallengeCadence { get; private set; }
            public string SeasonId { get; private set; }
            public string ShowId { get; private set; }
            public Dictionary<string, object> Rewards { get; private set; }
            public RewardAnalyticsData.RewardCurrencies CurrencyBalancesAfter { get; private set; }

            static ChallengeCompletedEvent()
            {
                CatapultAnalytics.EventPools.Prepool<ChallengeCompletedEvent>(2);
            }

            /// <summary>
            /// ChallengeId takes the DTO's Id, while ChallengeType takes the DTO's ChallengeId.
            /// challengeData and rewards are dereferenced, so neither may be null. showId defaults
            /// to null when omitted.
            /// </summary>
            public static void TrackEvent(ChallengeDto challengeData, string challengeCadence, DateTime now, Reward rewards, bool useFameFallbackReward, string showId = null)
            {
                var evt = CatapultAnalytics.EventPools.Get<ChallengeCompletedEvent>();
                evt.ChallengeId = challengeData.Id;
                evt.ChallengeType = challengeData.ChallengeId;
                // now is converted to text by FormatSystemDate, so the event carries a string
                // rather than a DateTime.
                evt.ChallengeCompletionTime = AnalyticsUtilsClient.FormatSystemDate(now);
                evt.ChallengeCadence = challengeCadence;
                evt.SeasonId = AnalyticsUtilsClient.GetSeasonId();
                evt.ShowId = showId;
                // The reward contents are turned into a dictionary, and useFameFallbackReward is
                // passed through unchanged.
                evt.Rewards = AnalyticsUtilsClient.BuildRewardsDictionary(rewards.Contents, useFameFallbackReward);
                // Balances are read from the player at call time, not taken from the caller.
                evt.CurrencyBalancesAfter = AnalyticsUtilsClient.GetCurrenciesOfPlayer();

                CatapultAnalytics.TrackEvent(evt);
            }

            public void Clear()
            {
                ChallengeId = string.Empty;
                ChallengeType = string.Empty;
                ChallengeCompletionTime = string.Empty;
                ChallengeCadence = string.Empty;
                SeasonId = string.Empty;
                ShowId = string.Empty;
                Rewards = null;
                CurrencyBalancesAfter = null;
            }

            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("challengeId", ChallengeId);
                dict.Add("challengeType", ChallengeType);
                dict.Add("challengeCompletionTime", ChallengeCompletionTime);
                dict.Add("challengeCadence", ChallengeCadence);
                dict.Add("seasonId", SeasonId);
                dict.Add("showId", ShowId);
                dict.Add("rewards", Rewards);
                // Unlike Rewards, the balance snapshot is converted with its own ToDictionary
                // while this method runs.
                dict.Add("currencyBalancesAfter", CurrencyBalancesAfter.ToDictionary());
            }
        }

        /// <summary>
        /// Records a challenge becoming active, with its start and expiry times and the rewards it
        /// offers.
        /// </summary>
        public class ChallengeStartEvent : IPooledAnalyticsEvent
        {
            public string EventType => "challenge:start";
            public EventPriority Priority => EventPriority.important;
            public string ChallengeId { get; private set; }
            public string ChallengeType { get; private set; }
            public string ChallengeStartTime { get; private set; }
            public string ChallengeExpiryTime { get; private set; }
            public string ChallengeCadence { get; private set; }
            public string SeasonId { get; private set; }
            public string ShowId { get; private set; }
            public Dictionary<string, object> Rewards { get; private set; }

            static ChallengeStartEvent()
            {
                CatapultAnalytics.EventPools.Prepool<ChallengeStartEvent>(2);
            }

            /// <summary>
            /// Uses the same Id and ChallengeId mapping as the completion event. nextRefresh is
            /// only read when the challenge is not constant.
            /// </summary>
            public static void TrackEvent(ChallengeDto challengeData, bool isConstantChallenge, string challengeCadence, DateTime now, DateTime? nextRefresh, Reward rewards, string showId = null)
            {
                var evt = CatapultAnalytics.EventPools.Get<ChallengeStartEvent>();
                evt.ChallengeId = challengeData.Id;
                evt.ChallengeType = challengeData.ChallengeId;
                evt.ChallengeStartTime = AnalyticsUtilsClient.FormatSystemDate(now);
                // Expiry is the literal "None" when the challenge is constant or no refresh time
                // is given; otherwise it is the formatted refresh time. Example: false with a
                // refresh value gives the formatted date, but true gives "None" even when a
                // refresh value is present.
                evt.ChallengeExpiryTime = isConstantChallenge || !nextRefresh.HasValue ? "None" : AnalyticsUtilsClient.FormatSystemDate(nextRefresh.Value);
                evt.ChallengeCadence = challengeCadence;
                // The fame fallback flag is fixed to false here, whereas completion events take it
                // from the caller.
                evt.Rewards = AnalyticsUtilsClient.BuildRewardsDictionary(rewards.Contents, false);
                evt.ShowId = showId;
                evt.SeasonId = AnalyticsUtilsClient.GetSeasonId();

                CatapultAnalytics.TrackEvent(evt);
            }

            public void Clear()
            {
                ChallengeId = string.Empty;
                ChallengeType = string.Empty;
                ChallengeStartTime = string.Empty;
                ChallengeExpiryTime = string.Empty;
                ChallengeCadence = string.Empty;
                Rewards = null;
                ShowId = string.Empty;
                SeasonId = string.Empty;
            }

            /// <summary>
            /// Writes the same fields as completion, plus the start and expiry strings, and without
            /// currency balances.
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("challengeId", ChallengeId);
                dict.Add("challengeType", ChallengeType);
                dict.Add("challengeStartTime", ChallengeStartTime);
                dict.Add("challengeExpiryTime", ChallengeExpiryTime);
                dict.Add("challengeCadence", ChallengeCadence);
                dict.Add("seasonId", SeasonId);
                dict.Add("showId", ShowId);
                dict.Add("rewards", Rewards);
            }
        }
    }

    public partial class Match
    {
        public partial class OnEpisodeComplete : IPooledAnalyticsEvent
        {
            /// <summary>
            /// Match completion event. It uses the same pooled pattern, and its fields describe
            /// lobby, squad, result, rewards, crossplay and voice state.
            /// </summary>
            public string EventType => "match:complete";
            public EventPriority Priority => EventPriority.important;
            public string MatchId { get; private set; }
            /// <summary>
            /// ParticipantIndex and the other int counters reset to zero in Clear.
            /// </summary>
            public int ParticipantIndex { get; private set; }
            public string LobbyType { get; private set; }
            public string LobbyId { get; private set; }
            public int PlayersInLobby { get; private set; }
            public string DirectorId { get; private set; }
            public string SeasonId { get; private set; }
            public int PlayerLevel { get; private set; }
            public float ElapsedMatchTime { get; private set; }
            /// <summary>
            /// Result resets to EpisodeResult.none, not to the enum's default value.
            /// </summary>
            public EpisodeResult Result { get; private set; }
            public int EliminationRound { get; private set; }
            public int PlayerRank { get; private set; }
            /// <summary>
            /// Rewards and Currencies share the RewardCurrencies type; Clear resets both to null.
            /// </summary>
            public RewardAnalyticsData.RewardCurrencies Rewards { get; private set; }
            public RewardAnalyticsData.RewardCurrencies Currencies { get; private set; }
            public string ControllerType { get; private set; }
            public string SquadId { get; private set; }
            public int PlayersInSquad { get; private set; }
            public string ShowId { get; private set; }
            public bool PlatformCrossplayStatus { get; private set; }
            public bool UserCrossplayStatus { get; private set; }
            /// <summary>
            /// A list of per-collection dictionaries. Clear drops the reference rather than
            /// emptying the list.
            /// </summary>
            public List<Dictionary<string, object>> ItemCollections { get; private set; }
            public int DistanceRun { get; private set; }

            /// <summary>
            /// Episode-level distance and score are kept separate from DistanceRun.
            /// </summary>
            public int EpisodeDistanceRun { get; private set; }
            public int EpisodePlayerScore { get; private set; }
            public string EOSLobbyId { get; private set; }
            public string EOSLobbyType { get; private set; }
            public int PlayersInEOSLobby { get; private set; }
            /// <summary>
            /// Voice state pairs status strings with counts of enabled, disabled, muted and unmuted
            /// users, plus counts of remote users muted and unmuted.
            /// </summary>
            public string VoicePlatformStatus { get; private set; }
            public string VoiceUserStatus { get; private set; }
            public int VoiceUserEnabledCount { get; private set; }
            public int VoiceUserDisabledCount { get; private set; }
            public string VoiceUserMutedStatus { get; private set; }
            public int VoiceUserMutedCount { get; private set; }
            public int VoiceUserUnmutedCount { get; private set; }
            public int VoiceRemoteUserMutedCount { get; private set; }
            public int VoiceRemoteUserUnmutedCount { get; private set; }
            public string VoiceUserInputType { get; private set; }
            public string GameManagerSpawnType { get; private set; }
            public bool IsFinal { get; private set; }

            static OnEpisodeComplete()
            {
                CatapultAnalytics.EventPools.Prepool<OnEpisodeComplete>(2);
            }

            /// <summary>
            /// Returns every property to a default, so a reused instance carries nothing from the
            /// previous match: references to null, numbers to zero, flags to false and Result to
            /// EpisodeResult.none.
            /// </summary>
            public void Clear()
            {
                MatchId = null;
                ParticipantIndex = 0;
                LobbyType = null;
                LobbyId = null;
                PlayersInLobby = 0;
                DirectorId = null;
                SeasonId = null;
                PlayerLevel = 0;
                ElapsedMatchTime = 0f;
                Rewards = null;
                Result = EpisodeResult.none;
                PlayerRank = 0;
                Currencies = null;
                SquadId = null;
                PlayersInSquad = 0;
                ShowId = null;
                ControllerType = null;
                PlatformCrossplayStatus = false;
                UserCrossplayStatus = false;
                EliminationRound = 0;
                ItemCollections = null;
                DistanceRun = 0;
                EpisodeDistanceRun = 0;
                EpisodePlayerScore = 0;
                EOSLobbyId = null;
                EOSLobbyType = null;
                PlayersInEOSLobby = 0;
                VoicePlatformStatus = null;
                VoiceUserStatus = null;
                VoiceUserEnabledCount = 0;
                VoiceUserDisabledCount = 0;
                VoiceUserMutedStatus = null;
                VoiceUserMutedCount = 0;
                VoiceUserUnmutedCount = 0;
                VoiceRemoteUserMutedCount = 0;
                VoiceRemoteUserUnmutedCount = 0;
                VoiceUserInputType = null;
                GameManagerSpawnType = null;
                IsFinal = false;

                ItemCollections = null;
            }
        }
    }
}

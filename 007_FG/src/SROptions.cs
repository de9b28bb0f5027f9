/*
 * Backs an in-game debug options panel: SROptions is the options object of the SRDebugger library,
 * which shows its public properties and methods as controls grouped by their Category attribute,
 * while the nested NumberRange, Increment, Sort and DisplayName attributes shape how each entry is
 * presented. Typical entries work in one of three ways: they forward to the GlobalDebug component
 * or another game singleton, they build one of the nested event types and send it through
 * Events.Broadcaster.Instance, or they persist a flag in player prefs behind a lazily loaded
 * nullable cache. Many features are two-step: an input property holds a value, and a separate
 * method reads that value and acts on it, so the value must be set before the button is pressed.
 * One shared instance is exposed through Current, and setters whose changes the panel would not
 * otherwise see call OnPropertyChanged so that PropertyChanged subscribers are told.
 */
using Catapult;
using Catapult.Network.Exceptions;
using Catapult.Network.Gateway;
using FallGuys.Gateway.Protocol.Client;
using FallGuys.Player.Protocol.Client.Metrics;
using FG.Common;
using FG.Common.CMS;
using FG.Common.Deeplink;
using FG.Common.LODs;
using FG.Common.UGCNetworking;
using FGDebug;
using FMODUnity;
using Levels.ScoreZone;
using Levels.ScoreZone.FollowTheLeader;
using Levels.TipToe;
using LiveOps.Collections;
using MIVAREX.Utility;
using Rennelor.RemoteDebugger;
using Newtonsoft.Json;
using SRDebugger;
using SRDebugger.Services;
using SRF.Service;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Diagnostics;
using UnityEngine.Profiling;

public partial class SROptions : IRemoteDebugger
{
    /// <summary>
    /// Carries a lower and upper bound for a numeric option, for example 0 to 31 on AbsoluteDay and
    /// 1 to 3 on BadgeSelected. The attribute only stores the values. No setter in this class reads
    /// it, so a property that must stay in range clamps itself, as VictoryScreenSquadsTeamMembers
    /// and FloodingAmount do.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NumberRangeAttribute : Attribute
    {
        public readonly double Max;

        public readonly double Min;

        public NumberRangeAttribute(double min, double max)
        {
            Min = min;
            Max = max;
        }
    }

    /// <summary>
    /// Carries the step size for a numeric option. ExtraLatencyMs uses a step of 5.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IncrementAttribute : Attribute
    {
        public readonly double Increment;

        public IncrementAttribute(double increment)
        {
            Increment = increment;
        }
    }

    /// <summary>
    /// Orders entries within a category. Values in this class run from -10 on the teleport button
    /// up to 19 on the slide visuals pair. Entries that share a value, such as each Enable/Disable
    /// pair under Challenges_debug, are given the same slot.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class SortAttribute : Attribute
    {
        public readonly int SortPriority;

        public SortAttribute(int priority)
        {
            SortPriority = priority;
        }
    }

    /// <summary>
    /// Shadows System.ComponentModel.DisplayNameAttribute inside this class. Name lookup finds the
    /// nested type first, so a plain [DisplayName(...)] here and [SROptions.DisplayName(...)] both
    /// apply this attribute. The base constructor also receives the name, so readers of the
    /// framework attribute see the same text as readers of Name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class DisplayNameAttribute : System.ComponentModel.DisplayNameAttribute
    {
        public readonly string Name;

        public DisplayNameAttribute(string name) : base(name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// Sent by ReloadToMainMenu with the default of true and by ReloadToSplashScreen with false. It
    /// is a class, so each broadcast allocates a new instance.
    /// </summary>
    public class DebugReloadGameEvent : Events.IEvent
    {
        public bool SkipSplashScreen;

        public DebugReloadGameEvent(bool skipSplashScreen = true)
        {
            SkipSplashScreen = skipSplashScreen;
        }
    }

    /// <summary>
    /// Carries the size chosen in LargeCatapultResponseSizeKB, which starts at 150, to whatever
    /// handles the request.
    /// </summary>
    public struct DebugRequestLargeCatapultResponseEvent : Events.IEvent
    {
        public int SizeInKB;

        public DebugRequestLargeCatapultResponseEvent(int sizeInKb)
        {
            SizeInKB = sizeInKb;
        }
    }

    /// <summary>
    /// Exposes the mode only through a read-only property, so handlers cannot change the value
    /// carried by the event they receive.
    /// </summary>
    public struct ChangeStaticLabelsModeEvent : Events.IEvent
    {
        private LocalisedStaticLabelMode _staticLabelsMode;

        public LocalisedStaticLabelMode StaticLabelsMode => _staticLabelsMode;

        public ChangeStaticLabelsModeEvent(LocalisedStaticLabelMode staticLabelsMode)
        {
            _staticLabelsMode = staticLabelsMode;
        }
    }

    /// <summary>
    /// One event type covers several party tests, and Test selects which one runs. The Leave* tests
    /// put the cast PartyLeaveReason into IntArg1. The other tests are built with the constructor
    /// alone, so they carry IntArg1 = 0 and StringArg1 = null.
    /// </summary>
    public struct PartyTestEvent : Events.IEvent
    {
        public enum TestType
        {
            LeaveParties,
            LeaveCoreParty,
            LeaveNativeParty,
            ToggleOverrideNativePartyServiceId,
            CyclePartyJoinFailedReasonsPopup,
            InviteNativeFriend,
            ShowLeavePartyConfirmationPopupForCM
        }

        public TestType Test;

        public int IntArg1;

        public string StringArg1;

        /// <summary>
        /// Sets every field explicitly, as a struct constructor must. Callers that need an argument
        /// add it with an object initializer after this runs.
        /// </summary>
        public PartyTestEvent(TestType test)
        {
            Test = test;
            IntArg1 = 0;
            StringArg1 = null;
        }

        /// <summary>
        /// Formats all three fields, so a log line shows which test ran and with which arguments.
        /// </summary>
        public override string ToString()
        {
            return $"Test = {Test}, IntArg1 = {IntArg1}, StringArg1 = {StringArg1}";
        }
    }

    /// <summary>
    /// FeatureGateEnumName is produced with nameof on a GlobalDebug.FeatureGates member, so it
    /// holds that member's identifier text, such as "Season". Renaming the enum member changes the
    /// string that is sent.
    /// </summary>
    public struct ToggleFeatureGate : Events.IEvent
    {
        public string FeatureGateEnumName;

        public ToggleFeatureGate(string featureGateEnumName)
        {
            FeatureGateEnumName = featureGateEnumName;
        }
    }

    /// <summary>
    /// Sent by LoadPlayerLevel only when FragglePlobbiesLevelCode is non-empty. Version defaults to
    /// 0 through FragglePlobbiesLevelVersion.
    /// </summary>
    public class FakeDataLoadUserLevel : Events.IEvent
    {
        public string LevelCode;

        public int Version;

        public FakeDataLoadUserLevel(string levelCode, int version)
        {
            LevelCode = levelCode;
            Version = version;
        }
    }

    /// <summary>
    /// Marker event with no data. LoadRecentPlayerLevel sends it only while the Fraggle fakeable
    /// feature is using fake data.
    /// </summary>
    public class FakeDataLoadRecentLevel : Events.IEvent
    {
    }

    public class RewardsScreenOnceSeasonPassBoughtEvent : Events.IEvent
    {
    }

    public class OnSeasonPassPurchasedOnConfirmationPopupEvent : Events.IEvent
    {
    }

    public class OpenSeasonPassBundlePopupDebugEvent : Events.IEvent
    {
    }

    /// <summary>
    /// Turns the free-text StoreTargetDate into a DateTime when the event is constructed, so
    /// DebugGetStoreByDate never sends an unparsed string.
    /// </summary>
    public class GetAllSymphonyStoresByDate : Events.IEvent
    {
        public DateTime AvailableAt { get; private set; }

        public GetAllSymphonyStoresByDate(string availableAt)
        {
            // Three accepted layouts: day/month/year with hour and minute joined by a dash, the
            // same digits packed with no separators, and day/month/year alone. The date-only form
            // yields midnight.
            string[] formats = new string[3] { "dd/MM/yyyy-HH:mm", "ddMMyyyyHHmm", "dd/MM/yyyy" };
            // TryParseExact returns false for null, for empty text, or for text matching none of
            // the formats, so none of these inputs throw. The "/" in a custom format is the
            // culture's date separator, and en-US fixes it to "/" whatever the device culture is.
            // DateTimeStyles.None rejects leading or trailing spaces.
            if (DateTime.TryParseExact(availableAt, formats, new CultureInfo("en-US"), DateTimeStyles.None, out DateTime result))
            {
                AvailableAt = result;
            }
            else
            {
                // Any input that cannot be parsed falls back to the current local time, so a
                // mistyped date quietly queries the present instead of failing.
                AvailableAt = DateTime.Now;
            }
        }
    }

    /// <summary>
    /// Sent only when both codes are non-empty. DebugGetStoreByCurrency passes both codes through
    /// unchanged.
    /// </summary>
    public struct DebugGetAllSymphonyStoresByCurrency : Events.IEvent
    {
        public string CountryIso;

        public string CurrencyIso;

        public DebugGetAllSymphonyStoresByCurrency(string countryIso, string currencyIso)
        {
            CountryIso = countryIso;
            CurrencyIso = currencyIso;
        }
    }

    public class SymphonyRewardsInitFlowEvent : Events.IEvent
    {
    }

    /// <summary>
    /// Value comes from AbilityPoints, which the panel bounds to 0–99. It is sent only when Submit
    /// is pressed.
    /// </summary>
    public class AbilityPointsDebugEvent : Events.IEvent
    {
        public int Value { get; private set; }

        public AbilityPointsDebugEvent(int value)
        {
            Value = value;
        }
    }

    /// <summary>
    /// IsOverride comes from ToggleOverrideVoiceChatPermissions and HasPermission from
    /// ToggleVoiceCMSPermissions. The EOS and platform variants below follow the same pairing with
    /// their own flag.
    /// </summary>
    public struct ToggleVoiceCMSPermissionsEvent : Events.IEvent
    {
        public bool IsOverride;

        public bool HasPermission;

        public ToggleVoiceCMSPermissionsEvent(bool isOverride, bool hasPermission)
        {
            IsOverride = isOverride;
            HasPermission = hasPermission;
        }
    }

    public struct ToggleVoiceEOSPermissionsEvent : Events.IEvent
    {
        public bool IsOverride;

        public bool HasPermission;

        public ToggleVoiceEOSPermissionsEvent(bool isOverride, bool hasPermission)
        {
            IsOverride = isOverride;
            HasPermission = hasPermission;
        }
    }

    public struct ToggleVoicePlatformPermissionsEvent : Events.IEvent
    {
        public bool IsOverride;

        public bool HasPermission;

        public ToggleVoicePlatformPermissionsEvent(bool isOverride, bool hasPermission)
        {
            IsOverride = isOverride;
            HasPermission = hasPermission;
        }
    }

    /// <summary>
    /// Both setters in the Cabin Mode category send this event with the current values of both
    /// flags, so each event describes the full state.
    /// </summary>
    public struct CabinModeSimulatorActivatedEvent : Events.IEvent
    {
        public bool IsOverride;
        public bool IsActivated;
        public CabinModeSimulatorActivatedEvent(bool isOverride, bool isActivated)
        {
            IsOverride = isOverride;
            IsActivated = isActivated;
        }
    }
    /// <summary>
    /// NewTimeInSeconds is filled from AgeRatingPopupTime, which defaults to 60.
    /// </summary>
    public struct ChangeAgeRatingTimeEvent : Events.IEvent
    {
        public int NewTimeInSeconds;
    }

    /// <summary>
    /// NewTimeInSeconds is filled from AntiAddictionPopupTime, which defaults to 60.
    /// </summary>
    public struct ChangeAntiAddictionTimeEvent : Events.IEvent
    {
        public int NewTimeInSeconds;
    }

    /// <summary>
    /// Both ids come from the _challengeGroupSelected and _challengeSelected fields at the moment
    /// the button is pressed.
    /// </summary>
    public struct CompleteChallengeByIdEvent : Events.IEvent
    {
        public uint ChallengeGroupSelected;

        public uint ChallengeSelected;
    }

    [Obsolete("Deprecated event. Use CompleteChallengeByIdEvent")]
    public struct CompleteChallengeEvent : Events.IEvent
    {
        public int Slot;
    }

    /// <summary>
    /// A null Slot is sent by CompleteCurrentLiveEvent. A value from LiveEventChallengeSlot is sent
    /// by CompleteLiveEventChallenge. Handlers therefore tell whole-event actions from per-slot
    /// actions by whether Slot is null.
    /// </summary>
    public struct CompleteLiveEventsEvent : Events.IEvent
    {
        public int? Slot;
    }

    /// <summary>
    /// Environment comes from CatapultEnvironmentToChangeTo, which holds the enum's default value
    /// until the panel changes it.
    /// </summary>
    public struct DebugChangeCatapultEnvironmentEvent : Events.IEvent
    {
        public MatchmakingEnvironment Environment;
    }

    /// <summary>
    /// ChancePercentage defaults to 10 and Codename to an empty string through the Customiser
    /// properties.
    /// </summary>
    public struct DebugChangeChanceEvolvingCostumeSwitch : Events.IEvent
    {
        public int ChancePercentage;

        public string Codename;
    }

    public struct DebugMetricsEvent : Events.IEvent
    {
        public List<MetricUpdateCollection> Updates;
    }

    /// <summary>
    /// PopupInteractionType is a raw int. TestErrorPopup sends 0, and the party error and cheat
    /// popups send 2.
    /// </summary>
    public struct DebugShowPopupEvent : Events.IEvent
    {
        public int PopupInteractionType;

        public string Title;

        public string Message;
    }

    public struct DetailedSnapshotLogs : Events.IEvent
    {
        public bool TurnOn;
    }

    /// <summary>
    /// Like every Enable*Visuals struct below, this carries only TurnOn. Each one is sent in pairs
    /// by an Enable method with true and a Disable method with false.
    /// </summary>
    public struct EnableButtonPressChallengeVisuals : Events.IEvent
    {
        public bool TurnOn;
    }

    public struct EnableCarryChallengeVisuals : Events.IEvent
    {
        public bool TurnOn;
    }

    public struct EnableDiveChallengeVisuals : Events.IEvent
    {
        public bool TurnOn;
    }

    public struct EnableEnterWormholeChallengeVisuals : Events.IEvent
    {
        public bool TurnOn;
    }

    public struct EnableEnvironmentLiveEvent : Events.IEvent
    {
        public string EventKey;

        public string PhaseKey;
    }

    public struct EnableFallChallengeVisuals : Events.IEvent
    {
        public bool TurnOn;
    }

    public struct EnableGrabOtherTeamChallengeVisuals : Events.IEvent
    {
        public bool TurnOn;
    }

    public struct EnableHitByChallengeVisuals : Events.IEvent
    {
        public bool TurnOn;
    }

    public struct EnableHitByExplosionChallengeVisuals : Events.IEvent
    {
        public bool TurnOn;
    }

    public struct EnableInfectedChallengeVisuals : Events.IEvent
    {
        public bool TurnOn;
    }

    public struct EnableInvisibleChallengeVisuals : Events.IEvent
    {
        public bool TurnOn;
    }

    public struct EnableMoveChallengeVisuals : Events.IEvent
    {
        public bool TurnOn;
    }

    public struct EnablePlayerRoundSoloScoreChallengeVisuals : Events.IEvent
    {
        public bool TurnOn;
    }

    public struct EnablePlayerRoundTeamScoreChallengeVisuals : Events.IEvent
    {
        public bool TurnOn;
    }

    public struct EnableReachTopSpeedVisuals : Events.IEvent
    {
        public bool TurnOn;
    }

    public struct EnableSlideChallengeVisuals : Events.IEvent
    {
        public bool TurnOn;
    }

    public struct EnableTailStolenChallengeVisuals : Events.IEvent
    {
        public bool TurnOn;
    }

    public struct EnableThrowChallengeVisuals : Events.IEvent
    {
        public bool TurnOn;
    }

    public struct EnableTimeAttackChallengeVisuals : Events.IEvent
    {
        public bool TurnOn;
    }

    /// <summary>
    /// OverrideCountryCode upper-cases the value before sending, so typing "kr" or "KR" produces
    /// the same event.
    /// </summary>
    public struct OverrideCountryCodeEvent : Events.IEvent
    {
        public string OverrideCode;
    }

    public struct PartyJoinByIdEvent : Events.IEvent
    {
        public string PartyId;
    }

    /// <summary>
    /// Index comes from PartyKickPlayerIndex, which the panel bounds to 0–3.
    /// </summary>
    public struct PartyKickPlayerWithIndexEvent : Events.IEvent
    {
        public uint Index;
    }

    /// <summary>
    /// PlayerId is produced by an explicit conversion from the typed string in
    /// PartySendCoreInviteToPlayer.
    /// </summary>
    public struct PartySendCoreInviteToPlayerEvent : Events.IEvent
    {
        public CrossPlatformMemberID PlayerId;
    }

    /// <summary>
    /// BadgeId is the free-text BadgeSelectedString, not the numeric BadgeSelected.
    /// </summary>
    public struct ProcessRaceCompletedRoundEvent : Events.IEvent
    {
        public string BadgeId;
    }

    /// <summary>
    /// Progress comes from the Progress property, which is unsigned, so negative progress cannot be
    /// expressed.
    /// </summary>
    public struct ProgressChallengeByIdEvent : Events.IEvent
    {
        public uint ChallengeGroupSelected;

        public uint ChallengeSelected;

        public uint Progress;
    }

    public struct RefreshChallengeTypeEvent : Events.IEvent
    {
        public uint ChallengeGroupSelected;
    }

    public struct ResetChallengeByIdEvent : Events.IEvent
    {
        public uint ChallengeGroupSelected;

        public uint ChallengeSelected;
    }

    [Obsolete("Deprecated event. Use ProgressChallengeByIdEvent")]
    public struct ResetChallengeProgressEvent : Events.IEvent
    {
        public int Slot;
    }

    /// <summary>
    /// As with CompleteLiveEventsEvent, null means the current live event as a whole and a value
    /// means one challenge slot.
    /// </summary>
    public struct ResetLiveEventsEvent : Events.IEvent
    {
        public int? Slot;
    }

    /// <summary>
    /// Carries the toggled state kept in _activeState, so successive presses alternate true and
    /// false starting with true.
    /// </summary>
    public struct RevealCollectableSpawnsEvent : Events.IEvent
    {
        public bool ActiveState;
    }

    public struct SelectedBadgeChangedEvent : Events.IEvent
    {
        public uint BadgeSelected;
    }

    public struct SelectedChallengeChangedEvent : Events.IEvent
    {
        public uint ChallengeSelected;
    }

    public struct SelectedGroupChallengeChangedEvent : Events.IEvent
    {
        public uint ChallengeGroupSelected;
    }

    /// <summary>
    /// Mock data kind. Nothing in this class sends it.
    /// </summary>
    public struct SetChallengeMockDataEvent : Events.IEvent
    {
        public enum ChallengeMockDataType
        {
            NoChallenges,
            AllCompleted,
            AllUnseen,
            RandomProgress,
            SomeCompleted
        }

        public ChallengeMockDataType SelectedChallengeMockDataType;
    }

    public struct SetPlayerScoreTagUIVisible : Events.IEvent
    {
        public bool TurnOn;
    }

    public struct SetPlayerSkillScoreEvent : Events.IEvent
    {
        public int SkillScore;
    }

    /// <summary>
    /// Action comes from LiveEventAction, which the panel bounds to 0–4.
    /// </summary>
    public struct ShowFakeLiveEventsEvent : Events.IEvent
    {
        public int Action;
    }

    public struct ToggleAgeRatingTimeDebugEvent : Events.IEvent
    {
        public bool DebugEnabled;
    }

    public struct ToggleAntiAddictionTimeDebugEvent : Events.IEvent
    {
        public bool DebugEnabled;
    }

    /// <summary>
    /// A single copy is kept in _botInfo and mutated before each broadcast.
    /// </summary>
    public struct ToggleBotInfoEvent : Events.IEvent
    {
        public bool DisplayIcon;
    }

    /// <summary>
    /// Slot and Progress come from LiveEventChallengeSlot (0–9) and LiveEventChallengeProgress
    /// (0–100).
    /// </summary>
    public struct UpdateLiveEventsProgressEvent : Events.IEvent
    {
        public int Slot;

        public int Progress;
    }

    /// <summary>
    /// The player-prefs keys below store booleans as the ints 0 and 1 through PlayerPrefsWrapper.
    /// </summary>
    public const string PREF_SHOW_NAMETAGS = "PrefShowNametags";

    public const string PREF_SHOW_ALLSHOWS = "PrefShowAllShows";

    public const string PREF_SQUAD_DEBUG = "PrefSquadDebug";

    private string _nameOverride;

    /// <summary>
    /// The bool? caches here are filled from player prefs on first read and then kept in step by
    /// the setters. Prefs changed by other code after the first read are not seen.
    /// </summary>
    private bool? _showNameTags;

    private bool? _showAllShows;

    private bool? _squadDebug;

    /// <summary>
    /// Flipped on each ShowTipeToePath press. The field starts false, so the first press sends
    /// true.
    /// </summary>
    private bool _isDebugPathCheatEnabled;

    private bool _showFollowTheLeaderDestinations;

    /// <summary>
    /// Sentinel season id and the default for RewardScreenTargetSeason. It is passed through to
    /// ShowRewardScreen unchanged.
    /// </summary>
    public const string DebugCurrentSeason = "__debug_current_season__";

    /// <summary>
    /// The four selection fields below back the Challenges 2.0 properties. The action methods read
    /// these fields directly rather than the properties.
    /// </summary>
    private uint _challengeGroupSelected;

    private string _challengeGroupSelectedString;

    private uint _challengeSelected;

    private string _challengeSelectedString;

    private uint _progress;

    /// <summary>
    /// The FragglePlobbies category attributes repeat this text as a literal, so a change here does
    /// not rename the category.
    /// </summary>
    private const string FragglePlobbiesCat = "FragglePlobbies";

    /// <summary>
    /// _locale and _language start null and are filled from LocalisationUtils on first read, then
    /// overwritten by panel edits.
    /// </summary>
    private string _locale;

    private string _language;

    /// <summary>
    /// Pref keys written by ConfirmLanguageAndLocale just before the application quits.
    /// </summary>
    public const string kUserLocaleOverrideCheat = "cheat_locale_override";

    public const string kUserLanguageOverrideCheat = "cheat_lang_override";

    private bool? _isDlcDisabled;

    private bool? _allowDlcImagesOver2MB;

    /// <summary>
    /// Held as a field so that EnableBotIcon can read back the last value it sent.
    /// </summary>
    private ToggleBotInfoEvent _botInfo;

    /// <summary>
    /// Matches the literal used on the Ability Points attributes. The attributes use the literal,
    /// so the two must be edited together.
    /// </summary>
    private const string AbilityPointsCategoryName = "Ability Points <size=10>(Hit Submit after setting the value)</size>";

    private uint _partyKickPlayerIndex;

    private bool? _addVoicePermissionsDelay;

    public const string PREF_ADD_VOICE_PERMISSIONS_DELAY = "PrefVoicePermissionsDelay";

    private bool? _hasToggleOverrideVoiceChatPermission;

    private bool _sanitiserThrowBatchCountMismatchError;

    private bool _sanitiserRateLimitingActive;

    /// <summary>
    /// Setting a name override clears cached name entries for every NameSource, so names are looked
    /// up again afterwards. The setter stores the string but does not push it to the details
    /// service itself.
    /// </summary>
    public string NameOverride
    {
        get
        {
            return _nameOverride;
        }
        set
        {
            _nameOverride = value;
            // Both levels are null-checked. When platform services are not yet up, the override is
            // stored and nothing is cleared.
            if (PlatformServices.Current != null && PlatformServices.Current.PlayerDetailsService != null)
            {
                // Enum.GetValues returns an array typed to the enum, so the as-cast yields a
                // NameSource[] and the loop covers every declared source.
                PlayerDetailsService.NameSource[] values = Enum.GetValues(typeof(PlayerDetailsService.NameSource)) as PlayerDetailsService.NameSource[];
                foreach (PlayerDetailsService.NameSource nameSource in values)
                {
                    PlatformServices.Current.PlayerDetailsService.ClearEntries(nameSource);
                }
            }
        }
    }

    [SROptions.DisplayName("GetMemoryData")]
    [Category("Memory Tests")]
    public void GetMemoryData()
    {
        // Byte counts are divided by 1,000,000 with integer division, so these are decimal
        // megabytes rounded down. For example, 2,500,000 allocated bytes logs 2.
        Debug.LogWarning($"AllocatedMemory = {Profiler.GetTotalAllocatedMemoryLong() / 1000000}");
        Debug.LogWarning($"ReservedMemory = {Profiler.GetTotalReservedMemoryLong() / 1000000}");
    }

    [SROptions.DisplayName("ForceCleanMemory")]
    [Category("Memory Tests")]
    public void ForceCleanMemory()
    {
        GCUtils.TryCleanMemory();
    }

    /// <summary>
    /// Searches the loaded scene with FindObjectOfType on every access. Nothing is cached, so a
    /// GlobalDebug destroyed or created later is picked up. When none is active the result is null,
    /// and calls that go through it fail.
    /// </summary>
    private static GlobalDebug GlobalDebug => UnityEngine.Object.FindObjectOfType<GlobalDebug>();

    [Category("Input")]
    public void ToggleInputDebugger()
    {
        GlobalDebug.ToggleInputDebugger();
    }

    [Category("Input")]
    public void ToggleRewiredMappingsDebugger()
    {
        GlobalDebug.ToggleRewiredMappingsDebugger();
    }

    [Category("Input")]
    public void ToggleInputRotator()
    {
        GlobalDebug.ToggleInputRotator();
    }

    public void ToggleUI()
    {
        GlobalDebug.UIToggler.Toggle();
    }

    public void ToggleFPSCounter()
    {
        GlobalDebug.ToggleFPSCounter();
    }

    public void ToggleMinimalisticFPSCounter()
    {
        GlobalDebug.ToggleMinimalisticFPSCounter();
    }

    public void RecordPerformaceData()
    {
        GlobalDebug.RecordPerformanceData();
    }

    /// <summary>
    /// If the slide UI is on, it is turned off first through ToggleCharacterSlideUI, which also
    /// clears its physics tag. The character debug UI then toggles on its own.
    /// </summary>
    public void ToggleCharacterDebugUI()
    {
        if (_displayCharacterSlideUI)
        {
            ToggleCharacterSlideUI();
        }
        GlobalDebug.ToggleCharacterDebugUI();
    }

    /// <summary>
    /// Mirror of the slide UI state. It stays accurate only while the slide UI is toggled through
    /// ToggleCharacterSlideUI.
    /// </summary>
    private bool _displayCharacterSlideUI = false;

    /// <summary>
    /// Flips the mirror first, then drives both the slide debug UI and the Slide physics tag from
    /// it, so the tag always matches the flag.
    /// </summary>
    public void ToggleCharacterSlideUI()
    {
        _displayCharacterSlideUI = !_displayCharacterSlideUI;
        GlobalDebug.ToggleCharacterSlideDebugUI();
        PhysicsVisualization.EnableTag(PhysicsVisualization.VisualizationTag.Slide, _displayCharacterSlideUI);
    }

    /// <summary>
    /// Reads the live flag from FallGuysCharacterControllerInput but writes through GlobalDebug, so
    /// no copy is kept here and the getter reflects changes made elsewhere.
    /// </summary>
    public bool EnableAutoHang
    {
        get
        {
            return FallGuysCharacterControllerInput.AutoHangEnabled;
        }
        set
        {
            GlobalDebug.SetAutoHang(value);
        }
    }

    /// <summary>
    /// Local record only. GlobalDebug is told first and the field is written after, so the getter
    /// shows the last value set through this property.
    /// </summary>
    private bool _enableCharacterRagdoll = false;

    public bool EnableCharacterRagdoll
    {
        get
        {
            return _enableCharacterRagdoll;
        }
        set
        {
            GlobalDebug.SetDebugCharacterRagdoll(value);
            _enableCharacterRagdoll = value;
        }
    }

    /// <summary>
    /// Persisted through PlayerPrefsSerializer, and missing prefs read as false. The getter
    /// re-reads prefs on every call. The setter updates GlobalDebug for the running session and
    /// stores the value for later runs.
    /// </summary>
    [SROptions.DisplayName("Force Sentry report")]
    public bool ForceEnableSentry
    {
        get
        {
            return PlayerPrefsSerializer.Load(Keys.Prefs.ForceEnableSentry, defaultReturnValue: false);
        }
        set
        {
            GlobalDebug.DebugForceEnableSentry = value;
            PlayerPrefsSerializer.Set(Keys.Prefs.ForceEnableSentry, value);
        }
    }

    /// <summary>
    /// Same pattern as ForceEnableSentry, with its own pref key and GlobalDebug flag.
    /// </summary>
    [SROptions.DisplayName("Force Backtrace Report")]
    public bool ForceEnableBacktrace
    {
        get
        {
            return PlayerPrefsSerializer.Load(Keys.Prefs.ForceEnableBacktrace, defaultReturnValue: false);
        }
        set
        {
            GlobalDebug.DebugForceEnableBacktrace = value;
            PlayerPrefsSerializer.Set(Keys.Prefs.ForceEnableBacktrace, value);
        }

    }

    /// <summary>
    /// The four fixed-rate buttons differ only in the value passed to
    /// GlobalDebug.SetTargetFramerate.
    /// </summary>
    public void SetTargetFramerateTo10()
    {
        GlobalDebug.SetTargetFramerate(10);
    }

    public void SetTargetFramerateTo20()
    {
        GlobalDebug.SetTargetFramerate(20);
    }

    public void SetTargetFramerateTo40()
    {
        GlobalDebug.SetTargetFramerate(40);
    }

    public void SetTargetFramerateTo60()
    {
        GlobalDebug.SetTargetFramerate(60);
    }

    public void SetVSyncOff()
    {
        // In Unity, 0 turns vertical sync off, 1 waits for every vertical blank and 2 waits for
        // every second one.
        QualitySettings.vSyncCount = 0;
    }

    public void SetVsync1()
    {
        QualitySettings.vSyncCount = 1;
    }

    public void SetVsync2()
    {
        QualitySettings.vSyncCount = 2;
    }
    
    public void ThrowException()
    {
        // Throws on the calling thread, so the exception propagates out of the panel's invoke path
        // to whatever catches it there.
        throw new NullReferenceException("Test exception");
    }

    public void SendBacktraceReport()
    {
        // The null-conditional skips the report silently when no backend instance exists, rather
        // than throwing.
        BacktraceManager.BacktraceInstance?.SendReport("Test report");
    }

    public void SendSentryReport()
    {
        SentryManager.SentryInstance?.SendReport("Test report");
    }

    public void SendCatapultErrorBacktraceReport()
    {
        // Builds a synthetic gateway error with status MsgError and the test gateway error code,
        // so the report path for failed requests can be exercised without a real failing request.
        Catapult.Protocol.Internal.ErrorMessage catapultResult = new Catapult.Protocol.Internal.ErrorMessage(
            new Catapult.Protocol.Internal.ErrorDescription(
                Catapult.Protocol.CatapultStatusCode.MsgError,
                "Test Catapult error",
                GatewayErrorCodes.GATEWAY_ERROR_RANDOM_TEST,
                "Technical reason for test error"
            )
        );

        // ErrorResultException.Create wraps the error message in the exception type that the
        // failed-request reporter expects.
        ErrorResultException exception = ErrorResultException.Create(catapultResult, null);

        BacktraceManager.BacktraceInstance?.SendReportForFailedRequest("Test Catapult error", exception, null);
    }

    public void SendCatapultErrorSentryReport()
    {
        // Identical to the Backtrace variant above except for the destination, so a change to the
        // synthetic error should be made in both.
        Catapult.Protocol.Internal.ErrorMessage catapultResult = new Catapult.Protocol.Internal.ErrorMessage(
            new Catapult.Protocol.Internal.ErrorDescription(
                Catapult.Protocol.CatapultStatusCode.MsgError,
                "Test Catapult error",
                GatewayErrorCodes.GATEWAY_ERROR_RANDOM_TEST,
                "Technical reason for test error"
            )
        );

        ErrorResultException exception = ErrorResultException.Create(catapultResult, null);

        SentryManager.SentryInstance?.SendReportForFailedRequest("Test Catapult error", exception, null);
    }


    [Category("Runtime Toggler Tool")]
    public void ToggleGeneratedMeshes()
    {
        GlobalDebug.ToggleGeneratedMeshes();
    }

    [Category("Runtime Toggler Tool")]
    public void ToggleEnvironmentalParticles()
    {
        GlobalDebug.ToggleEnvironmentalParticles();
    }

    [Category("Runtime Toggler Tool")]
    public void ToggleBackground()
    {
        GlobalDebug.ToggleBackground();
    }

    [Category("Runtime Toggler Tool")]
    public void ToggleEliminationZone()
    {
        GlobalDebug.ToggleEliminationZone();
    }

    [Category("Runtime Toggler Tool")]
    public void TogglePhysics()
    {
        GlobalDebug.TogglePhysics();
    }

    [Category("Runtime Toggler Tool")]
    public void ToggleRemotePlayers()
    {
        GlobalDebug.ToggleRemotePlayers();
    }

    /// <summary>
    /// Free-text object name, "default" until edited. ApplyToggleObjectString passes it to
    /// GlobalDebug.ToggleStringObject.
    /// </summary>
    [Category("Runtime Toggler Tool")]
    public string ToggleObjectString { get; set; } = "default";

    [Category("Runtime Toggler Tool")]
    public void ApplyToggleObjectString()
    {
        GlobalDebug.ToggleStringObject(ToggleObjectString);
    }

    [Category("Runtime Toggler Tool")]
    public void ForceClearArrays()
    {
        GlobalDebug.ForceClearArrays();
    }

    public void ForceCrash()
    {
        // Unity's Utils.ForceCrash with FatalError ends the process at once. Nothing after it
        // runs, and unsaved player prefs are lost.
        Utils.ForceCrash(ForcedCrashCategory.FatalError);
    }

    public void ForcePlayerTargetSettingsRefresh()
    {
        FGDebug.GlobalDebug.ForcePlayerTargetSettingsRefresh();
    }

    [SROptions.DisplayName("Open Server Stats")]
    public void LaunchServerStats()
    {
        // The stats page is served ten ports above the game server port. For example, a ServerPort
        // of 7777 opens port 7787 on the server's IP over plain http.
        int port = FGDebug.GlobalDebug.ServerPort + 10;
        Application.OpenURL("http://" + FGDebug.GlobalDebug.ServerIP + ":" + port);
    }

    //------------------------- Reload -------------------------

    [Category("Reload")]
    public void ReloadToMainMenu()
    {
        Events.Broadcaster.Instance.Broadcast(new DebugReloadGameEvent());
    }

    [Category("Reload")]
    public void ReloadToSplashScreen()
    {
        // Passing false is the only difference from ReloadToMainMenu.
        Events.Broadcaster.Instance.Broadcast(new DebugReloadGameEvent(skipSplashScreen: false));
    }

    //------------------------- Player Prefs -------------------------

    [SROptions.DisplayName("Force Clear Player Prefs")]
    [Category("Player Prefs")]
    public void ClearPlayerPrefs()
    {
        FGDebug.GlobalDebug.DeletePlayerData();
    }

    [Category("Player Prefs")]
    [SROptions.DisplayName("Allow Auto Reset (on new build detection): ")]
    public string PlayerPrefsInhibited { get { return (PlayerPrefsWrapper.GetInt("PrefDeleteInhibitor", 0) < 1) ? "YES" : "NO"; } }

    [Category("Player Prefs")]
    [SROptions.DisplayName("Toggle 'Allow Auto Reset'")]
    public void TogglePlayerPrefsAutoReset()
    {
        GlobalDebug.ToggleInhibitPlayerPrefReset();
        // PlayerPrefsInhibited has no setter and no backing field, so the panel only learns it
        // changed through this notification.
        OnPropertyChanged(nameof(PlayerPrefsInhibited));
    }

    [SROptions.DisplayName("Toggle 'Show Nametags'")]
    [Category("Player Prefs")]
    public bool ShowNameTags
    {
        get
        {
            if (!_showNameTags.HasValue)
            {
                // A missing pref defaults to 1, so name tags start shown. Only a stored 1 reads as
                // true, and any other int reads as false.
                _showNameTags = PlayerPrefsWrapper.GetInt(PREF_SHOW_NAMETAGS, 1) == 1;
            }
            return _showNameTags.Value;
        }
        set
        {
            _showNameTags = value;
            PlayerPrefsWrapper.SetInt(PREF_SHOW_NAMETAGS, (!_showNameTags.Value) ? 0 : 1);
        }
    }

    //------------------------- Time Travel - Offset -------------------------

    [Category("Time Travel - Offset")]
    [SROptions.Sort(0)]
    public void ChangeTimeOffset()
    {
        TimeSpan timeSpanOffset = new TimeSpan(this.DaysOffset, this.HoursOffset, this.MinutesOffset, 0);
        // With no gateway connection the override is skipped, but the fake content update below is
        // still broadcast.
        CatapultGatewayConnection.Instance?.Debug_SetDateTimeOffsetOverride(timeSpanOffset);
        FakeCatapultContentUpdate();
    }

    [SROptions.Sort(1)]
    [Category("Time Travel - Offset")]
    public int DaysOffset { get; set; }

    [SROptions.Sort(2)]
    [Category("Time Travel - Offset")]
    public int HoursOffset { get; set; }

    [Category("Time Travel - Offset")]
    [SROptions.Sort(3)]
    public int MinutesOffset { get; set; }

    //------------------------- Time Travel - Absolute Date -------------------------

    [Category("Time Travel - Absolute Date")]
    [SROptions.Sort(0)]
    public void ChangeAbsoluteDate()
    {
        // A component of 0 or less is replaced by today's value, so 0/0/0 means today.
        // Combinations that are not real dates, such as day 31 with month 4, make the DateTime
        // constructor throw ArgumentOutOfRangeException, and nothing is sent. Only the date is
        // set, so the time is midnight.
        DateTime absoluteDate = new DateTime(this.AbsoluteYear > 0 ? this.AbsoluteYear : DateTime.Now.Year,
                                             this.AbsoluteMonth > 0 ? this.AbsoluteMonth : DateTime.Now.Month,
                                             this.AbsoluteDay > 0 ? this.AbsoluteDay : DateTime.Now.Day);
        CatapultGatewayConnection.Instance?.Debug_SetAbsoluteDateTimeOverride(absoluteDate);
        FakeCatapultContentUpdate();
    }

    /// <summary>
    /// The three defaults are read when the shared instance is constructed, so they hold that day's
    /// date rather than the date when the panel is opened.
    /// </summary>
    [SROptions.Sort(1)]
    [SROptions.NumberRange(0, 31)]
    [Category("Time Travel - Absolute Date")]
    public int AbsoluteDay { get; set; } = DateTime.Now.Day;

    [SROptions.Sort(2)]
    [SROptions.NumberRange(0, 12)]
    [Category("Time Travel - Absolute Date")]
    public int AbsoluteMonth { get; set; } = DateTime.Now.Month;

    [SROptions.Sort(3)]
    [Category("Time Travel - Absolute Date")]
    public int AbsoluteYear { get; set; } = DateTime.Now.Year;

    [SROptions.DisplayName("Show all shows")]
    [Category("Shows")]
    public bool ShowAllShows
    {
        get
        {
            if (!_showAllShows.HasValue)
            {
                // A missing pref defaults to 0, so all shows start hidden.
                _showAllShows = PlayerPrefsWrapper.GetInt(PREF_SHOW_ALLSHOWS, 0) == 1;
            }
            return _showAllShows.Value;
        }
        set
        {
            // The cache and the pref are written before the refresh event goes out, so handlers
            // that read the pref see the new value.
            _showAllShows = value;
            PlayerPrefsWrapper.SetInt(PREF_SHOW_ALLSHOWS, (!_showAllShows.Value) ? 0 : 1);

            // Trigger local updates
            Events.Broadcaster.Instance.Broadcast(default(DebugRefreshShowsEvent));
        }
    }

    [SROptions.DisplayName("Debug")]
    [Category("Squad")]
    public bool SquadDebug
    {
        get
        {
            if (!_squadDebug.HasValue)
            {
                // A missing pref defaults to 0, so squad debugging starts off.
                _squadDebug = PlayerPrefsWrapper.GetInt(PREF_SQUAD_DEBUG, 0) == 1;
            }
            return _squadDebug.Value;
        }
        set
        {
            _squadDebug = value;
            PlayerPrefsWrapper.SetInt(PREF_SQUAD_DEBUG, (!_squadDebug.Value) ? 0 : 1);
        }
    }

    [DisplayName("Random scores in the squad scores UI")]
    [Category("Squad")]
    public void ToggleRandomScoresSquadUI()
    {
        // Flips the GlobalDebug flag and logs the resulting value, since the panel shows no state
        // for this toggle.
        GlobalDebug.DebugSquadScoresUI = !GlobalDebug.DebugSquadScoresUI;
        Debug.Log("GlobalDebug.DebugSquadScoresUI is now: " + GlobalDebug.DebugSquadScoresUI);
    }

    //------------------------- PopupManager -------------------------

    [SROptions.DisplayName("Test Error Popup")]
    [Category("PopupManager")]
    public void TestErrorPopup()
    {
        // Fixed title and message, with interaction type 0, so the generic error popup can be
        // checked without a real failure.
        DebugShowPopupEvent debugEvent = new DebugShowPopupEvent
        {
            PopupInteractionType = 0,
            Title = "GENERIC ERROR TITLE",
            Message = "GENERIC ERROR DESCRIPTION"
        };
        
        Events.Broadcaster.Instance.Broadcast(debugEvent);
    }

    //------------------------- Catapult -------------------------

    [Category("Catapult")]
    [SROptions.DisplayName("Environment to Change to")]
    [SROptions.Sort(-2)]
    public MatchmakingEnvironment CatapultEnvironmentToChangeTo { get; set; }

    [Category("Catapult")]
    [SROptions.DisplayName("Change to Selected Environment")]
    [SROptions.Sort(-1)]
    public void ChangeToSelectedEnvironment()
    {
        // Copies the chosen environment when the button is pressed, so later edits to the property
        // do not affect an event already sent.
        DebugChangeCatapultEnvironmentEvent debugEvent = new DebugChangeCatapultEnvironmentEvent();
        debugEvent.Environment = CatapultEnvironmentToChangeTo;

        Events.Broadcaster.Instance.Broadcast(debugEvent);
    }

    [SROptions.DisplayName("Test IsUGC Round")]
    [Category("UGC")]
    public void TestIsUGCRound()
    {
        Events.Broadcaster.Instance.Broadcast(default(GlobalDebug.DebugIsUGCRoundEvent));
    }

    [SROptions.DisplayName("Test Report Popup")]
    [Category("UGC")]
    public void TestReportPopup()
    {
        // Sends a fixed level code with 0 and false. The player variant below changes only the
        // last argument to true, and the failure variant sends null and -1.
        Events.Broadcaster.Instance.Broadcast(new GlobalDebug.DebugShowReportPopupEvent("676276337225", 0, false));
    }

    [Category("UGC")]
    [SROptions.DisplayName("Test Report Popup Player Variant")]
    public void TestReportPopupPlayerVariant()
    {
        Events.Broadcaster.Instance.Broadcast(new GlobalDebug.DebugShowReportPopupEvent("676276337225", 0, true));
    }

    [Category("UGC")]
    [SROptions.DisplayName("Test Report Popup Failure")]
    public void TestReportPopupFailure()
    {
        Events.Broadcaster.Instance.Broadcast(new GlobalDebug.DebugShowReportPopupEvent(null, -1, false));
    }

    [SROptions.DisplayName("Delete Account")]
    [Category("Catapult")]
    public void DeleteCatapultAccount()
    {
        // Prefs are cleared as soon as the broadcast returns, whatever its handlers did. Local
        // data is wiped even if the account deletion itself fails.
        Events.Broadcaster.Instance.Broadcast(default(DebugDeleteCatapultAccountEvent));

        //Attempt to clear player prefs
        ClearPlayerPrefs();
    }

    [Category("Catapult")]
    [SROptions.DisplayName("Add Platform Identity")]
    public void CatapultAddPlatformIdentity()
    {
        Events.Broadcaster.Instance.Broadcast(default(DebugCatapultAddPlatformIdentityEvent));
    }

    [Category("Catapult")]
    [SROptions.DisplayName("Copy Account Id")]
    public void CopyCatapultAccountId()
    {
        // Both the missing connection and a failed TryGetAccountId lead to the same error log, and
        // the clipboard is left untouched.
        if (CatapultGatewayConnection.Instance != null && CatapultGatewayConnection.Instance.TryGetAccountId(out string accountId))
        {
            // GUIUtility.systemCopyBuffer writes the system clipboard.
            GUIUtility.systemCopyBuffer = accountId;
            Debug.LogFormat("Copied account ID '{0}' to clipboard", accountId);
        }
        else
        {
            Debug.LogError("Could not get Account Id");
        }
    }

    [Category("Catapult")]
    [SROptions.DisplayName("Fake Content Update")]
    public void FakeCatapultContentUpdate()
    {
        // Also called at the end of ChangeTimeOffset and ChangeAbsoluteDate to make content react
        // to the new time.
        Events.Broadcaster.Instance.Broadcast(default(GlobalDebug.DebugFakeCatapultContentUpdate));
    }

    [Category("Catapult")]
    [SROptions.DisplayName("Fake Session Closed")]
    public void FakeCatapultSessionClosed()
    {
        Events.Broadcaster.Instance.Broadcast(default(GlobalDebug.DebugFakeCatapultSessionClosed));
    }

    [Category("Catapult")]
    [SROptions.DisplayName("Force Single Disconnect")]
    public void ForceSingleCatapultDisconnect()
    {
        Events.Broadcaster.Instance.Broadcast(default(GlobalDebug.DebugForceSingleCatapultDisconnect));
    }

    [Category("Catapult")]
    [SROptions.DisplayName("Force Close Connection Silently")]
    public void ForceCloseConnectionSilently()
    {
        Events.Broadcaster.Instance.Broadcast(default(GlobalDebug.DebugForceCloseCatapultConnectionSilently));
    }

    /// <summary>
    /// Size in kilobytes sent by RequestLargeCatapultResponse, 150 until edited.
    /// </summary>
    [Category("Catapult")]
    [SROptions.DisplayName("Large Response Size (kb)")]
    public int LargeCatapultResponseSizeKB { get; set; } = 150;

    [Category("Catapult")]
    [SROptions.DisplayName("Request Large Response")]
    public void RequestLargeCatapultResponse()
    {
        Events.Broadcaster.Instance.Broadcast(new DebugRequestLargeCatapultResponseEvent(LargeCatapultResponseSizeKB));
    }

    [Category("Catapult")]
    [SROptions.DisplayName("Change Player Skill Score")]
    [SROptions.Sort(1)]
    public void SetPlayerSkillScore()
    {
        // Sends NewSkillScore as it stands, 1212 until edited. Both entries share Sort 1.
        Events.Broadcaster.Instance.Broadcast(new SetPlayerSkillScoreEvent
        {
            SkillScore = NewSkillScore
        });
    }

    [SROptions.DisplayName("NewSkillScore")]
    [Category("Catapult")]
    [SROptions.Sort(1)]
    public int NewSkillScore { get; set; } = 1212;

    //------------------------- Qualification -------------------------

    [Category("Qualification")]
    public void InstantQualifyAutomatedClients()
    {
        GlobalDebug.InstantQualifyAutomatedClients();
    }

    [Category("Qualification")]
    public void InstantQualifyRegularClients()
    {
        GlobalDebug.InstantQualifyRegularClients();
    }

    [Category("Qualification")]
    public void InstantQualifyCurrentPlayer()
    {
        GlobalDebug.InstantQualifyCurrentPlayer();
    }

    [Category("Qualification")]
    public void AwardWildcardsToAutomatedClients()
    {
        GlobalDebug.AwardWildcardsToAutomatedClients();
    }

    [Category("Qualification")]
    public void AwardWildcardsToRegularClients()
    {
        GlobalDebug.AwardWildcardsToRegularClients();
    }

    /// <summary>
    /// The four award buttons pass team indices 0 to 3 with one point each. Only the DisplayName
    /// labels tie an index to a team name.
    /// </summary>
    [DisplayName("Yellow Team +1pt")]
    [Category("Qualification")]
    public void AwardTeam1_1Point()
    {
        GlobalDebug.AwardTeamPoint(0, 1);
    }

    [DisplayName("Blue Team +1pt")]
    [Category("Qualification")]
    public void AwardTeam2_1Point()
    {
        GlobalDebug.AwardTeamPoint(1, 1);
    }

    [DisplayName("Pink Team +1pt")]
    [Category("Qualification")]
    public void AwardTeam3_1Point()
    {
        GlobalDebug.AwardTeamPoint(2, 1);
    }

    [DisplayName("Team 4 +1pt")]
    [Category("Qualification")]
    public void AwardTeam4_1Point()
    {
        GlobalDebug.AwardTeamPoint(3, 1);
    }

    [Category("Qualification")]
    public void EndRound()
    {
        GlobalDebug.EndRound();
    }

    [Category("Qualification")]
    public void EndEpisode()
    {
        GlobalDebug.EndEpisode();
    }

    [Category("Qualification")]
    public void ProcessRaceCompletedRound()
    {
        // Sends the free-text BadgeSelectedString. Changing the numeric BadgeSelected does not
        // update it, so set the string for the badge you want.
        Events.Broadcaster.Instance.Broadcast(new ProcessRaceCompletedRoundEvent
        {
            BadgeId = BadgeSelectedString
        });
    }

    /// <summary>
    /// Starts at 1. Each set notifies the panel and broadcasts SelectedBadgeChangedEvent, even when
    /// the value has not changed.
    /// </summary>
    [SROptions.NumberRange(1, 3)]
    [Category("Qualification")]
    public uint BadgeSelected
    {
        get
        {
            return _badgeSelected;
        }
        set
        {
            _badgeSelected = value;
            OnPropertyChanged(nameof(BadgeSelected));
            Events.Broadcaster.Instance.Broadcast(new SelectedBadgeChangedEvent
            {
                BadgeSelected = _badgeSelected
            });
        }
    }

    private uint _badgeSelected = 1u;

    [Category("Qualification")]
    public string BadgeSelectedString { get; set; } = "bronze";

    public void KillNetworkConnection()
    {
        GlobalDebug.KillNetworkConnection();
    }

    public void ToggleFreeSpectatorCameraMode()
    {
        // Logs a warning that points to ToggleCaptureToolsUsable, then still toggles the spectator
        // camera flag through GlobalDebug.
        Debug.LogWarning("[Free Camera] Please use the ToggleCaptureTools option for enabling the free camera mode. This option is not currently working.");
        GlobalDebug.ToggleFreeSpectatorCameraUsable();
    }

    [Category("Capture Tools")]
    public void ToggleCaptureToolsUsable()
    {
        GlobalDebug.ToggleCaptureToolsUsable();
    }

    [Category("Capture Tools")]
    public void ToggleFallGuyMarker()
    {
        GlobalDebug.ToggleCaptureToolsFallGuyMarker();
    }

    public void ToggleJoinAsSpectator()
    {
        GlobalDebug.ToggleJoinAsSpectator();
    }

    public void ToggleInputWhenAppInFocus()
    {
        GlobalDebug.ToggleInputWhenAppInFocus();
    }

    //------------------------- TipToe -------------------------
    [Category("TipToe")]
    public void ShowTipeToePath()
    {
        // State lives only in this flag. If the path display is turned on elsewhere, the next
        // press may send a value that matches what is already showing.
        _isDebugPathCheatEnabled = !_isDebugPathCheatEnabled;
        Events.Broadcaster.Instance.Broadcast(new TipToe_Platform.DebugTipToePathEvent(_isDebugPathCheatEnabled));
    }

    [Category("Follow The Leader")]
    public bool ShowFollowTheLeaderDestinations
    {
        get { return _showFollowTheLeaderDestinations; }
        set
        {
            _showFollowTheLeaderDestinations = value;
            // Each set broadcasts, including setting the same value again, so listeners receive
            // repeats.
            Events.Broadcaster.Instance.Broadcast(new FollowTheLeaderManager.DebugFollowTheLeaderEvent(_showFollowTheLeaderDestinations));
        }
    }


    //------------------------- Seasons -------------------------

    [Category("Seasons")]
    [DisplayName("Fame override")]
    public int FameOverride { get; set; }

    [Category("Seasons")]
    [DisplayName("Set fame")]
    public void SetFame()
    {
        GlobalDebug.Season.OverrideSeasonFame(FameOverride);
    }

    [Category("Seasons")]
    [DisplayName("Remaining time override")]
    public int RemainingTimeOverride { get; set; } = 86400;

    [Category("Seasons")]
    [DisplayName("Set remaining time")]
    public void SetSeasonRemainingTime()
    {
        GlobalDebug.Season.OverrideSeasonRemainingTime(RemainingTimeOverride);
    }

    [Category("Seasons")]
    public void RestoreSeasonState()
    {
        GlobalDebug.Season.RestoreSeasonState();
    }

    /// <summary>
    /// Null until typed in, and passed as-is to OverrideSeasonId.
    /// </summary>
    [Category("Seasons")]
    public string TargetSeasonId { get; set; }

    [Category("Seasons")]
    public void OverrideSeasonId()
    {
        GlobalDebug.Season.OverrideSeasonId(TargetSeasonId);
    }

    //------------------------- Store -------------------------
    [Category("Store")]
    [SROptions.Sort(2)]
    public int StoreSlotIndex { get; set; } = 0;

    [Category("Store")]
    [SROptions.Sort(2)]
    public string StoreSlotContentType { get; set; }

    [Category("Store")]
    [SROptions.Sort(3)]
    public string StoreSlotContentId { get; set; }

    [Category("Store")]
    [SROptions.Sort(4)]
    public void OverrideStoreSlotReward()
    {
        GlobalDebug.Store.OverrideStoreSlotReward(StoreSlotIndex, StoreSlotContentType, StoreSlotContentId);
    }

    [Category("Store")]
    [SROptions.Sort(5)]
    public void RestoreStoreOverride()
    {
        GlobalDebug.Store.RestoreStoreOverride();
    }

    [Category("Store")]
    [SROptions.Sort(6)]
    public void SetStoreRandomSlots()
    {
        GlobalDebug.Store.SetStoreRandomSlots();
    }

    //------------------------- Player Level -------------------------

    [Category("Player Level")]
    public int CrownCount { get; set; }

    /// <summary>
    /// Applies CrownCount. DisableCrownCountOverride removes the override instead of setting a
    /// value.
    /// </summary>
    [Category("Player Level")]
    public void SetCrownCount()
    {
        GlobalDebug.PlayerLevel.SetCrownCount(CrownCount);
    }

    [Category("Player Level")]
    public void DisableCrownCountOverride()
    {
        GlobalDebug.PlayerLevel.DisableCrownCountOverride();
    }

    //------------------------- Crown Ranks -------------------------

    [Category("Crown Ranks")]
    public void ResetCrownRanksFtue()
    {
        GlobalDebug.ResetCrownRanksFtue();
    }

    //------------------------- Player Tutorial -------------------------
    [Category("Player Tutorial")]
    public void ResetTutorial()
    {
        GlobalDebug.ResetPlayerTutorial();
    }

    [Category("Player Tutorial")]
    public void ReplayTutorial()
    {
        GlobalDebug.ReplayTutorial();
    }

    //------------------------- Reward Screen -------------------------
    [Category("Reward Screen")]
    public string RewardScreenTargetSeason { get; set; } = DebugCurrentSeason;

    [Category("Reward Screen")]
    public void ShowRewardScreen()
    {
        // Passes the six Reward Screen values in a fixed order: season, kudos, crowns, fame,
        // current shards, awarded shards. A new parameter needs a matching property here.
        GlobalDebug.ShowRewardScreen(RewardScreenTargetSeason, AwardedKudos, AwardedCrowns, AwardedFame, CurrentCrownShards, AwardedCrownShards);
    }

    [Category("Reward Screen")]
    public int AwardedKudos { get; set; } = 1000;

    [Category("Reward Screen")]
    public int AwardedCrowns { get; set; } = 1;

    [Category("Reward Screen")]
    public int AwardedFame { get; set; } = 1000;

    [Category("Reward Screen")]
    public int CurrentCrownShards { get; set; } = 0;

    [Category("Reward Screen")]
    public int AwardedCrownShards { get; set; } = 20;

    [Category("Reward Screen")]
    public void ShowRewardsSequence()
    {
        GlobalDebug.ShowRewardSequence();
    }

    [Category("Reward Screen")]
    public void ToggleForceRewardsTimeout()
    {
        GlobalDebug.ToggleForceRewardsTimeout();
    }

    //------------------------- Challenges_2.0 -------------------------

    [Category("Challenges 2.0")]
    public void RefreshChallengeType()
    {
        // The Challenges 2.0 actions read the backing fields, so they send the last values set
        // through the properties, and the string properties never take part.
        Events.Broadcaster.Instance.Broadcast(new RefreshChallengeTypeEvent
        {
            ChallengeGroupSelected = _challengeGroupSelected
        });
    }

    [Category("Challenges 2.0")]
    public void CompleteChallengeById()
    {
        Events.Broadcaster.Instance.Broadcast(new CompleteChallengeByIdEvent
        {
            ChallengeGroupSelected = _challengeGroupSelected,
            ChallengeSelected = _challengeSelected
        });
    }

    [Category("Challenges 2.0")]
    public void ResetChallengeById()
    {
        Events.Broadcaster.Instance.Broadcast(new ResetChallengeByIdEvent
        {
            ChallengeGroupSelected = _challengeGroupSelected,
            ChallengeSelected = _challengeSelected
        });
    }

    [Category("Challenges 2.0")]
    public void ProgressChallenge()
    {
        Events.Broadcaster.Instance.Broadcast(new ProgressChallengeByIdEvent
        {
            ChallengeGroupSelected = _challengeGroupSelected,
            ChallengeSelected = _challengeSelected,
            Progress = Progress
        });
    }

    [Category("Challenges 2.0")]
    public uint ChallengeGroupSelected
    {
        get
        {
            return _challengeGroupSelected;
        }
        set
        {
            // Order matters: the field is set and the group change is broadcast, then
            // ChallengeSelected is reset to 0. That reset notifies and broadcasts
            // SelectedChallengeChangedEvent, so listeners see the new group before the challenge
            // change.
            _challengeGroupSelected = value;
            OnPropertyChanged(nameof(ChallengeGroupSelected));
            Events.Broadcaster.Instance.Broadcast(new SelectedGroupChallengeChangedEvent
            {
                ChallengeGroupSelected = _challengeGroupSelected
            });
            ChallengeSelected = 0;
        }
    }

    [Category("Challenges 2.0")]
    public string ChallengeGroupSelectedString
    {
        // The string companions only store and notify. They are not parsed into, or derived from,
        // the numeric selections.
        get
        {
            return _challengeGroupSelectedString;
        }
        set
        {
            _challengeGroupSelectedString = value;
            OnPropertyChanged(nameof(ChallengeGroupSelectedString));
        }
    }

    [Category("Challenges 2.0")]
    public uint ChallengeSelected
    {
        get
        {
            return _challengeSelected;
        }
        set
        {
            _challengeSelected = value;
            // Uses a literal rather than nameof, so the text must match the property name for
            // subscribers to recognise it.
            OnPropertyChanged("ChallengeSelected");
            Events.Broadcaster.Instance.Broadcast(new SelectedChallengeChangedEvent
            {
                ChallengeSelected = _challengeSelected
            });
        }
    }

    [Category("Challenges 2.0")]
    public string ChallengeSelectedString
    {
        get
        {
            return _challengeSelectedString;
        }
        set
        {
            _challengeSelectedString = value;
            OnPropertyChanged(nameof(ChallengeSelectedString));
        }
    }

    [Category("Challenges 2.0")]
    public uint Progress
    {
        get
        {
            return _progress;
        }
        // Unsigned, so progress below 0 cannot be entered. It is only sent when ProgressChallenge
        // is pressed.
        set
        {
            _progress = value;
            OnPropertyChanged(nameof(Progress));
        }
    }

    //------------------------- Challenges_debug -------------------------
    [Category("Challenges_debug")]
    [SROptions.Sort(1)]
    public void SetPlayerScoreTagUI()
    {
        // Sends only TurnOn = true. No button in this class sends false for the score tag UI.
        Events.Broadcaster.Instance.Broadcast(new SetPlayerScoreTagUIVisible
        {
            TurnOn = true
        });
    }

    [Category("Challenges_debug")]
    [SROptions.Sort(2)]
    public void CarryChallengeVisualsEnable()
    {
        // Enable and Disable share a Sort value in every pair below, and each method differs from
        // its partner only in the TurnOn value.
        Events.Broadcaster.Instance.Broadcast(new EnableCarryChallengeVisuals
        {
            TurnOn = true
        });
    }

    [Category("Challenges_debug")]
    [SROptions.Sort(2)]
    public void CarryChallengeVisualsDisable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableCarryChallengeVisuals
        {
            TurnOn = false
        });
    }

    [Category("Challenges_debug")]
    [SROptions.Sort(3)]
    public void HitByChallengeVisualsEnable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableHitByChallengeVisuals
        {
            TurnOn = true
        });
    }

    [Category("Challenges_debug")]
    [SROptions.Sort(3)]
    public void HitByChallengeVisualsDisable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableHitByChallengeVisuals
        {
            TurnOn = false
        });
    }
    [Category("Challenges_debug")]
    [SROptions.Sort(4)]
    public void FallChallengeVisualsEnable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableFallChallengeVisuals
        {
            TurnOn = true
        });
    }

    [Category("Challenges_debug")]
    [SROptions.Sort(4)]
    public void FallChallengeVisualsDisable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableFallChallengeVisuals
        {
            TurnOn = false
        });
    }
    /// <summary>
    /// The Run buttons drive EnableMoveChallengeVisuals, so "Run" in the panel and "Move" in the
    /// event name refer to the same visuals.
    /// </summary>
    [Category("Challenges_debug")]
    [SROptions.Sort(5)]
    public void RunChallengeVisualsEnable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableMoveChallengeVisuals
        {
            TurnOn = true
        });
    }

    [Category("Challenges_debug")]
    [SROptions.Sort(5)]
    public void RunChallengeVisualsDisable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableMoveChallengeVisuals
        {
            TurnOn = false
        });
    }
    [Category("Challenges_debug")]
    [SROptions.Sort(6)]
    public void DiveChallengeVisualsEnable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableDiveChallengeVisuals
        {
            TurnOn = true
        });
    }

    [Category("Challenges_debug")]
    [SROptions.Sort(6)]
    public void DiveChallengeVisualsDisable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableDiveChallengeVisuals
        {
            TurnOn = false
        });
    }
    [Category("Challenges_debug")]
    [SROptions.Sort(7)]
    public void ThrowChallengeVisualsEnable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableThrowChallengeVisuals
        {
            TurnOn = true
        });
    }

    [Category("Challenges_debug")]
    [SROptions.Sort(7)]
    public void ThrowChallengeVisualsDisable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableThrowChallengeVisuals
        {
            TurnOn = false
        });
    }
    [Category("Challenges_debug")]
    [SROptions.Sort(8)]
    public void ButtonPressChallengeVisualsEnable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableButtonPressChallengeVisuals
        {
            TurnOn = true
        });
    }

    [Category("Challenges_debug")]
    [SROptions.Sort(8)]
    public void ButtonPressChallengeVisualsDisable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableButtonPressChallengeVisuals
        {
            TurnOn = false
        });
    }
    [Category("Challenges_debug")]
    [SROptions.Sort(9)]
    public void HitByExplosionChallengeVisualsEnable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableHitByExplosionChallengeVisuals
        {
            TurnOn = true
        });
    }

    [Category("Challenges_debug")]
    [SROptions.Sort(9)]
    public void HitByExplosionChallengeVisualsDisable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableHitByExplosionChallengeVisuals
        {
            TurnOn = false
        });
    }
    [Category("Challenges_debug")]
    [SROptions.Sort(10)]
    public void TailStolenChallengeVisualsEnable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableTailStolenChallengeVisuals
        {
            TurnOn = true
        });
    }

    [Category("Challenges_debug")]
    [SROptions.Sort(10)]
    public void TailStolenChallengeVisualsDisable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableTailStolenChallengeVisuals
        {
            TurnOn = false
        });
    }

    [Category("Challenges_debug")]
    [SROptions.Sort(11)]
    public void InfectedChallengeVisualsEnable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableInfectedChallengeVisuals
        {
            TurnOn = true
        });
    }

    [Category("Challenges_debug")]
    [SROptions.Sort(11)]
    public void InfectedChallengeVisualsDisable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableInfectedChallengeVisuals
        {
            TurnOn = false
        });
    }
    [Category("Challenges_debug")]
    [SROptions.Sort(12)]
    public void InvisibleChallengeVisualsEnable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableInvisibleChallengeVisuals
        {
            TurnOn = true
        });
    }

    [Category("Challenges_debug")]
    [SROptions.Sort(12)]
    public void InvisibleChallengeVisualsDisable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableInvisibleChallengeVisuals
        {
            TurnOn = false
        });
    }
    [Category("Challenges_debug")]
    [SROptions.Sort(13)]
    public void GrabOtherTeamChallengeVisualsEnable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableGrabOtherTeamChallengeVisuals
        {
            TurnOn = true
        });
    }

    [Category("Challenges_debug")]
    [SROptions.Sort(13)]
    public void GrabOtherTeamChallengeVisualsDisable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableGrabOtherTeamChallengeVisuals
        {
            TurnOn = false
        });
    }
    [Category("Challenges_debug")]
    [SROptions.Sort(14)]
    public void ReachTopSpeedVisualsEnable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableReachTopSpeedVisuals
        {
            TurnOn = true
        });
    }

    [Category("Challenges_debug")]
    [SROptions.Sort(14)]
    public void ReachTopSpeedVisualsDisable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableReachTopSpeedVisuals
        {
            TurnOn = false
        });
    }
    [Category("Challenges_debug")]
    [SROptions.Sort(15)]
    public void PlayerRoundSoloScoreEnable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnablePlayerRoundSoloScoreChallengeVisuals
        {
            TurnOn = true
        });
    }

    [Category("Challenges_debug")]
    [SROptions.Sort(15)]
    public void PlayerRoundSoloScoreDisable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnablePlayerRoundSoloScoreChallengeVisuals
        {
            TurnOn = false
        });
    }
    [Category("Challenges_debug")]
    [SROptions.Sort(16)]
    public void PlayerRoundTeamScoreEnable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnablePlayerRoundTeamScoreChallengeVisuals
        {
            TurnOn = true
        });
    }

    [Category("Challenges_debug")]
    [SROptions.Sort(16)]
    public void PlayerRoundTeamScoreDisable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnablePlayerRoundTeamScoreChallengeVisuals
        {
            TurnOn = false
        });
    }
    [Category("Challenges_debug")]
    [SROptions.Sort(17)]
    public void EnterWormholeChallengeVisualsEnable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableEnterWormholeChallengeVisuals
        {
            TurnOn = true
        });
    }

    [Category("Challenges_debug")]
    [SROptions.Sort(17)]
    public void EnterWormholeChallengeVisualsDisable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableEnterWormholeChallengeVisuals
        {
            TurnOn = false
        });
    }
    [Category("Challenges_debug")]
    [SROptions.Sort(18)]
    public void TimeAttackChallengeVisualsEnable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableTimeAttackChallengeVisuals
        {
            TurnOn = true
        });
    }

    [Category("Challenges_debug")]
    [SROptions.Sort(18)]
    public void TimeAttackChallengeVisualsDisable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableTimeAttackChallengeVisuals
        {
            TurnOn = false
        });
    }
    [Category("Challenges_debug")]
    [SROptions.Sort(19)]
    public void SlideChallengeVisualsEnable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableSlideChallengeVisuals
        {
            TurnOn = true
        });
    }

    [Category("Challenges_debug")]
    [SROptions.Sort(19)]
    public void SlideChallengeVisualsDisable()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableSlideChallengeVisuals
        {
            TurnOn = false
        });
    }

    //------------------------- Live Events -------------------------

    [SROptions.DisplayName("ChallengeSlot")]
    [Category("Live Events")]
    [SROptions.NumberRange(0, 9)]
    [SROptions.Sort(2)]
    public int LiveEventChallengeSlot { get; set; } = 0;

    [Category("Live Events")]
    [SROptions.Sort(1)]
    public void ResetCurrentLiveEvent()
    {
        // A freshly constructed event leaves Slot null, which is how the current-event reset is
        // told apart from ResetLiveEventChallenge.
        Events.Broadcaster.Instance.Broadcast(new ResetLiveEventsEvent());
    }

    [Category("Live Events")]
    [SROptions.Sort(1)]
    public void CompleteCurrentLiveEvent()
    {
        Events.Broadcaster.Instance.Broadcast(new CompleteLiveEventsEvent());
    }

    [Category("Live Events")]
    [SROptions.Sort(1)]
    public void ResetLiveEventChallenge()
    {
        // The slot is copied when the button is pressed, and a later edit to
        // LiveEventChallengeSlot does not change an event already sent.
        Events.Broadcaster.Instance.Broadcast(new ResetLiveEventsEvent { Slot = LiveEventChallengeSlot });
    }

    [Category("Live Events")]
    [SROptions.Sort(1)]
    public void CompleteLiveEventChallenge()
    {
        Events.Broadcaster.Instance.Broadcast(new CompleteLiveEventsEvent { Slot = LiveEventChallengeSlot });
    }

    /// <summary>
    /// Progress value sent with the slot. The panel bounds it to 0–100, and it starts at 50.
    /// </summary>
    [SROptions.DisplayName("ChallengeProgress")]
    [Category("Live Events")]
    [SROptions.NumberRange(0, 100)]
    [SROptions.Sort(2)]
    public int LiveEventChallengeProgress { get; set; } = 50;

    [Category("Live Events")]
    [SROptions.Sort(1)]
    public void UpdateLiveEventChallengeProgress()
    {
        Events.Broadcaster.Instance.Broadcast(new UpdateLiveEventsProgressEvent { Slot = LiveEventChallengeSlot, Progress = LiveEventChallengeProgress });
    }

    [Category("Live Events")]
    [SROptions.Sort(3)]
    public void ShowUnclaimRewardsPopup()
    {
        Events.Broadcaster.Instance.Broadcast(default(ShowUnclaimedRewardsEvent));
    }

    /// <summary>
    /// Action code for ShowFakeLiveEvent, bounded to 0–4. It sorts after its button (5 against 4).
    /// </summary>
    [SROptions.DisplayName("FakeLiveEvent")]
    [Category("Live Events")]
    [SROptions.NumberRange(0, 4)]
    [SROptions.Sort(5)]
    public int LiveEventAction { get; set; } = 0;

    [Category("Live Events")]
    [SROptions.Sort(4)]
    public void ShowFakeLiveEvent()
    {
        Events.Broadcaster.Instance.Broadcast(new ShowFakeLiveEventsEvent { Action = LiveEventAction });
    }

    //------------------------- Environment Live Events -------------------------

    [Category("Environment Live Events")]
    [SROptions.DisplayName("Event Id")]
    [SROptions.Sort(1)]
    public string EventId { get; set; }

    [Category("Environment Live Events")]
    [SROptions.DisplayName("Phase Id")]
    [SROptions.Sort(1)]
    public string PhaseId { get; set; }


    [Category("Environment Live Events")]
    [SROptions.Sort(2)]
    public void EnableEnvironmentEvent()
    {
        Events.Broadcaster.Instance.Broadcast(new EnableEnvironmentLiveEvent { EventKey = this.EventId, PhaseKey = this.PhaseId });
    }

    //------------------------- Collectables -------------------------

    [Category("Collectables")]
    [SROptions.DisplayName("Gift Collectable Id")]
    [SROptions.Sort(1)]
    public string CollectableGiftId { get; set; }

    [Category("Collectables")]
    [SROptions.DisplayName("Gift Amount")]
    [SROptions.Sort(1)]
    public int CollectableGiftAmount { get; set; }

    [Category("Collectables")]
    [SROptions.DisplayName("Gift Collectables")]
    [SROptions.Sort(2)]
    public void GiftCollectables()
    {
        // Builds the same collected event that gameplay raises, with the chosen id and amount and
        // fixed values for the other arguments. A gift therefore goes through the normal
        // collection path, not a separate grant.
        Events.Broadcaster.Instance.Broadcast(new CollectableCollectedEvent(CollectableGiftId, null, CollectableGiftAmount, "", Vector3.zero, true));
    }

    [Category("Collectables")]
    [SROptions.DisplayName("Respawn Collectables")]
    [SROptions.Sort(3)]
    public void RespawnCollectables()
    {
        Events.Broadcaster.Instance.Broadcast(default(RespawnCollectablesEvent));
    }

    /// <summary>
    /// Flipped by each reveal press. It is not linked to any other state, so it can disagree with
    /// what is shown if spawns are revealed some other way.
    /// </summary>
    private bool _activeState = false;
    [Category("Collectables")]
    [SROptions.DisplayName("Reveal Collectable Spawns")]
    [SROptions.Sort(4)]
    public void RevealCollectableSpawns()
    {
        _activeState = !_activeState;
        Events.Broadcaster.Instance.Broadcast(new RevealCollectableSpawnsEvent{ ActiveState = _activeState});
    }

    //------------------------- Swap Fakeable Data mode  -------------------------

    [Category("Swap Fakeable Data mode")]
    [SROptions.DisplayName("Swap!")]
    public void SwapFakeableDataMode()
    {
        // Sends the current IsFakeData and FakeableFeature together. Pick both first; with the
        // defaults (false, None), a press sends a no-feature switch to real data.
        Events.Broadcaster.Instance.Broadcast(new FakeableData.SwapFakeableDataModeEvent(IsFakeData, FakeableFeature));
    }

    /// <summary>
    /// Backing store for FakeableFeature, starting at None.
    /// </summary>
    private FakeableData.FakeableDataManager.FakeableFeature _privateLobbiesValue = FakeableData.FakeableDataManager.FakeableFeature.None;
    [Category("Swap Fakeable Data mode")]
    [SROptions.DisplayName("FakeableFeature")]
    public FakeableData.FakeableDataManager.FakeableFeature FakeableFeature
    {
        get
        {
            return _privateLobbiesValue;
        }
        set
        {
            _privateLobbiesValue = value;
        }
    }
    
    private bool _isFakeData = false;
    [Category("Swap Fakeable Data mode")]
    [SROptions.DisplayName("Value to set")]
    public bool IsFakeData
    {
        get
        {
            return _isFakeData;
        }
        set
        {
            _isFakeData = value;
        }
    }

    //------------------------- FragglePlobbies -------------------------

    [Category("FragglePlobbies")]
    [SROptions.Sort(1)]
    public string FragglePlobbiesLevelCode { get; set; } = "457808241437";

    [Category("FragglePlobbies")]
    [SROptions.Sort(2)]
    public int FragglePlobbiesLevelVersion { get; set; } = 0;

    [Category("FragglePlobbies")]
    [SROptions.Sort(3)]
    public void LoadPlayerLevel()
    {
        // An empty or null code logs a warning and sends nothing.
        if (!string.IsNullOrEmpty(FragglePlobbiesLevelCode))
        {
            Events.Broadcaster.Instance.Broadcast(new FakeDataLoadUserLevel(FragglePlobbiesLevelCode, FragglePlobbiesLevelVersion));
        }
        else
        {
            GDbg.DebugLogWarning("Player level code is empty");
        }
    }

    [Category("FragglePlobbies")]
    [SROptions.Sort(4)]
    public void LoadRecentPlayerLevel()
    {
        // Checks the fakeable-data singleton first. Use Swap! with FakeableFeature set to Fraggle
        // and the value true before this will broadcast.
        if (Singleton<FakeableData.FakeableDataManager>.Instance.IsFakeableFeatureUsingFakeData(FakeableData.FakeableDataManager.FakeableFeature.Fraggle))
        {
            Events.Broadcaster.Instance.Broadcast(new FakeDataLoadRecentLevel());
        }
        else
        {
            GDbg.DebugLogWarning("Make sure to Enable Swap Fake Data first!");
        }
    }

    //------------------------- Deeplinks -------------------------

    [Category("Deeplinks")]
    [SROptions.DisplayName("Deeplink Google")]
    [SROptions.Sort(0)]
    public void DeeplinkGoogle()
    {
        // The first deeplink is an external web address with DeeplinkType.Url. Every later one
        // uses DeeplinkType.Local with an in-game path, all raised through DeeplinkUtils.Raise.
        DeeplinkSchema deeplinkSchema = new DeeplinkSchema
        {
            Url = "https://www.google.com/",
            Link = DeeplinkType.Url
        };

        DeeplinkUtils.Raise(deeplinkSchema);
    }

    [Category("Deeplinks")]
    [SROptions.DisplayName("Deeplink MainMenu")]
    [SROptions.Sort(1)]
    public void DeeplinkMainMenu()
    {
        // Local deeplinks name nested screens by path segments, so lobby and store extend the
        // main-menu path.
        DeeplinkSchema deeplinkSchema = new DeeplinkSchema
        {
            Url = "fg://local/mainmenu",
            Link = DeeplinkType.Local
        };

        DeeplinkUtils.Raise(deeplinkSchema);
    }

    [Category("Deeplinks")]
    [SROptions.DisplayName("Deeplink Lobby")]
    [SROptions.Sort(2)]
    public void DeeplinkLobby()
    {
        DeeplinkSchema deeplinkSchema = new DeeplinkSchema
        {
            Url = "fg://local/mainmenu/lobby",
            Link = DeeplinkType.Local
        };

        DeeplinkUtils.Raise(deeplinkSchema);
    }

    [Category("Deeplinks")]
    [SROptions.DisplayName("Deeplink Store")]
    [SROptions.Sort(3)]
    public void DeeplinkStore()
    {
        DeeplinkSchema deeplinkSchema = new DeeplinkSchema
        {
            Url = "fg://local/mainmenu/store",
            Link = DeeplinkType.Local
        };

        DeeplinkUtils.Raise(deeplinkSchema);
    }

    [Category("Deeplinks")]
    [SROptions.DisplayName("Deeplink Symphony Store")]
    [SROptions.Sort(4)]
    public void DeeplinkSymphonyStore()
    {
        DeeplinkSchema deeplinkSchema = new DeeplinkSchema
        {
            Url = "fg://local/mainmenu/symphonystore",
            Link = DeeplinkType.Local
        };

        DeeplinkUtils.Raise(deeplinkSchema);
    }

    [Category("Deeplinks")]
    [SROptions.DisplayName("Deeplink Customiser")]
    [SROptions.Sort(5)]
    public void DeeplinkCustomiser()
    {
        DeeplinkSchema deeplinkSchema = new DeeplinkSchema
        {
            Url = "fg://local/mainmenu/customiser",
            Link = DeeplinkType.Local
        };

        DeeplinkUtils.Raise(deeplinkSchema);
    }

    [Category("Deeplinks")]
    [SROptions.DisplayName("Deeplink SeasonPass")]
    [SROptions.Sort(6)]
    public void DeeplinkSeasonPass()
    {
        DeeplinkSchema deeplinkSchema = new DeeplinkSchema
        {
            Url = "fg://local/seasonpass",
            Link = DeeplinkType.Local
        };

        DeeplinkUtils.Raise(deeplinkSchema);
    }

    [Category("Deeplinks")]
    [SROptions.DisplayName("Deeplink SeasonPass Upsell")]
    [SROptions.Sort(7)]
    public void DeeplinkSeasonPassUpsell()
    {
        DeeplinkSchema deeplinkSchema = new DeeplinkSchema
        {
            Url = "fg://local/seasonpass/upsell",
            Link = DeeplinkType.Local
        };

        DeeplinkUtils.Raise(deeplinkSchema);
    }

    [Category("Deeplinks")]
    [SROptions.DisplayName("Deeplink Settings")]
    [SROptions.Sort(8)]
    public void DeeplinkSettings()
    {
        DeeplinkSchema deeplinkSchema = new DeeplinkSchema
        {
            Url = "fg://local/settings",
            Link = DeeplinkType.Local
        };

        DeeplinkUtils.Raise(deeplinkSchema);
    }

    [Category("Deeplinks")]
    [SROptions.DisplayName("Deeplink LiveEvents")]
    [SROptions.Sort(9)]
    public void DeeplinkLiveEvents()
    {
        DeeplinkSchema deeplinkSchema = new DeeplinkSchema
        {
            Url = "fg://local/mainmenu/liveevents",
            Link = DeeplinkType.Local
        };

        DeeplinkUtils.Raise(deeplinkSchema);
    }

    [Category("Deeplinks")]
    [SROptions.DisplayName("Deeplink Challenges")]
    [SROptions.Sort(10)]
    public void DeeplinkChallenges()
    {
        DeeplinkSchema deeplinkSchema = new DeeplinkSchema
        {
            Url = "fg://local/challenges",
            Link = DeeplinkType.Local
        };

        DeeplinkUtils.Raise(deeplinkSchema);
    }

    [Category("Deeplinks")]
    [SROptions.DisplayName("Deeplink Level Editor")]
    [SROptions.Sort(11)]
    public void DeeplinkLevelEditor()
    {
        DeeplinkSchema deeplinkSchema = new DeeplinkSchema
        {
            Url = "fg://local/leveleditor",
            Link = DeeplinkType.Local
        };

        DeeplinkUtils.Raise(deeplinkSchema);
    }

    //------------------------- Victory Screen -------------------------

    [Category("Victory Screen")]
    [SROptions.DisplayName("Victory Screen Squads")]
    public void ShowVictoryScreenSquads()
    {
        GlobalDebug.ShowVictoryScreenSquads();
    }

    /// <summary>
    /// Bounded to 2–4 in the panel and clamped again in the setter. The default is 4, but
    /// GlobalDebug only receives a value once the setter runs.
    /// </summary>
    [Category("Victory Screen")]
    [SROptions.DisplayName("Victory Screen Squads Team Members")]
    [SROptions.NumberRange(2, 4)]
    public uint VictoryScreenSquadsTeamMembers
    {
        get
        {
            return _victoryScreenSquadsTeamMembers;
        }

        set
        {
            _victoryScreenSquadsTeamMembers = value;
            // The uint is clamped through Mathf's float overload and cast back. For example, 7
            // becomes 4 and 0 becomes 2.
            _victoryScreenSquadsTeamMembers = (uint)Mathf.Clamp(_victoryScreenSquadsTeamMembers, 2, 4);
            GlobalDebug.SetVictoryScreenSquadSize(_victoryScreenSquadsTeamMembers);
        }
    }

    private uint _victoryScreenSquadsTeamMembers = 4;

    [Category("Victory Screen")]
    [SROptions.DisplayName("Victory Screen Solo")]
    public void ShowVictoryScreen()
    {
        GlobalDebug.ShowVictoryScreen();
    }

    //------------------------- Achievements -------------------------

    [Category("Achievements")]
    public void SendTestAchievementMetrics()
    {
        // Builds one metric update with two dimensions and a single value of 10 for player_fell,
        // wraps it in a list and broadcasts it. Achievement logic can then be fed without playing
        // a round.
        List<MetricUpdateCollection> metricUpdateCollections = new List<MetricUpdateCollection>();

        MetricUpdateCollection metricUpdateCollection = new MetricUpdateCollection();
        metricUpdateCollection.MetricUpdateDimensions = new Dictionary<string, string>();
        metricUpdateCollection.MetricUpdateDimensions["round_qualified"] = "true";
        metricUpdateCollection.MetricUpdateDimensions["level_archetype"] = "archetype_race";
        metricUpdateCollection.MetricUpdateValues = new List<MetricValueDto>();

        MetricValueDto item = new MetricValueDto
        {
            MetricId = "player_fell",
            Value = 10
        };

        metricUpdateCollection.MetricUpdateValues.Add(item);
        metricUpdateCollections.Add(metricUpdateCollection);

        Events.Broadcaster.Instance.Broadcast(new DebugMetricsEvent
        {
            Updates = metricUpdateCollections
        });
    }

    [Category("Achievements")]
    public void ResetAchievements()
    {
        Events.Broadcaster.Instance.Broadcast(default(DebugResetAchievementsEvent));
    }

    [Category("Achievements")]
    public void AwardAllAchievements()
    {
        Events.Broadcaster.Instance.Broadcast(default(DebugAwardAllAchievementsEvent));
    }

    //------------------------- Customiser -------------------------

    [Category("Customiser")]
    public void UnlockAllCustomiserItems()
    {
        GlobalDebug.UnlockAllCustomiserItems();
    }

    [Category("Customiser")]
    public void ToggleRandomiseCustomiserItems()
    {
        GlobalDebug.ToggleRandomiseCustomiserItems();
    }

    [Category("Customiser")]
    public string EvolvingCostumeCodename
    {
        get
        {
            return _evolvingCostumeCodename;
        }
        set
        {
            _evolvingCostumeCodename = value;
        }
    }

    /// <summary>
    /// Starts empty rather than null, so the costume event always carries a string.
    /// </summary>
    private string _evolvingCostumeCodename = string.Empty;

    [Category("Customiser")]
    public int EvolvingCostumeSwitchChance
    {
        get
        {
            return _evolvingCostumeSpecialSwitchChance;
        }
        set
        {
            _evolvingCostumeSpecialSwitchChance = value;
        }
    }

    /// <summary>
    /// Reads both backing fields when pressed. The codename and chance must be set first, and the
    /// chance defaults to 10.
    /// </summary>
    [Category("Customiser")]
    public void SetEvolvingCostumeSwitchChance()
    {
        DebugChangeChanceEvolvingCostumeSwitch debugEvent;
        debugEvent = default(DebugChangeChanceEvolvingCostumeSwitch);
        debugEvent.ChancePercentage = _evolvingCostumeSpecialSwitchChance;
        debugEvent.Codename = _evolvingCostumeCodename;

        Events.Broadcaster.Instance.Broadcast(debugEvent);
    }

    /// <summary>
    /// Percentage sent as ChancePercentage. Nothing here bounds it.
    /// </summary>
    private int _evolvingCostumeSpecialSwitchChance = 10;

    //------------------------- News -------------------------

    [Category("News")]
    [SROptions.DisplayName("Show all news")]
    public bool ToggleShowAllNews
    {
        // The panel state lives only here. GlobalDebug is told on every set, including repeats.
        get
        {
            return _showAllNews;
        }

        set
        {
            _showAllNews = value;
            GlobalDebug.ToggleShowAllNews(_showAllNews);
        }
    }

    private bool _showAllNews = false;

    //------------------------- Localisation -------------------------

    [Category("Localisation")]
    public string Locale
    {
        get
        {
            // Filled from LocalisationUtils on first read, so the panel opens on the active
            // locale. A value set before any read replaces it without a lookup.
            if (_locale == null)
            {
                _locale = Localisation.LocalisationUtils.LocaleCode;
            }

            return _locale;
        }
        set
        {
            _locale = value;
        }
    }

    [Category("Localisation")]
    public string Language
    {
        get
        {
            if (_language == null)
            {
                _language = Localisation.LocalisationUtils.LanguageCode;
            }

            return _language;
        }
        set
        {
            _language = value;
        }
    }

    [Category("Localisation")]
    public void ConfirmLanguageAndLocale()
    {
        // Writes the backing fields, not the properties. A value never read or set is still null
        // when stored. The override then takes effect only after the restart that Quit forces.
        PlayerPrefsWrapper.SetString(kUserLocaleOverrideCheat, _locale);
        PlayerPrefsWrapper.SetString(kUserLanguageOverrideCheat, _language);
        Quit();
    }

    [Category("Localisation")]
    public void UseJapaneseControlLayout()
    {
        GlobalDebug.UseJapaneseControlLayout();
    }

    [Category("Localisation")]
    public void UseDefaultControlLayout()
    {
        GlobalDebug.UseDefaultControlLayout();
    }

    /// <summary>
    /// Mode chosen in the panel. ChangeStaticLabelsMode sends it inside a
    /// ChangeStaticLabelsModeEvent.
    /// </summary>
    [Category("Localisation")]
    public LocalisedStaticLabelMode StaticLabelsMode { get; set; }

    [DisplayName("Set Static Labels Mode")]
    [Category("Localisation")]
    public void ChangeStaticLabelsMode()
    {
        Events.Broadcaster.Instance.Broadcast(new ChangeStaticLabelsModeEvent(StaticLabelsMode));
    }

    //------------------------- QoS -------------------------

    [Category("QoS")]
    public int QosOverrideValidResultsCountCap { get; set; } = -1;

    [Category("QoS")]
    public void TestRegionSelectPopup()
    {
        Events.Broadcaster.Instance.Broadcast(default(GlobalDebug.DebugShowRegionSelectionPopupEvent));
    }

    [Category("QoS")]
    public void ToggleForceQosError()
    {
        GlobalDebug.ToggleForceQosError();
    }

    /// <summary>
    /// The flag chooses the scope: false clears only the accurate results, true clears all of them.
    /// </summary>
    [Category("QoS")]
    public void ClearAccurateQosResults()
    {
        GlobalDebug.ClearQosResults(false);
    }

    [Category("QoS")]
    public void ClearAllQosResults()
    {
        GlobalDebug.ClearQosResults(true);
    }

    /// <summary>
    /// The flag chooses the check: true runs discovery, false runs the ping check.
    /// </summary>
    [Category("QoS")]
    public void ForceQosCheckDiscovery()
    {
        GlobalDebug.ForceQosCheck(true);
    }

    [Category("QoS")]
    public void ForceQosCheckPing()
    {
        GlobalDebug.ForceQosCheck(false);
    }

    //------------------------- Private lobbies -------------------------

    [Category("Private lobbies")]
    public void ToggleUseLocalServerForLobbies()
    {
        GlobalDebug.ToggleUseLocalServerForLobbies();
    }

    [Category("Private lobbies")]
    public int FakePlayersToAdd { get; set; } = 10;

    [Category("Private lobbies")]
    public void AddFakePlayers()
    {
        GlobalDebug.AddPlobbiesFakePlayers();
    }

    [Category("Private lobbies")]
    public void RemoveFakePlayers()
    {
        GlobalDebug.RemovePlobbiesFakePlayers();
    }

    [Category("Private lobbies")]
    public bool ToggleUsePlayerlistCountForStartShowButton { get; set; }

    [SROptions.DisplayName("Toggle Disable Leave Party")]
    [Category("Private lobbies")]
    public void PrivateLobbyToggleDisableLeaveParty()
    {
        // Flips the GlobalDebug flag directly. There is no panel display, so the current state is
        // only visible through its effect.
        GlobalDebug.DebugPrivateLobbiesDisableLeaveParty = !GlobalDebug.DebugPrivateLobbiesDisableLeaveParty;
    }

    //------------------------- LWA -------------------------

    [Category("LWA")]
    public void LoginWithAmazon()
    {
        GlobalDebug.LoginWithAmazon();
    }

    //------------------------- Debugging -------------------------

    [Category("Debugging")]
    [DisplayName("Snapshots On/Pause")]
    public void SnapshotsOnPause()
    {
        // On moves to Pause, and any other mode (Off or Pause) moves to On. From Off, the first
        // press starts the visualisation.
        if (SnapshotVisualization.VisualizationMode == SnapshotVisualization.SnapshotVisualizationMode.On)
        {
            SnapshotVisualization.VisualizationMode = SnapshotVisualization.SnapshotVisualizationMode.Pause;
        }
        else
        {
            SnapshotVisualization.VisualizationMode = SnapshotVisualization.SnapshotVisualizationMode.On;
        }
    }

    [Category("Debugging")]
    [DisplayName("Snapshots Off")]
    public void SnapshotsOff()
    {
        SnapshotVisualization.VisualizationMode = SnapshotVisualization.SnapshotVisualizationMode.Off;
    }

    [Category("Debugging")]
    [DisplayName("Round Timer On/Pause")]
    public void ToggleRoundTimerPause()
    {
        Events.Broadcaster.Instance.Broadcast(default(DebugToggleRoundTimerPause));
    }

    [Category("Debugging")]
    [DisplayName("Destroy All Real Doors")]
    public void DestroyAllRealDoors()
    {
        GlobalDebug.DestroyAllRealDoors();
    }

    [Category("Debugging")]
    [DisplayName("Destroy All Crown Maze Doors")]
    public void DestroyAllCrownMazeDoors()
    {
        GlobalDebug.DestroyAllCrownMazeDoors();
    }

    [Category("Debugging")]
    [DisplayName("Show Starlink Route")]
    public void ShowStarlinkRoute()
    {
        GlobalDebug.ShowStarlinkRoute();
    }

    [Category("Debugging")]
    [DisplayName("Toggle Developer Menu")]
    public void ToggleDeveloperMenu()
    {
        Events.Broadcaster.Instance.Broadcast(default(SwitchDeveloperMenu));
    }

    [Category("Debugging")]
    [DisplayName("Log PS5 Auth")]
    public void LogPS5Auth()
    {
        Events.Broadcaster.Instance.Broadcast(default(GlobalDebug.DebugLogPS5Auth));
    }

    /// <summary>
    /// Passes through to LodManager.Instance with no local copy, so the getter shows changes made
    /// elsewhere.
    /// </summary>
    [Category("Debugging")]
    [DisplayName("Force High LOD")]
    public bool ForceHighLOD
    {
        get
        {
            return LodManager.Instance.ForceHighLod;
        }
        set
        {
            LodManager.Instance.ForceHighLod = value;
        }
    }

    [Category("Debugging")]
    [DisplayName("Save log")]
    public void EmailLog()
    {
        // Looks up SRDebugger's debug service, then hands it GlobalDebug.ConsoleAssets for the log
        // export.
        IDebugService debugService = SRServiceManager.GetService<IDebugService>();
        debugService.EmailConsoleLog(GlobalDebug.ConsoleAssets);
    }

    [Category("Debugging")]
    [DisplayName("Snapshot Logs On")]
    public void SnapshotLogsOn()
    {
        Events.Broadcaster.Instance.Broadcast(new DetailedSnapshotLogs
        {
            TurnOn = true
        });
    }

    [Category("Debugging")]
    [DisplayName("Snapshot Logs Off")]
    public void SnapshotLogsOff()
    {
        Events.Broadcaster.Instance.Broadcast(new DetailedSnapshotLogs
        {
            TurnOn = false
        });
    }

    [Category("Debugging")]
    [DisplayName("Disable DLC")]
    public bool DisableDlc
    {
        get
        {
            if (!_isDlcDisabled.HasValue)
            {
                // A missing pref reads as 0, so DLC starts enabled. Other code reads the same
                // DLC_DISABLED key.
                _isDlcDisabled = (PlayerPrefsWrapper.GetInt("DLC_DISABLED", 0) == 1);
            }
            return _isDlcDisabled.Value;
        }
        set
        {
            _isDlcDisabled = value;
            PlayerPrefsWrapper.SetInt("DLC_DISABLED", (!_isDlcDisabled.Value) ? 0 : 1);
        }
    }

    [Category("Debugging")]
    [DisplayName("Allow DLC images over 2MB")]
    public bool AllowDlcImagesOver2MB
    {
        get
        {
            if (!_allowDlcImagesOver2MB.HasValue)
            {
                // Same lazy pattern, under its own key, starting at not allowed.
                _allowDlcImagesOver2MB = (PlayerPrefsWrapper.GetInt("ALLOW_DLC_IMAGES_OVER_2MB", 0) == 1);
            }
            return _allowDlcImagesOver2MB.Value;
        }
        set
        {
            _allowDlcImagesOver2MB = value;
            PlayerPrefsWrapper.SetInt("ALLOW_DLC_IMAGES_OVER_2MB", (!_allowDlcImagesOver2MB.Value) ? 0 : 1);
        }
    }

    [Category("Debugging")]
    [DisplayName("Force Enable All Creative Game Modes")]
    public bool ForceEnableAllCreativeGameModes
    {
        // This and the pass-through properties below keep no state of their own: each get and set
        // goes straight to a GlobalDebug flag.
        get
        {
            return GlobalDebug.DebugForceEnableAllCreativeGameModes;
        }
        set
        {
            GlobalDebug.DebugForceEnableAllCreativeGameModes = value;
        }
    }

    [Category("Debugging")]
    [DisplayName("Disable AFK Kick")]
    public bool DisableAfkKick
    {
        get => GlobalDebug.DebugDisableAfkKickOnDevBuilds;
        set => GlobalDebug.DebugDisableAfkKickOnDevBuilds = value;
    }

    [Category("Debugging")]
    [DisplayName("Enable Texture Cache Logs")]
    public bool EnableTextureCacheLogs
    {
        get => GlobalDebug.DebugEnableTextureCacheLogs;
        set => GlobalDebug.DebugEnableTextureCacheLogs = value;
    }

    [Category("Collider View")]
    [DisplayName("Enable Collider View")]
    public void EnableViewColliders()
    {
        // Removes any existing views first so each camera ends up with one added view.
        // Object.Destroy takes effect at the end of the frame, so for the rest of that frame a
        // camera briefly holds both components.
        DisableViewColliders();

        // Camera.allCameras lists only enabled cameras, so disabled cameras get no view and keep
        // any view they already have.
        Camera[] cameras = Camera.allCameras;
        foreach (Camera camera in cameras)
        {
            camera.gameObject.AddComponent<ColliderCameraView>();
        }
    }

    [Category("Collider View")]
    [DisplayName("Enable Wireframe Collider View")]
    public void EnableWireframeViewColliders()
    {
        DisableViewColliders();

        Camera[] cameras = Camera.allCameras;
        foreach (Camera camera in cameras)
        {
            ColliderCameraView colliderView = camera.gameObject.AddComponent<ColliderCameraView>();
            // Same as EnableViewColliders, except that UseWireframe is set on each new view after
            // it is added.
            colliderView.UseWireframe = true;
        }
    }

    [DisplayName("Disable Collider View")]
    [Category("Collider View")]
    public void DisableViewColliders()
    {
        // Only enabled cameras are visited, so a view on a camera that was disabled later stays in
        // place until that camera is enabled again and this runs.
        Camera[] cameras = Camera.allCameras;

        foreach (Camera camera in cameras)
        {
            ColliderCameraView colliderView = camera.gameObject.GetComponent<ColliderCameraView>();
            if (colliderView != null)
            {
                UnityEngine.Object.Destroy(colliderView);
            }
        }
    }

    [Category("Performance")]
    [DisplayName("Performance Tool On")]
    public void PerformanceToolOn()
    {
        PerformanceManager.EnablePerformanceTool(true);
    }

    [Category("Performance")]
    [DisplayName("Performance Tool Off")]
    public void PerformanceToolOff()
    {
        PerformanceManager.EnablePerformanceTool(false);
    }

    [Category("Debugging")]
    [DisplayName("Dump DLC References")]
    public void DumpDlcReferences()
    {
        GlobalDebug.DumpDlcReferences();
    }

    private void Quit()
    {
        Debug.Log("Please restart the game to confirm language switch");
        // Saving before quitting makes sure the locale and language keys written in
        // ConfirmLanguageAndLocale reach storage.
        PlayerPrefsWrapper.Save();

        ApplicationUtils.Quit();
    }

    //------------------------- ConnectionQuality -------------------------
    [SROptions.DisplayName("Set Extra Ping")]
    [Category("ConnectionQuality")]
    public void SetConnectionQualityExtraPing()
    {
        // ExtraPing and ExtraPktLoss are plain ints passed through when their buttons are pressed.
        // Nothing here bounds them.
        GlobalDebug.SetConnectionQualityExtraPing(ExtraPing);
    }

    [Category("ConnectionQuality")]
    public int ExtraPing { get; set; }

    [Category("ConnectionQuality")]
    [SROptions.DisplayName("Set Extra PktLoss")]
    public void SetConnectionQualityExtraPktLoss()
    {
        GlobalDebug.SetConnectionQualityExtraPktLoss(ExtraPktLoss);
    }

    [Category("ConnectionQuality")]
    public int ExtraPktLoss { get; set; }

    /// <summary>
    /// Reason passed to DisconnectWithReason, holding the enum's default until chosen.
    /// </summary>
    [Category("ConnectionQuality")]
    public FG.Common.EnumDisconnectReasonForced DisconnectReason { get; set; }

    [Category("ConnectionQuality")]
    [SROptions.DisplayName("Force Disconnection")]
    public void DisconnectWithReason()
    {
        GlobalDebug.DisconnectWithReason(DisconnectReason);
    }

    [SROptions.DisplayName("Toggle Logs")]
    [Category("ConnectionQuality")]
    public void ToggleConnectionQualityShowLogs()
    {
        GlobalDebug.ToggleConnectionQualityShowLogs();
    }

    [Category("Season Pass")]
    [SROptions.DisplayName("RewardsScreenOnceSeasonPassBought")]
    public void RewardsScreenOnceSeasonPassBought()
    {
        // Fame is overridden before the event is sent, so the rewards screen opens with 3000 fame
        // already applied. The panel's FameOverride field changes without a notification.
        FameOverride = 3000;
        SetFame();
        Events.Broadcaster.Instance.Broadcast(new RewardsScreenOnceSeasonPassBoughtEvent());
    }

    [Category("Season Pass")]
    [SROptions.DisplayName("OnSeasonPassPurchasedOnConfirmationPopup")]
    public void OnSeasonPassPurchasedOnConfirmationPopup()
    {
        Events.Broadcaster.Instance.Broadcast(new OnSeasonPassPurchasedOnConfirmationPopupEvent());
    }

    [Category("Season Pass")]
    [SROptions.DisplayName("OpenSeasonPassBundlePopup")]
    public void OpenSeasonPassBundlePopup()
    {
        Events.Broadcaster.Instance.Broadcast(new OpenSeasonPassBundlePopupDebugEvent());
    }

    /// <summary>
    /// Free text parsed by GetAllSymphonyStoresByDate. Unparseable or empty input falls back to the
    /// current time.
    /// </summary>
    [Category("Symphony Store")]
    [SROptions.Sort(0)]
    public string StoreTargetDate { get; set; }

    [Category("Symphony Store")]
    [SROptions.DisplayName("DebugGetStoreByDate")]
    [SROptions.Sort(1)]
    public void DebugGetStoreByDate()
    {
        Events.Broadcaster.Instance.Broadcast(new GetAllSymphonyStoresByDate(StoreTargetDate));
    }

    [Category("Symphony Store")]
    [SROptions.DisplayName("CountryIso2")]
    [SROptions.Sort(2)]
    public string CountryIso { get; set; }

    [Category("Symphony Store")]
    [SROptions.Sort(3)]
    public string CurrencyIso { get; set; }

    [Category("Symphony Store")]
    [SROptions.DisplayName("DebugGetStoreByCountryCurrency")]
    [SROptions.Sort(4)]
    public void DebugGetStoreByCurrency()
    {
        // If either code is missing, nothing is sent and nothing is logged, so the button then
        // appears to do nothing.
        if (!string.IsNullOrEmpty(CountryIso) && !string.IsNullOrEmpty(CurrencyIso))
        {
            Events.Broadcaster.Instance.Broadcast(new DebugGetAllSymphonyStoresByCurrency(CountryIso, CurrencyIso));
        }
    }

    [Category("Symphony Store")]
    [SROptions.DisplayName("ForceRefreshSymStore")]
    [SROptions.Sort(5)]
    public void ForceRefreshSymStore()
    {
        Events.Broadcaster.Instance.Broadcast(default(DebugSymphonyStoreForceRefreshEvent));
    }

    [Category("Symphony Rewards")]
    [SROptions.DisplayName("SymphonyRewardsInitFlow")]
    public void SymphonyRewardsInitFlow()
    {
        Events.Broadcaster.Instance.Broadcast(new SymphonyRewardsInitFlowEvent());
    }

    [Category("Bots Debugging")]
    [DisplayName("Enable Bot Icon")]
    public bool EnableBotIcon
    {
        get
        {
            return _botInfo.DisplayIcon;
        }
        // Mutates the stored struct and broadcasts a copy of it, so _botInfo keeps the value that
        // was last sent.
        set
        {
            _botInfo.DisplayIcon = value;
            Events.Broadcaster.Instance.Broadcast(_botInfo);
        }
    }

    /// <summary>
    /// Default country code for the override button.
    /// </summary>
    [Category("Region Locking")]
    [SROptions.DisplayName("Two Letter ISO CountryCode")]
    [SROptions.Sort(0)]
    public string TwoLetterISOCountryCode { get; set; } = "KR";

    [Category("Region Locking")]
    [SROptions.DisplayName("Override Country Code")]
    [SROptions.Sort(1)]
    public void OverrideCountryCode()
    {
        // ToUpper throws on null, so clearing the field and pressing the button raises a
        // NullReferenceException.
        Events.Broadcaster.Instance.Broadcast(new OverrideCountryCodeEvent()
        {
            OverrideCode = TwoLetterISOCountryCode.ToUpper()
        });
    }

    [Category("Compliance")]
    [SROptions.DisplayName("AddictionTriggerInSecs")]
    [SROptions.Sort(0)]
    public int AntiAddictionPopupTime { get; set; } = 60;

    [SROptions.DisplayName("Change Anti-Addiction Popup Time")]
    [SROptions.Sort(1)]
    [Category("Compliance")]
    public void ChangeAntiAddictionTime()
    {
        // Sends the trigger time in seconds, 60 until edited. The on/off events below are sent
        // separately.
        Events.Broadcaster.Instance.Broadcast(new ChangeAntiAddictionTimeEvent()
        {
            NewTimeInSeconds = AntiAddictionPopupTime
        });
    }

    [Category("Compliance")]
    [SROptions.DisplayName("AgeRatingTriggerInSecs")]
    [SROptions.Sort(0)]
    public int AgeRatingPopupTime { get; set; } = 60;

    [SROptions.Sort(1)]
    [Category("Compliance")]
    [SROptions.DisplayName("Change Age Rating Popup Time")]
    public void ChangeAgeRatingTime()
    {
        // Same pattern as the anti-addiction time, using AgeRatingPopupTime.
        Events.Broadcaster.Instance.Broadcast(new ChangeAgeRatingTimeEvent()
        {
            NewTimeInSeconds = AgeRatingPopupTime
        });
    }

    [Category("Compliance")]
    [SROptions.DisplayName("Turn On Debug Anti-Addiction Time")]
    [SROptions.Sort(2)]
    public void EnableDebugAntiAddictionTime()
    {
        Events.Broadcaster.Instance.Broadcast(new ToggleAntiAddictionTimeDebugEvent
        {
            DebugEnabled = true
        });
    }

    [Category("Compliance")]
    [SROptions.DisplayName("Turn Off Debug Anti-Addiction Time")]
    [SROptions.Sort(3)]
    public void DisableDebugAntiAddictionTime()
    {
        Events.Broadcaster.Instance.Broadcast(new ToggleAntiAddictionTimeDebugEvent
        {
            DebugEnabled = false
        });
    }

    [Category("Compliance")]
    [SROptions.DisplayName("Turn On Debug Age Rating Duration Time")]
    [SROptions.Sort(2)]
    public void EnableDebugAgeRatingTime()
    {
        Events.Broadcaster.Instance.Broadcast(new ToggleAgeRatingTimeDebugEvent
        {
            DebugEnabled = true
        });
    }

    [Category("Compliance")]
    [SROptions.DisplayName("Turn Off Debug Age Rating Duration Time")]
    [SROptions.Sort(3)]
    public void DisableDebugAgeRatingTime()
    {
        Events.Broadcaster.Instance.Broadcast(new ToggleAgeRatingTimeDebugEvent
        {
            DebugEnabled = false
        });
    }

    [Category("Ability Points <size=10>(Hit Submit after setting the value)</size>")]
    [SROptions.DisplayName("Value")]
    [SROptions.NumberRange(0, 99)]
    [SROptions.Sort(1)]
    public int AbilityPoints { get; set; } = 50;

    [Category("Ability Points <size=10>(Hit Submit after setting the value)</size>")]
    [SROptions.DisplayName("Set to 0")]
    [SROptions.Sort(0)]
    public void ResetAbilityPoints()
    {
        // An auto-property raises no notification, so the reset is followed by an explicit
        // notification for the panel to show 0.
        this.AbilityPoints = 0;
        OnPropertyChanged("AbilityPoints");
    }

    [Category("Ability Points <size=10>(Hit Submit after setting the value)</size>")]
    [SROptions.DisplayName("Set to 99")]
    [SROptions.Sort(2)]
    public void SetAbilityPointsTo99()
    {
        // Same as the reset, with the upper bound.
        this.AbilityPoints = 99;
        OnPropertyChanged("AbilityPoints");
    }

    [Category("Ability Points <size=10>(Hit Submit after setting the value)</size>")]
    [SROptions.DisplayName("Submit")]
    [SROptions.Sort(3)]
    public void SubmitAbilityPoints()
    {
        // Sends whatever AbilityPoints holds at the moment of the press.
        Events.Broadcaster.Instance.Broadcast(new AbilityPointsDebugEvent(this.AbilityPoints));
    }

    [Category("EOS Debugging")]
    [DisplayName("Show Lobby ID")]
    public void ShowLobbyID()
    {
        Events.Broadcaster.Instance.Broadcast(default(ShowLobbyIDEvent));
    }

    [Category("EOS Debugging")]
    [SROptions.DisplayName("Force logout")]
    public void ForceEOSLogout()
    {
        Events.Broadcaster.Instance.Broadcast(default(TestEOSLogout));
    }

    [Category("Feature Gate")]
    [DisplayName("Season")]
    public void ToggleSeason()
    {
        // Each Feature Gate button sends the nameof text of one FeatureGates member. The handler
        // matches on that identifier text, so gates are toggled by name, not by enum value.
        ToggleFeatureGate toggleEvent = new ToggleFeatureGate(nameof(GlobalDebug.FeatureGates.Season));
        Events.Broadcaster.Instance.Broadcast(toggleEvent);
    }

    [Category("Feature Gate")]
    [DisplayName("Store")]
    public void ToggleStore()
    {
        ToggleFeatureGate toggleEvent = new ToggleFeatureGate(nameof(GlobalDebug.FeatureGates.Store));
        Events.Broadcaster.Instance.Broadcast(toggleEvent);
    }

    [Category("Feature Gate")]
    [DisplayName("Crown Shards")]
    public void ToggleCrownShards()
    {
        ToggleFeatureGate toggleEvent = new ToggleFeatureGate(nameof(GlobalDebug.FeatureGates.CrownShards));
        Events.Broadcaster.Instance.Broadcast(toggleEvent);
    }

    [Category("Feature Gate")]
    [DisplayName("Player Level")]
    public void TogglePlayerLevel()
    {
        ToggleFeatureGate toggleEvent = new ToggleFeatureGate(nameof(GlobalDebug.FeatureGates.PlayerLevel));
        Events.Broadcaster.Instance.Broadcast(toggleEvent);
    }

    [Category("Feature Gate")]
    [DisplayName("Challenges")]
    public void ToggleChallenges()
    {
        ToggleFeatureGate toggleEvent = new ToggleFeatureGate(nameof(GlobalDebug.FeatureGates.Challenges));
        Events.Broadcaster.Instance.Broadcast(toggleEvent);
    }

    [Category("Feature Gate")]
    [DisplayName("Show Selector")]
    public void ToggleShowSelector()
    {
        ToggleFeatureGate toggleEvent = new ToggleFeatureGate(nameof(GlobalDebug.FeatureGates.ShowSelector));
        Events.Broadcaster.Instance.Broadcast(toggleEvent);
    }

    [Category("Feature Gate")]
    [DisplayName("Live Events")]
    public void ToggleLiveEvents()
    {
        ToggleFeatureGate toggleEvent = new ToggleFeatureGate(nameof(GlobalDebug.FeatureGates.LiveEvents));
        Events.Broadcaster.Instance.Broadcast(toggleEvent);
    }

    [Category("Feature Gate")]
    [DisplayName("Sym Store")]
    public void ToggleSymStore()
    {
        ToggleFeatureGate toggleEvent = new ToggleFeatureGate(nameof(GlobalDebug.FeatureGates.SymStore));
        Events.Broadcaster.Instance.Broadcast(toggleEvent);
    }

    [Category("Feature Gate")]
    [DisplayName("Symphony Rewards")]
    public void ToggleSymphonyRewardsEnabled()
    {
        ToggleFeatureGate toggleEvent = new ToggleFeatureGate(nameof(GlobalDebug.FeatureGates.SymphonyRewardsEnabled));
        Events.Broadcaster.Instance.Broadcast(toggleEvent);
    }

    [Category("Feature Gate")]
    [DisplayName("Season Pass")]
    public void ToggleSeasonPass()
    {
        ToggleFeatureGate toggleEvent = new ToggleFeatureGate(nameof(GlobalDebug.FeatureGates.SeasonPass));
        Events.Broadcaster.Instance.Broadcast(toggleEvent);
    }

    [Category("Feature Gate")]
    [DisplayName("AFK Tool")]
    public void ToggleAFKUtil()
    {
        ToggleFeatureGate toggleEvent = new ToggleFeatureGate(nameof(GlobalDebug.FeatureGates.AFKUtil));
        Events.Broadcaster.Instance.Broadcast(toggleEvent);
    }

    [Category("Feature Gate")]
    [DisplayName("Customiser Favourites")]
    public void ToggleCustomiserFavourites()
    {
        ToggleFeatureGate toggleEvent = new ToggleFeatureGate(nameof(GlobalDebug.FeatureGates.CustomiserFavourites));
        Events.Broadcaster.Instance.Broadcast(toggleEvent);
    }

    [Category("Parties")]
    [DisplayName("Toggle Show Debug Party Menu")]
    public void PartyToggleDebugPartyMenu()
    {
        Events.Broadcaster.Instance.Broadcast(default(TogglePartyDebugMenu));
    }

    [Category("Parties")]
    [DisplayName("Log Debug Party Menu Text")]
    public void PartyLogDebugMenuText()
    {
        Events.Broadcaster.Instance.Broadcast(default(PartyDebugMenuLogText));
    }

    [Category("Parties")]
    [DisplayName("Log Debug Party Attributes")]
    public void PartyLogDebugPartyAttributes()
    {
        Events.Broadcaster.Instance.Broadcast(default(PartyDebugLogAttributes));
    }

    [Category("Parties")]
    [DisplayName("Toggle Override Server Address")]
    public bool PartyOverrideServerAddress
    {
        get => GlobalDebug.DebugOverrideServerAddressForParties;
        // Reads the GlobalDebug flag but writes through ToggleOverrideServerAddressForParties with
        // the requested value, so the toggle method decides what is stored.
        set => GlobalDebug.ToggleOverrideServerAddressForParties(value);
    }

    [Category("Parties")]
    [DisplayName("Toggle Enable Change Crossplay Setting In Party")]
    public bool PartyEnableChangeCrossplaySettingInParty
    {
        get => GlobalDebug.DebugEnableChangeCrossplayMatchmakingSettingInParty;
        set => GlobalDebug.DebugEnableChangeCrossplayMatchmakingSettingInParty = value;
    }

    [Category("Parties")]
    [DisplayName("Leave Both Parties")]
    public void PartyLeavePartiesWithSelectedReason()
    {
        // The three leave tests pack the selected PartyLeaveReason into IntArg1 as an int, because
        // PartyTestEvent has no typed reason field.
        PartyTestEvent debugEvent = new PartyTestEvent(PartyTestEvent.TestType.LeaveParties)
        {
            IntArg1 = (int)PartyLeaveReason
        };

        Events.Broadcaster.Instance.Broadcast(debugEvent);
    }

    [Category("Parties")]
    [DisplayName("Leave Core Party")]
    public void PartyLeaveCorePartyWithSelectedReason()
    {
        PartyTestEvent debugEvent = new PartyTestEvent(PartyTestEvent.TestType.LeaveCoreParty)
        {
            IntArg1 = (int)PartyLeaveReason
        };

        Events.Broadcaster.Instance.Broadcast(debugEvent);
    }

    [Category("Parties")]
    [DisplayName("Leave Native Party")]
    public void PartyLeaveNativePartyWithSelectedReason()
    {
        PartyTestEvent debugEvent = new PartyTestEvent(PartyTestEvent.TestType.LeaveNativeParty)
        {
            IntArg1 = (int)PartyLeaveReason
        };

        Events.Broadcaster.Instance.Broadcast(debugEvent);
    }

    [Category("Parties")]
    [DisplayName("Toggle Override Native Party Service Id")]
    public void PartyToggleOverrideNativePartyServiceId()
    {
        PartyTestEvent debugEvent = new PartyTestEvent(PartyTestEvent.TestType.ToggleOverrideNativePartyServiceId);
        Events.Broadcaster.Instance.Broadcast(debugEvent);
    }

    /// <summary>
    /// Reason used by the three leave buttons, UserInitiated until changed.
    /// </summary>
    [Category("Parties")]
    public PartyService.LeaveReason PartyLeaveReason { get; set; } = PartyService.LeaveReason.UserInitiated;

    [Category("Parties")]
    [DisplayName("Force Error Creating Core Party")]
    public bool PartyForceErrorCreatingCoreParty
    {
        get => GlobalDebug.DebugForceErrorCreatingCoreParty;
        set => GlobalDebug.DebugForceErrorCreatingCoreParty = value;
    }

    [Category("Parties")]
    [DisplayName("Force Error Joining Core Party From Native Party")]
    public bool PartyForceErrorJoiningCorePartyFromNativeParty
    {
        get => GlobalDebug.DebugForceErrorJoiningCorePartyFromNativeParty;
        set => GlobalDebug.DebugForceErrorJoiningCorePartyFromNativeParty = value;
    }

    [Category("Parties")]
    [DisplayName("Force Error Joining Native Party From Core Party")]
    public bool PartyForceErrorJoiningNativePartyFromCoreParty
    {
        get => GlobalDebug.DebugForceErrorJoiningNativePartyFromCoreParty;
        set => GlobalDebug.DebugForceErrorJoiningNativePartyFromCoreParty = value;
    }

    [Category("Parties")]
    [DisplayName("Force Error Creating Native Party")]
    public bool PartyForceErrorCreatingNativeParty
    {
        get => GlobalDebug.DebugForceErrorCreatingNativeParty;
        set => GlobalDebug.DebugForceErrorCreatingNativeParty = value;
    }

    [Category("Parties")]
    [DisplayName("Cycle Party Join Failed Reasons Popup")]
    public void PartyCycleJoinFailedReasonsPopup()
    {
        PartyTestEvent debugEvent = new PartyTestEvent(PartyTestEvent.TestType.CyclePartyJoinFailedReasonsPopup);
        Events.Broadcaster.Instance.Broadcast(debugEvent);
    }

    [Category("Parties")]
    [DisplayName("App Version Override")]
    public string PartyTestAppVersionOverrideString
    {
        get => GlobalDebug.PartyTestAppVersionOverride;
        set => GlobalDebug.PartyTestAppVersionOverride = value;
    }

    [Category("Parties")]
    public bool PartyTestContentVersionMismatch
    {
        get => GlobalDebug.PartyTestContentVersionMismatch;
        set => GlobalDebug.PartyTestContentVersionMismatch = value;
    }

    [Category("Parties")]
    [DisplayName("Show Leave Party Popup For Entering Creative Mode")]
    public void ShowLeavePartyPopupForEnteringCM()
    {
        PartyTestEvent debugEvent = new PartyTestEvent(PartyTestEvent.TestType.ShowLeavePartyConfirmationPopupForCM);
        Events.Broadcaster.Instance.Broadcast(debugEvent);
    }

    [Category("Parties")]
    [SROptions.Sort(1)]
    [DisplayName("Party Id to Join")]
    public string PartyIdToJoin { get; set; }

    [Category("Parties")]
    [DisplayName("Join Party with Id")]
    [SROptions.Sort(2)]
    public void PartyJoinWithId()
    {
        // Empty, null or whitespace-only ids show an error popup and no join is sent. Other ids
        // are sent untrimmed.
        if (string.IsNullOrWhiteSpace(PartyIdToJoin))
        {
            DebugShowPopupEvent debugEvent = new DebugShowPopupEvent
            {
                PopupInteractionType = 2,
                Title = "Error",
                Message = "Set the id in the \"Party Id to Join\" field first"
            };

            Events.Broadcaster.Instance.Broadcast(debugEvent);
        }
        else
        {
            PartyJoinByIdEvent debugEvent = new PartyJoinByIdEvent
            {
                PartyId = PartyIdToJoin
            };

            Events.Broadcaster.Instance.Broadcast(debugEvent);
        }
    }

    [SROptions.Sort(3)]
    [Category("Parties")]
    [DisplayName("Copy Party Id to Clipboard")]
    public void PartyCopyCurrentPartyIdToClipboard()
    {
        Events.Broadcaster.Instance.Broadcast(default(PartyCopyCurrentPartyIdToClipboardEvent));
    }

    [Category("Parties")]
    [SROptions.Sort(4)]
    [DisplayName("Join Party Id from Clipboard")]
    public void PartyJoinPartyIdFromClipboard()
    {
        // Overwrites any typed id with the clipboard text, then reuses the checks in
        // PartyJoinWithId, so an empty clipboard shows the same error popup.
        PartyIdToJoin = GUIUtility.systemCopyBuffer;
        PartyJoinWithId();
    }

    [Category("Parties")]
    [SROptions.Sort(5)]
    [DisplayName("Core Player Id to Invite")]
    public string PartyCorePlayerIdToInvite { get; set; }

    [Category("Parties")]
    [DisplayName("Send Core Invite to Player")]
    [SROptions.Sort(6)]
    public void PartySendCoreInviteToPlayer()
    {
        if (string.IsNullOrWhiteSpace(PartyCorePlayerIdToInvite))
        {
            DebugShowPopupEvent debugEvent = new DebugShowPopupEvent
            {
                PopupInteractionType = 2,
                Title = "Error",
                Message = "Set the id in the \"Core Player Id to Invite\" field first"
            };

            Events.Broadcaster.Instance.Broadcast(debugEvent);
        }
        else
        {
            // Only text that passes the whitespace check reaches the explicit conversion to
            // CrossPlatformMemberID.
            PartySendCoreInviteToPlayerEvent debugEvent = new PartySendCoreInviteToPlayerEvent
            {
                PlayerId = (CrossPlatformMemberID)PartyCorePlayerIdToInvite
            };

            Events.Broadcaster.Instance.Broadcast(debugEvent);
        }
    }

    [SROptions.Sort(7)]
    [Category("Parties")]
    [DisplayName("Copy Core Player Id to Clipboard")]
    public void PartyCopyCorePlayerIdToClipboard()
    {
        Events.Broadcaster.Instance.Broadcast(default(PartyCopyCorePlayerIdToClipboardEvent));
    }

    /// <summary>
    /// Index sent by the kick button, bounded to 0–3.
    /// </summary>
    [Category("Parties")]
    [SROptions.Sort(8)]
    [DisplayName("Kick Player Index")]
    [SROptions.NumberRange(0, 3)]
    public uint PartyKickPlayerIndex { get; set; }

    [Category("Parties")]
    [DisplayName("Kick Player with Index")]
    [SROptions.Sort(9)]
    public void PartyKickPlayerWithIndex()
    {
        PartyKickPlayerWithIndexEvent debugEvent = new PartyKickPlayerWithIndexEvent
        {
            Index = PartyKickPlayerIndex
        };

        Events.Broadcaster.Instance.Broadcast(debugEvent);
    }

    [Category("Parties - Exploits")]
    [DisplayName("Send remote player to matchmaking alone (leader only)")]
    public void PartyExploitSetGameStateToMatchmaking()
    {
        // The game-state event goes out first, then an information popup explains the setup the
        // test needs.
        Events.Broadcaster.Instance.Broadcast(default(ForceSetGameStateToMatchmaking));

        DebugShowPopupEvent debugEvent = new DebugShowPopupEvent
        {
            PopupInteractionType = 2,
            Title = "Cheat activated",
            Message = "Make sure to set other players to the \"Ready\" state before using this cheat and they should enter matchmaking alone,\n" +
                      "where they should be able to cancel themselves (rather than softlock)"
        };

        Events.Broadcaster.Instance.Broadcast(debugEvent);
    }

    [Category("Parties - Exploits")]
    [DisplayName("Ignore remote player cancel matchmaking (leader only)")]
    public bool PartyExploitIgnoreCancelMatchmakingRequests
    {
        get => GlobalDebug.PartyExploitIgnoreCancelMatchmakingRequests;
        set => GlobalDebug.PartyExploitIgnoreCancelMatchmakingRequests = value;
    }

    [Category("Voice Chat")]
    [DisplayName("Disable RTC When Creating Party")]
    public bool DisableRtcWhenCreatingParty
    {
        get => GlobalDebug.DisableRtcWhenCreatingParty;
        // Reads the flag but writes through the GlobalDebug toggle method with the requested
        // value.
        set => GlobalDebug.ToggleDisableRtcWhenCreatingParty(value);
    }

    [Category("Voice Chat")]
    [DisplayName("Reset Don't Display Popup Again")]
    public void ResetDontDisplayPopupAgain()
    {
        Events.Broadcaster.Instance.Broadcast(default(ResetVoiceChatDontShowAgainEvent));
    }

    [Category("Voice Chat")]
    [DisplayName("Show Debug UI")]
    public void DisplayDebugPartyUI()
    {
        Events.Broadcaster.Instance.Broadcast(default(DisplayDebugPartyUIEvent));
    }

    [Category("Voice Chat")]
    [DisplayName("Add Permissions Loading Delay")]
    public bool AddVoicePermissionsDelay
    {
        get
        {
            if (!_addVoicePermissionsDelay.HasValue)
            {
                // A missing pref reads as 0, so the delay starts off.
                _addVoicePermissionsDelay = PlayerPrefsWrapper.GetInt(PREF_ADD_VOICE_PERMISSIONS_DELAY, 0) == 1;
            }
            return _addVoicePermissionsDelay.Value;
        }
        set
        {
            _addVoicePermissionsDelay = value;
            PlayerPrefsWrapper.SetInt(PREF_ADD_VOICE_PERMISSIONS_DELAY, (!_addVoicePermissionsDelay.Value) ? 0 : 1);
        }
    }

    [Category("Voice Chat")]
    [DisplayName("Toggle Override Voice Chat Permissions")]
    public bool ToggleOverrideVoiceChatPermissions
    {
        get => _hasToggleOverrideVoiceChatPermission.HasValue && _hasToggleOverrideVoiceChatPermission.Value;
        // Setting the override re-sends all three permission events. Each carries the new override
        // flag and its own channel flag. For example, override on with CMS off sends (true, false)
        // for CMS and (true, true) for EOS and platform.
        set
        {
            _hasToggleOverrideVoiceChatPermission = value;
            Events.Broadcaster.Instance.Broadcast(new ToggleVoiceCMSPermissionsEvent(_hasToggleOverrideVoiceChatPermission.HasValue && _hasToggleOverrideVoiceChatPermission.Value, _hasToggleVoiceCMSPermission.HasValue && _hasToggleVoiceCMSPermission.Value));
            Events.Broadcaster.Instance.Broadcast(new ToggleVoiceEOSPermissionsEvent(_hasToggleOverrideVoiceChatPermission.HasValue && _hasToggleOverrideVoiceChatPermission.Value, _hasToggleVoiceEOSPermission.HasValue && _hasToggleVoiceEOSPermission.Value));
            Events.Broadcaster.Instance.Broadcast(new ToggleVoicePlatformPermissionsEvent(_hasToggleOverrideVoiceChatPermission.HasValue && _hasToggleOverrideVoiceChatPermission.Value, _hasToggleVoicePlatformPermission.HasValue && _hasToggleVoicePlatformPermission.Value));
        }
    }

    /// <summary>
    /// The three channel flags start true, so enabling the override alone grants every channel
    /// until one is switched off.
    /// </summary>
    private bool? _hasToggleVoiceCMSPermission = true;

    [Category("Voice Chat")]
    [DisplayName("Toggle CMS Permissions")]
    public bool ToggleVoiceCMSPermissions
    {
        get => _hasToggleVoiceCMSPermission.HasValue && _hasToggleVoiceCMSPermission.Value;
        // Each channel setter sends only its own event and pairs it with the current override
        // flag.
        set
        {
            _hasToggleVoiceCMSPermission = value;
            Events.Broadcaster.Instance.Broadcast(new ToggleVoiceCMSPermissionsEvent(_hasToggleOverrideVoiceChatPermission.HasValue && _hasToggleOverrideVoiceChatPermission.Value, _hasToggleVoiceCMSPermission.HasValue && _hasToggleVoiceCMSPermission.Value));
        }
    }

    private bool? _hasToggleVoiceEOSPermission = true;

    [Category("Voice Chat")]
    [DisplayName("Toggle EOS Permissions")]
    public bool ToggleVoiceEOSPermissions
    {
        get => _hasToggleVoiceEOSPermission.HasValue && _hasToggleVoiceEOSPermission.Value;
        set
        {
            _hasToggleVoiceEOSPermission = value;
            Events.Broadcaster.Instance.Broadcast(new ToggleVoiceEOSPermissionsEvent(_hasToggleOverrideVoiceChatPermission.HasValue && _hasToggleOverrideVoiceChatPermission.Value, _hasToggleVoiceEOSPermission.HasValue && _hasToggleVoiceEOSPermission.Value));
        }
    }

    private bool? _hasToggleVoicePlatformPermission = true;

    [Category("Voice Chat")]
    [DisplayName("Toggle Platform Permissions")]
    public bool ToggleVoicePlatformPermissions
    {
        get => _hasToggleVoicePlatformPermission.HasValue && _hasToggleVoicePlatformPermission.Value;
        set
        {
            _hasToggleVoicePlatformPermission = value;
            Events.Broadcaster.Instance.Broadcast(new ToggleVoicePlatformPermissionsEvent(_hasToggleOverrideVoiceChatPermission.HasValue && _hasToggleOverrideVoiceChatPermission.Value, _hasToggleVoicePlatformPermission.HasValue && _hasToggleVoicePlatformPermission.Value));
        }
    }

    [Category("Cabin Mode")]
    [DisplayName("Toggle Override Cabin Mode")]
    public bool ToggleOverrideCabinMode
    {
        get => _hasToggleOverrideCabinMode.HasValue && _hasToggleOverrideCabinMode.Value;
        // Sends both cabin flags together. Override and activation are therefore always reported
        // as a pair, whichever toggle changed.
        set
        {
            _hasToggleOverrideCabinMode = value;
            Events.Broadcaster.Instance.Broadcast(new CabinModeSimulatorActivatedEvent(_hasToggleOverrideCabinMode.HasValue && _hasToggleOverrideCabinMode.Value, _isCabinModeSimulatorActivated.HasValue && _isCabinModeSimulatorActivated.Value));
        }
    }

    /// <summary>
    /// Both cabin flags start false. The getters treat null and false alike.
    /// </summary>
    private bool? _hasToggleOverrideCabinMode = false;

    [Category("Cabin Mode")]
    public bool ToggleActivateCabinModeSimulator
    {
        get => _isCabinModeSimulatorActivated.HasValue && _isCabinModeSimulatorActivated.Value;
        set
        {
            _isCabinModeSimulatorActivated = value;
            Events.Broadcaster.Instance.Broadcast(new CabinModeSimulatorActivatedEvent(_hasToggleOverrideCabinMode.HasValue && _hasToggleOverrideCabinMode.Value, _isCabinModeSimulatorActivated.HasValue && _isCabinModeSimulatorActivated.Value));
        }
    }

    private bool? _isCabinModeSimulatorActivated = false;

    [Category("Credit")]
    [SROptions.Sort(0)]
    public void Credit()
    {
        // Sends CustomKey and Amount as they stand. CustomKey is null until typed in.
        Events.Broadcaster.Instance.Broadcast(new SetWalletItemDebugEvent(CustomKey, Amount));
    }

    [Category("Credit")]
    [SROptions.Sort(1)]
    public string CustomKey { get; set; }

    [Category("Credit")]
    [SROptions.Sort(2)]
    public int Amount { get; set; }

    [Category("Sanitiser")]
    [DisplayName("Run Basic Batching Limits")]
    public void TestSanitiserBatchingLimits()
    {
        Events.Broadcaster.Instance.Broadcast(default(GlobalDebug.TestSanitiserBatchingLimits));
    }

    [Category("Sanitiser")]
    [DisplayName("Run Multiline Batching Test")]
    public void TestSanitiserBatchingMultiline()
    {
        Events.Broadcaster.Instance.Broadcast(default(GlobalDebug.TestSanitiserBatchingMultiline));
    }

    [Category("Sanitiser")]
    [DisplayName("Force Sanitiser Error")]
    public void ForceSanitiserError()
    {
        Events.Broadcaster.Instance.Broadcast(default(GlobalDebug.TestSanitiserForceError));
    }

    [Category("Sanitiser")]
    [DisplayName("Toggle Throw BatchCountMismatch Error")]
    public bool SanitiserThrowBatchCountMismatchError
    {
        get => _sanitiserThrowBatchCountMismatchError;
        // Both sanitiser toggles keep a local copy for the getter and broadcast the new value on
        // every set.
        set
        {
            _sanitiserThrowBatchCountMismatchError = value;
            Events.Broadcaster.Instance.Broadcast(new GlobalDebug.TestSanitiserToggleThrowBatchCountMismatchError(_sanitiserThrowBatchCountMismatchError));
        }
    }

    [Category("Sanitiser")]
    [DisplayName("Toggle Set Rate Limiting Active")]
    public bool SanitiserRateLimitingActive
    {
        get => _sanitiserRateLimitingActive;
        set
        {
            _sanitiserRateLimitingActive = value;
            Events.Broadcaster.Instance.Broadcast(new GlobalDebug.TestSanitiserToggleForceSetRateLimitingActive(_sanitiserRateLimitingActive));
        }
    }

    [Category("Dive Sensitivity")]
    public bool OverrideDiveSensitivity
    {
        get => GlobalDebug.DebugOverrideDiveSensitivity;
        set
        {
            GlobalDebug.DebugOverrideDiveSensitivity = value;
        }
    }

    /// <summary>
    /// Copied into GlobalDebug only when UpdateDiveSensitivity runs. Starts at 70.
    /// </summary>
    [Category("Dive Sensitivity")]
    public int DiveSensitivity { get; set; } = 70;

    [Category("Dive Sensitivity")]
    public void UpdateDiveSensitivity()
    {
        GlobalDebug.DebugDiveSensitivity = DiveSensitivity;
    }

    [Category("Character")]
    [DisplayName("Enable Motor Functions Detailed Logs")]
    public bool EnableMotorFunctionsDetailedLogs
    {
        get => GlobalDebug.DebugMotorFunctionDetailedLogsEnabled;
        set => GlobalDebug.DebugMotorFunctionDetailedLogsEnabled = value;
    }

    [Category("Character")]
    [DisplayName("Enable ONLY LOCAL Motor Functions Detailed Logs")]
    public bool EnableLocalMotorFunctionsDetailedLogs
    {
        get => GlobalDebug.DebugMotorFunctionLocalDetailedLogsEnabled;
        set => GlobalDebug.DebugMotorFunctionLocalDetailedLogsEnabled = value;
    }

    [Category("Character")]
    public bool EnableMantleDebugDrawRaycasts
    {
        // The physics tag getters read PhysicsVisualization directly, so they also show tags
        // switched elsewhere, such as the Slide tag set by ToggleCharacterSlideUI.
        get => PhysicsVisualization.IsTagEnabled(PhysicsVisualization.VisualizationTag.Mantle);
        set => PhysicsVisualization.EnableTag(PhysicsVisualization.VisualizationTag.Mantle, value);
    }

    [Category("Character")]
    public bool EnableSwingDebugDrawSphereCast
    {
        get => PhysicsVisualization.IsTagEnabled(PhysicsVisualization.VisualizationTag.Swing);
        set => PhysicsVisualization.EnableTag(PhysicsVisualization.VisualizationTag.Swing, value);
    }

    [Category("Character")]
    public bool EnableDiveDebugOverlapSphere
    {
        get => PhysicsVisualization.IsTagEnabled(PhysicsVisualization.VisualizationTag.Dive);
        set => PhysicsVisualization.EnableTag(PhysicsVisualization.VisualizationTag.Dive, value);
    }

    [Category("Character")]
    public bool EnableCarryDebugDrawRaycasts
    {
        get => PhysicsVisualization.IsTagEnabled(PhysicsVisualization.VisualizationTag.Carry);
        set => PhysicsVisualization.EnableTag(PhysicsVisualization.VisualizationTag.Carry, value);
    }

    [Category("Character")]
    public bool EnableCollisionDebugDrawRaycasts
    {
        get => PhysicsVisualization.IsTagEnabled(PhysicsVisualization.VisualizationTag.Collision);
        set => PhysicsVisualization.EnableTag(PhysicsVisualization.VisualizationTag.Collision, value);
    }

    [Category("Character")]
    public bool EnableConveyorPhysicsDebugDraw
    {
        get => PhysicsVisualization.IsTagEnabled(PhysicsVisualization.VisualizationTag.ConveyorPhysics);
        set => PhysicsVisualization.EnableTag(PhysicsVisualization.VisualizationTag.ConveyorPhysics, value);
    }

    [Category("Character")]
    public bool EnableRollingBallDebugDrawRaycasts
    {
        get => PhysicsVisualization.IsTagEnabled(PhysicsVisualization.VisualizationTag.RollingBall);
        set => PhysicsVisualization.EnableTag(PhysicsVisualization.VisualizationTag.RollingBall, value);
    }

    [Category("Character")]
    [DisplayName("Load/Unload Character Offline Playground")]
    public void LoadCharacterOfflinePlayground()
    {
        // Raised with RaiseEvent rather than Broadcast, unlike the other events in this class.
        Events.Broadcaster.Instance.RaiseEvent(default(GlobalDebug.DebugLoadOfflinePlayground));
    }


    /// <summary>
    /// The UGC Levels values are plain auto-properties with no side effects. Setting them notifies
    /// nothing.
    /// </summary>
    [Category("UGC Levels")]
    public int NumberOfPlays { get; set; }

    [Category("UGC Levels")]
    public bool ShowEmptyCreatorUsername { get; set; } = false;

    [Category("UGC Levels")]
    public bool ShowEmptyShareCode { get; set; } = false;

    [Category("UGC Levels")]
    public bool ShowEmptyNickname { get; set; } = false;

    [Category("UGC Levels")]
    public bool ShowEmptyNameplate { get; set; } = false;

    [Category("UGC Levels")]
    public bool OverrideNumberOfPlays { get; set; } = false;

    [Category("UGC Levels")]
    public bool ToggleNumberOfPlays { get; set; } = false;

    [Category("UGC Levels")]
    public bool DebugCreatorIDNames { get; set; } = false;

    /// <summary>
    /// Forced outcomes for each request kind. All start at Success and carry no side effects when
    /// changed.
    /// </summary>
    [Category("Fraggle API")]
    [SROptions.DisplayName("Upload Draft")]
    public ResponseOutcomeValue UploadDraftForcedOutcome { get; set; } = ResponseOutcomeValue.Success;

    [Category("Fraggle API")]
    [SROptions.DisplayName("Update Draft")]
    public ResponseOutcomeValue UpdateDraftForcedOutcome { get; set; } = ResponseOutcomeValue.Success;

    [Category("Fraggle API")]
    [SROptions.DisplayName("Validate Level")]
    public ResponseOutcomeValue ValidateForcedOutcome { get; set; } = ResponseOutcomeValue.Success;

    [Category("Fraggle API")]
    [SROptions.DisplayName("Update Level State")]
    public ResponseOutcomeValue UpdateLevelStateForcedOutcome { get; set; } = ResponseOutcomeValue.Success;

    [Category("Fraggle API")]
    [SROptions.DisplayName("Duplicate Level")]
    public ResponseOutcomeValue DuplicateLevelForcedOutcome { get; set; } = ResponseOutcomeValue.Success;

    [Category("Fraggle API")]
    [SROptions.DisplayName("Download Level")]
    public ResponseOutcomeValue DownloadForcedOutcome { get; set; } = ResponseOutcomeValue.Success;

    [Category("Fraggle API")]
    [SROptions.DisplayName("Get Searched Levels")]
    public ResponseOutcomeValue GetSearchedLevelsOutcome { get; set; } = ResponseOutcomeValue.Success;

    [Category("Fraggle API")]
    [SROptions.DisplayName("Get Levels By Sharecodes")]
    public ResponseOutcomeValue GetLevelsByShareCodesForcedOutcome { get; set; } = ResponseOutcomeValue.Success;

    [Category("Fraggle API")]
    [SROptions.DisplayName("Download String")]
    public ResponseOutcomeValue DownloadStringForcedOutcome { get; set; } = ResponseOutcomeValue.Success;

    [Category("Fraggle API")]
    [SROptions.DisplayName("Download Texture")]
    public ResponseOutcomeValue DownloadTextureForcedOutcome { get; set; } = ResponseOutcomeValue.Success;

    [Category("Fraggle API")]
    [SROptions.DisplayName("LevelList")]
    public ResponseOutcomeValue LevelListForcedOutcome { get; set; } = ResponseOutcomeValue.Success;

    [Category("Fraggle API")]
    [SROptions.DisplayName("Report Level Version")]
    public ResponseOutcomeValue ReportLevelVersionForcedOutcome { get; set; } = ResponseOutcomeValue.Success;

    [Category("Fraggle API")]
    [SROptions.DisplayName("Auth Token For Playlist")]
    public ResponseOutcomeValue AuthTokenForPlaylistForcedOutcome { get; set; } = ResponseOutcomeValue.Success;

    [Category("Fraggle API")]
    [SROptions.DisplayName("Download Round Pools")]
    public ResponseOutcomeValue DownloadRoundPoolsForcedOutcome { get; set; } = ResponseOutcomeValue.Success;

    [Category("Fraggle API")]
    [SROptions.DisplayName("Upload Preview Image")]
    public ResponseOutcomeValue UploadPreviewImageForcedOutcome { get; set; } = ResponseOutcomeValue.Success;

    //------------------------- Mobile UI -------------------------

    private bool _showMobileSafeArea = false;

    [Category("Mobile UI")]
    [DisplayName("Show Mobile Safe Area")]
    public bool ToggleShowMobileSafeArea
    {
        get
        {
            return _showMobileSafeArea;
        }

        set
        {
            _showMobileSafeArea = value;
            GlobalDebug.ToggleShowMobileSafeArea(_showMobileSafeArea);
        }
    }

    //------------------------- Online Friends -------------------------

    [Category("Online Friends")]
    public void ShowToastNotification()
    {
        Events.Broadcaster.Instance.Broadcast(default(ForceShowToastNotification));
    }

    //------------------------- Security -------------------------

    [SROptions.DisplayName("Teleport Player To Position ->")]
    [Category("Security")]
    [SROptions.Sort(-10)]
    public void TeleportPlayerToPosition()
    {
        // Uses the three absolute fields, which start at the origin, so pressing before editing X,
        // Y and Z moves the player to (0, 0, 0).
        GlobalDebug.TeleportPlayerTo(new Vector3(_teleportAbsoluteX, _teleportAbsoluteY, _teleportAbsoluteZ));
    }

    private float _teleportAbsoluteX = 0f;
    private float _teleportAbsoluteY = 0f;
    private float _teleportAbsoluteZ = 0f;

    [Category("Security")]
    [DisplayName("X")]
    [SROptions.Sort(-9)]
    public float TeleportX
    {
        get => _teleportAbsoluteX;
        set => _teleportAbsoluteX = value;
    }

    [Category("Security")]
    [DisplayName("Y")]
    [SROptions.Sort(-8)]
    public float TeleportY
    {
        get => _teleportAbsoluteY;
        set => _teleportAbsoluteY = value;
    }

    [Category("Security")]
    [DisplayName("Z")]
    [SROptions.Sort(-7)]
    public float TeleportZ
    {
        get => _teleportAbsoluteZ;
        set => _teleportAbsoluteZ = value;
    }

    [SROptions.DisplayName("Teleport Player Relative, By ->")]
    [Category("Security")]
    [SROptions.Sort(-6)]
    public void TeleportPlayerRelative()
    {
        // Offsets default to 0, 0, 20, so an unedited press moves the player 20 units along Z.
        GlobalDebug.TeleportPlayerRelative(new Vector3(_teleportRelativeX, _teleportRelativeY, _teleportRelativeZ));
    }

    private float _teleportRelativeX = 0f;
    private float _teleportRelativeY = 0f;
    private float _teleportRelativeZ = 20f;

    [Category("Security")]
    [DisplayName("+/- X")]
    [SROptions.Sort(-5)]
    public float TeleportRelativeX
    {
        get => _teleportRelativeX;
        set => _teleportRelativeX = value;
    }

    [Category("Security")]
    [DisplayName("+/- Y")]
    [SROptions.Sort(-4)]
    public float TeleportRelativeY
    {
        get => _teleportRelativeY;
        set => _teleportRelativeY = value;
    }

    [Category("Security")]
    [DisplayName("+/- Z")]
    [SROptions.Sort(-3)]
    public float TeleportRelativeZ
    {
        get => _teleportRelativeZ;
        set => _teleportRelativeZ = value;
    }

    [Category("Security")]
    public void MakePlayerFast()
    {
        GlobalDebug.MakePlayerFast();
    }

    [Category("Security")]
    public void MakePlayerSlow()
    {
        GlobalDebug.MakePlayerSlow();
    }

    [Category("Security")]
    public float UnusualSpeedThreshold
    {
        get
        {
            return GlobalDebug._serverDebugOptions.UnusualSpeedThreshold;
        }
        set
        {
            // Each threshold setter writes the shared options object, then notifies. Setting all
            // three thresholds sends three notifications.
            GlobalDebug._serverDebugOptions.UnusualSpeedThreshold = value;
            GlobalDebug.NotifyOfChangedServerDebugOptions();
        }
    }

    [Category("Security")]
    public float AnomalousSpeedThreshold
    {
        get
        {
            return GlobalDebug._serverDebugOptions.AnomalousSpeedThreshold;
        }
        set
        {
            GlobalDebug._serverDebugOptions.AnomalousSpeedThreshold = value;
            GlobalDebug.NotifyOfChangedServerDebugOptions();
        }
    }

    [Category("Security")]
    public float AbsoluteSpeedThreshold
    {
        get
        {
            return GlobalDebug._serverDebugOptions.AbsoluteSpeedThreshold;
        }
        set
        {
            GlobalDebug._serverDebugOptions.AbsoluteSpeedThreshold = value;
            GlobalDebug.NotifyOfChangedServerDebugOptions();
        }
    }

    private bool _enableExtraLatency = false;

    [Category("Security")]
    public bool EnableExtraLatency
    {
        get => _enableExtraLatency;
        set
        {
            // GlobalDebug is told first and the local flag updated after, so the getter reports
            // the last requested value.
            GlobalDebug.SetSimulatedLatency(value);
            _enableExtraLatency = value;
        }
    }

    [Category("Security")]
    [SROptions.Increment(5)]
    public int ExtraLatencyMs
    {
        // Converts between milliseconds shown in the panel and seconds stored in GlobalDebug. The
        // int cast truncates, so 0.0125 seconds reads back as 12.
        get => (int)(GlobalDebug.SimulatedExtraLatency * 1000.0f);
        set => GlobalDebug.SimulatedExtraLatency = value / 1000.0f;
    }

    [Category("Security")]
    public GlobalDebug.EnumFloodMessageType FloodMessageType { get; set; }

    [Category("Security")]
    public void FloodServerWithMessages()
    {
        GlobalDebug.FloodServerWithMessages(FloodingAmount, FloodMessageType);
    }

    /// <summary>
    /// Message count kept within 50–2000. Both accessors clamp, so 10 becomes 50 and 5000 becomes
    /// 2000.
    /// </summary>
    private int _floodingAmount = 1000;

    [Category("Security")]
    public int FloodingAmount
    {
        get
        {
            _floodingAmount = Mathf.Clamp(_floodingAmount, 50, 2000);
            return _floodingAmount;
        }
        set
        {
            _floodingAmount = Mathf.Clamp(value, 50, 2000);
        }
    }
    [Category("Security")]
    public void FluctuatedFloodingOfServer()
    {
        GlobalDebug.FluctuatedFloodingOfServer(FloodingAmount, FloodingDelay, FloodMessageType);
    }

    /// <summary>
    /// Delay kept within 1–67 by both accessors, starting at 1. FluctuatedFloodingOfServer passes
    /// it together with the amount and message type.
    /// </summary>
    private int _floodingDelay = 1;

    [Category("Security")]
    public int FloodingDelay
    {
        get
        {
            _floodingDelay = Mathf.Clamp(_floodingDelay, 1, 67);
            return _floodingDelay;
        }
        set
        {
            _floodingDelay = Mathf.Clamp(value, 1, 67);
        }
    }

    private bool _enableZeroGravity = false;

    [Category("Security")]
    public bool EnableZeroGravity
    {
        get => _enableZeroGravity;
        set
        {
            // GlobalDebug is called before the local flag changes, in the same way as the no-clip
            // toggle below.
            GlobalDebug.SetZeroGravity(value);
            _enableZeroGravity = value;
        }
    }

    private bool _enableDebugNoClipMode = false;

    [Category("Security")]
    public bool EnableDebugNoClipMode
    {
        get => _enableDebugNoClipMode;
        set
        {
            GlobalDebug.SetNoClipMode(value);
            _enableDebugNoClipMode = value;
        }
    }

    /// <summary>
    /// Created during type initialisation. Property initializers such as the date defaults are
    /// evaluated at that moment, and every caller of Current shares this instance.
    /// </summary>
    private static readonly SROptions _current = new SROptions();

    public static SROptions Current => _current;

    /// <summary>
    /// Raised by OnPropertyChanged with the property's name as text.
    /// </summary>
    public event SROptionsPropertyChanged PropertyChanged;

    public void OnPropertyChanged(string propertyName)
    {
        // Without subscribers the call does nothing. Otherwise every handler receives this
        // instance and the name.
        if (this.PropertyChanged != null)
        {
            this.PropertyChanged(this, propertyName);
        }
    }
}

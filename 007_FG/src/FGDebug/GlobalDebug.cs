/*
 * A persistent debug hub component that exposes debug actions as public methods, and that mostly
 * turns them into events sent through Broadcaster.Instance, so the actual effect depends on
 * whichever listeners registered for each event type. Many options are public static fields, so
 * any code can read or set them without a reference to this component, and several methods here
 * flip them. Every frame, Update reads player 0's Rewired input: holding L3 and pressing R3
 * toggles the SRDebug panel, limited by a static timestamp, and a long press of R3 instantly
 * qualifies the current player. Awake registers the handler that lets DebugOnServerIPChange events
 * overwrite the static ServerIP and ServerPort. The nested Season, Store and PlayerLevel classes
 * group override calls, each paired with a method that broadcasts a matching restore or disable
 * event.
 */
using System;
using System.Collections.Generic;
using FG.Common;
using FG.Common.CMS;
using Rewired;
using UnityEngine;
using MIVAREX.Utility;
using Events;
using FallGuys.Player.Protocol.Client;
using FallGuys.Player.Protocol.Client.Episodes;
using FallGuys.Player.Protocol.Client.Rewards;
using BrisaRa;
using Rennelor;

namespace FGDebug
{
    public partial class GlobalDebug : MonoBehaviour
    {
        /// <summary>
        /// Static test overrides that get no initial value here, so the string starts null and the
        /// flag starts false until some code assigns them.
        /// </summary>
        public static string PartyTestAppVersionOverride;
        public static bool PartyExploitIgnoreCancelMatchmakingRequests;
        
        
        /// <summary>
        /// Inspector-assigned debug overlays. The Toggle* methods below show and hide them by
        /// flipping activeSelf, and they throw if a field is left unassigned when its toggle runs.
        /// </summary>
        [SerializeField]
        private GameObject _inputDebugger;
        
        [SerializeField]
        private GameObject _inputRotatorDebug;

        [SerializeField]
        private GameObject _rewiredMappingDebug;

        /// <summary>
        /// Inspector-assigned asset set, exposed read-only through the ConsoleAssets property
        /// below.
        /// </summary>
        [SerializeField]
        private ConsoleAssets _consoleAssets;

        public ConsoleAssets ConsoleAssets => _consoleAssets;
        /// <summary>
        /// One UIToggler per component, created when the component is constructed. ToggleUI
        /// forwards to it, and the private setter stops outside code from swapping it.
        /// </summary>
        public UIToggler UIToggler { get; private set; } = new UIToggler();

        /// <summary>
        /// PlayerPrefs key holding an int. A value of 0 or no key lets
        /// DeletePlayerDataUnlessInhibited wipe prefs, and 1 or more blocks the wipe.
        /// ToggleInhibitPlayerPrefReset flips it between 0 and 1.
        /// </summary>
        public const string PREF_DELETE_INHIBITOR_KEY = "PrefDeleteInhibitor";
        private IList<IGamepadTemplate> _gamepads;

        /// <summary>
        /// Time.time of the last console toggle. Because it is static it is shared by every
        /// instance, and because it starts at 0 no toggle is accepted while Time.time is 0.5 or
        /// less.
        /// </summary>
        private static float _lastToggled;
        /// <summary>
        /// Seconds that must pass after a toggle before ShouldToggleConsole allows another. The
        /// check uses &lt;=, so a press exactly 0.5 s later is still rejected.
        /// </summary>
        private const float ToggleTimeout = 0.5f;

        /// <summary>
        /// Public static switches. They keep their values across scene loads because statics are
        /// not reset when a scene changes, and they change only when something assigns them again.
        /// </summary>
        public static bool DebugForceRewardsTimeout = false;
        public static bool DebugJoinAsSpectatorEnabled = false;
        public static bool DebugRandomiseCustomiserItems = false;
        public static bool DebugForceQosError = false;
        public static bool DebugUseLocalServerForLobbies = false;
        public static bool DebugOverrideServerAddressForParties = false;
        public static bool DebugEnableChangeCrossplayMatchmakingSettingInParty = false;
        public static bool DebugTestVictory = false;
        public static bool DebugTestVictorySquads = false;
        public static bool DebugTestTeamWinVictoryScreen = false;
        /// <summary>
        /// Squad size for the squads victory-screen test; it defaults to 4 and
        /// SetVictoryScreenSquadSize overwrites it. Being uint, it cannot hold a negative size.
        /// </summary>
        public static uint DebugTestVictorySquadsSize = 4;
        public static bool DebugSquadScoresUI = false;
        public static bool DebugNoClipMode = false;
        public static bool DebugCharacterRagdollEnabled = false;
        public static bool DebugPrivateLobbiesDisableLeaveParty = false;
        public static bool DebugForceErrorCreatingCoreParty = false;
        public static bool DebugForceErrorJoiningCorePartyFromNativeParty = false;
        public static bool DebugForceErrorCreatingNativeParty = false;
        public static bool DebugForceErrorJoiningNativePartyFromCoreParty = false;
        public static bool PartyTestContentVersionMismatch = false;
        public static bool DebugMotorFunctionDetailedLogsEnabled = false;
        public static bool DebugMotorFunctionLocalDetailedLogsEnabled = false;
        public static bool DisableRtcWhenCreatingParty = false;
        public static bool DebugOverrideDiveSensitivity = false;
        public static float DebugDiveSensitivity = 70.0f;
        public static bool DebugForceEnableAllCreativeGameModes = false;
        /// <summary>
        /// The only boolean switch in this block that starts true; every other one defaults to
        /// false.
        /// </summary>
        public static bool DebugDisableAfkKickOnDevBuilds = true;
        public static bool DebugForceEnableSentry = false;
        public static bool DebugForceEnableBacktrace = false;
        public static bool DebugEnableTextureCacheLogs = false;
        /// <summary>
        /// Loopback address and port used until ConnectionUpdateReceiver replaces both. That
        /// happens only when an event carries a non-empty ip and a port other than 0.
        /// </summary>
        public static string ServerIP = "127.0.0.1";
        public static int ServerPort = 15099;

        /// <summary>
        /// Message kinds carried by the two flood events. With no explicit values they number 0 for
        /// FMT_PING through 8 for FMT_ALL, so inserting a member renumbers everything after it.
        /// </summary>
        public enum EnumFloodMessageType
        {
            FMT_PING,
            FMT_REQUEST_GENERIC,
            FMT_CONNECT_CLIENT,
            FMT_SET_READY,
            FMT_REQUEST_SPAWN_PLAYER,
            FMT_DISCONNECT_PLAYER,
            FMT_OBJECT_TRANSFORM,
            FMT_MOTORTASKS,
            FMT_ALL
        };

        /// <summary>
        /// Static options shared across instances, starting at the type's default.
        /// NotifyOfChangedServerDebugOptions sends whatever value this holds at call time, so
        /// assign or edit it first and notify afterwards.
        /// </summary>
        public static ServerDebugOptions _serverDebugOptions;
        
        public static partial class Season
        {
            /// <summary>
            /// The only event in this group built through a constructor; the other two are filled
            /// through object initializers.
            /// </summary>
            public struct DebugOverrideSeasonIdEvent : IEvent
            {
                public string seasonId;
                
                public DebugOverrideSeasonIdEvent(string seasonId) => this.seasonId = seasonId;
            }

            public struct DebugSeasonFameOverrideEvent : IEvent
            {
                public int fameOverride;
            }

            public struct DebugSeasonRemainingTimeOverrideEvent : IEvent
            {
                public DateTime endTime;
            }

            /// <summary>
            /// Season overrides are fire-and-forget. Each method builds one event and broadcasts it
            /// without storing anything here, so undoing an override means calling
            /// RestoreSeasonState, which broadcasts a separate restore event.
            /// </summary>
            public static void OverrideSeasonId(string seasonId)
            {
                Broadcaster.Instance.Broadcast(new DebugOverrideSeasonIdEvent(seasonId));
            }
            
            public static void OverrideSeasonFame(int fameOverride)
            {
                Broadcaster.Instance.Broadcast(new DebugSeasonFameOverrideEvent()
                {
                    fameOverride = fameOverride
                });
            }

            /// <summary>
            /// The end time is fixed in UTC at the moment of the call. For example, 3600 gives now
            /// plus one hour, 0 gives now, and a negative value gives a time already in the past.
            /// </summary>
            public static void OverrideSeasonRemainingTime(int remainingTimeSeconds)
            {
                Broadcaster.Instance.Broadcast(new DebugSeasonRemainingTimeOverrideEvent()
                {
                    endTime = DateTime.UtcNow + TimeSpan.FromSeconds(remainingTimeSeconds)
                });
            }

            public static void RestoreSeasonState()
            {
                Broadcaster.Instance.Broadcast(new DebugSeasonRestoreStateEvent());
            }
        }

        public static partial class Store
        {
            /// <summary>
            /// A readonly struct with get-only properties, so the slot index and content
            /// identifiers cannot be changed after construction.
            /// </summary>
            public readonly struct DebugSetStoreSlotReward : IEvent
            {
                public int SlotIndex { get; }
                public string ContentType { get; }
                public string ContentId { get; }

                public DebugSetStoreSlotReward (int slotIndex, string contentType, string contentId)
                {
                    SlotIndex = slotIndex;
                    ContentType = contentType;
                    ContentId = contentId;
                }
            }
            
            /// <summary>
            /// Passes the slot index and content identifiers through unchanged. No range or null
            /// check is made here, so any bounds rule is left to the listeners.
            /// </summary>
            public static void OverrideStoreSlotReward(int slotIndex, string contentType, string contentId)
            {
                Broadcaster.Instance.Broadcast(new DebugSetStoreSlotReward(slotIndex, contentType, contentId));
            }

            public static void RestoreStoreOverride()
            {
                Broadcaster.Instance.Broadcast(new DebugRestoreStoreEvent());
            }

            public static void SetStoreRandomSlots()
            {
                Broadcaster.Instance.Broadcast(new DebugSetStoreRandomSlots());
            }
        }
        
        public static partial class PlayerLevel
        {
            /// <summary>
            /// The count has a private setter, so only the struct's own members, here its
            /// constructor, assign it.
            /// </summary>
            public struct DebugOverrideCrownsCountEvent : IEvent
            {
                public int CrownsCount { get; private set; }
                public DebugOverrideCrownsCountEvent(int crownsCount) => CrownsCount = crownsCount;
            }

            public static void SetCrownCount(int crownCount)
            {
                Broadcaster.Instance.Broadcast(new DebugOverrideCrownsCountEvent(crownCount));
            }

            /// <summary>
            /// Turning the override off uses its own event type rather than a special crown count,
            /// so any int passed to SetCrownCount, including 0 or a negative value, is a real
            /// override.
            /// </summary>
            public static void DisableCrownCountOverride()
            {
                Broadcaster.Instance.Broadcast(new DebugDisablePlayerLevelOverrideEvent());
            }
        }

        /// <summary>
        /// Wraps the synthetic episode result that ShowRewardScreen builds, so listeners get the
        /// whole DTO in one event.
        /// </summary>
        public readonly struct DebugShowRewardScreen : IEvent
        {
            public CompletedEpisodeDto CompletedEpisodeDto { get; }

            public DebugShowRewardScreen(CompletedEpisodeDto completedEpisodeDto)
            {
                CompletedEpisodeDto = completedEpisodeDto;
            }
        }

        public struct DebugShowReportPopupEvent : IEvent
        {
            public string LevelShareCode;
            public int LevelVersion;
            public bool IsReportPopupPlayerVariant;

            /// <summary>
            /// The player-variant flag is optional and defaults to false when only a share code and
            /// version are given.
            /// </summary>
            public DebugShowReportPopupEvent(string levelShareCode, int levelVersion, bool isReportPopupPlayerVariant = false)
            {
                LevelShareCode = levelShareCode;
                LevelVersion = levelVersion;
                IsReportPopupPlayerVariant = isReportPopupPlayerVariant;
            }
        }
        
        public class ToggleFreeCameraUsableEvent : IEvent { }
        /// <summary>
        /// A class rather than a struct. It is built and filled by
        /// NotifyOfChangedServerDebugOptions with the current static options.
        /// </summary>
        public class DebugChangeServerDebugOptions : IEvent
        {
            public ServerDebugOptions serverDebugOptions;
        }

        #region Events

        public struct DebugAwardTeamScore : IEvent
        {
            public int teamId;
            public int amountToAward;
        }

        public struct DebugClearQosResults : IEvent
        {
            public bool ClearFallback { get; set; }
        }

        public struct DebugDisconnectWithReason : IEvent
        {
            public int DisconnectReasonCode;
        }

        public struct DebugEnableNoClipMode : IEvent
        {
            public bool Enabled;
        }

        public struct DebugEnableSimulatedLatency : IEvent
        {
            public bool Enabled;
        }

        public struct DebugEnableZeroGravity : IEvent
        {
            public bool Enabled;
        }

        /// <summary>
        /// A one-shot flood request: amount is how many messages to send and messageType picks
        /// which kind.
        /// </summary>
        public struct DebugFloodNetworkConnection : IEvent
        {
            public int amount;
            public EnumFloodMessageType messageType;
        }

        /// <summary>
        /// Like DebugFloodNetworkConnection but with an extra delay value. Its unit and how it
        /// spaces the messages are decided by whoever handles the event.
        /// </summary>
        public struct DebugFluctuatedFloodNetworkConnection : IEvent
        {
            public int amount;
            public int delay;
            public EnumFloodMessageType messageType;
        }

        public struct DebugForceTriggerQosCheck : IEvent
        {
            public bool ForceDiscovery;
        }

        public struct DebugOnServerIPChange : IEvent
        {
            public string ip;
            public int port;
        }

        /// <summary>
        /// A request-and-reply event. A listener answers by calling SetResult, which the
        /// SimulatedExtraLatency getter uses to capture the current value.
        /// </summary>
        public struct DebugRequestSimulatedLatency : IEvent
        {
            public Action<float> SetResult;
        }

        public struct DebugSetConnectionQualityExtraPing : IEvent
        {
            public int ExtraPing;
        }

        public struct DebugSetConnectionQualityExtraPktLoss : IEvent
        {
            public int ExtraPktLoss;
        }

        public struct DebugSetSimulatedLatency : IEvent
        {
            public float Latency;
        }

        /// <summary>
        /// The absolute variant carries a world position, while DebugTeleportPlayerRelative below
        /// carries an offset from the current position.
        /// </summary>
        public struct DebugTeleportPlayerAbsolute : IEvent
        {
            public Vector3 destination;
        }

        public struct DebugTeleportPlayerRelative : IEvent
        {
            public Vector3 offset;
        }

        public struct DebugToggleObjectString : IEvent
        {
            public string name;
        }

        public struct DebugToggleShowAllNews : IEvent
        {
            public bool ShowAll;
        }
        
        public struct DebugToggleShowMobileSafeArea : IEvent
        {
            public bool ShowSafeArea;
        }
        
        /// <summary>
        /// These sanitiser test events take their single flag through a constructor, so they can be
        /// sent inline as new X(true).
        /// </summary>
        public struct TestSanitiserToggleThrowBatchCountMismatchError : IEvent
        {
            public bool Enabled;

            public TestSanitiserToggleThrowBatchCountMismatchError(bool enabled)
            {
                Enabled = enabled;
            }
        }
        
        public struct TestSanitiserToggleForceSetRateLimitingActive : IEvent
        {
            public bool Active;

            public TestSanitiserToggleForceSetRateLimitingActive(bool active)
            {
                Active = active;
            }
        }

        public struct TestSwitchFakeSanitiserTestCase : IEvent
        {
            public TestSanitiserService.TestCase TestCase;
        }
        
        public struct ToggleCaptureToolFallGuyMarkerEvent : IEvent
        {   
            public bool visible;
        }
        
        public struct ToggleCaptureToolsUsableEvent : IEvent
        {
            public bool usable;
        }
        #endregion

        /// <summary>
        /// The latency is not stored here. The getter asks for it through an event, and the setter
        /// pushes a new value through another event.
        /// </summary>
        public float SimulatedExtraLatency
        {
            get
            {
                // Stays 0 unless a listener calls SetResult before Broadcast returns. With no
                // listener, or one that answers later, the getter returns 0.
                var result = .0f;
                // The lambda captures the local result, so a call to SetResult during the
                // broadcast writes straight into the value returned below.
                Broadcaster.Instance.Broadcast(new DebugRequestSimulatedLatency
                {
                    SetResult = res => result = res
                });
                return result;
            }
            set
            {
                // Only broadcasts the new value. Reading it back goes through the request event
                // above, so the two agree only if a listener handles both.
                Broadcaster.Instance.Broadcast(new DebugSetSimulatedLatency {Latency = value});
            }
        }

        /// <summary>
        /// Handler registered in Awake. It accepts an address change only when both parts are
        /// usable, which means an empty ip or port 0 leaves both statics as they were rather than
        /// half-updating them.
        /// </summary>
        public void ConnectionUpdateReceiver(DebugOnServerIPChange e)
        {
            if (string.IsNullOrEmpty(e.ip) || e.port == 0)
            {
                return;
            }

            ServerIP = e.ip;
            ServerPort = e.port;
        }
        
        /// <summary>
        /// Sends a new DebugChangeServerDebugOptions event carrying the static _serverDebugOptions
        /// as it is at the time of the call.
        /// </summary>
        public void NotifyOfChangedServerDebugOptions()
        {
            Broadcaster.Instance.Broadcast(new DebugChangeServerDebugOptions{serverDebugOptions = _serverDebugOptions});
        }

        /// <summary>
        /// DontDestroyOnLoad keeps this object, and so the handler registered on the next line,
        /// alive across scene loads.
        /// </summary>
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
            Broadcaster.Instance.Register<DebugOnServerIPChange>(ConnectionUpdateReceiver);
        }

        /// <summary>
        /// Runs the console check first and the debug-key check second. Both read player 0, and
        /// both react to R3 in different ways.
        /// </summary>
        private void Update()
        {
            UpdateDebugConsole();
            UpdateDebugKeys();
        }

        /// <summary>
        /// Wipes every PlayerPrefs key, including the delete-inhibitor key.
        /// </summary>
        public static void DeletePlayerData()
        {
            // Ensure no pending PlayerPrefs have a chance to save AFTER the delete call has been made
            PlayerPrefsWrapper.Save();
            PlayerPrefsWrapper.DeleteAll();
            // The second save persists the now-empty store, so the deletion takes effect on disk
            // rather than only in memory.
            PlayerPrefsWrapper.Save();
        }

        /// <summary>
        /// With no key the default 0 is read, which is below 1, so data is deleted. A stored 1 or
        /// more skips the deletion.
        /// </summary>
        public static void DeletePlayerDataUnlessInhibited()
        {
            if (PlayerPrefsWrapper.GetInt(PREF_DELETE_INHIBITOR_KEY, 0) < 1)
            {
                DeletePlayerData();
            }
        }

        public void ToggleInhibitPlayerPrefReset()
        {
            // XOR with 1 flips the low bit: 0 or a missing key becomes 1 (inhibit on), and 1
            // becomes 0 (off). A stored 2 would become 3 and stay inhibited.
            PlayerPrefsWrapper.SetInt(PREF_DELETE_INHIBITOR_KEY, PlayerPrefsWrapper.GetInt(PREF_DELETE_INHIBITOR_KEY, 0) ^ 1) ;
        }
        
        public static void ResetPlayerTutorial()
        {
            Broadcaster.Instance.Broadcast(new DebugResetPlayerTutorial());
        }

        /// <summary>
        /// Broadcasts the replay request and then closes the SRDebug panel, so it is no longer over
        /// the game view.
        /// </summary>
        public static void ReplayTutorial()
        {
            Broadcaster.Instance.Broadcast(new DebugReplayTutorial());
            SRDebug.Instance.HideDebugPanel();
        }

        /// <summary>
        /// Stores true under this pref key directly rather than broadcasting an event.
        /// </summary>
        public static void ResetCrownRanksFtue()
        {
            PlayerPrefsWrapper.SetBool("ShowCrownRanksFtue", true);
        }

        public static void ForcePlayerTargetSettingsRefresh()
        {
            Broadcaster.Instance.Broadcast(new DebugForceTargetsUpdatedEvent());
        }

        /// <summary>
        /// Builds a synthetic completed-episode result from the arguments, broadcasts it to
        /// whatever shows reward screens, and then hides the debug panel. Every quantity field for
        /// an item takes the argument passed in, except the crown-shard total.
        /// </summary>
        public static void ShowRewardScreen(string seasonId, int kudos, int crowns, int fame, int currentCrownShards, int crownShards)
        {
            // The DTO holds one set of crowns earned, one round with fame and kudos, one unlocked
            // season tier at index 0, and an awarded-items list with crowns and crown shards.
            CompletedEpisodeDto completedEpisodeDto = new CompletedEpisodeDto()
            {
                CurrentCrownShards = currentCrownShards,
                CrownsEarned = new Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto()
                {
                    ContentId = "crowns",
                    ContentType = "currencies",
                    Changes = new List<Catapult.Modules.Items.Protocol.Dtos.ItemChangedDto>()
                    {
                        new Catapult.Modules.Items.Protocol.Dtos.ItemChangedDto()
                        {
                            // Desired, given, quantity and after-change values all equal crowns,
                            // so the screen sees a balance that is exactly the amount just earned.
                            Item = new Catapult.Modules.Items.Protocol.Dtos.ItemDto()
                            {
                                Id = "currencies.crowns",
                                ContentId = "crowns",
                                ContentType = "currencies",
                                Quantity = crowns
                            },
                            DesiredQty = crowns,
                            GivenQty = crowns,
                            QtyAfterChange = crowns
                        }
                    }
                },
                Rounds = new List<CompletedRoundDto>()
                {
                    new CompletedRoundDto()
                    {
                        // A single qualified round at index 0, with a fixed level id and badge, no
                        // position and no bonus kudos. Fame and kudos below are filled from the
                        // arguments in the same way as crowns.
                        RoundIndex = 0,
                        TeamScore = 0,
                        Position = null,
                        Qualified = true,
                        BonusKudos = null,
                        LevelId = "round_chompchomp",
                        BadgeId = "gold",
                        FameEarned = new Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto()
                        {
                            ContentId = "fame",
                            ContentType = "fame",
                            Changes = new List<Catapult.Modules.Items.Protocol.Dtos.ItemChangedDto>()
                            {
                                new Catapult.Modules.Items.Protocol.Dtos.ItemChangedDto()
                                {
                                    Item = new Catapult.Modules.Items.Protocol.Dtos.ItemDto()
                                    {
                                        Id = "fame.fame",
                                        ContentId = "fame",
                                        ContentType = "fame",
                                        Quantity = fame
                                    },
                                    DesiredQty = fame,
                                    GivenQty = fame,
                                    QtyAfterChange = fame
                                }
                            }
                        },
                        KudosEarned = new Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto()
                        {
                            ContentId = "kudos",
                            ContentType = "currencies",
                            Changes = new List<Catapult.Modules.Items.Protocol.Dtos.ItemChangedDto>()
                            {
                                new Catapult.Modules.Items.Protocol.Dtos.ItemChangedDto()
                                {
                                    Item = new Catapult.Modules.Items.Protocol.Dtos.ItemDto()
                                    {
                                        Id = "currencies.kudos",
                                        ContentId = "kudos",
                                        ContentType = "currencies",
                                        Quantity = kudos
                                    },
                                    DesiredQty = kudos,
                                    GivenQty = kudos,
                                    QtyAfterChange = kudos
                                }
                            }
                        }
                    }
                },
                SeasonProgress = new SeasonProgressDto()
                {
                    SeasonId = seasonId,
                    FameTiersUnlocked = new Dictionary<int, RewardDto>()
                    {
                        {
                            0, new RewardDto()
                            {
                                Id = "rewards.09d1850a-4f05-4b50-bfb4-84fabfcc3361",
                                ContentReference = "rewards.reward_dove_top_01",
                                EarnedAt = DateTime.Parse("2020-02-24T00:00:00")
                            }
                        }
                    }
                },
                ItemsAwarded = new List<Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto>()
                {
                    new Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto()
                    {
                        // The crowns entry repeats the CrownsEarned block above with the same
                        // value, so crowns appear both as episode earnings and in the awarded
                        // list.
                        ContentId = "crowns",
                        ContentType = "currencies",
                        Changes = new List<Catapult.Modules.Items.Protocol.Dtos.ItemChangedDto>()
                        {
                            new Catapult.Modules.Items.Protocol.Dtos.ItemChangedDto()
                            {
                                Item = new Catapult.Modules.Items.Protocol.Dtos.ItemDto()
                                {
                                    Id = "currencies.crowns",
                                    ContentId = "crowns",
                                    ContentType = "currencies",
                                    Quantity = crowns
                                },
                                DesiredQty = crowns,
                                GivenQty = crowns,
                                QtyAfterChange = crowns
                            }
                        }
                    },
                    new Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto()
                    {
                        ContentId = "crown_shards",
                        ContentType = "currencies",
                        Changes = new List<Catapult.Modules.Items.Protocol.Dtos.ItemChangedDto>()
                        {
                            new Catapult.Modules.Items.Protocol.Dtos.ItemChangedDto()
                            {
                                // Only this entry adds to a prior balance. For example,
                                // currentCrownShards 3 and crownShards 2 give Quantity 2, GivenQty
                                // 2 and QtyAfterChange 5.
                                Item = new Catapult.Modules.Items.Protocol.Dtos.ItemDto()
                                {
                                    Id = "currencies.crown_shards",
                                    ContentId = "crown_shards",
                                    ContentType = "currencies",
                                    Quantity = crownShards
                                },
                                DesiredQty = crownShards,
                                GivenQty = crownShards,
                                QtyAfterChange = currentCrownShards + crownShards
                            }
                        }
                    }
                }
            };


            // The broadcast comes before hiding the panel, so listeners get the DTO while the
            // panel is still open.
            Broadcaster.Instance.Broadcast(new DebugShowRewardScreen(completedEpisodeDto));
            SRDebug.Instance.HideDebugPanel();
        }

        public void ShowRewardSequence()
        {
            Broadcaster.Instance.Broadcast(new DebugShowRewardSequence());
            SRDebug.Instance.HideDebugPanel();
        }

        /// <summary>
        /// Flips the static switch and logs its new value.
        /// </summary>
        public void ToggleForceRewardsTimeout()
        {
            DebugForceRewardsTimeout = !DebugForceRewardsTimeout;
            Debug.Log($"DebugForceRewardsTimeout is now: {DebugForceRewardsTimeout}");
        }

        /// <summary>
        /// Sets the static flag before broadcasting, so listeners that read DebugTestVictory during
        /// the broadcast already see true. Nothing here sets it back to false.
        /// </summary>
        public void ShowVictoryScreen()
        {
            DebugTestVictory = true;
            Broadcaster.Instance.Broadcast(new DebugShowVictoryScreen());
            SRDebug.Instance.HideDebugPanel();
        }

        /// <summary>
        /// Same sequence as ShowVictoryScreen, but it sets the squads flag instead, and both use
        /// the same DebugShowVictoryScreen event.
        /// </summary>
        public void ShowVictoryScreenSquads()
        {
            DebugTestVictorySquads = true;
            Broadcaster.Instance.Broadcast(new DebugShowVictoryScreen());
            SRDebug.Instance.HideDebugPanel();
        }

        public void SetVictoryScreenSquadSize(uint size)
        {
            DebugTestVictorySquadsSize = size;
        }

        /// <summary>
        /// Both methods call the RewiredManager singleton directly with one of the InputLayout
        /// values, as named.
        /// </summary>
        public void UseJapaneseControlLayout() => Singleton<RewiredManager>.Instance.SetJoystickLayout(InputLayout.Japanese);

        public void UseDefaultControlLayout() => Singleton<RewiredManager>.Instance.SetJoystickLayout(InputLayout.Defualt);

        public void KillNetworkConnection()
        {
            Broadcaster.Instance.Broadcast(new DebugKillNetworkConnectionEvent());
        }

        public void InstantQualifyAutomatedClients()
        {
            Broadcaster.Instance.Broadcast(new InstantlyQualifySomeAutomatedClients());
        }

        public void InstantQualifyRegularClients()
        {
            Broadcaster.Instance.Broadcast(new InstantlyQualifySomeRegularClients());
        }

        public void InstantQualifyCurrentPlayer()
        {
            Broadcaster.Instance.Broadcast(new InstantlyQualifyCurrentPlayer());
        }
        
        public void SetConnectionQualityExtraPing(int ping) 
        {
            Broadcaster.Instance.Broadcast(new DebugSetConnectionQualityExtraPing{ExtraPing = ping});
        }
        
        public void SetConnectionQualityExtraPktLoss(int pktLoss) 
        {
            Broadcaster.Instance.Broadcast(new DebugSetConnectionQualityExtraPktLoss{ExtraPktLoss = pktLoss});
        }

        /// <summary>
        /// The enum is cast to byte before being widened into the int field, so the code sent is
        /// always in the range 0 to 255.
        /// </summary>
        public void DisconnectWithReason(EnumDisconnectReasonForced disconnectReason)
        {
            Broadcaster.Instance.Broadcast(new DebugDisconnectWithReason {DisconnectReasonCode = (byte)disconnectReason});
        }

        /// <summary>
        /// Flips the overlay's own active state. The same pattern is used for the input rotator and
        /// the input debugger below.
        /// </summary>
        public void ToggleRewiredMappingsDebugger() {

            if (_rewiredMappingDebug.activeSelf)
            {
                _rewiredMappingDebug.SetActive(false);
            }
            else
            {
                _rewiredMappingDebug.SetActive(true);
            }
        }

        public void ToggleInputRotator() {

            if (_inputRotatorDebug.activeSelf)
            {
                _inputRotatorDebug.SetActive(false);
            }
            else
            {
                _inputRotatorDebug.SetActive(true);
            }
        }

        public void ToggleConnectionQualityShowLogs()
        {
            Broadcaster.Instance.Broadcast(new DebugToggleConnectionQualityShowLogs());
        }
        
        public void ToggleInputDebugger()
        {
            if (_inputDebugger.activeSelf)
            {
                _inputDebugger.SetActive(false);
            }
            else
            {
                _inputDebugger.SetActive(true);
            }
        }

        /// <summary>
        /// Does nothing while the RewiredManager singleton is missing or reports Rewired as
        /// disabled, so ReInput is not queried before it is usable.
        /// </summary>
        private void UpdateDebugConsole() {

            if (!Singleton<RewiredManager>.Instance || !Singleton<RewiredManager>.Instance.RewiredEnabled)
            {
                return;
            }
            
            // Only player 0's buttons can open the console.
            var player = ReInput.players.GetPlayer(0);
            if (!ShouldToggleConsole(player))
            {
                return;
            }

            ToggleConsole();
        }
        
        /// <summary>
        /// Unlike UpdateDebugConsole, this reads ReInput without first checking RewiredManager.
        /// </summary>
        private void UpdateDebugKeys()
        {
            var player = ReInput.players.GetPlayer(0);
            // A long press of R3 triggers instant qualify, while a plain R3 press with L3 held
            // toggles the console, so one button serves both actions.
            var instantQualifyBtnPressed = player.GetButtonLongPressDown(RewiredConsts.Action.Debug_R3);
            
            if (!instantQualifyBtnPressed)
            {
                return;
            }
            
            InstantQualifyCurrentPlayer();
        }

        public void TeleportPlayerTo(Vector3 destination)
        {
            Broadcaster.Instance.Broadcast(new DebugTeleportPlayerAbsolute { destination = destination});
        }

        public void TeleportPlayerRelative(Vector3 offset)
        {
            Broadcaster.Instance.Broadcast(new DebugTeleportPlayerRelative { offset = offset});
        }

        public void MakePlayerFast()
        {
            Broadcaster.Instance.Broadcast(new DebugMakePlayerFast());
        }

        public void MakePlayerSlow()
        {
            Broadcaster.Instance.Broadcast(new DebugMakePlayerSlow());
        }

        public void SetSimulatedLatency(bool latencyEnabled)
        {
            Broadcaster.Instance.Broadcast(new DebugEnableSimulatedLatency() { Enabled = latencyEnabled});
        }

        public void FloodServerWithMessages(int paramAmount, EnumFloodMessageType msgType)
        {
            Broadcaster.Instance.Broadcast(new DebugFloodNetworkConnection() { amount = paramAmount, messageType = msgType});
        }

        public void FluctuatedFloodingOfServer(int paramAmount, int paramDelay, EnumFloodMessageType msgType)
        {
            Broadcaster.Instance.Broadcast(new DebugFluctuatedFloodNetworkConnection() { amount = paramAmount, delay = paramDelay, messageType = msgType});
        }

        public void SetZeroGravity(bool enabled)
        {
            Broadcaster.Instance.Broadcast(new DebugEnableZeroGravity() { Enabled = enabled});
        }

        /// <summary>
        /// Sets the static flag for code that reads it and broadcasts an event for listeners, so
        /// both routes see the same value.
        /// </summary>
        public void SetNoClipMode(bool enabled)
        {
            DebugNoClipMode = enabled;
            Broadcaster.Instance.Broadcast(new DebugEnableNoClipMode() { Enabled = enabled});
        }

        /// <summary>
        /// Writes a static on the character input class directly rather than broadcasting an event.
        /// </summary>
        public void SetAutoHang(bool enabled)
        {
            FallGuysCharacterControllerInput.AutoHangEnabled = enabled;
        }

        public void SetDebugCharacterRagdoll(bool bEnabled)
        {
            DebugCharacterRagdollEnabled = bEnabled;
        }

        public void ToggleFreeSpectatorCameraUsable()
        {
            Broadcaster.Instance.Broadcast(new ToggleFreeCameraUsableEvent());
        }

        /// <summary>
        /// Per-instance state that starts false, so the first call broadcasts usable = true and
        /// each later call sends the opposite of the one before.
        /// </summary>
        private bool _captureToolsUsable;
        public void ToggleCaptureToolsUsable()
        {
            _captureToolsUsable = !_captureToolsUsable;
            Broadcaster.Instance.Broadcast(new ToggleCaptureToolsUsableEvent() { usable = _captureToolsUsable});
        }
        
        /// <summary>
        /// Same flip-then-broadcast pattern for the marker's visibility, also starting from false.
        /// </summary>
        private bool _captureToolsToggleMarker;
        public void ToggleCaptureToolsFallGuyMarker()
        {
            _captureToolsToggleMarker = !_captureToolsToggleMarker;
            Broadcaster.Instance.Broadcast(new ToggleCaptureToolFallGuyMarkerEvent() { visible = _captureToolsToggleMarker});
        }

        public void AwardWildcardsToAutomatedClients()
        {
            Broadcaster.Instance.Broadcast(new DebugAwardWildcardsToAutomatedClients());
        }

        public void AwardWildcardsToRegularClients()
        {
            Broadcaster.Instance.Broadcast(new DebugAwardWildcardsToRegularClients());
        }

        public void AwardTeamPoint(int teamId, int amountOfPoints)
        {
            Broadcaster.Instance.Broadcast(new DebugAwardTeamScore() { teamId = teamId, amountToAward = amountOfPoints });
        }

        public void EndRound()
        {
            Broadcaster.Instance.Broadcast(new DebugEndRound());
        }

        public void EndEpisode()
        {
            Broadcaster.Instance.Broadcast(new DebugEndEpisode());
        }

        public void UnlockAllCustomiserItems()
        {
            Broadcaster.Instance.Broadcast(new DebugUnlockAllCustomiserItems());
        }

        public void ToggleRandomiseCustomiserItems()
        {
            DebugRandomiseCustomiserItems = !DebugRandomiseCustomiserItems;
        }

        public void ToggleJoinAsSpectator()
        {
            DebugJoinAsSpectatorEnabled = !DebugJoinAsSpectatorEnabled;
            Debug.Log("Debug Join As Spectator is now: " + (DebugJoinAsSpectatorEnabled ? "Enabled" : "Disabled"));
        }

        /// <summary>
        /// Reads ReInput's ignoreInputWhenAppNotInFocus setting and stores its negation. The log
        /// prints "Enabled" when the new setting is true.
        /// </summary>
        public void ToggleInputWhenAppInFocus()
        {
            var isInputWhenAppInFocusEnabled = ReInput.configuration.ignoreInputWhenAppNotInFocus;
            ReInput.configuration.ignoreInputWhenAppNotInFocus = !isInputWhenAppInFocusEnabled;
            Debug.Log("Debug Join As Spectator is now: " + (!isInputWhenAppInFocusEnabled ? "Enabled" : "Disabled"));
        }

        /// <summary>
        /// Unity ignores Application.targetFrameRate while vSyncCount is not 0, so VSync is turned
        /// off first whenever it is on.
        /// </summary>
        public void SetTargetFramerate(int targetFrameRate)
        {
            if (QualitySettings.vSyncCount != 0)
            {
                QualitySettings.vSyncCount = 0;
                Debug.Log("Disabling VSync to set the target frame rate correctly");
            }

            // Stored as given. In Unity, -1 means the platform default rate.
            Application.targetFrameRate = targetFrameRate;
        }

        /// <summary>
        /// Flips the switch. Only when it turns on does it clear the cached QoS results, and it
        /// keeps the fallback results because it passes false; turning it off clears nothing.
        /// </summary>
        public void ToggleForceQosError()
        {
            DebugForceQosError = !DebugForceQosError;


            if (DebugForceQosError)
            {
                ClearQosResults(false);
            }

            Debug.Log($"DebugForceQosError is now: {DebugForceQosError}");
        }

        /// <summary>
        /// Broadcasts a clear request. The flag chooses whether fallback results are cleared as
        /// well.
        /// </summary>
        public void ClearQosResults(bool clearFallback)
        {
            var evt = new DebugClearQosResults() {ClearFallback = clearFallback};
            Broadcaster.Instance.Broadcast(evt);
        }
        
        /// <summary>
        /// Broadcasts a request to run a QoS check. The flag asks for discovery to be forced too.
        /// </summary>
        public void ForceQosCheck(bool forceDiscovery)
        {
            var msg = new DebugForceTriggerQosCheck() {ForceDiscovery = forceDiscovery};
            Broadcaster.Instance.Broadcast(msg);
        }

        /// <summary>
        /// Static and stateless here: it reads the SRDebug panel's visibility and does the
        /// opposite, so it is safe to call whether the panel is open or closed.
        /// </summary>
        private static void ToggleConsole()
        {
            if (SRDebug.Instance.IsDebugPanelVisible)
            {
                SRDebug.Instance.HideDebugPanel();
            }
            else
            {
                SRDebug.Instance.ShowDebugPanel(true);
            }
        }

        /// <summary>
        /// Flips the static switch and logs its new value.
        /// </summary>
        public void ToggleUseLocalServerForLobbies()
        {
            DebugUseLocalServerForLobbies = !DebugUseLocalServerForLobbies;
            Debug.Log($"DebugUseLocalServerForLobbies is now: {DebugUseLocalServerForLobbies}");
        }

        /// <summary>
        /// Despite the Toggle name, these two methods assign the value passed in rather than
        /// inverting the current one.
        /// </summary>
        public void ToggleOverrideServerAddressForParties(bool value)
        {
            DebugOverrideServerAddressForParties = value;
            Debug.Log($"DebugOverrideServerAddressForParties is now: {DebugOverrideServerAddressForParties}");
        }

        public void ToggleDisableRtcWhenCreatingParty(bool value)
        {
            DisableRtcWhenCreatingParty = value;
            Debug.Log($"DisableRtcWhenCreatingParty is now: {DisableRtcWhenCreatingParty}");
        }

        /// <summary>
        /// Broadcasts a login request event; the login flow itself belongs to the listeners.
        /// </summary>
        public void LoginWithAmazon()
        {
            Broadcaster.Instance.Broadcast(new LoginWithAmazonEvent());
        }

        /// <summary>
        /// Returns true only when L3 is held, R3 went down this frame, and more than ToggleTimeout
        /// seconds have passed since the last toggle.
        /// </summary>
        private static bool ShouldToggleConsole(Rewired.Player player)
        {
            var heldConsoleToggle = player.GetButton(RewiredConsts.Action.Debug_L3);
            var consolePressed = player.GetButtonDown(RewiredConsts.Action.Debug_R3);

            // For example, with _lastToggled at 10.0, a press at 10.4 gives 0.4, which is not
            // above 0.5, so it is rejected. A press at 10.6 passes.
            if (Time.time - _lastToggled <= ToggleTimeout || !heldConsoleToggle || !consolePressed)
            {
                return false;
            }

            // The timestamp is updated only on success, so rejected presses do not extend the
            // cooldown.
            _lastToggled = Time.time;
            return true;
        }

        /// <summary>
        /// Delegates to this component's UIToggler instance.
        /// </summary>
        public void ToggleUI()
        {
            UIToggler.Toggle();
        }
        
        public void ToggleFPSCounter()
        {
            Broadcaster.Instance.Broadcast(new DebugToggleFPSCounter());
        }
        
        public void ToggleMinimalisticFPSCounter()
        {
            Broadcaster.Instance.Broadcast(new DebugToggleMinimalisticFPSCounter());
        }

        public void RecordPerformanceData()
        {
            Broadcaster.Instance.Broadcast(new DebugRecordPerformanceData());
        }

        public void ToggleCharacterDebugUI()
        {
            Broadcaster.Instance.Broadcast(new DebugToggleCharacterDebugUI());
        }
        
        public void ToggleCharacterSlideDebugUI()
        {
            Broadcaster.Instance.Broadcast(new DebugToggleCharacterSlideDebugUI());
        }
        
        /// <summary>
        /// These pass the caller's bool through unchanged, so they set a state rather than invert
        /// it.
        /// </summary>
        public void ToggleShowAllNews(bool showAllNews) {
            Broadcaster.Instance.Broadcast(new DebugToggleShowAllNews{ShowAll = showAllNews});
        }
        
        public void ToggleShowMobileSafeArea(bool showSafeArea) {
            Broadcaster.Instance.Broadcast(new DebugToggleShowMobileSafeArea{ShowSafeArea = showSafeArea});
        }

        public void AddPlobbiesFakePlayers()
        {
            Broadcaster.Instance.Broadcast(new DebugAddPlobbiesFakePlayers());
        }

        public void RemovePlobbiesFakePlayers()
        {
            Broadcaster.Instance.Broadcast(new DebugRemovePlobbiesFakePlayers());
        }

        public void DestroyAllRealDoors()
        {
            Broadcaster.Instance.Broadcast(new DebugDestroyAllRealDoors());
        }

        public void DestroyAllCrownMazeDoors()
        {
            Broadcaster.Instance.Broadcast(new DebugDestroyAllCrownMazeDoors());
        }

        public void ToggleGeneratedMeshes() 
        {
            Broadcaster.Instance.Broadcast(new DebugToggleGeneratedMeshes());
        }

        public void ToggleEnvironmentalParticles()
        {
            Broadcaster.Instance.Broadcast(new DebugToggleEnvironmentalParticles());
        }

        public void ToggleBackground()
        {
            Broadcaster.Instance.Broadcast(new DebugToggleBackground());
        }

        public void ToggleEliminationZone()
        {
            Broadcaster.Instance.Broadcast(new DebugToggleEliminationZone());
        }

        public void TogglePhysics()
        {
            Broadcaster.Instance.Broadcast(new DebugTogglePhysics());
        }

        public void ForceClearArrays()
        {
            Broadcaster.Instance.Broadcast(new DebugForceClearArrays());
        }

        public void ToggleRemotePlayers()
        {
            Broadcaster.Instance.Broadcast(new DebugToggleRemotePlayers());
        }

        /// <summary>
        /// Sends the object name as given; matching it to a scene object is left to listeners.
        /// </summary>
        public void ToggleStringObject(string objectName)
        {
            Broadcaster.Instance.Broadcast(new DebugToggleObjectString() { name = objectName });
        }

        public void ShowStarlinkRoute()
        {
            Broadcaster.Instance.Broadcast(new DebugShowStarlinkRoute());
        }

        /// <summary>
        /// Calls the CMS loader's DLC set directly rather than broadcasting, and it needs
        /// CMSLoader.Instance to be available when it runs.
        /// </summary>
        public void DumpDlcReferences()
        {
            CMSLoader.Instance.Dlc.DumpReferences();
        }
    }
}

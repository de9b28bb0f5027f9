/*
 * Turns local-player gameplay events and server-reported completions into achievement unlocks, and
 * keeps sorted locked and unlocked lists for display. Awake subscribes the handlers to the
 * broadcaster, Start registers the manager with the service locator and builds the per-achievement
 * display data, and OnDestroy removes both. Update polls the platform achievements service and
 * watches the local player's speed. Every award goes through TryAwardAchievement(id, time,
 * percent), which gates on settings and game mode, unlocks through the platform service, raises
 * OnAchievementUnlocked, then moves the entry from the locked list to the unlocked list. Emote and
 * finish tracking is per game and is cleared when a game starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Events;
using static Events.EventSystem;
using FallGuys.Player.Protocol.Client.Achievements;
using static GameStateEvents;
using BrisaRa;
using MIVAREX.Utility;
using FG.Common.Character;
using FG.Common.CMS;
using BrisaRa.CatapultServices;
using FG.Common.Fraggle;
using MIVAREX;
using Rennelor.Tools.ParsingUtils;
using Rennelor.Tools.Utils;
using UniRx;
using UnityEngine;

namespace FG.Common
{
    public class AchievementManager : MonoBehaviour
    {
        private const float FallThrottleVelocityUnlock = 70;
        /// <summary>
        /// Holds the square of 70, so Update can compare against velocity.sqrMagnitude without
        /// taking a square root.
        /// </summary>
        private const float FallThrottleVelocityUnlockSqr = 4900;

        /// <summary>
        /// Compared with the dot of world up and the character's local up, which is the cosine of
        /// the tilt: upright gives 1, on its side 0, upside down -1; -0.1 needs a tilt past about
        /// 96 degrees.
        /// </summary>
        [Header("Achievement Fly through air & land on head")]
        [SerializeField]
        private float _minDotToRegisterHeadDown = -0.1f; // If greater than this value, it means that the Fall Guy is not upside down
        
        /// <summary>
        /// Landing air time must be at least this many seconds (inclusive) for the head-landing
        /// award.
        /// </summary>
        [SerializeField]
        private float _minSecondsInAir = 1.5f;
        
        /// <summary>
        /// Unscaled seconds an emote may come before the finish: emote at 10.0 and finish at 12.5
        /// qualifies, a finish at 13.1 does not.
        /// </summary>
        [SerializeField]
        private float _emoteToFinishBuffer = 3;

        [Header("Achievements Knock & bumped")]
        [SerializeField]
        private int TroubleMakerCollisonCount = 3;

        /// <summary>
        /// Bump speed must be strictly greater than this value.
        /// </summary>
        [SerializeField]
        private float BigBullyMinSpeed = 13.5f;

        /// <summary>
        /// Written once in Start, after the data dictionary is built.
        /// </summary>
        public int AchievementDataDictCount = 0;
        
        /// <summary>
        /// Unscaled time of the most recent emote; a later emote overwrites it.
        /// </summary>
        float _playerEmotedTime = 0;
        bool _playerEmoted = false;
        float _playerFinsihedAtTime = 0;
        bool _playerFinishedFirstInRaceRound = false;
        /// <summary>
        /// Not cleared at game start, so the terminal-velocity award is tried at most once for the
        /// life of this component.
        /// </summary>
        bool _fallThrottleAwarded = false;
        /// <summary>
        /// Edge flag: the top-speed event is broadcast only when speed crosses the threshold, not
        /// on every frame above it.
        /// </summary>
        bool _wasTopSpeed = false;
        int _troubleMakerCount = 0;
        Dictionary<string, Prefab_UI_AchievementToast.ToastData> _toastDict = new Dictionary<string, Prefab_UI_AchievementToast.ToastData>();
        Queue<Prefab_UI_AchievementToast> _achievementToastQueue = new Queue<Prefab_UI_AchievementToast>();
        bool _receivingAchievementsOnStart = false;


        [SerializeField]
        private PlatformServices _services;

        /// <summary>
        /// Forwards to the platform services object assigned in the inspector.
        /// </summary>
        public IAchievements Achievements
        {
            get { return _services.Achievements; }
        }

        [SerializeField]
        private FG.Common.Definition.AchievementsSO _achievements;
        /// <summary>
        /// CMS achievement definitions keyed by achievement id; TryAwardAchievement reads the same
        /// collection.
        /// </summary>
        public CMS.AchievementsData AchievementsDict { get { return _achievements.Achievements; } }

        [SerializeField]
        private AchievementDataSO _achievementDataSO;
        [SerializeField]
        private Prefab_UI_AchievementToast _achievementToastPrefab;
        
        Transform _uiCanvasV2Transform = null;

        public event Action<CMS.Achievement> OnAchievementUnlocked;
        
        private GamePermission _gamePermission;

        /// <summary>
        /// Keyed by the AchievementDataSO entry key, which must match the CMS id for an award to
        /// reach the display lists.
        /// </summary>
        private Dictionary<string, AchievementData> _achievementsDataDict = new Dictionary<string, AchievementData>();
        /// <summary>
        /// Both lists hold struct copies sorted by titleKey; the public properties return these
        /// live lists, not copies.
        /// </summary>
        private List<AchievementData> _unlockedAchievements = new List<AchievementData>();
        private List<AchievementData> _lockedAchievements = new List<AchievementData>();
        public List<AchievementData> UnlockedAchievementsList{ get { return _unlockedAchievements; } } 
        public List<AchievementData> LockedAchievementsList{ get { return _lockedAchievements; } }
        
        /**
         * Local Player Specific Tracking
         */
        LinkedList<Handle> _broadcastHandles;
        /// <summary>
        /// Null until OnLocalPlayerInitialized arrives; Update skips the speed check while it is
        /// null.
        /// </summary>
        FallGuysCharacterController _currentLocalPlayer = null;
        
        /**
         * ACHIEVEMENT TOAST
         */
        Prefab_UI_AchievementToast _activeAchievementToast = null;
        /// <summary>
        /// A value type, so a copy read from the dictionary can be changed without touching the
        /// stored entry.
        /// </summary>
        public struct AchievementData
        {
            public string titleKey;
            public string descriptionKey;
            public Sprite achievementIcon;
            public DateTime unlockDateTime;
            public float percentPlayersUnlocked;
        }
        
        /// <summary>
        /// Start runs after Awake, so handlers can fire before the dictionary exists; an award
        /// arriving then still unlocks but finds no display data.
        /// </summary>
        void Start()
        {
            //--------------------------------------------------------------------------
            // Register this service to the ServiceLocator
            ServiceLocator.Service<AchievementManager>.Register(this);
            CreateAchievementDataDictAndLockedAchievementList();
        }

        private void Awake()
        {
            // Each registration handle is kept so OnDestroy can deregister exactly what was
            // registered here.
            _broadcastHandles = new LinkedList<Handle>();
            
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<GameStateEvents.GameStartedEvent>(OnGameStarted));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<ClientMetricsPlayerHuggedEvent>(TryAwardPlayerHugged));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<OnLocalFallGuyLandedOnUpperBodyEvent>(TryAwardFlyThenLandOnHead));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<OnLocalPlayerEmote>(OnLocalPlayerPerformedEmote));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<BrisaRa.OnLocalPlayersFinished>(OnLocalPlayerFinishedRound));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<BrisaRa.OnLocalPlayerFirstInRound>(OnLocalPlayerFirstInRound));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<CatapultCompletedAchievementsUpdatedEvent>(HandleCatapultAchievementsUpdated));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<BrisaRa.OnLocalPlayerInitialized>(SetCurrentPlayer));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<MotorFunctionRagdollStateStunned.LocalPlayerStunnedEvent>(ResetTroubleMakerCount));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<MotorFunctionRagdollStateStunned.LocalPlayerStunnedCollideEvent>(TroubleMakeCountUp));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<LocalPlayerBumpedEvent>(TryAwardKnockSomeoneOver));

            SetupDebugHandlers();
        }

        private void ResetTroubleMakerCount(MotorFunctionRagdollStateStunned.LocalPlayerStunnedEvent eventData)
        {
            _troubleMakerCount = 0;
        }

        private void TroubleMakeCountUp(MotorFunctionRagdollStateStunned.LocalPlayerStunnedCollideEvent eventData)
        {
            _troubleMakerCount++;
            // Example with a count of 3: collisions one and two only count, the third awards, and
            // a fourth makes 4, which no longer matches.
            if (_troubleMakerCount == TroubleMakerCollisonCount)
            {
                TryAwardAchievement("player_bumped_three_before_getting_up");
            }
        }
        
        private void SetCurrentPlayer(OnLocalPlayerInitialized eventData)
        {
            _currentLocalPlayer = eventData.Character;
        }

        void SetupDebugHandlers()
        {
            // Added to the same handle list, so they are deregistered with the rest; the reset
            // goes to the platform service only and leaves the local lists unchanged.
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<SROptions.DebugResetAchievementsEvent>(e => Achievements.ResetAchievements()));
            _broadcastHandles.AddLast(Broadcaster.Instance.Register<SROptions.DebugAwardAllAchievementsEvent>(e => TryAwardAllAchievements()));
        }

        /// <summary>
        /// Awards every non-null entry of the data asset, so each one still passes through the
        /// normal gates.
        /// </summary>
        private void TryAwardAllAchievements()
        {
            List<AchievementDataSO.AchievementDataEntry> achievements = _achievementDataSO.GetAchievementDataList();
            foreach (var achievement in achievements)
            {
                if (achievement != null)
                {
                    TryAwardAchievement(achievement.key);
                }
            }
        }

        void OnGameStarted(GameStartedEvent e)
        {
            // Clears only the emote and finish tracking; the collision count and the throttle flag
            // keep their values across games.
            _gamePermission = e.Permission;
            _playerEmotedTime = 0f;
            _playerEmoted = false;
            _playerFinsihedAtTime = 0f;
            _playerFinishedFirstInRaceRound = false;
        }

        void HandleCatapultAchievementsUpdated(CatapultCompletedAchievementsUpdatedEvent e)
        {
            // CMS data is needed to resolve ids, so completions that arrive before it loads are
            // deferred instead of dropped.
            if (CMSLoader.Instance.State == CMSLoaderState.LoadFinished)
            {
                AwardCatapultAchievements(e.Completed);
            }
            else
            {
                _receivingAchievementsOnStart = true;
                StartCoroutine(AwardCatapultAchievementsWhenCMSReady(e.Completed));
            }
        }

        IEnumerator AwardCatapultAchievementsWhenCMSReady(List<AchievementDto> completed)
        {
            // Polls each frame; if the CMS load never finishes, these completions are never
            // awarded.
            yield return CoroutineUtils.WaitUntil(() => CMSLoader.Instance.State == CMSLoaderState.LoadFinished);
            AwardCatapultAchievements(completed);
            _receivingAchievementsOnStart = false;
        }
        
        void AwardCatapultAchievements(List<AchievementDto> completed)
        {
            foreach (AchievementDto achievement in completed)
            {
                // CompletedAt might be null for achievements with multiple parts
                // For example 'Win__n__times__s_'
                if (achievement.CompletedAt.HasValue)
                {
                    // Keeps the server's completion time for display; the unlocked-players
                    // percentage is passed as 0.
                    TryAwardAchievement(achievement.AchievementId, achievement.CompletedAt.Value, 0);
                }
                else
                {
                    TryAwardAchievement(achievement.AchievementId);
                }
            }
        }

        void OnDestroy()
        {
            ServiceLocator.Service<AchievementManager>.Unregister(this);

            foreach (Handle h in _broadcastHandles)
            {
                // Each handle is deregistered before the list is cleared, so no handler can call
                // into a destroyed object.
                Broadcaster.Instance.Deregister(h);
            }
            _broadcastHandles.Clear();
        }

        void Update()
        {
            // The null-conditional skips polling when the service has no achievements object.
            _services.Achievements?.Update();

            if (_currentLocalPlayer != null 
                && _currentLocalPlayer.RigidBody != null)
            {
                // Example: velocity (60, 40, 0) gives 3600 + 1600 = 5200, above 4900, so about 72
                // units per second is over the limit.
                if (_currentLocalPlayer.RigidBody.velocity.sqrMagnitude > FallThrottleVelocityUnlockSqr)
                {
                    //Loco III Achievement award check    
                    if (!_wasTopSpeed)
                    {
                        _wasTopSpeed = true;
                        Broadcaster.Instance.Broadcast(new LocalPlayerHitTopSpeedEvent());
                    }

                    if (!_fallThrottleAwarded)
                    {
                        TryAwardFallThrotle();
                        // Set after the attempt whether or not the gates allowed the unlock, so an
                        // attempt blocked in a private lobby is not retried later.
                        _fallThrottleAwarded = true;
                    }
                }
                else
                {
                    _wasTopSpeed = false;
                }
            }
        }

        private void TryAwardPlayerHugged(ClientMetricsPlayerHuggedEvent localPlayerGrabEvent)
        {
            //Hugging Sensation Achievement award check    
           TryAwardAchievement("player_hugged");
        }
        
        void TryAwardKnockSomeoneOver(LocalPlayerBumpedEvent eventData)
        {
            //Big Bully Achievement award check    
            if (eventData.CollisionSpeed > BigBullyMinSpeed)
            {
                TryAwardAchievement("player_knocked");
            }
        }
        
        private void TryAwardFlyThenLandOnHead(OnLocalFallGuyLandedOnUpperBodyEvent landed)
        {
            // No head-landing award while in the level editor.
            if(Singleton<FraggleCommonManager>.HasInstance && Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
                return;

            //Fly through Air & Land on your head Achievement award check
            if (landed.AirTime >= _minSecondsInAir &&
                Vector3.Dot(Vector3.up, landed.LocalUp) < _minDotToRegisterHeadDown)
            {
                // Example: air time 2.0 with local up (0, -1, 0) gives a dot of -1, below -0.1, so
                // it awards; air time 1.4 fails regardless of tilt.
                TryAwardAchievement("three_seconds_air_time_head_fall");
            }
        }
        
        
        private void TryAwardFallThrotle()
        {
            //Fly through with the Throttle Achievement award check
            TryAwardAchievement("player_reach_terminal_velocity");
        }

        void OnLocalPlayerPerformedEmote(OnLocalPlayerEmote e)
        {
            // Unscaled time keeps the emote-to-finish window independent of any time-scale change.
            _playerEmotedTime = Time.unscaledTime;
            _playerEmoted = true;
        }

        void OnLocalPlayerFinishedRound(OnLocalPlayersFinished e)
        {
            // Only successful finishes record a time, so a failed finish leaves the earlier value,
            // which is 0 after a game start.
            if (e.PlayerWasSuccessful)
            {
                _playerFinsihedAtTime = Time.unscaledTime;
            }
        }

        void TryToAwardRoundRaceQualifyFirstPlaceAfterEmote()
        {
            // Needs a race-type first place and an emote no later than the finish and at most the
            // buffer before it; with the finish time still 0, any emote after time 0 fails.
            if (_playerFinishedFirstInRaceRound &&
                _playerEmoted &&
                _playerEmotedTime <= _playerFinsihedAtTime &&
                (_playerEmotedTime + _emoteToFinishBuffer) >= _playerFinsihedAtTime)
            {
                TryAwardAchievement("round_race_qualify_first_place_after_emote");
            }
        }

        void OnLocalPlayerFirstInRound(OnLocalPlayerFirstInRound e)
        {
            //if the round options have been passed to the client currentGameOptions_ is initialised
            //otherwise use the previous round

            NetworkGameOptions currentOptions =
                NetworkGameData.currentGameOptions_.IsInitialised
                    ? NetworkGameData.currentGameOptions_
                    : NetworkGameData.previousGameOptions_;

            Round raceRound = null;
            // A missing round only logs a warning; raceRound stays null and the race flag is set
            // to false below.
            if (!CMSLoader.Instance.CMSData.Rounds.TryGetValue(currentOptions._roundID, out raceRound))
            {
                Debug.LogWarning("OnLocalPlayerFirstInRound : Could not find Round in CMS data with ID = " +
                                  currentOptions._roundID);
            }

            if (raceRound != null)
            {
                // Lowercased and matched by substring, so any archetype id containing "race" or
                // "timeattack" counts as a race.
                var archetypeId = raceRound.Archetype.Id.ToLower();
                _playerFinishedFirstInRaceRound = archetypeId.Contains("race") || archetypeId.Contains("timeattack");
            }
            else
            {
                _playerFinishedFirstInRaceRound = false;
            }

            TryToAwardRoundRaceQualifyFirstPlaceAfterEmote();
        }

        private void TryAwardAchievement(string achievementCmsId)
        {
            // Gameplay awards use local DateTime.Now and a percentage of 0.
            TryAwardAchievement(achievementCmsId, DateTime.Now, 0);
        }

        private void TryAwardAchievement(string achievementCmsId, DateTime unlockDateTime,
            float percentPlayersUnlocked)
        {
            // Checks run in this order: achievements enabled, not a private lobby, id known in
            // CMS, then, outside a public game, enabled in custom games; failing any of these skips
            // the unlock, the event and the list update.
            if( !PlayerTargetSettings.AchievementsEnabled )
                return;

            if (Singleton<ShowsManager>.Instance.SelectedGameMode == ShowsManager.GameMode.PrivateLobby )
                return;
 
            if (_achievements.Achievements.ContainsKey(achievementCmsId))
            {
                var achievementCMSEntry = _achievements.Achievements[achievementCmsId];

                // Outside public games, only CMS entries marked as enabled in custom games can be
                // awarded.
                if (!achievementCMSEntry.EnabledInCustomGames && Singleton<ShowsManager>.Instance.SelectedGameMode != ShowsManager.GameMode.Public)
                {
                    return;
                }
                Debug.Log("Awarding Achievement " + achievementCmsId);

                // The platform unlock and the event run on every passing award, even for an
                // achievement already in the unlocked list or one with no display data.
                Achievements.UnlockAchievement(achievementCMSEntry);
                OnAchievementUnlocked?.Invoke(achievementCMSEntry);

                if (_achievementsDataDict.TryGetValue(achievementCmsId, out var data))
                {
                    // Only this copy gets the date and percentage; the dictionary entry keeps its
                    // defaults, and the copy is what goes into the unlocked list.
                    data.unlockDateTime = unlockDateTime;
                    data.percentPlayersUnlocked = percentPlayersUnlocked;

                    // Matches by titleKey and removes at most one entry; when the entry is already
                    // gone, nothing is removed.
                    for (int i = _lockedAchievements.Count - 1; i >= 0; i--)
                    {
                        if (_lockedAchievements[i].titleKey == data.titleKey)
                        {
                            _lockedAchievements.RemoveAt(i);
                            break;
                        }
                    }

                    foreach (var achievement in _unlockedAchievements)
                    {
                        if (achievement.titleKey == data.titleKey)
                        {
                            // Returning here keeps duplicates out of the unlocked list when the
                            // same id is awarded again.
                            return;
                        }
                    }
                    
                    _unlockedAchievements.Add(data);
                    // Re-sorted after each insert so the unlocked list stays in titleKey order,
                    // the same order as the locked list.
                    _unlockedAchievements.Sort((x, y) => x.titleKey.CompareTo(y.titleKey));
                }
                else
                {
                    Debug.Log("AchievementIdNotFound. Check if: " + achievementCmsId + " is present in AchievementDataSO");
                }
            }
            else
            {
                Debug.LogWarning("Trying to award unknown Achievement '" + achievementCmsId + "', not found in CMS");
            }
        }

        private void CreateAchievementDataDictAndLockedAchievementList()
        {
            // Dictionary.Add throws on a duplicate key, so every entry in the data asset needs its
            // own key.
            List<AchievementDataSO.AchievementDataEntry> achievements = _achievementDataSO.GetAchievementDataList();
            foreach (var achievement in achievements)
            {
                var data = new AchievementData
                {
                    achievementIcon = achievement.achievementIcon,
                    titleKey = achievement.titleLocalisedStaticLabel,
                    descriptionKey = achievement.descriptionLocalisedStaticLabel,
                };
                _achievementsDataDict.Add(achievement.key, data);
            }

            AchievementDataDictCount = _achievementsDataDict.Count;
            
            // Every achievement starts out locked; awards then move entries from this list to the
            // unlocked list.
            _lockedAchievements = _achievementsDataDict.Values.ToList();
            _lockedAchievements.Sort((x, y) => x.titleKey.CompareTo(y.titleKey));
        }
    }
}

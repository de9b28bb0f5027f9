/*
 * Client-side manager for a seekers-versus-hiders tag mode, built on TagManager. On a game client,
 * Init subscribes to net-object despawns and team-score events. It starts a coroutine that waits
 * for countdown or play, then finds the local player, enables hider visuals and sets the camera
 * outline. A second coroutine samples team sizes and scores into a static list every five seconds.
 * The tag, carry, despawn and score callbacks turn game events into local overlay messages and
 * sounds, using a shared set so a message is not repeated while it is in the set. OnDestroy undoes
 * the client subscriptions and stops the sampling.
 */
using System.Collections;
using System.Collections.Generic;
using Events;
using Levels.Tag;
using MIVAREX.Utility;
using UnityEngine;
using FG.Common;
using FG.Common.Character;
using FG.Common.CMS;
using Rennelor.Tools.Utils;
using RewiredConsts;
using UnityEngine.Serialization;

// ReSharper disable once CheckNamespace
namespace Levels.Invisibeans
{
    public class InvisibeansManager : TagManager
    {
        [SerializeField]
        [DefaultToFirstInstance(typeof(LocalisedStrings))]
        private LocalisedStrings _localisedStrings;

        [SerializeField] private GameObject _carryObjectPrefab = null;
        public GameObject CarryObjectPrefab => _carryObjectPrefab;
        [DefaultToFirstInstance(typeof(InvisibeansScriptableObject))]
        public InvisibeansScriptableObject InvisibeansData;

        [SerializeField] private cakeslice.OutlineEffect _cameraOutlineEffect;

        // player setup
        private bool _localPlayerIsSeeker;
        private FallGuysCharacterController _localPlayer;
        /// <summary>
        /// Keys are the message texts returned by the lookup helpers, not the id constants. Adding
        /// a text stops it from showing again. Only the hiders-losing warning is ever removed.
        /// </summary>
        private HashSet<string> _messagesShown = new HashSet<string>();
        /// <summary>
        /// These start at -1 before any score event, so a team's first score of 0 or more counts as
        /// a rise. For example, -1 &lt; 0, so a first score of 0 plays a point sound when audio is
        /// allowed.
        /// </summary>
        private int _lastScoreSeekerTeam = -1;
        private int _lastScoreHiderTeam = -1;

        public Transform HiderRespawnTransform;

        private const string SEEKER_CAUGHT_HIDER_MESSAGE = "SEEKER_CAUGHT_HIDER_MESSAGE";
        private const string HIDER_CAUGHT_MESSAGE = "HIDER_CAUGHT_MESSAGE";
        private const string HIDER_CARRYING_MESSAGE = "HIDER_CARRYING_MESSAGE";
        private const string HIDER_SCORED_MESSAGE = "HIDER_SCORED_MESSAGE";
        private const string JAILBREAK_MESSAGE = "JAILBREAK_MESSAGE";

        public const int SEEKER_TEAM_ID = 0; // seekers is always the Blue team (index 0)
        public const int HIDER_TEAM_ID = 1; // hiders is always the Red team (index 1)

        // normalised camera noise texture
        public Texture2D NoiseTexture;

        // Events Analytics
        public const float ANALYTICS_UPDATE_INTERVAL = 5f;
        /// <summary>
        /// The list is static, so samples outlive this manager and are shared by every instance.
        /// InitialiseAnalytics clears it on each client Init.
        /// </summary>
        private static LinkedList<InvisibeansScoreAnalyticsData> _invisibeansScoreAnalyticsDatas = new LinkedList<InvisibeansScoreAnalyticsData>();
        public static LinkedList<InvisibeansScoreAnalyticsData> InvisibeansScoreAnalyticsDatas => _invisibeansScoreAnalyticsDatas;
        private Coroutine _analyticsUpdatedCoroutine = null;

        /// <summary>
        /// True only during live play. It is false when there is no game state, before play begins
        /// and after the game has ended.
        /// </summary>
        private bool IsMessagingAllowed => GameState != null && GameState.IsGamePlaying && !GameState.IsGameEnded;

        /// <summary>
        /// One analytics sample of the round. HidersInJail is read from team 0's score and
        /// EggsCapturedByHiders from team 1's score.
        /// </summary>
        public struct InvisibeansScoreAnalyticsData
        {
            public int TotalHiders { get; set; }
            public int TotalSeekers { get; set; }
            public int HidersInJail { get; set; }
            public int EggsCapturedByHiders { get; set; }
            public float Time { get; set; }
        }

        public override void Init(MIVAREXNetObjectManager netObjectManager, EntityVsGroupManager entityVsGroupManager, GameRules gameRules, CommonConfig commonConfig)
        {
            base.Init(netObjectManager, entityVsGroupManager, gameRules, commonConfig);

            // All of this wiring is client-only. On a dedicated server SetupPlayers never runs, so
            // _localPlayer stays null and HandleScoreUpdated returns at once.
            if (GameState.HasGameClient)
            {
                _netObjectManager.OnUnspawnNetObject += OnObjectDespawned;
                // setup events
                Broadcaster.Instance.Register<PlayerTeamManager.SetTeamScoreEvent>(HandleScoreUpdated);
                // workaround: game state is not yet broadcast to clients synchronously - delay until it is
                StartCoroutine(SetupCameraAndPlayersWhenReady());
                // analytics
                InitialiseAnalytics();
            }
        }

        private IEnumerator SetupCameraAndPlayersWhenReady()
        {
            // work around for local player being null in various events
            yield return CoroutineUtils.WaitUntil(() => GameState.IsGameCountingDown || GameState.IsGamePlaying);

            // wait one more frame
            yield return null;

            // Players are set up before the camera because SetupCamera reads _localPlayerIsSeeker,
            // which SetupPlayers assigns.
            SetupPlayers();
            SetupCamera();
        }

        private void SetupPlayers()
        {
            _localPlayerIsSeeker = false; // reset

            // Prepare a list of seekers
            List<FallGuysCharacterController> seekersList = new List<FallGuysCharacterController>();
            // The first pass finishes the seeker list and the local player's role before the
            // second pass, because each hider's visuals are given both.
            foreach (MIVAREXNetObject netObject in _netObjectManager.PlayerNetObjects)
            {
                bool isSeeker = IsSeeker(netObject.FGCharacterController.TeamID);
                // Add them to the seeker's list
                if (isSeeker)
                {
                    seekersList.Add(netObject.FGCharacterController);
                }

                // Store the reference to the local player
                if (netObject.FGCharacterController.IsControlledLocally)
                {
                    _localPlayer = netObject.FGCharacterController;
                    _localPlayerIsSeeker = isSeeker;
                }


                // Hold-to-walk is allowed only for characters controlled on this machine and is
                // turned off for all others.
                netObject.FGCharacterController.IsHoldToWalkAllowed = netObject.FGCharacterController.IsControlledLocally;
            }

            // Setup each hider
            foreach (MIVAREXNetObject netObject in _netObjectManager.PlayerNetObjects)
            {
                if (IsHider(netObject.FGCharacterController.TeamID))
                {
                    // Only hiders get their visuals component enabled and initialised, with the
                    // local player's role, the complete seeker list, the mode data and the noise
                    // texture.
                    var invisibeansCharacterVisualsController = netObject.gameObject.GetComponent<InvisibeansCharacterVisualsController>();
                    invisibeansCharacterVisualsController.enabled = true;
                    invisibeansCharacterVisualsController.Init( _localPlayerIsSeeker, seekersList, InvisibeansData, NoiseTexture);
                }

            }
        }

        private void SetupCamera()
        {
            // The outline is on for a local hider and off for a local seeker. If no local player
            // was found, the flag stays false and the outline is on.
            _cameraOutlineEffect.enabled = !_localPlayerIsSeeker;
        }

        public override void ExecuteTag(FallGuysCharacterController victim, FallGuysCharacterController recipient)
        {
            // The server shows no messages and plays no sounds for tags.
            if (GameState.IsGameServer)
            {
                return;
            }
            
            // show local player, hider-specific messages
            if (_localPlayer == victim)
            {
                Broadcaster.Instance.Broadcast(new ShowLocalUIOverlayMessageEvent(HiderCaughtMessage(),
                    duration: InvisibeansData.HiderCaughtMessageDuration, format: UIOverlayMessageFormat.Info));
            }
            // show local player, seeker-specific message
            else if (_localPlayer == recipient)
            {
                Broadcaster.Instance.Broadcast(new ShowLocalUIOverlayMessageEvent(SeekerCaughtHiderMessage(), 
                    duration: InvisibeansData.SeekerCaughtHiderMessageDuration, format: UIOverlayMessageFormat.Info));
            }

            // The catch sound plays only when a non-hider tags a hider. It is 2D when the local
            // player is the tagger and 3D at the tagger's position otherwise.
            if (!IsHider(recipient.TeamID) && IsHider(victim.TeamID))
            {
                AudioManager.PlayOneShot(recipient.IsLocalPlayer ? AudioManager.EventMasterData.InvisibeansGotYou2D : AudioManager.EventMasterData.InvisibeansGotYou3D, recipient.CachedTransform.position);
            }
        }

        public override TagAccessory.AccessoryType AccessoryType()
        {
            return Levels.Tag.TagAccessory.AccessoryType.Invisibeans;
        }

        public override void OnAccessoryEnabledDuringGamePlay(FallGuysCharacterController fgcc)
        {
            // no need to contest for this session
        }

        public override void OnAccessoryDisabledDuringGamePlay(FallGuysCharacterController fgcc)
        {
            // no need to contest for this session
        }

        private void InitialiseAnalytics()
        {
            _invisibeansScoreAnalyticsDatas.Clear();

            // Stopping any previous sampler first means a repeated Init never runs two samplers
            // appending to the shared list.
            if (_analyticsUpdatedCoroutine != null)
            {
                StopCoroutine(_analyticsUpdatedCoroutine);
                _analyticsUpdatedCoroutine = null;
            }

            _analyticsUpdatedCoroutine = StartCoroutine(UpdateAnalyticsData());
        }

        // the need for this may be temporary, as expect tags and accessories and scores to 
        // become available concurrently, but not guaranteed in a specific order
        protected override void OnPlayerSpawned(MIVAREXNetObject pNetObject, uint playerID, FG_NetworkID playerNetworkID, string accountId, string platformId, string playerName, string playerGeneratedName, uint squadId, int teamId, string partyId, int playerVsGroupId, bool accessoryEnabled, CustomisationSelections customisationSelections)
        {
            base.OnPlayerSpawned(pNetObject, playerID, playerNetworkID, accountId, platformId, playerName, playerGeneratedName, squadId, teamId, partyId, playerVsGroupId, accessoryEnabled, customisationSelections);
            // Each spawned player's carry event is routed to ExecuteCarry. OnObjectDespawned
            // removes the handler when the player despawns, so handlers do not pile up on reused
            // controllers.
            pNetObject.FGCharacterController.OnStartCarrying += ExecuteCarry;
        }

        private void OnObjectDespawned(MIVAREXNetObject netObject)
        {
            if (netObject.spawnObjectType() == EnumSpawnObjectType.PLAYER)
            {
                netObject.FGCharacterController.OnStartCarrying -= ExecuteCarry;
            }
            else
            {
                // need to do this original way, as CarryObject.OnUnspawnCarryObject will remove them from the level
                if (!_localPlayerIsSeeker && netObject.gameObject.CompareTag("CarryObject"))
                {
                    var carryObject = netObject.gameObject.GetComponent<CarryObject>();
                    if (carryObject.LastCarrier == _localPlayer)
                        if (!_messagesShown.Contains(HiderScoredMessage()) && IsMessagingAllowed)
                        {
                            _messagesShown.Add(HiderScoredMessage());
                            Broadcaster.Instance.Broadcast(new ShowLocalUIOverlayMessageEvent(HiderScoredMessage(), duration: InvisibeansData.HiderScoredMessageDuration, format: UIOverlayMessageFormat.Info));
                        }
                }
            }
        }

        private void HandleScoreUpdated(PlayerTeamManager.SetTeamScoreEvent evt)
        {
            // for gameserver in headless not mode, this may be null
            if (_localPlayer == null) return;

            // Warnings consider only scores below the team's dynamic target. A score that reaches
            // the target never triggers or resets a warning.
            if (!_localPlayerIsSeeker && IsSeeker(evt.teamId) && evt.score < _gameRules.GetTeamDynamicScoreTargetForIdx( SEEKER_TEAM_ID)) // seekers team => local player is hider
            {
                HandleSeekersScoreUpdateForLocalHider(evt.score);
            }
            else if (_localPlayerIsSeeker && IsHider(evt.teamId) && evt.score < _gameRules.GetTeamDynamicScoreTargetForIdx(HIDER_TEAM_ID)) // hiders team => local player is seeker
            {
                HandleHidersScoreUpdateForLocalSeeker(evt.score);
            }

            // The rise is measured against the stored score of the team in the event. For example,
            // stored 3 and new 4 plays a sound, while new 3 or 2 does not.
            var lastScoredTeamScore = IsSeeker(evt.teamId) ? _lastScoreSeekerTeam : _lastScoreHiderTeam;

            if (lastScoredTeamScore < evt.score &&
                AudioManager.CanLevelElementPlayAudio(false))
            {
                // The own-team sound plays when the scoring team matches the local player's role,
                // and the enemy sound plays otherwise.
                if ((_localPlayerIsSeeker && IsSeeker(evt.teamId)) ||
                    (!_localPlayerIsSeeker && IsHider(evt.teamId)))
                    AudioManager.PlayOneShot(AudioManager.EventMasterData.InvisibeansYourTeamPoint);
                else
                    AudioManager.PlayOneShot(AudioManager.EventMasterData.InvisibeansEnemyTeamPoint);
            }

            // The stored score is updated after the comparison, so the next event for that team is
            // compared with this one.
            if (IsSeeker(evt.teamId))
            {
                _lastScoreSeekerTeam = evt.score;
            }
            else
            {
                _lastScoreHiderTeam = evt.score;
            }
        }

        private void HandleSeekersScoreUpdateForLocalHider(int score)
        {
            // The threshold is the target times the multiplier, rounded up. For example, a target
            // of 10 with a multiplier of 0.75 gives CeilToInt(7.5) = 8. The warning fires only
            // when the score is exactly 8, so a jump from 7 to 9 skips it.
            int warnHiderOfSeekerScore = Mathf.CeilToInt(_gameRules.GetTeamDynamicScoreTargetForIdx(SEEKER_TEAM_ID) * InvisibeansData.WarnHiderOfSeekerScoreTriggerMultiplier);
            var hasWarnHiderOfSeekerScoreAlreadyBeenShown = _messagesShown.Contains(HidersLosingMessage());

            if (score == warnHiderOfSeekerScore && !hasWarnHiderOfSeekerScoreAlreadyBeenShown && IsMessagingAllowed)
            {
                _messagesShown.Add(HidersLosingMessage());
                Broadcaster.Instance.Broadcast(new ShowLocalUIOverlayMessageEvent(HidersLosingMessage(), duration: InvisibeansData.HidersLosingMessageDuration, shake: true, format: UIOverlayMessageFormat.Info));
            }
            // reset message if previously surpassed threshold and seekers scored eggs
            else if (score < warnHiderOfSeekerScore & hasWarnHiderOfSeekerScoreAlreadyBeenShown)
            {
                _messagesShown.Remove(HidersLosingMessage());
            }
        }

        private void HandleHidersScoreUpdateForLocalSeeker(int score)
        {
            // This uses the same exact-match threshold as the hider warning, but there is no reset
            // branch, so a local seeker sees this warning at most once per manager.
            int warnSeekerOfHiderScore = Mathf.CeilToInt(_gameRules.GetTeamDynamicScoreTargetForIdx(HIDER_TEAM_ID) * InvisibeansData.WarnSeekerOfHiderScoreTriggerMultiplier);
            if (score == warnSeekerOfHiderScore && !_messagesShown.Contains(SeekersLosingMessage()) && IsMessagingAllowed)
            {
                _messagesShown.Add(SeekersLosingMessage());
                Broadcaster.Instance.Broadcast(new ShowLocalUIOverlayMessageEvent(SeekersLosingMessage(),
                    duration: InvisibeansData.SeekersLosingMessageDuration, shake: true, format: UIOverlayMessageFormat.Info));
            }
        }

        private void ExecuteCarry(CarryObject carryObject)
        {
            // A carry by the local hider shows the carrying hint once per manager. Carries by
            // other players, or by a local seeker, are ignored.
            if (_localPlayerIsSeeker == false && carryObject.CarriedByCharacter == _localPlayer)
                if (!_messagesShown.Contains(HiderCarryingMessage()) && IsMessagingAllowed)
                {
                    _messagesShown.Add(HiderCarryingMessage());
                    Broadcaster.Instance.Broadcast(new ShowLocalUIOverlayMessageEvent(HiderCarryingMessage(), 
                        duration: InvisibeansData.HiderCarryingMessageDuration, format: UIOverlayMessageFormat.Info));
                }
        }        

        /// <summary>
        /// The first sample is taken one interval after play is seen, so there are roughly 5, 10,
        /// 15 seconds of samples. Each sample is appended to the shared static list.
        /// </summary>
        private IEnumerator UpdateAnalyticsData()
        {
            // Wait until the game is playing
            yield return CoroutineUtils.WaitUntil(() => GameStateView.Instance != null && GameStateView.Instance.IsGamePlaying);

            while (GameStateView.Instance != null && GameStateView.Instance.IsGamePlaying)
            {
                // Wait for the next update
                yield return CoroutineUtils.WaitForSeconds.Get(ANALYTICS_UPDATE_INTERVAL);

                // Get the current counts
                var data = new InvisibeansScoreAnalyticsData()
                {
                    TotalHiders = GameStateView.Instance.CurrentTeamSize(1),
                    TotalSeekers = GameStateView.Instance.CurrentTeamSize(0),
                    HidersInJail = GameStateView.Instance.CurrentTeamScore(0),
                    EggsCapturedByHiders = GameStateView.Instance.CurrentTeamScore(1),
                    Time = GameStateView.Instance.GameplayTimeElapsed
                };

                _invisibeansScoreAnalyticsDatas.AddLast(data);
            }
        }

        /// <summary>
        /// Any team id other than 0 or 1, such as -1, is neither a seeker nor a hider under these
        /// checks.
        /// </summary>
        public static bool IsSeeker(int teamID)
        {
            return teamID == SEEKER_TEAM_ID;
        }

        public static bool IsHider(int teamID)
        {
            return teamID == HIDER_TEAM_ID;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // This repeats Init's client check so that only the subscriptions made there are
            // undone, and the sampler is stopped so it no longer writes to the static list.
            if (GameState.HasGameClient)
            {
                _netObjectManager.OnUnspawnNetObject -= OnObjectDespawned;

                Broadcaster.Instance.Deregister<PlayerTeamManager.SetTeamScoreEvent>(HandleScoreUpdated);

                if (_analyticsUpdatedCoroutine != null)
                {
                    StopCoroutine(_analyticsUpdatedCoroutine);
                    _analyticsUpdatedCoroutine = null;
                }
            }
        }

        /// <summary>
        /// The id is looked up in the rules metadata. Null is returned when no entry has that id,
        /// and that null then becomes the overlay text and the set key.
        /// </summary>
        private string SeekerCaughtHiderMessage()
        {
            var cmsLocalisedStringPair = ArrayUtils.Find(_gameRules.Metadata, x => x.Id == SEEKER_CAUGHT_HIDER_MESSAGE);
            if (cmsLocalisedStringPair != null) return cmsLocalisedStringPair.Value;

            return null;
        }
        private string HiderCaughtMessage()
        {
            var cmsLocalisedStringPair = ArrayUtils.Find(_gameRules.Metadata, x => x.Id == HIDER_CAUGHT_MESSAGE);
            if (cmsLocalisedStringPair != null) return cmsLocalisedStringPair.Value;

            return null;
        }
        private string HiderCarryingMessage()
        {
            var cmsLocalisedStringPair = ArrayUtils.Find(_gameRules.Metadata, x => x.Id == HIDER_CARRYING_MESSAGE);
            if (cmsLocalisedStringPair != null) return cmsLocalisedStringPair.Value;

            return null;
        }
        private string HidersLosingMessage()
        {
            // Index 1 matches HIDER_TEAM_ID, so this is the warning shown to hiders when the
            // seekers near their target.
            return _gameRules.TeamScoreWarningMessages[1]; // red team secret message configured in server metadata
        }
        private string SeekersLosingMessage()
        {
            // Index 0 matches SEEKER_TEAM_ID, so this is the warning shown to seekers when the
            // hiders near their target.
            return _gameRules.TeamScoreWarningMessages[0]; // blue team secret message configured in server metadata
        }
        private string HiderScoredMessage()
        {
            // Uses the same metadata lookup as the other message helpers, so a missing
            // HIDER_SCORED_MESSAGE id yields null.
            var cmsLocalisedStringPair = ArrayUtils.Find(_gameRules.Metadata, x => x.Id == HIDER_SCORED_MESSAGE);
            if (cmsLocalisedStringPair != null) return cmsLocalisedStringPair.Value;

            return null;
        }

    }
}

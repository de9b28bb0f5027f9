/*
 * Drives the in-game scoring overlay. It turns team, solo, head-to-head and squad scores, plus
 * qualification counts, into bindable properties, and raises a property-changed notification by
 * name when a shown value changes. Initialise caches the game manager's services, applies the
 * round rules, sets up the child team managers and subscribes to broadcaster events and despatcher
 * delegates. Start then fills every score panel once. After that, event handlers, camera changes
 * and a throttled survival refresh in Update redraw only the affected panel, and every number
 * passes through one formatter chosen by the rules' display mode. Team and head-to-head danger
 * states are kept as current and last-shown flags and are published after a short coroutine delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FG.Common;
using FG.Common.CMS;
using MIVAREX.Utility;
using UnityEngine;
using Events;
using FG.Common.Utils;
using Rennelor.Tools.Utils;
using BrisaRa.UI;


namespace BrisaRa.UI
{
    /// <summary>
    /// Bindings work by name. The strings passed to RaisePropertyChanged must match the public
    /// property names, and per-slot names such as Team1Score or ShowVs2InDanger are built by
    /// joining a 1-based slot number to fixed text.
    /// </summary>
    public class GameplayScoringViewModel : GameplayViewModel
    {        
        /// <summary>
        /// Sent as-is in the lap-complete popup event. Unlike the points message, it is not run
        /// through _localisedStrings here.
        /// </summary>
        private const string LapCompleteMessageCMSKey = "objective_message_lap_complete";
        private const string PointsScoredMessageCMSKey = "objective_message_points_scored";
        private const string MultiplePointsScoredMessageCMSKey = "objective_message_points_scored";

        /// <summary>
        /// Tagged so a default BadgeArtDataSO instance can be supplied. It looks up in-game icon
        /// sprites from the round's badge name and an index.
        /// </summary>
        [DefaultToFirstInstance(typeof(BadgeArtDataSO))]
        [SerializeField] private BadgeArtDataSO          _badgeArtData;

        /// <summary>
        /// Checked every frame and by both squad visibility checks. While the game is not alive,
        /// Update does nothing and both checks return false.
        /// </summary>
        private FG.Common.IGameStateView GameState => GameStateView.Instance;

        /// <summary>
        /// Holds already-localised text, because the matching setters run the incoming key through
        /// _localisedStrings before storing it.
        /// </summary>
        private string _scoreContextText;
        private string _asymmetricScoreContextTeam1;
        private string _asymmetricScoreContextTeam2;

        private CameraDirector _cameraDirector;
        /// <summary>
        /// Filled in Initialise. ScaleUp is called on each manager when team scores and vs scores
        /// are set up.
        /// </summary>
        private UITeamManager[] _uiTeamManagers;
        private bool _shouldShowAsymmetricTeamScores;

        private int _teamCount;
        /// <summary>
        /// Four fixed slots indexed by team id. Team1 to Team4 read slots 0 to 3, so a team id of 4
        /// or more throws IndexOutOfRangeException in SetTeamScore or SetTeamInDanger.
        /// </summary>
        private TeamScoreData[] teamScores = new TeamScoreData[4];

        private bool _shouldShowSoloScore;
        private bool _shouldShowSoloLeaderboard;
        private bool _shouldShowSoloScoringIcon;
        private Sprite _soloScoringIcon;

        private int _vsCount;
        /// <summary>
        /// UpdateVsModeUI writes only slots 0 and 1, through entity Id % 2.
        /// RefreshVsScoresInDangerUX reads by position in the group.
        /// </summary>
        private TeamScoreData[] _vsScores = new TeamScoreData[4];
        private bool _shouldShowVsScores;

        /// <summary>
        /// Source of the focused head-to-head group. It is read again on camera changes in vs game
        /// modes.
        /// </summary>
        private EntityVsGroupManager _entityVsGroupManager;
        [DefaultToFirstInstance(typeof(LocalisedStrings))]
        [SerializeField] private LocalisedStrings _localisedStrings;

        [SerializeField, Header("Squads")]
        private SquadStatusPipViewModel _squadStatusPipViewModel;

        [SerializeField]
        private SquadScoreListViewModel _squadScoreListViewModel;

        [SerializeField, Header("Solo")]
        private SoloScoreListViewModel _soloScoreListViewModel;

        /// <summary>
        /// The group and player whose scores are shown. Both follow the camera's focus. They are
        /// set in InitialiseVsScores and OnCameraChanged, and _observedNetId is also set in
        /// InitialiseSoloScore.
        /// </summary>
        private VsGroup _observedVsGroup;
        private MIVAREXNetID _observedNetId;

        /// <summary>
        /// Per-slot display state. isInDanger is the latest computed state and previousDangerShown
        /// is the state last published; a refresh raises a notification only when the two differ.
        /// </summary>
        struct TeamScoreData
        {
            public bool  isInDanger;
            public bool  previousDangerShown;
            public string scoreText;
            public bool isCurrentPlayer;
            public Sprite icon;
        }

        /// <summary>
        /// Seconds between squad survival refreshes in Update.
        /// </summary>
        private float _updateCooldown = 3.0f;
        /// <summary>
        /// Collects frame time. Update subtracts the cooldown rather than resetting to zero, so
        /// leftover time counts toward the next interval.
        /// </summary>
        private float _timeSinceLastUpdate;

        private System.Nullable<Events.EventSystem.Handle> _handleGameStartedEvent;
        private System.Nullable<Events.EventSystem.Handle> _onCameraChanged;
        private System.Nullable<Events.EventSystem.Handle> _handleSetTeamScore;
        private System.Nullable<Events.EventSystem.Handle> _handleUpdateSoloScore;
        private System.Nullable<Events.EventSystem.Handle> _handleOnLocalPlayerInitialized;
        private System.Nullable<Events.EventSystem.Handle> _handleOnTeamDynamicScoreTargetsSet;

        System.Nullable<Events.EventSystem.Handle> _handleServerPlayerProgress;

        /// <summary>
        /// Must run before Start, which reads _clientGameManager and _uiTeamManagers. The rules are
        /// applied first. Then the visibility flags and counts are reset to hidden or zero, the
        /// child team managers are initialised, and events are hooked.
        /// </summary>
        public override void Initialise(ClientGameManager clientGameManager)
        {
            base.Initialise(clientGameManager);

            _entityVsGroupManager = _clientGameManager.EntityVsGroupManager;
            _cameraDirector = _clientGameManager.CameraDirector;

            // Depends on _clientGameManager from base.Initialise. It localises the score context
            // and fills the qualification counter.
            HandleGameRules(_clientGameManager.GameRules);

            ShouldShowAsymmetricTeamScores = false;
            ShouldShowSoloScore = false;
            ShouldShowVsScores = false;

            TeamCount = 0;
            VsCount = 0;

            // The parameterless overload skips inactive objects, so only active child
            // UITeamManagers are found.
            _uiTeamManagers = GetComponentsInChildren<UITeamManager>();
            for (int i = 0; i < _uiTeamManagers.Length; i++)
            {
                _uiTeamManagers[i].Initialise();
            }

            RegisterToEvents();            
        }

        /// <summary>
        /// Broadcaster handles go into the inherited _eventHandles list. The three despatcher
        /// delegates are added with += and need the matching -= in Cleanup, or the despatcher keeps
        /// calling this instance.
        /// </summary>
        private void RegisterToEvents()
        {
            _eventHandles.Add(Broadcaster.Instance.Register<CameraDirector.CameraChangedEvent>(OnCameraChanged));
            _eventHandles.Add(Broadcaster.Instance.Register<PlayerTeamManager.SetTeamScoreEvent>(HandleSetTeamScore));
            _eventHandles.Add(Broadcaster.Instance.Register<SoloScoreManager.SetSoloScoreEvent>(HandleUpdateSoloScore));
            _eventHandles.Add(Broadcaster.Instance.Register<OnLocalPlayerInitialized>(HandleOnLocalPlayerInitialized));
            _eventHandles.Add(Broadcaster.Instance.Register<OnTeamDynamicScoreTargetsSet>(HandleOnTeamDynamicScoreTargetsSet));
            
            _eventHandles.Add(Broadcaster.Instance.Register<ServerPlayerProgressedEvent>(HandleServerPlayerProgress));

            CGMDespatcher.m_onGameServerStartGame += HandleServerStartGame;
            CGMDespatcher.HandleRequiredQualificationProgressUpdate += HandleRequiredQualificationProgressUpdate;
            CGMDespatcher.m_onGameServerQualificationProgressUpdated += HandleServerQualificationProgressUpdated;
        }

        /// <summary>
        /// Unity calls this once before the first Update. It fills all score panels, then opens the
        /// squad leaderboard for the squad GetSquadIdForScoreUI picks, if the rules allow it for
        /// this show type and the user's leaderboard setting.
        /// </summary>
        private void Start()
        {
            InitialiseScoring();

            if (_clientGameManager.GameRules.HasToShowSquadLeaderboardUI(GlobalGameStateClient.Instance.IsSquadShow, GlobalGameStateClient.Instance.IsUserSquadLeaderboardEnabled()))
            {
                _squadScoreListViewModel.Show(GetSquadIdForScoreUI());
            }
        }

        /// <summary>
        /// Each Initialise* method reads the rules on its own. The pip is set up only when its
        /// rules allow it, and squad progress is computed only in squad shows.
        /// </summary>
        private void InitialiseScoring()
        {
            InitialiseTeamScores();
            InitialiseSoloScore();
            InitialiseSquadScores();
            InitialiseVsScores();

            if (ShowSquadStatusPip)
            {
                _squadStatusPipViewModel.Init(GetSquadIdForScoreUI(), _clientGameManager.GameRules);
            }

            if(_clientGameManager.IsSquadShow)
            {
                GetSquadIdAndUpdateScoreProgress();
            }
        }

        /// <summary>
        /// Only the arrival of the start message matters here; the counter is read again from the
        /// game manager.
        /// </summary>
        private void HandleServerStartGame(GameMessageServerStartGame msg)
        {
            UpdateQualificationProgress();
        }

        /// <summary>
        /// The counter is refreshed first. Squad progress follows only when squad UI is shown and
        /// the rules are loaded; TryUpdateSquadQualificationProgress checks
        /// ShowSquadQualificationProgress again itself.
        /// </summary>
        private void HandleServerQualificationProgressUpdated(GameMessageServerQualificationProgressUpdated msg)
        {
            UpdateQualificationProgress();

            if (!ShowSquadQualificationProgress)
            {
                return;
            }

            if (_clientGameManager == null || _clientGameManager.GameRules == null)
            {
                return;
            }

            TryUpdateSquadQualificationProgress();
        }

        /// <summary>
        /// Refreshes squad progress only while squad UI shows, and only for race, survival or
        /// bubble rounds.
        /// </summary>
        private void TryUpdateSquadQualificationProgress()
        {
            if (ShowSquadQualificationProgress)
            {
                // The double negation reduces to IsRaceRound || IsSurvivalRound || IsBubbleRound.
                // For example, a round that is none of these skips the update.
                if (!(!_clientGameManager.GameRules.IsRaceRound && 
                    !_clientGameManager.GameRules.IsSurvivalRound) ||
                    _clientGameManager.GameRules.IsBubbleRound)
                { 
                    uint squadId = GetSquadIdForScoreUI();
                    UpdateSquadScoreProgress(squadId);
                }
            }
        }

        /// <summary>
        /// Both integer arguments are ignored. The counter reads the current and required counts
        /// from the game manager.
        /// </summary>
        private void HandleRequiredQualificationProgressUpdate(int arg1, int arg2)
        {
            UpdateQualificationProgress();
        }

        /// <summary>
        /// Dynamic targets change every team's denominator and danger threshold, so all team scores
        /// are reformatted, not just one.
        /// </summary>
        private void HandleOnTeamDynamicScoreTargetsSet(OnTeamDynamicScoreTargetsSet evt)
        {
            if (_clientGameManager.GameRules.IsTeamGameMode)
            {
                UpdateTeamScores();
            }
        }

        /// <summary>
        /// A finishing player can change squad standings. When the pip is shown, that player's icon
        /// is also updated with whether they succeeded.
        /// </summary>
        private void HandleServerPlayerProgress(ServerPlayerProgressedEvent evt)
        {
            TryUpdateSquadQualificationProgress();

            if (ShowSquadStatusPip)
            {
                CheckUpdateSquadPipUI(evt.PlayerFinished.remotePlayerID, evt.Succeeded);
            }
        }

        /// <summary>
        /// Removes the despatcher delegates added in RegisterToEvents, after the base cleanup.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            CGMDespatcher.m_onGameServerStartGame -= HandleServerStartGame;
            CGMDespatcher.HandleRequiredQualificationProgressUpdate -= HandleRequiredQualificationProgressUpdate;
            CGMDespatcher.m_onGameServerQualificationProgressUpdated -= HandleServerQualificationProgressUpdated;
        }

        /// <summary>
        /// UpdateScoreContext may fill the asymmetric texts, but ScoreContextText is then set from
        /// the rules anyway, so the single context text is filled in both cases. The two
        /// qualification visibility properties are announced again because they depend on the
        /// rules.
        /// </summary>
        private void HandleGameRules(GameRules rules)
        {
            UpdateScoreContext();
            ScoreContextText = rules.ScoreContextText;
            
            this.RaisePropertyChanged("ShowQualificationProgress");
            this.RaisePropertyChanged("ShowSquadQualificationProgress");

            UpdateQualificationProgress();
        }

        private void HandleOnLocalPlayerInitialized(OnLocalPlayerInitialized ev)
        {
            UpdateScoreContext();
        }

        /// <summary>
        /// Used when the rules list per-team context texts and the focused team id is a valid index
        /// into that list. Both asymmetric texts then come from entries 0 and 1. For example, a
        /// list of length 2 with focused team 1 takes this branch, while focused team -1 falls back
        /// to the shared text.
        /// </summary>
        private void UpdateScoreContext()
        {
            int focusedTeamId = _clientGameManager.GetFocusedTeamId();

            if (!_clientGameManager.GameRules.TeamScoreContextTexts.IsNullOrEmpty() && focusedTeamId != -1 && _clientGameManager.GameRules.TeamScoreContextTexts.Length > focusedTeamId)
            {
                AsymmetricScoreContextTeam1 = _clientGameManager.GameRules.TeamScoreContextTexts[0];
                AsymmetricScoreContextTeam2 = _clientGameManager.GameRules.TeamScoreContextTexts[1];
            }
            else
            {
                ScoreContextText = _clientGameManager.GameRules.ScoreContextText;
            }
        }

        /// <summary>
        /// Picks the squad whose score the UI shows: the local squad if it plays this round, else
        /// the spectated player's squad, else the first squad in the ordered score list, or 0 when
        /// that list is empty. For example, a local squad that is already out while spectating
        /// someone yields the spectated player's squad.
        /// </summary>
        public uint GetSquadIdForScoreUI()
        {
            // Looked up first, but used only when the local squad is not in the current round.
            NetworkPlayerDataClient spectatePlayerData = GlobalGameStateClient.Instance.GetClientPlayerDataForPlayerId(_cameraDirector.SelectedPlayerSpectatorID);

            var bIsLocalSquadInCurrentRound = ClientSquadManager.Instance.IsSquadPlayingTheCurrentRound(ClientSquadManager.Instance.LocalPlayerSquadId);

            if (bIsLocalSquadInCurrentRound)
            {
                return ClientSquadManager.Instance.LocalPlayerSquadId;
            }
            else if (spectatePlayerData != null)
            {
                return ClientSquadManager.Instance.GetSquadId(spectatePlayerData.remotePlayerID);
            }
            else
            {
                // Reached only when the local squad is out and no spectated player data exists. It
                // logs an error and still returns an id.
                Debug.LogError("GetSquadIdForScoreUI spectatePlayerData is null this should not happen, pick the first squadId");
                List<SquadScoreData> scores = ClientSquadManager.Instance.GetOrderedSquadScores();
                return (uint)(scores.Count > 0 ? scores[0].squadID : 0);
            }
        }

        /// <summary>
        /// In squad-show survival rounds other than the final, squad survival data and progress are
        /// recomputed once per cooldown instead of every frame. For example, at 60 fps with a 3.0 s
        /// cooldown, the timer passes 3.0 after about 180 frames, at say 3.01, and keeps 0.01
        /// toward the next interval.
        /// </summary>
        private void Update()
        {
            if (!GameState.IsGameAlive)
            {
                return;
            }

            if (GlobalGameStateClient.Instance.IsSquadShow && _clientGameManager.GameRules.IsSurvivalRound && !_clientGameManager.GameRules.IsFinalRound)
            {
                _timeSinceLastUpdate += Time.deltaTime;

                if (_timeSinceLastUpdate >= _updateCooldown)
                {
                    _timeSinceLastUpdate -= _updateCooldown;

                    // Survival info is updated with the session's simulation time before squad
                    // progress reads the squad scores.
                    ClientSquadManager.Instance.UpdateSquadSurvivalInfo(_clientGameManager.pGetSession().SimulationTime);
                    GetSquadIdAndUpdateScoreProgress();
                }
            }
            
            // ShowSquadScoreAnim is assigned true every frame while either squad element is
            // visible; nothing in this class assigns it false.
            if(ShowSquadQualificationProgress || ShowSquadStatusPip)
            {
                ShowSquadScoreAnim = true;
            }
        }

        private void GetSquadIdAndUpdateScoreProgress()
        {
            uint squadId = GetSquadIdForScoreUI();
            UpdateSquadScoreProgress(squadId);
        }

        /// <summary>
        /// Reformats one team's score from the event, then reassesses danger for every team.
        /// </summary>
        private void HandleSetTeamScore(PlayerTeamManager.SetTeamScoreEvent evt)
        {
            UpdateTeamScore(evt.teamId, evt.score);
        }

        /// <summary>
        /// Does nothing when the game manager reports no teams.
        /// </summary>
        private void UpdateTeamScore(int teamId, int score)
        {
            int numberOfTeams = _clientGameManager.NumberOfTeams();
            bool shouldShowTeamScores = numberOfTeams > 0;

            if (shouldShowTeamScores)
            {
                string scoreString = FormatScoreString(score, CalcTeamScoreTarget(teamId));
                SetTeamScore(teamId, scoreString);

                UpdateTeamDangerIcons();
            }
        }

        /// <summary>
        /// With dynamic targets, scores are compared with per-team thresholds; otherwise the game
        /// manager decides each team's danger.
        /// </summary>
        private void UpdateTeamDangerIcons()
        {
            if (_clientGameManager.GameRules.IsScoreTargetDynamic)
            {
                UpdateTeamDangerIconsForDynamicScoreTargets();
            }
            else
            {
                UpdateTeamDangerIconsForRegularScoring();
            }
        }

        /// <summary>
        /// The local player's team is skipped, so its danger flag keeps its last value. A team is
        /// in danger once its score reaches its threshold: with threshold 8, a score of 8 sets true
        /// and 7 sets false.
        /// </summary>
        private void UpdateTeamDangerIconsForDynamicScoreTargets()
        {
            int numberOfTeams = _clientGameManager.NumberOfTeams();
            for (int teamId = 0; teamId < numberOfTeams; teamId++)
            {
                if (teamId == ClientGameManager.LocalPlayerTeamId)
                {
                    continue;
                }

                int score = _clientGameManager.CurrentTeamScore(teamId);
                bool bNewDangerState = score >= _clientGameManager.GameRules.GetTeamDynamicScoreTargetDangerThresholdForIdx(teamId);
                SetTeamInDanger(teamId, bNewDangerState);
            }
        }

        private void UpdateTeamDangerIconsForRegularScoring()
        {
            int numberOfTeams = _clientGameManager.NumberOfTeams();
            for (int teamId = 0; teamId < numberOfTeams; teamId++)
            {
                // Danger for regular scoring is decided per team by the game manager.
                SetTeamInDanger(teamId, _clientGameManager.IsCurrentTeamInDanger(teamId));
            }
        }

        /// <summary>
        /// Full refresh: reformats every team score, then reassesses danger once for all teams, the
        /// same steps UpdateTeamScore runs for one team.
        /// </summary>
        public void UpdateTeamScores()
        {
            int numberOfTeams = _clientGameManager.NumberOfTeams();
            bool shouldShowTeamScores = numberOfTeams > 0;

            if (shouldShowTeamScores)
            {
                for (int i = 0; i < numberOfTeams; i++)
                {
                    var scoreString = FormatScoreString(_clientGameManager.CurrentTeamScore(i), CalcTeamScoreTarget(i));
                    SetTeamScore(i, scoreString);
                }

                UpdateTeamDangerIcons();
            }
        }

        /// <summary>
        /// Dynamic targets come per team. Fixed targets use GetScoreTarget(0) for every team, the
        /// same call solo scoring uses outside squad shows.
        /// </summary>
        private int CalcTeamScoreTarget(int teamId)
        {
            if (_clientGameManager.GameRules.IsScoreTargetDynamic)
            {
                return _clientGameManager.GameRules.GetTeamDynamicScoreTargetForIdx(teamId);
            }

            return _clientGameManager.GameRules.GetScoreTarget(0);
        }

        /// <summary>
        /// Write-only: the value goes straight into the notification and is not stored.
        /// </summary>
        public bool SoloEliminatedPosition
        {
            set { this.RaisePropertyChanged("SoloEliminatedPosition", value, true); }
        }

        /// <summary>
        /// Runs on every solo score event, for any player. The visibility flags are first
        /// recomputed from the rules. In solo mode it updates the leaderboard and the solo panel.
        /// In vs mode it redraws the pair panel. The points popup and squad progress are handled
        /// afterwards, whatever the mode.
        /// </summary>
        void HandleUpdateSoloScore(SoloScoreManager.SetSoloScoreEvent evt)
        {
            ShouldShowSoloScore = _clientGameManager.GameRules.IsSoloScoringGameMode;
            ShouldShowVsScores = _clientGameManager.GameRules.IsVsScoringGameMode;
            ShouldShowSoloLeaderboard = _clientGameManager.GameRules.ShowSoloLeaderboard;

            if (ShouldShowSoloScore)
            {
                if(ShouldShowSoloLeaderboard)
                {
                    // The leaderboard list decides for itself whether a refresh is due.
                    if(_soloScoreListViewModel.ShouldUpdate())
                    {
                        _soloScoreListViewModel.UpdateScoreUI(_clientGameManager.GetSoloScoresOrderedAroundLocalPlayer(_observedNetId), _observedNetId);
                    
                        // A missing entry for the observed player counts as being in the danger
                        // position.
                        SoloScoreManager.SoloScoreEntryUI entry = _clientGameManager.GetSoloScoreEntryUI(_observedNetId);
                        if(entry != null)
                        {
                            SoloEliminatedPosition = entry.isInDangerPosition;
                        }
                        else
                        {
                            SoloEliminatedPosition = true;
                        }
                    }
                }
                else
                {
                    // Rules without a solo leaderboard hide the list on every solo score event.
                    _soloScoreListViewModel.Hide();
                }

                // In squad shows, the solo panel shows the scorer's squad total against the
                // squad-size target, but only when the scorer is in the local squad or the
                // spectated squad. A null SelectedShow gives squad size 0.
                if (_clientGameManager.IsSquadShow)
                {             
                    NetworkPlayerDataCommon scoringPlayerDataCommon = _clientGameManager.SoloScoreManagerGetPlayerData(evt.netId);
                    if (scoringPlayerDataCommon != null)
                    {
                        if (ShouldUpdateSquadScore(scoringPlayerDataCommon))
                        {
                            int squadScore = ClientSquadManager.Instance.GetSquadScore(scoringPlayerDataCommon.SquadID);
                            uint squadSize = (uint)(GlobalGameStateClient.Instance.SelectedShow != null ? GlobalGameStateClient.Instance.SelectedShow.SquadSize : 0);
                            int scoreTarget = _clientGameManager.GameRules.GetScoreTarget(squadSize);
                            SoloScore = FormatScoreString(squadScore, scoreTarget);
                        }
                    }
                    else
                    {
                        Debug.Log("[ClientGameOverlayViewModel] Unable to find player with netID " + evt.netId);
                    }
                }
                else if (evt.netId == _observedNetId)
                {
                    string scoreString = FormatScoreString(evt.score, _clientGameManager.GameRules.GetScoreTarget(0));
                    SoloScore = scoreString;
                    // The rules decide from the new score whether a lap was just completed; if so,
                    // a popup event carrying the lap-complete key is broadcast.
                    if(_clientGameManager.GameRules.ShouldShowLapComplete(evt.score))
                    {
                        Broadcaster.Instance.Broadcast(new ShowLocalUIOverlayMessageEvent(LapCompleteMessageCMSKey, null, null, 2f, true, UIOverlayMessageFormat.Popup));
                    }
                }
            }
            else if (ShouldShowVsScores)
            {
                UpdateVsModeUI();
            }

            if (_clientGameManager.GameRules.ShowPointsScoredMessageForSoloPlayer && evt.netId == _observedNetId)
            {
                // A delta of exactly 1 uses the singular message key. Any other delta, including 0
                // or negative values, uses the other key, which names the same points-scored
                // message. The delta is formatted into the chosen string.
                string pointsScoredMessageCMSKey = evt.delta == 1 ? PointsScoredMessageCMSKey : MultiplePointsScoredMessageCMSKey;
                Broadcaster.Instance.Broadcast(new ShowLocalUIOverlayMessageEvent(string.Format(_localisedStrings.GetString(pointsScoredMessageCMSKey), evt.delta), null, null, 2f, false, UIOverlayMessageFormat.Popup));
            }

            // Called for every score event, so squad progress keeps up with solo scoring.
            TryUpdateSquadQualificationProgress();
        }

        /// <summary>
        /// True when the scorer is in the local player's squad, or, in spectator mode, in the same
        /// squad as the spectated player. With no spectated net object, the squad lookup uses
        /// MIVAREXNetID.Invalid.
        /// </summary>
        bool ShouldUpdateSquadScore(NetworkPlayerDataCommon scoringPlayerDataCommon)
        {
            MIVAREXNetID selectedObjectNetID = MIVAREXNetID.Invalid;
            if (_cameraDirector.SpectatedPlayerController != null
                && _cameraDirector.SpectatedPlayerController.NetObject != null)
            {
                selectedObjectNetID = _cameraDirector.SpectatedPlayerController.NetObject.NetID;
            }

            bool isLocalPlayerSquadMemberScoring = scoringPlayerDataCommon.SquadID == ClientSquadManager.Instance.LocalPlayerSquadId;
            bool isSpectatorsSquadMemberScoring = _clientGameManager.IsSpectatorMode && scoringPlayerDataCommon.SquadID == _clientGameManager.GetPlayerData(selectedObjectNetID).SquadID;
            return isLocalPlayerSquadMemberScoring || isSpectatorsSquadMemberScoring;
        }

        /// <summary>
        /// Turns a raw score into display text by the rules' display mode; any other mode shows the
        /// bare number. Percentage truncates: 2 of 3 gives 66.66 and shows 66%, and a target of 0
        /// or less shows NaN. Fraction gives 7/20. Lap shows the current lap, one more than the
        /// score, limited to 1 through the target: 0 of 3 shows 1/3 and 3 of 3 shows 3/3.
        /// </summary>
        private string FormatScoreString(int score, int scoreTarget)
        {
            string scoreString = score.ToString();

            switch (_clientGameManager.GameRules.ScoreDisplayMode)
            {
                case ScoreDisplayModes.Percentage:
                    if (scoreTarget > 0)
                    {
                        float progress = ((float)score / (float)scoreTarget) * 100f;
                        scoreString = ((int)progress) + "%";
                    }
                    else
                    {
                        scoreString = "NaN";
                    }
                    break;
                case ScoreDisplayModes.Fraction:
                    scoreString = scoreString + string.Format("/{0}", scoreTarget);
                    break;
                case ScoreDisplayModes.Lap:
                    int clampedScore = Mathf.Clamp(score +1, 1, scoreTarget);
                    scoreString = string.Format("{0}/{1}", clampedScore, scoreTarget);
                    break;
            }

            return scoreString;
        }

        /// <summary>
        /// Does nothing before the game manager exists. The qualified count takes priority over the
        /// eliminated count; when neither applies, both texts keep their earlier values.
        /// </summary>
        public void UpdateQualificationProgress()
        {
            if (_clientGameManager == null)
            {
                return;
            }

            if (_clientGameManager.CanShowQualifiedCountUI())
            {
                QualificationProgressText = _clientGameManager.QualifiedPlayerCount + "/" + _clientGameManager.RequiredQualifiedPlayerCount;
                QualificationProgressSubtext = _localisedStrings.GetString("ui_overlay_qualified");
            }
            else if (_clientGameManager.GameRules.ShowEliminatedCountUI)
            {
                QualificationProgressText = _clientGameManager.EliminatedPlayerCount + "/" + _clientGameManager.RequiredEliminatedPlayerCount;
                QualificationProgressSubtext = _localisedStrings.GetString("ui_overlay_eliminated");
            }
        }

        /// <summary>
        /// False whenever squad UI is shown, so this counter and squad progress are never both
        /// visible.
        /// </summary>
        public bool ShowQualificationProgress
        {
            get
            {
                return _clientGameManager != null && !HasToShowSquadUI()
                       && (_clientGameManager.CanShowQualifiedCountUI() || _clientGameManager.GameRules.ShowEliminatedCountUI);
            }
        }

        public string QualificationProgressText
        {
            set { this.RaisePropertyChanged("QualificationProgressText", value, true); }
        }

        public string QualificationProgressSubtext
        {
            set { this.RaisePropertyChanged("QualificationProgressSubtext", value, true); }
        }

        /// <summary>
        /// Change-checked: assigning the same text raises nothing.
        /// </summary>
        public string SquadScoreText
        {
            get { return _squadScoreText; }
            set
            {
                if (value != _squadScoreText)
                {
                    _squadScoreText = value;
                    this.RaisePropertyChanged("SquadScoreText");
                }
            }
        }

        public string ProgressSubText
        {
            set { this.RaisePropertyChanged("ProgressSubText", value, true); }
        }

        private string _squadScoreText;

        /// <summary>
        /// Delay before danger changes are published. The team and vs danger coroutines share one
        /// cached WaitForSeconds.
        /// </summary>
        private const float RefreshTeamsInDangerUXDelay = 0.1f;
        private WaitForSeconds wfs = CoroutineUtils.WaitForSeconds.Get(RefreshTeamsInDangerUXDelay);

        public string SquadScorePositionText
        {
            get { return _squadScorePositionText; }
            set
            {
                if (value != _squadScorePositionText)
                {
                    _squadScorePositionText = value;
                    this.RaisePropertyChanged("SquadScorePositionText");
                }
            }
        }

        public bool ShowSquadScoreAnim
        {
            set { this.RaisePropertyChanged("ShowSquadScoreAnim", value, true); }
        }

        private string _squadScorePositionText;

        /// <summary>
        /// Squad scoring rounds count qualified squads instead of points.
        /// </summary>
        private bool IsSquadScoringGame => _clientGameManager.GameRules.IsScoringGame && _clientGameManager.IsSquadShow;

        public bool ShowSquadQualificationProgress => HasToShowSquadUI();

        /// <summary>
        /// Position is shown only with squad UI, and only in rounds that are not squad scoring
        /// rounds.
        /// </summary>
        public bool ShowSquadPosition => ShowSquadQualificationProgress && !IsSquadScoringGame;

        public bool ShowSquadStatusPip => HasToShowSquadStatusPip();

        public bool SquadEliminatedPosition { set { this.RaisePropertyChanged("SquadEliminatedPosition", value, true); } }
        /// <summary>
        /// In squad scoring rounds it shows qualified squads over qualifying squads, for example
        /// 2/5, and returns. Otherwise the squad's points and position come from the full sorted
        /// scoreboard, and each tween plays only when its text actually changes.
        /// </summary>
        public void UpdateSquadScoreProgress(uint squadId)
        {
            if (IsSquadScoringGame)
            {
                uint squadSize = (uint)(GlobalGameStateClient.Instance.SelectedShow != null ? GlobalGameStateClient.Instance.SelectedShow.SquadSize : 0);
                SquadScoreText = ClientSquadManager.Instance.GetPointsSquadRoundsCurrentlyQualified(squadSize).Count + "/" + ClientSquadManager.Instance.GetNumQualifyingSquads();
                return;
            }
           
            // The sorted scoreboard is built once and reused for the entry lookup and for the list
            // view.
            SortedList<int, ClientSquadManager.SquadScoreEntryUI> squadsScores = ClientSquadManager.Instance.GetAllSquadsScoresForUI(_localisedStrings);
            ClientSquadManager.SquadScoreEntryUI squadScoreEntry = ClientSquadManager.Instance.GetSquadScoreEntryUI(squadsScores, squadId);

            // UI info
            string newSquadScoreText = squadScoreEntry.points.ToString();
            if (newSquadScoreText != SquadScoreText)
            {
                SquadScoreText = newSquadScoreText;
                _squadStatusPipViewModel.PlayPointsTween();
                this.RaisePropertiesChanged(new string[] { "SquadScoreText" });
            }

            string newSquadPositionText = squadScoreEntry.positionString;
            if (newSquadPositionText != SquadScorePositionText)
            {
                SquadScorePositionText = newSquadPositionText;
                _squadStatusPipViewModel.PlayPositionTween();
                this.RaisePropertiesChanged(new string[] { "SquadScorePositionText" });
            }

            // The danger flag is pushed on every call, changed or not.
            SquadEliminatedPosition = squadScoreEntry.isInDangerPosition;

            // UI Scoreboard
            if (_squadScoreListViewModel.ShouldUpdate())
            {
                _squadScoreListViewModel.UpdateScoreUI(squadsScores, squadId);
            }
        }

        /// <summary>
        /// Only players the pip tracks get an icon update.
        /// </summary>
        public void CheckUpdateSquadPipUI(uint remotePlayerId, bool thisPlayerSucceeded)
        {
            if (_squadStatusPipViewModel.ShouldUpdateIcon(remotePlayerId))
            {
                _squadStatusPipViewModel.UpdateIcon(remotePlayerId, thisPlayerSucceeded);
            }
        }

        /// <summary>
        /// Asymmetric rounds use the asymmetric panel with per-team icons; other team rounds use
        /// the regular panel. Both flags end up false when there are no teams.
        /// </summary>
        private void InitialiseTeamScores()
        {
            TeamCount = _clientGameManager.NumberOfTeams();
            bool shouldShowTeamScores = TeamCount > 0;
            ShouldShowAsymmetricTeamScores = shouldShowTeamScores && _clientGameManager.GameRules.IsAsymmetricTeamGameMode;
            ShouldShowTeamScores = shouldShowTeamScores && !ShouldShowAsymmetricTeamScores;

            foreach(var manager in _uiTeamManagers)
            {
                manager.ScaleUp();
            }

            if (shouldShowTeamScores)
            {
                // The round record is found by the current round id, to get the badge name for the
                // team icons.
                Round levelData = CMSLoader.Instance.CMSData.Rounds[NetworkGameData.currentGameOptions_._roundID];

                for (int i = 0; i < _clientGameManager.NumberOfTeams(); i++)
                {
                    var scoreString = FormatScoreString(_clientGameManager.CurrentTeamScore(i), CalcTeamScoreTarget(i));

                    SetTeamScore(i, scoreString);

                    if (ShouldShowAsymmetricTeamScores)
                    {
                        // The icon index equals the team index.
                        SetTeamIcon(i, _badgeArtData.GetInGameIconSprite(levelData.LevelBadgeName, i));
                    }
                }
            }
        }

        /// <summary>
        /// The count is the focused group's entity count, or 0 without a group. The vs panels show
        /// only when it is above zero.
        /// </summary>
        public void InitialiseVsScores()
        {
            _observedVsGroup = _entityVsGroupManager.FocusedVsGroup;
            _observedNetId = _clientGameManager.GetFocusedNetId();
            VsCount = _observedVsGroup != null ? _observedVsGroup.Entities.Count : 0;
            ShouldShowVsScores = VsCount > 0;
            
            foreach(var manager in _uiTeamManagers)
            {
                manager.ScaleUp();
            }
            
            if(ShouldShowVsScores)
            {
                UpdateVsModeUI();
            }
        }

        /// <summary>
        /// Hands the localised strings to the solo score manager and sets the observed player.
        /// ProgressSubText is set in every mode: qualified wording for squad scoring rounds, squad
        /// score wording otherwise.
        /// </summary>
        private void InitialiseSoloScore()
        {
            _clientGameManager.SetSoloScoreManagerLocalisedStrings(_localisedStrings);
            _observedNetId = _clientGameManager.GetFocusedNetId();
            
            GameRules gameRules = _clientGameManager.GameRules;

            ShouldShowSoloScore = gameRules.IsSoloScoringGameMode;
            ShouldShowSoloLeaderboard = gameRules.ShowSoloLeaderboard;
            ShouldShowSoloScoringIcon = gameRules.ShowSoloScoringIcon;
            
            if(ShouldShowSoloLeaderboard)
            {
                _soloScoreListViewModel.Show(_clientGameManager.GetSoloScoresOrderedAroundLocalPlayer(_observedNetId), _observedNetId);
            }

            ProgressSubText = IsSquadScoringGame ? _localisedStrings.GetString("qualified_count_qualified") :
                _localisedStrings.GetString("squads_score");

            if (ShouldShowSoloScore)
            {
                // The target depends on the selected show's squad size, or 0 when no show is
                // selected.
                uint squadSize = (uint)(GlobalGameStateClient.Instance.SelectedShow != null ? GlobalGameStateClient.Instance.SelectedShow.SquadSize : 0);

                var scoreString = FormatScoreString(_clientGameManager.CurrentSoloScore(_observedNetId),
                        gameRules.GetScoreTarget(squadSize));

                SoloScore = scoreString;
            }

            if (ShouldShowSoloScoringIcon)
            {
                Round levelData = CMSLoader.Instance.CMSData.Rounds[NetworkGameData.currentGameOptions_._roundID];
                // The solo icon always uses index 0.
                SoloScoringIcon = _badgeArtData.GetInGameIconSprite(levelData.LevelBadgeName, 0);
            }
        }

        private void InitialiseSquadScores()
        {
            this.RaisePropertiesChanged(new string[] { "ShowSquadStatusPip" });
            this.RaisePropertiesChanged(new string[] { "ShowSquadPosition" });

            if (!HasToShowSquadUI())
            {
                return;
            }

            SquadScoreText = IsSquadScoringGame ? "0" + "/" + ClientSquadManager.Instance.GetNumQualifyingSquads() : "0";
            SquadScorePositionText = "-";
        }

        /// <summary>
        /// Refocuses the observed group and player for the relevant modes and redraws the panel for
        /// the new target. In squad shows it also redraws squad progress and the pip icons for
        /// whichever squad GetSquadIdForScoreUI picks now.
        /// </summary>
        private void OnCameraChanged(CameraDirector.CameraChangedEvent evt)
        {
            if (_clientGameManager.GameRules.IsVsGameMode)
            {
                _observedVsGroup = _entityVsGroupManager.FocusedVsGroup;
            }

            if(_clientGameManager.GameRules.IsSoloOrVsGameMode)
            {
                _observedNetId = _clientGameManager.GetFocusedNetId();
            }

            UpdateSpectatorPanel();

            if (GlobalGameStateClient.Instance.IsSquadShow)
            {
                uint squadId = GetSquadIdForScoreUI();

                if (HasToShowSquadUI())
                {
                    UpdateSquadScoreProgress(squadId);
                }

                if (ShowSquadStatusPip)
                {
                    _squadStatusPipViewModel.UpdateIcons(squadId, _clientGameManager.GameRules);
                }
            }
        }
       
        /// <summary>
        /// In solo mode it shows the spectated player's score, or the squad total in squad shows;
        /// nothing changes while no player is spectated. In vs mode it redraws the pair; in team
        /// mode it only refreshes the context text.
        /// </summary>
        private void UpdateSpectatorPanel()
        {
            ShouldShowSoloScore = _clientGameManager.GameRules.IsSoloScoringGameMode;
            ShouldShowVsScores = _clientGameManager.GameRules.IsVsScoringGameMode;

            if (ShouldShowSoloScore)
            {
                var spectatedObject = _cameraDirector.SpectatedPlayerController != null ? _cameraDirector.SpectatedPlayerController.NetObject : null;
                if(spectatedObject != null)
                {
                    if(_clientGameManager.IsSquadShow)
                    {
                        int squadScore = ClientSquadManager.Instance.GetSquadScore(spectatedObject.NetID);
                        uint squadSize = (uint)(GlobalGameStateClient.Instance.SelectedShow != null ? GlobalGameStateClient.Instance.SelectedShow.SquadSize : 0);
                        var scoreTarget = _clientGameManager.GameRules.GetScoreTarget(squadSize);
                        SoloScore = FormatScoreString(squadScore, scoreTarget);
                    }
                    else
                    {
                        var scoreString = FormatScoreString(_clientGameManager.CurrentSoloScore(spectatedObject.NetID),
                            _clientGameManager.GameRules.GetScoreTarget(0));

                        SoloScore = scoreString;
                    }
                }
            }    
            else if(ShouldShowVsScores)
            {
                UpdateVsModeUI();
            }
            else if (_clientGameManager.GameRules.IsTeamGameMode)
            {
                UpdateScoreContext();
            }
        }

        /// <summary>
        /// Draws the vs slots from the observed group. Best and worst scores come from squad totals
        /// in squad shows and from solo scores otherwise. Entities without a valid player are
        /// skipped, so their slots keep their earlier values.
        /// </summary>
        private void UpdateVsModeUI()
        {
            if (_observedVsGroup != null)
            {
                VsCount = _observedVsGroup.Entities.Count;

                int bestScore, worstScore;
                if (GlobalGameStateClient.Instance.IsSquadShow)
                {
                    SquadManager.Instance.GetBestAndWorstScores(_observedVsGroup.Entities, out bestScore, out worstScore);
                }
                else
                {
                    _clientGameManager.GetBestAndWorstScores(_observedVsGroup.Entities, out bestScore, out worstScore);
                }
               
                for (int i = 0; i < _observedVsGroup.Entities.Count; i++)
                {
                    VsGroup.Entity entity = _observedVsGroup.Entities[i];
                    NetworkPlayerDataCommon player = entity.GetFirstValidPlayer();

                    if (player == null)
                    {
                        continue;
                    }

                    int score;
                    int scoreTarget;

                    if (GlobalGameStateClient.Instance.IsSquadShow)
                    {
                        score = SquadManager.Instance.GetSquadScore(player.SquadID);
                        uint squadSize = (uint)(GlobalGameStateClient.Instance.SelectedShow != null ? GlobalGameStateClient.Instance.SelectedShow.SquadSize : 0);
                        scoreTarget = _clientGameManager.GameRules.GetScoreTarget(squadSize);
                    }
                    else
                    {
                        score = _clientGameManager.CurrentSoloScore(player.objectNetID);
                        scoreTarget = _clientGameManager.GameRules.GetScoreTarget(0);
                    }

                    // The slot comes from the parity of the entity id: ids 4 and 7 go to slots 0
                    // and 1.
                    int index = entity.Id % 2;
                    string scoreString = FormatScoreString(score, scoreTarget);
                    SetVsScore(index, scoreString);

                    // The leader is flagged unless all scores tie. With best 10 and worst 4, the
                    // entity with 10 is flagged; with best and worst both 5, none is.
                    bool shouldMarkAsInDanger = worstScore != bestScore && score == bestScore;
                    SetVsScoreInDanger(index, shouldMarkAsInDanger);

                    // Marks the slot that contains the observed player.
                    SetVsScoreIsCurrentPlayer(index, entity.ContainsPlayer(_observedNetId));
                }
            }
        }

        /// <summary>
        /// False until the game is alive and the rules exist; after that, the rules decide for this
        /// show type.
        /// </summary>
        private bool HasToShowSquadUI()
        {
            if (!GameState.IsGameAlive || _clientGameManager == null || _clientGameManager.GameRules == null)
            {
                return false;
            }
            return _clientGameManager.GameRules.HasToShowPositionAndSquadScoreUI(GlobalGameStateClient.Instance.IsSquadShow);
        }

        /// <summary>
        /// Same guards as HasToShowSquadUI; the rules decide pip visibility for this show type.
        /// </summary>
        private bool HasToShowSquadStatusPip()
        {
            if (!GameState.IsGameAlive || _clientGameManager == null || _clientGameManager.GameRules == null)
            {
                return false;
            }

            if (_clientGameManager.GameRules.HasToShowSquadStatusPipUI(GlobalGameStateClient.Instance.IsSquadShow))
            {
                return true;
            }
            return false;
        }

        private void _handleNumPlayersAchievingObjective(uint numPlayers)
        {
            // Passes the count as a string argument to the successful_players text.
            NumberSuccessfulText = _localisedStrings.GetString("successful_players", numPlayers.ToString());
        }

        /// <summary>
        /// Only a real change does anything. While the object is active in the hierarchy, the
        /// refresh waits RefreshTeamsInDangerUXDelay in a coroutine, since Unity cannot start
        /// coroutines on an inactive object; otherwise it refreshes at once.
        /// </summary>
        public void SetTeamInDanger(int index, bool isInDanger)
        {
            if (teamScores[index].isInDanger != isInDanger)
            {
                teamScores[index].isInDanger = isInDanger;
                if (gameObject.activeInHierarchy)
                {
                    StartCoroutine(IERefreshTeamsInDangerUX());
                }
                else
                {
                    RefreshTeamsInDangerUX();
                }
            }
        }

        private IEnumerator IERefreshTeamsInDangerUX()
        {
            yield return wfs;

            RefreshTeamsInDangerUX();
        }

        /// <summary>
        /// Publishes only teams whose state differs from the last one shown, so several coroutines
        /// started within one delay raise each change once. A team entering danger plays the
        /// scoreboard warning only when it is the local player's team.
        /// </summary>
        void RefreshTeamsInDangerUX()
        {
            int numberOfTeams = _clientGameManager.NumberOfTeams();
            for (int i = 0; i < numberOfTeams; i++)
            {
                bool currentDangerState = teamScores[i].isInDanger;
                if (teamScores[i].previousDangerShown != currentDangerState)
                {
                    this.RaisePropertyChanged("ShowTeam" + (i + 1) + "InDanger", teamScores[i].isInDanger);

                    if (currentDangerState && i == ClientGameManager.LocalPlayerTeamId)
                    {
                        AudioManager.PlayOneShot(AudioManager.EventMasterData.ScoreboardWarning);
                    }

                    teamScores[i].previousDangerShown = currentDangerState;
                }
            }
        }

        public bool ShowTeam1InDanger => teamScores[0].isInDanger;
        public bool ShowTeam2InDanger => teamScores[1].isInDanger;
        public bool ShowTeam3InDanger => teamScores[2].isInDanger;
        public bool ShowTeam4InDanger => teamScores[3].isInDanger;

        /// <summary>
        /// Same change check and delayed or immediate refresh as SetTeamInDanger, for the vs slots.
        /// </summary>
        public void SetVsScoreInDanger(int index, bool isInDanger)
        {
            if(_vsScores[index].isInDanger != isInDanger)
            {
                _vsScores[index].isInDanger = isInDanger;
                if(gameObject.activeInHierarchy)
                {
                    StartCoroutine(IERefreshVsScoresInDangerUX());
                }
                else
                {
                    RefreshVsScoresInDangerUX();
                }
            }
        }

        private IEnumerator IERefreshVsScoresInDangerUX()
        {
            yield return wfs;
            RefreshVsScoresInDangerUX();
        }

        /// <summary>
        /// Walks the group by list position i and reads _vsScores[i]. The warning plays only when
        /// not spectating, when the state turns on, and when the observed player is in this group.
        /// </summary>
        void RefreshVsScoresInDangerUX()
        {
            if (_observedVsGroup != null)
            {
                int numberOfTeams = _observedVsGroup.Entities.Count;
                for (int i = 0; i < numberOfTeams; i++)
                {
                    VsGroup.Entity entity = _observedVsGroup.Entities[i];
                    NetworkPlayerDataCommon player = entity.GetFirstValidPlayer();
                    
                    if(player == null)
                    {
                        continue;
                    }

                    bool currentDangerState = _vsScores[i].isInDanger;
                    if (_vsScores[i].previousDangerShown != currentDangerState)
                    {
                        this.RaisePropertyChanged("ShowVs" + (i + 1) + "InDanger", _vsScores[i].isInDanger);

                        if (!IsSpectating && currentDangerState && _observedVsGroup.ContainsPlayer(_observedNetId))
                        {
                            AudioManager.PlayOneShot(AudioManager.EventMasterData.ScoreboardWarning);
                        }

                        _vsScores[i].previousDangerShown = currentDangerState;
                    } 
                }
            }
        }

        public bool ShowVs1InDanger => _vsScores[0].isInDanger;
        public bool ShowVs2InDanger => _vsScores[1].isInDanger;
        public bool Vs1ScoreIsCurrentPlayer => _vsScores[0].isCurrentPlayer;
        public bool Vs2ScoreIsCurrentPlayer => _vsScores[1].isCurrentPlayer;
        
        /// <summary>
        /// Published at once, without the danger delay; index 0 raises Vs1ScoreIsCurrentPlayer.
        /// </summary>
        public void SetVsScoreIsCurrentPlayer(int index, bool isCurrentPlayer)
        {
            if(_vsScores[index].isCurrentPlayer != isCurrentPlayer)
            {
                _vsScores[index].isCurrentPlayer = isCurrentPlayer;
                this.RaisePropertyChanged("Vs" + (index + 1) + "ScoreIsCurrentPlayer", isCurrentPlayer);
            }
        }

        public string NumberSuccessfulText
        {
            set { this.RaisePropertyChanged("NumberSuccessfulText", value); }
        }

        /// <summary>
        /// False without a manager or after shutdown; true only in spectator mode while the session
        /// is not over.
        /// </summary>
        public bool IsSpectating
        {
            get
            {
                if (_clientGameManager == null || _clientGameManager.IsShutdown)
                {
                    return false;
                }
                return _clientGameManager.IsSpectatorMode && !_clientGameManager.CurrentGameSession.IsGameOver;
            }
        }
        
        public bool ShouldShowScoreContextText
        {
            get { return !string.IsNullOrEmpty(ScoreContextText); } 
        }

        /// <summary>
        /// The setter takes a localisation key and stores the localised text. It always raises both
        /// this property and ShouldShowScoreContextText, so an empty result hides the context line.
        /// </summary>
        public string ScoreContextText
        {
            get
            {
                return _scoreContextText;
            }
            set
            {
                _scoreContextText = _localisedStrings.GetString(value);
                this.RaisePropertyChanged("ScoreContextText", _scoreContextText);
                this.RaisePropertyChanged("ShouldShowScoreContextText", ShouldShowScoreContextText);
            }
        }

        /// <summary>
        /// Same key-to-text conversion as ScoreContextText, raised on every assignment.
        /// </summary>
        public string AsymmetricScoreContextTeam1
        {
            get
            {
                return _asymmetricScoreContextTeam1;
            }

            set
            {
                _asymmetricScoreContextTeam1 = _localisedStrings.GetString(value);
                this.RaisePropertyChanged("AsymmetricScoreContextTeam1", _asymmetricScoreContextTeam1);
            }
        }

        public string AsymmetricScoreContextTeam2
        {
            get
            {
                return _asymmetricScoreContextTeam2;
            }

            set
            {
                _asymmetricScoreContextTeam2 = _localisedStrings.GetString(value);
                this.RaisePropertyChanged("AsymmetricScoreContextTeam2", _asymmetricScoreContextTeam2);
            }
        }

        /// <summary>
        /// Write-only and raised on every assignment.
        /// </summary>
        public bool ShouldShowTeamScores
        {
            set { this.RaisePropertyChanged("ShouldShowTeamScores", value, true); }
        }
        
        public bool ShouldShowAsymmetricTeamScores
        {
            get { return _shouldShowAsymmetricTeamScores; }
            set
            {
                if (_shouldShowAsymmetricTeamScores != value)
                {
                    _shouldShowAsymmetricTeamScores = value;
                    this.RaisePropertyChanged("ShouldShowAsymmetricTeamScores", _shouldShowAsymmetricTeamScores);
                }
            }
        }

        public bool ShouldShowSoloLeaderboard
        {
            get { return _shouldShowSoloLeaderboard; }
            set 
            {
                if (_shouldShowSoloLeaderboard != value)
                {
                    _shouldShowSoloLeaderboard = value;
                    this.RaisePropertyChanged("ShouldShowSoloLeaderboard", _shouldShowSoloLeaderboard);
                }
            }
        }

        public bool ShouldShowSoloScoringIcon
        {
            get { return _shouldShowSoloScoringIcon; }
            set
            {
                if (_shouldShowSoloScoringIcon != value)
                {
                    _shouldShowSoloScoringIcon = value;
                    this.RaisePropertyChanged("ShouldShowSoloScoringIcon", _shouldShowSoloScoringIcon);
                }
            }
        }

        /// <summary>
        /// No change check: every assignment raises.
        /// </summary>
        public Sprite SoloScoringIcon
        {
            get { return _soloScoringIcon; }
            set 
            {
                _soloScoringIcon = value;
                this.RaisePropertyChanged("SoloScoringIcon", _soloScoringIcon);
            }
        }
        
        public bool ShouldShowSoloScore
        {
            get { return _shouldShowSoloScore; }
            set
            {
                if (_shouldShowSoloScore != value)
                {
                    _shouldShowSoloScore = value;
                    this.RaisePropertyChanged("ShouldShowSoloScore", _shouldShowSoloScore);
                }
            }
        }

        public bool ShouldShowVsScores
        {
            get { return _shouldShowVsScores; }
            set
            {
                if (_shouldShowVsScores != value)
                {
                    _shouldShowVsScores = value;
                    this.RaisePropertyChanged("ShouldShowVsScores", _shouldShowVsScores);
                }
            }
        }

        public int TeamCount
        {
            get { return _teamCount; }
            set
            {
                if (_teamCount != value)
                {
                    _teamCount = value;
                    this.RaisePropertyChanged("TeamCount");
                }
            }
        }

        public string Team1Score => teamScores[0].scoreText;
        public string Team2Score => teamScores[1].scoreText;
        public string Team3Score => teamScores[2].scoreText;
        public string Team4Score => teamScores[3].scoreText;

        /// <summary>
        /// The team index is zero-based and the notification name is 1-based, so index 0 raises
        /// Team1Score. Unchanged text raises nothing.
        /// </summary>
        public void SetTeamScore(int teamIndex, string score)
        {
            if (teamScores[teamIndex].scoreText != score)
            {
                teamScores[teamIndex].scoreText = score;
                this.RaisePropertyChanged("Team" + (teamIndex + 1) + "Score", teamScores[teamIndex].scoreText);
            }
        }

        /// <summary>
        /// Only slots 0 and 1 expose icons as properties.
        /// </summary>
        public Sprite Team1Icon => teamScores[0].icon;
        public Sprite Team2Icon => teamScores[1].icon;

        /// <summary>
        /// Raises on every call, even when the icon is the same.
        /// </summary>
        public void SetTeamIcon(int teamIndex, Sprite icon)
        {
            teamScores[teamIndex].icon = icon;
            this.RaisePropertyChanged("Team" + (teamIndex + 1) + "Icon", teamScores[teamIndex].icon);
        }

        public int VsCount
        {
            get { return _vsCount; }
            set
            {
                if (_vsCount != value)
                {
                    _vsCount = value;
                    this.RaisePropertyChanged("VsCount");
                }
            }
        }

        public string Vs1Score => _vsScores[0].scoreText;
        public string Vs2Score => _vsScores[1].scoreText;

        /// <summary>
        /// The vs index is zero-based and the notification is 1-based, so index 0 raises Vs1Score.
        /// </summary>
        public void SetVsScore(int vsIndex, string score)
        {
            if(_vsScores[vsIndex].scoreText != score)
            {
                _vsScores[vsIndex].scoreText = score;
                this.RaisePropertyChanged("Vs" + (vsIndex + 1) + "Score", _vsScores[vsIndex].scoreText);
            }
        }

        /// <summary>
        /// Write-only: the value is passed to the notification and not stored.
        /// </summary>
        public string SoloScore
        {
            set { this.RaisePropertyChanged("SoloScore", value); }
        }
    }   
}

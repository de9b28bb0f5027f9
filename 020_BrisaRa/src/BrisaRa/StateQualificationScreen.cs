/*
 * Client game state that shows end-of-round qualification results. It loads a qualification scene,
 * using the 40-player variant when the CMS setting is on and the round's participant cap is at
 * most 40, and places one character per round result into scene cells. Once the scene is ready
 * (or, in debug mode, using objects already in the scene), ParseData fills the cells and chains
 * delayed callbacks on a shared behaviour: drum roll, then DoEliminations, then DoQualifications,
 * which sets the completion flag. Update polls each frame and does one of three things: returns to
 * the main menu if the UI asked, readies up once the animation is done and the round orchestrator
 * expects another round, or moves to waiting for rewards after SoftTimeout seconds. Teardown sets
 * an exit flag that each scheduled callback checks, stops audio and unsubscribes from the
 * level-loading message.
 */
using System.Collections.Generic;
using FG.Common;
using FG.Common.CMS;
using FG.Common.Loadables;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using Rewired;
using System;
using System.Collections.Generic;
using Cinemachine;
using DG.Tweening;
using FG.Common;
using FG.Common.Character;
using FG.Common.CMS;
using FG.Common.Loadables;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using FMOD.Studio;
using UniRx;
using Levels;

namespace BrisaRa
{
    internal class StateQualificationScreen : ClientGameState
    {
        /// <summary>
        /// Shorthand for the audio event table used by every sound call below.
        /// </summary>
        private static FG.Common.Audio.AudioEventMasterData EVENT => AudioManager.EventMasterData;
        private const float IntroTime = 0f;
        private const float IntroToStaticTime = 0f;
        /// <summary>
        /// Delay before the drum roll starts, and the base delay before eliminations begin.
        /// </summary>
        private const float PreEliminationTime = 0.5f;
        /// <summary>
        /// Span over which eliminations are spread evenly, divided among the unsuccessful players.
        /// </summary>
        private const float TotalEliminationTime = 2f;
        /// <summary>
        /// Pause between the end of the elimination span and the qualification reveal.
        /// </summary>
        private const float PreQualificationTime = 1.5f;
        private const float PostQualificationTimeoutTime = 5f;
        private const string QualificationSceneName = "FallGuy_Qualification_Scene";
        private const string QualificationScene40PlayersName = "FallGuy_Qualification40_scene";
        /// <summary>
        /// Seconds in this state after which, if no further round is expected, Update replaces the
        /// state with StateWaitingForRewards.
        /// </summary>
        private const float SoftTimeout = 9f;

        /// <summary>
        /// Player metadata keyed by player ID; a round result with no entry here is logged and gets
        /// no character.
        /// </summary>
        private readonly IReadOnlyDictionary<uint, PlayerMetadata> _playerMetadata;

        private List<RoundResult> _roundResults;
        private uint _playerID;

        /// <summary>
        /// Squad count shown on the jumbotron at the start of a squad show.
        /// </summary>
        private int _activeSquadCount;

        /// <summary>
        /// Cells taken from the children of the CellHolder scene object, in child order; null until
        /// ParseData runs, which ShowNames checks for.
        /// </summary>
        private CellBehaviour[] _cells;
        private JumbotronManager _jumbotron;
        /// <summary>
        /// Host for every delayed callback in this state; Teardown calls StopAllCoroutines on it.
        /// </summary>
        private MIVAREXMonoBehaviour _behaviour;
        private PhysicsSimulator _physicsSimulator;
        private SpawnedComponentTracker<Animator> _animatorComponentTracker;
        private CinemachineVirtualCamera _introCam;

        private ClientQualificationOverlayViewModel _viewModel;
        private float _timeInState = 0f;
        /// <summary>
        /// Set at the end of DoQualifications; Update waits for it before readying up for the next
        /// round.
        /// </summary>
        private bool _hasAnimationCompleted;

        public bool LocalPlayerSucceded { get; private set; }

        /// <summary>
        /// Number of distinct squads with at least one successful member, from GetRemainingSquads;
        /// only set in squad shows.
        /// </summary>
        private int _remainingSquads;

        /// <summary>
        /// Cleared by OnDisconnect and handed to StateWaitingForRewards.
        /// </summary>
        private bool _stillConnected;
        /// <summary>
        /// Maps a cell index to the result of the character placed there; DoEliminations,
        /// DoQualifications and ShowNames use it to find occupied cells.
        /// </summary>
        private Dictionary<int, RoundResult> _cellIndicesToResults = new Dictionary<int, RoundResult>();
        /// <summary>
        /// Set from the UI through RequestReturnToMainMenuFromUI and acted on in the next Update,
        /// so the state change happens inside the state machine's own update.
        /// </summary>
        private bool _willReturnToMainMenuFromUI = false;
        /// <summary>
        /// Set by Teardown; each delayed callback checks it first, so work scheduled before exit
        /// returns early.
        /// </summary>
        private bool _screenIsBeingExited = false;
        
        /// <summary>
        /// When true, Initialise uses objects already in the scene instead of loading the
        /// qualification scene, and leaves physics and animator speed untouched.
        /// </summary>
        public bool DEBUG_RUN_WITH_DUMMY_DATA = false;

        /// <summary>
        /// Long-running FMOD instances kept in fields so DoQualifications and StopAudio can stop
        /// them.
        /// </summary>
        private EventInstance _drumRollEvtInstance;
        private EventInstance _qualificationMusicEvtInstance;

        /// <summary>
        /// Name-stream subscription from DisplayFallguy, disposed in Teardown.
        /// </summary>
        private IDisposable nameObservable;
        /// <summary>
        /// Local player's squad, compared in DisplayFallguy to flag squad-mate cells.
        /// </summary>
        private uint _localPlayerSquadID;
        /// <summary>
        /// Result and metadata pairs built in ParseData, sized to the metadata count.
        /// </summary>
        private readonly List<RoundInfo> _roundInfos;

        public StateQualificationScreen(GameStateMachine gsm, ClientGameStateData gameStateData, IReadOnlyDictionary<uint, PlayerMetadata> playerMetadata, List<RoundResult> roundResults,
            uint playerID, int activeSquadCount, PhysicsSimulator simulator, SpawnedComponentTracker<Animator> animatorComponentTracker)
            : base(gsm, gameStateData)
        {
            _playerMetadata = playerMetadata;
            _roundResults = roundResults;
            _playerID = playerID;

            _roundInfos = new List<RoundInfo>(_playerMetadata.Count);
            _activeSquadCount = activeSquadCount;
            _physicsSimulator = simulator;
            _animatorComponentTracker = animatorComponentTracker;

            _stillConnected = true;
        }

        /// <summary>
        /// Shows or hides the name and platform icon of every occupied cell except the local
        /// player's, whose name DisplayFallguy already shows.
        /// </summary>
        public void ShowNames(bool show)
        {
            if (_cells == null) return;
            
            for (int i = 0; i < _cells.Length; i++)
            {
                CellBehaviour cell = _cells[i];
                if (cell == null) continue;
                
                RoundResult round;
                if (_cellIndicesToResults.TryGetValue(i, out round) && round.playerID != _playerID)
                {
                    cell.ToggleName(show);
                    cell.TogglePlatform(show);
                }
            }
        }

        /// <summary>
        /// Pairs a round result with its player's metadata so both can be sorted and placed
        /// together.
        /// </summary>
        private struct RoundInfo
        {
            public PlayerMetadata PlayerData;
            public RoundResult RoundResultData;

            public RoundInfo(RoundResult round, PlayerMetadata playerData)
            {
                RoundResultData = round;
                PlayerData = playerData;
            }
        }

        public override void Initialise()
        {
            // Subscribed here and removed in Teardown; the handler records on the round
            // orchestrator that level loading has begun.
            CGMDespatcher.HandleStartLoadingLevel += HandleStartLoadingLevelGameMessage;
            
            if (DEBUG_RUN_WITH_DUMMY_DATA)
            {
                _behaviour = GameObject.FindObjectOfType<DebugStateQualificationScreen>();
                _jumbotron = GameObject.FindObjectOfType<JumbotronManager>();
                _introCam = GameObject.FindObjectOfType<CinemachineVirtualCamera>();
                ParseData();
                _viewModel = UIManager.Instance.ShowScreen<ClientQualificationOverlayViewModel>
                    (
                    new ScreenMetaData
                    {
                        Data = this,
                        RewiredMap = RewiredConsts.Category.Menu,
                        Transition = ScreenTransitionType.FadeInAndOut,
                        TransitionTime = 1f
                    }
                );
            }
            else
            {
                // Defaults to 60 when the current round ID is missing from the CMS round table, so
                // with this default the 40-player scene is never chosen.
                var maxPlayers = 60;
                if (CMSLoader.Instance.CMSData.Rounds.TryGetValue(NetworkGameData.currentGameOptions_._roundID,
                        out var currentRound))
                {
                    maxPlayers = currentRound.GameRules.MaxParticipants;
                }

                var qualificationSceneName = QualificationSceneName;
                // For example, a round capped at 32 participants uses the 40-player scene only
                // when the global setting is on; a cap of 60 always uses the standard scene.
                if (CMSGlobalSettings.Enable40PlayerQualificationScreen && maxPlayers <= 40)
                {
                    qualificationSceneName = QualificationScene40PlayersName;
                }

                // Loads the scene in place of all current scenes, activating it on load with
                // priority 100; everything that needs scene objects waits for Completed.
                AsyncOperationHandle loadSceneAsync = Addressables.LoadSceneAsync(qualificationSceneName,
                    LoadSceneMode.Single, true, 100);
                loadSceneAsync.Completed += op =>
                {
                    _behaviour = GlobalGameStateClient.Instance;
                    _jumbotron = GameObject.FindObjectOfType<JumbotronManager>();
                    _introCam = GameObject.FindObjectOfType<CinemachineVirtualCamera>();
                    ParseData();
                    _viewModel = UIManager.Instance.ShowScreen<ClientQualificationOverlayViewModel>
                    (
                        new ScreenMetaData
                        {
                            Data = this,
                            RewiredMap = RewiredConsts.Category.Menu,
                            Transition = ScreenTransitionType.FadeInAndOut,
                            TransitionTime = 1f
                        }
                    );

                    // Turns automatic physics back on and sets every tracked animator to normal
                    // speed so the placed characters animate.
                    _physicsSimulator.SetRunningPhysicsAutomatically(true);
                    _animatorComponentTracker?.ForEachInstance(animator => { animator.speed = 1.0f; });
                };
            }
        }
        
        /// <summary>
        /// Collects the cells with names and icons hidden, and places each player's character into
        /// a free cell. Solo shows use a shuffled order; squad shows sort players by squad so squad
        /// members get consecutive cell indices. It then schedules the drum roll at
        /// PreEliminationTime, eliminations at extraTime, and qualifications PreQualificationTime
        /// after the elimination span ends.
        /// </summary>
        void ParseData()
        {
            DisableIntroCam();
            float extraTime = PreEliminationTime;
            
            // Each child of CellHolder contributes the first CellBehaviour found beneath it.
            Transform holder = GameObject.Find("CellHolder").transform;
            int cellCount = holder.childCount;
            _cells = new CellBehaviour[cellCount];

            for (int i = 0; i < cellCount; i++)
            {
                CellBehaviour cell = holder.GetChild(i).GetComponentInChildren<CellBehaviour>();
                cell.ToggleName(false);
                cell.TogglePlatform(false);
                cell.QualifiedVFXPool = _gameStateData.configuration.VFXPrefabs.QualificationSuccessVFXPoolData.PoolPrefab;
                _cells[i] = cell;
            }
            
            // Holds free cell indices; a taken entry is set to -1 so FindOpenCell steps past it.
            int[] emptyCells = new int[_cells.Length];
            for (int i = 0; i < emptyCells.Length; i++)
            {
                emptyCells[i] = i;
            }

            
            var isSquadShow = GlobalGameStateClient.Instance.IsSquadShow;
            if (isSquadShow)
            {
                _remainingSquads = GetRemainingSquads();
                _jumbotron.SetSquadCount(_activeSquadCount);
            }
            else
            {
                _jumbotron.SetCount(_roundResults.Count);
                // Solo shows randomise which cell each player gets; squad shows keep cell order so
                // the squad sort below yields consecutive cells.
                UtilityList.Shuffle(emptyCells);
            }

            GameObject fallGuyPrefab = _gameStateData.configuration.GetAllLoadedNetworkPrefabs()
                .Find(x => x.name == "FallGuy");
            GDbg.assert(fallGuyPrefab != null,
                "[StateQualificationScreen][ParseData] Failed to instantiate Object from Prefab = FallGuy. The FallGuy prefab has not been loaded");

            foreach (RoundResult roundResult in _roundResults)
            {
                PlayerMetadata playerMetadata;
                if (!_playerMetadata.TryGetValue(roundResult.playerID, out playerMetadata))
                {
                    Debug.LogError($"[StateQualificationScreen] Metadata for player with id {roundResult.playerID} is not available.");
                    continue;
                }
                // Recorded before any character is displayed, so DisplayFallguy can flag squad
                // mates placed ahead of the local player.
                if (playerMetadata.IsLocalPlayer)
                {
                    _localPlayerSquadID = playerMetadata.SquadId;
                }
                        
                _roundInfos.Add(new RoundInfo(roundResult, playerMetadata));
            }

            if (isSquadShow)
            {
                // Orders players by ascending squad ID.
                _roundInfos.Sort((r1, r2) => r1.PlayerData.SquadId.CompareTo(r2.PlayerData.SquadId));
            }
            
            foreach (var round in _roundInfos)
            {
                GameObject fallGuy = GameObject.Instantiate(fallGuyPrefab);

                // FindOpenCell returns a position in emptyCells, not a cell index. For example,
                // after a shuffle to {3, 0, 2, 1} with the first slot taken, it returns 1 and the
                // cell used is 0.
                int open = FindOpenCell(emptyCells);
                // With more players than cells, the players left over get no cell.
                if (open == -1) continue;
                
                int pos = emptyCells[open];
                emptyCells[open] = -1;
                _cellIndicesToResults.Add(pos, round.RoundResultData);

                // The local player's result sets LocalPlayerSucceded, and the intro camera is
                // pointed at their cell.
                if (round.PlayerData.IsLocalPlayer)
                {
                    LocalPlayerSucceded    = round.RoundResultData.wasSuccessful;
                    SetIntroCam(_cells[pos]);
                    extraTime += IntroToStaticTime;
                    _cells[pos].MarkAsLocalPlayer(true);
                    _localPlayerSquadID = round.PlayerData.SquadId;
                }

                DisplayFallguy(fallGuy, _cells[pos], round.PlayerData);
            }
                        
            // audio
            AudioManager.PlayOneShot
            (
                EVENT.EliminationScreenEnter
            );

            // Drum roll starts after PreEliminationTime unless the screen is already being exited.
            _behaviour.Invoke(() =>
            {
                if (_screenIsBeingExited) return;

                var drumRollEvtInstance = AudioManager.CreateAudioEvent
                (
                    EVENT.EliminationScreenDrumRollStart
                );

                if (drumRollEvtInstance != null)
                {
                    _drumRollEvtInstance = drumRollEvtInstance.Value;
                    _drumRollEvtInstance.start();
                }
            }, PreEliminationTime);

            // DoEliminations calls back when its span ends, and qualifications follow
            // PreQualificationTime later. For example, with any player eliminated the reveal comes
            // at 0.5 + 2 + 1.5 = 4 seconds; with none it comes at 0.5 + 0 + 1.5 = 2 seconds.
            _behaviour.Invoke(() => DoEliminations(() =>
            {
                if (_screenIsBeingExited) return;

                _behaviour.Invoke(DoQualifications, PreQualificationTime);
            }), extraTime);
        }

        // end transition into UI
        void DisableIntroCam()
        {
            if (_screenIsBeingExited) return;

            if (_introCam != null)
            {
                _introCam.enabled = false;
            }
        }

        /// <summary>
        /// Points the intro camera at the cell, then schedules it to be disabled after IntroTime.
        /// </summary>
        void SetIntroCam(CellBehaviour cell)
        {
            _introCam.enabled = true;
            _introCam.Follow = cell.transform;
            _introCam.LookAt = cell.transform;
            _behaviour.Invoke(() => DisableIntroCam(), IntroTime);
        }

        /// <summary>
        /// Returns the position of the first entry not marked -1, or -1 when every entry is taken.
        /// </summary>
        int FindOpenCell(int[] array)
        {
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] == -1) continue;

                return i;
            }

            Debug.Assert(false, "We haven't found an open cell. This should never happen!");
            return -1;
        }

        /// <summary>
        /// Turns the instantiated character into a static display by disabling control, input,
        /// ragdoll and motor. It then applies the player's customisations, picks a random
        /// qualification animation and hands the character to the cell with its name and icon
        /// state.
        /// </summary>
        void DisplayFallguy(GameObject fallguy, CellBehaviour cell, PlayerMetadata playerMetadata)
        {
            var controller = fallguy.GetComponent<FallGuysCharacterController>();
            controller.IsControlledLocally = false;
            fallguy.GetComponentInChildren<FallGuysCharacterControllerInput>().enabled = false;
            fallguy.GetComponentInChildren<RagdollController>().enabled = false;
            fallguy.GetComponentInChildren<FallGuysCharacterController>().enabled = false;
            controller.MotorAgent.SetActive(false);

            // The integer overload excludes the maximum, so the Qualification parameter is 1 to 6.
            int animIndex = UnityEngine.Random.Range(1, 7);
            CustomisationManager.Instance.ApplyCustomisationsToFallGuy(fallguy,
                playerMetadata.Selections, playerMetadata.TeamId);

            var anim = fallguy.GetComponentInChildren<Animator>();
            anim.SetInteger("Qualification", animIndex);

            cell.AddFallGuy(fallguy.transform);

            // Only the local player's name shows at first; ShowNames can reveal the others.
            cell.ToggleName(playerMetadata.IsLocalPlayer);
            cell.TogglePlatform(false);
            cell.SetNameColor(playerMetadata.IsLocalPlayer);

            // A party match needs a non-empty current party ID equal to the player's.
            var isPartyMember = !playerMetadata.IsLocalPlayer
                                && !string.IsNullOrEmpty(PartyStateManager.Instance.CurrentGameServerPartyId)
                                && PartyStateManager.Instance.CurrentGameServerPartyId == playerMetadata.PartyId;
            cell.SetIsPartyMemberIconVisible(isPartyMember);
            
            var isSquadMember = !playerMetadata.IsLocalPlayer
                                && GlobalGameStateClient.Instance.IsSquadShow
                                && playerMetadata.SquadId == _localPlayerSquadID;
            cell.SetIsSquadMemberIconVisible(isSquadMember);

            var showPlatformIcons = GlobalGameStateClient.Instance.IsCrossplayMatchmakingEnabled();
            cell.SetPlatformId(playerMetadata.PlatformId, showPlatformIcons);

            // Uses the platform player-details service when present; otherwise the name shows as
            // three dots.
            if (
                PlatformServices.Current != null
                && PlatformServices.Current.PlayerDetailsService != null
                && PlatformServices.Current.PlayerDetailsService.TryGetPlayerDetails(
                    playerMetadata.PlayerKey, out var details, true)
            )
            {
                // A live name stream keeps the cell updated as the name changes; otherwise the
                // current value is set once.
                if (details.ShouldSubscribeToName())
                {
                    nameObservable = details.Name.Subscribe(newName => cell.SetName(newName));
                }
                else
                {
                    cell.SetName(details.Name.Value);
                }
            }
            else
            {
                cell.SetName("...");
            }
        }

        /// <summary>
        /// Spreads the unsuccessful cells' eliminations evenly over TotalEliminationTime, then runs
        /// callback when that span ends. For example, with 4 unsuccessful players the interval is
        /// 0.5 seconds, so they fall at 0.5, 1.0, 1.5 and 2.0 seconds and callback runs at 2.0;
        /// with none, callback runs with no delay.
        /// </summary>
        void DoEliminations(Action callback)
        {
            if (_screenIsBeingExited) return;

            int rollingCount = 0;
            var rollingPlayerCount = _roundResults.FindAll(r => !r.wasSuccessful).Count;
            var animationLengthInSezonds = rollingPlayerCount > 0 ? TotalEliminationTime : 0f;
            var eliminationInterval = animationLengthInSezonds > 0 ? animationLengthInSezonds / rollingPlayerCount : 0;
            int eliminationCounter = 0;
            for (int i = 0; i < _cells.Length; i++)
            {
                // Captured per iteration so each delayed callback acts on its own cell.
                CellBehaviour cell = _cells[i];
                if (!_cellIndicesToResults.TryGetValue(i, out RoundResult round) || round.wasSuccessful)
                    continue;
                
                eliminationCounter++;
                _behaviour.Invoke(() =>
                {
                    AudioManager.PlayOneShot
                    (
                        EVENT.EliminatedCell
                    );

                    AudioManager.PlayOneShot
                    (
                        EVENT.EliminatedHit
                    );

                    AudioManager.PlayOneShot
                    (
                        EVENT.EliminatedVO
                    );

                    var audioEvent = AudioManager.CreateAudioEvent
                    (
                        EVENT.EliminatedCounterChanged
                    );

                    if (audioEvent != null)
                    {
                        // Pitch rises by 0.1 per earlier elimination and reaches its cap of 1 on
                        // the eleventh.
                        var pitch = Mathf.Min(0.1f * rollingCount, 1f);
                        audioEvent.Value.setParameterByName(EVENT.QualificationEliminationPitchParam, pitch);
                        audioEvent.Value.start();
                        // Released right after starting so FMOD frees the instance once playback
                        // ends.
                        audioEvent.Value.release();
                    }
                    

                    if (cell != null)
                    {
                        cell.MarkAsEliminated();

                        var animator = cell.GetComponentInChildren<Animator>();
                        animator.Play("RG_Fall");
                    }

                    // For example, with 20 results and 3 eliminations shown so far, the jumbotron
                    // reads 17.
                    rollingCount++;

                    if (GlobalGameStateClient.Instance.IsSquadShow)
                    {
                        _jumbotron.SetSquadCount(_remainingSquads);
                    }
                    else
                    {
                        _jumbotron.SetCount(_roundResults.Count - rollingCount);
                    }
                }, eliminationInterval * eliminationCounter);
            }

            // Fires together with the last elimination, since interval times count equals the
            // span.
            _behaviour.Invoke(() => callback(), animationLengthInSezonds);
        }

        /// <summary>
        /// Shows the final count on the jumbotron and triggers each successful occupied cell. It
        /// then cuts the drum roll immediately and plays its ending, starts qualification music
        /// only when no further round is expected, and marks the sequence complete for Update.
        /// </summary>
        void DoQualifications()
        {
            if (_screenIsBeingExited) return;

            int winners = _roundResults.FindAll(r => r.wasSuccessful).Count;
            if (GlobalGameStateClient.Instance.IsSquadShow)
            {
                _jumbotron.QualifiedSquads(_remainingSquads);
            }
            else
            {
                _jumbotron.Qualified(winners);
            }
            
            for (int i = 0; i < _cells.Length; i++)
            {
                CellBehaviour cell = _cells[i];
                if (!_cellIndicesToResults.TryGetValue(i, out RoundResult round) || !round.wasSuccessful)
                    continue;
                
                cell.Qualified();
            }

            AudioManager.StopAudioEvent(ref _drumRollEvtInstance, immediate: true);

            AudioManager.PlayOneShot
            (
                EVENT.EliminationScreenDrumRollEnd
            );

            if (!_gameStateData.endOfRoundFlowOrchestrator.ExpectsAnotherRound)
            {
                var qualificationMusicEvtInstance = AudioManager.CreateAudioEvent
                (
                    EVENT.QualificationMusic
                );

                if (qualificationMusicEvtInstance != null)
                {
                    _qualificationMusicEvtInstance = qualificationMusicEvtInstance.Value;
                    _qualificationMusicEvtInstance.start();
                }
            }

            _hasAnimationCompleted = true;
        }

        public override void ProcessDebugInput()
        {
        }

        public override void ProcessInput()
        {
        }

        /// <summary>
        /// The disconnection is treated as unexpected, with audio stopped, only when another round
        /// was expected; the flag is cleared in every case for the rewards state.
        /// </summary>
        public override void OnDisconnect()
        {
            if (_gameStateData.endOfRoundFlowOrchestrator.ExpectsAnotherRound)
            {
                GlobalGameStateClient.Instance.HandleUnexpectedDisconnection();
                
                StopAudio();
            }
            _stillConnected = false;
        }

        /// <summary>
        /// Checks run in priority order: a UI request to leave, then a pending next round, then the
        /// soft timeout.
        /// </summary>
        public override void Update(float deltaTime)
        {
            _timeInState += deltaTime;

            if (_willReturnToMainMenuFromUI)
            {
                ReturnToMainMenu(EnumDisconnectReasonGraceful.EndOfGame_QualificationNoContinue);
            }
            else if (_gameStateData.endOfRoundFlowOrchestrator.ExpectsAnotherRound)
            {
                if (_hasAnimationCompleted)
                {
                    Debug.Log("[StateQualificationScreen] Game state is advising that server thinks it's time to proceed, so we're doing that now.");
                    ReadyUpForNextRound();
                }

            }
            else if (_timeInState >= SoftTimeout)
            {
                // NOTE: This should never happen in normal play because the server would expect us to progress with
                // the next round. However, this could be used in theory if we ever want to limit the number of rounds
                // played as the server would no longer expect us to proceed after the final round. Without this,
                // players would wait on the qualification screen potentially forever for no reason.
                Debug.Log("[StateQualificationScreen] No further round to transition to and there is no winner, disconnecting and going to rewards. " +
                          "Can happen if all players got eliminated.");
                // Passes on whether the connection is still up.
                _gsm.ReplaceCurrentState(new StateWaitingForRewards(_gsm, _gameStateData, _stillConnected));
            }
        }

        /// <summary>
        /// Only sets a flag; the return happens in the next Update.
        /// </summary>
        public void RequestReturnToMainMenuFromUI()
        {
            _willReturnToMainMenuFromUI = true;
        }

        /// <summary>
        /// With no local players left to request, it disconnects gracefully towards rewards.
        /// Otherwise it clears players and screens, then either moves straight to StateRoundReadyUp
        /// or, in a server process, waits for the server to switch scenes.
        /// </summary>
        void ReadyUpForNextRound()
        {
            if (GlobalGameStateClient.Instance.NumberLocalPlayersToRequest() == 0)
            {
                GlobalGameStateClient.Instance.SwitchToDisconnectingState(EnumDisconnectReasonGraceful.EndOfGame_AllLocalPlayersEliminated, 0f, PostDisconnectState.WaitingForRewards, true, true);
                return; 
            }
            
            Debug.Log("[StateQualificationScreen] Reloading for next round");
            _gameStateData.clientPlayerManager.ClearAllPlayers();

            // Remove and cleanup screens to give a clean slate for the next round
            UIHelper.RemoveAllScreensAndCleanup();

            if (!GlobalGameStateClient.Instance.IsInServerProcess)
            {
                // We've received back the expectation from the server, so let's read ourselves up for the next round
                _gsm.ReplaceCurrentState(new StateRoundReadyUp(_gsm, _gameStateData));
            }
            else
            {
                Debug.Log("[StateQualificationScreen] Waiting for server to switch scene for us");
                GCUtils.TryCleanMemory();
            }
        }

        private void HandleStartLoadingLevelGameMessage()
        {
            _gameStateData.endOfRoundFlowOrchestrator.SetStartedLoadingLevel();
            Debug.Log(
                "[StateQualificationScreen] HandleStartLoadingLevelGameMessage called before StateRoundReadyUp");
        }

        public override void FixedUpdate(float fixedDeltaTime)
        {
        }

        /// <summary>
        /// The exit flag makes any delayed callback that still runs return early.
        /// </summary>
        public override void Teardown()
        {

            StopAudio();
            _screenIsBeingExited = true;
            CGMDespatcher.HandleStartLoadingLevel -= HandleStartLoadingLevelGameMessage;

            _behaviour?.StopAllCoroutines();
            nameObservable?.Dispose();
        }

        // ---------------------------------------------------------------------------------
        [System.Diagnostics.Conditional("FMOD_ENABLED")]
        void StopAudio()
        {
            // The Conditional attribute removes every call to StopAudio, including those in
            // OnDisconnect and Teardown, unless FMOD_ENABLED is defined.
            AudioManager.StopAudioEvent(ref _drumRollEvtInstance);
            AudioManager.StopAudioEvent(ref _qualificationMusicEvtInstance);
        }
        // ---------------------------------------------------------------------------------

        public override PostDisconnectState? TryToOverrideNextState()
        {
            
            // A local player who did not qualify is redirected to waiting for rewards; otherwise
            // the Rewired map is reset and no override is returned.
            if (!LocalPlayerSucceded)
            {
                return PostDisconnectState.WaitingForRewards;
            }
            
            RewiredManager.Instance.SetActiveMap(0, 0, false, false);

            return null;
        }

        /// <summary>
        /// Counts distinct squads with at least one successful player, looked up through the client
        /// player manager; players not found are ignored. For example, successes in squads 2, 2 and
        /// 5 give 2.
        /// </summary>
        private int GetRemainingSquads()
        {
            var squads = new List<uint>(_roundResults.Count);
            foreach (var result in _roundResults)
            {
                var playerData = _gameStateData.clientPlayerManager.GetClientPlayerDataForPlayerId(result.playerID);
                if (result.wasSuccessful && playerData != null && !squads.Contains(playerData.SquadID))
                {
                    squads.Add(playerData.SquadID);
                }
            }
            return squads.Count;
        }
    }
}

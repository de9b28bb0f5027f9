/*
 * Drives the end-of-round victory screen. Awake finds the 3D spawn anchors and sizes a winners
 * collection from the current game mode. Init loads the featured winner's victory-pose prop in a
 * coroutine, and only once the prop exists does FinishInit (or FinishInitDebug) spawn, customise
 * and place each winner, since squad plinth positions come from the prop. Playing the featured
 * pose sets _victoryAnimFinishedTimestamp; Update polls it (Skip can force it) and broadcasts
 * VictoryAnimationFinished once. Nav prompts are rebuilt from _canReport and _canSkip, and a
 * report press opens either a single report window or a list popup of squad or team winners.
 */
using Events;
using FG.Common;
using FG.Common.Definition;
using FG.Common.Loadables;
using BrisaRa.UI.Core;
using FMODUnity;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using SRF;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Object = UnityEngine.Object;

namespace BrisaRa
{
    /// <summary>
    /// Screen-level view model. Awake registers and OnDestroy deregisters the costume-moved
    /// listener, so the two must stay paired. Init can be called again on the same instance because
    /// it resets every per-run flag before loading.
    /// </summary>
    internal class VictoryScreenViewModel : ScreenViewModel
    {
        #region Data Types
        /// <summary>
        /// Caches the components of one freshly spawned character so later steps do not repeat
        /// hierarchy searches.
        /// </summary>
        public struct CharacterData
        {
            /// <summary>
            /// Path below the character root that must hold the mesh hierarchy. The constructor
            /// calls Find with it and uses the result directly, so the prefab is expected to
            /// contain this child.
            /// </summary>
            private const string CharacterGEO = "Character/GEO";

            public GameObject                  Root;
            public FallGuysCharacterController CharacterController;
            public FallguyCustomisationHandler CustomisationHandler;
            public Animator                    Animator;
            public Transform[]                 GeoChildren;

            public CharacterData(GameObject fallguy)
            {
                Root = fallguy;
                CharacterController = fallguy.GetComponent<FallGuysCharacterController>();
                CustomisationHandler = fallguy.GetComponentInChildren<FallguyCustomisationHandler>();
                Animator = fallguy.GetComponentInChildren<Animator>();
                // includeInactive is true so hidden geometry is collected as well, letting
                // SetupMeshRenderers reach renderers on parts that are currently disabled.
                GeoChildren = fallguy.transform.Find(CharacterGEO).GetComponentsInChildren<Transform>(true);
            }
        }
        #endregion
        /// <summary>
        /// Squad size used by Awake for asymmetric team games in place of the selected show's squad
        /// size.
        /// </summary>
        private const    int    kInvisibeansSquadSize     = 4;

        [SerializeField, DefaultToFirstInstance(typeof(LocalisedStrings))]
        private LocalisedStrings _localisedStrings;

        [SerializeField, Tooltip("array position  0-> solo, 1-> duos , 3-> trios 4-> 4playerSquad")]
        private VictoryScreen.NameplateConfig[] _nameplateConfigs;

        [SerializeField]
        private TextMeshProUGUI _winnerText;

        [SerializeField]
        private Color _winnerTextOutlineColor;

        [SerializeField]
        private GameObject _squadPlinthPrefab;

        [SerializeField]
        private RuntimeAnimatorController _switchCachedAnimationController;

        [SerializeField]
        private GameObject _timeAttackHolder;

        // Display the fastest lap time of the winner when someone has won the time attack round
        [SerializeField]
        private TextMeshProUGUI _timeAttackLapTimeText;

        [Header("References"), DefaultToFirstInstance(typeof(PlayerProfile)), SerializeField]
        private PlayerProfile _playerProfile;

        [DefaultToFirstInstance(typeof(NicknamesSO)), SerializeField]
        private NicknamesSO _nicknames;

        //==================================================

        private const float SquadPlayerAnimOffset = 0.3f;

        private const string PrefabNameFallGuy = "FallGuy";
        private const string PrefabNameRagdoll = "Ragdoll";

        /// <summary>
        /// Animator state names played directly by name. The default-guy name also serves as the
        /// override key that PlayFallguyVictoryAnim swaps for the chosen pose clip.
        /// </summary>
        private const string FallGuyGaspAnimName    = "FG_Victory_Gasp";
        private const string FallGuyIdleAnimName    = "FG_Main_Idle";
        private const string FallGuyDefaultAnimName = "FG_Victory_DefaultGuy";

        /// <summary>
        /// Keys looked up in _localisedStrings. The team key is used as a format string whose
        /// placeholder SetupWinnersTextForTeam fills with the team's plural name.
        /// </summary>
        private const string LocalisedStringWinner           = "winner";
        private const string LocalisedStringWinners          = "winners";
        private const string LocalisedStringWinnersInvisibeans = "invisibeans_winner";

        /// <summary>
        /// Reused for every squad or team report popup. OpenSquadShowsPlayerReportWindow clears it
        /// first so repeated presses do not pile up duplicate entries.
        /// </summary>
        private readonly List<PlayerReportListData> _squadMembersYouCanReport = new List<PlayerReportListData>();

        /// <summary>
        /// float.MaxValue means the pose has not started, so HasVictoryAnimFinish stays false.
        /// PlayFallguyVictoryAnim sets a real end time, and Skip sets float.MinValue to force the
        /// finished state.
        /// </summary>
        private float _victoryAnimFinishedTimestamp = float.MaxValue;
        private Transform _fallguySpawnPosition;
        private Transform _animationSpawnPosition;

        private          List<LoadableReference> _loadableReferences = new List<LoadableReference>();
        private          VictoryScreen.WinnersInfos _winnersInfos;
        /// <summary>
        /// Grows by SquadPlayerAnimOffset for each squad member, staggering their gasps: the first
        /// member starts at 0, the second at 0.3 and the third at 0.6.
        /// </summary>
        private          float                           _squadAnimOffset;
        /// <summary>
        /// Latch so that Update broadcasts VictoryAnimationFinished only once per Init, even though
        /// HasVictoryAnimFinish stays true every frame after the end time.
        /// </summary>
        private          bool                            _animationFinishedEventSent;
        /// <summary>
        /// Player key given to the debug winner. IsWinningPlayer matches on it so the debug winner
        /// is not sent back to idle with the squad members.
        /// </summary>
        private const    string                          _DebugWinnersPlayerName = "FallGuyWinner";
        /// <summary>
        /// Gates the report nav prompt. FinishInit sets it per game mode; FinishInitDebug clears it
        /// for a solo winner.
        /// </summary>
        private          bool                            _canReport = false;
        private          ClientPlayerManager             _clientPlayerManager;
        private          uint                            _winnerPlayerId;
        private          FMOD.Studio.EventInstance       _musicEvt;
        public           FMOD.Studio.EventInstance       MusicEvt => _musicEvt;
        /// <summary>
        /// Length of the squad-member victory audio event as reported by FMOD, in milliseconds. It
        /// is passed to each squad member's audio start together with their stagger offset.
        /// </summary>
        private          int                             _eventLength;
        private          Coroutine                       _skipPromptRoutine = null;
        private          bool                            _hasSkipped = false;
        private          bool                            _canSkip = false;
        /// <summary>
        /// The only prop-loading coroutine allowed to run. Init and InitDebug stop any earlier one
        /// first, so a stale callback cannot configure winners from an older call.
        /// </summary>
        private          Coroutine                       _createAnimationPropCoroutine = null;
        /// <summary>
        /// Holds the most recent successful addressable load for the pose prop, so OnDestroy can
        /// release it.
        /// </summary>
        private          AssetReference                  _loadedVictoryAssetReference = null;

        //==================================================
        private FG.Common.CommonConfig _config => MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.CommonConfig;
        /// <summary>
        /// Compares against the finish timestamp. With float.MaxValue this never becomes true; with
        /// float.MinValue (after Skip) it is true immediately. Example: a pose started at 12.0 s
        /// with a 4.5 s clip reports finished from 16.5 s on.
        /// </summary>
        public bool HasVictoryAnimFinish => Time.time >= _victoryAnimFinishedTimestamp;

        /// <summary>
        /// Works out squad size: 4 for asymmetric team games, otherwise the selected show's squad
        /// size, otherwise 0. Squad layout is requested for squad shows and asymmetric games alike.
        /// The costume listener registered here is removed in OnDestroy.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            HookUp3DReferences();

            uint squadSize = 0;
            if (MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.IsAsymmetricTeamGame)
            {
                squadSize = kInvisibeansSquadSize;
            }
            else if (MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.SelectedShow != null)
            {
                squadSize = MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.SelectedShow.SquadSize;
            }

            _winnersInfos = new VictoryScreen.WinnersInfos(squadSize, _nameplateConfigs, MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.IsSquadShow || MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.IsAsymmetricTeamGame);
            Broadcaster.Instance.Register<CostumeMovedToParentEvent>(OnCostumeMovedInParent);
        }

        /// <summary>
        /// Reads both spawn anchors from the scene's 3D reference handler. If no handler is found,
        /// it logs an error and leaves both anchors null, and later spawns and props use those null
        /// parents.
        /// </summary>
        private void HookUp3DReferences()
        {
            VictoryScreen3DReferencesHandler referencesHandler = Object.FindObjectOfType<VictoryScreen3DReferencesHandler>();
            if (referencesHandler == null)
            {
                Debug.LogError("VictoryScreenViewModel.HookUp3DReferences - 3D reference handler not found!");
                return;
            }

            _animationSpawnPosition = referencesHandler.AnimationSpawnPosition;
            _fallguySpawnPosition = referencesHandler.FallguySpawnPosition;
        }

        /// <summary>
        /// Releases everything this screen loaded. Loadable references are removed only while their
        /// manager still exists, and the addressable is released only if one loaded and its manager
        /// is alive. Music is stopped immediately only when the game state is already the main
        /// menu.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (MIVAREX.Utility.Singleton<LoadableAssetManager>.Instance)
            {
                foreach (var loadableReference in _loadableReferences)
                {
                    MIVAREX.Utility.Singleton<LoadableAssetManager>.Instance.RemoveLoadableReference(loadableReference);
                }
            }

            if (_loadedVictoryAssetReference != null && MIVAREX.Utility.Singleton<AddressableAssetManager>.HasInstance)
            {
                MIVAREX.Utility.Singleton<AddressableAssetManager>.Instance.Release(_loadedVictoryAssetReference);
            }

            if (MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.IsInState<StateMainMenu>())
            {
                StopMusicImmediately();
            }

            Broadcaster.Instance.Deregister<CostumeMovedToParentEvent>(OnCostumeMovedInParent);
        }

        /// <summary>
        /// Gaining focus rebuilds the prompts from the current flags, so a skip that became
        /// available while another screen was on top shows up now.
        /// </summary>
        public override void OnGainFocus()
        {
            base.OnGainFocus();
            UpdateNavPrompts();
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();

            // Raises an empty prompt change so the bar no longer shows this screen's report or
            // skip actions.
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
        }

        /// <summary>
        /// Resets the skip, finish and report-latch state so the screen can be reused. The
        /// time-attack panel is shown only when a time string is supplied. Victory sound banks are
        /// loaded, and the squad audio length is read, before anything plays. Any of the three
        /// debug flags diverts to InitDebug instead of looking up real players.
        /// </summary>
        public void Init(uint winnerPlayerId, ClientPlayerManager clientPlayerManager, string winnerTimeAttackTime = null)
        {
            _hasSkipped = false;
            _victoryAnimFinishedTimestamp = float.MaxValue;
            _animationFinishedEventSent = false;
            _clientPlayerManager = clientPlayerManager;
            _canSkip = false;
            
            // time attack
            _timeAttackHolder.SetActive(winnerTimeAttackTime != null);
            _timeAttackLapTimeText.SetText(winnerTimeAttackTime);

            _winnerPlayerId = winnerPlayerId;

            Broadcaster.Instance.Broadcast(new LoadSoundBanksEvent(AudioManager.EventMasterData.VictorySoundBanks, true));
            AudioManager.GetEventDescription(AudioManager.EventMasterData.SquadMemberVictoryAudio)
                        .getLength(out _eventLength);

            if (FGDebug.GlobalDebug.DebugTestVictory || FGDebug.GlobalDebug.DebugTestVictorySquads || FGDebug.GlobalDebug.DebugTestTeamWinVictoryScreen)
            {
                InitDebug();
            }
            else
            {
                NetworkPlayerDataClient winnerNetworkPlayerDataClient = _clientPlayerManager.GetClientPlayerDataForPlayerId(_winnerPlayerId);
                PlayerMetadata          winnerPlayerMetadata          = _clientPlayerManager.GetPlayerMetadataFromPlayerId(_winnerPlayerId);
                Debug.Log($"VictoryScene::" +
                          $"winnerPlayerId:{_winnerPlayerId} " +
                          $"squadId:{winnerPlayerMetadata.SquadId} " +
                          $"teamId:{winnerPlayerMetadata.TeamId}");

                if(_createAnimationPropCoroutine != null)
                {
                    StopCoroutine(_createAnimationPropCoroutine);
                    _createAnimationPropCoroutine = null;
                }
                if (_createAnimationPropCoroutine == null)
                {
                    // Winner placement is deferred to FinishInit, which receives the spawned
                    // (still inactive) prop once loading ends, because squad plinth positions are
                    // read from that prop.
                    _createAnimationPropCoroutine = StartCoroutine(CreateVictoryAnimationPropCoroutine(winnerPlayerMetadata.Selections.VictoryPoseOption,(GameObject animProp) => FinishInit(winnerPlayerMetadata, winnerNetworkPlayerDataClient, animProp)));
                }
            }
        }
        
        /// <summary>
        /// Chooses the layout by game mode. Asymmetric team games show the whole winning team with
        /// team-coloured text. Squad shows show the squad with the plural label. Otherwise a single
        /// winner appears at the main anchor on nameplate 0. The skip timer and music start only
        /// after the winners are configured.
        /// </summary>
        private void FinishInit(PlayerMetadata winnerPlayerMetadata, NetworkPlayerDataClient winnerNetworkPlayerDataClient, GameObject animProp)
        {
            if (MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.IsAsymmetricTeamGame)
            {
                // LocalPlayer_ReadOnly can be null, so the local player's metadata is looked up
                // only when it exists.
                PlayerMetadata localPlayer = _clientPlayerManager.LocalPlayer_ReadOnly != null ? _clientPlayerManager.GetPlayerMetadataFromPlayerId(_clientPlayerManager.LocalPlayer_ReadOnly.remotePlayerID) : null;
                uint featuredPlayerId = _winnerPlayerId;
                // If the local player is on the winning team, they become the featured centre
                // player instead of the reported winner, and the team is still laid out around
                // them.
                if (localPlayer != null && localPlayer.TeamId == winnerPlayerMetadata.TeamId)
                {
                    winnerPlayerMetadata = localPlayer;
                    featuredPlayerId = _clientPlayerManager.LocalPlayer_ReadOnly.remotePlayerID;
                }

                SetupWinnersTextForTeam(winnerPlayerMetadata.TeamId);
                ConfigureTeamMembersResults(winnerPlayerMetadata, featuredPlayerId, animProp);
                _canReport = true;
            }
            else if (MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.IsSquadShow)
            {
                ConfigureWinnersText(_localisedStrings.GetString(LocalisedStringWinners), Color.white, _winnerTextOutlineColor);
                ConfigureSquadMembersResults(winnerPlayerMetadata, _winnerPlayerId, animProp);
                _canReport = true;
            }
            else
            {
                ConfigureWinnersText(_localisedStrings.GetString(LocalisedStringWinner), Color.white, _winnerTextOutlineColor);
                ConfigureWinnerPlayer(winnerPlayerMetadata, winnerNetworkPlayerDataClient, true, _fallguySpawnPosition, animProp, 0);
                // In a solo win, reporting is offered only to players other than the winner.
                _canReport = _clientPlayerManager.LocalPlayer_ReadOnly.remotePlayerID != _winnerPlayerId;
            }

            SetupSkipPromptRoutine();

            PlayMusic();
        }
        
        /// <summary>
        /// Does nothing when the platform disallows skipping. Otherwise it restarts the delay
        /// coroutine so that repeated calls leave a single pending timer.
        /// </summary>
        private void SetupSkipPromptRoutine()
        {
            if(!PlayerTargetSettings.AllowCelebrationSkip)
            {
                return;
            }

            if(_skipPromptRoutine != null)
            {
                StopCoroutine(_skipPromptRoutine);
                _skipPromptRoutine = null;
            }

            _skipPromptRoutine = StartCoroutine(ShowSkipPrompt());
        }

        /// <summary>
        /// After the configured delay, enables skipping. Prompts are refreshed only if this view is
        /// on top; otherwise OnGainFocus picks up the new flag later.
        /// </summary>
        private IEnumerator ShowSkipPrompt()
        {
            yield return CoroutineUtils.WaitForSeconds.Get(CMSGlobalSettings.VictorySkipPromptDelay);
            _canSkip = true;
            if(IsViewOnTop)
            {
                UpdateNavPrompts();
            }
        }

        /// <summary>
        /// Builds the prompt map from scratch on each call, so a prompt disappears as soon as its
        /// condition becomes false.
        /// </summary>
        private void UpdateNavPrompts()
        {
            Dictionary<NavPrompt, Action> updatedNavPrompts = new Dictionary<NavPrompt, Action>();

            // Add the report prompt
            if (PlayerTargetSettings.PlayerReportEnabled && _canReport)
            {
                bool showReportPrompt = true;

                // Don't show it if we're the single winner of the match
                if (_winnersInfos.GetWinnersInfo().Count == 1)
                {
                    if (_clientPlayerManager?.LocalPlayer_ReadOnly?.remotePlayerID == _winnerPlayerId)
                    {
                        showReportPrompt = false;
                    }
                }

                if (showReportPrompt)
                {
                    updatedNavPrompts.Add(NavPrompt.Report, () =>
                    {
                        // The report action does nothing once the pose has finished, because
                        // Update may already be moving on from the screen.
                        if (!HasVictoryAnimFinish)
                        {
                            OnReportPressedVictory();
                        }
                    });
                }
            }


            if(_canSkip)
            {
                // The skip prompt only appears after ShowSkipPrompt's delay has set _canSkip.
                updatedNavPrompts.Add(NavPrompt.RewardsSkip, Skip);
            }

            Broadcaster.Instance.RaiseEvent(new NavPromptChanged(updatedNavPrompts));
        }

        /// <summary>
        /// Sets text only for seeker or hider team ids; any other id leaves the previous banner
        /// untouched. The team's plural name goes into the format placeholder; if no name is found,
        /// an empty string is inserted. The text uses the team's name colour with a black outline.
        /// </summary>
        private void SetupWinnersTextForTeam(int teamId)
        {
            if (Levels.Invisibeans.InvisibeansManager.IsSeeker(teamId) || Levels.Invisibeans.InvisibeansManager.IsHider(teamId))
            {
                // e.g. Winning Seekers/Hiders. 
                string winningTeamTextKey = string.Format(_localisedStrings.GetString(LocalisedStringWinnersInvisibeans), GetTeamName(teamId));
                ConfigureWinnersText(winningTeamTextKey, MIVAREX.Utility.Singleton<CustomisationManager>.Instance.GetTeamNameColor(teamId), Color.black);
            }
        }

        /// <summary>
        /// Looks up the previous round's rules by round id and returns the plural team name at
        /// index teamId, but only when at least two names are defined. For example, teamId 1 with
        /// two names returns the second entry. A missing round or missing rules gives an empty
        /// string.
        /// </summary>
        private string GetTeamName(int teamId)
        {
            FG.Common.CMS.Round round;

            if (FG.Common.CMS.CMSLoader.Instance.CMSData.Rounds.TryGetValue(NetworkGameData.previousGameOptions_._roundID, out round))
            {
                var rule = round.GameRules;

                if (rule is not null && rule.AsymmetricTeamGameRules is not null && rule.AsymmetricTeamGameRules.TeamNamePlural is not null && rule.AsymmetricTeamGameRules.TeamNamePlural.Length >= 2)
                {
                    return rule.AsymmetricTeamGameRules.TeamNamePlural[teamId].Text;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// The outline colour is written to fontSharedMaterial, so it changes every text that
        /// shares that font material, not only this label.
        /// </summary>
        private void ConfigureWinnersText(string text, Color textCol, Color outlineCol)
        {
            _winnerText.text = text;
            _winnerText.color = textCol;
            _winnerText.fontSharedMaterial.SetColor("_OutlineColor", outlineCol);
        }

        /// <summary>
        /// If the winner's victory pose is not loaded yet, it cancels this view's earlier requests
        /// for that option, requests a load, and re-enters itself from the load callback; the
        /// winner is added only then. After that it spawns the character at spawnTransform, applies
        /// the costume, registers the winner and fills the nameplate. The featured winner plays the
        /// full pose with the prop, while others get a plinth and a staggered gasp.
        /// </summary>
        private void ConfigureWinnerPlayer(PlayerMetadata playerMetadata, NetworkPlayerDataClient networkPlayerData, bool isTheWinnerOfTheSquad, Transform spawnTransform, GameObject animProp, int nameplateIndex)
        {
            if (!playerMetadata.Selections.VictoryPoseOption.IsLoaded)
            {
                LoadableAssetQueries.CancelVictoryRequestsOwnedBy(this, playerMetadata.Selections.VictoryPoseOption);

                MIVAREX.Utility.Singleton<CustomisationManager>.Instance.RequestVictory(this, playerMetadata.Selections.VictoryPoseOption, loadableAsset =>
                {
                    // Re-entry passes the same arguments, so the placement and nameplate index
                    // chosen by the caller stay the same once loading finishes.
                    ConfigureWinnerPlayer(playerMetadata, networkPlayerData, isTheWinnerOfTheSquad, spawnTransform, animProp, nameplateIndex);
                });
                return;
            }

            GameObject fallGuy = InstantiateFallGuy(spawnTransform, out CharacterData characterData);

            CustomiseFallguy(fallGuy, characterData.GeoChildren, playerMetadata.Selections, playerMetadata.TeamId);

            VictoryScreen.WinnerInfo winnerInfo = _winnersInfos.AddWinner(playerMetadata, networkPlayerData, characterData.Animator, nameplateIndex, spawnTransform, isTheWinnerOfTheSquad);
            winnerInfo.UpdateNameplate();

            if (isTheWinnerOfTheSquad)
            {
                PlayVictoryAnimations(winnerInfo, animProp);
            }
            else
            {
                // The plinth is parented to the member's own spawn point so it sits under that
                // character.
                Instantiate(_squadPlinthPrefab, spawnTransform);
                PlaySquadMemberAnim(winnerInfo);
            }
        }

        /// <summary>
        /// Loads the pose's prop prefab. A null option, or a failed load, falls back to the default
        /// item of the punchlines group. onCompleted is called even if both loads fail, and then
        /// receives an empty placeholder prop.
        /// </summary>
        private IEnumerator CreateVictoryAnimationPropCoroutine(VictoryOption victoryPoseOption, Action<GameObject> onCompleted)
        {
            GameObject go = null;
            if(victoryPoseOption == null)
            {
                Debug.LogWarning("Provided victory option is null, first prop animation will be played");
                yield return LoadVictoryGameObject(CMSDatabaseSO.GetDefaultItemForGroup<VictoryOption>("cosmetics_punchlines").AnimationPrefabRef, x => { go = x; });
            }
            else
            {
                yield return LoadVictoryGameObject(victoryPoseOption.AnimationPrefabRef, x =>  { go = x; } );
                if(go == null)
                {
                    Debug.LogWarning($"Error not prop animation found in the path {victoryPoseOption.AnimationPrefabRef}, first prop animation will be played");
                    yield return LoadVictoryGameObject(CMSDatabaseSO.GetDefaultItemForGroup<VictoryOption>("cosmetics_punchlines").AnimationPrefabRef, x => { go = x; });
                }
            }
            if (go == null) Debug.LogWarning($"Failed to load any victory animation");
            onCompleted?.Invoke(CreateVictoryAnimationProp(go));
        }

        /// <summary>
        /// Wraps the addressable manager's async load. The reference is recorded only when the
        /// loaded object is non-null, so OnDestroy releases only something that actually loaded.
        /// </summary>
        private IEnumerator LoadVictoryGameObject(AssetReference assetReference, Action<GameObject> onCompleted)
        {
            yield return MIVAREX.Utility.Singleton<AddressableAssetManager>.Instance.LoadAssetAsync<GameObject>(assetReference, x =>
            {
                if(x != null)
                {
                    _loadedVictoryAssetReference = assetReference;
                }

                onCompleted?.Invoke(x);
            });
        }

        private GameObject CreateVictoryAnimationProp(GameObject go)
        {
            // Without a loaded prefab it creates an empty object with an Animation component, so
            // later GetComponent<Animation>() calls still find one.
            GameObject animProp = go != null ? Instantiate(go, _animationSpawnPosition) : new GameObject(nameof(VictoryScreenViewModel), typeof(Animation));
            if (go == null)
            {
                // SetParent with worldPositionStays false keeps the placeholder's local origin on
                // the animation anchor, matching where an instantiated prefab lands.
                animProp.transform.SetParent(_animationSpawnPosition, false);
            }
            Animation  animation = animProp.GetComponent<Animation>();
            // Stopping and deactivating the prop keeps it hidden and still until
            // PlayVictoryAnimations activates and plays it alongside the character's pose.
            animation.Stop();
            animProp.SetActive(false);
            return animProp;
        }

        /// <summary>
        /// Places the squad winner at the main anchor with nameplate 0, then walks all players that
        /// share the winner's squad id, excluding the winner. Each squadmate takes the next plinth
        /// and the nameplate one higher. Example: a squad of three puts the mates on plinths 0 and
        /// 1 with nameplates 1 and 2.
        /// </summary>
        private void ConfigureSquadMembersResults(PlayerMetadata winnerPlayerdata, uint winnerPlayerId, GameObject animProp)
        {
            NetworkPlayerDataClient clientPlayerDataForWinner = _clientPlayerManager.GetClientPlayerDataForPlayerId(winnerPlayerId);
            ConfigureWinnerPlayer(winnerPlayerdata, clientPlayerDataForWinner, true, _fallguySpawnPosition, animProp, 0);

            // With no selected show the requested size is 0.
            uint squadSize = (uint)(MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.SelectedShow != null ? MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.SelectedShow.SquadSize : 0);
            SquadPlinthsAndNameplatesData[] squadPlinthsAndNameplatesData = GetSquadPlinthsAndNameplatesData(animProp, squadSize);

            if (!squadPlinthsAndNameplatesData.IsNullOrEmpty())
            {
                int positionIndex = 0;
                foreach (NetworkPlayerDataClient networkPlayerDataClient in _clientPlayerManager.AllPlayers)
                {
                    // Placement stops once the prop's plinths run out, so extra members are simply
                    // not shown.
                    if (clientPlayerDataForWinner.SquadID == networkPlayerDataClient.SquadID && clientPlayerDataForWinner.remotePlayerID != networkPlayerDataClient.remotePlayerID && positionIndex < squadPlinthsAndNameplatesData.Length)
                    {
                        // As in the team path, placement stops once plinths run out.
                        ConfigureWinnerSquadmates(animProp, squadPlinthsAndNameplatesData, positionIndex, networkPlayerDataClient, positionIndex + 1);
                        positionIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// Same layout as the squad path, but it walks the players of the winning team and asks the
        /// prop for positions sized to the whole team count.
        /// </summary>
        private void ConfigureTeamMembersResults(PlayerMetadata winnerPlayerdata, uint winnerPlayerId, GameObject animProp)
        {
            NetworkPlayerDataClient clientPlayerDataForWinner = _clientPlayerManager.GetClientPlayerDataForPlayerId(winnerPlayerId);
            ConfigureWinnerPlayer(winnerPlayerdata, clientPlayerDataForWinner, true, _fallguySpawnPosition, animProp, 0);

            var teamPlayers = _clientPlayerManager.AllPlayersOnTeam(winnerPlayerdata.TeamId);

            SquadPlinthsAndNameplatesData[] squadPlinthsAndNameplatesData = GetSquadPlinthsAndNameplatesData(animProp, (uint)teamPlayers.Count);

            if (!squadPlinthsAndNameplatesData.IsNullOrEmpty())
            {
                int positionIndex = 0;
                foreach (NetworkPlayerDataClient networkPlayerDataClient in teamPlayers)
                {
                    if (networkPlayerDataClient.TeamID == clientPlayerDataForWinner.TeamID && clientPlayerDataForWinner.remotePlayerID != networkPlayerDataClient.remotePlayerID && positionIndex >= 0 && positionIndex < squadPlinthsAndNameplatesData.Length)
                    {
                        ConfigureWinnerSquadmates(animProp, squadPlinthsAndNameplatesData, positionIndex, networkPlayerDataClient, positionIndex + 1);
                        positionIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the mate's metadata and their plinth position, then places them as a
        /// non-featured winner.
        /// </summary>
        private void ConfigureWinnerSquadmates(GameObject animProp, SquadPlinthsAndNameplatesData[] squadPlinthsAndNameplatesData, int position, NetworkPlayerDataClient playerDataClient, int nameplateIndex)
        {
            PlayerMetadata squadmateMetadata = _clientPlayerManager.GetPlayerMetadataFromPlayerId(playerDataClient.remotePlayerID);
            Transform      positionTransform = squadPlinthsAndNameplatesData[position].PlinthPosition;
            ConfigureWinnerPlayer(squadmateMetadata, playerDataClient, false, positionTransform, animProp, nameplateIndex);
        }

        /// <summary>
        /// Returns an empty array when the prop has no WinnerPropConfig, which makes callers skip
        /// squadmates entirely. It warns when the config returns no positions, or fewer than the
        /// teamSize - 1 that the squadmates need; callers limit indexing to the array length.
        /// </summary>
        private SquadPlinthsAndNameplatesData[] GetSquadPlinthsAndNameplatesData(GameObject animProp, uint teamSize)
        {
            var winnerPropConfig = animProp.GetComponent<WinnerPropConfig>();
            var squadAndNameplateData = new SquadPlinthsAndNameplatesData[0];
            if (winnerPropConfig == null)
            {
                Debug.LogWarning($"WinnerPropConfig needs to exist in the anim:{animProp}");
                return squadAndNameplateData;
            }

            squadAndNameplateData = winnerPropConfig.GetSquadPlinthAndNameplatesData(teamSize);
            if (squadAndNameplateData == null || squadAndNameplateData.Length < teamSize - 1)
            {
                Debug.LogWarning("You need to add the spawn position for each team member");
            }

            return squadAndNameplateData;
        }

        /// <summary>
        /// Polls for the end of the pose. The finish event is held back while either report window
        /// or an expanded party menu is open, so it fires only after they close. Squad members are
        /// returned to idle only when the end came naturally; after a skip their animations are
        /// left running, and Skip has already stopped all audio.
        /// </summary>
        protected override void Update()
        {
            base.Update();

            if (HasVictoryAnimFinish && !_animationFinishedEventSent)
            {
                // don't quit out if the player report window is open
                if (!MIVAREX.Utility.Singleton<ReportManager>.Instance.IsPlayerReportWindowOpen &&
                    !MIVAREX.Utility.Singleton<ReportManager>.Instance.IsPlayerReportListWindowOpen)
                {
                    // same for party notification popup
                    if (PartyStateManager.Instance.PartyMenu == null ||
                        PartyStateManager.Instance.PartyMenu.IsExpanded == false)
                    {
                        if(!_hasSkipped)
                        {
                            StopSquadMembersAnim();
                        }
                        
                        Broadcaster.Instance.Broadcast(new VictoryAnimationFinished());
                        _animationFinishedEventSent = true;
                    }
                }
            }
        }
        
        /// <summary>
        /// Solo games open a report window for the first registered winner, and only if a local
        /// player exists who is not that winner. Squad shows and team games open the multi-player
        /// list popup instead.
        /// </summary>
        public void OnReportPressedVictory()
        {
            if( !PlayerTargetSettings.PlayerReportEnabled)
            {
                return;
            }
            
            NetworkPlayerDataClient winnerClientPlayerData = _clientPlayerManager.GetClientPlayerDataForPlayerId(_winnerPlayerId);
            
            if(!MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.IsSquadShow && !MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.IsAsymmetricTeamGame)
            {
                if(_clientPlayerManager?.LocalPlayer_ReadOnly?.remotePlayerID is uint localPlayerId && localPlayerId != _winnerPlayerId)
                {
                    var firstWinnerInfo = _winnersInfos.GetFirstWinner();
                    MIVAREX.Utility.Singleton<ReportManager>.Instance.OpenPlayerReportWindow(firstWinnerInfo.PlayerMetadata.PlayerKey, firstWinnerInfo.NetworkPlayerDataClient.accountID, ReportManager.EPlayerReportedFrom.gameVictoryScreen, winnerClientPlayerData.platformID);
                }
            }
            else
            {
                OpenSquadShowsPlayerReportWindow();
            }
        }

        /// <summary>
        /// Lists every winner except the local player and any winner without an account id. Each
        /// entry's callback opens the report window unless one is already open. The popup fades
        /// using SquadPlayerAnimOffset, 0.3 seconds, as its transition time.
        /// </summary>
        private void OpenSquadShowsPlayerReportWindow()
        {
            var localPlayerId = _clientPlayerManager.LocalPlayer_ReadOnly?.remotePlayerID;
            _squadMembersYouCanReport.Clear();
            var winners = _winnersInfos.GetWinnersInfo();
            foreach (var winnerInfo in winners)
            {
                if (string.IsNullOrEmpty(winnerInfo.NetworkPlayerDataClient.accountID))
                {
                    continue;
                }

                if (winnerInfo.NetworkPlayerDataClient.remotePlayerID != localPlayerId)
                {
                    _squadMembersYouCanReport.Add(new PlayerReportListData()
                    {
                        PlayerKey = winnerInfo.PlayerMetadata.PlayerKey,
                        PlayerAccountId = winnerInfo.NetworkPlayerDataClient.accountID,
                        PlatformId = winnerInfo.PlayerMetadata.PlatformId,
                        ReportCallback = reportListData =>
                        {
                            if (MIVAREX.Utility.Singleton<ReportManager>.Instance.IsPlayerReportWindowOpen)
                            {
                                // Already open the option report window somehow.
                                return;
                            }
                            MIVAREX.Utility.Singleton<ReportManager>.Instance.OpenPlayerReportWindow(reportListData.PlayerKey,
                                                                                            reportListData.PlayerAccountId,
                                                                                            ReportManager.EPlayerReportedFrom.gamePauseMenu,
                                                                                            reportListData.PlatformId);
                        }
                    });
                }
            }

            var metadata = new ScreenMetaData()
            {
                ScreenStack = ScreenStackType.Popup,
                Transition = ScreenTransitionType.FadeInAndOut,
                TransitionTime = SquadPlayerAnimOffset,
                UseScrim = true,
                Data = _squadMembersYouCanReport.ToArray(),
                RewiredMap = 7,
            };

            MIVAREX.Utility.Singleton<UIManager>.Instance.ShowScreen<PlayerReportListViewModel>(metadata);
        }

        /// <summary>
        /// Finds the loaded network prefab named "FallGuy" and asserts it exists. The instance is
        /// parented with world position kept, then its local position and rotation are zeroed so it
        /// sits exactly on the anchor.
        /// </summary>
        private GameObject InstantiateFallGuy(Transform parent, out CharacterData data)
        {
            GameObject prefab = _config.GetAllLoadedNetworkPrefabs().Find(x => x.name == PrefabNameFallGuy);
            GDbg.assert(prefab != null, "[VictoryScene][InstantiateFallguy] Failed to instantiate Object from Prefab = FallGuy. The FallGuy prefab has not been loaded");

            GameObject fallGuy = Instantiate(prefab, parent, true);
            fallGuy.transform.localPosition = Vector3.zero;
            fallGuy.transform.localRotation = Quaternion.identity;

            data = new CharacterData(fallGuy);
            var  rigid = fallGuy.GetComponent<Rigidbody>();
            var  ragdoll = fallGuy.transform.Find(PrefabNameRagdoll);
            var  inputComponent = fallGuy.GetComponentInChildren<FallGuysCharacterControllerInput>();


            // The customisation handler is prepared for the victory screen before physics and
            // control are switched off.
            data.CustomisationHandler.SetupForVictoryScreen();

            // Kinematic body, disabled controller, input, ragdoll and motor agent leave the
            // character purely for display, so physics and movement code cannot move it off its
            // anchor.
            rigid.isKinematic = true;
            data.CharacterController.IsControlledLocally = false;
            data.CharacterController.enabled = false;
            inputComponent.enabled = false;
            ragdoll.gameObject.SetActive(false);
            data.CharacterController.MotorAgent.SetActive(false);

            return fallGuy;
        }

        /// <summary>
        /// Applies the chosen costume and team colouring, then adjusts renderers on the geometry
        /// captured at spawn. teamId defaults to -1 when the caller has no team.
        /// </summary>
        private void CustomiseFallguy(GameObject fallGuy, Transform[] geoChildren, CustomisationSelections selections, int teamId = -1)
        {
            MIVAREX.Utility.Singleton<CustomisationManager>.Instance.ApplyCustomisationsToFallGuy(fallGuy, selections, teamId);
            
            SetupMeshRenderers(geoChildren);
        }

        /// <summary>
        /// Skips a null array and any destroyed children. updateWhenOffscreen makes Unity recompute
        /// skinned bounds every frame, so posed limbs are not culled. Reading renderer.material
        /// gives each renderer its own material instance, so setting the team colour to white does
        /// not change other characters.
        /// </summary>
        private static void SetupMeshRenderers(Transform[] geoChildren)
        {
            if (geoChildren == null)
            {
                return;
            }
            foreach (var child in geoChildren)
            {
                // When launching a random custom costume the geo is not available at this point.
                if (child == null)
                {
                    continue;
                }

                SkinnedMeshRenderer renderer = child.GetComponent<SkinnedMeshRenderer>();

                if (renderer != null)
                {
                    renderer.updateWhenOffscreen = true;
                    renderer.material.SetColor("_TeamColor", Color.white);
                }
            }
        }

        /// <summary>
        /// Sets the animator's RandOffset to the current stagger, starts the gasp, and starts this
        /// member's audio with the same offset. It then raises the offset so the next member starts
        /// 0.3 s later.
        /// </summary>
        private void PlaySquadMemberAnim(VictoryScreen.WinnerInfo winnerInfo)
        {
            if (winnerInfo.Animator == null)
            {
                return;
            }

            winnerInfo.Animator.SetFloat("RandOffset", _squadAnimOffset);
            winnerInfo.Animator.Play(FallGuyGaspAnimName);
            winnerInfo.StartSquadAudio(_eventLength, _squadAnimOffset);
            _squadAnimOffset += SquadPlayerAnimOffset;
        }

        /// <summary>
        /// The local player, the debug winner and the featured winner are treated as winners to
        /// keep posed; StopSquadMembersAnim skips them.
        /// </summary>
        private bool IsWinningPlayer(VictoryScreen.WinnerInfo info, string debugWinnersPlayerName)
        {
            return info.PlayerMetadata.IsLocalPlayer || info.PlayerMetadata.PlayerKey == debugWinnersPlayerName || info.IsTheWinnerOfTheSquad;
        }

        /// <summary>
        /// Returns every other registered winner to idle with a zero offset and stops their audio.
        /// Winners without an animator are skipped.
        /// </summary>
        private void StopSquadMembersAnim()
        {
            List<VictoryScreen.WinnerInfo> winnerInfos = _winnersInfos.GetWinnersInfo();

            for (int i = 0; i < winnerInfos.Count; i++)
            {
                Animator animator = winnerInfos[i].Animator;

                if (animator == null || IsWinningPlayer(winnerInfos[i], _DebugWinnersPlayerName))
                {
                    continue;
                }

                animator.SetFloat("RandOffset", 0f);
                animator.Play(FallGuyIdleAnimName);
                winnerInfos[i].StopAudioEvent();
            }
        }

        private void StopAllFallGuysAudio()
        {
            var winnerInfos = _winnersInfos.GetWinnersInfo();
            for(int i = 0; i < winnerInfos.Count; i++)
            {
                winnerInfos[i].StopAudioEvent();
            }
        }

        /// <summary>
        /// Activates the prop and plays its Animation in the same frame as the character's pose, so
        /// the two stay in step.
        /// </summary>
        private void PlayVictoryAnimations(VictoryScreen.WinnerInfo winnerInfo, GameObject animProp)
        {
            animProp.SetActive(true);

            animProp.GetComponent<Animation>().Play();
            PlayFallguyVictoryAnim(winnerInfo);
        }

        /// <summary>
        /// Falls back to the punchlines default when the winner has no pose option. An override
        /// controller swaps the default clip slot for the pose clip, and Update(0) applies the new
        /// state at once so the first rendered frame already shows the pose. The finish time is now
        /// plus the clip length.
        /// </summary>
        private void PlayFallguyVictoryAnim(VictoryScreen.WinnerInfo winnerInfo)
        {
            if (winnerInfo.Animator == null)
            {
                return;
            }

            var victoryPose = winnerInfo.PlayerMetadata.Selections.VictoryPoseOption;
            if(victoryPose == null)
            {
                Debug.Log("No victoryOption anim, using default");
                victoryPose = CMSDatabaseSO.GetDefaultItemForGroup<VictoryOption>("cosmetics_punchlines");
            }

            var overrideController = new AnimatorOverrideController(winnerInfo.Animator.runtimeAnimatorController)
            {
                [FallGuyDefaultAnimName] = victoryPose.loadedClip
            };
            winnerInfo.Animator.runtimeAnimatorController = overrideController;
            winnerInfo.Animator.Play(FallGuyDefaultAnimName);
            winnerInfo.Animator.Update(0);
            winnerInfo.StartCelebrationAudio();
            _victoryAnimFinishedTimestamp = Time.time + victoryPose.loadedClip.length;
        }

        /// <summary>
        /// float.MinValue makes HasVictoryAnimFinish true at once, so the next Update sends the
        /// finish event (subject to the window checks). All winners' audio stops immediately.
        /// </summary>
        private void Skip()
        {
            _hasSkipped = true;
            _victoryAnimFinishedTimestamp = float.MinValue;
            StopAllFallGuysAudio();
        }

        /// <summary>
        /// When a costume's geometry is moved under a new parent, the renderer setup is applied
        /// again to that geometry, covering costumes whose geometry was not present at customise
        /// time.
        /// </summary>
        private void OnCostumeMovedInParent(CostumeMovedToParentEvent evt)
        {
            SetupMeshRenderers(evt.GeoRoot.transform.GetComponentsInChildren<Transform>(true));
        }

        /// <summary>
        /// The Conditional attribute removes calls to this method from builds that do not define
        /// FMOD_ENABLED. It stops music at once and unloads the sound banks that Init loaded.
        /// </summary>
        [System.Diagnostics.Conditional("FMOD_ENABLED")]
        public void StopMusicImmediately()
        {
            AudioManager.StopAudioEvent(ref _musicEvt, true);
            Broadcaster.Instance.Broadcast(new UnloadSoundBanksEvent(AudioManager.EventMasterData.VictorySoundBanks));
        }

        [System.Diagnostics.Conditional("FMOD_ENABLED")]
        private void PlayMusic()
        {
            var evtInstance = AudioManager.CreateAudioEvent(AudioManager.EventMasterData.VictoryScreenMusic);
            if (evtInstance != null)
            {
                _musicEvt = evtInstance.Value;
                _musicEvt.start();
            }
        }

        #region Debug Methods
        /// <summary>
        /// Debug switch: when set, InitDebug uses random customisations instead of the player
        /// profile's selections.
        /// </summary>
        private static bool UseRandomCustomisationSelections = false;
        
        /// <summary>
        /// Picks a random nickname entry and random costume parts, takes the first full-body
        /// costume, and keeps the profile's victory pose so the loaded prop matches.
        /// </summary>
        private CustomisationSelections Debug_GenerateRandomSelections()
        {
            string nicknameKey = _nicknames.Nicknames.Keys.ToList().Random();
            var    nickname    = _nicknames.Nicknames[nicknameKey];

            return new CustomisationSelections()
            {
                ColourOption       = CMSDatabaseSO.GetAssetsWithGroupNullSafe<ColourOption>("costumes_colour_schemes")                                                               .Random(),
                PatternOption      = CMSDatabaseSO.GetAssetsWithGroupNullSafe<SkinPatternOption>("costumes_patterns")                                                                .Random(),
                CostumeTopOption   = CMSDatabaseSO.GetAssetsWithGroupNullSafe<CostumeOption>("costumes_upper")                                                                      .Random(),
                CostumeBottomOption= CMSDatabaseSO.GetAssetsWithGroupNullSafe<CostumeOption>("costumes_lower")                                                                      .Random(),
                CostumeFullOption  = CMSDatabaseSO.GetAssetsWithGroupNullSafe<CostumeOption>("costumes_monolithic")                                                                 .FirstOrDefault(),
                FaceplateOption    = CMSDatabaseSO.GetAssetsWithGroupNullSafe<FaceplateOption>("costumes_faceplates")                                                                .Random(),
                VictoryPoseOption  = _playerProfile.CustomisationSelections.VictoryPoseOption,
                NameplateOption    = CMSDatabaseSO.GetAssetsWithGroupNullSafe<NameplateOption>("cosmetics_nameplates")                                                               .Random(),
                NicknameOption     = CMSDatabaseSO.GetAssetWithId<NicknameOption>(nickname.GroupId, nickname.Id, true)
            };
        }

        /// <summary>
        /// Music starts before loading begins. The team-win test uses team 0 and the profile's
        /// colour swapped for that team's default colour; other tests use team -1. Like Init, it
        /// cancels any running prop load before starting a new one.
        /// </summary>
        private void InitDebug()
        {
            var    selections            = UseRandomCustomisationSelections ? Debug_GenerateRandomSelections() : _playerProfile.CustomisationSelections;

            PlayMusic();

            //since for invisibeans its done via teams, for testing, just use team 0
            int teamId = FGDebug.GlobalDebug.DebugTestTeamWinVictoryScreen ? 0 : -1;

            if (FGDebug.GlobalDebug.DebugTestTeamWinVictoryScreen)
            {
                selections.ColourOption = MIVAREX.Utility.Singleton<CustomisationManager>.Instance.GetDefaultColourOptionWithId(teamId);
            }


            if (_createAnimationPropCoroutine != null)
            {
                StopCoroutine(_createAnimationPropCoroutine);
                _createAnimationPropCoroutine = null;
            }
            if (_createAnimationPropCoroutine == null)
            {
                // The fake winner carries the debug player key, so IsWinningPlayer keeps it in its
                // pose when squad members are sent back to idle.
                PlayerMetadata debugPlayerMetadata       = new PlayerMetadata(selections, teamId, _DebugWinnersPlayerName, ClientBuildDetails.Platform, false, null, 0u);
                _createAnimationPropCoroutine = StartCoroutine(CreateVictoryAnimationPropCoroutine(selections.VictoryPoseOption, (GameObject animProp) => FinishInitDebug(debugPlayerMetadata, teamId, animProp)));
            }
        }

        /// <summary>
        /// Solo tests rebuild the winners collection for one player and turn reporting off. Squad
        /// and team tests rebuild it at the debug squad size, place the featured winner, then add
        /// size-1 randomised mates on the prop's plinths with nameplates numbered from 1. The debug
        /// flags are cleared only in the squad and team branch, so the next Init there takes the
        /// live path.
        /// </summary>
        private void FinishInitDebug(PlayerMetadata debugPlayerMetadata, int teamId, GameObject animProp)
        {

            if (!FGDebug.GlobalDebug.DebugTestVictorySquads && !FGDebug.GlobalDebug.DebugTestTeamWinVictoryScreen)
            {
                _winnersInfos = new VictoryScreen.WinnersInfos(1, _nameplateConfigs, false);
                ConfigureWinnerPlayer(debugPlayerMetadata, null, true, _fallguySpawnPosition, animProp, 0);
                _winnerText.text = _localisedStrings.GetString(LocalisedStringWinner);
                _canReport = false;
                SetupSkipPromptRoutine();
            }
            else
            {
                SetupSkipPromptRoutine();
                _winnersInfos = new VictoryScreen.WinnersInfos(FGDebug.GlobalDebug.DebugTestVictorySquadsSize, _nameplateConfigs, true);
                if (FGDebug.GlobalDebug.DebugTestTeamWinVictoryScreen)
                {
                    SetupWinnersTextForTeam(debugPlayerMetadata.TeamId);
                }
                else
                {
                    ConfigureWinnersText(_localisedStrings.GetString(LocalisedStringWinners), Color.white, Color.black);
                }
                
                ConfigureWinnerPlayer(debugPlayerMetadata, null, true, _fallguySpawnPosition, animProp, 0);
                _winnerText.text = _localisedStrings.GetString(LocalisedStringWinners);

                var winnerPropConfig = animProp.GetComponent<WinnerPropConfig>();
                // Expects the prop to carry a WinnerPropConfig that returns at least size-1
                // positions, because the loop below indexes those positions directly.
                var squadAndNameplateData = winnerPropConfig.GetSquadPlinthAndNameplatesData(FGDebug.GlobalDebug.DebugTestVictorySquadsSize);
                for (int i = 0; i < FGDebug.GlobalDebug.DebugTestVictorySquadsSize - 1; i++)
                {
                    CustomisationSelections randomSelections = Debug_GenerateRandomSelections();

                    if (FGDebug.GlobalDebug.DebugTestTeamWinVictoryScreen)
                    {
                        randomSelections.ColourOption = MIVAREX.Utility.Singleton<CustomisationManager>.Instance.GetDefaultColourOptionWithId(teamId);
                    }

                    Transform positionTransform = squadAndNameplateData[i].PlinthPosition;

                    debugPlayerMetadata = new PlayerMetadata(randomSelections, teamId, "fallguy" + i, ClientBuildDetails.Platform, false, null, 0u);
                    ConfigureWinnerPlayer(debugPlayerMetadata, null, false, positionTransform, animProp, i + 1);
                }

                // Clearing the flags here means a later Init takes the live path instead of
                // re-entering the test.
                FGDebug.GlobalDebug.DebugTestVictory = false;
                FGDebug.GlobalDebug.DebugTestVictorySquads = false;
                FGDebug.GlobalDebug.DebugTestTeamWinVictoryScreen = false;
            }
        }

        #endregion
    }
}

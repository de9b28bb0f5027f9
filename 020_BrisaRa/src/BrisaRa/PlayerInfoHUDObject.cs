/*
 * Places per-player name tags, score popups and lives icons over characters in the level and
 * updates them each frame. PlayerInfoHUDBase subscribes to broadcaster events only when its
 * subclass reports it is the selected HUD type. Spawn events then instantiate displays into three
 * collections, which LateUpdate walks to show, hide, fade and position each display.
 * PlayerInfoHUDCanvas is the concrete variant: it maps a world point through the level camera into
 * the local space of its own RectTransform. A level unload or clear event destroys the spawned
 * displays, and the next level's spawn events fill the collections again.
 */
using MIVAREX.Utility;
using System;
using System.Collections.Generic;
using FG.Common;
using BrisaRa.UI;
using UnityEngine;
using Rewired;
using LiveOps.Collections;
using UniRx;

namespace BrisaRa
{
    /// <summary>
    /// Canvas variant, chosen when the player's graphics settings use motion blur or depth of
    /// field.
    /// </summary>
    public class PlayerInfoHUDCanvas  : PlayerInfoHUDBase
    {
        /// <summary>
        /// Reused buffer for GetLocalCorners, so resizing allocates nothing. Index 0 is bottom-left
        /// and index 2 is top-right.
        /// </summary>
        private Vector3[] _rectCorners = new Vector3[4];
        private Vector3 _rectSize;
        /// <summary>
        /// Starts at zero, so the first LateUpdate always fills the corner cache before any tag is
        /// positioned.
        /// </summary>
        private Vector2 _lastScreenSize = Vector2.zero;
        private RectTransform _rect;

        /// <summary>
        /// _rect is read by UpdateScreenSize, which needs this component to sit on a RectTransform.
        /// </summary>
        protected void Awake()
        {
            _rect = GetComponent<RectTransform>();
        }

        /// <summary>
        /// Returns false without a profile or graphics settings, so Initialise leaves this variant
        /// inactive and registers none of its events.
        /// </summary>
        protected override bool IsSelectedHudType()
        {
            if (_playerProfile == null || _playerProfile.GraphicsSettings == null)
            {
                return false;
            }

            return _playerProfile.GraphicsSettings.UsingMotionBlur() || _playerProfile.GraphicsSettings.UsingDepthOfField();
        }

        protected override void CalculatePosition(PlayerInfo infoObj)
        {
            // WorldToScreenPoint gives pixels plus depth, and only x and y are kept. Points behind
            // the camera are screened out earlier by PointInCameraViewport in UpdateInfoTags.
            Vector2 camPos = _levelCamera.WorldToScreenPoint(infoObj.targetTransform.position + FollowOffset);
            infoObj.cachedRect.localPosition = ScreenToRectPoint(camPos);
        }

        void UpdateScreenSize()
        {
            // Recomputes the rect's local extent only when the screen resolution changes, because
            // ScreenToRectPoint scales by this cached size.
            _rect.GetLocalCorners(_rectCorners);
            _rectSize = _rectCorners[2] - _rectCorners[0];
            _lastScreenSize.x = Screen.width;
            _lastScreenSize.y = Screen.height;
        }

        override protected void LateUpdate()
        {
            // Refreshes the corner cache before base.LateUpdate positions the tags, so a resize
            // never uses the old extent for a frame.
            if (Screen.width != _lastScreenSize.x || Screen.height != _lastScreenSize.y)
            {
                UpdateScreenSize();
            }

            base.LateUpdate();
        }

        /// <summary>
        /// Normalises pixels to 0..1 and scales onto the rect's local extent. On a 1920x1080 screen
        /// with corners (-960,-540) to (960,540), the point (960,540) becomes (0.5,0.5) and maps to
        /// local (0,0).
        /// </summary>
        private Vector3 ScreenToRectPoint(Vector2 camPos)
        {
            camPos.x /= Screen.width;
            camPos.y /= Screen.height;

            return new Vector3(_rectCorners[0].x + _rectSize.x * camPos.x, _rectCorners[0].y + _rectSize.y * camPos.y, 0);
        }
    }

    /// <summary>
    /// Tuning values for lives icons. No member of the shown code reads them.
    /// </summary>
    [Serializable]
    public struct PlayerLivesDisplaySettings
    {
        public bool OnlyDisplayWhenLivesChanged;
        public float VisibleDuration;
        public float FadeDuration;
        public float MinVisibleDistance;
        public float MinDistanceFadeoutRange;
        public float MaxVisibleDistance;
        public float MaxDistanceFadeoutRange;
        public bool UseMaxDistanceFromPlayerInsteadOfCamera;
        public bool StayOnScreenWhenCritical;
        public bool StayOnScreenWhenBelowMax;
        public bool ShowOnlyWithPlayerNames;
        public int CriticalLifeCount;
        public AnimationCurve ScaleOverNormalizedDistance;
        /// <summary>
        /// Total on-screen time including a fade in and a fade out. With the defaults this is 2 +
        /// 0.25 * 2 = 2.5 seconds.
        /// </summary>
        public float VisibleDurationWithFades => VisibleDuration + FadeDuration * 2;

        /// <summary>
        /// Default values. The scale curve runs from 1 at normalised distance 0 down to 0.5 at
        /// distance 1.
        /// </summary>
        public static PlayerLivesDisplaySettings Default()
        {
            return new PlayerLivesDisplaySettings()
            {
                OnlyDisplayWhenLivesChanged = true,
                VisibleDuration = 2.0f,
                FadeDuration = 0.25f,
                MinVisibleDistance = 0.0f,
                MinDistanceFadeoutRange = 0.5f,
                MaxVisibleDistance = 50f,
                MaxDistanceFadeoutRange = 5f,
                UseMaxDistanceFromPlayerInsteadOfCamera = true,
                StayOnScreenWhenCritical = false,
                StayOnScreenWhenBelowMax = false,
                ShowOnlyWithPlayerNames = false,
                CriticalLifeCount = 1,
                ScaleOverNormalizedDistance = AnimationCurve.Linear(0, 1, 1, 0.5f)
            };
        }
    }

    /// <summary>
    /// Event-driven base that owns every spawned tag and lives HUD. Subclasses choose when they
    /// apply and how a tag's screen position is computed.
    /// </summary>
    public abstract class PlayerInfoHUDBase : GameplayViewModel
    {
        /// <summary>
        /// One spawned display plus the player data used to tag it and to decide its visibility. It
        /// is a struct, so list entries are copies, but playerInfo refers to the shared component.
        /// </summary>
        [Serializable]
        public struct PlayerInfo
        {
            public PlayerInfoDisplay playerInfo;
            public Transform targetTransform;
            public RectTransform cachedRect;
            public string partyId;
            public uint squadId;
            public uint teamId;
            public GameObject parentObject;
            /// <summary>
            /// The character's visuals root. An inactive root hides the tag in UpdateInfoTags.
            /// </summary>
            public GameObject visualsGO;
            public bool visualsPrevEnabled;

            public PlayerInfo(PlayerInfoDisplay infoDisplay, Transform followTarget, string partyID, uint squadID, uint teamID, GameObject parent, GameObject visualsGameObject)
            {
                playerInfo = infoDisplay;
                // Caches the RectTransform once, so CalculatePosition can move the display without
                // a lookup each frame.
                cachedRect = infoDisplay.GetComponent<RectTransform>();
                targetTransform = followTarget;
                partyId = partyID;
                squadId = squadID;
                teamId = teamID;
                parentObject = parent;
                visualsGO = visualsGameObject;
                visualsPrevEnabled = false;
            }
        }

        [SerializeField] protected PlayerProfile _playerProfile;
        [SerializeField] protected GameObject _networkedPlayerPrefab;
        [SerializeField] protected GameObject _localPlayerPrefab;
        [SerializeField] protected GameObject _localPlayerScorePrefab;
        [SerializeField] protected PlayerLivesHUD _localPlayerLivesHUDPrefab;
        [SerializeField] protected PlayerLivesHUD _networkedPlayerLivesHUDPrefab;
        [SerializeField] protected PlayerLivesHUD _localPlayerScreenSpaceLivesHUD;
        [SerializeField] protected GameObject _nameTagParent;
        [SerializeField] protected GameObject[] _scoreTagParent;
        [SerializeField] protected Camera _levelCamera;
        [SerializeField] protected CameraDirector _cameraDirector;
        [SerializeField] protected bool _useScreenSpaceLivesHUD;
        protected Rewired.Player _rewiredPlayer;
        protected List<PlayerInfo> _spawnedInfoObjects = new List<PlayerInfo>();
        protected List<PlayerInfo> _spawnedScoreObjects = new List<PlayerInfo>();
        /// <summary>
        /// Keyed by character, so a lives change can be routed straight to that player's HUD.
        /// </summary>
        protected Dictionary<FallGuysCharacterController, PlayerLivesHUD> _spawnedLivesHUDByCharacter = new Dictionary<FallGuysCharacterController, PlayerLivesHUD>(200);
        /// <summary>
        /// Overwritten in Initialise from the game options. Only its square is used in the distance
        /// tests.
        /// </summary>
        protected float _levelFadeDistance = 50f;
        /// <summary>
        /// Width of the fade band, measured in squared distance past _sqrFadeDist.
        /// </summary>
        protected const float FadeDistanceRate = 100f;
        private float _sqrFadeDist = 0;
        private bool _isActive = false;
        private bool _canDisplayNames = false;
        protected Transform _currentTargetTransform = null;
        private Dictionary<string, IDisposable> _playerNameSubscriptions = new Dictionary<string, IDisposable>();
        /// <summary>
        /// Height above the character's origin where its tag is anchored.
        /// </summary>
        protected readonly Vector3 FollowOffset = new Vector3(0, 2.2f, 0);
        /// <summary>
        /// Multiplied by Time.deltaTime to give the per-frame interpolation factor used in
        /// UpdateInfoTags.
        /// </summary>
        protected const float ObjectInterpolationSpeed = 30.0f;

        /// <summary>
        /// -1 means no focused team is known yet. LateUpdate keeps asking the game manager until it
        /// returns another value.
        /// </summary>
        private int _currentFocusedTeamId = -1;

        /// <summary>
        /// Static, so the toggle is shared by every HUD instance and survives level changes.
        /// </summary>
        public static bool ShowNames { get; protected set; }
        private Events.EventSystem.Handle? _spawnPlayerTagEventHandler;

        protected abstract bool IsSelectedHudType();
        protected abstract void CalculatePosition(PlayerInfo infoObj);

        protected virtual void Start()
        {
            RewiredManager rewiredManager = RewiredManager.Instance;

            // "Rewired.ReInput.players" will be null when application's running headless.

            if (rewiredManager != null && rewiredManager.RewiredEnabled && ReInput.players != null)
            {
                if (_nameTagParent == null)
                {
                    // Without an assigned parent, the first child is used as the container for
                    // name tags and lives HUDs.
                    _nameTagParent = transform.GetChild(0).gameObject;
                }
                _rewiredPlayer = ReInput.players.GetPlayer(0);
            }
            else
            {
                // Disabling the component stops LateUpdate, so no tags update when input is
                // unavailable.
                enabled = false;
            }
        }

        protected override void OnDestroy()
        {
            // The spawn-tag handler is stored apart from _eventHandles, so it is released here
            // explicitly.
            UnregisterSpawnPlayerTagEvent();
            _isActive = false;
            base.OnDestroy();
        }

        /// <summary>
        /// Called only from Initialise, and only when this HUD type is selected.
        /// </summary>
        private void RegisterEvents()
        {
            var broadcaster = Events.Broadcaster.Instance;
            _eventHandles.Add(broadcaster.Register<LevelLoadEvents.GameLevelUnloadedEvent>(HandleGameLevelUnloaded));
            _eventHandles.Add(broadcaster.Register<GameStateEvents.IntroCameraSequenceEndedEvent>(OnIntroCamsComplete));
            _eventHandles.Add(broadcaster.Register<CameraDirector.CameraTargetChangedEvent>(OnTargetChangedEvent));
            _eventHandles.Add(broadcaster.Register<ClearNameTags>(OnClearEvent));
            _eventHandles.Add(broadcaster.Register<PlayerHudScoreEvent>(OnScoreEvent));

            _eventHandles.Add(broadcaster.Register<SpawnPlayerLivesIconsEvent>(OnSpawnPlayerLivesIconsEvent));
            _eventHandles.Add(broadcaster.Register<PlayerLivesChangedEvent>(OnPlayerLivesChangedEvent));
        }
        private void OnScoreEvent(PlayerHudScoreEvent evt)
        {                        
            // Score popups exist only while active, and only for the local player.
            if (_isActive)
            {
                if (_spawnedScoreObjects == null || _spawnedScoreObjects.Count == 0)
                {
                    return;
                }

                int index = -1;

                // Uses the first canvas score display that is not already animating, so popups
                // arriving close together go to different slots.
                for (int i = 0; i < _spawnedScoreObjects.Count; i++)
                {
                    var newScore = _spawnedScoreObjects[i].playerInfo as PlayerScoreDisplayCanvas;
                    if (newScore != null && !newScore.IsAnimating)
                    {                    
                        index = i;                   
                        break;
                    }
                }                 

                //objects are all animating. 
                if (index == -1)
                {                
                    // When every slot is busy, slot 0 is reused and its animation restarted.
                    index = 0;                
                }
                    
                var playerDisplayScore = _spawnedScoreObjects[index].playerInfo as PlayerScoreDisplayCanvas;            

                if (playerDisplayScore != null)
                {
                    playerDisplayScore.DoAnimation(evt.Text,evt.Sprite);
                }           
                else
                {
                    // A slot that is not the canvas type is treated as the in-world score display.
                    var playerDisplayScoreInWorld = _spawnedScoreObjects[index].playerInfo as PlayerScoreDisplayGameObject;                
                    playerDisplayScoreInWorld.DoAnimation(evt.Text, evt.Sprite);
                }                                                      
            }
        }
        public override void Initialise(ClientGameManager clientGameManager)
        {
            // base.Initialise runs first because the next line reads _clientGameManager.
            base.Initialise(clientGameManager);
            _cameraDirector = _clientGameManager.CameraDirector;
            _levelFadeDistance = NetworkGameData.currentGameOptions_._playerNameMaxDistance;
            _sqrFadeDist = _levelFadeDistance * _levelFadeDistance;

            // The screen-space lives HUD stays hidden until OnSpawnPlayerLivesIconsEvent activates
            // it for the local player.
            if (_localPlayerScreenSpaceLivesHUD) _localPlayerScreenSpaceLivesHUD.gameObject.SetActive(false);

            if (IsSelectedHudType())
            {
                _isActive = true;
                RegisterEvents();

                // The null check stops a repeat Initialise from registering the spawn-tag handler
                // twice.
                if (_spawnPlayerTagEventHandler == null)
                {
                    _spawnPlayerTagEventHandler = Events.Broadcaster.Instance.Register<SpawnPlayerTagEvent>(SpawnPlayerTag);
                }
            }
        }

        private void OnIntroCamsComplete(GameStateEvents.IntroCameraSequenceEndedEvent evt)
        {
            // Only fills the camera when none is set. HandleGameLevelUnloaded clears it so each
            // level picks up its own main camera. LateUpdate does nothing until a camera exists.
            if (_levelCamera == null)
            {
                _levelCamera = Camera.main;
            }
        }

        private void OnTargetChangedEvent(CameraDirector.CameraTargetChangedEvent e)
        {
            SetTargetTransform(e.CameraTarget);

            // Resets each tag's interpolation start to the character's current anchor, so tags
            // don't slide from stale positions after the camera switches target.
            for (int i = 0; i < _spawnedInfoObjects.Count; i++)
            {
                if (_spawnedInfoObjects[i].targetTransform != null)
                {
                    _spawnedInfoObjects[i].playerInfo.lastTargetPosition = _spawnedInfoObjects[i].targetTransform.position + FollowOffset;
                }
            }
        }

        /// <summary>
        /// Sets the point that distance fading is measured from. UpdateInfoTags falls back to the
        /// level camera when it is null.
        /// </summary>
        public void SetTargetTransform(Transform currentTarget)
        {
            _currentTargetTransform = currentTarget;
        }

        private void HandleGameLevelUnloaded(LevelLoadEvents.GameLevelUnloadedEvent evt)
        {
            // Destroys this level's displays and drops the camera. Only the spawn-tag subscription
            // is removed; the handles added in RegisterEvents remain.
            Clear();
            _levelCamera = null;
            if (_isActive)
            {
                _isActive = false;
                UnregisterSpawnPlayerTagEvent();
            }
        }

        private void UnregisterSpawnPlayerTagEvent()
        {
            if (_spawnPlayerTagEventHandler != null)
            {
                Events.Broadcaster.Instance.Deregister<SpawnPlayerTagEvent>(SpawnPlayerTag);
                _spawnPlayerTagEventHandler = null;
            }
        }

        private void OnClearEvent(ClearNameTags evt) { Clear(); }

        /// <summary>
        /// Score displays are removed by the same loop pattern used for name tags.
        /// </summary>
        private void Clear()
        {
            for (int i = _spawnedInfoObjects.Count - 1; i >= 0; i--)
            {
                if (_spawnedInfoObjects[i].playerInfo != null)
                {
                    Destroy(_spawnedInfoObjects[i].playerInfo.gameObject);
                }
            }
            _spawnedInfoObjects.Clear();

            for (int i = _spawnedScoreObjects.Count - 1; i >= 0; i--)
            {
                if (_spawnedScoreObjects[i].playerInfo != null)
                {
                    Destroy(_spawnedScoreObjects[i].playerInfo.gameObject);
                }
            }
            _spawnedScoreObjects.Clear();

            foreach (var kvp in _spawnedLivesHUDByCharacter)
            {
                // The screen-space lives HUD is a scene object reused across levels, so it is only
                // hidden. Instantiated HUDs are destroyed.
                if (kvp.Value != null && kvp.Value == _localPlayerScreenSpaceLivesHUD)
                {
                    kvp.Value.gameObject.SetActive(false);
                }
                else if (kvp.Value != null)
                {
                    Destroy(kvp.Value.gameObject);
                }
            }
            _spawnedLivesHUDByCharacter.Clear();
        }

        /// <summary>
        /// Builds one name tag per spawned player and marks party or squad membership between the
        /// local player and the others.
        /// </summary>
        private void SpawnPlayerTag(SpawnPlayerTagEvent spawnEvent)
        {
            PlayerInfoDisplay spawedInfo;
            string clientPartyID = PartyStateManager.Instance.CurrentGameServerPartyId;

            var hasValidMyPartyId = !String.IsNullOrEmpty(clientPartyID);
            var hasValidPartyId = !String.IsNullOrEmpty(spawnEvent.partyId);

            if (spawnEvent.localMember)
            {
                spawedInfo = Instantiate(_localPlayerPrefab, _nameTagParent.transform).GetComponent<PlayerInfoDisplay>();
                // A valid squad for the local player takes precedence over party tagging. Existing
                // tags are updated because remote players may have spawned before the local one.
                if (ClientSquadManager.Instance.IsValidSquad(spawnEvent.squadId))
                {
                    spawedInfo.SetSquadMemberTag(true);

                    for (int i = 0; i < _spawnedInfoObjects.Count; i++)
                    {
                        // Within the squad branch, a tag whose party matches the client's party
                        // gets the party marker, and any other tag in the same squad gets the
                        // squad marker.
                        if (hasValidMyPartyId && _spawnedInfoObjects[i].partyId == clientPartyID)
                        {
                            _spawnedInfoObjects[i].playerInfo.SetPartyMemberTag(false);
                        }
                        else if (_spawnedInfoObjects[i].squadId == spawnEvent.squadId)
                        {
                            _spawnedInfoObjects[i].playerInfo.SetSquadMemberTag(false);
                        }
                    }
                }
                else if (PartyStateManager.Instance.IsInPartyWithOthers())
                {
                    spawedInfo.SetPartyMemberTag(true);
                    for (int i = 0; i < _spawnedInfoObjects.Count; i++)
                    {
                        if (hasValidPartyId && _spawnedInfoObjects[i].partyId == spawnEvent.partyId)
                        {
                            _spawnedInfoObjects[i].playerInfo.SetPartyMemberTag(false);
                        }
                    }
                }

                // Distance fading is measured from the local player once it spawns.
                SetTargetTransform(spawnEvent.playerObject.transform);
            }
            else
            {
                spawedInfo = Instantiate(_networkedPlayerPrefab, _nameTagParent.transform).GetComponent<PlayerInfoDisplay>();
                ClientSquadManager clientSquadManager = ClientSquadManager.Instance;
                // For a remote player, a shared party wins over a shared squad, so one tag never
                // gets both markers here.
                if (hasValidMyPartyId && clientPartyID == spawnEvent.partyId)
                {
                    spawedInfo.SetPartyMemberTag(false);
                }
                else if (clientSquadManager.IsValidSquad(spawnEvent.squadId) && clientSquadManager.LocalPlayerSquadId == spawnEvent.squadId)
                {
                    spawedInfo.SetSquadMemberTag(false);
                }
            }

            // A respawn with the same key drops the old name subscription first, so it no longer
            // writes to the previous tag and Add below cannot hit a duplicate key.
            if (_playerNameSubscriptions != null && _playerNameSubscriptions.TryGetValue(spawnEvent.playerKey, out var sub))
            {
                sub?.Dispose();
                _playerNameSubscriptions.Remove(spawnEvent.playerKey);
            }
        
            if (PlatformServices.Current != null && PlatformServices.Current.PlayerDetailsService != null && 
                PlatformServices.Current.PlayerDetailsService.TryGetPlayerDetails(spawnEvent.playerKey, out var playerDetails, true))
            {
                if (playerDetails.ShouldSubscribeToName() && _playerNameSubscriptions != null)
                {
                    // A live subscription updates the tag text when the name changes. Otherwise
                    // the current name is set once.
                    var nameSubscription = playerDetails.Name.Subscribe((newName) => spawedInfo.SetText(newName));
                    _playerNameSubscriptions.Add(spawnEvent.playerKey, nameSubscription);
                }
                else
                {
                    spawedInfo.SetText(playerDetails.Name.Value);
                }
            }
            else
            {
                // Placeholder text used when no player details can be found.
                spawedInfo.SetText("...");
            }
        
            // Tags start hidden. UpdateInfoTags activates them once the display conditions hold.
            spawedInfo.gameObject.SetActive(false);
            spawedInfo.SetPlatformIcon(spawnEvent.platformId);

            _spawnedInfoObjects.Add(new PlayerInfo(spawedInfo,
                                                   spawnEvent.playerObject.transform,
                                                   spawnEvent.partyId,
                                                   spawnEvent.squadId,
                                                   (uint)spawnEvent.playerObject.TeamID,
                                                   _nameTagParent,
                                                   spawnEvent.playerObject.CustomisationHandler.VisualsRoot.gameObject));

            // The local player gets one score display per score parent.
            if (spawnEvent.localMember)
            {
                if (_scoreTagParent != null)
                {
                    for (int i = 0; i < _scoreTagParent.Length; i++)
                    {
                        SpawnPlayerScoreTag(spawnEvent);
                    }
                }
            }
        }

        private void SpawnPlayerScoreTag(SpawnPlayerTagEvent spawnEvent)
        {
            // Caps score displays at one per parent, so later local spawns add none until Clear
            // empties the list.
            if (_spawnedScoreObjects.Count >= _scoreTagParent.Length)        
            {
                return;
            }

            // The index is the count before Add. Both uses of it, here and in the constructor
            // arguments, are evaluated before the Add, so they name the same parent.
            PlayerInfoDisplay newScore = Instantiate(_localPlayerScorePrefab, _scoreTagParent[_spawnedScoreObjects.Count].transform).GetComponent<PlayerInfoDisplay>();        
            _spawnedScoreObjects.Add(new PlayerInfo(newScore,
                                                      spawnEvent.playerObject.transform,
                                                      spawnEvent.partyId,
                                                      spawnEvent.squadId,
                                                      (uint)spawnEvent.playerObject.TeamID,
                                                      _scoreTagParent[_spawnedScoreObjects.Count],
                                                      spawnEvent.playerObject.CustomisationHandler.VisualsRoot.gameObject));                
        }

        private void OnSpawnPlayerLivesIconsEvent(SpawnPlayerLivesIconsEvent spawnEvent)
        {
            PlayerLivesHUD spawnedHUD;

            // With the screen-space option, the local player reuses the single scene HUD instead
            // of instantiating a new one.
            if (spawnEvent.Fgcc.IsLocalPlayer && _useScreenSpaceLivesHUD)
            {
                GDbg.assert(_localPlayerScreenSpaceLivesHUD != null, "[PlayerInfoHUDBase] wants to use screen space lives HUD, but it isn't assigned");
                _localPlayerScreenSpaceLivesHUD.gameObject.SetActive(true);
                spawnedHUD = _localPlayerScreenSpaceLivesHUD;
            }
            else
            {
                PlayerLivesHUD prefabToUse = spawnEvent.Fgcc.IsLocalPlayer ? _localPlayerLivesHUDPrefab : _networkedPlayerLivesHUDPrefab;
                spawnedHUD = Instantiate(prefabToUse, _nameTagParent.transform);
            }

            spawnedHUD.Initialize(_cameraDirector, spawnEvent.Fgcc, spawnEvent.InitialNumLives, spawnEvent.InitialMaxLives);
            // The indexer replaces any entry already held for the same character.
            _spawnedLivesHUDByCharacter[spawnEvent.Fgcc] = spawnedHUD;
        }

        private void OnPlayerLivesChangedEvent(PlayerLivesChangedEvent evt)
        {
            PlayerLivesHUD hud;
            // Lives changes for characters without a spawned HUD are ignored.
            if (_spawnedLivesHUDByCharacter.TryGetValue(evt.Fgcc, out hud))
            {
                hud.SetNumLives(evt.NewLivesRemaining);
            }
        }

        private bool CanDisplayNames()
        {
            // Names show only while the user toggle is on, the camera uses a close or spectating
            // shot, and the session is playing or counting down to start.
            return _cameraDirector != null && ShowNames && (_cameraDirector.IsUsingCloseShot || _cameraDirector.IsUsingSpectatingPlayersShot) && (_clientGameManager.CurrentGameSession.IsGamePlaying || _clientGameManager.CurrentGameSession.IsStartCountdownActive);
        }

        public static void SetShowPlayerNamesByDefault(bool shouldShowPlayerNames) { ShowNames = shouldShowPlayerNames; }

        protected override void LateUpdate()
        {
            // Base update runs first. Everything after it needs an active HUD, a level camera and
            // Rewired.
            base.LateUpdate();
            if (!_isActive || _levelCamera == null || !RewiredManager.Instance.RewiredEnabled)
            {
                return;
            }

            // Pressing this Rewired action flips the shared name toggle.
            if (_rewiredPlayer.GetButtonDown(69))
            {
                ShowNames = !ShowNames;
            }

            if(_currentFocusedTeamId == -1)
            {
                _currentFocusedTeamId = _clientGameManager.GetFocusedTeamId();
            }
        
            // Evaluated once per frame, before the loops, because UpdateInfoTags reads the cached
            // value for every tag.
            _canDisplayNames = CanDisplayNames();
            for (int i = 0; i < _spawnedInfoObjects.Count; i++)
            {
                UpdateInfoTags(_spawnedInfoObjects[i]);
            }

            for (int i = 0; i < _spawnedScoreObjects.Count; i++)
            {
                UpdateInfoTags(_spawnedScoreObjects[i]);
            }

            foreach (var kvp in _spawnedLivesHUDByCharacter)
            {
                // Lives HUDs do their own placement and visibility work.
                kvp.Value.RefreshPositionAndVisibility();
            }
        }

        private bool PointInCameraViewport(Vector3 point)
        {
            if (_levelCamera == null) return false;
            Vector3 screenPos = _levelCamera.WorldToViewportPoint(point);
            // Viewport coordinates run 0..1 across the view, and a negative z means the point is
            // behind the camera and counts as off-screen.
            return !(screenPos.x < 0 || screenPos.x > 1 || screenPos.y < 0 || screenPos.y > 1 || screenPos.z < 0);
        }

        protected void UpdateInfoTags(PlayerInfo infoTag)
        {
            // A tag can show only while its character's visuals root is active, and then only when
            // names are allowed or the display has AlwaysShow set.
            bool visibilityOverrideState = infoTag.visualsGO != null && infoTag.visualsGO.activeSelf;
            bool shouldShowInfoDisplays = (_canDisplayNames || infoTag.playerInfo.AlwaysShow) && visibilityOverrideState;
            infoTag.playerInfo.gameObject.SetActive(shouldShowInfoDisplays);

            if (!shouldShowInfoDisplays)
            {
                infoTag.visualsPrevEnabled = visibilityOverrideState;
                return;
            }
        
            // Distance is measured from the followed character when there is one, not from the
            // camera itself.
            Transform camTrans = _currentTargetTransform != null ? _currentTargetTransform : _levelCamera.transform;

            bool isTagNull = infoTag.targetTransform == null;
            bool isCamNull = camTrans == null;
            bool tagInView = !isTagNull && !isCamNull && PointInCameraViewport(infoTag.targetTransform.position + FollowOffset);

            bool teamIdShouldBeHidden = CheckIsOpposingTeamMemberAndShouldHide((int)infoTag.teamId);

            // Hidden teams, missing transforms and off-screen anchors hide the parts of a tag
            // while keeping its GameObject active.
            if (teamIdShouldBeHidden || isTagNull || isCamNull || !tagInView)
            {
                infoTag.playerInfo.HideAll();
                infoTag.visualsPrevEnabled = visibilityOverrideState;
            }
            else
            {
                float playerToCamSqrDist = (infoTag.targetTransform.position - camTrans.position).sqrMagnitude;
                float fadeAlpha = 1.0f;

                // Alpha drops linearly over FadeDistanceRate squared units past the limit. With a
                // limit of 50 (2500 squared), a distance of 50.5 gives (2550.25 - 2500) / 100 =
                // 0.50 and alpha about 0.5. At 51 and beyond, Lerp clamps and alpha reaches 0.
                if (playerToCamSqrDist > _sqrFadeDist)
                {
                    fadeAlpha = Mathf.Lerp(1, 0, (playerToCamSqrDist - _sqrFadeDist) / FadeDistanceRate);
                }

                Vector3 playerHudPos = infoTag.targetTransform.position + FollowOffset;

                if (infoTag.visualsPrevEnabled || !visibilityOverrideState)
                {
                    // Smooths the anchor toward the character. At 60 fps the factor is 30 *
                    // 0.0167, about 0.5, so the tag covers half the gap each frame. At 30 fps or
                    // slower the factor clamps to 1 and the tag snaps.
                    playerHudPos = Vector3.Lerp(infoTag.playerInfo.lastTargetPosition, playerHudPos, Mathf.Clamp01(ObjectInterpolationSpeed * Time.deltaTime));
                }

                infoTag.playerInfo.targetIndicatorWorldPos = playerHudPos;

                // Fully faded tags without AlwaysShow, or any tag while names are toggled off,
                // skip the screen-space repositioning and keep their last position.
                if (fadeAlpha > 0 || infoTag.playerInfo.AlwaysShow)
                {
                    if (ShowNames || infoTag.playerInfo.AlwaysShow)
                    {
                        CalculatePosition(infoTag);
                    }
                }

                // Saved on the display component, so the next frame's interpolation starts from
                // here.
                infoTag.playerInfo.lastTargetPosition = playerHudPos;
                infoTag.playerInfo.UpdateInfo(ShowNames, fadeAlpha);
                infoTag.visualsPrevEnabled = visibilityOverrideState;

            }
        }

        /// <summary>
        /// ShouldHideOpposingTeamNameTags is indexed by the focused team id. A value of 1 hides
        /// tags of every other team.
        /// </summary>
        private bool CheckIsOpposingTeamMemberAndShouldHide(int teamId)
        {
            // Check if we are still relying on the default Game Mode behavior. 
            if(_currentFocusedTeamId == -1 
               || _cameraDirector.IsUsingSpectatingPlayersShot
               || _clientGameManager.GameRules.ShouldHideOpposingTeamNameTags == null
               || _currentFocusedTeamId >= _clientGameManager.GameRules.ShouldHideOpposingTeamNameTags.Length)
            {
                // Still using default behavior.
                return false;
            }

            return teamId != _currentFocusedTeamId && _clientGameManager.GameRules.ShouldHideOpposingTeamNameTags[_currentFocusedTeamId] == 1;
        }

        private void OnDisable() 
        {
            // Disposing ends the name streams, so no disabled tag receives new text. The
            // dictionary is emptied so later spawns can add fresh entries.
            foreach (var sub in _playerNameSubscriptions)
            {
                sub.Value?.Dispose();
            }
            _playerNameSubscriptions.Clear();
        }

        public override void Cleanup()
        {
            // The spawn-tag handler is removed before base cleanup runs.
            UnregisterSpawnPlayerTagEvent();
            base.Cleanup();        
        }
    }
}

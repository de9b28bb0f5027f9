/*
 * Runs the character debug overlay. When toggled on, the local player is tracked in full and shown
 * in a fixed panel. Remote players are picked by clicking them, which starts basic tracking with a
 * pooled tracker and a pooled HUD that follows the character on screen. Clicking a tracked player
 * again stops its tracking. OnDataTrackerStoppedTrackingData then returns both pooled objects and
 * drops the entry. Mouse picking and HUD placement only run between the server's start-game
 * message and the end of the round or a disconnect. Event registrations made in Start are undone
 * in OnDestroy.
 */
using System.Collections.Generic;
using Events;
using BrisaRa;
using MIVAREX.Utility;
using Rewired;
using UnityEngine;

namespace FG.Common
{
    public class CharacterDebugOverlay : MonoBehaviour
    {
        [SerializeField]
        private CharacterDataTrackerPool _dataTrackerPool;
        [SerializeField]
        private CharacterDebugDataHUDPool _characterDebugDataHUDPool;
        [SerializeField]
        private CharacterDebugDataUI _characterDebugDataUI;
        [SerializeField]
        private GameObject _characterDebugGameObject;
        [SerializeField]
        private GameObject _characterSlideDebugGameObject;
        [SerializeField]
        private GameObject _debugOverlayUI;

        /// <summary>
        /// Maximum length of the picking ray, in world units.
        /// </summary>
        private const float RaycastMaxDistance = 1000;

        private Player _rewiredPlayer;
        private CameraDirector _cameraDirector = null;

        /// <summary>
        /// Raises the anchor point 5 world units above the character's transform before it is
        /// projected to the screen.
        /// </summary>
        private static readonly Vector3 DataTrackerUIOffset = new Vector3(0, 5, 0);
        /// <summary>
        /// Broadcaster handles kept so OnDestroy can deregister every registration made in Start.
        /// </summary>
        private readonly List<EventSystem.Handle> _trackingHandles = new List<EventSystem.Handle>();

        /// <summary>
        /// Taken from the pool once, the first time a local player initialises, and reused
        /// afterwards.
        /// </summary>
        private CharacterDataTracker _localPlayerDataTracker;
        private FallGuysCharacterController _localPlayerCharacterController;

        /// <summary>
        /// One entry per remote player being tracked, found by PlayerID through a linear search.
        /// </summary>
        private List<DataTrackingInfo> _activeDataTrackingInfos = new List<DataTrackingInfo>();

        /// <summary>
        /// Set true by HandleServerStartGame, and false on end of round or disconnect. Update and
        /// LateUpdate both check it.
        /// </summary>
        private bool _canTrackInput = false;

        private bool _isDebugOverlayEnabled = false;
        private bool _isSlideDebugOverlayEnabled = false;

        private LayerMask _remotePlayerLayerMask;

        private uint _localPlayerID;

        private void Start()
        {
            GDbg.assert(_dataTrackerPool != null);
            GDbg.assert(_characterDebugDataHUDPool != null);
            GDbg.assert(_characterDebugDataUI != null);
            GDbg.assert(_characterDebugGameObject != null);
            GDbg.assert(_characterSlideDebugGameObject != null);
            GDbg.assert(_debugOverlayUI != null);

            // Both flags start false, so the slide panel starts hidden until its toggle event
            // arrives.
            _characterSlideDebugGameObject.SetActive(_isSlideDebugOverlayEnabled);

            // Remote Fall Guys and Fraggles are on this layer.
            _remotePlayerLayerMask = 1 << 11;

            // Each registration handle is stored so it can be released in OnDestroy.
            _trackingHandles.Add(Broadcaster.Instance.Register<OnLocalPlayerInitialized>(OnLocalPlayerInitialized));
            _trackingHandles.Add(Broadcaster.Instance.Register<Fraggle.OnFragglePlayerInitialized>(OnFragglePlayerInitialized));
            _trackingHandles.Add(Broadcaster.Instance.Register<FGDebug.GlobalDebug.DebugToggleCharacterDebugUI>(ToggleCharacterDebugUI));
            _trackingHandles.Add(Broadcaster.Instance.Register<FGDebug.GlobalDebug.DebugToggleCharacterSlideDebugUI>(ToggleSlideDebugUI));
            _trackingHandles.Add(Broadcaster.Instance.Register<OnAwake<CameraDirector>>(OnAwakeCameraDirector));
            _trackingHandles.Add(Broadcaster.Instance.Register<OnDisconnectFromServer>(OnDisconnectFromServer));

            // These are plain C# events rather than Broadcaster registrations, so OnDestroy
            // removes them separately.
            CGMDespatcher.m_onGameServerStartGame += HandleServerStartGame;
            CGMDespatcher.m_onGameServerEndRound += HandleServerEndRound;
        }

        /// <summary>
        /// On the select button, casts a ray from the mouse against the remote-player layer only.
        /// The hit transform must carry a FallGuysCharacterController and must map to client player
        /// data. If that player is already tracked, the click stops tracking; otherwise it starts.
        /// </summary>
        private void Update()
        {
            if(_canTrackInput)
            {
                if (_rewiredPlayer.GetButtonDown(RewiredConsts.Action.Debug_DebugSelectCharacterDataUI))
                {
                    Ray ray = _cameraDirector.MainNativeCam.ScreenPointToRay(Input.mousePosition);
                    if (Physics.Raycast(ray, out RaycastHit hit, RaycastMaxDistance, _remotePlayerLayerMask))
                    {
                        FallGuysCharacterController character = hit.transform.GetComponent<FallGuysCharacterController>();

                        if (character != null)
                        {
                            NetworkPlayerDataClient playerData = Singleton<GlobalGameStateClient>.Instance.GetClientPlayerDataForNetId(character.NetObject.NetID);

                            if (playerData != null)
                            {
                                if (TryGetActiveDataTrackingInfo(playerData.remotePlayerID, out DataTrackingInfo info))
                                {
                                    // Cleanup is not done here. It happens in
                                    // OnDataTrackerStoppedTrackingData, which was subscribed to
                                    // this tracker when tracking began.
                                    info.DataTracker.StopTrackingData();
                                }
                                else
                                {
                                    // A tracker and a HUD are both needed. If the HUD pool is
                                    // empty, the tracker just taken is returned so it stays
                                    // available.
                                    if (_dataTrackerPool.TryGet(out CharacterDataTracker dataTracker))
                                    {
                                        if (_characterDebugDataHUDPool.TryGet(out CharacterDebugDataHUD dataHUD))
                                        {
                                            // Remote players get the BasicData policy, while the
                                            // local player uses FullData.
                                            dataTracker.StartTrackingData(character, playerData.remotePlayerID, CharacterDataTracker.TrackingPolicy.BasicData);
                                            // Subscribed before the entry is added, so a later
                                            // stop can find the entry by PlayerID and release both
                                            // pooled objects.
                                            dataTracker.OnStopTrackingData += OnDataTrackerStoppedTrackingData;

                                            dataHUD.SetDataTracker(dataTracker);

                                            // The HUD's GameObject and the character's cached
                                            // transform are stored for LateUpdate's per-frame
                                            // placement.
                                            _activeDataTrackingInfos.Add(new DataTrackingInfo(playerData.remotePlayerID, dataTracker, dataHUD, dataHUD.gameObject, character.CachedTransform));
                                        }
                                        else
                                        {
                                            _dataTrackerPool.Return(dataTracker);
                                            GDbg.DebugLogWarning($"No HUD display available to show tracking data.");
                                        }
                                    }
                                    else
                                    {
                                        GDbg.DebugLogWarning($"Can't toggle Character UI for character {playerData.ToNameLogString()}: MAX number of characters enabled, please disable other characters first.");
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs after Update so each HUD is placed from this frame's character positions. It needs
        /// a camera and the input window to be open.
        /// </summary>
        private void LateUpdate()
        {
            if(_cameraDirector == null || !_canTrackInput)
            {
                return;
            }

            if (_activeDataTrackingInfos != null && _activeDataTrackingInfos.Count > 0)
            {
                for (int i = 0; i < _activeDataTrackingInfos.Count; ++i)
                {
                    UpdateDataHUDPosition(_activeDataTrackingInfos[i]);
                }
            }
        }

        /// <summary>
        /// Projects the point above the character to screen space. A positive z means the point is
        /// in front of the camera, and the HUD is moved there with its local z reset to 0 so it
        /// stays flat in its parent's plane. For example, a character 10 units ahead gives z = 10
        /// and is shown; one behind the camera gives a negative z and its HUD is deactivated.
        /// activeSelf is checked so SetActive is only called on a real change.
        /// </summary>
        private void UpdateDataHUDPosition(DataTrackingInfo dataTrackingInfo)
        {
            var hudPosition = dataTrackingInfo.TargetTransform.position + DataTrackerUIOffset;
            var hudTransform = dataTrackingInfo.DisplayHUDGameObject.transform;
            var hudGameObject = dataTrackingInfo.DisplayHUDGameObject;
            var vHud3DPosition = _cameraDirector.MainNativeCam.WorldToScreenPoint(hudPosition);

            if (vHud3DPosition.z > 0)
            {
                hudTransform.position = vHud3DPosition;
                Vector3 hudLocalPos = hudTransform.localPosition;
                hudLocalPos.z = 0;
                hudTransform.localPosition = hudLocalPos;
               
                if (!hudGameObject.activeSelf)
                {
                    hudGameObject.SetActive(true);
                }
            }
            else
            {
                if (hudGameObject.activeSelf)
                {
                    hudGameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Returns a copy of the first matching entry, because DataTrackingInfo is a struct. On a
        /// miss it returns false and a default entry.
        /// </summary>
        private bool TryGetActiveDataTrackingInfo(uint playerKey, out DataTrackingInfo trackingInfo)
        {
            if (_activeDataTrackingInfos != null && _activeDataTrackingInfos.Count > 0)
            {
                foreach (DataTrackingInfo info in _activeDataTrackingInfos)
                {
                    if (info.PlayerID == playerKey)
                    {
                        trackingInfo = info;
                        return true;
                    }
                }
            }

            trackingInfo = default;
            return false;
        }

        /// <summary>
        /// Flips the panel and mirrors its state into the flag. Tracking starts only when the panel
        /// turns on and a local player is already known. Turning the panel off leaves the tracker
        /// running.
        /// </summary>
        private void ToggleCharacterDebugUI(FGDebug.GlobalDebug.DebugToggleCharacterDebugUI toggleEvent)
        {
            _characterDebugGameObject.SetActive(!_characterDebugGameObject.activeSelf);

            _isDebugOverlayEnabled = _characterDebugGameObject.activeSelf;

            if (_isDebugOverlayEnabled && _localPlayerCharacterController != null)
            {
                StartTrackingLocalPlayerData();
            }
        }

        /// <summary>
        /// The slide panel shares the same local tracker and UI binding as the main panel.
        /// </summary>
        private void ToggleSlideDebugUI(FGDebug.GlobalDebug.DebugToggleCharacterSlideDebugUI toggleEvent)
        {
            _characterSlideDebugGameObject.SetActive(!_characterSlideDebugGameObject.activeSelf);

            _isSlideDebugOverlayEnabled = _characterSlideDebugGameObject.activeSelf;

            if (_isSlideDebugOverlayEnabled && _localPlayerCharacterController != null)
            {
                StartTrackingLocalPlayerData();
            }
        }

        /// <summary>
        /// This handler and the Fraggle one write the same fields, so whichever initialisation
        /// event arrives last decides the local player.
        /// </summary>
        private void OnLocalPlayerInitialized(OnLocalPlayerInitialized eventData)
        {
            _localPlayerCharacterController = eventData.Character;
            _localPlayerID = eventData.PlayerId;
            OnAfterPlayerInitialized();
        }

        private void OnFragglePlayerInitialized(Fraggle.OnFragglePlayerInitialized eventData)
        {
            _localPlayerCharacterController = eventData.Character;
            _localPlayerID = eventData.PlayerId;
            OnAfterPlayerInitialized();
        }

        /// <summary>
        /// Uses the pool's Get rather than TryGet and only when no tracker is held yet, so
        /// re-initialisation reuses the same tracker. Tracking starts now only if either panel is
        /// already enabled.
        /// </summary>
        private void OnAfterPlayerInitialized()
        {
            if(_localPlayerDataTracker == null)
            {
                _localPlayerDataTracker = _dataTrackerPool.Get();
            }

            if (_isDebugOverlayEnabled || _isSlideDebugOverlayEnabled)
            {
                StartTrackingLocalPlayerData();
            }
        }

        /// <summary>
        /// Each call rebinds the data UI through SetDataTracker.
        /// </summary>
        private void StartTrackingLocalPlayerData()
        {
            _localPlayerDataTracker.StartTrackingData(_localPlayerCharacterController, _localPlayerID, CharacterDataTracker.TrackingPolicy.FullData);
            _characterDebugDataUI.SetDataTracker(_localPlayerDataTracker);
        }

        private void HandleServerStartGame(GameMessageServerStartGame msg)
        {
            // The Rewired player is fetched before _canTrackInput is set, because Update reads it
            // as soon as the flag is true.
            _rewiredPlayer = ReInput.players.GetPlayer((int)RewiredConsts.Player.One);
            _canTrackInput = true;
        }

        private void HandleServerEndRound(GameMessageServerEndRound msg)
        {
            _canTrackInput = false;
        }

        private void OnDisconnectFromServer(OnDisconnectFromServer evt)
        {
            _canTrackInput = false;
        }

        private void OnAwakeCameraDirector(OnAwake<CameraDirector> obj)
        {
            _cameraDirector = obj.obj;
        }

        /// <summary>
        /// Unsubscribes first. The pooled objects are only returned if an entry for the tracker's
        /// PlayerID exists. List.Remove matches the struct by value, so the copy returned by the
        /// lookup removes the stored entry.
        /// </summary>
        private void OnDataTrackerStoppedTrackingData(CharacterDataTracker dataTracker)
        {
            dataTracker.OnStopTrackingData -= OnDataTrackerStoppedTrackingData;

            if(TryGetActiveDataTrackingInfo(dataTracker.PlayerID, out DataTrackingInfo dataTrackingInfo))
            {
                _dataTrackerPool.Return(dataTracker);
                _characterDebugDataHUDPool.Return(dataTrackingInfo.DisplayHUD);

                _activeDataTrackingInfos.Remove(dataTrackingInfo);
            }
        }

        /// <summary>
        /// Releases every Broadcaster handle and removes the two despatcher event handlers added in
        /// Start.
        /// </summary>
        private void OnDestroy()
        {
            if (_trackingHandles != null && _trackingHandles.Count > 0)
            {
                foreach (EventSystem.Handle handle in _trackingHandles)
                {
                    Broadcaster.Instance.Deregister(handle);
                }

                _trackingHandles.Clear();
            }

            CGMDespatcher.m_onGameServerStartGame -= HandleServerStartGame;
            CGMDespatcher.m_onGameServerEndRound -= HandleServerEndRound;
        }

        /// <summary>
        /// Everything needed to place and release one remote player's debug HUD. PlayerID is the
        /// lookup key.
        /// </summary>
        private struct DataTrackingInfo
        {
            public uint PlayerID;
            public CharacterDataTracker DataTracker;
            public CharacterDebugDataHUD DisplayHUD;
            public GameObject DisplayHUDGameObject;
            public Transform TargetTransform;

            public DataTrackingInfo(uint playerID, CharacterDataTracker dataTracker, CharacterDebugDataHUD displayHUD, GameObject displayHUDGameObject, Transform targetTransform)
            {
                PlayerID = playerID;
                DataTracker = dataTracker;
                DisplayHUD = displayHUD;
                DisplayHUDGameObject = displayHUDGameObject;
                TargetTransform = targetTransform;
            }
        }

    }
}

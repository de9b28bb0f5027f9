/*
 * Runs level-of-detail selection for the scene through one persistent LodManager, which owns a
 * LodJobsManager and an optional LodCharacterUpdater. Subscribers register through the manager,
 * and camera, player and settings changes are pushed into the job manager as they happen. Each
 * LateUpdate asks the job manager to recompute LODs, but only once the camera is set and a client
 * game is playing, or at any time in quick play. Scenes can override individual settings, and
 * ResetLodSettings restores the copy saved in Awake.
 */
using System;
using UnityEngine;

namespace FG.Common.LODs
{
    public sealed class LodManager : MonoBehaviour
    {
        /// <summary>
        /// Set only by OnCameraChanged. It is null while no director is set or the director has no
        /// main camera.
        /// </summary>
        private Transform _cameraTransform;

        private static LodManager _instance;
        /// <summary>
        /// Set in OnDestroy so the Instance getter does not build a fresh manager while the old one
        /// is being torn down. Awake clears it again.
        /// </summary>
        private static bool _isDestroying;

        public bool ForceHighLod
        {
            get => _lodJobsManager.ForceHighLod;
            set => _lodJobsManager.ForceHighLod = value;
        }

        [SerializeField] private LodSettings _lodSettings;
        private LodJobsManager _lodJobsManager;
        private CameraDirector _cameraDirector;
        private Transform _mainPlayerTransform;

        public bool DisableObjectLOD => _lodSettings.disableObjectLOD;

        /// <summary>
        /// When true, LateUpdate skips every GameStateView and camera check and always updates
        /// LODs.
        /// </summary>
        public static bool IsInQuickPlay
        {
            get => _isInQuickPlay;
            set => _isInQuickPlay = value;
        }

        private static bool _isInQuickPlay = false;

        /// <summary>
        /// Taken at the end of Awake. LodSettings is a struct, so this is a value copy, and
        /// overrides to _lodSettings never change it.
        /// </summary>
        LodSettings _defaultLodSettings;

        public static LodManager Instance
        {
            get
            {
                // Instance is resolved lazily: first any manager already in the scene, then a
                // newly created one.
                if (_instance == null && !_isDestroying)
                {
                    _instance = FindObjectOfType<LodManager>();

                    if (_instance == null)
                    {
                        // AddComponent runs Awake at once, so Awake normally builds the job
                        // manager before the null check below.
                        _instance = new GameObject("LodManager").AddComponent<LodManager>();
                        if (_instance._lodJobsManager == null)
                        {
                            var lodSettings = _instance._lodSettings;
                            _instance._lodJobsManager = new LodJobsManager(lodSettings.mediumDistance,
                                lodSettings.lowDistance, lodSettings.offDistance, lodSettings.logicalMediumDistance,
                                lodSettings.logicalLowDistance, lodSettings.logicalOffDistance);

                            if (PlatformManager.LodCharacterUpdates())
                                _instance._characterUpdater = new LodCharacterUpdater(lodSettings.maxAnimUpdates);
                        }

                        // Only a manager created here is kept across scene loads. One found with
                        // FindObjectOfType keeps its own lifetime.
                        DontDestroyOnLoad(_instance);
                    }
                }

                return _instance;
            }
        }

        LodCharacterUpdater _characterUpdater = null;

        /// <summary>
        /// Forwards a character's LOD change to the character updater. A maxAnimUpdates of zero
        /// turns this into a no-op, and the updater is created on first use if the platform allows
        /// it.
        /// </summary>
        public void SetUpdateLOD(FallGuysCharacterController character, LodLevel oldLod, LodLevel newLod)
        {
            if (_lodSettings.maxAnimUpdates != 0)
            {
                if (PlatformManager.LodCharacterUpdates())
                {
                    if (_characterUpdater == null)
                        _instance._characterUpdater = new LodCharacterUpdater(_lodSettings.maxAnimUpdates);
                    _characterUpdater.SetUpdateLOD(character, oldLod, newLod);
                }
            }
        }

        private void Awake()
        {
            _isDestroying = false;
            if (_lodJobsManager == null)
            {
                _lodJobsManager = new LodJobsManager(_lodSettings.mediumDistance, _lodSettings.lowDistance,
                    _lodSettings.offDistance, _lodSettings.logicalMediumDistance, _lodSettings.logicalLowDistance,
                    _lodSettings.logicalOffDistance);
                // The high-LOD caps are applied at creation, so they hold from the first
                // UpdateLODs call.
                _lodJobsManager.SetMaxLods(_lodSettings.maxHighLods, _lodSettings.maxHighLogicalLods);

                // characters update LOD skipper
                if (PlatformManager.LodCharacterUpdates())
                    _characterUpdater = new LodCharacterUpdater(_lodSettings.maxAnimUpdates);
            }

            // Any camera switch re-reads the main camera from the current director.
            Events.Broadcaster.Instance
                .Register<CameraDirector.CameraChangedEvent>(evt => { OnCameraChanged(); });

            _defaultLodSettings = _lodSettings;
        }

        void Update()
        {
            if (_characterUpdater != null)
                _characterUpdater.ManagedUpdate();
        }

        /// <summary>
        /// LateUpdate runs after every Update, so UpdateLODs sees transforms as they were moved
        /// this frame.
        /// </summary>
        private void LateUpdate()
        {
            if (_lodJobsManager == null)
                return;
            
            // Early-Out unless the camera is ready, our GameStateView is available, and we are in a playing client game.
            // If we are in Quick-Play we bypass the server check.
            if (!IsInQuickPlay)
            {
                if (GameStateView.Instance == null) return;
                // Servers never compute LODs, and neither do clients before the camera is known or
                // while the game is not playing.
                if (_isDestroying || !_lodJobsManager.HasCamera || GameStateView.Instance.IsGameServer || !GameStateView.Instance.IsGamePlaying)
                    return;
            }

            _lodJobsManager.UpdateLODs(true);
        }

        private void OnDestroy()
        {
            // Blocks lazy re-creation through Instance for the rest of teardown.
            _isDestroying = true;
            _lodJobsManager?.Dispose();
        }

        /// <summary>
        /// Both calls assume Awake has already created _lodJobsManager.
        /// </summary>
        public void Subscribe(ILODAware subscriber)
        {
            _lodJobsManager.Subscribe(subscriber);
        }

        public void Unsubscribe(ILODAware subscriber)
        {
            _lodJobsManager.Unsubscribe(subscriber);
        }

        // overrides default lod settings with new settings, using only the values of the struct that are set
        public void OverrideLodSettings(LodSettings newSettings)
        {
            // Only positive distances replace the current ones. For example, a mediumDistance of 0
            // leaves the old medium distance in place, while 30 replaces it.
            if (newSettings.mediumDistance > 0)
                _lodSettings.mediumDistance = newSettings.mediumDistance;
            if (newSettings.lowDistance > 0)
                _lodSettings.lowDistance = newSettings.lowDistance;
            if (newSettings.offDistance > 0)
                _lodSettings.offDistance = newSettings.offDistance;
            if (newSettings.logicalMediumDistance > 0)
                _lodSettings.logicalMediumDistance = newSettings.logicalMediumDistance;
            if (newSettings.logicalLowDistance > 0)
                _lodSettings.logicalLowDistance = newSettings.logicalLowDistance;
            if (newSettings.logicalOffDistance > 0)
                _lodSettings.logicalOffDistance = newSettings.logicalOffDistance;

            // All six distances are sent together, overridden or not, so the job manager always
            // holds the merged set.
            _lodJobsManager.SetDistances(_lodSettings.mediumDistance, _lodSettings.lowDistance,
                _lodSettings.offDistance, _lodSettings.logicalMediumDistance, _lodSettings.logicalLowDistance,
                _lodSettings.logicalOffDistance);

            // LodLevel.Default in the new settings means the current threshold is kept.
            if (newSettings.disableCharacterCollisionsLODThreshold != LodLevel.Default)
                _lodSettings.disableCharacterCollisionsLODThreshold = newSettings.disableCharacterCollisionsLODThreshold;
            if (newSettings.disableShadowsLOD != LodLevel.Default)
                _lodSettings.disableShadowsLOD = newSettings.disableShadowsLOD;

            // A zero count means the current cap is kept.
            if (newSettings.maxHighLods != 0)
                _lodSettings.maxHighLods = newSettings.maxHighLods;
            if (newSettings.maxAnimUpdates != 0)
                _lodSettings.maxAnimUpdates = newSettings.maxAnimUpdates;
            if (newSettings.maxHighLogicalLods != 0)
                _lodSettings.maxHighLogicalLods = newSettings.maxHighLogicalLods;
            if (newSettings.maxShadows != 0)
                _lodSettings.maxShadows = newSettings.maxShadows;
            // Unlike the other fields, disableObjectLOD is always copied, so an override whose
            // value is false turns it off.
            _lodSettings.disableObjectLOD = newSettings.disableObjectLOD;

            // The caps are pushed after merging, so values left unchanged are re-sent as well.
            _lodJobsManager.SetMaxLods(_lodSettings.maxHighLods, _lodSettings.maxHighLogicalLods);
            if (_characterUpdater != null)
                _characterUpdater.SetMaxAnimUpdates(_lodSettings.maxAnimUpdates);
        }

        /// <summary>
        /// Restores the saved default _lodSettings and pushes them back to the job
        /// manager.
        /// </summary>
        public void ResetLodSettings()
        {
            // Struct assignment restores every field, including the shadow and collision
            // thresholds and disableObjectLOD. Those are read directly from _lodSettings, so they
            // need no push.
            _lodSettings = _defaultLodSettings;
            _lodJobsManager.SetDistances(_lodSettings.mediumDistance, _lodSettings.lowDistance,
                _lodSettings.offDistance, _lodSettings.logicalMediumDistance, _lodSettings.logicalLowDistance,
                _lodSettings.logicalOffDistance);
            _lodJobsManager.SetMaxLods(_lodSettings.maxHighLods, _lodSettings.maxHighLogicalLods);
            if (_characterUpdater != null)
                _characterUpdater.SetMaxAnimUpdates(_lodSettings.maxAnimUpdates);
        }

        public bool ShouldDisableCharacterCollisions(LodLevel lodLevel)
        {
            // A Disabled threshold means collisions are never turned off. Otherwise any level at
            // or past the threshold, in LodLevel's declared order, disables them.
            if (_lodSettings.disableCharacterCollisionsLODThreshold == LodLevel.Disabled)
                return false;
            return lodLevel >= _lodSettings.disableCharacterCollisionsLODThreshold;
        }

        public bool ShouldDisableCharacterShadows(LodLevel lodLevel)
        {
            // With the threshold set to High, a character at High keeps its shadows, while every
            // later level in LodLevel order returns true from the comparison below.
            if (_lodSettings.disableShadowsLOD == LodLevel.Disabled ||
                (lodLevel == LodLevel.High && _lodSettings.disableShadowsLOD == LodLevel.High))
                return false;
            return lodLevel >= _lodSettings.disableShadowsLOD;
        }

        public void SetCameraDirector(CameraDirector cameraDirector)
        {
            _cameraDirector = cameraDirector;
            OnCameraChanged();
        }

        public void UnsetCameraDirector(CameraDirector cameraDirector)
        {
            // Only the director that is currently set can unset itself, so a late call from a
            // replaced director is ignored.
            if (cameraDirector != _cameraDirector)
                return;
            _cameraDirector = null;
            OnCameraChanged();
        }

        public Transform GetCurrentCameraTransform()
        {
            return _cameraTransform;
        }

        private void OnCameraChanged()
        {
            // A missing director or main camera hands null to the job manager. That leaves
            // HasCamera to block LateUpdate outside quick play.
            var camera = _cameraDirector?.MainNativeCam?.transform;
            _lodJobsManager.SetCameraTransform(camera);
            _cameraTransform = camera;
        }

        public void SetMainPlayerTransform(Transform mainPlayer)
        {
            Debug.Log("[Lod Mananger] Setting main player transform.");
            _mainPlayerTransform = mainPlayer;
            _lodJobsManager.SetPlayerTransform(mainPlayer);
        }

        // Lod Setting struct
        [Serializable]
        public struct LodSettings
        {
            /// <summary>
            /// Render-LOD distances. A positive value in an override replaces the current one.
            /// </summary>
            public float mediumDistance;
            public float lowDistance;
            public float offDistance;

            /// <summary>
            /// Logical-LOD distances, sent alongside the render distances.
            /// </summary>
            public float logicalMediumDistance;
            public float logicalLowDistance;
            public float logicalOffDistance;

            public LodLevel disableCharacterCollisionsLODThreshold;
            public bool disableObjectLOD;
            public LodLevel disableShadowsLOD;

            public int maxShadows;
            public int maxHighLods;
            public int maxHighLogicalLods;
            /// <summary>
            /// Zero leaves SetUpdateLOD doing nothing.
            /// </summary>
            public int maxAnimUpdates;
        }
    }
}

/*
 * Runs the level editor's reticle-driven build state. Initialise reuses or spawns the reticle
 * object, then sets up its camera controller, Rewired input maps, shadow projector and wall
 * controller; DisableState and Teardown switch them off again and hand control back to the game
 * cameras. While nothing is selected, each Update sphere-casts downward from above the reticle,
 * highlights the nearest placeable object and starts a timed lerp of the reticle height toward
 * that object's hover marker or back down to 0.1. Selection, highlighting and placement share
 * fields with the base input handler, chiefly _selectedObject, _objectCurrentlyAbove,
 * CurrentReticleMode and _objectPlacementContext. SetSelectedObject is the central transition: it
 * unhooks the old object, syncs the manager's selected and highlighted objects, and picks the
 * reticle mode and selection sub-mode. PlaceObject and CancelPlaceSelectedObject both finish by
 * clearing the selection through it.
 */
using System;
using System.Collections.Generic;
using Events;
using FG.Common;
using FG.Common.CMS;
using FG.Common.Loadables;
using LevelEditor;
using Levels.Obstacles;
using MIVAREX.Utility;
using Newtonsoft.Json;
using Rewired;
using ScriptableObjects;
using UnityEngine;
using Albenia.Framework;
using Albenia.Framework.ExtensionMethods;
using Albenia.Integration;
using Object = UnityEngine.Object;
namespace BrisaRa
{
    /// <summary>
    /// Implements the editor state lifecycle (Initialise, then EnableState and DisableState around
    /// pauses, then Teardown) on top of the reticle input handler, which owns the shared selection
    /// fields used here.
    /// </summary>
    public class LevelEditorStateReticle : LevelEditorStateReticleInputHandler, ILevelEditorState, ILevelEditorCoreBehaviours
    {
        #region Initialisation
        
        /// <summary>
        /// Shared hit buffer for the vertical sphere casts in DetectObjects and DoVerticalRaycast.
        /// Hits beyond its 20 slots are dropped by RaycastNonAlloc, and being static it is shared
        /// by every instance.
        /// </summary>
        private static RaycastHit[] _raycastHits = new RaycastHit[20];
        /// <summary>
        /// Hit buffer for ReticleRaycast. It starts with 4 slots and grows by
        /// ReticleRaycastHitsGrowRate whenever a cast fills it. It never shrinks, and because it is
        /// static the grown size carries over to later states.
        /// </summary>
        private static RaycastHit[] _reticleRaycastHits = new RaycastHit[4];
        /// <summary>
        /// Reticle height the hover lerp moves toward: a hovered object's ReticleHover marker
        /// height, or 0.1 when returning to the ground.
        /// </summary>
        private float _targetHoverHeight;
        /// <summary>
        /// Reticle height captured when a hover lerp starts; PositionReticleForObjects interpolates
        /// from it to _targetHoverHeight.
        /// </summary>
        private float _startingHoverHeight;
        /// <summary>
        /// Counts down from LevelEditorManager.ReticleLerpTime to zero during a hover lerp, and is
        /// reset to the full time when the lerp ends.
        /// </summary>
        private float _reticleLerpTimer;

        /// <summary>
        /// Reticle object, reused from the manager when one already exists so that re-entering the
        /// state does not spawn a second one.
        /// </summary>
        private GameObject _reticleGameObject = null;
        /// <summary>
        /// Set by SetLookPosAndDir to a point one unit off the surface under the reticle ray;
        /// returned by GetLookPosition.
        /// </summary>
        private Vector3 _lookPosition;
        /// <summary>
        /// Holds the constructor's start direction until SetLookPosAndDir overwrites it with the
        /// camera's Euler angles.
        /// </summary>
        private Vector3 _lookDirection;

        const int ReticleRaycastHitsInitialSize = 4;
        /// <summary>
        /// Slots added to _reticleRaycastHits each time a reticle raycast fills the whole buffer.
        /// </summary>
        const int ReticleRaycastHitsGrowRate = 2;
        
        /// <summary>
        /// Set by DetectObjects and ResetReticleHoverHeight to start a hover lerp;
        /// PositionReticleForObjects clears it once the timer reaches zero.
        /// </summary>
        private bool _adjustHoverHeight = false;
        
        /// <summary>
        /// Starts in ObjectSelected with the PlacingNewObject context when an object is passed in,
        /// and in EmptySpace otherwise. A passed object is flagged as newly spawned, so cancelling
        /// it undoes its creation instead of reverting it.
        /// </summary>
        public LevelEditorStateReticle(Vector3 startDirection, LevelEditorPlaceableObject selectedObject = null)
        {
            LevelEditorStateExplore.PreparePerformanceCapture();
            
            // The mode that SetSelectedObject picks here is overwritten by the branch just below,
            // which decides the starting mode.
            SetSelectedObject(selectedObject, true, false, false);
            if (Helpers.IsNotNull(selectedObject))
            {
                CurrentReticleMode = ReticleMode.ObjectSelected;
                _objectPlacementContext = ObjectPlacementContext.PlacingNewObject;   
            }
            else
            {
                CurrentReticleMode = ReticleMode.EmptySpace;
            }
            
            _lookDirection = startDirection;
            _objectCurrentlyAbove = selectedObject;
            // Read by CancelPlaceSelectedObject: true means cancel runs an undo that removes the
            // spawned object.
            _newlySpawnedObject = Helpers.IsNotNull(selectedObject);

            // Property blocks are allocated once per state instance and reused for drawable
            // rendering.
            _drawableMaterialPropertyBlock = new MaterialPropertyBlock();
            _drawableOutlineMaterialPropertyBlock = new MaterialPropertyBlock();
        }

        /// <summary>
        /// The order matters: the reticle object must exist before its camera controller is
        /// fetched, SetupInput must run before _reticleMovement.Initialise receives _rewiredPlayer,
        /// and the wall controller is fetched or created from the reticle before its costs are set
        /// up.
        /// </summary>
        public void Initialise()
        {
            LevelEditorManager levelEditor = LevelEditorManager.Instance;

            Physics.autoSimulation = true;

            _RetestReticleSelection = true; // Do an initial retest so OnHoverInGameEditor gets called at the reticle start position.
            _camera = null;
            // The shadow projector is created only once per state instance and starts disabled;
            // later Initialise calls keep the existing one.
            if (Helpers.IsNull(_shadowProjector))
            {
                var shadowProjectorGO = UnityEngine.Object.Instantiate(levelEditor.ShadowProjectorPrefab);
                if(Helpers.IsNotNull(shadowProjectorGO))
                    _shadowProjector = shadowProjectorGO.GetComponent<LevelEditorShadowProjector>();
            }

            if (Helpers.IsNotNull(_shadowProjector))
                _shadowProjector.enabled = false;
            

            // EnableState makes the same call when the state is unpaused.
            levelEditor.EnablePlaceableObjectOptionalColliders(true);

            // True only when the previous state was Explore or Test and no main menu screens are
            // open. In that case the stored reticle position and camera distance are kept;
            // otherwise both are reset to the camera's start values.
            bool arrivingFromTester = (levelEditor.IsPreviousLevelEditorState<LevelEditorStateExplore>() || levelEditor.IsPreviousLevelEditorState<LevelEditorStateTest>()) && !levelEditor.UI.MainMenuScreensOpen;

            if (!arrivingFromTester)
                levelEditor.Camera.SetLastReticlePosition(levelEditor.Camera.StartPosition);

            Vector3 currentPosition = levelEditor.Camera.GetLastReticlePosition();

            // In Hovering mode the height comes from the selected object's ReticleHover marker;
            // GetReticleHeightFromSelectedObject returns 0 when nothing is selected.
            if (CurrentReticleMode == ReticleMode.Hovering)
            {
                currentPosition.y = GetReticleHeightFromSelectedObject();
            }

            _reticleGameObject = levelEditor.GetReticleGameObject();
            // Reuse the old reticle if possible
            if (Helpers.IsNull(_reticleGameObject))
            {
                // A new reticle faces the same way as the main camera and is registered with the
                // camera manager, so a later Initialise can reuse it.
                var cam = Camera.main;
                if (Helpers.IsNotNull(cam))
                {
                    Transform camTransform = cam.transform;
                    _reticleGameObject = UnityEngine.Object.Instantiate(levelEditor.ReticlePrefab, currentPosition, Quaternion.LookRotation(camTransform.forward, camTransform.up));
                    levelEditor.Camera.SetReticleGameObject(_reticleGameObject);
                }
            }

            if (Helpers.IsNotNull(_reticleGameObject))
            {
                // The cached ReticlePosition and the transform are set together so they start out
                // in agreement.
                ReticlePosition = currentPosition;
                _reticleGameObject.transform.position = currentPosition;
                if (!_reticleGameObject.activeSelf)
                {
                    _reticleGameObject.SetActive(true);
                }
            }
            
            // The camera controller lives on the reticle object, and _camera is the transform of
            // that controller's camera, which reticle movement later uses.
            _cameraController = _reticleGameObject.GetComponent<LevelEditorCameraController>();
            _camera = _cameraController._camera.gameObject.transform;

            // Distance limits are applied every time. Distance and pitch/yaw are reset only on a
            // fresh entry; when arriving from a tester, only the previous distance is restored and
            // the angles are left as they were.
            _cameraController.SetMinMaxDistance(levelEditor.Camera.ReticleMinimumCameraDistance, levelEditor.Camera.ReticleMaximumCameraDistance);
            if (!arrivingFromTester)
            {
                _cameraController.SetDistance(levelEditor.Camera.CameraStartDistance);
                _cameraController.SetPitchAndYawAngle(levelEditor.Camera.StartEulerAngles.x, levelEditor.Camera.StartEulerAngles.y);
            }
            else
            {
                _cameraController.SetDistance(levelEditor.Camera.GetPreviousCameraDistance());
            }
            _cameraController.SetZoomSpeed(levelEditor.Camera.CameraZoomSpeed);
            // ApplyTransforms pushes the distance, angles and zoom settings above onto the
            // transforms before the camera is focused on the reticle.
            _cameraController.GameActivate();
            _cameraController.ApplyTransforms();
            
            levelEditor.Camera.FocusCameraOnGameObject(_reticleGameObject);
            // Game cameras stay off while building; DisableState and Teardown turn them back on.
            levelEditor.GameMode.EnableGameCameras(false);
            levelEditor.GameMode.PauseSlimeMovement(true);

            SetupInput();
            
            
            // Scene-wide search; the result can be null when no such component exists.
            _FGCameraAvoidence = UnityEngine.Object.FindObjectOfType<FallGuysCameraAvoidence>();
            
            // The linker line is preset to the invalid colour and hidden; HighlightObject
            // recolours it while in Linking mode.
            levelEditor.SetObjectLinkerLineRendererColour(LevelEditorOutlineManager.Instance.ColorInHandAndInvalid);
            levelEditor.ObjectLinkerLineRenderer.enabled = false;
            
            levelEditor.SetObjectGridsActive(true);
            
            levelEditor.UI.SetUIModeToBuild();
            // The Cinemachine brain is enabled only when a main native camera is present.
            if (levelEditor.Camera.Director.MainNativeCam)
                levelEditor.Camera.Director.MainNativeCam.GetComponent<Cinemachine.CinemachineBrain>().enabled = true;
            // Starts the hover lerp timer at its full length, so the first lerp runs for the whole
            // ReticleLerpTime.
            _reticleLerpTimer = levelEditor.ReticleLerpTime;
            
            levelEditor.DebugPanel.gameObject.SetActive(false);
            
            // The wall controller is looked up under the reticle. If it is missing, it is loaded
            // synchronously from its addressable and parented under the reticle, so the next
            // Initialise finds it there.
            _wallController = _reticleGameObject.GetComponentInChildren<LevelEditorWallController>();

            if (Helpers.IsNull(_wallController))
            {
                AddressableLoadableAsset loadableWallController = AddressableLoadableAssetFactory.GetLoadableForAddress("Code/Walls/LevelEditorWallController");
                Singleton<LoadableAssetManager>.Instance.ForceLoadAssetImmediate(loadableWallController);
                var wallControllerPrefab = loadableWallController.Asset as GameObject;
                _wallController = Object.Instantiate(wallControllerPrefab, (Helpers.IsNotNull(_reticleGameObject)) ? _reticleGameObject.transform : null).GetComponent<LevelEditorWallController>();
            }
            // Costs are initialised on every entry, whether the controller was reused or just
            // created.
            _wallController.InitialiseCosts();
            
            _reticleMovement.Initialise(_rewiredPlayer, _camera, _reticleGameObject, _cameraController);

            // Multiselect can still be enabled on entry, for example after Explore mode, so the
            // multiselect setup is re-run.
            if (_multiSelect.Enabled)
            {
                HandleEnterMultiselect(true);
                _multiSelect.PostExploreMode();
            }
        }

        /// <summary>
        /// Records whether Rewired maps 5 and 14 were enabled, switches the active map to 18 and
        /// activates the platform joystick map, then re-enables maps 5 and 14 only if they were
        /// enabled before the switch.
        /// </summary>
        private void SetupInput()
        {
            bool rewiredHudControlBindingsEnabled = Singleton<RewiredManager>.Instance.IsMapEnabled(5, 0, true);
            bool rewiredManualModeControlMapEnabled = Singleton<RewiredManager>.Instance.IsMapEnabled(14, 0, true);

            // Player 0 is the only Rewired player this state reads input from.
            _rewiredPlayer = Rewired.ReInput.players.GetPlayer(0);
            Singleton<RewiredManager>.Instance.SetActiveMap(18, 0, false, false);
            LevelEditorPlatformHelpers.ActivateJoystickMapForPlatform();
            
            if (rewiredHudControlBindingsEnabled)
            {
                Singleton<RewiredManager>.Instance.EnableMap(5, 0, false);                
            }

            if (rewiredManualModeControlMapEnabled)
            {
                Singleton<RewiredManager>.Instance.EnableMap(14, 0, false);
            }
        }

        #endregion // Initialisation

        #region Reticle handling
        
        /// <summary>
        /// Hands a freshly created object to the reticle and selects it. The creation is recorded
        /// with the manager, and the object is flagged as newly spawned so cancelling undoes it.
        /// </summary>
        public override void PassNewObject(LevelEditorPlaceableObject newObject, bool bounceSpawn = false)
        {
            // The placement context changes only for a non-null object; passing null leaves the
            // previous context in place.
            if(newObject != null) 
                _objectPlacementContext = ObjectPlacementContext.PlacingNewObject;
                
            // In drawable painting mode the object's collider is reset to the default drawable
            // size and its snappables are rebuilt before it is selected.
            if (_drawablePaintingEnabled && Helpers.IsNotNull(newObject.DrawableData))
            {
                newObject.DrawableData.SetBoxColliderSize(newObject.DrawableData.DefaultDrawableSize, newObject.DrawableData.SnapSeparation);
                newObject.DrawableData.GenerateSnappables();
            }

            // bounceSpawn doubles as SetSelectedObject's newlyCreated flag, which hides the
            // outline and makes the new object the highlighted one.
            SetSelectedObject(newObject, true, bounceSpawn);
            if (newObject != null)
                CurrentReticleMode = ReticleMode.ObjectSelected;
            else
                CurrentReticleMode = ReticleMode.EmptySpace;
            
            // Records the creation with change flags 9 and RecordType.Created; this is the record
            // that cancelling a newly spawned object undoes.
            LevelEditorManager.Instance.ObjectChange(newObject, 9, global::LevelEditor.RecordType.Created);
            _objectCurrentlyAbove = newObject;
         
            _newlySpawnedObject = newObject != null;
            // The bounce starts only after selection; PlaceObject stops it if it is still running.
            if (bounceSpawn && _selectedObject != null)
            {
                _selectedObject.StartSpawnBounce();
            }
        }

        /// <summary>
        /// Provides a simulated new object being placed for testing.
        /// </summary>
        public void __TEST__PassNewObject(LevelEditorPlaceableObject newObject, bool bounceSpawn)
        {
            PassNewObject(newObject, bounceSpawn);       
            // Clearing the flag makes a later cancel revert the object in place instead of running
            // an undo.
            _newlySpawnedObject = false;        
        }

        /// <summary>
        /// Called whenever a state is unpaused
        /// </summary>
        public void EnableState()
        {
            // Unpause path. Unlike Initialise it creates nothing; it reactivates the existing
            // reticle and camera, restores the input map and refreshes the hints and highlight.
            LevelEditorManager levelEditor = LevelEditorManager.Instance;

            levelEditor.EnablePlaceableObjectOptionalColliders(true);

            _RetestReticleSelection = true; // Do an initial retest so OnHoverInGameEditor gets called at current the reticle start position.
            if (_reticleGameObject != null)
            {
                _reticleGameObject.SetActive(true);
                if (levelEditor.Camera.Director.MainNativeCam)
                    levelEditor.Camera.GetCinemachineBrain().enabled = true;

                LevelEditorCameraController camController = _reticleGameObject.GetComponent<LevelEditorCameraController>();
                camController.GameActivate();

                levelEditor.GameMode.EnableGameCameras(false);
            }

            Singleton<RewiredManager>.Instance.SetActiveMap(18, 0, false, false);
            levelEditor.UI.SetUIModeToBuild();
            if (Helpers.IsNotNull(levelEditor.NavigationUIController))
            {
                // Navigation hints show Hovering only in Hovering mode; every other mode is shown
                // as EmptySpace.
                LevelEditorNavigationUIController.Mode mode = (CurrentReticleMode == ReticleMode.Hovering) ? LevelEditorNavigationUIController.Mode.Hovering : LevelEditorNavigationUIController.Mode.EmptySpace;

                if (_multiSelect.Enabled)
                {
                    _multiSelect.UpdateMultiSelectHints();
                }
                else
                {
                    levelEditor.NavigationUIController.UpdateHints(mode, _objectCurrentlyIn2DReticle);
                }
                _checkReleaseDelete = true;
                // The forced highlight re-fires the hover callbacks on the object under the 2D
                // reticle even though it has not changed.
                HighlightObject(_objectCurrentlyIn2DReticle, true);

                levelEditor.UI.ShowPlayPrompt(true);
            }
        }

        /// <summary>
        /// Called whenever a state is paused
        /// </summary>
        public void DisableState(ILevelEditorState nextState)
        {
            // The camera controller is deactivated only when there is a next state and it is not
            // the menus state. Game cameras come back on whenever a reticle exists.
            if (_reticleGameObject != null)
            {
                _reticleGameObject.SetActive(false);
                LevelEditorManager levelEditor = LevelEditorManager.Instance;
                if (nextState != null && !(nextState is LevelEditorStateMenus))
                {
                    LevelEditorCameraController camController = _reticleGameObject.GetComponent<LevelEditorCameraController>();
                    camController.GameDeactivate();
                }

                levelEditor.GameMode.EnableGameCameras(true);
            }

            ResetEvents();
        }

        public void ProcessDebugInput()
        {
        }

        /// <summary>
        /// Casts the camera controller's ray into the reticle hit buffer and sorts the hits.
        /// Example: with 4 slots a cast returning 4 hits grows the buffer to 6 and casts again; a
        /// cast returning 5 then ends the loop. The count stays -1 when there is no camera
        /// controller.
        /// </summary>
        public global::LevelEditor.ReticleRaycastResults ReticleRaycast(global::LevelEditor.RaycastHitSorter sorter = null)
        {
            // Starting at -1 means the first pass never matches the buffer length, so no growth
            // happens before the first cast.
            int reticleRaycastHitCount = -1;
            if (Helpers.IsNotNull(LevelEditorManager.Instance.Camera.Controller))
            {
                Ray ray = LevelEditorManager.Instance.Camera.Controller.GetRay();

                do
                {
                    if (reticleRaycastHitCount == _reticleRaycastHits.Length)
                    {
                        _reticleRaycastHits = new RaycastHit[_reticleRaycastHits.Length + ReticleRaycastHitsGrowRate];
                    }
                    // A full buffer may have dropped hits, so the loop repeats until the cast
                    // returns fewer hits than there are slots.
                    reticleRaycastHitCount = Physics.RaycastNonAlloc(ray, _reticleRaycastHits);

                } while (reticleRaycastHitCount >= _reticleRaycastHits.Length); // Test just in case close to our max cast (prevent closely stacked collider issues)

                // Only the first reticleRaycastHitCount entries are sorted; entries after them are
                // stale hits from earlier casts.
                if (reticleRaycastHitCount > 0)
                {
                    if (null != sorter)
                    {
                        sorter.Sort(_reticleRaycastHits, reticleRaycastHitCount);
                    }
                    else
                    {
                        _distancePriorityRaycastHitSorter.Sort(_reticleRaycastHits, reticleRaycastHitCount);
                    }
                }
            }

            return new global::LevelEditor.ReticleRaycastResults(_reticleRaycastHits, reticleRaycastHitCount);
        }

        /// <summary>
        /// Default sorter used by ReticleRaycast when no sorter is passed.
        /// </summary>
        private static readonly global::LevelEditor.RaycastHitSorter _distancePriorityRaycastHitSorter = 
            new global::LevelEditor.RaycastHitSorter((a, b) => DistancePriorityRaycastHitCompare(a, b));

        /// <summary>
        /// Invalid hits are ordered to the end first. Volume colliders then sort after all other
        /// colliders regardless of distance, and colliders of the same kind sort by distance.
        /// Example: a volume hit at 2 and a solid hit at 5 gives the solid hit first, because x is
        /// not a volume and y is, so the method returns -1.
        /// </summary>
        public static int DistancePriorityRaycastHitCompare(RaycastHit x, RaycastHit y)
        {
            if (RaycastHitSorter.FilterInvalidResultsAndSortToEnd(x, y, out int comparison))
                return comparison;

            var xIsVolume = LevelEditorManager.VolumeColliders.ContainsKey(x.collider);
            var yIsVolume = LevelEditorManager.VolumeColliders.ContainsKey(y.collider);
            if (xIsVolume == yIsVolume)
                return x.distance.CompareTo(y.distance);
            return xIsVolume ? 1 : -1;
        }

        /// <summary>
        /// Returns the first hit, in sorted order, that is valid, not rejected by shouldIgnore and
        /// belongs to a placeable object. A null shouldIgnore ignores nothing. With no match it
        /// returns null and a default RaycastHit.
        /// </summary>
        public override global::LevelEditorPlaceableObject ObjectInRecticle(
            out RaycastHit hit, 
            Func<Collider, bool> shouldIgnore,
            global::LevelEditor.RaycastHitSorter sorter = null)
        {
            global::LevelEditor.ReticleRaycastResults reticleRaycast = ReticleRaycast(sorter);

            foreach (RaycastHit tempHit in reticleRaycast)
            {
                if (tempHit.IsValid())
                {
                    if (null == shouldIgnore || !shouldIgnore(tempHit.collider))
                    {
                        var foundObject = LevelEditorPlaceableObject.LookupFromCollider(tempHit.collider);
                        if (Helpers.IsNotNull(foundObject))
                        {
                            hit = tempHit;
                            return foundObject;
                        }
                    }
                }
            }

            hit = new RaycastHit();
            return null;
        }

        /// <summary>
        /// Process update call.
        /// </summary>
        public void Update(float deltaTime)
        {
            // Detection and hover-height lerping run only while nothing is selected.
            if (!HasSelectedObject())
            {
                // if the 1P camera is enabled don't detect any objects
                if (!LevelEditorManager.Instance.Camera.Use2DReticleForObjectSelection)
                {
                    DetectObjects();
                    PositionReticleForObjects(deltaTime);
                }
            }
        }

        public void FixedUpdate(float fixedDeltaTime)
        {
        }

        /// <summary>
        /// State is shutting down
        /// </summary>
        public void Teardown(ILevelEditorState nextState)
        {
            // The reticle position is saved only in 3D reticle mode, so that a later Initialise
            // arriving from a tester restores it. Highlight and selection are then cleared without
            // the cancelling flag.
            if (Helpers.IsNotNull(_reticleGameObject))
            {
                _reticleGameObject.SetActive(false);
                LevelEditorManager levelEditor = LevelEditorManager.Instance;

                if (!levelEditor.Camera.Use2DReticleForObjectSelection)
                {
                    levelEditor.Camera.SetLastReticlePosition(ReticlePosition);
                }

                LevelEditorCameraController camController = _reticleGameObject.GetComponent<LevelEditorCameraController>();
                camController.GameDeactivate();
                // Game cameras are restored only when a next state exists.
                if (Helpers.IsNotNull(nextState))
                {
                    levelEditor.GameMode.EnableGameCameras(true);
                }
            }

            HighlightObject(null);
            SetSelectedObject(null, true, false, false);
            WorldSpaceUIIn2DReticle = null;
        }

        /// <summary>
        /// Defines if the current edit state shares the same gameplay state as a generic editor state
        /// If TRUE then no gameplay state transitions are performed on state entry and exit (saves session being restarted when switching between edit states)
        /// </summary>
        public bool IsEditGameplayState()
        {
            return true;
        }

        /// <summary>
        /// Explicit interface access to the reticle position shared with the base handler.
        /// </summary>
        Vector3 ILevelEditorCoreBehaviours.GetReticlePosition()
        {
            return ReticlePosition;
        }

        void ILevelEditorCoreBehaviours.SetReticlePosition(Vector3 value)
        {
            ReticlePosition = value;
        }

        /// <summary>
        /// Uses the selected object, falling back to the manager's highlighted object, and opens
        /// the parameters menu only when that object is in a valid position.
        /// </summary>
        protected override void OnAcceptParams()
        {
            LevelEditorPlaceableObject paramObject = _selectedObject;
            if (Helpers.IsNull(paramObject))
            {
                paramObject = LevelEditorManager.Instance.HighlightedObject;
            }

            if (paramObject.IsInValidPosition())
            {
                LevelEditorManager.Instance.UI.ShowParametersMenu(LevelEditorManager.ParamMenuContext.Accept, paramObject);
            }
        }

        /// <summary>
        /// Outside Parameters_Hover it returns to ObjectSelected and records the parameter change.
        /// In Parameters_Hover the selected object is placed when it can be, or the selection moves
        /// up to its parent; both paths record their own changes and skip the final record. The
        /// menu is then closed and zoom and rotation are re-allowed.
        /// </summary>
        public override void OnCloseParams()
        {
            // Captured up front because PlaceObject and SetSelectedObject below replace
            // _selectedObject.
            LevelEditorPlaceableObject selectedObject = _selectedObject;
            LevelEditorPlaceableObject paramObject = LevelEditorManager.Instance.UI.SelectedParamObject;
            bool recordParamChange = true;
            LevelEditorManager levelEditor = LevelEditorManager.Instance;

            if (!(CurrentReticleMode == ReticleMode.Parameters_Hover))
            {
                CurrentReticleMode = ReticleMode.ObjectSelected;
            }
            else
            {
                // With nothing selected the mode drops to EmptySpace only when nothing is under
                // the 2D reticle; otherwise it stays Parameters_Hover.
                if (Helpers.IsNull(_selectedObject))
                {
                    LevelEditorPlaceableObject objectAbove = FindObjectIn2DReticle(out RaycastHit _);
                    if (Helpers.IsNull(objectAbove))
                    {
                        CurrentReticleMode = ReticleMode.EmptySpace;
                    }
                }
                else
                {
                    CurrentReticleMode = ReticleMode.ObjectSelected;
                    _RetestReticleSelection = true;
                }

                HandleReticleMovement(true, true);
                if (Helpers.IsNotNull(_selectedObject) && CanPlaceSelectedObject(_selectedObject))
                {
                    // The arguments mean no multiselect, placement audio skipped, parameters
                    // screen closed, no highlight of the placed object, and link bit 256.
                    PlaceObject(_selectedObject, false, true, true, false, 256);
                    recordParamChange = false;
                }
                else if (Helpers.IsNotNull(_selectedObject) && Helpers.IsNotNull(_selectedObject.ParentObject))
                {
                    // The child's change is recorded, selection moves to its parent, and a second
                    // change is recorded on the parent.
                    levelEditor.ObjectChange(_selectedObject, 132, global::LevelEditor.RecordType.Unset);
                    SetSelectedObject(_selectedObject.ParentObject, true, false, false);
                    levelEditor.ObjectChange(_selectedObject, 3, global::LevelEditor.RecordType.Unset);
                    recordParamChange = false;
                }
            }

            if (recordParamChange)
            {
                // Grouped objects record the change on their parent; ungrouped objects record it
                // on themselves.
                levelEditor.ObjectChange(paramObject.ParentObject != null ? paramObject.ParentObject : paramObject, 132, global::LevelEditor.RecordType.Unset);
                levelEditor.ObjectChange(selectedObject, 3, global::LevelEditor.RecordType.Transformed);
            }

            levelEditor.UI.ShowParametersMenu(LevelEditorManager.ParamMenuContext.Close, null);
            levelEditor.Camera.Controller.CanZoom = true;
            levelEditor.Camera.Controller.CanRotate = true;
        }

        /// <summary>
        /// Cancels the parameters menu, tells the manager the selected object updated, then picks
        /// ObjectSelected or EmptySpace depending on whether an object is still selected.
        /// </summary>
        protected override void OnRevertParams()
        {
            LevelEditorManager.Instance.UI.ShowParametersMenu(LevelEditorManager.ParamMenuContext.Cancel, null);
            LevelEditorManager.Instance.OnSelectedObjectUpdated(false, null);
            if (Helpers.IsNotNull(_selectedObject))
                CurrentReticleMode = ReticleMode.ObjectSelected;
            else
                CurrentReticleMode = ReticleMode.EmptySpace;
        }

        /// <summary>
        /// Sphere-casts with radius 0.5 from 13 units above the reticle straight down for 20 units
        /// and returns the nearest placeable object hit, with its hit point. Example: a reticle at
        /// y 2 casts from y 15 down to y -5. hitPosition is zero when nothing is hit.
        /// </summary>
        private LevelEditorPlaceableObject DoVerticalRaycast(out Vector3 hitPosition)
        {
            Vector3 rayStart = ReticlePosition;
            rayStart.y += 13.0f;
            int castNum = Physics.SphereCastNonAlloc(rayStart, 0.5f, Vector3.down, _raycastHits, 20.0f);
            hitPosition = Vector3.zero;
            LevelEditorPlaceableObject hitObject = null;
            float bestDistance = float.MaxValue;
            for (int i = 0; i < castNum; i++)
            {
                RaycastHit hit = _raycastHits[i];
                // GetComponentInParent maps a child collider to the placeable object that owns it.
                LevelEditorPlaceableObject po = hit.transform.GetComponentInParent<LevelEditorPlaceableObject>();
                if (po != null && hit.distance < bestDistance)
                {
                    bestDistance = hit.distance;
                    hitObject = po;
                    hitPosition = hit.point;
                }
            }
            return hitObject;
        }
        
        #endregion // Reticle handling

        #region Objects handling

        /// <summary>
        /// Uses the same sphere cast as DoVerticalRaycast, but drives highlighting. When the
        /// nearest placeable object changes, it is highlighted and a lerp toward its ReticleHover
        /// marker starts. When no placeable object is hit while one is highlighted, the highlight
        /// is cleared and the reticle lerps back down to 0.1.
        /// </summary>
        private void DetectObjects()
        {
            Vector3 rayStart = ReticlePosition;
            rayStart.y += 13.0f;
            int castNum = Physics.SphereCastNonAlloc(rayStart, 0.5f, Vector3.down, _raycastHits, 20.0f);
            LevelEditorPlaceableObject hitObject = null;
            float bestDistance = float.MaxValue;
            for (int i = 0; i < castNum; i++)
            {
                RaycastHit hit = _raycastHits[i];
                // Reassigned for every hit, so a hit with no placeable parent sets it to null and
                // fails the test below.
                hitObject = hit.transform.GetComponentInParent<LevelEditorPlaceableObject>();
                if (hitObject != null && hit.distance < bestDistance)
                {
                    bestDistance = hit.distance;
                    if (hitObject != _objectCurrentlyAbove)
                    {
                        HighlightObject(hitObject);
                        // HighlightObject has just set _objectCurrentlyAbove to hitObject, so the
                        // marker is read from the newly hovered object.
                        LevelEditorMarker m = _objectCurrentlyAbove.GetMarkerOfType(LevelEditorMarker.eMarkerType.ReticleHover);
                        if (m != null)
                        {
                            _adjustHoverHeight = true;
                            _startingHoverHeight = ReticlePosition.y;
                            _targetHoverHeight = m.transform.position.y;
                        }
                    }
                }
            }

            // bestDistance still at MaxValue means no hit belonged to a placeable object.
            if (bestDistance == float.MaxValue && HasHighlightedObject())
            {
                HighlightObject(null);
                _adjustHoverHeight = true;
                _startingHoverHeight = ReticlePosition.y;
                _targetHoverHeight = 0.1f;
            }
            // Debug line along the full 20-unit cast path.
            if (LevelEditorManager.Instance.DrawReticleRaycastLines)
            {
                Debug.DrawLine(rayStart, rayStart + Vector3.down * 20.0f, Color.red);
            }
        }
        
        
        /// <summary>
        /// While a lerp is active the timer counts down, and t = 1 - timer / ReticleLerpTime rises
        /// from 0 to 1. Example: with ReticleLerpTime 0.5, after 0.2 s the timer is 0.3 and t is
        /// 0.4, so a lerp from 0.1 to 2.1 gives height 0.9.
        /// </summary>
        private void PositionReticleForObjects(float dt)
        {
            if (_adjustHoverHeight)
            {
                _reticleLerpTimer -= dt;
                // Floors the timer at zero so the exact-zero test below can end the lerp.
                _reticleLerpTimer = Mathf.Clamp(_reticleLerpTimer, 0.0f, _reticleLerpTimer);
                LevelEditorManager levelEditor = LevelEditorManager.Instance;

                // In 2D reticle mode the timer still runs out and clears the flag, but the height
                // is not changed.
                if (!levelEditor.Camera.Use2DReticleForObjectSelection)
                {
                    // Disable moving the reticle down when in 1P camera
                    float lerpedHeight = Mathf.Lerp(_startingHoverHeight, _targetHoverHeight, 1.0f - _reticleLerpTimer / levelEditor.ReticleLerpTime);
                    ReticlePosition = new Vector3(ReticlePosition.x, lerpedHeight, ReticlePosition.z);
                }

                if (_reticleLerpTimer == 0.0f)
                {
                    _adjustHoverHeight = false;
                    // The timer is refilled so the next lerp runs for the full duration.
                    _reticleLerpTimer = levelEditor.ReticleLerpTime;
                }
            }
        }

        /// <summary>
        /// Recomputes the shadow projector's oriented bounding box.
        /// </summary>
        public void RecalculateShadowProjectorBounds()
        {
            _shadowProjector.CalculateProjectorOBB();
        }

        /// <summary>
        /// Does nothing when no shadow projector exists.
        /// </summary>
        public void SetShadowProjectorObjects(IEnumerable<LevelEditorPlaceableObject> selectedObjects)
        {
            if (Helpers.IsNotNull(_shadowProjector))
            {
                _shadowProjector.SetSelectedObjects(selectedObjects);
            }
        }

        /// <summary>
        /// Set the currently selected object.
        /// </summary>
        /// <param name="obj">The object to set as the selected object.</param>
        public override void SetSelectedObject(LevelEditorPlaceableObject obj, bool setSelSubMode = true, bool newlyCreated = false, bool cancelling = false)
        {
            // The old object is unhooked first: its outline is removed outside multiselect, its
            // active snap is cleared, its deselect callback receives the cancelling flag, and its
            // rotation listener is removed so it no longer forces snap re-evaluation.
            if (Helpers.IsNotNull(_selectedObject))
            {
                if (!_multiSelect.Enabled)
                {
                    _selectedObject.SetOutlined(false);
                }
                
                SelectedObjectClearActiveSnap();
                _selectedObject.OnDeselectInGameEditor(cancelling);

                if (Helpers.IsNotNull(_selectedObject.RotationHandler))
                {
                    PlaceableObjectRotationHandler.RemoveObjectRotatedListener(_selectedObject.RotationData, OnSelectedObjectRotated);
                }
            }

            bool changedObject = _selectedObject != obj;

            _selectedObject = obj;
            
            LevelEditorManager levelEditor = LevelEditorManager.Instance;
            // Manager synchronisation is skipped when the manager is missing or being destroyed.
            if (Helpers.IsNotNull(levelEditor) && !levelEditor.IsDestroying)
            {
                _objectCurrentlyAbove = FindObjectIn2DReticle(out RaycastHit _);
                var selectedObjectInParentHierarchy = cancelling && Helpers.IsNotNull(_objectCurrentlyAbove);
                var objectCurrentlyAboveIsSelectedObjectGroup = Helpers.IsNotNull(_objectCurrentlyAbove) && Helpers.IsNotNull(_objectCurrentlyAbove.ParentObject);
                // True when clearing the selection while the reticle sits over the previously
                // selected object or a child of it. It has to be computed before the next line
                // overwrites the manager's SelectedObject.
                bool highlightNewSelection = 
                    Helpers.IsNull(_selectedObject) && 
                    (_objectCurrentlyAbove == levelEditor.SelectedObject || objectCurrentlyAboveIsSelectedObjectGroup && _objectCurrentlyAbove.ParentObject == levelEditor.SelectedObject);
                levelEditor.SelectedObject = _selectedObject;
                if (highlightNewSelection || selectedObjectInParentHierarchy)
                {
                    // For a grouped object the parent is highlighted instead of the child.
                    LevelEditorPlaceableObject selObjInAbove = objectCurrentlyAboveIsSelectedObjectGroup ? _objectCurrentlyAbove.ParentObject : _objectCurrentlyAbove;
                    HighlightObject(selObjInAbove, true);
                }

                if (newlyCreated)
                {
                    // Override highlighted object so any UI panels that depend on highlighted object (ie main description panel) dont flash the object thats currently being replaced by the object being selected 
                    levelEditor.SetHighlightedObject(_selectedObject, false);
                }
                else
                {
                    // Outside new creation, the highlight follows whatever is under the 2D
                    // reticle.
                    levelEditor.SetHighlightedObject(_objectCurrentlyAbove, false);
                }
            }

            // Selection changes always clear the world-space UI tracked under the 2D reticle.
            WorldSpaceUIIn2DReticle = null;
            
            if (Helpers.IsNotNull(_shadowProjector))
            {
                _shadowProjector.OnSelectedPlaceableObjectChanged(_selectedObject);
            }

            // Sub-mode selection is skipped in multiselect or when the caller opts out; it runs
            // after _selectedObject is assigned, which SetReticleSelectionSubMode relies on.
            if (!_multiSelect.Enabled & setSelSubMode)
            {
                SetReticleSelectionSubMode(obj);
            }
            if (null != _selectedObject)
            {
                if (Helpers.IsNotNull(_selectedObject.RotationHandler))
                {
                    PlaceableObjectRotationHandler.AddObjectRotatedListener(_selectedObject.RotationData, OnSelectedObjectRotated);
                }
                
                _selectedObjectDrawableData = _selectedObject.GetComponent<LevelEditorDrawableData>();
                _selectedObject.SelectObject();
                // A newly created object is not outlined; otherwise it gets the in-hand valid
                // colour in both branches of the colour choice.
                _selectedObject.SetOutlined(!newlyCreated, _multiSelect.Enabled ? LevelEditorOutlineManager.Instance.ColorInHandAndValid : LevelEditorOutlineManager.Instance.ColorInHandAndValid);
                _previousTickValid = false;
                LevelEditorOutlineManager.Instance.OverrideOutlineTickValid = true;
                // Snapping starts from the object's current position, which becomes both its
                // unsnapped position and the last snap evaluation point.
                _selectedObject.NonSnappedPosition = _selectedObject.transform.position;
                _selectableObjectLastSnapEvalPos = _selectedObject.NonSnappedPosition;
                _selectedObject.OnSelectInGameEditor();

                // Parameters, MultiSelect and Parameters_Hover keep their mode; any other mode
                // becomes ObjectSelected.
                if (CurrentReticleMode != ReticleMode.Parameters && CurrentReticleMode != ReticleMode.MultiSelect && !(CurrentReticleMode == ReticleMode.Parameters_Hover))
                    CurrentReticleMode = ReticleMode.ObjectSelected;

                if (Helpers.IsNotNull(_selectedObject.Helper))
                {
                    if (_multiSelect.Enabled)
                    {
                        _selectedObject.Helper.HideGizmosForObject();
                    }
                    else
                    {
                        _selectedObject.Helper.ShowGizmosForObject();
                    }
                }
                
                // Floor sub-mode caches the drawable and spawns the painter grid only once, when
                // no grid exists and no existing drawable is being edited.
                if (_selSubMode == ReticleSelectionSubMode.Floor)
                {
                    if (Helpers.IsNull(_drawablePainterGrid) && !EditingExistingDrawable)
                    {
                        CacheDrawableObject();
                        HandleSpawnFloorGrid(true, true);
                    }
                }
            }
            else
            {
                _selectedObjectDrawableData = null;
                // When the selection is cleared outside multiselect and the radial menu, an
                // interactable object under the reticle gives Hovering; an object with no drawable
                // data counts as interactable. In the cloning context the mode is left alone
                // unless cancelling. With no object under the reticle the mode becomes EmptySpace.
                if (!_multiSelect.Enabled && !(CurrentReticleMode == ReticleMode.RadialMenu))
                {
                    if (Helpers.IsNotNull(_objectCurrentlyAbove) && (Helpers.IsNotNull(_objectCurrentlyAbove.DrawableData) ? _objectCurrentlyAbove.DrawableData.Interactable : true))
                    {
                        if (!(_objectPlacementContext == ObjectPlacementContext.CloningExistingObject) || cancelling)
                        {
                            CurrentReticleMode = ReticleMode.Hovering;
                        }
                    }
                    else
                    {
                        CurrentReticleMode = ReticleMode.EmptySpace;
                    }
                }
            }
        }

        /// <summary>
        /// Rotation listener registered in SetSelectedObject; rotating the selected object forces
        /// its snap to be evaluated again.
        /// </summary>
        private void OnSelectedObjectRotated(Transform a)
        {
            ForcePendingSnapReevaluation();
        }

        /// <summary>
        /// Object currently being hovered over has changed. Treat the same as interacting with an in-world object.
        /// </summary>
        public override void HighlightObject(LevelEditorPlaceableObject obj, bool force = false)
        {
            // Does nothing unless the object changes or force is set.
            if (force || (obj != _objectCurrentlyAbove))
            {
                if (Helpers.IsNotNull(_objectCurrentlyAbove))
                {
                    if (!_multiSelect.Enabled)
                    {
                        _objectCurrentlyAbove.OnHoverOffInGameEditor();
                    }
                }

                // In the cloning context, clearing the highlight outside multiselect falls back to
                // the object under the 2D reticle instead of null.
                if (_objectPlacementContext == ObjectPlacementContext.CloningExistingObject && obj == null && !(CurrentReticleMode == ReticleMode.MultiSelect))
                {
                    _objectCurrentlyAbove = _objectCurrentlyIn2DReticle;
                }
                else
                {
                    _objectCurrentlyAbove = obj;
                }

                LevelEditorManager levelEditor = LevelEditorManager.Instance;
                if (Helpers.IsNotNull(levelEditor))
                {
                    levelEditor.SetHighlightedObject(_objectCurrentlyAbove, force);
                }
            
                if (Helpers.IsNotNull(_objectCurrentlyAbove))
                {
                    // The newly hovered object gets its hover callback, and the reticle selection
                    // is flagged for a retest.
                    _objectCurrentlyAbove.OnHoverInGameEditor(this);
                    RetestReticleSelection();
                }
                
                // In Linking mode the line shows the hover colour over empty space, and otherwise
                // the valid or invalid colour depending on whether the hovered object can connect
                // to the transmitter.
                if (CurrentReticleMode == ReticleMode.Linking)
                {
                    Color color = LevelEditorOutlineManager.Instance.ColorHover;
                    if (_objectCurrentlyAbove != null)
                    {
                        color = _objectCurrentlyAbove.CanConnectToTransmitter(_transmitterObject)
                            ? LevelEditorOutlineManager.Instance.ColorInHandAndValid
                            : LevelEditorOutlineManager.Instance.ColorInHandAndInvalid;
                    }
                    levelEditor.SetObjectLinkerLineRendererColour(color);
                }
            }
        }

        public bool HasHighlightedObject()
        {
            return Helpers.IsNotNull(_objectCurrentlyAbove);
        }

        /// <summary>
        /// Requires the selected object to have a ReticleHover marker; returns 0 when nothing is
        /// selected.
        /// </summary>
        private float GetReticleHeightFromSelectedObject()
        {
            if (HasSelectedObject())
            {
                return _selectedObject.GetMarkerOfType(LevelEditorMarker.eMarkerType.ReticleHover).transform.position.y;
            }
            return 0.0f;
        }

        public void PlaceSelectedObject(int linkBit = 256, bool skipPlaceAudio = false)
        {
            // Places the current selection without closing the parameters screen and clears the
            // highlight afterwards.
            PlaceObject(_selectedObject, false, skipPlaceAudio, highlightPlaced: false, linkBit: linkBit);
        }

        /// <summary>
        /// Places the object, records an undo change, updates the highlight and reticle mode, and
        /// always ends by clearing the selection.
        /// </summary>
        public override void PlaceObject(LevelEditorPlaceableObject objectToPlace, bool multiSelectPlacement = false,
            bool skipPlaceAudio = false, bool closeParam = false, bool highlightPlaced = true, int linkBit = 256)
        {
            if (objectToPlace.SpawnBounceActive)
            {
                objectToPlace.StopSpawnBounce();
            }

            if (!skipPlaceAudio)
            {
                // An object's own placement sound, when set, replaces the default one.
                var evtPath = !string.IsNullOrEmpty(objectToPlace.OverridenPlacementAudio) ? objectToPlace.OverridenPlacementAudio : AudioManager.EventMasterData.CreativeModeItemPlace;
                AudioManager.PlayOneShot(evtPath, Vector3.zero);
            }

            LevelEditorPlaceableObject savedObject = objectToPlace;

            // A moving platform object is placed only after its first-time placement has finished,
            // unless closeParam forces it.
            bool doPlace = objectToPlace.ObjectSemantic != LevelEditorPlaceableObject.Semantic.MovingPlatform_Object;
            if (!doPlace)
            {
                var movingPlatform = objectToPlace.GetComponentInChildren<LevelEditorCommonMovingPlatform>();
                if (Helpers.IsNotNull(movingPlatform))
                {
                    doPlace = !movingPlatform.FirstTimePlacement;
                }
            }
            
            if (Helpers.IsNotNull(objectToPlace) && (doPlace || closeParam))
            {
                if (closeParam || LevelEditorParameterMenuViewModel.IsParametersScreenOpen())
                {
                    LevelEditorParameterMenuViewModel.CloseParametersScreen();
                }
                
                objectToPlace.PlaceObject();
                _cameraController.ApplyTransforms();

                if (!multiSelectPlacement)
                {
                    bool isWallControllerPlacement = LevelEditorWallController.IsWallItem(objectToPlace);
                    if (!isWallControllerPlacement)
                    {
                        // Example: the default link bit gives 132 | 256 = 388, and with attached
                        // wall items the value becomes 388 | 64 = 452. Wall items skip this record
                        // entirely.
                        int undoChange = 132 | linkBit;
                        if (Helpers.IsNotNull(objectToPlace.DrawableData) && objectToPlace.DrawableData.HasAttachedWallItems())
                        {
                            undoChange |= 64;
                        }
                        LevelEditorManager.Instance.ObjectChange(Helpers.IsNull(objectToPlace.ParentObject) ? objectToPlace : objectToPlace.ParentObject, undoChange);
                    }
                }
            }

            // Outside multiselect the placed object is highlighted or the highlight is cleared,
            // then the mode is chosen from what is under the 2D reticle. In multiselect the object
            // only receives its deselect callback.
            if (!multiSelectPlacement)
            {
                if (Helpers.IsNotNull(savedObject))
                {
                    if (highlightPlaced)
                    {
                        HighlightObject(savedObject, true);
                        _objectCurrentlyIn2DReticle = savedObject;
                    }
                    else
                    {
                        HighlightObject(null);
                    }
                }

                if (!(_objectPlacementContext == ObjectPlacementContext.CloningExistingObject)) // We don't want to move to hovering after cloning and placing now
                {
                    LevelEditorPlaceableObject objectAbove = FindObjectIn2DReticle(out RaycastHit _);
                    if (Helpers.IsNull(objectAbove))
                    {
                        CurrentReticleMode = ReticleMode.EmptySpace;
                    }
                    else
                    {
                        CurrentReticleMode = ReticleMode.Hovering;
                    }
                }
            }
            else
            {
                objectToPlace.OnDeselectInGameEditor();
            }

            // Clearing the selection last runs SetSelectedObject's unhooking of the placed object.
            SetSelectedObject(null, true, false, false);
            _newlySpawnedObject = false;
        }
        #endregion // Objects handling
        
        #region Selected object handling

        /// <summary>
        /// Only sets the flag; the retest runs later when the base handler reads it.
        /// </summary>
        public void RetestReticleSelection()
        {
            _RetestReticleSelection = true;
        }

        /// <summary>
        /// A newly spawned object is undone and the reticle lerps back to the ground. An existing
        /// object is reverted and deselected with the cancelling flag. With nothing selected, the
        /// mode drops to EmptySpace. Every path resets the spawn flag and marks the previous tick
        /// as valid.
        /// </summary>
        protected override void CancelPlaceSelectedObject()
        {
            if (Helpers.IsNotNull(_selectedObject))
            {
                if (_newlySpawnedObject)
                {
                    if (_objectPlacementContext == ObjectPlacementContext.CloningExistingObject)
                    {
                        _selectedObject = null; // Prevent CMSObject being destroyed SetSelectedObject since we are going to DoUndo which includes an attempted destruction of created/cloned object. Relevant when cloning cancel. 
                    }
                    LevelEditorManager.Instance.DoUndo(true);
                    SetSelectedObject(null, true, false, true);
                    ResetReticleHoverHeight();
                }
                else
                {
                    _selectedObject.RevertUpdate(this);
                    _objectCurrentlyAbove = _selectedObject;
                    SetSelectedObject(null, true, false, true);
                    if (!(_objectPlacementContext == ObjectPlacementContext.CloningExistingObject)) // No need for the sound if we are cancelling a clone
                    {
                        AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeItemDeselect, Vector3.zero);   
                    }
                }
            }
            else
            {
                CurrentReticleMode = ReticleMode.EmptySpace;
                SetSelectedObject(null, true, false, false);
            }
            _newlySpawnedObject = false;
            _previousTickValid = true;
        }

        /// <summary>
        /// Rotates the selected object through its rotation handler and marks the scene dirty and
        /// not test-completed. Returns zero when the direction is None or nothing is selected.
        /// </summary>
        protected override Vector3 TiltSelectedObject(LevelEditorHelper.RotationDirection direction)
        {
            if (direction == LevelEditorHelper.RotationDirection.None)
                return Vector3.zero;
            else if(Helpers.IsNotNull(_selectedObject))
            {
                Vector3 xyzRotation = _selectedObject.RotationHandler.Rotate(_selectedObject.RotationData, direction);
                
                LevelEditorManager.Instance.SetCompletionCriteriaValue(LevelEditorManager.LevelEditorProgressionCriteria.SceneIsDirty, true);
                LevelEditorManager.Instance.SetCompletionCriteriaValue(LevelEditorManager.LevelEditorProgressionCriteria.TestModeCompleted, false);

                return xyzRotation;
            }
            else
                return Vector3.zero;
        }

        /// <summary>
        /// Same lerp back to a 0.1 resting height that DetectObjects starts when nothing is
        /// hovered.
        /// </summary>
        protected override void ResetReticleHoverHeight()
        {
            _adjustHoverHeight = true;
            _startingHoverHeight = ReticlePosition.y;
            _targetHoverHeight = 0.1f;
        }
        
        /// <summary>
        /// Null and grouped objects get Normal. A drawable while painting gets Floor. Walls and
        /// wall pillars get Wall, and the selection is cancelled if the wall controller refuses it.
        /// Everything else gets Normal. The result is mirrored to the debug options and to the
        /// manager.
        /// </summary>
        protected override void SetReticleSelectionSubMode(LevelEditorPlaceableObject obj)
        {
            if(Helpers.IsNull(obj) || obj.ObjectGroupType != LevelEditorPlaceableObject.GroupType.None)
            {
                _selSubMode = ReticleSelectionSubMode.Normal;
            }
            else if (_drawablePaintingEnabled && Helpers.IsNotNull(_selectedObject.DrawableData))
            {
                _selSubMode = ReticleSelectionSubMode.Floor;
            }
            else if (obj.ObjectData is PlaceableVariant_Wall || obj.ObjectSemantic == LevelEditorPlaceableObject.Semantic.Wall_Pillar)
            {
                _selSubMode = ReticleSelectionSubMode.Wall;
                if (!_wallController.OnEnter(this, _objectPlacementContext, obj))
                {
                    DoCancel();
                }
            }
            else
            {
                _selSubMode = ReticleSelectionSubMode.Normal;
            }

            // Mirrors the sub-mode into the debug options panel without firing its change
            // handling.
            SROptions_Fraggle.SetPropertyValue(nameof(ReticleSelectionSubMode), _selSubMode, false);
            LevelEditorManager.Instance.ReticleSelectionSubMode = _selSubMode;
        }

        public Vector3 GetObjectIn2DReticleNormal()
        {
            return _objectIn2DReticleNormal;
        }

        public void UpdateConnectedWallItems(LevelEditorPlaceableObject movingObject)
        {
            LevelEditorWallController.UpdateConnectedWallItems(movingObject);
        }

        /// <summary>
        /// Internal state processes command to update selected object data in response to an external trigger event for explicit placeable object create/modify.
        /// </summary>
        public void OnSelectedObjectUpdated(bool updateShadows = false, LevelEditorPlaceableObject newObject = null)
        {
            if (newObject)
            {
                LevelEditorManager.Instance.UnregisterObject(_selectedObject);
                SetSelectedObject(newObject, true);
                if(_selectedObject != null)
                {
                    LevelEditorManager.Instance.ReviveObject(_selectedObject.GetGuid());
                    _selectedObject.SetActiveTo(true);
                }
            }
            _previousTickValid = false;
            if (_selectedObject)
            {
                _selectedObject.SelectObject();
                _selectedObject.SetOutlined(true, LevelEditorOutlineManager.Instance.ColorInHandAndInvalid);
                _selectedObject.BuildColliderBounds();
                if (updateShadows && Helpers.IsNotNull(_shadowProjector))
                {
                    _shadowProjector.OnSelectedPlaceableObjectChanged(_selectedObject);
                }
            }
        }
        #endregion // Selected object handling

        protected override void SetLookPosAndDir()
        {
            // Remembers the placeable object under the reticle at explore start, skipping
            // colliders matched by ObjectStartPosIgnore.
            _objectInReticleExploreStart = ObjectInRecticle(out RaycastHit hit, ObjectStartPosIgnore);
            Vector3 lookPositionNormal = Vector3.zero;
            if (hit.IsValid())
            {
                _lookPosition = hit.point;
                lookPositionNormal = hit.normal;
            }
            // The hit normal has unit length, so the look position sits one unit off the surface.
            // Without a valid hit, zero is added and the previous look position is kept.
            _lookPosition += lookPositionNormal;
            
            // Stores the camera's Euler angles rather than a direction vector, and passes them on
            // to the camera manager.
            _lookDirection = LevelEditorManager.Instance.Camera.Controller._camera.transform.eulerAngles;
            
            LevelEditorManager.Instance.Camera.SetReticleStateCameraDirection(_lookDirection);
        }

        public override Vector3 GetLookPosition()
        {
            return _lookPosition;
        }

        public override Vector3 GetLookDirection()
        {
            return _lookDirection;
        }

        /// <summary>
        /// Bounds come from the multiselect selection when multiselect is on, otherwise from the
        /// selected object's axis-aligned bounds; with neither they stay default, a zero-size box
        /// at the origin. The clamping is delegated to _reticleMovement, and its extra output is
        /// discarded.
        /// </summary>
        public Vector3 KeepReticleInMapBounds(Vector3 move, bool recalculateBounds = true)
        {
            Bounds a = default(Bounds);
            var levelEditor = LevelEditorManager.Instance;
            if (levelEditor.GetAdvancedConfig().MultiSelectOn)
            {
                a = levelEditor.GetMultiselectHandler().GetSelectionBounds();
            }
            else if (Helpers.IsNotNull(_selectedObject))
            {
                a = _selectedObject.GetWorldSpaceAxisAlignedBounds();
            }
            
            return _reticleMovement.KeepReticleInMapBounds(move, CurrentReticleMode, a, out Vector3 _, IsPaintingDrawable, recalculateBounds);
        }

        public Player GetRewiredPlayer()
        {
            return _rewiredPlayer;
        }
        
        public LevelEditorPlaceableObject GetObjectCurrentlyIn2DReticle()
        {
            return _objectCurrentlyIn2DReticle;
        }

        public LevelEditorPlaceableObject GetObjectCurrentlyAbove()
        {
            return _objectCurrentlyAbove;
        }

        public LevelEditorPlaceableObject GetSelectedObject()
        {
            return _selectedObject;
        }

        public LevelEditorWorldSpaceUI GetWorldSpaceUIIn2DReticle()
        {
            return WorldSpaceUIIn2DReticle;
        }

        public LevelEditorCameraController GetLevelEditorCameraController()
        {
            return _cameraController;
        }

        /// <summary>
        /// Back input from this state only broadcasts a radial menu cancel event.
        /// </summary>
        public void ProcessBackClick()
        {
            Broadcaster.Instance.Broadcast(new LevelEditor_RadialMenuCancelEvent());
        }
    }
}

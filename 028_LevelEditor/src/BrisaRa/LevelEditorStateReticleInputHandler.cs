using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;

using Albenia.Framework;

using System.Linq;
using FG;
using FG.Common;
using FG.Common.LevelEditor;
using FG.Common.LevelEditor.Serialization;
using FMODUnity;
using FMOD.Studio;
using LevelEditor;
using MIVAREX.Utility;
using Albenia.Framework.ExtensionMethods;

namespace BrisaRa
{
// ReSharper disable once InconsistentNaming
public abstract class LevelEditorStateReticleInputHandler : LevelEditorStateReticleBase
{
    /// <summary>
    /// Secondary mode used while CurrentReticleMode is ObjectSelected. ProcessInput and
    /// OnReticleModeOrObjectChanged have cases for Normal, Floor and Wall; DoCancel reverts
    /// parameter edits only in Normal, and InFloorPainterMode reports whether it is Floor.
    /// </summary>
    public enum ReticleSelectionSubMode
    {
        Normal, // returns to Hover UI when objects are selected
        Wall,   // returns to Wall Menu UI
        Floor,  // returns to Floor Menu grid selection
        Rotation,
        PlaceableProperties,
        Undo
    }

    /// <summary>
    /// Drives the Wall sub-mode: ProcessInput hands it the camera each tick and calls DoCancel when
    /// ProcessWallInput returns false.
    /// </summary>
    public LevelEditorWallController _wallController;

    /// <summary>
    /// Surface normal of the latest reticle hit found by FindObjectIn2DReticle, or Vector3.zero
    /// when that hit was invalid; Handle2DReticleSelection refreshes it only on ticks where it
    /// performs a new raycast.
    /// </summary>
    protected Vector3 _objectIn2DReticleNormal;

    protected LevelEditorCameraController _cameraController;
    protected FallGuysCameraAvoidence _FGCameraAvoidence;
    /// <summary>
    /// Layer mask for the layer named UI, used by the first raycast in GetClosestWorldSpaceUI so
    /// that only world-space UI colliders are tested there.
    /// </summary>
    private readonly int _uiLayerMask = LayerMask.GetMask("UI");
    /// <summary>
    /// Placement validity last shown on the outline. HandleObjectOutline and
    /// HandleRailPainterObjectOutline repaint only when the new validity differs from it or the
    /// outline manager forces a repaint, so starting at true makes the first invalid tick trigger a
    /// recolour.
    /// </summary>
    protected bool _previousTickValid = true;

    /// <summary>
    /// Starts in Normal; read by ProcessInput, DoCancel and OnReticleModeOrObjectChanged to pick
    /// behaviour inside ObjectSelected.
    /// </summary>
    protected ReticleSelectionSubMode _selSubMode = ReticleSelectionSubMode.Normal;
    /// <summary>
    /// How the held object came to be in hand. The clone coroutine sets CloningExistingObject,
    /// HandleSelectObject sets ModifyingExistingObject, and DoCancel or a failed clone resets it to
    /// None. HandlePlaceObject captures it at click time, and PlaceObjectDelayed starts another
    /// clone after placing when it was CloningExistingObject.
    /// </summary>
    protected ObjectPlacementContext _objectPlacementContext = ObjectPlacementContext.None;

    /// <summary>
    /// Transmitter being linked while in Linking mode; set by HandleTransmit and cleared by
    /// OnCancelObjectLinking. CurrentlyLinkingSourceTransmitter exposes it and
    /// ShowOnlyCanReceiveBroadcast tests receivers against it.
    /// </summary>
    protected LevelEditorTransmitter _transmitterObject;
    /// <summary>
    /// World position of the transmitter's placeable captured when linking starts; it stays the
    /// fixed first point of the linker line while the reticle moves.
    /// </summary>
    private Vector3 _transmitterPosition;

    /// <summary>
    /// Two-point buffer reused on every linking tick: index 0 is the transmitter position, index 1
    /// is the receiver or the reticle.
    /// </summary>
    private Vector3[] _objectLinkerPositions = new Vector3[2];

    private LevelEditorStateReticleBase.ReticleMode _stateAfterAdvanced = LevelEditorStateReticleBase.ReticleMode.EmptySpace;

    /// <summary>
    /// Set when explore mode is entered. While true, ProcessInputWait reports a wait,
    /// Handle2DReticleSelection returns at once and OnReticleModeOrObjectChanged stops right after
    /// recording the new mode.
    /// </summary>
    private bool _switchingToExplore = false;

    /// <summary>
    /// World-space UI entry that ClearTemporaryWSUI removes through the UI manager; a completed
    /// link nulls it without removal.
    /// </summary>
    private LevelEditorActiveObjectBase _tempUIActiveObjectBase;
    /// <summary>
    /// Receiving camera-volume marker recoloured to the valid colour while the linker line points
    /// at it. ClearTemporaryWSUI restores the colour the UI manager chooses; a completed link nulls
    /// it without restoring.
    /// </summary>
    private LevelEditorWorldSpaceUI _tempWSUIColourChange;
    /// <summary>
    /// FMOD event for the hold-to-delete sound and a flag saying it is playing. HandleDeleteObject
    /// starts it while the delete hold timer is still running and stops it when the button is no
    /// longer held; OnReticleModeOrObjectChanged stops it whenever it runs.
    /// </summary>
    private EventInstance _deletionProcessEvt;
    private bool _deletionAudioInProgress = false;

    private Rigidbody tempRigidBody = null;

    /// <summary>
    /// Set by OnParameterMenuUIEvent on a ChangeValue event; ProcessInput consumes it in the
    /// Parameters modes to call SnapAfterParameterChange once, and entering those modes resets it.
    /// </summary>
    private bool _parameterValueChanged = false;
    /// <summary>
    /// Cached placement validity of the held object. It is refreshed at the start of ProcessInput,
    /// after reticle movement on ticks where the reticle moved, and again in PlaceObjectDelayed
    /// after a physics step, just before placement is decided.
    /// </summary>
    private bool _canPlaceSelectedObject = false;
    /// <summary>
    /// Mode that CloseRadialMenu restores. HandleOpenRadialMenu picks it from the mode the menu
    /// opened in, and the multiselect toggle can switch it between EmptySpace and MultiSelect while
    /// the menu is open.
    /// </summary>
    private LevelEditorStateReticleBase.ReticleMode RadialPostState = LevelEditorStateReticleBase.ReticleMode.EmptySpace;

    /// <summary>
    /// Rewired action id for entering advanced rotation; ProcessInput also checks it is still held
    /// so AdvancedRotate input is ignored until the entering press is released.
    /// </summary>
    private const int ENTER_ROTATION_REWIRED_KEY = 128;
    /// <summary>
    /// Rewired action id that HandleParameters listens for to open the parameter menu.
    /// </summary>
    private const int OPEN_PARAMETERS_REWIRED_KEY = 205;
    /// <summary>
    /// Layer number that ObjectStartPosIgnore compares a collider's layer against.
    /// </summary>
    private const int CREATIVE_MODE_RAYCAST_IGNORE_LAYER = 19;
    /// <summary>
    /// Placeable whose transmitter HandleLinkObject is about to link from; CanObjectTransmit reads
    /// and dereferences it, so it has to be set first.
    /// </summary>
    private LevelEditorPlaceableObject _objectToLink;

    /// <summary>
    /// Cleared at the start of each processed tick and set by HandleReticleMovement; if no handler
    /// moved the reticle this tick, ProcessInput stops the up/down movement audio.
    /// </summary>
    private bool _reticleMovementExecutedThisFrame = false;

    /// <summary>
    /// Axes of the moving platform captured when rail painting starts or set through
    /// SetMovingPlatformDirections. HandleRailPainterMovement projects the reticle's offset onto
    /// them to decide which paintable axis the drag follows.
    /// </summary>
    private Vector3 _cachedMovingPlatformRight   = Vector3.right;
    private Vector3 _cachedMovingPlatformForward = Vector3.forward;
    private Vector3 _cachedMovingPlatformUp      = Vector3.up;

    /// <summary>
    /// Rewired action id of the rotate or tilt button that owns repeat timing, or -1 for none. The
    /// first held button from the scan list is latched so repeat timing follows that one button;
    /// ProcessInput releases the latch once it is no longer held, and cancelling advanced rotation
    /// resets it.
    /// </summary>
    private int _cachedSyncRotationInput = -1;
    /// <summary>
    /// Directions whose buttons are held right now, passed to RotateRotationGizmo. The Try* helpers
    /// add a direction while its button is held and remove it when released; the capacity of six
    /// covers the two rotate and four tilt directions used here.
    /// </summary>
    private List<LevelEditorHelper.RotationDirection> _cachedRotateDirections = new List<LevelEditorHelper.RotationDirection>(6);
    /// <summary>
    /// While true, a held delete button is ignored. HandleDeleteObject ANDs it with the current
    /// hold state, so it clears on the first tick the button is not pressed and the next press is
    /// honoured.
    /// </summary>
    protected bool _checkReleaseDelete = false;

    /// <summary>
    /// Tilt buttons scanned by HandleObjectRotation, in this order, to pick the first held one as
    /// the latched repeat input.
    /// </summary>
    private readonly int[] _reticleTiltActions   = new[]{Rewired.RewiredConsts.Action.Free_Camera_Rotate_Up, 
                                                        Rewired.RewiredConsts.Action.Free_Camera_Rotate_Down, 
                                                        Rewired.RewiredConsts.Action.Free_Camera_Strafe, 
                                                        Rewired.RewiredConsts.Action.Free_Camera_Pedestal};
    /// <summary>
    /// Rotate buttons scanned by HandleObjectCoarseRotation in the same way.
    /// </summary>
    private readonly int[] _reticleRotateActions = new[]{Rewired.RewiredConsts.Action.Advanced_Camera_Rotate_Left,
                                                         Rewired.RewiredConsts.Action.Advanced_Camera_Rotate_Right};

    /// <summary>
    /// Set when HandleEnterAdvancedRotate switches modes. While it is set and the entering button
    /// is still held, ProcessInput skips AdvancedRotate handling; the first tick with the button up
    /// clears it.
    /// </summary>
    private bool _holdingAdvRotationEnter = false;

    /// <summary>
    /// Broadcaster registration handles, null when not registered. HandleParameters registers the
    /// parameter handle and OnFinishParams releases it; HandleOpenRadialMenu registers the radial
    /// handles and CloseRadialMenu releases them; ResetEvents releases all three.
    /// </summary>
    private System.Nullable<Events.EventSystem.Handle> _onParameterMenuUIEventHandle = null;
    private System.Nullable<Events.EventSystem.Handle> _onCancelRadialEventHandle = null;
    private System.Nullable<Events.EventSystem.Handle> _onRadialButtonEventHandle = null;

    /// <summary>
    /// Single WaitForFixedUpdate instance yielded by every PlaceObjectDelayed run instead of
    /// creating one per placement.
    /// </summary>
    private WaitForFixedUpdate _waitForFixedUpdateScratchMem = new WaitForFixedUpdate();

    private static List<UnityEngine.EventSystems.RaycastResult> _worldSpaceUIResults = new List<UnityEngine.EventSystems.RaycastResult>(2);

    /// <summary>
    /// Sorter built on ReticleSelectionComparison; FindObjectIn2DReticle passes it to
    /// ObjectInRecticle so hits are ordered by distance and volume priority.
    /// </summary>
    private static readonly RaycastHitSorter _reticleSelectionSorter = new RaycastHitSorter(ReticleSelectionComparison);

    /// <summary>
    /// Collider filter passed to ObjectInRecticle: it returns true for colliders tagged with either
    /// placeable-collider tag and for end-zone colliders.
    /// </summary>
    protected static readonly Func<Collider, bool> ObjectIn2DRecticleIgnore = 
        c => c.gameObject.CompareTag(LevelEditorManager.IgnorePlaceableColliderTag) ||
             c.gameObject.CompareTag(LevelEditorManager.PlaceableColliderTag) ||
             LevelEditorEndZone.IsEndZoneCollider(c);

    protected LevelEditorStateReticleInputHandler()
    {
    }


    /// <summary>
    /// Implemented by derived states. Callers here expect the placeable found under the reticle
    /// plus the chosen hit, with shouldIgnore filtering colliders and sorter, when given, ordering
    /// the hits.
    /// </summary>
    public abstract LevelEditorPlaceableObject ObjectInRecticle(out RaycastHit hit,
                                                                Func<Collider, bool> shouldIgnore,
                                                                RaycastHitSorter sorter = null);

    /// <summary>
    /// True while the held object is handled by the floor painter sub-mode.
    /// </summary>
    public bool InFloorPainterMode => _selSubMode == ReticleSelectionSubMode.Floor;

    /// <summary>
    /// Requires _objectToLink to be set. Linking can start only if the placeable can broadcast and
    /// still has receiver capacity; a remaining capacity of 0 or less blocks it.
    /// </summary>
    private bool CanObjectTransmit
    {
        get {
            if(!_objectToLink.CanBroadcast() || _objectToLink.GetRemainingReceiverCapacity() <= 0) {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Returns the transmitter being linked only while in Linking mode, and null in every other
    /// mode.
    /// </summary>
    public LevelEditorTransmitter CurrentlyLinkingSourceTransmitter => CurrentReticleMode == ReticleMode.Linking ? _transmitterObject : null;
    

    /// <summary>
    /// Comparison for the reticle sorter. Invalid hits are moved to the end first. When both hits
    /// are volumes or neither is, the nearer comes first; otherwise the volume wins when
    /// _prioritiseVolumes is set and loses when it is not. Example: a volume at distance 10 and a
    /// solid at 4 sort the solid first normally, but the volume first with priority on, regardless
    /// of distance.
    /// </summary>
    private static int ReticleSelectionComparison(RaycastHit x, RaycastHit y)
    {
        int invalidResultComparison;
        if(RaycastHitSorter.FilterInvalidResultsAndSortToEnd(x, y, out invalidResultComparison)) {
            return invalidResultComparison;
        }

        bool xIsVolume = LevelEditorManager.VolumeColliders.ContainsKey(x.collider);
        bool yIsVolume = LevelEditorManager.VolumeColliders.ContainsKey(y.collider);
        
        if(xIsVolume == yIsVolume) {
            return x.distance.CompareTo(y.distance);
        } else if(xIsVolume) { // Only x is a volume
            return _prioritiseVolumes ?
                -1  // Order x first
            : 1;    // Order y first
        } else {       // Only y is a volume
            return _prioritiseVolumes ?
                1   // Order y first
            : -1;   // Order x first
        }
    }

    /// <summary>
    /// Static because ReticleSelectionComparison is static; the volume priority is therefore shared
    /// by every instance of this state type.
    /// </summary>
    private static bool _prioritiseVolumes = false;
    /// <summary>
    /// Whether the object tracked under the reticle was a volume when first hit after the last
    /// priority change.
    /// </summary>
    private bool _currentlyTrackingVolume = false;
    /// <summary>
    /// Changing the priority restarts volume tracking and forces Handle2DReticleSelection to
    /// raycast again on its next run, since the same view may now resolve to a different object.
    /// Assigning the current value does nothing.
    /// </summary>
    private bool ReticleSelectionVolumePriority
    {
        get {
            return _prioritiseVolumes;
        }
        set {
            if (_prioritiseVolumes != value)
            {
                _prioritiseVolumes = value;
                _currentlyTrackingVolume = false;
                _RetestReticleSelection = true;
            }
        }
    }

    /// <summary>
    /// Raycasts through the subclass with the volume-aware sorter, then maintains volume tracking.
    /// Trace: priority is turned on, so tracking becomes false; the next valid hit is a volume, so
    /// tracking becomes true; once a later valid hit is not a volume, priority turns back off and a
    /// retest is requested. Invalid hits, or hits without a placeable, leave tracking unchanged.
    /// </summary>
    protected LevelEditorPlaceableObject FindObjectIn2DReticle(out RaycastHit hit)
    {
        LevelEditorPlaceableObject lpoAfterHit = ObjectInRecticle(out hit, ObjectIn2DRecticleIgnore, _reticleSelectionSorter);
        
        if(hit.IsValid() && lpoAfterHit.IsNotNull())
        {
            bool isVolume = LevelEditorManager.VolumeColliders.ContainsKey(hit.collider);
            if(_currentlyTrackingVolume)
            {
                if(!isVolume)
                {
                    ReticleSelectionVolumePriority = false;
                }
            }
            else
            {
                _currentlyTrackingVolume = isVolume;
            }
        }

        return lpoAfterHit;
    }

    /// <summary>
    /// A fresh press of Advanced_Camera_Rotate_Left under the ObjectManipulation classification
    /// flips volume priority, which through the setter also restarts tracking and requests a
    /// retest.
    /// </summary>
    private void Handle2DReticleSelectionVolumePriorityToggle()
    {
        if(Singleton<LevelEditorInputPriorityController>.Instance.GetButtonDown(_rewiredPlayer, Rewired.RewiredConsts.Action.Advanced_Camera_Rotate_Left, LevelEditorInputPriorityController.Classification.ObjectManipulation))
        {
            ReticleSelectionVolumePriority = !ReticleSelectionVolumePriority;
        }
    }

    /// <summary>
    /// Wraps the base field _currentMovingPlatform, which the rail painter methods also use
    /// directly.
    /// </summary>
    public Levels.Obstacles.LevelEditorCommonMovingPlatform CurrentMovingPlatform
    {
        get {
            return _currentMovingPlatform;
        }
        set {
            _currentMovingPlatform = value;
        }
    }

    // ------------------------------
    // State machine functionality

    public virtual void SetSelectedObject(LevelEditorPlaceableObject obj, 
                                          bool setSelSubMode = true, 
                                          bool newlyCreated =  false, 
                                          bool cancelling = false)
    {
    }

    /// <summary>
    /// Hook for derived states; OpenOptionsMenu and HandleEnterExploreMode call it before replacing
    /// the state. The base does nothing.
    /// </summary>
    protected virtual void SetLookPosAndDir() { }

    /// <summary>
    /// The base returns Vector3.zero, which HandleObjectRotation reads as no tilt having happened.
    /// </summary>
    protected virtual Vector3 TiltSelectedObject(LevelEditorHelper.RotationDirection direction) { return Vector3.zero; }

    /// <summary>
    /// Hook called after deletions send the reticle back to EmptySpace; does nothing here.
    /// </summary>
    protected virtual void ResetReticleHoverHeight() { }

    /// <summary>
    /// Parameter hooks: OnFinishParams calls OnAcceptParams then OnCloseParams, and DoCancel calls
    /// OnRevertParams in the Normal sub-mode. All three are empty here.
    /// </summary>
    protected virtual void OnAcceptParams()
    {
    }

    public virtual void OnCloseParams() {}

    protected virtual void OnRevertParams() { }

    #region IReticleState
    // ----------------------------
    // camera helpers

    public virtual Vector3 GetLookPosition() { return Vector3.zero; }
    /// <summary>
    /// Camera helpers; the base returns zero vectors. HandleEnterExploreMode reads them from the
    /// current state to choose where explore mode starts.
    /// </summary>
    public virtual Vector3 GetLookDirection() { return Vector3.zero; }

    #endregion

    protected override void ResetEvents()
    {
        // Makes sure we don't try to deregister twice if te reticle mode ends before the menu is closed
        base.ResetEvents();

        Events.Broadcaster.Instance.Deregister(_onParameterMenuUIEventHandle);
        _onParameterMenuUIEventHandle = null;

        Events.Broadcaster.Instance.Deregister(_onCancelRadialEventHandle);
        _onCancelRadialEventHandle = null;

        Events.Broadcaster.Instance.Deregister(_onRadialButtonEventHandle);
        _onRadialButtonEventHandle = null;
    }

    /// <summary>
    /// Returns true when ProcessInput must skip this tick. Blocking menus, the splash screen, an
    /// explore switch, level loading or a restore come first; then the one-tick skip after a mode
    /// change; and while cloning, the reticle still moves and snaps but nothing else is handled.
    /// </summary>
    public bool ProcessInputWait()
    {
        LevelEditorManager levelEditorManager = LevelEditorManager.Instance;
        if ((levelEditorManager.UI.MainMenuScreensOpen ||
             levelEditorManager.UI.SplashScreenOpen    || _switchingToExplore ||
             levelEditorManager.LevelLoading) || levelEditorManager.IsRestoring)
        {
            return true;
        }

        //skip this frame if we just come into this state.
        if(_postReticleModeChangedSkipInputFrame)
        {
            // Set by OnReticleModeOrObjectChanged; clearing it here makes the skip last exactly
            // one processed tick.
            _postReticleModeChangedSkipInputFrame = false;
            return true;
        }

        if(levelEditorManager.IsCloning)
        {
            // Only horizontal movement with snapping runs while a clone coroutine is in progress.
            HandleReticleMovement(false, true);
            return true;
        }

        return false;
    }

    public virtual void ProcessInput()
    {
        if(ProcessInputWait())
        {
            return;
        }

        // Reset before dispatch; HandleReticleMovement sets it, and the check after the switch
        // uses it to stop movement audio.
        _reticleMovementExecutedThisFrame = false;
        // Whenever we release an input, we want to clear the last rotation input 
        if(_cachedSyncRotationInput >= 0 && !Singleton<LevelEditorInputPriorityController>.Instance.GetButton(_rewiredPlayer, _cachedSyncRotationInput, LevelEditorInputPriorityController.Classification.ObjectManipulation))
        {
            _cachedSyncRotationInput = -1;
        }

        // Mode at the start of the tick; the radial check after the switch uses it, so a tick that
        // started in RadialMenu cannot reopen the menu even if a handler changed mode.
        ReticleMode prevMode = CurrentReticleMode;

        // Computed before any handler, so handlers see validity from the start of the tick;
        // HandleReticleMovement recomputes it when the reticle moves.
        _canPlaceSelectedObject = CanPlaceSelectedObject();

        switch(CurrentReticleMode)
        {
          // With nothing under the reticle, movement runs before the selection raycast so the
          // raycast sees this tick's position; the delete call passes FadeOut only, while Hovering
          // adds Initial.
          case ReticleMode.EmptySpace:
            HandleReticleMovement();
            HandleOpenObjectMenu();
            HandleEnterExploreMode();
            HandleOpenOptionsMenu();
            Handle2DReticleSelection();
            HandleDeleteObject(null, false, RecordFlags.FadeOut);
            HandleOpenUndoMenu();

            break;

          // Hovering runs the selection raycast right after movement, before the menu, parameter,
          // delete, clone, link and select handlers, so those act on the object under the reticle
          // this tick.
          case ReticleMode.Hovering:
            HandleReticleMovement();
            Handle2DReticleSelection();
            HandleOpenObjectMenu();
            HandleEnterExploreMode();
            HandleOpenOptionsMenu();
            HandleParameters();
            HandleDeleteObject(null, false, RecordFlags.FadeOut | RecordFlags.Initial);
            HandleCloneObject(null);
            HandleLinkObject();
            HandleSelectObject();
            HandleOpenUndoMenu();
            break;

          case ReticleMode.ObjectSelected:

            switch(_selSubMode)
            {
              case ReticleSelectionSubMode.Normal:
                // HandlePlaceObject returns true when a placement coroutine was started; movement,
                // cancel, outline, rotation, parameters and group selection are then skipped for
                // this tick.
                if(!HandlePlaceObject())
                {
                    HandleReticleMovement();
                    HandleCancel(); 
                    HandleObjectOutline();
                    HandleEnterAdvancedRotate();
                    HandleParameters();
                    HandleSelectedObjectGroup();
                }

                break;

              case ReticleSelectionSubMode.Floor:
                // Floor painter: rotation or parameters may be entered only when no drawable is
                // being painted or chained, and entering either stops the drawable up/down audio.
                HandleFloorPainterReticleMovement();
                HandleFloorCancel();

                if(!IsPaintingDrawable && !_consecutiveDrawable)
                {
                    if(HandleEnterAdvancedRotate() || HandleParameters()) {
                        StopDrawableUpDownAudioEvent();
                    }
                }

                HandlePositioningOnGrid();
                HandleScaleFloorObject();
                HandleObjectOutline();
                HandlePlaceDrawable();

                HandleFloorHudMessaging();
                break;

              case ReticleSelectionSubMode.Wall:
                // Wall placement delegates to the wall controller; a false result makes the
                // selection be cancelled.
                if(!_wallController.ProcessWallInput(this, _camera.GetComponent<Camera>()))
                {
                        DoCancel();
                }
                break;
            }

            break;

          case ReticleMode.AdvancedRotate:

            // Override to force continue holding
            if(_holdingAdvRotationEnter && Singleton<LevelEditorInputPriorityController>.Instance.GetButton(_rewiredPlayer, ENTER_ROTATION_REWIRED_KEY, LevelEditorInputPriorityController.Classification.ObjectManipulation))
            {
                break;
            }

            // Reached once the entering button is up; clearing the flag lets later ticks process
            // rotation normally.
            _holdingAdvRotationEnter = false;

            // Combined with |= rather than || so every one of the four handlers runs each tick
            // even after an earlier one reports a change.
            bool didRotate = false;
            didRotate |= HandleObjectRotation();
            didRotate |= HandleObjectCoarseRotation();
            didRotate |= HandleObjectRotationReset();
            didRotate |= HandleExitAdvancedRotate();

            // After any rotation, reset or cancelled exit, the gizmo is turned to match the held
            // directions, then the object is snapped and the drawable painter grid moved.
            if(didRotate)
            {
                if(_selectedObject.IsNotNull() && _selectedObject.Helper.IsNotNull())
                { _selectedObject.Helper.RotateRotationGizmo(_selectedObject.RotationData, true, _cachedRotateDirections.ToArray()); }

                SnapAfterRotation();

                RepositionDrawablePainterGrid();
            }

            HandleObjectOutline();
            break;

          case ReticleMode.Parameters:
          case ReticleMode.Parameters_Hover:
            // A parameter change reported by the menu since the last tick triggers one snap; the
            // flag is cleared either way.
            if(_parameterValueChanged)
            {
                SnapAfterParameterChange();
            }
            _parameterValueChanged = false;
            HandleObjectOutline();
            break;

          case ReticleMode.Linking:
                // Linking keeps reticle movement and the selection raycast live so
                // HandleObjectLinking can draw toward whatever is under the reticle.
                HandleReticleMovement();
                Handle2DReticleSelection();
                HandleObjectLinking();
                HandleOpenUndoMenu();
            break;

          // No input is handled in Advanced mode here.
          case ReticleMode.Advanced:
            break;

          case ReticleMode.WorldSpaceUI:
                // With world-space UI in the reticle, the EmptySpace handlers run except undo; the
                // delete handler here can remove the link or marker under the reticle.
                HandleReticleMovement();
                HandleOpenObjectMenu();
                HandleEnterExploreMode();
                HandleOpenOptionsMenu();

                Handle2DReticleSelection();
                HandleDeleteObject(null, false, RecordFlags.FadeOut);
          break;

            case ReticleMode.Undo:
            case ReticleMode.Undo_MultiSelect:
            // Undo handling for both variants; HandleUndoMenu returns to MultiSelect or
            // EmptySpace.
            HandleUndoMenu();
            break;
            
          case ReticleMode.MultiSelect:
            // The multiselect handler runs its own input and may leave MultiSelect. If it switched
            // to Hovering over an object that can still be added or is already selected, that
            // object is highlighted.
            _multiSelect.HandleInput((ILevelEditorCoreBehaviours) this);
            
            if((CurrentReticleMode == ReticleMode.Hovering) && _objectCurrentlyIn2DReticle.IsNotNull() &&
               (_multiSelect.CanSelectMore || _multiSelect.ContainsInSelection(_objectCurrentlyIn2DReticle)))
            {
                HighlightObject(_objectCurrentlyIn2DReticle);
            }
            HandleOpenUndoMenu();

            break;
          case ReticleMode.MovingPlatformPainter:
            // Rail painting: move and stretch the rail, recolour for validity, then place or
            // cancel.
            HandleRailPainterMovement();
            HandleRailPainterObjectOutline();
            HandleRailPainterPlacement();
            HandleRailPainterCancel();
            break;
        }

        // this will be false if HandleReticleMovement was true, but not every mode calls HandleReticleMovement.
        if(!_reticleMovementExecutedThisFrame)
        {
            _reticleMovement.StopUpDownMovementAudio();
        }

        // Runs after the mode handlers on every processed tick.
        ProcessForcedSnapping();

        // The radial menu may open from this tick only if it did not start in RadialMenu, the
        // manager is not in the menus state and the multiselect handler allows it;
        // HandleOpenRadialMenu then checks the button and the current mode.
        if(prevMode              != ReticleMode.RadialMenu &&
           !(LevelEditorManager.Instance.CurrentState is LevelEditorStateMenus)    &&
           _multiSelect.CanHandleRadialMenu)
        {
            HandleOpenRadialMenu();
        }
    }

    public void SetReticleMode(ReticleMode newMode) {
        CurrentReticleMode = newMode;
    }

    public ReticleMode GetReticleMode() {
        return CurrentReticleMode;
    }

    //If forceEnter is true, then we are coming into multiselect and we should just straight up enter it...
    protected void HandleEnterMultiselect(bool forceEnter = false)
    {
        // both options should not be multiselect.
        if(forceEnter)
        {
           // Forced entry, used when the radial menu closes back into multiselect, switches mode
           // and turns the multiselect state on without reading input.
           CurrentReticleMode = ReticleMode.MultiSelect;
           _multiSelect.SetMultiselectState(true);
        }
        else if(_multiSelect.ShouldUseMultiselectMode(CurrentReticleMode))
        {
           // The multiselect handler can ask for the mode from the current reticle mode; in that
           // case only the mode changes here.
           CurrentReticleMode = ReticleMode.MultiSelect;
        }
        else if(CurrentReticleMode == ReticleMode.EmptySpace && CurrentReticleMode != ReticleMode.MultiSelect)
        {
            // NOTE: we control the ability to use volume priority toggle in the hover section. it will exit out of the hover mode when pressed, so
            // the assignments of the input between multiple functions is valid. (Green/enterMultiselect).
            if(Singleton<LevelEditorInputPriorityController>.Instance.GetButtonTimedPress(_rewiredPlayer, Rewired.RewiredConsts.Action.Enter_Multiselect, 0, LevelEditorInputPriorityController.Classification.SelectAndDeselect))
            {
                // Holding Enter_Multiselect in EmptySpace advances the navigation UI hold timer by
                // this tick's delta time; when it reports completion the press is consumed and
                // multiselect starts. Releasing resets the timer, so the hold has to be
                // continuous.
                if(LevelEditorManager.Instance.NavigationUIController.UpdateInputTimerForAction(Rewired.RewiredConsts.Action.Enter_Multiselect, Time.deltaTime, true))
                {
                    Singleton<LevelEditorInputPriorityController>.Instance.Consume(LevelEditorInputPriorityController.Classification.SelectAndDeselect);
                    CurrentReticleMode = ReticleMode.MultiSelect;
                    _multiSelect.SetMultiselectState(true);
                }
            }
            else
            {
                LevelEditorManager.Instance.NavigationUIController.ResetInputTimerForAction(Rewired.RewiredConsts.Action.Enter_Multiselect);
            }
        }
    }

    /// <summary>
    /// Clears the world-space UI and object highlight and stores the reticle position with the
    /// camera before replacing this state with the menus state; _RetestReticleSelection makes the
    /// next selection pass raycast again.
    /// </summary>
    public void OpenOptionsMenu()
    {
        LevelEditorManager levelEditorManager = LevelEditorManager.Instance;
        SetLookPosAndDir();
        WorldSpaceUIIn2DReticle = null;
        HighlightObject(null);
        _RetestReticleSelection = true;
        levelEditorManager.Camera.SetLastReticlePosition(ReticlePosition);
        levelEditorManager.ReplaceCurrentLevelEditorState(new LevelEditorStateMenus(levelEditorManager.CanExplore(), levelEditorManager.HasMetObjectiveCriteria()), true);
    }

    // ------------------------------
    // Live Object Functionalities

    public void HandleObjectLinking()
    {
        // Runs each Linking tick: shows the linker line, cancels on Back, otherwise draws the line
        // toward a valid receiver and links on a select press.
        LevelEditorManager levelEditorManager = LevelEditorManager.Instance;
        if(!levelEditorManager.ObjectLinkerLineRenderer.enabled)
        {
            // Enabled on the first linking tick; OnCancelObjectLinking disables it.
            levelEditorManager.ObjectLinkerLineRenderer.enabled = true;
        }
        if(Singleton<LevelEditorInputPriorityController>.Instance.GetButtonDown(_rewiredPlayer, Rewired.RewiredConsts.Action.Back, LevelEditorInputPriorityController.Classification.ObjectLinking))
        {
            OnCancelObjectLinking();
        }
        else
        {
            // valid and receiverAOB stay false and null when nothing is under the reticle.
            bool valid = false;
            LevelEditorActiveObjectBase receiverAOB = null;
            if(_objectCurrentlyIn2DReticle.IsNotNull())
            {
                receiverAOB = _objectCurrentlyIn2DReticle.GetFirstActiveAOB();
                valid = _objectCurrentlyIn2DReticle.CanConnectToTransmitter(_transmitterObject);
            }
            
            _objectLinkerPositions[0] = _transmitterPosition;
            // The line end snaps to the receiver's position when it can accept this transmitter,
            // otherwise it follows the reticle.
            _objectLinkerPositions[1] = valid ? _objectCurrentlyIn2DReticle.transform.position : ReticlePosition;
            
            levelEditorManager.ObjectLinkerLineRenderer.SetPositions(_objectLinkerPositions);

            if(_objectCurrentlyIn2DReticle.IsNull())
            {
                ClearTemporaryWSUI();
            }
            else
            {
                // A camera-volume marker on a valid receiver is recoloured to the valid colour and
                // remembered so ClearTemporaryWSUI can restore it once the reticle moves off.
                if(valid && receiverAOB.IsNotNull())
                {
                    var receivingUI = LevelEditorWorldSpaceUIManager.Instance.GetWorldSpaceUIForActiveObject(receiverAOB);
                    if(receivingUI.IsNotNull() && receivingUI.CurrentType == LevelEditorWorldSpaceUI.WorldSpaceUIType.CameraVolumeMarker)
                    {
                        receivingUI.SetColourAndScale(LevelEditorOutlineManager.Instance.ColorInHandAndValid, false);
                        _tempWSUIColourChange = receivingUI;
                    }
                }

                if(Singleton<LevelEditorInputPriorityController>.Instance.GetControllerOrMouseButtonDownOrSelectObjectDown(_rewiredPlayer, LevelEditorInputPriorityController.Classification.ObjectLinking))
                {
                    // Connectivity is checked again at the moment of the press; an object that
                    // cannot connect leaves linking active.
                    if(_objectCurrentlyIn2DReticle.CanConnectToTransmitter(_transmitterObject))
                    {
                        if(_objectCurrentlyIn2DReticle.AllActiveObjects.IsNotNull())
                        {
                            // The receiver is recorded before the link with TriggerLinked as the
                            // type and again after LinkReceiver, so the change history brackets
                            // the link.
                            levelEditorManager.ObjectChange(_objectCurrentlyIn2DReticle, RecordFlags.Initial | RecordFlags.Deleted, RecordType.TriggerLinked);
                            _transmitterObject.LinkReceiver(_objectCurrentlyIn2DReticle.AllActiveObjects);
                            levelEditorManager.UI.DisplayHudMessage("Trigger Linked");
                            levelEditorManager.ObjectChange(_objectCurrentlyIn2DReticle, RecordFlags.FadeOut | 4);
                            _tempUIActiveObjectBase = null;
                            _tempWSUIColourChange = null;
                        }
                        // Linking ends with confirmed set to true whenever the object could
                        // connect, including when it has no active objects to link.
                        OnCancelObjectLinking(true);
                    }
                }
            }
        }

    }

    /// <summary>
    /// Undoes temporary linking UI: removes the UI created for _tempUIActiveObjectBase and restores
    /// the recoloured marker to the colour the UI manager chooses. Each reference is nulled, so a
    /// second call does nothing.
    /// </summary>
    private void ClearTemporaryWSUI()
    {
        if(_tempUIActiveObjectBase.IsNotNull())
        {
            LevelEditorWorldSpaceUIManager.Instance.RemoveWorldSpaceUIForObject(
                null, _tempUIActiveObjectBase, _tempUIActiveObjectBase._placeableObject.alwaysShowUIType, LevelEditorWorldSpaceUI.WorldSpaceUIType.None);
            _tempUIActiveObjectBase = null;
        }

        if(_tempWSUIColourChange.IsNotNull())
        {
            _tempWSUIColourChange.SetColourAndScale(LevelEditorWorldSpaceUIManager.Instance.DetermineWSUIColour(_tempWSUIColourChange), false);
            _tempWSUIColourChange = null;
        }
    }

    /// <summary>
    /// Cancels the held selection on a Back press; CancelOperation and SelectAndDeselect are both
    /// consumed, and true tells the caller the selection was dropped.
    /// </summary>
    public bool HandleCancel()
    {
        if(HasSelectedObject() && Singleton<LevelEditorInputPriorityController>.Instance.GetButtonDown(_rewiredPlayer, Rewired.RewiredConsts.Action.Back, LevelEditorInputPriorityController.Classification.CancelOperation))
        {
            Singleton<LevelEditorInputPriorityController>.Instance.Consume(LevelEditorInputPriorityController.Classification.CancelOperation);
            Singleton<LevelEditorInputPriorityController>.Instance.Consume(LevelEditorInputPriorityController.Classification.SelectAndDeselect);

            DoCancel();

            return true;
        }

        return false;
    }

    public void HandleReticleMovement(bool canMoveVertically = true, bool snapAfter = true)
    {
        Vector3 cursorTranslation = Vector3.one;
        // cursorTranslation starts at Vector3.one and is passed by ref; the movement component
        // writes the tick's translation into it, which SnapAfterMovement then uses.
        _reticleMovement.HandleReticleMovement(ref cursorTranslation, CurrentReticleMode, _selectedObject, canMoveVertically);
        if(_reticleMovement.MovedThisFrame)
        {
            // Placement validity can only change when the reticle actually moved, so it is
            // recomputed just then.
            _canPlaceSelectedObject = CanPlaceSelectedObject();
        }

        if(snapAfter)
        {
            SnapAfterMovement(cursorTranslation, true);
        }

        // Marks that movement ran so ProcessInput keeps the up/down movement audio playing.
        _reticleMovementExecutedThisFrame = true;
    }

    public void Handle2DReticleSelection()
    {
        // A hovered object that has been deactivated forces a new raycast even without movement.
        if (_objectCurrentlyIn2DReticle.IsNotNull() && !_objectCurrentlyIn2DReticle.gameObject.activeSelf)
        {
            _RetestReticleSelection = true;
        }

        LevelEditorManager levelEditorManager = LevelEditorManager.Instance;
        // Skips the raycast while switching to explore, while the object menu state is open, or
        // when neither reticle nor camera moved this tick and no retest was requested; the
        // previous hover result then stands.
        if ((_switchingToExplore ||
             (!_reticleMovement.MovedThisFrame && !_cameraController.RotatedThisFrame &&
             !_RetestReticleSelection)) || levelEditorManager.IsInObjectMenuState())
        {
            return;
        }

        // All selection below applies only when the camera uses the 2D reticle for selection.
        if (levelEditorManager.Camera.Use2DReticleForObjectSelection)
        {
            LevelEditorActiveObjectBase currentlyAOBInReticle = null;

            if (_objectCurrentlyIn2DReticle.IsNotNull())
            {
                // Active object of the previous hover target, used later to refresh its
                // world-space UI back to the no-link marker.
                currentlyAOBInReticle = _objectCurrentlyIn2DReticle.GetComponentInChildren<LevelEditorActiveObjectBase>();
            }

            // Get the World Space UI near the reticle
            if(levelEditorManager.Camera.Controller.IsNotNull() &&
               CurrentReticleMode != ReticleMode.Linking &&
               CurrentReticleMode != ReticleMode.Parameters &&
               CurrentReticleMode != ReticleMode.AdvancedRotate &&
               levelEditorManager.NavigationUIController.GetMode() != LevelEditorNavigationUIController.Mode.ObjectMenu &&
               CurrentReticleMode != ReticleMode.Undo &&
               CurrentReticleMode != ReticleMode.Undo_MultiSelect &&
               CurrentReticleMode != ReticleMode.MultiSelect)
            {
                // World-space UI is checked before placeables, except in Linking, Parameters,
                // AdvancedRotate, Undo and multiselect modes or with the object menu open.
                if (GetClosestWorldSpaceUI(out LevelEditorWorldSpaceUI _worldSpaceUI))
                {
                    // Handle interaction
                    if (_worldSpaceUI.IsNotNull() && _worldSpaceUI.IsInteractable())
                    {
                        // Interactable UI takes priority, so the hovered object's extension gizmos
                        // are hidden.
                        if (_objectCurrentlyIn2DReticle.IsNotNull())
                        {
                            // Stop showing extension gizmos
                            if (_objectCurrentlyIn2DReticle.Helper.IsNotNull())
                            {
                                _objectCurrentlyIn2DReticle.Helper.HideGizmosForObject();
                            }
                        }

                        // If the UI does not belong to the hovered object, as its transmitter, its
                        // receiver or one of its world-space UIs, the old hover target is dropped,
                        // its marker refreshed and its highlight removed.
                        if(!(_worldSpaceUI.Transmitter.IsNotNull() && _worldSpaceUI.Transmitter.placeableObject == _objectCurrentlyIn2DReticle) && 
                           !(_worldSpaceUI.Receiver.IsNotNull() &&  _worldSpaceUI.Receiver._placeableObject == _objectCurrentlyIn2DReticle) &&
                           !(_worldSpaceUI.WorldSpaceUI.IsNotNull() && _objectCurrentlyIn2DReticle.IsNotNull() && _objectCurrentlyIn2DReticle.HasWorldSpaceUIForObject(_worldSpaceUI.WorldSpaceUI.gameObject)))
                        {
                            if (currentlyAOBInReticle.IsNotNull())
                            {
                                currentlyAOBInReticle.RefreshWorldSpaceUI(out LevelEditorWorldSpaceUI refreshedUI, LevelEditorWorldSpaceUI.WorldSpaceUIType.ObjectNoLinkMarker);
                            }
                            _objectCurrentlyIn2DReticle = null;
                            HighlightObject(null);
                        }

                        // Moves the highlight to this UI; true when it differs from last tick's
                        // UI, which gates the one-off HUD messages and prompts below.
                        bool newUIInReticle = DetectUIInReticle(_worldSpaceUI);

                        // Trigger, capped trigger, camera-volume and resize markers make the
                        // reticle hover the placeable they belong to; other interactable UI puts
                        // the reticle in WorldSpaceUI mode instead.
                        if (WorldSpaceUIIn2DReticle.CurrentType == LevelEditorWorldSpaceUI.WorldSpaceUIType.TriggerMarker ||
                            WorldSpaceUIIn2DReticle.CurrentType == LevelEditorWorldSpaceUI.WorldSpaceUIType.TriggerCappedMarker ||
                            WorldSpaceUIIn2DReticle.CurrentType == LevelEditorWorldSpaceUI.WorldSpaceUIType.CameraVolumeMarker ||
                            WorldSpaceUIIn2DReticle.CurrentType == LevelEditorWorldSpaceUI.WorldSpaceUIType.Resize)
                        {
                            LevelEditorPlaceableObject placeable = WorldSpaceUIIn2DReticle.GetPlaceable();
                            // The placeable is looked up from the marker first and from its UI
                            // object's children as a fallback.
                            if (placeable.IsNull() && WorldSpaceUIIn2DReticle.WorldSpaceUI.IsNotNull())
                            {
                                placeable = WorldSpaceUIIn2DReticle.WorldSpaceUI.gameObject.GetComponentInChildren<LevelEditorPlaceableObject>();
                            }

                            // Entering Hovering updates hints here; if already hovering, hints are
                            // updated only when the placeable changed.
                            if (CurrentReticleMode != ReticleMode.Hovering)
                            {
                                CurrentReticleMode = ReticleMode.Hovering;
                                levelEditorManager.NavigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.Hovering, placeable);
                            }
                            else if (_objectCurrentlyIn2DReticle != placeable)
                            {
                                levelEditorManager.NavigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.Hovering, placeable);
                            }

                            // Messages and contextual prompts are shown once, when the marker
                            // first enters the reticle, not on every retest.
                            if (newUIInReticle)
                            {
                                switch (WorldSpaceUIIn2DReticle.CurrentType)
                                {
                                    case LevelEditorWorldSpaceUI.WorldSpaceUIType.TriggerMarker:
                                        levelEditorManager.UI.DisplayHudMessage("Trigger Highlight", true);
                                        levelEditorManager.NavigationUIController.ShowContextualPrompts(LE_PromptMode.WorldSpaceUI_Link, null);
                                        break;
                                    case LevelEditorWorldSpaceUI.WorldSpaceUIType.TriggerCappedMarker:
                                        levelEditorManager.UI.DisplayHudMessage("Trigger Link Limit Reached");
                                        levelEditorManager.NavigationUIController.ShowContextualPrompts(LE_PromptMode.WorldSpaceUI_LinkCapped, null);
                                        break;
                                    case LevelEditorWorldSpaceUI.WorldSpaceUIType.Resize:
                                        levelEditorManager.NavigationUIController.ShowContextualPrompts(LE_PromptMode.WorldSpaceUI_Resize, null);
                                        break;
                                }
                            }

                            _objectCurrentlyIn2DReticle = placeable;
                        }
                        else
                        {
                            // Non-marker interactable UI also clears _objectCurrentlyAbove.
                            CurrentReticleMode        = ReticleMode.WorldSpaceUI;
                            _objectCurrentlyAbove = null;
                        }

                        // Remembered so a later tick that moves off the UI onto a plain object can
                        // restore hover hints for it.
                        _hadWorldSpaceUIIn2DReticlePreviousTick = WorldSpaceUIIn2DReticle.IsNotNull();

                        _RetestReticleSelection = false;

                        return; // We're done handling the object in the reticle because the WorldSpaceUI has priority
                    }

                    // A non-interactable no-link marker only shows a disabled-object message;
                    // selection then falls through to the placeable raycast.
                    if (_worldSpaceUI.CurrentType == LevelEditorWorldSpaceUI.WorldSpaceUIType.ObjectNoLinkMarker)
                    {
                        levelEditorManager.UI.DisplayHudMessage("Disabled Object", true);
                    }
                }
            }

            // if pixel is found, attempt obj interactions.
            var newObjectInReticle = FindObjectIn2DReticle(out var hit);
            _objectIn2DReticleNormal = hit.IsValid() ? hit.normal : Vector3.zero;

            // A change of target swaps extension gizmos. In MultiSelect this block runs every
            // raycast, hiding gizmos on the old target without showing them on the new one.
            bool changedObjects = _objectCurrentlyIn2DReticle != newObjectInReticle;
            if (changedObjects || CurrentReticleMode == ReticleMode.MultiSelect)
            {
                // Stop showing extension gizmos
                if (CurrentReticleMode != ReticleMode.MultiSelect)
                {
                    if (_objectCurrentlyIn2DReticle.IsNotNull())
                    {
                        if (_objectCurrentlyIn2DReticle.Helper.IsNotNull())
                        {
                            _objectCurrentlyIn2DReticle.Helper.HideGizmosForObject();
                        }
                    }

                    if (newObjectInReticle.IsNotNull())
                    {
                        if (newObjectInReticle.Helper.IsNotNull())
                        {
                            newObjectInReticle.Helper.ShowGizmosForObject();
                        }

                        // A newly hovered placeable replaces any trigger highlight message.
                        levelEditorManager.UI.RemoveHudMessage("Trigger Highlight", true);
                    }
                }
                else
                {
                    if(_objectCurrentlyIn2DReticle.IsNotNull())
                    {
                        if(_objectCurrentlyIn2DReticle.Helper.IsNotNull())
                        {
                            _objectCurrentlyIn2DReticle.Helper.HideGizmosForObject();
                        }
                    }
                }
            }

            // The hover target is updated before the UI cleanup so the outline check below
            // compares against the new target.
            _objectCurrentlyIn2DReticle = newObjectInReticle;
            // Unhighlight last active World Space UI
            if (WorldSpaceUIIn2DReticle.IsNotNull() && CurrentReticleMode != ReticleMode.MultiSelect)
            {
                // UI still being set here means the reticle has moved off it onto a placeable or
                // empty space, so the previous UI and the old target's marker are reset below.
                if (currentlyAOBInReticle.IsNotNull())
                {
                    currentlyAOBInReticle.RefreshWorldSpaceUI(out LevelEditorWorldSpaceUI result, LevelEditorWorldSpaceUI.WorldSpaceUIType.ObjectNoLinkMarker);
                }

                // The UI keeps its outline if it belongs to the object now under the reticle.
                if(WorldSpaceUIIn2DReticle.GetPlaceable() != _objectCurrentlyIn2DReticle)
                {
                    WorldSpaceUIIn2DReticle.SetOutlined(false);
                }
                var lastWSUIInReticle = WorldSpaceUIIn2DReticle;

                WorldSpaceUIIn2DReticle = null;

                // Link markers, trigger markers and receiver markers are flagged as link ends in
                // the last argument of SetColourAndScale.
                bool isLinkEnd = lastWSUIInReticle.CurrentType == LevelEditorWorldSpaceUI.WorldSpaceUIType.ObjectLinkMarker ||
                                 lastWSUIInReticle.CurrentType == LevelEditorWorldSpaceUI.WorldSpaceUIType.TriggerMarker || lastWSUIInReticle.CurrentType == LevelEditorWorldSpaceUI.WorldSpaceUIType.ReceiverMarker;

                lastWSUIInReticle.SetColourAndScale(LevelEditorWorldSpaceUIManager.Instance.DetermineWSUIColour(lastWSUIInReticle), false, true, false, false, isLinkEnd);

                // Coming off UI onto an object restores the hints for that object: linking hints
                // in Linking mode, hover hints otherwise, with the trigger highlight message
                // removed after a trigger marker.
                if(_hadWorldSpaceUIIn2DReticlePreviousTick && _objectCurrentlyIn2DReticle.IsNotNull())
                {
                    if(CurrentReticleMode == LevelEditorStateReticleBase.ReticleMode.Linking)
                    {
                        levelEditorManager.NavigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.Linking, _objectCurrentlyIn2DReticle);
                    }
                    else
                    {
                        if(lastWSUIInReticle.CurrentType == LevelEditorWorldSpaceUI.WorldSpaceUIType.TriggerMarker)
                        {
                            levelEditorManager.UI.RemoveHudMessage("Trigger Highlight", true);
                        }
                        levelEditorManager.NavigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.Hovering, _objectCurrentlyIn2DReticle);
                    }
                }
                _hadWorldSpaceUIIn2DReticlePreviousTick = false;
            }

            // Mode follows the raycast only when the target changed or a retest was requested, and
            // not in multiselect, linking, parameters, rotation or undo modes or with the object
            // menu open. Staying in Hovering on a new object still runs the mode-change handler so
            // the hints update.
            if(CurrentReticleMode != ReticleMode.MultiSelect && CurrentReticleMode != ReticleMode.Linking && CurrentReticleMode != ReticleMode.Parameters && 
               CurrentReticleMode != ReticleMode.AdvancedRotate && CurrentReticleMode != ReticleMode.Undo && CurrentReticleMode != ReticleMode.Undo_MultiSelect && 
               levelEditorManager.NavigationUIController.GetMode() != LevelEditorNavigationUIController.Mode.ObjectMenu && (changedObjects || _RetestReticleSelection))
            {
                if(newObjectInReticle.IsNotNull())
                {
                    // Update the mode for world space UI if the hit object changed
                    if (CurrentReticleMode == ReticleMode.Hovering)
                    {
                        OnReticleModeOrObjectChanged(CurrentReticleMode, CurrentReticleMode);
                    }
                    else
                    {
                        CurrentReticleMode = ReticleMode.Hovering;
                    }
                }
                else
                {
                    CurrentReticleMode = ReticleMode.EmptySpace;
                }
            }
            // Highlighting is left to the multiselect handler while multiselect is enabled.
            if(!_multiSelect.Enabled)
            {
                HighlightObject(newObjectInReticle);
            }
            // Cleared at the end so one request produces one raycast pass.
            _RetestReticleSelection = false;
        }
    }

    /// <summary>
    /// Finds world-space UI along the camera's forward ray, up to 1000 units, and rejects it if a
    /// placeable blocks it. After a UI-layer hit, the hits of an unfiltered RaycastAll are checked
    /// in turn, skipping ones without a placeable or ignored by
    /// ShouldIgnorePlaceableDuringWorldUISelection. A remaining hit closer than the UI rejects it,
    /// as does one where the camera is below the UI and the UI above that hit point, or the camera
    /// above and the UI below. Example: UI at 8 and a placeable at 5 gives false.
    /// </summary>
    private bool GetClosestWorldSpaceUI(out LevelEditorWorldSpaceUI result)
    {
        // Raycast from the reticle position straight forward to find the closest world UI
        Transform camTransform   = LevelEditorManager.Instance.Camera.Controller._camera.transform;
        Ray       cameraToReticleRay = new Ray(camTransform.position, camTransform.forward);

        result = null;
        float closestUI = 0.0f;
        float closestPlaceable = 0.0f;
        LevelEditorPlaceableObject closestHitPlaceable = null;

        // First check if we hit something UI on the UI Layer
        if (Physics.Raycast(cameraToReticleRay, out var uiRaycastHit, 1000.0f, _uiLayerMask, QueryTriggerInteraction.Collide))
        {
            LevelEditorWorldSpaceUI ui = uiRaycastHit.collider.gameObject.GetComponent<LevelEditorWorldSpaceUI>();
            if (ui.IsNotNull())
            {
                // Retrieve all hits and find the closest one that has a LevelEditorPlaceableObject
                // But ignore the Placeable Object that belongs to the UI we've hit
                var hitsFromCameraToWorldUI = Physics.RaycastAll(cameraToReticleRay, 1000.0f);
                foreach(var hitFromCameraToWorldUI in hitsFromCameraToWorldUI)
                {
                    if(hitFromCameraToWorldUI.IsNull())
                    {
                        continue;
                    }

                    closestHitPlaceable = hitFromCameraToWorldUI.transform.gameObject.GetComponentInParent<LevelEditorPlaceableObject>();
                    if(closestHitPlaceable.IsNull())
                    {
                        continue;
                    }
                    if(ShouldIgnorePlaceableDuringWorldUISelection(closestHitPlaceable, ui, hitFromCameraToWorldUI))
                    {
                        continue;
                    }

                    closestPlaceable = hitFromCameraToWorldUI.distance;
                    closestUI = uiRaycastHit.distance;
                    // If the closest UI is behind something else and NOT a trigger
                    // Cast a ray from the reticle to decide which one is closest
                    if (closestPlaceable < closestUI)
                    {
                        return false;
                    }
                    else if (camTransform.position.y < ui.transform.position.y && ui.transform.position.y > hitFromCameraToWorldUI.point.y)
                    {
                        return false;
                    }
                    else if (camTransform.position.y > ui.transform.position.y && ui.transform.position.y < hitFromCameraToWorldUI.point.y)
                    {
                        return false;
                    }
                }
            }

            // A UI-layer hit without a LevelEditorWorldSpaceUI component yields false through the
            // null check.
            result = ui;
            return result.IsNotNull();
        }
        return false;
    }

    /// <summary>
    /// Also ignores colliders tagged as placeable colliders, whichever placeable they belong to.
    /// </summary>
    private bool ShouldIgnorePlaceableDuringWorldUISelection(LevelEditorPlaceableObject placeableObject, LevelEditorWorldSpaceUI worldUI, RaycastHit hitFromCameraToWorldUI)
    {
        // THere are 2 scenarios where we want to ignore the hit from CAM -> World UI:
        // 1) The hit was on the actual placeable that the UI is on (so clicking on a trigger doesn't also check to see if the trigger is closer than the trigger)
        // 2) The collider was a trigger (trigger's appear closer than a button, otherwise)
        return (placeableObject == worldUI.GetPlaceable() || hitFromCameraToWorldUI.collider.gameObject.CompareTag(LevelEditorManager.PlaceableColliderTag)) 
            || hitFromCameraToWorldUI.collider.isTrigger;
    }

    /// <summary>
    /// Moves the highlight to UI and returns true when it differs from the previous UI. The old UI
    /// gets the valid colour if it is a resize or link marker and the invalid colour otherwise, and
    /// loses its outline; the new one gets the manager's colour with the highlight flag set and an
    /// outline. The same UI returns false with no changes.
    /// </summary>
    private bool DetectUIInReticle(LevelEditorWorldSpaceUI UI)
    {
        bool uniqueUI = WorldSpaceUIIn2DReticle != UI;

        // Handle unhighlighting last highlighted UI
        if (uniqueUI)
        {
            if (WorldSpaceUIIn2DReticle.IsNotNull())
            {
                if(WorldSpaceUIIn2DReticle.CurrentType == LevelEditorWorldSpaceUI.WorldSpaceUIType.Resize ||
                   WorldSpaceUIIn2DReticle.CurrentType == LevelEditorWorldSpaceUI.WorldSpaceUIType.ObjectLinkMarker)
                { WorldSpaceUIIn2DReticle.SetColourAndScale(LevelEditorOutlineManager.Instance.ColorInHandAndValid, false); }
                else
                { WorldSpaceUIIn2DReticle.SetColourAndScale(LevelEditorOutlineManager.Instance.ColorInHandAndInvalid, false); }

                WorldSpaceUIIn2DReticle.SetOutlined(false);
            }

            // Set new UI
            WorldSpaceUIIn2DReticle = UI;

            // Do colour changes
            WorldSpaceUIIn2DReticle.SetColourAndScale(LevelEditorWorldSpaceUIManager.Instance.DetermineWSUIColour(WorldSpaceUIIn2DReticle), true, true, false, true);
            WorldSpaceUIIn2DReticle.SetOutlined(true);
        }

        return uniqueUI;
    }

    // objToDel is only used for multiselect right now.
    public void HandleDeleteObject(LevelEditorPlaceableObject objToDel = null, bool multiSelectDelete = false, int options = RecordFlags.FadeOut)
    {
        // Reports the delete button state this tick; the navigation UI timer below, advanced by
        // delta time while it holds, decides when the delete actually fires.
        bool controllerDownCheckDelete = Singleton<LevelEditorInputPriorityController>.Instance.GetButtonTimedPress(_rewiredPlayer, Rewired.RewiredConsts.Action.Delete, 0, LevelEditorInputPriorityController.Classification.CreateAndDestroy);

        if(_checkReleaseDelete)
        {
            _checkReleaseDelete &= Singleton<LevelEditorInputPriorityController>.Instance.GetButtonTimedPress(_rewiredPlayer, Rewired.RewiredConsts.Action.Delete, 0, LevelEditorInputPriorityController.Classification.CreateAndDestroy);
        }

        // Multiselect deletes bypass input; otherwise the delete button must be held and not
        // latched by _checkReleaseDelete.
        if(multiSelectDelete || (controllerDownCheckDelete && !_checkReleaseDelete))
        {
            if(objToDel.IsNull())
            {
                // Without an explicit object, the target is the object the reticle is above.
                objToDel = _objectCurrentlyAbove;
            }

            LevelEditorManager levelEditorManager = LevelEditorManager.Instance;
            if(objToDel.IsNotNull())
            {
                // updateCard turns true on the tick the hold timer completes; before that, the
                // hold-to-delete sound is started once for single deletes.
                bool updateCard = levelEditorManager.NavigationUIController.UpdateInputTimerForAction(Rewired.RewiredConsts.Action.Delete, Time.deltaTime, true);

                if(!multiSelectDelete && !updateCard && !_deletionAudioInProgress)
                {
                    EventInstance? deletionEventOptional = AudioManager.CreateAudioEvent2D(AudioManager.EventMasterData.CreativeModeItemDeletionProcess);
                    if(deletionEventOptional.HasValue)
                    {
                        _deletionProcessEvt = deletionEventOptional.Value;
                        _deletionProcessEvt.start();
                        _deletionAudioInProgress = true;
                    }
                }

                // Deletion happens for multiselect calls, or once the hold completes.
                if(multiSelectDelete || updateCard)
                {
                    Singleton<LevelEditorInputPriorityController>.Instance.Consume(LevelEditorInputPriorityController.Classification.CreateAndDestroy);

                    // Spawn points are not deleted, and a floor tile in a floor group is replaced
                    // by its group parent so the whole grid is removed.
                    switch(objToDel.ObjectSemantic)
                    {
                        case LevelEditorPlaceableObject.Semantic.Explore_Spawnpoint:
                            return; // Don't delete these.
                        case LevelEditorPlaceableObject.Semantic.Floor:
                        case LevelEditorPlaceableObject.Semantic.Floor_NonTile:
                            // If reticle selected a floor object and that floor object has a parent, delete the grid group
                            if(objToDel.ParentObject.IsNotNull() && objToDel.ParentObject.ObjectGroupType == LevelEditorPlaceableObject.GroupType.FloorGroup)
                                objToDel = objToDel.ParentObject;
                            break;
                    }
                    

                    // Wall items are recorded as deleted, with Initial taken from options for
                    // multiselect and forced otherwise; their periphery is recorded, any floor
                    // item in the parent's group is removed, then the wall controller drops the
                    // item.
                    if(LevelEditorWallController.IsWallItem(objToDel))
                    {
                        levelEditorManager.ObjectChange(objToDel, RecordFlags.Deleted | 
                                                                  (multiSelectDelete ? options & RecordFlags.Initial : RecordFlags.Initial) | RecordFlags.OutlineManaged,
                                                        RecordType.Deleted);

                        objToDel.gameObject.GetComponent<LevelEditorObjectInteraction>().RecordPeriphery(RecordFlags.Deleted);

                        // Remove any connected floor items
                        if(objToDel.ParentObject.ObjectGroup.IsNotNull())
                        {
                            var floorItem = objToDel.ParentObject.ObjectGroup.GetMainPlaceableObject();
                            if(floorItem.IsNotNull())
                            {
                                levelEditorManager.ObjectChange(floorItem, RecordFlags.Transformed | RecordFlags.Deleted);
                                // The floor item's parent is recorded with only the FadeOut bit
                                // and one other bit kept from the caller's options.
                                levelEditorManager.ObjectChange(floorItem.ParentObject, RecordFlags.OutlineManaged | RecordFlags.Deleted | (options & (RecordFlags.FadeOut | 128)));
                            }
                        }

                        LevelEditorWallController.RemoveWallItem(objToDel);
                    }
                    else if(objToDel.CanBeDeleted())
                    {
                        // Trace with a transmitter of three receivers, not multiselect: receiver 0
                        // is recorded with Initial, receivers 1 and 2 without, all with Deleted,
                        // OutlineManaged and Infectious. currentTransmitter ends at 3, so options
                        // gains OutlineManaged and loses Initial, and the check after the loop
                        // adds no Initial back. With zero receivers or no transmitter, a single
                        // delete gets Initial added instead.
                        int currentTransmitter = 0;
                        if(objToDel.gameObject.TryGetComponent(out LevelEditorTransmitter transmitter))
                        {
                            List<LevelEditorActiveObjectBase> receivers = transmitter.Receivers;
                            for(; currentTransmitter < receivers.Count; currentTransmitter++)
                            {
                                if(multiSelectDelete)
                                {
                                    // In multiselect, receivers use the caller's flags minus
                                    // FadeOut.
                                    levelEditorManager.ObjectChange(receivers[currentTransmitter]._placeableObject, (options & ~RecordFlags.FadeOut) | RecordFlags.Deleted | RecordFlags.Infectious, RecordType.Deleted);
                                }
                                else
                                {
                                    levelEditorManager.ObjectChange(receivers[currentTransmitter]._placeableObject,
                                                                    (currentTransmitter == 0 ? RecordFlags.Initial : 0) |
                                                                    RecordFlags.Deleted |
                                                                    RecordFlags.OutlineManaged |
                                                                    RecordFlags.Infectious);
                                }
                            }

                            if(currentTransmitter > 0)
                            {
                                // first link outline will get destroyed with the placeable, all others wont.
                                // as such, we have to make sure the placeable doesnt do the mana. handling.
                                options |= RecordFlags.OutlineManaged;
                                options &= ~RecordFlags.Initial;
                            }
                        }

                        if(!multiSelectDelete && currentTransmitter == 0)
                            options |= RecordFlags.Initial;

                        // Fillets are recorded with DeleteFillet, get the poof effect and delete
                        // themselves; other objects are recorded as Deleted and disabled, with the
                        // delete sound skipped for multiselect.
                        if(LevelEditorFillet.AsFillet(objToDel, out LevelEditorFillet fillet))
                        {
                            levelEditorManager.ObjectChange(objToDel, options | RecordFlags.Deleted, RecordType.DeleteFillet);
                            
                            levelEditorManager.PlayPoofVFX(fillet.gameObject);
                            if(!multiSelectDelete)
                            {
                                levelEditorManager.PlayDeleteSFX();
                            }

                            fillet.Delete();
                        }
                        else
                        {
                            levelEditorManager.ObjectChange(objToDel, options | RecordFlags.Deleted, RecordType.Deleted);
                            levelEditorManager.DisableObject(objToDel, playSFX : !multiSelectDelete);
                        }
                        // Forces a fresh raycast because the hovered object is gone.
                        _RetestReticleSelection = true;
                        HighlightObject(null);
                    }
                    else if(multiSelectDelete && (options & RecordFlags.FadeOut) > 0)
                    {
                        levelEditorManager.ObjectChange(null, RecordFlags.FadeOut);
                    }

                    // Single deletes end in EmptySpace with the hover height reset; multiselect
                    // leaves the mode to its own handler.
                    if(!multiSelectDelete)
                    {
                        ResetReticleHoverHeight();
                        CurrentReticleMode = ReticleMode.EmptySpace;
                    }
                }
            }
            else if((CurrentReticleMode == ReticleMode.WorldSpaceUI || CurrentReticleMode == ReticleMode.Hovering) && WorldSpaceUIIn2DReticle != null)
            {
                // Deleting through world-space UI uses the same hold timer.
                if(levelEditorManager.NavigationUIController.UpdateInputTimerForAction(Rewired.RewiredConsts.Action.Delete, Time.deltaTime, true))
                {
                    Singleton<LevelEditorInputPriorityController>.Instance.Consume(LevelEditorInputPriorityController.Classification.CreateAndDestroy);

                    switch(WorldSpaceUIIn2DReticle.CurrentType)
                    {
                        case LevelEditorWorldSpaceUI.WorldSpaceUIType.ObjectLinkMarker:
                            WorldSpaceUIIn2DReticle.SetOutlined(false);

                            // If we are deleting a world UI, we have to handle changing its record type manually
                            LevelEditorPlaceableObject lpoToSetRecords = WorldSpaceUIIn2DReticle.Receiver._placeableObject;
                            // The receiver is recorded before and after the link is removed, with
                            // TriggerUnlinked as the type of the second record.
                            levelEditorManager.ObjectChange(lpoToSetRecords, RecordFlags.Initial | RecordFlags.Deleted);
                                
                            LevelEditorWorldSpaceUIManager.Instance.RemoveTransmitterReceiverLink(WorldSpaceUIIn2DReticle);
                            levelEditorManager.ObjectChange(lpoToSetRecords, RecordFlags.FadeOut | 4, RecordType.TriggerUnlinked);

                            WorldSpaceUIIn2DReticle = null;
                            CurrentReticleMode = ReticleMode.EmptySpace;
                            break;
                        case LevelEditorWorldSpaceUI.WorldSpaceUIType.TriggerMarker:
                        case LevelEditorWorldSpaceUI.WorldSpaceUIType.TriggerCappedMarker:
                            // Deleting a trigger marker deletes and disables the transmitter's
                            // placeable, recorded as TriggerUnlinked.
                            objToDel = WorldSpaceUIIn2DReticle.Transmitter.placeableObject;
                            levelEditorManager.ObjectChange(objToDel, options | RecordFlags.Deleted | RecordFlags.Initial | RecordFlags.FadeOut, RecordType.TriggerUnlinked);
                            levelEditorManager.DisableObject(objToDel);
                            ResetReticleHoverHeight();
                            HighlightObject(null);

                            WorldSpaceUIIn2DReticle.SetOutlined(false);
                            WorldSpaceUIIn2DReticle = null;
                            CurrentReticleMode = ReticleMode.EmptySpace;
                            break;
                        case LevelEditorWorldSpaceUI.WorldSpaceUIType.CameraVolumeMarker:
                            // Delete the Placeable, which will make the WSUI disappear
                            objToDel = WorldSpaceUIIn2DReticle.Receiver._placeableObject;
                            // A camera-volume marker deletes its receiver's placeable, after the
                            // manager's camera volume is removed.
                            levelEditorManager.RemoveCameraVolume();
                            levelEditorManager.ObjectChange(objToDel, options | RecordFlags.Deleted | RecordFlags.Initial | RecordFlags.FadeOut, RecordType.Deleted);
                            levelEditorManager.DisableObject(objToDel);
                            ResetReticleHoverHeight();
                            HighlightObject(null);
 
                            WorldSpaceUIIn2DReticle.SetOutlined(false);
                            WorldSpaceUIIn2DReticle = null;
                            CurrentReticleMode = ReticleMode.EmptySpace;
                            break;
                        // No-link and receiver markers cannot be deleted from here.
                        case LevelEditorWorldSpaceUI.WorldSpaceUIType.ObjectNoLinkMarker:
                        case LevelEditorWorldSpaceUI.WorldSpaceUIType.ReceiverMarker:
                            break;
                    }

                    _RetestReticleSelection = true;
                }
            }
        }
        else
        {
            // Not deleting this tick: the hold sound stops for single deletes and the hold timer
            // resets so the next hold starts from zero.
            if(!multiSelectDelete && _deletionAudioInProgress)
            {
                AudioManager.StopAudioEvent(ref _deletionProcessEvt);
                _deletionAudioInProgress = false;
            }

            LevelEditorManager.Instance.NavigationUIController.ResetInputTimerForAction(Rewired.RewiredConsts.Action.Delete);
        }
    }

    public void HandleCloneObject(LevelEditorPlaceableObject objectToClone = null, bool overrideInput = false)
    {
        // Orange clones only when there is no world-space UI or the UI is a resize handle; with
        // transmitter UI the same button is read by HandleLinkObject. overrideInput skips the
        // button check for chained clones.
        if((Singleton<LevelEditorInputPriorityController>.Instance.GetButtonDown(_rewiredPlayer, Rewired.RewiredConsts.Action.Orange, LevelEditorInputPriorityController.Classification.CreateAndDestroy) &&
            (WorldSpaceUIIn2DReticle.IsNull() || WorldSpaceUIIn2DReticle.CurrentType == LevelEditorWorldSpaceUI.WorldSpaceUIType.Resize)) || overrideInput)
        {
            if(objectToClone.IsNull())
                objectToClone = _objectCurrentlyAbove;

            LevelEditorManager.Instance.StartCoroutine(HandleCloneObjectCoroutine(objectToClone, false));
        }
    }

    public IEnumerator HandleCloneObjectCoroutine(LevelEditorPlaceableObject objectToClone, bool multiClone)
    {
        LevelEditorManager levelEditorManager = LevelEditorManager.Instance;

        // Set first so ProcessInputWait limits input to reticle movement while the clone is built;
        // the early exits below clear it after one yielded frame.
        levelEditorManager.IsCloning = true;

        if(objectToClone.IsNull() || (!multiClone && !objectToClone.IsActionValid(LevelEditorPlaceableObject.Action.Clone)))
        {
            yield return null;
            levelEditorManager.IsCloning = false;
            yield break;
        }

        // The hover target is cleared before cloning begins.
        _objectCurrentlyIn2DReticle = null;

        // Floor tiles and spawn points are not cloned.
        switch(objectToClone.ObjectSemantic)
        {
            case LevelEditorPlaceableObject.Semantic.Floor:
            case LevelEditorPlaceableObject.Semantic.Floor_NonTile:
            case LevelEditorPlaceableObject.Semantic.Explore_Spawnpoint:
                yield return null;
                levelEditorManager.IsCloning = false;
                yield break;
        }

        Singleton<LevelEditorInputPriorityController>.Instance.Consume(LevelEditorInputPriorityController.Classification.CreateAndDestroy);

        // Multi clones of a floor group copy the group itself; otherwise a child is replaced by
        // its parent so the whole parent is copied.
        bool multiCloneParent = multiClone && objectToClone.ObjectGroupType == LevelEditorPlaceableObject.GroupType.FloorGroup;
        LevelEditorPlaceableObject originalObjectForUIRemoval = objectToClone;
        objectToClone = multiCloneParent ? objectToClone : objectToClone.ParentObject.IsNotNull() ? objectToClone.ParentObject : objectToClone;

        // Cost and stock are checked on the object actually being copied.
        LevelEditorCostManager.ObjectAffordability affordability = levelEditorManager.CanAffordObjectCostAndStock(objectToClone, true, true);

        LevelEditorPlaceableObject clonedObject = null;

        if(affordability == LevelEditorCostManager.ObjectAffordability.CanAfford)
        {
            if (!multiClone)
            {
                // For single clones, the source's world-space UIs get a hover-off before the copy
                // is made.
                foreach (IWorldSpaceUI item in originalObjectForUIRemoval.WorldSpaceUIs)
                {
                    item.OnObjectHoverOff();
                }
            }

            // The copied object becomes the object above the reticle and the placement context is
            // set to cloning before the copy is loaded.
            _objectCurrentlyAbove = objectToClone;
            _objectPlacementContext = ObjectPlacementContext.CloningExistingObject;

            IEnumerator cloneObjectCoroutine = CloneObject(objectToClone);
            // Yielding the nested enumerator runs it to the end; CloneObject yields the clone
            // last, so Current then holds it, or something else if loading failed.
            yield return cloneObjectCoroutine;

            GameObject clone = null;
            if(cloneObjectCoroutine.Current is GameObject go)
            {
                clone = go;
            }
            else
            {
                GDbg.DebugLogError($"Expected Gameobject to be returned from coroutine but was {cloneObjectCoroutine.Current?.GetType()}");
            }

            if(clone.IsNull())
            {
                levelEditorManager.IsCloning = false;
                yield break;
            }

            LevelEditorPlaceableObject placeableObject = clone.GetComponent<LevelEditorPlaceableObject>();
            if(multiCloneParent)
            {
                placeableObject.MakeGroupOutline();
            }

            // Single clones become the selection and are recorded as Cloned with Initial and
            // Transformed; the source loses its outline.
            if(!multiClone)
            {
                SetSelectedObject(placeableObject, true);

                levelEditorManager.ObjectChange(placeableObject, RecordFlags.Initial | RecordFlags.Transformed, RecordType.Cloned);
                objectToClone.SetOutlined(false, LevelEditorOutlineManager.Instance.ColorInHandAndValid);
            }

            clonedObject = _objectCurrentlyAbove = placeableObject;
            _newlySpawnedObject = true;

            if(!multiClone)
            {
                AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeItemDuplicate);
            }

            if(clonedObject.IsNotNull())
            {
                // We need to offset the clone's Z Position, but we need to round to a grid positition first
                float cloneSnappedPosition = (float)Math.Ceiling(levelEditorManager.CloneOffsetStep / levelEditorManager.Camera.VerticalMovementStep) * levelEditorManager.Camera.VerticalMovementStep;

                // The current state is cast to the reticle base to ask it for the clone offset.
                LevelEditorStateReticleBase currentState = (LevelEditorStateReticleBase)levelEditorManager.CurrentState;

                // Set the Clone's temporary positions ---

                Vector3 cloneOffset = currentState.GetCloneOffset();

                // Bounds used to keep the offset clone inside the map: the multiselect bounds when
                // multiselect is on, otherwise the held object's world-space axis-aligned bounds,
                // or empty bounds with neither.
                Bounds selectionBounds;
                selectionBounds = new Bounds();
                if(levelEditorManager.GetAdvancedConfig().MultiSelectOn)
                {
                    selectionBounds = levelEditorManager.GetMultiselectHandler().GetSelectionBounds();
                }
                else if(_selectedObject.IsNotNull())
                {
                    selectionBounds = _selectedObject.GetWorldSpaceAxisAlignedBounds();
                }

                // The state's clone offset is clamped by the movement component so the clone stays
                // within map bounds; move is the offset actually applied.
                Vector3 move = _reticleMovement.KeepReticleInMapBounds(cloneOffset, CurrentReticleMode, selectionBounds, out _);

                Vector3 focusPosition = move + clonedObject.transform.position;

                if(!multiClone)
                {
                    // Set the Clone's permanent positions
                    if(levelEditorManager.GetAdvancedConfig().CentreSelectOn)
                    {
                        // With centre-select, the reticle moves with the clone and the camera
                        // focuses on the clone's new position.
                        ReticlePosition += move;
                        _cameraController.SetFocusPosition(move + clonedObject.transform.position, LevelEditorManager.Instance.ReticleLerpTime);
                    }
                    else
                    {
                        // Otherwise the reticle's current offset from the clone is kept, so the
                        // camera focus shifts by the same move.
                        Vector3 offsetAmountFromFocusPoint = ReticlePosition - placeableObject.transform.position;
                        _cameraController.SetFocusPosition(focusPosition + offsetAmountFromFocusPoint, LevelEditorManager.Instance.ReticleLerpTime);
                    }
                }

                if(_selectedObject != null)
                {
                    // The held object is moved by the same offset.
                    _selectedObject.Position += move;
                }

                TemporarilyDisableSnappingAfterCloning();
            }
        }
        else
        {
            // Unaffordable clones show the reason, drop the cloning context and re-run selection
            // so the hovered object gets its hover outline back.
            DisplayCloneError(affordability);
            _objectPlacementContext = ObjectPlacementContext.None;
            _RetestReticleSelection = true;
            Handle2DReticleSelection();
            _objectCurrentlyIn2DReticle?.SetOutlined(true, LevelEditorOutlineManager.Instance.ColorHover);
        }

        // Single clones hide the source's gizmos and clear IsCloning here.
        if(!multiClone)
        {
            if(objectToClone.Helper.IsNotNull())
            {
                objectToClone.Helper.HideGizmosForObject();
            }

            levelEditorManager.IsCloning = false;
        }

        // Yielded last so a caller running this coroutine can read the clone, or null, from
        // Current.
        yield return clonedObject;
    }

    /// <summary>
    /// Copies a placeable by saving it to its schema and loading that schema as a new object. Floor
    /// groups load through the coroutine loader, other objects synchronously; post-load
    /// configuration runs before the clone is yielded as the last value. Null input or a failed
    /// load logs an error and ends without yielding a clone.
    /// </summary>
    private IEnumerator CloneObject(LevelEditorPlaceableObject lepo)
    {
        if(lepo.IsNull())
        {
            GDbg.DebugLogError("Null LEPO in CloneObject.");
            yield break;
        }

        UGCObjectDataSchema copySchema = LevelSaver.GetObjectSchema(lepo);

        GameObject clone = null;
        if(lepo.ObjectGroupType == LevelEditorPlaceableObject.GroupType.FloorGroup)
        {
            IEnumerator loadObjectCoroutine = LevelLoader.LoadObjectCoroutine(copySchema, false);
            yield return loadObjectCoroutine;

            if(loadObjectCoroutine.Current is GameObject go)
            {
                clone = go;
            }
            else
            {
                GDbg.DebugLogError($"Expected Gameobject to be returned from coroutine but was {loadObjectCoroutine.Current?.GetType()}");
            }
        }
        else
        {
            clone = LevelLoader.LoadObject(copySchema, false);
        }

        if(clone.IsNull())
        {
            GDbg.DebugLogError("Clone could not be loaded.");
            yield break;
        }

        LevelLoader.ConfigureIndividualObjectPostLoad(clone, null, copySchema);

        yield return clone;
    }

    /// <summary>
    /// Stock limits are reported before budget when both apply; CanAfford shows nothing.
    /// </summary>
    private void DisplayCloneError(LevelEditorCostManager.ObjectAffordability affordability)
    {
        if(affordability == LevelEditorCostManager.ObjectAffordability.OverStock || affordability == LevelEditorCostManager.ObjectAffordability.OverCostAndStock)
        {
            LevelEditorManager.Instance.UI.DisplayHudMessage("CannotCloneStock", true);
        }
        else if(affordability == LevelEditorCostManager.ObjectAffordability.OverCost)
        {
            LevelEditorManager.Instance.UI.DisplayHudMessage("CannotCloneBudget", true);
        }
    }

    /// <summary>
    /// Starts linking on Orange when the UI under the reticle has a transmitter whose placeable can
    /// still broadcast and has receiver capacity.
    /// </summary>
    private void HandleLinkObject()
    {
        if(Singleton<LevelEditorInputPriorityController>.Instance.GetButtonDown(_rewiredPlayer, Rewired.RewiredConsts.Action.Orange, LevelEditorInputPriorityController.Classification.ObjectLinking))
        {
            if(WorldSpaceUIIn2DReticle != null && WorldSpaceUIIn2DReticle.Transmitter != null)
            {
                _objectToLink = WorldSpaceUIIn2DReticle.Transmitter.placeableObject;

                if(_objectToLink == null || !CanObjectTransmit)
                    return;

                HandleTransmit(_objectToLink);
            }
        }
    }

    /// <summary>
    /// Starts the transmitter audio, finds the transmitter among the placeable's children, stores
    /// the placeable's world position as the line start and enters Linking.
    /// </summary>
    private void HandleTransmit(LevelEditorPlaceableObject objectToClone)
    {
        Events.Broadcaster.Instance.RaiseEvent(new StartTransmitterAudioEvent());

        _transmitterObject = objectToClone.GetComponentInChildren<LevelEditorTransmitter>();
        Vector3 t = objectToClone.transform.position;
        _transmitterPosition = new Vector3(t.x, t.y, t.z);
        CurrentReticleMode = ReticleMode.Linking;
        LevelEditorManager.Instance.UI.DisplayHudMessage("Trigger Link");
    }

    /// <summary>
    /// Reverts parameter edits only in the Normal sub-mode, removes the highlight, cancels
    /// placement of the held object, requests a fresh raycast and clears the placement context.
    /// </summary>
    protected void DoCancel()
    {
        if(_selSubMode == ReticleSelectionSubMode.Normal)
            OnRevertParams();

        HighlightObject(null, true);
        CancelPlaceSelectedObject();
        _RetestReticleSelection = true;
        _objectPlacementContext = ObjectPlacementContext.None;
    }

    public void SetObjectPlacementContext(ObjectPlacementContext objectPlacementContext)
    {
        _objectPlacementContext = objectPlacementContext;
    }

    /// <summary>
    /// Stops the hold-to-delete sound and publishes the mode to debug options and the manager.
    /// Unless switching to explore, it then sets the one-tick input skip, clears mode-bound HUD
    /// messages, shows hints and prompts for the new mode, cleans up after the old one and raises
    /// OnReticleModeChanged.
    /// </summary>
    protected override void OnReticleModeOrObjectChanged(LevelEditorStateReticleBase.ReticleMode previousMode, LevelEditorStateReticleBase.ReticleMode currentMode)
    {
        if(_deletionAudioInProgress)
        {
            AudioManager.StopAudioEvent(ref _deletionProcessEvt);
            _deletionAudioInProgress = false;
        }

        Albenia.Integration.SROptions_Fraggle.SetPropertyValue("ReticleMode", currentMode);

        LevelEditorManager levelEditorManager = LevelEditorManager.Instance;
        levelEditorManager.ReticleMode = currentMode;

        if(_switchingToExplore) { return; }

        _postReticleModeChangedSkipInputFrame = true;

        HideStateMessages(previousMode, currentMode);

        switch(currentMode)
        {
            case ReticleMode.EmptySpace:
                if(!levelEditorManager.UI.MainMenuScreensOpen)
                {
                    levelEditorManager.NavigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.EmptySpace);
                    levelEditorManager.UI.ShowPlayPrompt(true);
                    levelEditorManager.UI.ShowCheckList(true);
                    levelEditorManager.UI.ShowEscapePrompt(true);
                }
                break;

            case ReticleMode.Hovering:
                levelEditorManager.NavigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.Hovering, _objectCurrentlyIn2DReticle);

                levelEditorManager.UI.ShowPlayPrompt(true);
                break;

            case ReticleMode.ObjectSelected:
                levelEditorManager.UI.ShowPlayPrompt(false);
                switch(_selSubMode)
                {
                    case ReticleSelectionSubMode.Normal:
                        levelEditorManager.NavigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.ObjectSelected, _selectedObject);
                        break;

                    case ReticleSelectionSubMode.Floor:
                        // Floor sub-mode hints differ between painting a new drawable and placing
                        // an existing one.
                        if(!EditingExistingDrawable)
                        {
                            levelEditorManager.NavigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.FloorPaintDragging);
                        }
                        else
                        {
                            levelEditorManager.NavigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.FloorPaintPlacement, _selectedObject);
                        }
                        break;

                    case ReticleSelectionSubMode.Wall:
                        levelEditorManager.NavigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.WallPlacement, true);
                        break;
                }
                break;

            case ReticleMode.AdvancedRotate:
                levelEditorManager.NavigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.AdvancedRotate, _selectedObject);
                levelEditorManager.UI.ShowPlayPrompt(false);
                break;

            case ReticleMode.Parameters:
            case ReticleMode.Parameters_Hover:
                levelEditorManager.NavigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.Parameter);
                levelEditorManager.UI.ShowPlayPrompt(false);
                _parameterValueChanged = false;
                break;

            case ReticleMode.Linking:
                levelEditorManager.NavigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.Linking);
                levelEditorManager.UI.ShowPlayPrompt(false);
                // Linking restricts colliders to objects that can receive this transmitter;
                // leaving Linking restores them through ShowAll below.
                ShowOnlyCanReceiveBroadcast();
                break;

            case ReticleMode.Advanced:
                levelEditorManager.NavigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.Advanced);
                levelEditorManager.UI.ShowPlayPrompt(false);
                break;

            case ReticleMode.WorldSpaceUI:
                // Only link markers get WorldSpaceUI hints.
                if(WorldSpaceUIIn2DReticle.CurrentType == LevelEditorWorldSpaceUI.WorldSpaceUIType.ObjectLinkMarker)
                {
                    levelEditorManager.NavigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.WorldSpaceUI);
                }
                break;

            case ReticleMode.Undo:
            case ReticleMode.Undo_MultiSelect:
                levelEditorManager.NavigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.Undo);
                levelEditorManager.UI.ShowPlayPrompt(false);
                break;

          case ReticleMode.MultiSelect:
                levelEditorManager.NavigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.MultiSelectEmptySelection);
                levelEditorManager.UI.DisplayHudMessage("Multiselect", true);
                break;

            case ReticleMode.MovingPlatformPainter:
                // Uses the current moving platform's placeable, so _currentMovingPlatform must be
                // set before this mode is entered.
                levelEditorManager.NavigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.FloorPaintDragging, _currentMovingPlatform._placeableObject);
                levelEditorManager.UI.ShowPlayPrompt(false);
                break;
        }

        switch(previousMode)
        {
            case ReticleMode.EmptySpace:
                break;

            case ReticleMode.ObjectSelected:
                break;

            case ReticleMode.AdvancedRotate:
                {
                    break;
                }

            case ReticleMode.Hovering:
                break;

            case ReticleMode.Parameters:
            case ReticleMode.Parameters_Hover:
                break;

            case ReticleMode.Linking:
                ShowAll();
                break;

            case ReticleMode.Advanced:
                break;

            case ReticleMode.WorldSpaceUI:
                break;

            case ReticleMode.Undo:
                break;
                
            case ReticleMode.MultiSelect:
                // The multiselect handler is told which mode it ended in.
                _multiSelect.OnReticleModeEnded(currentMode);
                break;
        }

        Events.Broadcaster.Instance.RaiseEvent(new OnReticleModeChanged());
    }

    private void HideStateMessages(ReticleMode previousMode, ReticleMode currentMode)
    {
        // Hide these state messages if the new state is not a state they can remain in
        LevelEditorManager levelEditorManager = LevelEditorManager.Instance;
        // Multiselect and checkpoint placement messages are removed whenever this runs; trigger
        // highlight and trigger link messages survive only when the new mode is Linking.
        levelEditorManager.UI.RemoveHudMessage("Multiselect", true);
        levelEditorManager.UI.RemoveHudMessage("UnselectMultiSelect", true);
        
        levelEditorManager.UI.RemoveHudMessage("Checkpoint Placement - Start", false);
        levelEditorManager.UI.RemoveHudMessage("Checkpoint Placement - End", false);
        levelEditorManager.UI.RemoveHudMessage("Checkpoint Placement - Exit", false);

        // Multiple states use this message
        if (currentMode != ReticleMode.Linking)
        {
            levelEditorManager.UI.RemoveHudMessage("Trigger Highlight", true);
            levelEditorManager.UI.RemoveHudMessage("Trigger Link", true);
        }

        // Also used by trigger/transmitter
        levelEditorManager.UI.RemoveHudMessage("Disabled Object", true);
    }

    /// <summary>
    /// Returns true for colliders with neither placeable tag, not on the layer constant and not
    /// triggers. End-zone colliders also return true regardless of those checks.
    /// </summary>
    protected static bool ObjectStartPosIgnore(Collider c)
    {
        return (!c.gameObject.CompareTag(LevelEditorManager.IgnorePlaceableColliderTag) &&
                !c.gameObject.CompareTag(LevelEditorManager.PlaceableColliderTag) &&
                c.gameObject.layer != CREATIVE_MODE_RAYCAST_IGNORE_LAYER &&
                !c.isTrigger)
                  ||
                LevelEditorEndZone.IsEndZoneCollider(c);
    }

    /// <summary>
    /// Recolours the held object only when validity changed since the last repaint or the outline
    /// manager asked for one. The outline is hidden while the spawn bounce is active, and the Place
    /// and Drawing_Confirm prompts are shown or hidden to match validity.
    /// </summary>
    private void HandleObjectOutline()
    {
        if(HasSelectedObject())
        {
            if(_canPlaceSelectedObject != _previousTickValid || LevelEditorOutlineManager.Instance.OverrideOutlineTickValid)
            {
                LevelEditorOutlineManager.Instance.OverrideOutlineTickValid = false;
                _previousTickValid = _canPlaceSelectedObject;
                _selectedObject.SetOutlined(!_selectedObject.SpawnBounceActive, _canPlaceSelectedObject ?
                    LevelEditorOutlineManager.Instance.ColorInHandAndValid : LevelEditorOutlineManager.Instance.ColorInHandAndInvalid);
                Events.Broadcaster.Instance.Broadcast(new LevelEditorPromptVisibilityEvent(new List<ContextualPromptID>{ContextualPromptID.Place, ContextualPromptID.Drawing_Confirm}, _canPlaceSelectedObject));
            }
        }
    }

    /// <summary>
    /// Latches the first held rotate button, then on that button's repeat ticks applies every
    /// rotate direction whose button is held, so both can act together. A non-zero summed rotation
    /// vector means something turned.
    /// </summary>
    private bool HandleObjectCoarseRotation()
    {
        Vector3 rotationVector = Vector3.zero;

        if(_cachedSyncRotationInput < 0)
        {
            foreach(int action in _reticleRotateActions)
            {
                if(Singleton<LevelEditorInputPriorityController>.Instance.GetButton(_rewiredPlayer, action, LevelEditorInputPriorityController.Classification.ObjectManipulation))
                {
                    _cachedSyncRotationInput = action;
                    break;
                }
            }
        }

        //hold down button
        if(_cachedSyncRotationInput >= 0 && Singleton<LevelEditorInputPriorityController>.Instance.GetButtonRepeating(_rewiredPlayer, _cachedSyncRotationInput, LevelEditorInputPriorityController.Classification.ObjectManipulation))
        {
            rotationVector += TryToRotateObject(LevelEditorHelper.RotationDirection.RotateLeft, Rewired.RewiredConsts.Action.Advanced_Camera_Rotate_Left);
            rotationVector += TryToRotateObject(LevelEditorHelper.RotationDirection.RotateRight, Rewired.RewiredConsts.Action.Advanced_Camera_Rotate_Right);
        }

        return rotationVector != Vector3.zero;
    }

    /// <summary>
    /// Rotates once if rewiredAction is held and records the direction as held; otherwise forgets
    /// it. A rotation that returns Vector3.zero still records the direction.
    /// </summary>
    private Vector3 TryToRotateObject(LevelEditorHelper.RotationDirection direction, int rewiredAction)
    {
        Vector3 rotationVector = Vector3.zero;

        if(Singleton<LevelEditorInputPriorityController>.Instance.GetButton(_rewiredPlayer, rewiredAction, LevelEditorInputPriorityController.Classification.ObjectManipulation))
        {
            rotationVector = RotateSelectedObject(direction);

            if(!_cachedRotateDirections.Contains(direction))
            {
                _cachedRotateDirections.Add(direction);
            }
        }
        else
        {
            _cachedRotateDirections.Remove(direction);
        }

        return rotationVector;
    }

    /// <summary>
    /// On the object menu button, clears hover visuals (highlight, gizmos, hover-off, world-space
    /// UI colour) and the hover target, stops the camera lerp and replaces this state with the
    /// object menu state.
    /// </summary>
    private bool HandleOpenObjectMenu()
    {
        if(Singleton<LevelEditorInputPriorityController>.Instance.GetButtonDown(_rewiredPlayer, Rewired.RewiredConsts.Action.OpenObjectMenu, LevelEditorInputPriorityController.Classification.StateChange))
        {
            Singleton<LevelEditorInputPriorityController>.Instance.Consume(LevelEditorInputPriorityController.Classification.StateChange);

            HighlightObject(null);
            if(_objectCurrentlyIn2DReticle.IsNotNull() && _objectCurrentlyIn2DReticle.Helper.IsNotNull())
            {
                _objectCurrentlyIn2DReticle.Helper.HideGizmosForObject();
                _objectCurrentlyIn2DReticle.OnHoverOffInGameEditor();
            }

            if(WorldSpaceUIIn2DReticle.IsNotNull())
            {
                LevelEditorWorldSpaceUI ui =  WorldSpaceUIIn2DReticle;
                WorldSpaceUIIn2DReticle = null;
                ui.SetColourAndScale(LevelEditorWorldSpaceUIManager.Instance.DetermineWSUIColour(ui), false, true);
            }

            _objectCurrentlyIn2DReticle = null;

            LevelEditorManager levelEditorManager = LevelEditorManager.Instance;
            levelEditorManager.Camera.Controller.StopLerp();
            levelEditorManager.ReplaceCurrentLevelEditorState(new LevelEditorStateObjectMenu(), true);

            return true;
        }
        return false;
    }

    /// <summary>
    /// Switches to explore mode on its toggle. _switchingToExplore is set before the look position
    /// is taken and the state replaced, so ProcessInputWait and the mode-change handler stand down
    /// during the switch.
    /// </summary>
    public bool HandleEnterExploreMode()
    {
        if(Singleton<LevelEditorInputPriorityController>.Instance.GetButtonDown(_rewiredPlayer, Rewired.RewiredConsts.Action.ExploreModeToggle, LevelEditorInputPriorityController.Classification.StateChange))
        {
            LevelEditorManager levelEditorManager = LevelEditorManager.Instance;

            Singleton<LevelEditorInputPriorityController>.Instance.Consume(LevelEditorInputPriorityController.Classification.StateChange);

            levelEditorManager.Camera.Controller.StopLerp();
            _switchingToExplore = true;
            SetLookPosAndDir();

            levelEditorManager.Camera.SetLastReticlePosition(ReticlePosition);
            _multiSelect.PreEnterExploreMode();

            AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModePlayMode);
            LevelEditorEventController.Instance.ChangeMode(LevelEditorEventController.EditorModes.Explore);

            LevelEditorStateReticleInputHandler curState = (LevelEditorStateReticleInputHandler)levelEditorManager.CurrentState;
            // Probes straight down from the current look position, up to 5 units, against the
            // play-mode spawn layers.
            Ray ray = new Ray(curState.GetLookPosition(), Vector3.down);
            bool hasHit =  Physics.Raycast(ray, out RaycastHit hit, 5.0f, (int)levelEditorManager.PlayModeSpawnLayers);
            // Starting at the look position needs an object under the reticle. The default spawn,
            // passed as zero vectors, is still used when hovering or on a valid multiselect object
            // if that object disallows play-mode spawning, the probe found nothing, or it hit a
            // ghost object.
            bool lookingAtObject = (CurrentReticleMode != ReticleMode.EmptySpace && !_multiSelect.HoveringEmptySpace() && _objectInReticleExploreStart.IsNotNull());
            bool useDefaultSpawn = !lookingAtObject ||
                ((CurrentReticleMode == ReticleMode.Hovering || _multiSelect.HoveringValidObjectForExploreMode()) &&
                 (!(_objectInReticleExploreStart.AllowPlayModeSpawning && hasHit) || hit.transform.CompareTag(LevelEditorManager.GhostObjectTag)));
            Vector3 initialCamPosition = useDefaultSpawn ? Vector3.zero : curState.GetLookPosition();
            Vector3 initialLookDirection = useDefaultSpawn ? Vector3.zero : curState.GetLookDirection();

            levelEditorManager.ReplaceCurrentLevelEditorState(new LevelEditorStateExplore(initialCamPosition, initialLookDirection), true);

            HideStateMessages(CurrentReticleMode, ReticleMode.EmptySpace); // doesnt happen when this state changes the reticle mode...

            return true;
        }

        return false;
    }

    private bool HandleOpenOptionsMenu()
    {
        if(Singleton<LevelEditorInputPriorityController>.Instance.GetButtonDown(_rewiredPlayer, Rewired.RewiredConsts.Action.OpenOptionsMenu, LevelEditorInputPriorityController.Classification.StateChange))
        {
            Singleton<LevelEditorInputPriorityController>.Instance.Consume(LevelEditorInputPriorityController.Classification.StateChange);

            OpenOptionsMenu();

            return true;
        }

        return false;
    }


    /// <summary>
    /// Returns true only when obj is a paintable moving platform placed for the first time: it
    /// caches the platform's axes, shows the ghost, enters MovingPlatformPainter and seeds the
    /// outline validity. A paintable platform placed before is re-placed and its rail recomputed,
    /// then _currentMovingPlatform is cleared; other objects return false.
    /// </summary>
    public bool HandleMovingPlatformPlacement(LevelEditorPlaceableObject obj)
    {
        if(obj.IsNull())
            return false;

        // Handle Rail/Platform Placement
        if(obj.ObjectSemantic == LevelEditorPlaceableObject.Semantic.MovingPlatform_Object)
        {
            // The platform component is read from the placeable's first object.
            _currentMovingPlatform = obj.Objects[0].GetComponent<Levels.Obstacles.LevelEditorCommonMovingPlatform>();
            
            if(_currentMovingPlatform.IsNotNull() && _currentMovingPlatform.paintableMovingPlatform)
            {
                if(_currentMovingPlatform.FirstTimePlacement)
                {
                    Events.Broadcaster.Instance.RaiseEvent(new StartDynamicItemPlacementAudioEvent());

                    _cachedMovingPlatformRight   = obj.gameObject.transform.right;
                    _cachedMovingPlatformForward = obj.gameObject.transform.forward;
                    _cachedMovingPlatformUp      = obj.gameObject.transform.up;


                    // The rail line is refreshed and the ghost shown before the mode switch.
                    _currentMovingPlatform.UpdateLineRendererPositions();
                    _currentMovingPlatform.EnableGhost(true);

                    CurrentReticleMode = ReticleMode.MovingPlatformPainter;

                    // Seeds _previousTickValid so HandleRailPainterObjectOutline repaints only on
                    // later changes.
                    _previousTickValid = _currentMovingPlatform.IsGhostPositionValid();
                    _currentMovingPlatform.SetOutlinePlacementState(_previousTickValid);

                    _currentMovingPlatform.OnObjectHoverOff();

                    return true;
                }
                else
                {
                    // A platform placed before skips painting: it is placed and its end point,
                    // speed and rail are recomputed.
                    _currentMovingPlatform._placeableObject.PlaceObject();
                    _currentMovingPlatform.PlaceEndPointAndCalculateSpeed();
                    _currentMovingPlatform.PositionAndScaleRail(false);
                }
                _currentMovingPlatform = null;
            }
        }
        return false;
    }

    /// <summary>
    /// Places objToPlace after a fixed-update wait, re-checking validity at that point. When valid,
    /// it consumes the create input, places the object, lets a moving platform enter rail painting,
    /// then either chains a clone of the placed object or clears the parameter object and shows the
    /// play prompt. When invalid it plays the cancel sound. ctx and mode are captured at click
    /// time, so later changes do not affect this run.
    /// </summary>
    private IEnumerator PlaceObjectDelayed(LevelEditorPlaceableObject objToPlace, ObjectPlacementContext ctx, LevelEditorManager lem, LevelEditorStateReticleBase.ReticleMode mode)
    {
        // NOTE: **WARNING** snapping code WILL go before THIS FUNCTION in the co-routine because the object placement is the last part when using Update()
        // WFU ensures that snapping code call functions called before they can take effect. It seems to have very few to NO side-affects.
        yield return _waitForFixedUpdateScratchMem; // Do not call this coroutine on ticks before FixedUpdate. It's hard to predict what happens because of it. Unity constantly fixes this as they update their scripting API.
        _canPlaceSelectedObject = CanPlaceSelectedObject();
        if(_canPlaceSelectedObject)
        {
            Singleton<LevelEditorInputPriorityController>.Instance.Consume(LevelEditorInputPriorityController.Classification.CreateAndDestroy);

            LevelEditorPlaceableObject obj = objToPlace;
            PlaceObject(objToPlace, false, false, false, true, RecordFlags.FadeOut);

            // A moving platform entering rail painting gets one extra frame before the clone or
            // prompt step continues.
            if(HandleMovingPlatformPlacement(obj)) // if said object is a moving platform, this will be non null
                yield return null;

            // Chained cloning: in CloningExistingObject, each successful placement immediately
            // starts a clone of what was just placed, with overrideInput set; a floor group clones
            // its main placeable.
            if(ctx == ObjectPlacementContext.CloningExistingObject)
            {
                // Special check for walking on the floor.
                if(obj.ObjectGroupType == LevelEditorPlaceableObject.GroupType.FloorGroup)
                {
                    HandleCloneObject(obj.ObjectGroup.GetMainPlaceableObject(), true);
                }
                else
                {
                    HandleCloneObject(obj, true);
                }
            }
            else
            {
                // Outside cloning, placement clears the parameter panel's object and shows the
                // play prompt.
                lem.UI.SelectedParamObject = null;
                if(mode != ReticleMode.EmptySpace || mode != ReticleMode.Hovering)
                {
                    lem.UI.ShowPlayPrompt(true);
                }
            }
        }
        else
        {
            AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorCancel);
        }

        yield return null;
    }

    /// <summary>
    /// Starts placement on a select press or when forced. An over-budget level shows a message and
    /// returns false without placing; otherwise the coroutine is started with the object, context
    /// and mode as they are now, and true is returned so ProcessInput skips the rest of the Normal
    /// handlers.
    /// </summary>
    private bool HandlePlaceObject(bool force = false)
    {
        if(force || Singleton<LevelEditorInputPriorityController>.Instance.GetControllerOrMouseButtonDownOrSelectObjectDown(_rewiredPlayer, LevelEditorInputPriorityController.Classification.CreateAndDestroy))
        {
            LevelEditorManager lem = LevelEditorManager.Instance;

            // Do checks to see if object can't be afforded before we place
            if(lem.IsOverBudget())
            {
                lem.UI.DisplayHudMessage("CannotPlaceBudget", true);
                return false;
            }

            // NOTE: sometimes a co-routine is called ONCE per click, literally once, otherwise, if it's called multiple times
            //       something like ClearNodeCoroutines or similar needs to be called.
            lem.StartCoroutine(PlaceObjectDelayed(_selectedObject, _objectPlacementContext, lem, CurrentReticleMode));
            return true;
        }
        return false;
    }

    // Setting of the selected obj should be here, and not in OnClick since we're also going to use it to open paramMenu
    private bool HandleParameters()
    {
        if(Singleton<LevelEditorInputPriorityController>.Instance.GetButtonDown(_rewiredPlayer, OPEN_PARAMETERS_REWIRED_KEY, LevelEditorInputPriorityController.Classification.StateChange))
        {
            Singleton<LevelEditorInputPriorityController>.Instance.Consume(LevelEditorInputPriorityController.Classification.StateChange);

            // A held object takes precedence over the hovered one.
            if(_selectedObject)
            {
                _objectCurrentlyIn2DReticle = _selectedObject;
            }

            // Parameters cannot open during advanced rotation.
            if(_objectCurrentlyIn2DReticle && CurrentReticleMode != ReticleMode.AdvancedRotate)
            {
                bool paramsValid = _objectCurrentlyIn2DReticle.IsActionValid(LevelEditorPlaceableObject.Action.Parameters);
                LevelEditorPlaceableObject actualObject = _objectCurrentlyIn2DReticle;
                // Floor group members defer to the group's main placeable for both the permission
                // check and the menu.
                if(_objectCurrentlyIn2DReticle.ObjectGroupType == LevelEditorPlaceableObject.GroupType.FloorGroup)
                {
                    if(_objectCurrentlyIn2DReticle.ObjectGroup != null)
                    {
                        LevelEditorPlaceableObject floorParent = _objectCurrentlyIn2DReticle.ObjectGroup.GetMainPlaceableObject();
                        if(floorParent.IsNotNull())
                        {
                            paramsValid = floorParent.IsActionValid(LevelEditorPlaceableObject.Action.Parameters);
                            actualObject = floorParent;
                        }
                    }
                }

                if(paramsValid == true)
                {
                    LevelEditorManager levelEditorManager = LevelEditorManager.Instance;
                    levelEditorManager.UI.ShowParametersMenu(LevelEditorManager.ParamMenuContext.Show, actualObject);

                    // OnParameterMenuUIEvent receives value changes and the close request;
                    // OnFinishParams releases this handle.
                    _onParameterMenuUIEventHandle = Events.Broadcaster.Instance.Register<ParameterMenuUIEvent>(OnParameterMenuUIEvent);

                    // Opening from hover selects the object first and enters Parameters_Hover;
                    // opening with an object in hand enters Parameters.
                    if(CurrentReticleMode == ReticleMode.Hovering)
                    {
                        SetSelectedObject(actualObject, newlyCreated : true);
                        CurrentReticleMode = ReticleMode.Parameters_Hover;
                    }
                    else
                    {
                        CurrentReticleMode = ReticleMode.Parameters;
                    }

                    // Camera zoom and rotation are locked while the menu is open.
                    levelEditorManager.Camera.Controller.CanZoom = false;
                    levelEditorManager.Camera.Controller.CanRotate = false;

                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// With an object in hand, the rotation button shows the rotation gizmo, stores the current
    /// rotation as a previous one for cancelling and enters AdvancedRotate;
    /// _holdingAdvRotationEnter keeps the same press from acting in the new mode.
    /// </summary>
    private bool HandleEnterAdvancedRotate()
    {
        if(HasSelectedObject())
        {
            if(Singleton<LevelEditorInputPriorityController>.Instance.GetButtonDown(_rewiredPlayer, ENTER_ROTATION_REWIRED_KEY, LevelEditorInputPriorityController.Classification.ObjectManipulation))
            {
                AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeRotationEnter);

                _selectedObject.Helper.ShowRotationGizmo(_selectedObject.RotationData);
                _selectedObject.RotationData.AddRotationToPrevious(false);

                CurrentReticleMode = ReticleMode.AdvancedRotate;

                _holdingAdvRotationEnter = true;

                return true;
            }
        }

        return false;
    }

    private void HandleSelectObject()
    {
        // Selection needs a select press and a selectable hovered object. Interactable world-space
        // UI under the reticle is offered the press first; its OnSelected result decides whether
        // the object is selected or the UI is interacted with.
        if(Singleton<LevelEditorInputPriorityController>.Instance.GetControllerOrMouseButtonDownOrSelectObjectDown(_rewiredPlayer, LevelEditorInputPriorityController.Classification.SelectAndDeselect) &&
           _objectCurrentlyIn2DReticle.IsNotNull() &&
           _objectCurrentlyIn2DReticle.CanBeSelected())
        {
            bool shouldSelect = true;

            Singleton<LevelEditorInputPriorityController>.Instance.Consume(LevelEditorInputPriorityController.Classification.SelectAndDeselect);

            // If there is a World Space UI in the reticle, attempt to interact with it
            if(WorldSpaceUIIn2DReticle.IsNotNull() && WorldSpaceUIIn2DReticle.IsInteractable())
            {
                shouldSelect = WorldSpaceUIIn2DReticle.OnSelected();
            }

            LevelEditorManager.Instance.Camera.Controller.StopLerp();

            // Gather reference object for changes
            LevelEditorPlaceableObject record = _objectCurrentlyIn2DReticle.ParentObject.IsNotNull() ? _objectCurrentlyIn2DReticle.ParentObject : _objectCurrentlyIn2DReticle;

            // Sometimes objects are placed using async operations, so we have to assume someone can rotate before info is available from server (UGC studio lag)
            record.RotationData.SetInitialObjectRotations(record.transform.eulerAngles);
            // Storing the current rotation as a previous one lets an advanced-rotate cancel return
            // to it.
            record.RotationData.AddRotationToPrevious(true);

            // Object is selected
            if(shouldSelect)
            {
                AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeItemSelect);

                _objectPlacementContext = ObjectPlacementContext.ModifyingExistingObject;
                LevelEditorManager levelEditor = LevelEditorManager.Instance;
                if(levelEditor.Camera.Use2DReticleForObjectSelection)
                {
                    if(_objectCurrentlyIn2DReticle.ParentObject.IsNotNull())
                    {
                        switch(_objectCurrentlyIn2DReticle.ParentObject.ObjectGroupType)
                        {
                            case LevelEditorPlaceableObject.GroupType.FloorGroup:
                                // For a floor group child, the parent is selected when the object
                                // above the reticle is a floor item, otherwise the child itself.
                                SetSelectedObject(LevelEditorWallController.IsFloorItem(_objectCurrentlyAbove) ? _objectCurrentlyIn2DReticle.ParentObject : _objectCurrentlyIn2DReticle, true);
                                break;
                            default:
                                SetSelectedObject(_objectCurrentlyIn2DReticle, true);
                                break;
                        }

                        // Wall items are centred on the object above the reticle regardless of the
                        // centre-select setting.
                        if(LevelEditorWallController.IsWallItem(_selectedObject) || levelEditor.GetAdvancedConfig().CentreSelectOn)
                        {
                            ReticlePosition = _objectCurrentlyAbove.GetCenteredPosition();
                            _cameraController.SetFocusPosition(ReticlePosition, LevelEditorManager.Instance.ReticleLerpTime);
                        }
                    }
                    else
                    {
                        SetSelectedObject(_objectCurrentlyIn2DReticle, true);
                        // Centring prefers the object above the reticle and falls back to the
                        // hovered object.
                        if(levelEditor.GetAdvancedConfig().CentreSelectOn && _objectCurrentlyAbove.IsNotNull())
                        {
                            ReticlePosition = _objectCurrentlyAbove.GetCenteredPosition();
                            _cameraController.SetFocusPosition(_objectCurrentlyAbove.GetCenteredPosition(), LevelEditorManager.Instance.ReticleLerpTime);
                        } 
                        else if(levelEditor.GetAdvancedConfig().CentreSelectOn && _objectCurrentlyIn2DReticle.IsNotNull())
                        {
                            ReticlePosition = _objectCurrentlyIn2DReticle.GetCenteredPosition();
                            _cameraController.SetFocusPosition(_objectCurrentlyIn2DReticle.GetCenteredPosition(), LevelEditorManager.Instance.ReticleLerpTime);
                        }
                    }

                    if(!LevelEditorWallController.IsWallItem(_objectCurrentlyIn2DReticle))
                    {
                        // Non-wall objects are recorded with Initial and Deleted and type
                        // Transformed when picked up.
                        levelEditor.ObjectChange(record, RecordFlags.Initial | RecordFlags.Deleted, RecordType.Transformed);

                    }
                }
                else
                {
                    // Without the 2D reticle, selection uses the object the reticle is above and
                    // centres on its reticle-hover marker.
                    SetSelectedObject(_objectCurrentlyAbove, true);
                    if(levelEditor.GetAdvancedConfig().CentreSelectOn)
                    {
                        ReticlePosition = _objectCurrentlyAbove.GetMarkerOfType(LevelEditorMarker.eMarkerType.ReticleHover).transform.position;
                        _cameraController.SetFocusPosition(ReticlePosition, LevelEditorManager.Instance.ReticleLerpTime);
                    }
                }
            }
            else // WorldSpaceUI had the input priority
            {
                // When the UI kept the press, the camera may centre on the UI before the UI's
                // interaction runs.
                if(LevelEditorManager.Instance.GetAdvancedConfig().CentreSelectOn && WorldSpaceUIIn2DReticle.IsNotNull())
                {
                    ReticlePosition = WorldSpaceUIIn2DReticle.transform.position;
                    _cameraController.SetFocusPosition(ReticlePosition, LevelEditorManager.Instance.ReticleLerpTime);
                }
                WorldSpaceUIIn2DReticle.OnInteracted();
            }
        }
    }

    /// <summary>
    /// Holding Enter_Multiselect for one second with a parented object in hand consumes the press;
    /// if the transform parent is a placeable and the held object's parent group type is Regular,
    /// that parent becomes the selection. Other group types do nothing.
    /// </summary>
    private void HandleSelectedObjectGroup()
    {
        if(_selectedObject.IsNotNull() && _selectedObject.transform.parent.IsNotNull())
        {
            if(Singleton<LevelEditorInputPriorityController>.Instance.GetButtonTimedPress(_rewiredPlayer, Rewired.RewiredConsts.Action.Enter_Multiselect, 1.0f,LevelEditorInputPriorityController.Classification.SelectAndDeselect))
            {
                Singleton<LevelEditorInputPriorityController>.Instance.Consume(LevelEditorInputPriorityController.Classification.SelectAndDeselect);
                if(_selectedObject.transform.parent.TryGetComponent(out LevelEditorPlaceableObject placeableObject))
                {
                    switch(_selectedObject.ParentObject.ObjectGroupType)
                    {
                        case LevelEditorPlaceableObject.GroupType.Regular:
                            SetSelectedObject(placeableObject, true);
                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tilt counterpart of HandleObjectCoarseRotation: latches the first held tilt button and
    /// applies every held tilt direction on its repeat ticks.
    /// </summary>
    private bool HandleObjectRotation()
    {
        Vector3 rotationVector = Vector3.zero;

        if(_cachedSyncRotationInput < 0)
        {
            foreach(int action in _reticleTiltActions)
            {
                if(Singleton<LevelEditorInputPriorityController>.Instance.GetButton(_rewiredPlayer, action, LevelEditorInputPriorityController.Classification.ObjectManipulation))
                {
                    _cachedSyncRotationInput = action;
                    break;
                }
            }
        }

        //hold down button
        if(_cachedSyncRotationInput >= 0 && Singleton<LevelEditorInputPriorityController>.Instance.GetButtonRepeating(_rewiredPlayer, _cachedSyncRotationInput, LevelEditorInputPriorityController.Classification.ObjectManipulation))
        {
            rotationVector += TryToTiltObject(LevelEditorHelper.RotationDirection.TiltUp, Rewired.RewiredConsts.Action.Free_Camera_Rotate_Up);
            rotationVector += TryToTiltObject(LevelEditorHelper.RotationDirection.TiltDown, Rewired.RewiredConsts.Action.Free_Camera_Rotate_Down);
            rotationVector += TryToTiltObject(LevelEditorHelper.RotationDirection.TiltLeft, Rewired.RewiredConsts.Action.Free_Camera_Strafe);
            rotationVector += TryToTiltObject(LevelEditorHelper.RotationDirection.TiltRight, Rewired.RewiredConsts.Action.Free_Camera_Pedestal);
        }

        return rotationVector != Vector3.zero;
    }

    /// <summary>
    /// Tilts once through the overridable TiltSelectedObject while rewiredAction is held, tracking
    /// the held direction the same way as TryToRotateObject.
    /// </summary>
    private Vector3 TryToTiltObject(LevelEditorHelper.RotationDirection direction, int rewiredAction)
    {
        Vector3 rotationVector = Vector3.zero;

        if(Singleton<LevelEditorInputPriorityController>.Instance.GetButton(_rewiredPlayer, rewiredAction, LevelEditorInputPriorityController.Classification.ObjectManipulation))
        {
            rotationVector = TiltSelectedObject(direction);

            if(!_cachedRotateDirections.Contains(direction))
            {
                _cachedRotateDirections.Add(direction);
            }
        }
        else
        {
            _cachedRotateDirections.Remove(direction);
        }

        return rotationVector;
    }

    private bool HandleObjectRotationReset()
    {
        // Reset puts the rotation back to OriginalRotation, turns the gizmo with the Reset
        // direction and moves the painter grid; returning true triggers ProcessInput's snap.
        if(HasSelectedObject() && Singleton<LevelEditorInputPriorityController>.Instance.GetButtonDown(_rewiredPlayer, Rewired.RewiredConsts.Action.Advanced_Camera_Reset_Rotation, LevelEditorInputPriorityController.Classification.ObjectManipulation))
        {
            ScriptableObjects.PlaceableObjectRotationHandler.RevertRotation(_selectedObject.RotationData, _selectedObject.RotationData.OriginalRotation);

            _selectedObject.Helper.RotateRotationGizmo(_selectedObject.RotationData, true, LevelEditorHelper.RotationDirection.Reset);
            RepositionDrawablePainterGrid();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Confirm on a held Enter_Multiselect returns to ObjectSelected without reverting and reports
    /// false. Back with an object in hand restores the rotation taken from the previous-rotation
    /// list, clears the latched input and held directions, and reports true.
    /// </summary>
    private bool HandleExitAdvancedRotate()
    {
        if(Singleton<LevelEditorInputPriorityController>.Instance.GetButton(_rewiredPlayer, Rewired.RewiredConsts.Action.Enter_Multiselect, LevelEditorInputPriorityController.Classification.ObjectManipulation))
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeRotationConfirm);

            _selectedObject.Helper.HideRotationGizmo();
            _selectedObject.Helper.ShowGizmosForObject();
            CurrentReticleMode = ReticleMode.ObjectSelected;
        }
        else if(HasSelectedObject() && Singleton<LevelEditorInputPriorityController>.Instance.GetButton(_rewiredPlayer, Rewired.RewiredConsts.Action.Back, LevelEditorInputPriorityController.Classification.CancelOperation))
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeRotationCancel);
            ScriptableObjects.PlaceableObjectRotationHandler.RevertRotation(_selectedObject.RotationData, _selectedObject.RotationData.GetPreviousRotationAndRemoveFromList());
            RepositionDrawablePainterGrid();
            _selectedObject.Helper.HideRotationGizmo();
            _selectedObject.Helper.ShowGizmosForObject();

            _cachedSyncRotationInput = -1;
            _cachedRotateDirections.Clear();
            CurrentReticleMode = ReticleMode.ObjectSelected;
            return true;
        }
        return false;
    }

    private void OnParameterMenuUIEvent(ParameterMenuUIEvent e)
    {
        // Menu events count only when SelectAndDeselect can fire. Close starts OnFinishParams on
        // the manager; ChangeValue marks a change for ProcessInput to snap.
        if(Singleton<LevelEditorInputPriorityController>.Instance.CanFire(LevelEditorInputPriorityController.Classification.SelectAndDeselect))
        {
            switch(e.EventType)
            {
                case ParameterMenuUIEvent.UIEventType.Close:
                    LevelEditorManager.Instance.StartCoroutine(OnFinishParams());
                    break;

                case ParameterMenuUIEvent.UIEventType.ChangeValue:
                    _parameterValueChanged = true;
                    break;
            }
        }
    }

    /// <summary>
    /// Deregisters before waiting for the end of frame, then accepts and closes the parameters and
    /// restores the main level-editor input map.
    /// </summary>
    private IEnumerator OnFinishParams()
    {
        Events.Broadcaster.Instance.Deregister(_onParameterMenuUIEventHandle);
        _onParameterMenuUIEventHandle = null;
                    
        yield return Helpers.SafeWaitForEndOfFrame();

        OnAcceptParams();
        OnCloseParams();
        Singleton<RewiredManager>.Instance.SetActiveMap(Rewired.RewiredConsts.ActionCategoryMap.LevelEditor_Main, 0);
    }

    /// <summary>
    /// On the radial button, the current mode decides the return mode and whether the menu opens:
    /// EmptySpace and WorldSpaceUI return to EmptySpace, Hovering to Hovering, Linking cancels
    /// linking and returns to EmptySpace, and MultiSelect returns to MultiSelect but opens only
    /// with nothing in hand. Other modes do not open it.
    /// </summary>
    private void HandleOpenRadialMenu()
    {
        if(Singleton<LevelEditorInputPriorityController>.Instance.GetButtonDown(_rewiredPlayer, Rewired.RewiredConsts.Action.OpenUICategories, LevelEditorInputPriorityController.Classification.StateChange))
        {
            Singleton<LevelEditorInputPriorityController>.Instance.Consume(LevelEditorInputPriorityController.Classification.StateChange);
            bool shouldOpenRadialMenu = false;
            switch(CurrentReticleMode)
            {
                case ReticleMode.EmptySpace:
                case ReticleMode.WorldSpaceUI:
                    RadialPostState = ReticleMode.EmptySpace;
                    shouldOpenRadialMenu = true;
                    break;
                case ReticleMode.Hovering:
                    RadialPostState = ReticleMode.Hovering;
                    shouldOpenRadialMenu = true;
                    break;
                case ReticleMode.Linking:
                    OnCancelObjectLinking();
                    RadialPostState = ReticleMode.EmptySpace;
                    shouldOpenRadialMenu = true;
                    break;
                case ReticleMode.MultiSelect:
                    _multiSelect.PreEnterRadialMenu();
                    RadialPostState = ReticleMode.MultiSelect;
                    shouldOpenRadialMenu = _selectedObject.IsNull();
                    break;
                case ReticleMode.ObjectSelected:
                case ReticleMode.AdvancedRotate:
                case ReticleMode.Parameters:
                case ReticleMode.Parameters_Hover:
                case ReticleMode.Advanced:
                case ReticleMode.Undo:
                case ReticleMode.Undo_MultiSelect:
                case ReticleMode.MovingPlatformPainter:
                case ReticleMode.RadialMenu:
                    break;
            }

            if(shouldOpenRadialMenu)
            {
                // Opening clears selection and highlight, locks the camera, enables the
                // CANCEL_FROM_UI and main input maps, and registers cancel and button handlers
                // that CloseRadialMenu releases.
                _radialMultiselectOn = _multiSelect.Enabled;

                if(WorldSpaceUIIn2DReticle.IsNotNull())
                {
                    LevelEditorPlaceableObject placeable = WorldSpaceUIIn2DReticle.GetPlaceable();
                    // With multiselect off, the placeable behind the UI loses its outline and
                    // hover.
                    if(placeable.IsNotNull() && !_multiSelect.Enabled)
                    {
                        placeable.SetOutlined(false);
                        placeable.OnHoverOffInGameEditor();
                    }
                }

                SetSelectedObject(null);
                HighlightObject(null);
                LevelEditorManager.Instance.NavigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.Radial);
                AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeToolsOpen);
                CurrentReticleMode = ReticleMode.RadialMenu;
                _cameraController.CanZoom = false;
                _cameraController.CanRotate = false;

                Singleton<RewiredManager>.Instance.SetActiveMaps(
                    new HashSet<int> {
                        Rewired.RewiredConsts.ActionCategoryMap.CANCEL_FROM_UI,
                        Rewired.RewiredConsts.ActionCategoryMap.LevelEditor_Main
                    }, 0);

                _onCancelRadialEventHandle = Events.Broadcaster.Instance.Register<LevelEditor_RadialMenuCancelEvent>(OnCancelRadialEvent);
                _onRadialButtonEventHandle = Events.Broadcaster.Instance.Register<LevelEditor_RadialMenuButtonEvent>(OnRadialButtonEvent);

                LevelEditorManager.Instance.UI.OpenRadialMenu();
            }
        }
    }

    public void OnCancelRadialEvent(LevelEditor_RadialMenuCancelEvent e)
    {
        CloseRadialMenu();
    }

    public void OnRadialButtonEvent(LevelEditor_RadialMenuButtonEvent e)
    {
        // Toggle and plain button definitions go to separate handlers; other button types are
        // ignored.
        LevelEditor_RadialMenuButtonDefinition buttonDef = e.Definition;
        switch (buttonDef.ButtonType)
        {
            case RadialButtonType.Toggle:
                OnRadialToggleClick(buttonDef);
                break;
            case RadialButtonType.Button:
                OnRadialButtonClick(buttonDef);
                break;
        }
    }

    private void OnRadialToggleClick(LevelEditor_RadialMenuButtonDefinition def)
    {
        // The multiselect toggle receives its state before the click and sets the return mode;
        // other toggles flip their own value. The radial menu is refreshed either way.
        if(def.RadialAction == RadialAction.Multiselect)
        {
            OnRadialMultiselectToggle(def.IsToggleOn());
        }
        else
        {
            def.SetToggleValue(!def.IsToggleOn());
        }
        LevelEditorManager.Instance.UI.UpdateRadialMenu();
    }

    private void OnRadialButtonClick(LevelEditor_RadialMenuButtonDefinition def)
    {
        // The undo button closes the radial silently, then force-opens the undo menu. Trace:
        // opened from MultiSelect, CloseRadialMenu re-enters MultiSelect, so HandleOpenUndoMenu
        // switches to Undo_MultiSelect; from EmptySpace it switches to Undo.
        switch (def.RadialAction)
        {
            case RadialAction.UndoMenu:
                CloseRadialMenu(false);
                HandleOpenUndoMenu(true);
                break;
        }
    }

    /// <summary>
    /// isEnabled is the state before the click. Turning multiselect off clears the selection with
    /// FadeOut and returns to EmptySpace on close; turning it on returns to MultiSelect. The sound
    /// played matches the new state.
    /// </summary>
    private void OnRadialMultiselectToggle(bool isEnabled)
    {
        // multiselect was on, and now is off...
        AudioManager.PlayOneShot(!isEnabled ? AudioManager.EventMasterData.CreativeModeToolMultiselectOn : AudioManager.EventMasterData.CreativeModeToolMultiselectOff);

        if(isEnabled)
        {
            _radialMultiselectOn = false;
            _multiSelect.ClearSelection(RecordFlags.FadeOut);
            RadialPostState = ReticleMode.EmptySpace;
        }
        else
        {
            _radialMultiselectOn = true;
            RadialPostState = ReticleMode.MultiSelect;
        }
    }

    /// <summary>
    /// Consumes state-change and cancel input, optionally plays the close sound, releases the
    /// radial handlers, unlocks the camera, returns input to the main map and closes the UI. A
    /// MultiSelect return goes through the multiselect handler's exit and forced entry; any other
    /// return mode is set directly.
    /// </summary>
    private void CloseRadialMenu(bool playCloseSFX = true)
    {
        Singleton<LevelEditorInputPriorityController>.Instance.Consume(LevelEditorInputPriorityController.Classification.StateChange);
        Singleton<LevelEditorInputPriorityController>.Instance.Consume(LevelEditorInputPriorityController.Classification.CancelOperation);

        if(playCloseSFX)
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeToolsClose);
        }

        Events.Broadcaster.Instance.Deregister(_onCancelRadialEventHandle);
        _onCancelRadialEventHandle = null;

        Events.Broadcaster.Instance.Deregister(_onRadialButtonEventHandle);
        _onRadialButtonEventHandle = null;

        _cameraController.CanZoom = true;
        _cameraController.CanRotate = true;

        Singleton<RewiredManager>.Instance.SetActiveMap(Rewired.RewiredConsts.ActionCategoryMap.LevelEditor_Main, 0);
        LevelEditorManager.Instance.UI.CloseRadialMenu();

        //Because we do not go into actual hover state when the radial menu is open (meanigng we arent setting HighlightedObject)
        //we should retest the reticle view highlogic when coming out of radial menu...
        
        _RetestReticleSelection = true;
        if(RadialPostState == ReticleMode.MultiSelect)
        {
            _multiSelect.PreExitRadialMenu();
            HandleEnterMultiselect(true);
        }
        else
        {
            CurrentReticleMode = RadialPostState;
        }
    }

    private void HandleOpenUndoMenu(bool isForce = false)
    {
        // Undo and Redo both open the same menu. Entry is allowed from EmptySpace, Hovering,
        // MultiSelect and RadialMenu, and from Linking after cancelling it; other modes return.
        // isForce opens without a press.
        bool shouldOpenUndoMenu = Singleton<LevelEditorInputPriorityController>.Instance.GetButtonDown(_rewiredPlayer, Rewired.RewiredConsts.Action.Undo, LevelEditorInputPriorityController.Classification.UndoRedo);
        bool shouldOpenRedoMenu = Singleton<LevelEditorInputPriorityController>.Instance.GetButtonDown(_rewiredPlayer, Rewired.RewiredConsts.Action.Redo, LevelEditorInputPriorityController.Classification.UndoRedo);
        if((shouldOpenUndoMenu || shouldOpenRedoMenu || isForce))
        {
            bool didEnter = false;
            switch(CurrentReticleMode)
            {
                case ReticleMode.EmptySpace:
                case ReticleMode.Hovering:
                case ReticleMode.MultiSelect:
                case ReticleMode.RadialMenu:
                    didEnter = true;
                    break;
                case ReticleMode.Linking:
                    OnCancelObjectLinking();
                    didEnter = true;
                    break;
                case ReticleMode.ObjectSelected:
                case ReticleMode.AdvancedRotate:
                case ReticleMode.Parameters:
                case ReticleMode.Parameters_Hover:
                case ReticleMode.Advanced:
                case ReticleMode.Undo:
                case ReticleMode.Undo_MultiSelect:
                case ReticleMode.MovingPlatformPainter:
                default:
                    return;
            }

            SetSelectedObject(null);
            HighlightObject(null);

            if(didEnter)
            {
                Events.Broadcaster.Instance.RaiseEvent(new LevelEditorUndoShow());

                AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeToolUndoRedoOpen);

                // Multiselect gets its own undo variant so closing returns to it.
                CurrentReticleMode = CurrentReticleMode == ReticleMode.MultiSelect ? ReticleMode.Undo_MultiSelect : ReticleMode.Undo;

                Singleton<RewiredManager>.Instance.SetActiveMaps(
                    new HashSet<int> {
                        Rewired.RewiredConsts.ActionCategoryMap.UndoRedo
                        ,Rewired.RewiredConsts.ActionCategoryMap.LevelEditor_Main
                    },
                    0);


                // When opened by a press, HandleUndoMenu runs in the same tick.
                if(shouldOpenUndoMenu || shouldOpenRedoMenu)
                {
                    HandleUndoMenu();
                }
            }
        }
    }

    /// <summary>
    /// Closes on Back released or confirms on Enter_Multiselect pressed; LevelEditorUndoHide is
    /// told whether it was a close. Undo_MultiSelect refreshes multiselect hints and returns to
    /// MultiSelect; plain Undo returns to EmptySpace with a retest.
    /// </summary>
    public void HandleUndoMenu()
    {
        bool shouldCloseUndoMenu = Singleton<LevelEditorInputPriorityController>.Instance.GetButtonUp(_rewiredPlayer, Rewired.RewiredConsts.Action.Back, LevelEditorInputPriorityController.Classification.CancelOperation);
        bool shouldConfirmUndoMenu = Singleton<LevelEditorInputPriorityController>.Instance.GetButtonDown(_rewiredPlayer, Rewired.RewiredConsts.Action.Enter_Multiselect, LevelEditorInputPriorityController.Classification.UndoRedo);
        
        if (shouldConfirmUndoMenu | shouldCloseUndoMenu)
        {
            Events.Broadcaster.Instance.RaiseEvent(new LevelEditorUndoHide(shouldCloseUndoMenu));
            AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorExitUndoRedo);
            
            if(CurrentReticleMode == ReticleMode.Undo_MultiSelect)
            {
                _multiSelect.UpdateMultiSelectHints();
                _multiSelect.CloseUndoMenu();
                CurrentReticleMode = ReticleMode.MultiSelect;
            }
            else
            {
                CurrentReticleMode = ReticleMode.EmptySpace;
                _RetestReticleSelection = true;
            }
        }
    }

    /// <summary>
    /// Ends linking: stops transmitter audio with the confirmed flag, hides and recolours the
    /// linker line, removes the transmitter outline and temporary UI, restores the hover outline,
    /// and returns to EmptySpace with a retest. It requires _transmitterObject to be set.
    /// </summary>
    private void OnCancelObjectLinking(bool confirmed = false)
    {
        Events.Broadcaster.Instance.RaiseEvent(new StopTransmitterAudioEvent(confirmed));

        LevelEditorManager levelEditorManager = LevelEditorManager.Instance;
        levelEditorManager.ObjectLinkerLineRenderer.enabled = false;
        levelEditorManager.SetObjectLinkerLineRendererColour(LevelEditorOutlineManager.Instance.ColorHover);
        _transmitterObject.placeableObject.SetOutlined(false);
        _transmitterObject = null;

        ClearTemporaryWSUI();

        if(_objectCurrentlyIn2DReticle.IsNotNull())
        {
            _objectCurrentlyIn2DReticle.SetOutlined(true, LevelEditorOutlineManager.Instance.ColorHover);
        }

        CurrentReticleMode = ReticleMode.EmptySpace;
        _RetestReticleSelection = true;
    }

    /// <summary>
    /// Shows floor painter HUD messages only while painting floors with drawable painting enabled.
    /// While painting, max-size and overlap messages follow their conditions; otherwise the exit
    /// message shows once a drawable has been placed, and the start message before.
    /// </summary>
    private void HandleFloorHudMessaging()
    {
        if(CurrentReticleMode != ReticleMode.ObjectSelected || _selSubMode != ReticleSelectionSubMode.Floor || !_drawablePaintingEnabled)
        {
            return;
        }

        LevelEditorManager levelEditorManager = LevelEditorManager.Instance;
        if(IsPaintingDrawable)
        {
            levelEditorManager.UI.DisplayHudMessage("Floor Placement - End", false);

            bool isPlacementValid = !_forwardMaxDistReached && !_rightMaxDistReached && !SelectedObject.IsFloorOverlappingFloor;
            if(_forwardMaxDistReached || _rightMaxDistReached)
            {
                levelEditorManager.UI.DisplayHudMessage("Floor Painter - Max Size", false);
            } 
            else {
                levelEditorManager.UI.RemoveHudMessage("Floor Painter - Max Size", false);
            }

            if(SelectedObject.IsFloorOverlappingFloor)
            {
                levelEditorManager.UI.DisplayHudMessage("FloorOverlap", false);
            }
            else
            {
                levelEditorManager.UI.RemoveHudMessage("FloorOverlap", false);
            }

            if(isPlacementValid)
            {
                levelEditorManager.UI.DisplayHudMessage("Floor Placement - End", false);
            }
        }
        else
        {
            if(_placedDrawable)
            {
                levelEditorManager.UI.DisplayHudMessage("Floor Placement - Exit", false);
            }
            else
            {
                levelEditorManager.UI.DisplayHudMessage("Floor Placement - Start", false);
            }
        }
    }

    /// <summary>
    /// Applies one rotation step through the object's rotation handler, rebuilds collider bounds,
    /// moves the painter grid, marks the scene dirty and clears the test-mode completion criterion.
    /// Returns Vector3.zero when the object, handler or rotation data is missing.
    /// </summary>
    private Vector3 RotateSelectedObject(LevelEditorHelper.RotationDirection direction)
    {
        Vector3 rotation = Vector3.zero;

        if(_selectedObject.IsNotNull() && _selectedObject.RotationHandler.IsNotNull() && _selectedObject.RotationData.IsNotNull())
        {
            rotation = _selectedObject.RotationHandler.Rotate(_selectedObject.RotationData, direction);

            _selectedObject.BuildColliderBounds();

            RepositionDrawablePainterGrid();

            LevelEditorManager levelEditorManager = LevelEditorManager.Instance;
            levelEditorManager.SetCompletionCriteriaValue(LevelEditorManager.LevelEditorProgressionCriteria.SceneIsDirty, true);
            levelEditorManager.SetCompletionCriteriaValue(LevelEditorManager.LevelEditorProgressionCriteria.TestModeCompleted, false);
        }

        return rotation;
    }

    /// <summary>
    /// Moves the reticle without vertical motion and, if it moved, stretches the rail end along one
    /// paintable axis, chosen as the one on which the offset from the pre-move reticle position
    /// projects longer. Trace for XZ with right (1,0,0), forward (0,0,1), origin at zero and offset
    /// (3,0,-5): 25 beats 9, so forward wins; if the placeable's forward matches, distDot is -5,
    /// clamped to -4 with maxDistance 4, giving an end at (0,0,-4).
    /// </summary>
    private void HandleRailPainterMovement()
    {
        Vector3 lastFramePosition = LevelEditorManager.Instance.GetReticleGameObject().transform.position;
        Vector3 cursorTranslation = Vector3.one;
        _reticleMovement.HandleReticleMovement(ref cursorTranslation, CurrentReticleMode, _selectedObject, canMoveVertically: false);
        if(_reticleMovement.MovedThisFrame)
        {
            _canPlaceSelectedObject = CanPlaceSelectedObject();
        }

        // We want to snap first because can place invalid could be false, which is stopping our movements below (Right driftig moving platform ).
        SnapAfterMovement(cursorTranslation, _canPlaceSelectedObject);

        if(WorldSpaceUIIn2DReticle.IsNotNull())
        {
            // World-space UI is dropped on each painting tick.
            WorldSpaceUIIn2DReticle = null;
        }

        if(LevelEditorManager.Instance.GetReticleGameObject().transform.position != lastFramePosition)
        {
            Vector3 platformOrigin    = _currentMovingPlatform.transform.position;
            Vector3 projectedPosRight = Vector3.Project(lastFramePosition - platformOrigin, _cachedMovingPlatformRight);
            Vector3 projectedPosForw  = Vector3.Project(lastFramePosition - platformOrigin, _cachedMovingPlatformForward);
            Vector3 projectedPosUp    = Vector3.Project(lastFramePosition - platformOrigin, _cachedMovingPlatformUp);
            Vector3 vectorRelOrigin   = lastFramePosition - platformOrigin;
            Vector3 vectorFacing      = Vector3.zero;
            bool facingRight = true;
            switch(CurrentMovingPlatform.paintableAxis)
            {
                // Determine which of the "paintable axis" we're moving towards so we can determine the end point accordingly
                case Levels.Obstacles.LevelEditorCommonMovingPlatform.MovingPlatformAxis.XZ:
                    facingRight   = projectedPosRight.sqrMagnitude > projectedPosForw.sqrMagnitude;
                    vectorFacing = facingRight ? _currentMovingPlatform._placeableObject.transform.right : _currentMovingPlatform._placeableObject.transform.forward;
                    break;
                case Levels.Obstacles.LevelEditorCommonMovingPlatform.MovingPlatformAxis.XY:
                    facingRight   = projectedPosRight.sqrMagnitude > projectedPosUp.sqrMagnitude;
                    vectorFacing = facingRight ? _currentMovingPlatform._placeableObject.transform.right : _currentMovingPlatform._placeableObject.transform.up;
                    break;
            }

            // Project a vector; Magnitude is the distance, Direction is the facing
            vectorFacing.Normalize();
            // distDot is the signed distance of the offset along the chosen axis; the end point is
            // clamped to within maxDistance on either side of the origin.
            float distDot   = Vector3.Dot(vectorRelOrigin, vectorFacing);
            Vector3 endPoint = platformOrigin + vectorFacing * Mathf.Clamp(distDot, -_currentMovingPlatform.maxDistance, _currentMovingPlatform.maxDistance);

            float audioVolumeParam;
            if(distDot < 0)
            {
                // The audio parameter is the absolute distance as a fraction of maxDistance,
                // clamped to 0..1 by InverseLerp: with maxDistance 4, distDot -5 gives 1 and
                // distDot 2 gives 0.5.
                audioVolumeParam = Mathf.InverseLerp(0, _currentMovingPlatform.maxDistance, -distDot);
            }
            else
            {
                audioVolumeParam = Mathf.InverseLerp(0, _currentMovingPlatform.maxDistance, distDot);
            }

            Events.Broadcaster.Instance.RaiseEvent(new MoveDynamicItemPlacementAudioEvent(audioVolumeParam));

            // Make sure the end point isn't overlapping anything
            bool intersecting = Physics.ComputePenetration(_currentMovingPlatform.ghostObjectCollider,
                                                           endPoint,
                                                           _currentMovingPlatform._placeableObject.transform.rotation * _currentMovingPlatform.GhostMovingPlatform.transform.localRotation,
                                                           _currentMovingPlatform.movingObjectCollider,
                                                           platformOrigin,
                                                           _currentMovingPlatform._placeableObject.transform.rotation * _currentMovingPlatform.transform.localRotation,
                                                           out _,
                                                           out _);
            // If the ghost at the end point overlaps the platform at the origin, the end is pulled
            // back to one collider width along the axis on the side of the drag. Example: width 2
            // along forward with distDot -5 puts the end at the origin minus 2 times forward.
            if(intersecting)
            {
                Vector3 scale = _currentMovingPlatform.GetColliderSize();
                float widthAlongAxis = 0.0f;
                switch(CurrentMovingPlatform.paintableAxis)
                {
                    case Levels.Obstacles.LevelEditorCommonMovingPlatform.MovingPlatformAxis.XZ:
                        widthAlongAxis = facingRight ? scale.x : scale.z;
                        break;
                    case Levels.Obstacles.LevelEditorCommonMovingPlatform.MovingPlatformAxis.XY:
                        widthAlongAxis = facingRight ? scale.x : scale.y;
                        break;
                }

                // Move back a tad on the line
                endPoint = platformOrigin + (vectorFacing * (widthAlongAxis * (distDot <= 0 ? -1 : 1)));
            }

            // Try to scale the line to end point
            _currentMovingPlatform.UpdateMovingPlatformPosition(endPoint, true);
        }
    }

    /// <summary>
    /// On a select press with a valid ghost: places the platform, resets layers, fixes the end
    /// point, speed and rail, marks it no longer first-time, records it, clears outline, hover and
    /// selection and returns to EmptySpace. An invalid ghost plays the cancel sound.
    /// </summary>
    private void HandleRailPainterPlacement()
    {
        // Determine placement (Place the end point where the reticle is and re draw the line)
        if(Singleton<LevelEditorInputPriorityController>.Instance.GetControllerOrMouseButtonDownOrSelectObjectDown(_rewiredPlayer, LevelEditorInputPriorityController.Classification.CreateAndDestroy))
        {
            if(_currentMovingPlatform != null && _currentMovingPlatform.IsGhostPositionValid())
            {
                Singleton<LevelEditorInputPriorityController>.Instance.Consume(LevelEditorInputPriorityController.Classification.CreateAndDestroy);

                AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeItemPlace);

                _currentMovingPlatform._placeableObject.PlaceObject();
                _currentMovingPlatform._placeableObject.ResetLayerForThisAndChildren();
                _currentMovingPlatform.PlaceEndPointAndCalculateSpeed();
                _currentMovingPlatform.PositionAndScaleRail(false);
                _currentMovingPlatform.FirstTimePlacement = false;

                // For some reason we need to manually change record states if we want to get the rail info to save
                LevelEditorManager lem = LevelEditorManager.Instance;
                lem.ObjectChange(_currentMovingPlatform._placeableObject, RecordFlags.FadeOut | 128);



                _currentMovingPlatform._placeableObject.SetOutlined(false, Color.black);
                _currentMovingPlatform.OnObjectHover();
                _currentMovingPlatform.OnObjectDeselected();
                _currentMovingPlatform = null;

                lem.UI.SelectedParamObject = null;
                if(CurrentReticleMode != ReticleMode.EmptySpace || CurrentReticleMode != ReticleMode.Hovering)
                {
                    lem.UI.ShowPlayPrompt(true);
                }
                SetSelectedObject(null);
                CurrentReticleMode = ReticleMode.EmptySpace;
                _RetestReticleSelection = true;
            }
            else
            {
                AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorCancel);
            }
        }
    }
    private void HandleRailPainterCancel()
    {
        // Back cancels rail painting. A first-time platform stops placement audio and goes back in
        // hand with its ghost moved to PreviousGhostLocalPosition and hidden. A platform placed
        // before is re-placed, the last change undone, and the reticle returns to EmptySpace with
        // nothing selected.
        if(Singleton<LevelEditorInputPriorityController>.Instance.GetButtonDown(_rewiredPlayer, Rewired.RewiredConsts.Action.Back, LevelEditorInputPriorityController.Classification.CancelOperation))
        {
            if(_currentMovingPlatform.IsNotNull())
            {
                if(LevelEditorManager.Instance.GetAdvancedConfig().CentreSelectOn)
                {
                    ReticlePosition = _currentMovingPlatform.transform.position;
                    _cameraController.SetFocusPosition(_currentMovingPlatform.transform.position, LevelEditorManager.Instance.ReticleLerpTime);
                }

                _currentMovingPlatform.OnObjectDeselected();
                if(_currentMovingPlatform.FirstTimePlacement)
                {
                    Events.Broadcaster.Instance.RaiseEvent(new StopDynamicItemPlacementAudioEvent(false));

                    SetSelectedObject(_currentMovingPlatform._placeableObject);
                    _currentMovingPlatform.UpdateMovingPlatformPosition(_currentMovingPlatform.PreviousGhostLocalPosition, false);
                    _currentMovingPlatform.EnableGhost(false);
                }
                else
                {
                    _currentMovingPlatform._placeableObject.PlaceObject();
                    LevelEditorManager.Instance.DoUndo(true);
                    _currentMovingPlatform = null;
                    SetSelectedObject(null);
                    HighlightObject(null, true);
                    CurrentReticleMode = ReticleMode.EmptySpace;
                }
            }
        }
    }

    /// <summary>
    /// Sets the axes HandleRailPainterMovement projects onto from the given transform.
    /// </summary>
    public void SetMovingPlatformDirections(Transform transform)
    {
        _cachedMovingPlatformRight   = transform.right;
        _cachedMovingPlatformForward = transform.forward;
        _cachedMovingPlatformUp      = transform.up;
    }

    private void HandleRailPainterObjectOutline()
    {
        // Recolours the platform only when ghost validity changes or the outline manager forces
        // it, the same pattern as HandleObjectOutline.
        if(_currentMovingPlatform != null)
        {
            bool validPlacement = _currentMovingPlatform.IsGhostPositionValid();
            if(validPlacement != _previousTickValid || LevelEditorOutlineManager.Instance.OverrideOutlineTickValid)
            {
                LevelEditorOutlineManager.Instance.OverrideOutlineTickValid = false;
                _previousTickValid = validPlacement;
                _currentMovingPlatform.SetOutlinePlacementState(validPlacement);
            }
        }
    }

    /// <summary>
    /// Deselecting places a held object where it is before clearing the selection.
    /// </summary>
    protected override void DeselectObject()
    {
        if(_selectedObject.IsNotNull())
        {
            _selectedObject.PlaceObject();
        }

        SetSelectedObject(null);
    }

    public static bool IsKeyboardMouseController()
    {
        // True when the last active Rewired controller is a keyboard or mouse; false when there is
        // no active controller.
        Rewired.Controller controller = Rewired.ReInput.controllers.GetLastActiveController();
        return controller?.type == Rewired.ControllerType.Keyboard || controller?.type == Rewired.ControllerType.Mouse;
    }

    private void ShowOnlyCanReceiveBroadcast()
    {
        // Each placeable's colliders are enabled only if it can connect to the current
        // transmitter; null entries are skipped.
        foreach(LevelEditorPlaceableObject lpo in LevelEditorPlaceableObject.Collection)
        {
            if(lpo != null)
                lpo.SetActiveColliders(lpo.CanConnectToTransmitter(_transmitterObject));
        }
    }

    private void ShowAll()
    {
        // Re-enables colliders on every non-null placeable in the collection, undoing
        // ShowOnlyCanReceiveBroadcast.
        foreach(LevelEditorPlaceableObject lpo in LevelEditorPlaceableObject.Collection)
        {
            if(lpo != null)
                lpo.SetActiveColliders(true);
        }
    }
}

}

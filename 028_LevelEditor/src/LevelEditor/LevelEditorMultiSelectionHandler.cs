/*
 * Keeps the level editor's multi-object selection while the reticle state is active. It holds a
 * set of selected placeables plus the group members and fillets that come with them, and reads
 * per-frame input that adds, removes, carries, rotates, clones and deletes them. HandleInput is
 * the per-frame entry point and runs the handlers in a fixed order; flags such as _justSelected,
 * _justDeleted, _queuedPlace and the various input latches carry state across frames so one press
 * is not acted on by two handlers. Picking the selection up records each object's offset from a
 * pivot object, and PostReticleMovement and RotateSelection rebuild positions from those offsets.
 * Selected objects are parented under a kinematic rigidbody owner and excuse each other's
 * colliders, and selection changes are pushed to LevelEditorManager for undo records and its
 * SelectedObjects array.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FG.Common;
using BrisaRa;
using MIVAREX.Utility;
using Albenia.Framework;
using Albenia.Framework.ExtensionMethods;
using Events;
using ScriptableObjects;
using UnityEngine;

namespace LevelEditor
{
    public partial class LevelEditorMultiSelectionHandler
    {
        /// <summary>
        /// Cap checked through CanSelectMore: hover selection, painting and the hint modes stop
        /// offering more objects once _selectedGameObjects reaches 20 entries.
        /// </summary>
        public const int MAXIMUM_MULTI_SELECT = 20;

        /// <summary>
        /// Default options ClearSelection passes to LevelEditorManager.SelectionChange; callers
        /// that clear without wanting an undo entry pass 0 instead, as DeleteSelectedObjects and
        /// CloneSelectionCoroutine do.
        /// </summary>
        private const int RecordUndoOption = 256;

        /// <summary>
        /// Only position is read in this file, and it holds an offset from the selection pivot
        /// rather than a world position: HandleTogglePlacement stores object position minus pivot
        /// start position, and RotateSelection rewrites it after each turn.
        /// </summary>
        private struct Data
        {
            public Vector3 position;
            public Quaternion rotation;
        }

        /// <summary>
        /// Per-object entry in _preMoveSelectionData, rebuilt every time the selection is picked
        /// up; objects without an entry are not moved by PostReticleMovement or RotateSelection.
        /// </summary>
        private class SelectionData 
        {
            public Data modifiedData;
            
            /// <summary>
            /// Holds the object's parent only for the duration of one RotateSelection call, while
            /// the object is temporarily parented under the pivot, and is set back to null at the
            /// end of that call.
            /// </summary>
            public Transform previousParent = null;
            
            public SelectionData(Vector3 pos)
            {
                this.modifiedData.position = pos;
            }
        }

        /// <summary>
        /// The selection itself; not readonly because
        /// SetSelectedObjectsFromStatePersistentSelectedObjects replaces it with the set
        /// LevelEditorManager kept during explore mode. Several methods index it with ElementAt, so
        /// they rely on enumeration order staying the same between calls that do not change the
        /// set.
        /// </summary>
        private HashSet<LevelEditorPlaceableObject> _selectedGameObjects = new HashSet<LevelEditorPlaceableObject>();

        /// <summary>
        /// Every object in the groups of selected grouped objects; ContainsInSelection checks it
        /// only when asked to, so hovering any member of a selected group counts as selected for
        /// the hover highlight in OnEnterMultiselect.
        /// </summary>
        private readonly HashSet<LevelEditorPlaceableObject> _selectedGameObjectsGroupMembers = new HashSet<LevelEditorPlaceableObject>();
        
        /// <summary>
        /// Fillets whose two ends, resolved to their floor-group roots, are both in the selection;
        /// they are outlined, placement-checked, shown and hidden together with the selection but
        /// are never entries of _selectedGameObjects.
        /// </summary>
        private readonly HashSet<LevelEditorFillet> _attachedFilletsInSelection = new HashSet<LevelEditorFillet>();
        /// <summary>
        /// Snapshot taken by ClearSelection of the non-null objects that were selected, in
        /// enumeration order; RelinkTransmittersAndReceivers reads it by index to reach the
        /// original transmitter of a cloned one.
        /// </summary>
        private readonly HashSet<LevelEditorPlaceableObject> _previousSelection = new HashSet<LevelEditorPlaceableObject>();

        /// <summary>
        /// Replaced on every HandleInput call and null before the first one, which is why
        /// ClearSelection, OnEnterMultiselect, SetShadowProjectorObjects and SyncTransforms test it
        /// before use.
        /// </summary>
        private ILevelEditorCoreBehaviours _coreBehaviours = null;

        /// <summary>
        /// Raised while multiselect is being left so ClearSelection does not refresh navigation
        /// hints for a mode that is going away.
        /// </summary>
        private bool _exiting = false;
        /// <summary>
        /// Set when a cancel press ended a placement; blocks the clear and exit handlers until
        /// HandleInputReleased sees the cancel button released, so the same press does not also
        /// clear or exit.
        /// </summary>
        private bool _cancelInputActive = false;
        
        /// <summary>
        /// Set by CloseUndoMenu; while true, HandleInput returns before any selection handler runs,
        /// until Rewired button 120 is no longer held.
        /// </summary>
        private bool _undoMenuClosing = false;

        /// <summary>
        /// Hovered object after HandleMultiSelectObject's wall and parent filtering, or null; it
        /// drives hints, unselect, pivot choice and the clone index.
        /// </summary>
        private LevelEditorPlaceableObject _currentValidMultiselectObject = null;
        private LevelEditorPlaceableObject _prevValidMultiselectObject = null;

        /// <summary>
        /// True right after an object is added or multiselect is entered; HandleTogglePlacement
        /// consumes it and returns, so the same click that selected an object does not also pick
        /// the selection up.
        /// </summary>
        private bool _justSelected = true;
        /// <summary>
        /// Frame number of the last hover add; HandleUnselect ignores a press in that same frame,
        /// otherwise the press that added an object would remove it again a few handlers later.
        /// </summary>
        private int _lastSelectFrame = -1;
        /// <summary>
        /// While true, HandleMultiSelectObject adds every valid hovered object without needing a
        /// fresh press, and UpdateMultiSelectHints leaves the painting hint in place.
        /// </summary>
        private bool _isPaintingSelection = false;
        
        /// <summary>
        /// Offset of every selected object from the pivot, keyed by object; cleared and refilled
        /// when placement starts.
        /// </summary>
        private Dictionary<LevelEditorPlaceableObject, SelectionData> _preMoveSelectionData = new Dictionary<LevelEditorPlaceableObject, SelectionData>();

        /// <summary>
        /// The object the reticle carries during placement; the others are positioned at pivot
        /// position plus their stored offset.
        /// </summary>
        private LevelEditorPlaceableObject _selectionPivot = null;
        /// <summary>
        /// Pivot position at pickup, written back by CancelMultiSelectionPlacement before the undo
        /// runs.
        /// </summary>
        private Vector3 _selectionPivotStartPos = Vector3.zero;

        private LevelEditorWorldSpaceUI _pivotUI = null;

        /// <summary>
        /// True while the selection is carried by the reticle; most handlers change behaviour or
        /// bail out while it is set.
        /// </summary>
        private bool _isPlacing = false;
        /// <summary>
        /// Flipped on each accepted press in HandleTogglePlacement: true means the next press picks
        /// the selection up, false means the selection is carried and the next press asks to put it
        /// down.
        /// </summary>
        private bool _togglePlace = true;
        /// <summary>
        /// True while carrying freshly made clones; a cancel then removes them through undo instead
        /// of restoring positions, and a successful place stamps another clone.
        /// </summary>
        private bool _isPlacingClone = false;
        /// <summary>
        /// Set when HandleTogglePlacement reports a put-down press; at the start of the next
        /// HandleInput the selection is placed if every object can be, otherwise the request is
        /// dropped and carrying continues.
        /// </summary>
        private bool _queuedPlace = false;
        /// <summary>
        /// Set after a queued placement attempt; blocks hover selection and painting until
        /// HandleInputReleased sees the select button released, so the put-down press does not also
        /// select.
        /// </summary>
        private bool _attemptedToPlaceSelection = false;
        
        private readonly HashSet<LevelEditorPlaceableObject> _clonedSelection = new HashSet<LevelEditorPlaceableObject>();
        /// <summary>
        /// Scratch counts per owner data, rebuilt by CanAffordSelectionStockForClone to total how
        /// many of each stock-limited item a clone would use.
        /// </summary>
        private readonly Dictionary<PlaceableObjectData, int> _stockTracker = new Dictionary<PlaceableObjectData, int>();
        /// <summary>
        /// Transmitter index to receiver indices, both positions in the selection's enumeration
        /// order, captured on the originals before cloning and replayed on the clones.
        /// </summary>
        private readonly Dictionary<int, List<int>> _transmittersAndReceivers = new Dictionary<int, List<int>>();
        /// <summary>
        /// Set when a clone was started by the clone button; blocks entering gizmo rotation until
        /// that button is released, so the clone press is not read as a rotate request.
        /// </summary>
        private bool _cloneInput = false;
        /// <summary>
        /// Position of the hovered object within the selection when a clone was started by press,
        /// or -1; HandleTogglePlacement uses it to make the matching clone the pivot. Stamp clones
        /// keep the earlier value.
        /// </summary>
        private int _cloneIndex = -1;

        /// <summary>
        /// Result of the last CanPlaceSelection check while carrying; outlines are recoloured only
        /// when it changes, and a put-down press is ignored while it is false.
        /// </summary>
        private bool _prevSelAllValid = false;

        /// <summary>
        /// Forces HandleObjectOutline to recolour on its next run even if validity did not change,
        /// used after a clone starts or is reset.
        /// </summary>
        private bool _retestHighlight = false;
        
        /// <summary>
        /// Deletable objects gathered by DeleteSelectedObjects without duplicates; cleared before
        /// and after each use.
        /// </summary>
        private List<LevelEditorPlaceableObject> _objectsToDelete = new List<LevelEditorPlaceableObject>();

        /// <summary>
        /// Set when a held delete fires; stays true until the delete button is released, so keeping
        /// it held does not delete again after the timer resets.
        /// </summary>
        private bool _deleteInputHalt = false;

        /// <summary>
        /// True while the delete button is held with a non-empty selection; the cancel, clear and
        /// exit handlers stay inactive and HandleInput skips cloning while it is set.
        /// </summary>
        private bool _deleteInputActive = false;

        /// <summary>
        /// Set on the frame a deletion fires and cleared at the start of the next
        /// HandleDeleteMultiSelection, so for the rest of that frame clear, cancel and hover
        /// selection ignore input.
        /// </summary>
        private bool _justDeleted = false;
        
        /// <summary>
        /// Tracks whether the looping deletion-progress sound in _deletionProcessEvt is playing, so
        /// it is started once per hold and stopped on release or mode change.
        /// </summary>
        private bool _deletionAudioInProgress = false;
        private FMOD.Studio.EventInstance _deletionProcessEvt;

        /// <summary>
        /// Pairs of a temporary parent object and the rotation-restricted object it stands in for
        /// during one RotateSelection call; cleared at the start of every call.
        /// </summary>
        private readonly List<System.Tuple<GameObject, LevelEditorPlaceableObject>> _predictiveRotationSet = new List<System.Tuple<GameObject, LevelEditorPlaceableObject>>();

        /// <summary>
        /// True while gizmo rotation is active; reticle movement gets false as its argument and
        /// most other handlers stand aside.
        /// </summary>
        private bool _advancedRotate = false;
        /// <summary>
        /// Set when gizmo rotation ends by cancel or by placing; makes the cancel handler return
        /// early until the cancel button, or action 212, is released.
        /// </summary>
        private bool _advancedRotateInput = false;
        
        /// <summary>
        /// Initialised true; gates every use of the shared rigidbody owner object.
        /// </summary>
        private readonly bool _useSingleRigidBody = true;
        /// <summary>
        /// Parent object carrying a kinematic Rigidbody; selected objects are parented under it
        /// while multiselect is active.
        /// </summary>
        private GameObject _multiselectGlobalParent = null;

        /// <summary>
        /// Action id of the rotation button that currently drives repeat timing in
        /// HandleMultiSelectRotation, or -1 when none is held.
        /// </summary>
        private int _cachedSyncRotationInput = -1;
        
        /// <summary>
        /// Directions whose buttons were held on the last repeat; passed to the rotation gizmo so
        /// it shows every direction applied at once.
        /// </summary>
        private List<LevelEditorHelper.RotationDirection> _cachedRotateDirections = new List<LevelEditorHelper.RotationDirection>(6);
        /// <summary>
        /// Scanned in this order by HandleMultiSelectRotation; the first one found held becomes the
        /// sync input whose repeat timing paces all six.
        /// </summary>
        private readonly int[] _reticleTiltAndRotateActions = new int[]
        {
            LevelEditorRewiredActions.ReticleTiltUp,
            LevelEditorRewiredActions.ReticleTiltDown,
            LevelEditorRewiredActions.ReticleTiltLeft,
            LevelEditorRewiredActions.ReticleTiltRight,
            LevelEditorRewiredActions.ReticleRotateLeft,
            LevelEditorRewiredActions.ReticleRotateRight,
        };

        /// <summary>
        /// Static scratch list reused by UpdateInterSelectionSnapsPostRotate to collect snaps to
        /// break, cleared after each selected object.
        /// </summary>
        private static readonly List<LevelEditorPlaceableObject> _brokenSnapsScratchMem = new List<LevelEditorPlaceableObject>(16);
        private static readonly List<LevelEditorObjectCollider> _gatherObjectCollidersScratchMem = new List<LevelEditorObjectCollider>(32);

        public bool IsInAdvancedRotate { get { return this._advancedRotate; } }

        private bool _clearInput = false;
        
        /// <summary>
        /// Fetched lazily by Enabled the first time the manager exists, then reused.
        /// </summary>
        private AdvancedOptionsMenuConfig _advancedOptionsMenuConfig;

        public static bool MultiSelectActive
        {
            get { return MultiSelectActiveFlag; }
        }

        /// <summary>
        /// Backing field for MultiSelectActive, set by OnEnterMultiselect and cleared by
        /// OnLeaveMultiselect; ReparentToMultiSelectRigidBodyOwner does nothing while it is false.
        /// </summary>
        private static bool MultiSelectActiveFlag = false;
        
        /// <summary>
        /// Set by PreEnterRadialMenu after it has cancelled; OnReticleModeEnded then keeps the
        /// selection instead of clearing it, and OnLeaveMultiselect keeps the rigidbody owner.
        /// </summary>
        private bool _preEnterRadialCleared = false;
        
        /// <summary>
        /// Set by PreExitRadialMenu; blocks clearing until the cancel button is released, so the
        /// press that closed the radial menu does not also clear the selection.
        /// </summary>
        private bool _justClosedRadialMenu = false;
        
        private bool _valueWallDeletionMode = false;
        public bool WallDeletionMode
        {
            get
            {
                return this._valueWallDeletionMode;
            }
            set
            {
                // HUD messages are swapped only when the value actually changes, so repeated
                // assignments of the same value, as AddToSelection makes on each add, cause no HUD
                // churn.
                if(_valueWallDeletionMode != value)
                {
                    if(value)
                    {
                        LevelEditorManager.Instance.UI.DisplayHudMessage("WallDeletion");
                        LevelEditorManager.Instance.UI.RemoveHudMessage("Multiselect", true);
                    }
                    else
                    {
                        LevelEditorManager.Instance.UI.DisplayHudMessage("Multiselect");
                        LevelEditorManager.Instance.UI.RemoveHudMessage("WallDeletion", true);
                    }
                }
                
                this._valueWallDeletionMode = value;
            }
        }

        public bool Enabled
        {
            get
            {
                // Retries each read until the manager exists; before that, and while the config is
                // missing, multiselect reports as off.
                if (this._advancedOptionsMenuConfig == null)
                {
                    var inst = LevelEditorManager.Instance;
                    
                    if (inst.IsNotNull())
                    {
                        this._advancedOptionsMenuConfig = LevelEditorManager.Instance.GetAdvancedConfig();
                    }
                }
                
                return this._advancedOptionsMenuConfig != null
                    && this._advancedOptionsMenuConfig.MultiSelectOn;
            }
        }

        public HashSet<LevelEditorPlaceableObject> GetSelection
        {
            get
            {
                // Returns the live set, so callers see later changes and can change it themselves.
                return this._selectedGameObjects;
            }
        }

        public bool CanHandleAdvancedMenu
        {
            get
            {
                return !this._isPlacing;
            }
        }

        public bool CanHandleRadialMenu
        {
            get 
            {
                // With multiselect off the radial menu is always allowed; with it on, only when
                // the selection is neither being carried, cloned nor rotated with the gizmo.
                return !this.Enabled || (this.Enabled && (!this._advancedRotate && !this._isPlacingClone && !this._isPlacing));
            }
        }

        public bool CanSelectMore => this._selectedGameObjects.Count < MAXIMUM_MULTI_SELECT;

        /// <summary>
        /// Static accessor for the selected objects
        /// </summary>
        public static HashSet<LevelEditorPlaceableObject> Selection()
        {
            // Returns null whenever the editor is in a state other than the reticle state, so
            // callers must check.
            if (!(LevelEditorManager.Instance.CurrentState is LevelEditorStateReticle stateReticle))
            {
                return null;
            }

            return stateReticle.MultiSelect.GetSelection;
        }

        /// <summary>
        /// Static accessor for the pivot
        /// </summary>
        public static LevelEditorPlaceableObject SelectionPivot()
        {
            // Null when the current state is not the reticle state, or when nothing has been
            // picked up since the pivot was last set.
            return (LevelEditorManager.Instance.CurrentState as LevelEditorStateReticle)?.MultiSelect._selectionPivot;
        }

        /// <summary>
        /// Picks one navigation hint mode from the selection count, the filtered hover object and
        /// the current action. Priority runs wall deletion, carrying, empty selection with an
        /// unselected hover, hovering a selected object, hovering an unselected one, then empty
        /// selection. For example, with three objects selected, not carrying and nothing valid
        /// hovered, no branch matches and the starting value stays: hovering-unselected, or
        /// at-capacity once 20 are selected.
        /// </summary>
        public void UpdateMultiSelectHints()
        {
            // Painting sets its own hint mode in HandlePaintSelection, which this would otherwise
            // overwrite.
            if (_isPaintingSelection)
                return;
            
            bool hoverIsUnselected = this._currentValidMultiselectObject != null
                && !this.ContainsInSelection(this._currentValidMultiselectObject);

            bool objectIsSelected = this._currentValidMultiselectObject != null
                && this.ContainsInSelection(this._currentValidMultiselectObject);

            bool wasEmptySelection = GetSelectionCount() == 0;

            LevelEditorNavigationUIController.Mode mode = CanSelectMore ? LevelEditorNavigationUIController.Mode.MultiSelectHoveringUnselected : LevelEditorNavigationUIController.Mode.MultiSelectAtCapacity;
            
            if (WallDeletionMode)
            {
                if (objectIsSelected)
                {
                    mode = LevelEditorNavigationUIController.Mode.MultiSelectWallDeletionHoveringSelected;
                }
                else if (hoverIsUnselected)
                {
                    mode = LevelEditorNavigationUIController.Mode.MultiSelectWallDeletionHoveringUnselected;
                }
                else
                {
                    mode = LevelEditorNavigationUIController.Mode.MultiSelectWallDeletionHasSelection;
                }
            }
            else if (this._isPlacing || this._isPlacingClone)
            {
                mode = LevelEditorNavigationUIController.Mode.MultiSelectPlacement;
            }
            else if (wasEmptySelection && hoverIsUnselected)
            {
                mode = LevelEditorNavigationUIController.Mode.MultiSelectHoveringUnselectedEmptySelection;
            }
            else if (objectIsSelected)
            {
                mode = LevelEditorNavigationUIController.Mode.MultiSelectHoveringSelected;
            }
            else if (hoverIsUnselected)
            {
                mode = CanSelectMore ? LevelEditorNavigationUIController.Mode.MultiSelectHoveringUnselected : LevelEditorNavigationUIController.Mode.MultiSelectAtCapacity;
            }
            else if (wasEmptySelection)
            {
                mode = LevelEditorNavigationUIController.Mode.MultiSelectEmptySelection;
            }

            // The disabled-object HUD message is tied to a hovered or selected object, so it is
            // removed once either is gone.
            if (wasEmptySelection || this._currentValidMultiselectObject.IsNull())
            {
                LevelEditorManager.Instance.UI.RemoveHudMessage("Disabled Object", true);
            }
            LevelEditorManager.Instance.NavigationUIController.UpdateHints(mode);
        }

        /// <summary>
        /// Set multiselect to On/Off
        /// </summary>
        public void SetMultiselectState(bool state)
        {
            // The enter or leave hook runs before the config flag is written, so Enabled still
            // reports the old state inside those hooks.
            if (state)
            {
                this.OnEnterMultiselect();
            }
            else
            {
                this.OnLeaveMultiselect();
            }

            LevelEditorManager.Instance.GetAdvancedConfig().MultiSelectOn = state;
        }

        /// <summary>
        /// Runs once per frame while the reticle uses this handler. The queued put-down from the
        /// previous frame is resolved first, then delete, hover selection, outline, cancel, clear,
        /// exit and the pick-up or put-down press, and only after that movement, unselect, clone,
        /// rotation, painting and button-release bookkeeping.
        /// </summary>
        public void HandleInput(ILevelEditorCoreBehaviours levelEditorCoreBehaviours)
        {
            // Stored so methods called outside this loop, such as ClearSelection and the radial
            // menu hooks, use the most recent behaviours.
            _coreBehaviours = levelEditorCoreBehaviours;
            
            if(_coreBehaviours.GetReticleMode() == LevelEditorStateReticleBase.ReticleMode.RadialMenu)
            {
                return;
            }
            
            // A put-down press queued last frame is resolved before anything reads input this
            // frame.
            if (this._queuedPlace)
            {
                if (this.CanPlaceSelection())
                {
                    this.PlaceMultiSelection();
                }
                else
                {
                    // Placement refused: the request is dropped and _togglePlace goes back to
                    // false so the selection is still carried and the next press tries again.
                    this._queuedPlace = false;
                    this._togglePlace = false;
                }
                
                // Set whether or not placing succeeded, so the still-held press cannot select or
                // paint until it is released.
                this._attemptedToPlaceSelection = true;
            }            

            // 2D reticle selection is skipped while carrying, so the reticle keeps following the
            // pivot.
            if (!this._isPlacing)
            {
                _coreBehaviours.Handle2DReticleSelection();
            }

            if (this._undoMenuClosing)
            {
                // The press that closed the undo menu is still held; nothing else runs until it is
                // released.
                if (!_coreBehaviours.GetRewiredPlayer().GetButton(120))
                {
                    this._undoMenuClosing = false;
                }

                return;
            }
            
            // Delete runs first so _justDeleted and _deleteInputActive are current for the
            // handlers after it; its result also keeps a held delete from starting a clone.
            bool doneDeleteInput = this.HandleDeleteMultiSelection();
			
			// No hover selection while a placement attempt's press is still held or a put-down is
			// pending.
			if (!this._attemptedToPlaceSelection && !this._queuedPlace)
            {
                this.HandleMultiSelectObject();    
            }
            
            this.HandleObjectOutline();
            this.HandleCancelMultiSelection();

            this.HandleClearMultiSelection();
            
            this.HandleExitMultiSelect();

            // True only for a put-down press; the rest of the frame is skipped so the selection
            // does not move or rotate before the queued placement is resolved at the top of the
            // next call.
            this._queuedPlace = this.HandleTogglePlacement();

            if (this._queuedPlace)
            {
                return;
            }

            // Reticle movement pauses while the camera lerps, and gets false as its argument
            // during gizmo rotation.
            if(!_coreBehaviours.GetLevelEditorCameraController().IsInLerp)
            {
            _coreBehaviours.HandleReticleMovement(!this._advancedRotate);
            }
            
            this.HandleUnselect();

            if (!doneDeleteInput)
            {
                this.HandleCloneSelection();
            }
            
            this.HandleMultiSelectRotation();

            if (!this._attemptedToPlaceSelection)
            {
                this.HandlePaintSelection();
            }

            this.HandleInputReleased();
            
            // Explore mode can be entered only when nothing is being carried, rotated or cloned.
            if (!this._isPlacing && !this._advancedRotate && !this._isPlacingClone && LevelEditorManager.Instance.IsNotNull() && !LevelEditorManager.Instance.IsCloning)
            {
                _coreBehaviours.HandleEnterExploreMode();
            }
        }

        /// <summary>
        /// Called after reticle movement has moved the pivot. Every other selected object with a
        /// stored offset is placed at pivot position plus offset; for example a pivot at (10,0,5)
        /// and an offset of (2,0,-1) put the object at (12,0,4). Transforms are then synced, with
        /// fillets updated only when asked.
        /// </summary>
        public void PostReticleMovement(bool shouldFillet)
        {
            if (this.GetSelectionCount() > 0)
            {
                foreach (var obj in _selectedGameObjects)
                {
                    if (obj != _selectionPivot)
                    {
                        if (_preMoveSelectionData.TryGetValue(obj, out var preMoveData))
                        {
                            obj.transform.position = _selectionPivot.transform.position + preMoveData.modifiedData.position;
                        }
                    }
                }

                this.SyncTransforms(this._selectedGameObjects, shouldFillet);
            }
            
        }

        public bool ShouldUseMultiselectMode(LevelEditorStateReticleBase.ReticleMode mode)
        {
            if (this.Enabled)
            {
                switch (mode)
                {
                    case LevelEditorStateReticleBase.ReticleMode.Hovering:
                    case LevelEditorStateReticleBase.ReticleMode.EmptySpace:
                        return true;
                }
            }

            // Every mode except the radial menu keeps this handler, with multiselect on or off, so
            // the undo menu opened from multiselect (Undo_MultiSelect) returns to it with the
            // selection kept.
            return mode != LevelEditorStateReticleBase.ReticleMode.RadialMenu;
        }

        /// <summary>
        /// Stops the deletion-progress sound on any mode change, since the delete hold cannot
        /// continue across it.
        /// </summary>
        public void OnReticleModeEnded(LevelEditorStateReticleBase.ReticleMode newMode)
        {
            AudioManager.StopAudioEvent(ref _deletionProcessEvt);
            _deletionAudioInProgress = false;
            // Only a switch to the radial menu fails ShouldUseMultiselectMode, so that is the one
            // case that tears multiselect down here.
            if (!this.ShouldUseMultiselectMode(newMode))
            {
                this._exiting = true;
                this.SetMultiselectState(false);

                // PreEnterRadialMenu already cancelled the active action and left the selection
                // intact, so it is kept across the radial menu rather than cleared.
                if (!this._preEnterRadialCleared)
                {
                    this.HandleCancelMultiSelection(true);
                    this.ClearSelection();
                }
                this.DisablePivotUI();

                // Reset only after SetMultiselectState(false) has read it, so OnLeaveMultiselect
                // kept the rigidbody owner for the kept selection.
                this._preEnterRadialCleared = false;
                this._exiting = false;
            }
        }
        
        public void PreEnterRadialMenu()
        {
            // Cancels any placement, clone or gizmo rotation without reading input before the
            // radial menu opens, and flags that the selection should survive the mode change.
            this._preEnterRadialCleared = true;
            this.HandleCancelMultiSelection(true);
        }

        public void PreExitRadialMenu()
        {
            this._justClosedRadialMenu = true;
        }

        /// <summary>
        /// Hands the selection to LevelEditorManager so PostExploreMode can read it back, then
        /// removes outlines, hides attached fillet placeables, destroys the rigidbody owner after
        /// unparenting its children, and clears HUD messages.
        /// </summary>
        public void PreEnterExploreMode()
        {
            LevelEditorManager.Instance.SetStatePersistentSelectedObjects(_selectedGameObjects);

            HighlightSelection(false);
            foreach (var fillet in _attachedFilletsInSelection)
            {
                fillet.EnsureFilletPlaceableActive(false);
            }
            DestroyMultiSelectRigidBodyOwner();
            LevelEditorManager.Instance.UI.ClearHudMessages();
        }

        /// <summary>
        /// Selected objects move together, so their colliders do not count as overlapping each other:
        /// the given objects (the whole selection when null) and the selection excuse each other.
        /// </summary>
        private void AddColliderExceptions(IEnumerable<LevelEditorPlaceableObject> objects)
        {
            List<LevelEditorObjectCollider> selection = CollidersOf(this._selectedGameObjects);
            // With null, both lists are the whole selection, so every selected collider excuses
            // every other. When AddToSelection passes a new object C after adding it to {A,B}, A,
            // B and C each gain C's colliders as exceptions, and C gains those of A, B and C.
            List<LevelEditorObjectCollider> changed = objects == null ? selection : CollidersOf(objects);
            foreach (LevelEditorObjectCollider objectCollider in selection) objectCollider.AddExceptions(changed);
            foreach (LevelEditorObjectCollider objectCollider in changed) objectCollider.AddExceptions(selection);
        }

        /// <summary>
        /// The given objects (the whole selection when null) and the selection stop excusing each other.
        /// </summary>
        private void RemoveColliderExceptions(IEnumerable<LevelEditorPlaceableObject> objects)
        {
            // RemoveFromSelection calls this before removing the object from the set, so the
            // object's own colliders are still in the selection list and lose their exceptions
            // too.
            List<LevelEditorObjectCollider> selection = CollidersOf(this._selectedGameObjects);
            List<LevelEditorObjectCollider> changed = objects == null ? selection : CollidersOf(objects);
            foreach (LevelEditorObjectCollider objectCollider in selection) objectCollider.RemoveExceptions(changed);
            foreach (LevelEditorObjectCollider objectCollider in changed) objectCollider.RemoveExceptions(selection);
        }

        /// <summary>
        /// Builds a new list on each call, skipping null objects and objects without collider
        /// arrays.
        /// </summary>
        private static List<LevelEditorObjectCollider> CollidersOf(IEnumerable<LevelEditorPlaceableObject> objects)
        {
            var colliders = new List<LevelEditorObjectCollider>();
            foreach (LevelEditorPlaceableObject placeableObject in objects)
            {
                if (placeableObject.IsNotNull() && placeableObject.ObjectColliders != null)
                {
                    colliders.AddRange(placeableObject.ObjectColliders);
                }
            }
            return colliders;
        }

        /// <summary>
        /// Restores multiselect after explore mode. Collider exceptions are dropped before the
        /// selection is read back from LevelEditorManager; the rigidbody owner is then rebuilt and
        /// the objects reparented before group members and fillets are gathered again and
        /// exceptions re-added.
        /// </summary>
        public void PostExploreMode()
        {
            RemoveColliderExceptions(null);
            SetSelectedObjectsFromStatePersistentSelectedObjects();
            CreateMultiSelectRigidBodyOwner();
            ReparentToMultiSelectRigidBodyOwner(_selectedGameObjects);

            //update attached fillets because selection happens before explore mode entered so the fillets won't be setup properly
            foreach (LevelEditorPlaceableObject placeableObject in _selectedGameObjects)
            {
                if (placeableObject.ObjectGroupType != LevelEditorPlaceableObject.GroupType.None)
                {
                    _selectedGameObjectsGroupMembers.UnionWith(placeableObject.GetAllObjectsInGroup());
                }
                foreach(var fillet in LevelEditorFillet.GetAttachedFillets(placeableObject.FloorGroupMainOrSelf()))
                {
                    if (!_attachedFilletsInSelection.Contains(fillet) &&
                        _selectedGameObjects.Contains(fillet.PlaceableA.FloorGroupRootOrSelf()) &&
                        _selectedGameObjects.Contains(fillet.PlaceableB.FloorGroupRootOrSelf()))
                    {
                        fillet.EnsureFilletPlaceableActive(true);
                        _attachedFilletsInSelection.Add(fillet);
                    }
                }
            }
            
            // Wall deletion mode follows the first enumerated object of the restored selection.
            UpdateWallDeletionMode();

            AddColliderExceptions(null);
            // Pushes the restored set to LevelEditorManager before outlines are redrawn.
            OnSelectionChanged();
            HighlightSelection(true);
        }

        private void SetSelectedObjectsFromStatePersistentSelectedObjects()
        {
            // Takes the manager's set itself as the selection, replacing the field.
            _selectedGameObjects = LevelEditorManager.Instance.GetStatePersistentSelectedObjects();
            WallDeletionMode = _selectedGameObjects.Count > 0 && LevelEditorWallController.IsWallSegment(_selectedGameObjects.First());
        }

        /// <summary>
        /// Sets wall deletion mode from the first enumerated selected object; an empty selection
        /// turns it off.
        /// </summary>
        private void UpdateWallDeletionMode()
        {
            bool firstSelectedIsWallSegment = false;
            using (var it = _selectedGameObjects.GetEnumerator())
            {
                if (it.MoveNext())
                {
                    firstSelectedIsWallSegment = LevelEditorWallController.IsWallSegment(it.Current);
                }
            }
            
            WallDeletionMode = firstSelectedIsWallSegment;
        }
        
        public int GetSelectionCount()
        {
            return this._selectedGameObjects.Count;
        }

        /// <summary>
        /// By default only direct entries count; with checkGroupMembers a member of a selected
        /// object's group also counts.
        /// </summary>
        public bool ContainsInSelection(LevelEditorPlaceableObject obj, bool checkGroupMembers = false)
        {
            bool selectionContainsObj = _selectedGameObjects.Contains(obj);
            if (checkGroupMembers && !selectionContainsObj)
            {
                selectionContainsObj = _selectedGameObjectsGroupMembers.Contains(obj);
            }
            return selectionContainsObj;
        }

        /// <summary>
        /// Adds one object and its side effects: group members, fillets whose both ends are now
        /// selected, collider exceptions, outline, manager sync and rigidbody parenting. Wall
        /// deletion mode is set from this object alone, so adding a non-wall object turns it off.
        /// </summary>
        public void AddToSelection(LevelEditorPlaceableObject obj, int options, bool record = true, bool unselect = false)
        {
            WallDeletionMode = LevelEditorWallController.IsWallSegment(obj);
            
            this._selectedGameObjects.Add(obj);

            if (obj.ObjectGroupType != LevelEditorPlaceableObject.GroupType.None)
            {
                _selectedGameObjectsGroupMembers.UnionWith(obj.GetAllObjectsInGroup());
            }
            
            // Runs after the object was added, so a fillet whose other end was already selected is
            // picked up now; with A selected and a fillet joining A and B, adding B adds and
            // outlines the fillet.
            foreach(var fillet in LevelEditorFillet.GetAttachedFillets(obj.FloorGroupMainOrSelf()))
            {
                if (!_attachedFilletsInSelection.Contains(fillet) &&
                    _selectedGameObjects.Contains(fillet.PlaceableA.FloorGroupRootOrSelf()) &&
                    _selectedGameObjects.Contains(fillet.PlaceableB.FloorGroupRootOrSelf()))
                {
                    HighlightObject(fillet.Placeable, unselect, LevelEditorOutlineManager.Instance.ColorInMultiSelect, true, true);
                    _attachedFilletsInSelection.Add(fillet);
                }
            }

            this.AddColliderExceptions(new []{obj});
            this.HighlightObject(obj, unselect, LevelEditorOutlineManager.Instance.ColorInMultiSelect);
            this.OnSelectionChanged();
            
            ReparentToMultiSelectRigidBodyOwner(new []{obj});

            // Cloning adds its clones with record false and records them all through one
            // AddClonedObjects change instead.
            if(!record)
            {
                return;
            }

            LevelEditorManager.Instance.SelectionChange(obj, (int)RecordSelectionOptions.Select | options);

            // Hints change when the selection goes from empty to one object; later adds leave hint
            // refreshes to the caller.
            if (this._selectedGameObjects.Count == 1)
            {
                this.UpdateMultiSelectHints();
            }
        }

        /// <summary>
        /// Undoes AddToSelection for one object. Parenting and collider exceptions are undone
        /// first, while the object is still in the set, then group members and any attached fillet
        /// in the selection are dropped, since a fillet stays only while both ends are selected.
        /// </summary>
        public void RemoveFromSelection(LevelEditorPlaceableObject obj, int options, bool record = true, bool unselect = false)
        {
            DisownMultiSelectRigidBodyTransforms(new []{obj});
            RemoveColliderExceptions(new []{obj});
            
            this._selectedGameObjects.Remove(obj);
            
            if (obj.ObjectGroupType != LevelEditorPlaceableObject.GroupType.None)
            {
                _selectedGameObjectsGroupMembers.ExceptWith(obj.GetAllObjectsInGroup());
            }

            foreach(var fillet in LevelEditorFillet.GetAttachedFillets(obj.FloorGroupMainOrSelf()))
            {
                if (_attachedFilletsInSelection.Contains(fillet))
                {
                    fillet.EnsureFilletPlaceableActive(false);
                    fillet.Placeable.SetOutlined(false, default, !WallDeletionMode, !WallDeletionMode);
                    _attachedFilletsInSelection.Remove(fillet);
                }
            }
            
            // Wall deletion mode stays on only if the removed object was a wall segment and others
            // remain; the outline below uses the updated value.
            WallDeletionMode = LevelEditorWallController.IsWallSegment(obj) &&
                               _selectedGameObjects.Count != 0;
            obj.SetOutlined(false, default, !WallDeletionMode, !WallDeletionMode);
            this.OnSelectionChanged();
            
            if(!record)
            {
                return;
            }
            
            LevelEditorManager.Instance.SelectionChange(obj, (int)RecordSelectionOptions.Deselect | options);

            // Hints change when the last object is removed.
            if (this._selectedGameObjects.Count == 0)
            {
                this.UpdateMultiSelectHints();
            }
        }

        public void CloseUndoMenu()
        {
            // Makes HandleInput skip its handlers until the button still held from the undo menu
            // is released.
            _undoMenuClosing = true;
        }

        public bool HoveringValidObjectForExploreMode()
        {
            // Reports only whether multiselect is on; the hovered object is not inspected.
            return this.Enabled;
        }

        public bool HoveringEmptySpace()
        {
            // False before the first HandleInput call, since the core behaviours are still unset
            // then.
            return this.Enabled && this._coreBehaviours.IsNotNull()
                && !this._coreBehaviours.GetObjectCurrentlyIn2DReticle().IsNotNull();
        }

        /// <summary>
        /// Empties the selection and everything derived from it. Objects are unparented from the
        /// rigidbody owner before the change is recorded; each is unoutlined and told it was
        /// deselected, attached fillets are hidden, and collider exceptions are removed before the
        /// sets are cleared. Passing 0 as options clears without the default undo option.
        /// </summary>
        public void ClearSelection(int options = RecordUndoOption)
        {
            // Shadow projector objects are handed over while the selection and fillet sets are
            // still populated.
            SetShadowProjectorObjects();
            _previousSelection.Clear();
            
            DisownAllMultiSelectRigidBodyTransforms();
            
            LevelEditorManager.Instance.SelectionChange(_selectedGameObjects.ToList(), (int) RecordSelectionOptions.ClearObjects | options);
            foreach (var obj in this._selectedGameObjects)
            {
                if (obj.IsNotNull())
                {
                    // Records the non-null originals in enumeration order; cloning reads this by
                    // index after clearing the originals.
                    _previousSelection.Add(obj);
                    obj.SetOutlined(false, default, !WallDeletionMode, !WallDeletionMode);
                    obj.OnDeselectInGameEditor();
                }
            }
            foreach (var fillet in _attachedFilletsInSelection)
            {
                fillet.Placeable.SetOutlined(false, default, !WallDeletionMode, !WallDeletionMode);
                fillet.EnsureFilletPlaceableActive(false);
            }

            // Transforms are synced without touching fillets, which were just hidden.
            this.SyncTransforms(this._selectedGameObjects, false);
            
            RemoveColliderExceptions(null);
            this._selectedGameObjects.Clear();
            this._selectedGameObjectsGroupMembers.Clear();
            this._attachedFilletsInSelection.Clear();
            
            this.OnSelectionChanged();
            
            if (this._coreBehaviours.IsNotNull())
            {
                this._coreBehaviours.SetObjectPlacementContext(ObjectPlacementContext.None);
            }
            
            // Hints are refreshed unless multiselect is being left or the radial menu is open.
            if (!this._exiting && LevelEditorManager.Instance.ReticleMode != LevelEditorStateReticleBase.ReticleMode.RadialMenu)
            {
                this.UpdateMultiSelectHints();
                this._exiting = false;
            }

            // Turned off last, after the outline calls above used the old value.
            WallDeletionMode = false;
        }

        /// <summary>
        /// Resets all input and placement flags, recomputes wall deletion mode from whatever is
        /// still selected (such as a selection kept across the radial menu), outlines the hovered
        /// object if it is not selected or in a selected group, recolours hovered world-space UI,
        /// creates the rigidbody owner and raises OnMultiSelectionChanged.
        /// </summary>
        private void OnEnterMultiselect()
        {
            this.ResetMultiselectValues();
            UpdateWallDeletionMode();

            if (this._coreBehaviours.IsNotNull())
            {
                var hoverObj = this._coreBehaviours.GetObjectCurrentlyIn2DReticle();

                if (hoverObj.IsNotNull() && !this.ContainsInSelection(hoverObj, true))
                {
                    this.HighlightObject(hoverObj, true, LevelEditorOutlineManager.Instance.ColorHover);
                }

                var ui = this._coreBehaviours.GetWorldSpaceUIIn2DReticle();

                if (ui.IsNotNull())
                {
                    ui.SetColourAndScale(LevelEditorOutlineManager.Instance.ColorInHandAndInvalid);
                }
            }

            if (this._useSingleRigidBody)
            {
                MultiSelectActiveFlag = true;
                this.CreateMultiSelectRigidBodyOwner();
            }
            
            Broadcaster.Instance.RaiseEvent(new OnMultiSelectionChanged());
        }
        
        /// <summary>
        /// Keeps the rigidbody owner when the radial menu is opening with a kept selection, so the
        /// objects stay parented.
        /// </summary>
        private void OnLeaveMultiselect()
        {
            MultiSelectActiveFlag = false;
            if (this._useSingleRigidBody && !this._preEnterRadialCleared)
            {
                this.DestroyMultiSelectRigidBodyOwner();
            }
        }

        /// <summary>
        /// Puts every input latch and action flag back to its idle value; the selection itself, the
        /// pivot and the offset table are left alone.
        /// </summary>
        private void ResetMultiselectValues()
        {
            this._exiting = false;
            this._justSelected = true;
            this._isPaintingSelection = false;
            
            this._undoMenuClosing = false;
            
            this._isPlacing = false;
            this._togglePlace = true;
            this._isPlacingClone = false;
            this._cloneInput = false;

            this._prevSelAllValid = false;
            this._retestHighlight = false;
            
            this._deleteInputHalt = false;
            this._deleteInputActive = false;
            this._justDeleted = false;

            this._advancedRotate = false;
            this._clearInput = false;

            this._preEnterRadialCleared = false;
            
            this._advancedRotateInput = false;
            
            this._cancelInputActive = false;

            WallDeletionMode = false;
        }

        /// <summary>
        /// True draws the multiselect outline on every selected object and attached fillet; false
        /// removes it. Fillets skip the membership test since they are never in the selection set.
        /// </summary>
        private void HighlightSelection(bool highlightState)
        {
            for (var i = 0; i < this._selectedGameObjects.Count; i++)
            {
                var obj = this._selectedGameObjects.ElementAt(i);
          
                if (obj.IsNotNull())
                {
                    this.HighlightObject(obj, !highlightState);
                }
            }

            foreach (var fillet in _attachedFilletsInSelection)
            {
                if (fillet.IsNotNull() && fillet.Placeable.IsNotNull())
                {
                    this.HighlightObject(fillet.Placeable, !highlightState, skipContainsCheck:true);
                }
            }
        }

        /// <summary>
        /// Removes every multiselect pivot marker and forgets the cached one, so UpdatePivotUI
        /// creates a new one next time.
        /// </summary>
        private void DisablePivotUI()
        {
            if (LevelEditorWorldSpaceUIManager.Instance.IsNull())
                return;

            LevelEditorWorldSpaceUIManager.Instance.RemoveAllObjectWorldSpaceUIOfType(LevelEditorWorldSpaceUI.WorldSpaceUIType.MultiselectPivot);
            
            this._pivotUI = null;
        }

        /// <summary>
        /// Creates the pivot marker once and reuses it, recolouring and enabling it each call; does
        /// nothing while the world-space UI manager is missing.
        /// </summary>
        private void UpdatePivotUI(Transform trans, Color col)
        {
            if (LevelEditorWorldSpaceUIManager.Instance.IsNull())
                return;

            if(_pivotUI.IsNull())
            {
                this._pivotUI = LevelEditorWorldSpaceUIManager.Instance.CreateObjectWorldSpaceUI(LevelEditorWorldSpaceUI.WorldSpaceUIType.MultiselectPivot, trans);
            }

            if(_pivotUI.IsNotNull())
            {
                _pivotUI.Renderer.enabled = true;
                _pivotUI.SetColourAndScale(col, true);
            }
        }

        /// <summary>
        /// Outlines obj in the given colour, the multiselect colour by default, but only if it is
        /// selected or skipContainsCheck is set; otherwise, or with unselect, the outline is
        /// removed. The last two outline arguments follow wall deletion mode.
        /// </summary>
        private void HighlightObject(LevelEditorPlaceableObject obj, bool unselect = false, Color? multiHighlightColor = null, bool skipContainsCheck = false, bool skipSpecialPivotHighlight = false)
        {
            if(!unselect)
            {
                var col = multiHighlightColor == null
                    ? LevelEditorOutlineManager.Instance.ColorInMultiSelect
                    : multiHighlightColor.Value;

                if(skipContainsCheck || this.ContainsInSelection(obj))
                {
                    var prefab = obj.ObjectData;
                    
                    // Owners flagged HighlightAsBaseForMultiselect and fillet variants get the
                    // colour scaled by 0.99.
                    if(prefab.IsNotNull()
                       && (prefab.Owner.HighlightAsBaseForMultiselect 
                           || prefab is PlaceableVariant_Fillet))
                    {
                        col *= 0.99f;
                    }

                    obj.SetOutlined(true, col, !WallDeletionMode, !WallDeletionMode);
                }
                else
                {
                    obj.SetOutlined(false, default, !WallDeletionMode, !WallDeletionMode);
                }
            }
            else
            {
                obj.SetOutlined(false, default, !WallDeletionMode, !WallDeletionMode);
            }
        }

        /// <summary>
        /// Copies the selection into a new array on the manager, so the manager's array does not
        /// follow later set changes until this runs again.
        /// </summary>
        private void OnSelectionChanged() 
        {
            var lvlEditorManager = LevelEditorManager.Instance;
            
            if (lvlEditorManager.IsNotNull())
            {
                lvlEditorManager.SelectedObjects = this._selectedGameObjects.ToArray();                
            }
        }

        /// <summary>
        /// Puts the carried selection down after CanPlaceSelection passed. Gizmo rotation is closed
        /// first, then each object is placed, its moving platform handled, its outline and rotation
        /// data updated and a PlaceSelection change recorded; fillets are hidden, and one final
        /// change with both movement options closes the move record.
        /// </summary>
        private void PlaceMultiSelection()
        {
            if (this._advancedRotate)
            {
                this.ResetRotationGizmos();
                // Makes the cancel handler wait for a release, so the press that ended the
                // rotation is not read as a cancel.
                this._advancedRotateInput = true;
            }
            
            foreach (var obj in this._selectedGameObjects)
            {
                if (obj != null)
                {
                    this._coreBehaviours.PlaceObject(obj, true, true, false, true);
                    
                    this._coreBehaviours.HandleMovingPlatformPlacement(obj);
                    this.HighlightObject(obj, skipContainsCheck: true, skipSpecialPivotHighlight: true);
                    PlaceableObjectRotationHandler.SetRotation(obj.RotationData, obj.transform.rotation.eulerAngles, false);
                    LevelEditorManager.Instance.ObjectChange(obj, (int) RecordObjectOptions.PlaceSelection);
                }
            }
            
            foreach (var fillet in _attachedFilletsInSelection)
            {
                fillet.EnsureFilletPlaceableActive(false);
                this.HighlightObject(fillet.Placeable, skipContainsCheck: true, skipSpecialPivotHighlight: true);
            }
            
            AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeItemPlace);

            this.DisablePivotUI();
            
            LevelEditorManager.Instance.ObjectChange(null, (int) RecordObjectOptions.PreMovementApplied 
                | (int) RecordObjectOptions.PostMovementApplied);

            this.UpdateMultiSelectHints();
            
            LevelEditorManager.Instance.SetSelectedObjectsCostHighlight();

            // Placement flags are reset before a stamp clone, since HandleCloneSelection returns
            // at once while _isPlacing is set.
            this._isPlacing = false;
            this._togglePlace = true;
            
            if (this._isPlacingClone)
            {
                // After placing clones, another clone of the just-placed set is made at once and
                // picked up, so clones can be stamped repeatedly.
                this.HandleCloneSelection(true);
            }
        }

        /// <summary>
        /// Works out which hovered object multiselect would act on and adds it on press or while
        /// painting. Nothing happens while carrying, while the camera lerps or on the frame a
        /// deletion fired.
        /// </summary>
        private void HandleMultiSelectObject()
        {
            if (!(!this._isPlacing && !this._coreBehaviours.GetLevelEditorCameraController().IsInLerp) || _justDeleted)
            {
                return;
            }

            LevelEditorPlaceableObject multiObj = null;

            var hoverObj = this._coreBehaviours.GetObjectCurrentlyIn2DReticle();
            
            LevelEditorPlaceableObject parentObj = null;
            
            bool hitWallSegment = false;
            if (hoverObj.IsNotNull())
            {
                parentObj = hoverObj.ParentObject;
                // A wall segment switches hover into wall-segment picking only when nothing is
                // selected yet; once in wall deletion mode the mode itself keeps it.
                if (this._selectedGameObjects.Count == 0 &&
                    LevelEditorWallController.IsWallSegment(hoverObj))
                {
                    hitWallSegment = true;
                }
            }
            
            if (parentObj.IsNotNull() && !hitWallSegment && !WallDeletionMode)
            {
                if (IsNotWallObject(parentObj))
                {
                    multiObj = parentObj;
                }
            }
            else if (hoverObj.IsNotNull() && IsNotWallObject(hoverObj))
            {
                multiObj = hoverObj;
            }

            // This block decides the final object. In wall picking only a hovered wall segment
            // counts; otherwise a hovered object's parent is preferred over the object itself, and
            // wall items are rejected.
            if (hitWallSegment || WallDeletionMode)
            {
                if(hoverObj.IsNotNull() && LevelEditorWallController.IsWallSegment(hoverObj))
                {
                    multiObj = hoverObj;
                }
                else
                {
                    multiObj = null;
                }
            }
            else
            {
                if (parentObj.IsNotNull())
                {
                    if(IsNotWallObject(parentObj))
                    {
                        multiObj = parentObj;
                    }
                }
                else if (hoverObj.IsNotNull() && IsNotWallObject(hoverObj))
                {
                    multiObj = hoverObj;
                }
            }

            this._currentValidMultiselectObject = multiObj;
            // Updated hints after validating the hovered object
            if (this._currentValidMultiselectObject != this._prevValidMultiselectObject)
            {
                this.UpdateMultiSelectHints();
            }
            this._prevValidMultiselectObject = this._currentValidMultiselectObject;


            // Stops on no object, an object that refuses multiselect, one already selected, or a
            // full selection.
            if (multiObj.IsNull() || !multiObj.IsActionValid(LevelEditorPlaceableObject.Action.Multiselect) || this.ContainsInSelection(multiObj) || !CanSelectMore)
            {
                return;
            }

            // While painting, hovering is enough; otherwise a fresh PositionAndClearMultiSelect
            // press is needed.
            if (this._isPaintingSelection || _coreBehaviours.GetRewiredPlayer().GetButtonDown(LevelEditorRewiredActions.PositionAndClearMultiSelect))
            {
                AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeItemMultiselect);
                
                this.AddToSelection(multiObj, (int) RecordObjectOptions.Multiselect);

                this._justSelected = true;
                this._lastSelectFrame = Time.frameCount;

                this.UpdateMultiSelectHints();
            }
        }
        
        
        /// <summary>
        /// On release of the cancel button with a non-empty selection, clears the whole selection,
        /// unless the radial menu just closed, delete is held, gizmo rotation is active or a cancel
        /// press is still held.
        /// </summary>
        private void HandleClearMultiSelection()
        {
            if (Singleton<LevelEditorInputPriorityController>.Instance.GetButtonUp(this._coreBehaviours.GetRewiredPlayer(), LevelEditorRewiredActions.PositionAndClearCancel, LevelEditorInputPriorityController.Classification.SelectAndDeselect))
            {
                if (!this._justClosedRadialMenu && !this._deleteInputActive && !this.IsInAdvancedRotate && !_cancelInputActive && this._selectedGameObjects.Count > 0)
                {
                    // prevent de-select on last delete
                    if (this._justDeleted)
                    {
                        return;
                    }
                    
                    if (!this._isPlacing && this._selectedGameObjects.Count > 0)
                    {
                        // Consumes the select/deselect class so other handlers in that class skip
                        // this input.
                        Singleton<LevelEditorInputPriorityController>.Instance.Consume(LevelEditorInputPriorityController.Classification.SelectAndDeselect);
                        LevelEditorManager.Instance.Camera.Controller.StopLerp();

                        AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorBack);
                        this.ClearSelection();
                        // Keeps the exit handler from reading the same press until the button is
                        // released.
                        this._clearInput = true;
                    }
                }
            }
        }

        /// <summary>
        /// A cancel press with an empty selection, while not carrying, leaves multiselect: the
        /// state is switched off, the reticle mode returns to hovering or empty space depending on
        /// what is under the reticle, and the reticle state redraws its own hover highlight.
        /// </summary>
        private void HandleExitMultiSelect()
        {
            // Any of these means the cancel press already belongs to another action.
            if(this._isPaintingSelection || this._deleteInputActive || this.IsInAdvancedRotate || this._cancelInputActive || this._clearInput)
            {
                return;
            }

            if (Singleton<LevelEditorInputPriorityController>.Instance.GetButtonDown(this._coreBehaviours.GetRewiredPlayer(), LevelEditorRewiredActions.PositionAndClearCancel, LevelEditorInputPriorityController.Classification.StateChange))
            {
                if (!this._isPlacing && this._selectedGameObjects.Count == 0)
                {
                    Singleton<LevelEditorInputPriorityController>.Instance.Consume(LevelEditorInputPriorityController.Classification.StateChange);

                    this._exiting = true;
                    this.SetMultiselectState(false);

                    var hoverObj = this._coreBehaviours.GetObjectCurrentlyIn2DReticle();
                    this._coreBehaviours.SetReticleMode(hoverObj.IsNotNull() ? LevelEditorStateReticleBase.ReticleMode.Hovering : LevelEditorStateReticleBase.ReticleMode.EmptySpace);

                    if (LevelEditorManager.Instance.CurrentState is LevelEditorStateReticle st)
                    {
                        st.HighlightObject(hoverObj, true);
                    }
                }
            }
        }

        /// <summary>
        /// Holding the paint button starts painting when idle and below the cap; painting stops
        /// when the cap is reached while held, or when the button is released, and the regular
        /// hints return.
        /// </summary>
        private void HandlePaintSelection()
        {
            if (Singleton<LevelEditorInputPriorityController>.Instance.GetButton(this._coreBehaviours.GetRewiredPlayer(), LevelEditorRewiredActions.MultiSelectPaint, LevelEditorInputPriorityController.Classification.SelectAndDeselect))
            {
                if (!this._isPlacing && !this._isPlacingClone && !this._isPaintingSelection && !this.IsInAdvancedRotate && CanSelectMore)
                {
                    Singleton<LevelEditorInputPriorityController>.Instance.Consume(LevelEditorInputPriorityController.Classification.SelectAndDeselect);
                    this._isPaintingSelection = true;
                    LevelEditorManager.Instance.NavigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.MultiSelectPainting);
                }
                else if (this._isPaintingSelection && !CanSelectMore)
                {
                    this._isPaintingSelection = false;
                    this.UpdateMultiSelectHints();
                }
            }
            else if (_isPaintingSelection)
            {
                this._isPaintingSelection = false;
                UpdateMultiSelectHints();
            }
        }

        /// <summary>
        /// Cancels the current multiselect action. If in placement will deselect. If not will clear the
        /// current selection.
        /// </summary>
        /// <param name="skipInput">If true skips the input check.</param>
        private void HandleCancelMultiSelection(bool skipInput = false)
        {
            // A cancel press while painting is ignored; the forced path used by the radial menu
            // and mode changes still runs.
            if (!skipInput && this._isPaintingSelection)
                return;
            
            // Not during delete
            if (skipInput || (!this._deleteInputActive && this._selectedGameObjects.Count > 0))
            {
                if (skipInput || Singleton<LevelEditorInputPriorityController>.Instance.GetButton(this._coreBehaviours.GetRewiredPlayer(), LevelEditorRewiredActions.PositionAndClearCancel, LevelEditorInputPriorityController.Classification.CancelOperation))
                {
                    // prevent deselect on last delete
                    if (!skipInput && this._justDeleted)
                    {
                        return;
                    }
                    
                    // During gizmo rotation, cancel reverts the selection to its rotation before
                    // the gizmo opened and closes the gizmo, but the selection stays picked up.
                    if (this.IsInAdvancedRotate)
                    {
                        AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeRotationCancel);
                        
                        //revert rotation
                        this.RotateSelection(LevelEditorHelper.RotationDirection.MultiselectReset, true);

                        this.ResetRotationGizmos();
                        
                        this.UpdateMultiSelectHints();

                        this._advancedRotateInput = true;
                        
                        this._advancedRotate = false;
                        
                        return;
                    }
                    
                    // The press that just closed gizmo rotation is still held; nothing more is
                    // cancelled until it is released.
                    if (_advancedRotateInput)
                    {
                        return;
                    }
                    
                    
                    Singleton<LevelEditorInputPriorityController>.Instance.Consume(LevelEditorInputPriorityController.Classification.CancelOperation);

                    this.DisablePivotUI();

                    // Clone placement is cancelled by undo, then whatever the selection holds
                    // afterwards is parented under the rigidbody owner again.
                    if (this._isPlacingClone)
                    {
                        this.CancelMultiSelectionPlacementClone();

                        ReparentToMultiSelectRigidBodyOwner(_selectedGameObjects);
                    }
                    else if (this._isPlacing)
                    {
                        this.CancelMultiSelectionPlacement();
                    }

                    // Only a cancel that ended a placement latches the cancel input and resets the
                    // placement flags; a cancel with nothing in progress just hides the pivot
                    // marker.
                    if (this._isPlacingClone || this._isPlacing)
                    {
                        this._cancelInputActive = true;

                        AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeItemDeselect);
                        this._coreBehaviours.SetObjectPlacementContext(ObjectPlacementContext.None);

                        this._isPlacingClone = false;
                        this._togglePlace = true;
                        this._isPlacing = false;

                        this.UpdateMultiSelectHints();
                    }
                }
            }
        }

        /// <summary>
        /// Restores a carried selection: the pivot goes back to its start, the move record is
        /// undone, each object's rotation goes back to the first one recorded since pickup, then
        /// each is re-placed and outlined, transforms synced without fillets, fillets outlined and
        /// cost highlights refreshed.
        /// </summary>
        private void CancelMultiSelectionPlacement()
        {
            this._selectionPivot.transform.position = this._selectionPivotStartPos;

            LevelEditorManager.Instance.DoUndo(true);
            
            foreach (var obj in this._selectedGameObjects)
            {
                PlaceableObjectRotationHandler.RevertRotation(obj.RotationData, obj.RotationData.GetFirstRotationAndClearList());
                this._coreBehaviours.PlaceObject(obj, true, true, false, true);
                this.HighlightObject(obj, skipContainsCheck: true, skipSpecialPivotHighlight: true);
            }
            this.SyncTransforms(this._selectedGameObjects, false);
            
            foreach (var fillet in _attachedFilletsInSelection)
            {
                this.HighlightObject(fillet.Placeable, skipContainsCheck: true, skipSpecialPivotHighlight: true);
            }

            LevelEditorManager.Instance.SetSelectedObjectsCostHighlight();
        }

        /// <summary>
        /// Unoutlines and forgets the cloned fillets, clears the carried object and undoes the
        /// clone record.
        /// </summary>
        private void CancelMultiSelectionPlacementClone()
        {
            foreach (var fillet in _attachedFilletsInSelection)
            {
                this.HighlightObject(fillet.Placeable, true);
            }
            _attachedFilletsInSelection.Clear();
            
            this._coreBehaviours.SetSelectedObject(null);
            LevelEditorManager.Instance.DoUndo(true);
        }

        /// <summary>
        /// Deletes the selection after the delete button is held long enough. For example, holding
        /// it with four objects selected advances the action timer by the frame time each frame and
        /// starts the progress sound on the first frame; once the timer reports elapsed, the four
        /// objects are deleted once, the timer is reset and further deletes wait for a release.
        /// Returns whether delete is held.
        /// </summary>
        private bool HandleDeleteMultiSelection()
        {
            //reset delete key value
            if (_justDeleted)
            {
                this._justDeleted = false;
            }

            if (this._isPlacing)
            {
                return false;
            }
            
            var inst = LevelEditorManager.Instance;
            
            if (Singleton<LevelEditorInputPriorityController>.Instance.GetButtonTimedPress(this._coreBehaviours.GetRewiredPlayer(), LevelEditorRewiredActions.CreateAndCancel, 0.0f, LevelEditorInputPriorityController.Classification.CreateAndDestroy))
            {
                // With nothing selected, a held delete does nothing and leaves the delete flags
                // unchanged.
                if (!(this._selectedGameObjects.Count > 0))
                {
                    return false;
                }
                
                bool elapsed = inst.NavigationUIController
                    .UpdateInputTimerForAction(LevelEditorRewiredActions.CreateAndCancel, Time.deltaTime, true);
                
                if (!elapsed && !_deletionAudioInProgress)
                {
                    var res = AudioManager.CreateAudioEvent2D(AudioManager.EventMasterData.CreativeModeItemDeletionProcess);
                    if (res != null)
                    {
                        _deletionProcessEvt = (FMOD.Studio.EventInstance)res;
                        _deletionProcessEvt.start();
                        this._deletionAudioInProgress = true;
                    }
                }

                // _deleteInputHalt stops a still-held button from deleting again after the timer
                // restarts.
                if (!this._deleteInputHalt && elapsed)
                {
                    Singleton<LevelEditorInputPriorityController>.Instance.Consume(LevelEditorInputPriorityController.Classification.CreateAndDestroy);

                    this._deleteInputHalt = true;
                    this._justDeleted = true;
                    this.DeleteSelectedObjects();
                    
                    inst.NavigationUIController
                        .ResetInputTimerForAction(LevelEditorRewiredActions.CreateAndCancel);
                }

                this._deleteInputActive = true;
            }
            else
            {
                if (this._deletionAudioInProgress)
                {
                    AudioManager.StopAudioEvent(ref _deletionProcessEvt);
                    this._deletionAudioInProgress = false;
                }
                
                // Releasing the button re-arms deletion for the next hold.
                this._deleteInputHalt = false;
            }

            if (Singleton<LevelEditorInputPriorityController>.Instance.GetButtonUp(this._coreBehaviours.GetRewiredPlayer(), LevelEditorRewiredActions.CreateAndCancel, LevelEditorInputPriorityController.Classification.CreateAndDestroy))
            {
                this._deleteInputActive = false;
                
                inst.NavigationUIController.ResetInputTimerForAction(LevelEditorRewiredActions.CreateAndCancel);
            }
            
            // Runs every frame, keeping the manager's array in step with the set.
            this.OnSelectionChanged();

            return this._deleteInputActive;
        }

        /// <summary>
        /// Clears the input latches once their buttons are released, so the next press is read
        /// fresh.
        /// </summary>
        private void HandleInputReleased()
        {
            if (Singleton<LevelEditorInputPriorityController>.Instance.GetButtonUp(this._coreBehaviours.GetRewiredPlayer(), LevelEditorRewiredActions.PositionAndClearCancel, LevelEditorInputPriorityController.Classification.CreateAndDestroy))
            {
                this._cancelInputActive = false;
                this._clearInput = false;
                
                this._justClosedRadialMenu = false;
                
                this._advancedRotateInput = false;
            }
            
            // Releasing action 212 also ends the wait set after gizmo rotation.
            if (Singleton<LevelEditorInputPriorityController>.Instance.GetButtonUp(this._coreBehaviours.GetRewiredPlayer(), 212, LevelEditorInputPriorityController.Classification.CreateAndDestroy))
            {
                this._advancedRotateInput = false;
            }
            
            if(this._cloneInput && Singleton<LevelEditorInputPriorityController>.Instance.GetButtonUp(this._coreBehaviours.GetRewiredPlayer(), LevelEditorRewiredActions.MoveVerticalAction, LevelEditorInputPriorityController.Classification.ObjectManipulation))
            {
                this._cloneInput = false;
            }

            // The placement-attempt block lasts until neither the select button nor select-object
            // input is held.
            if (this._attemptedToPlaceSelection)
            {
                if (!this._coreBehaviours.GetRewiredPlayer().GetControllerOrMouseButtonOrSelectedObject())
                {
                    this._attemptedToPlaceSelection = false;
                }
            }
        }

        /// <summary>
        /// Deletes the given objects, or the selection when none are given. Deletable objects are
        /// collected once each, the selection is cleared without an undo entry so objects are
        /// unparented and lose collider exceptions first, and then deletion runs.
        /// </summary>
        private void DeleteSelectedObjects(IEnumerable<LevelEditorPlaceableObject> listToDelete = null)
        {
            listToDelete = listToDelete ?? this._selectedGameObjects;

            this._objectsToDelete.Clear();

            foreach(var objectToDelete in listToDelete)
            {
                if (objectToDelete.IsNotNull())
                {
                    if (objectToDelete.CanBeDeleted() && !this._objectsToDelete.Contains(objectToDelete))
                    {
                        this._objectsToDelete.Add(objectToDelete);
                    }
                }
            }

            // With several wall segments, deletion is split by parent wall; segments s1 and s2 of
            // one wall and s3 of another give two deletion runs, [s1, s2] and [s3], each with its
            // own start and finish records.
            if (WallDeletionMode && _objectsToDelete.Count > 1)
            {
                Dictionary<LevelEditorPlaceableObject, List<LevelEditorPlaceableObject>> parentToChildrenMap =
                    new Dictionary<LevelEditorPlaceableObject, List<LevelEditorPlaceableObject>>();
                foreach (var objectToDelete in _objectsToDelete)
                {
                    if (parentToChildrenMap.TryGetValue(objectToDelete.ParentObject, out var children))
                    {
                        children.Add(objectToDelete);
                    }
                    else
                    {
                        var newChildren = new List<LevelEditorPlaceableObject>();
                        newChildren.Add(objectToDelete);
                        parentToChildrenMap.Add(objectToDelete.ParentObject, newChildren);
                    }
                }
                
                // Clear selection but don't add to undo stack
                ClearSelection(0);
                
                foreach (var parentObj in parentToChildrenMap)
                {
                    this.DeleteCall(parentObj.Value);
                }
            }
            else
            {
                // Clear selection but don't add to undo stack
                ClearSelection(0);

                DeleteCall(this._objectsToDelete);   
            }

            this._objectsToDelete.Clear();
            
            this.OnSelectionChanged();
        }

        /// <summary>
        /// Deletes in reverse list order with one delete sound. The last index carries DeleteStart
        /// and index 0 carries DeleteFinish, so three objects run i=2 with start, i=1 with neither,
        /// i=0 with finish, and a single object carries both.
        /// </summary>
        private void DeleteCall(List<LevelEditorPlaceableObject> objects)
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeItemDelete);

            for (int i = objects.Count - 1; i >= 0; --i)
            {
                // Only record the first deletion, otherwise it's a nightmare.
                // Nightmare: select things after the deletion happened after canceling, everything will duplicate.
                this._coreBehaviours.HandleDeleteObject(objects[i], true, (i == 0 ? (int) RecordObjectOptions.DeleteFinish : 0)
                        | (i == objects.Count - 1 ? (int) RecordObjectOptions.DeleteStart : 0)
                        | (int) RecordObjectOptions.DeselectEmphasisPresetMaterial);
            }
        }

        /// <summary>
        /// True only when every selected object and every attached fillet can be placed where it
        /// is; an empty selection with no fillets passes.
        /// </summary>
        private bool CanPlaceSelection()
        {
            foreach (var obj in this._selectedGameObjects)
            {
                if (!this._coreBehaviours.CanPlaceSelectedObject(obj))
                {
                    return false;
                }
            }
            
            // It's important to check both fillets selection as well
            foreach (var fille in _attachedFilletsInSelection)
            {
                if (!this._coreBehaviours.CanPlaceSelectedObject(fille.Placeable))
                {
                    return false;
                }
            }

            return true;
        }
        
        /// <summary>
        /// While carrying, recolours the selection and fillets valid or invalid; allErrorState is
        /// true when every object can be placed. Outlines change only when validity flips or a
        /// retest is forced.
        /// </summary>
        private void HandleObjectOutline()
        {
            if (this._isPlacing)
            {
                bool allErrorState = this.CanPlaceSelection();

                if (this._retestHighlight || (this._prevSelAllValid != allErrorState))
                {
                    var col = allErrorState
                        ? LevelEditorOutlineManager.Instance.ColorInHandAndValid
                        : LevelEditorOutlineManager.Instance.ColorInHandAndInvalid;

                    foreach (var obj in this._selectedGameObjects)
                    {
                        this.HighlightObject(obj, false, col, true);
                    }
                    
                    foreach (var fillet in _attachedFilletsInSelection)
                    {
                        this.HighlightObject(fillet.Placeable, false, col, true);
                    }
                    this._retestHighlight = false;
                }

                this._prevSelAllValid = allErrorState;
            }
        }

        /// <summary>
        /// Handles the invert selection option. Flips whether an object is selected or not.
        /// </summary>
        private void HandleUnselect()
        {
            if (this._isPlacing)
                return;
            
            // A fresh press unselects whatever is under the reticle, including an object whose
            // parent is the selected entry.
            if (_coreBehaviours.GetRewiredPlayer().GetButtonDown(LevelEditorRewiredActions.PositionAndClearMultiSelect) && this._lastSelectFrame != Time.frameCount)
            {
                // Uses the filtered hover object, so in normal mode the parent of a hovered child
                // is what gets removed.
                var obj = this._currentValidMultiselectObject;
                
                if(obj.IsNotNull() && this.ContainsInSelection(obj))
                {
                    AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorCancel);
            
                    this.RemoveFromSelection(obj, (int) RecordObjectOptions.MultiselectUnselect);
                    this.UpdateMultiSelectHints();
                }
                else if(obj.IsNotNull() && obj.ParentObject.IsNotNull() && this.ContainsInSelection(obj.ParentObject))
                {
                    AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorCancel);
                    
                    this.RemoveFromSelection(obj.ParentObject, (int) RecordObjectOptions.MultiselectUnselect);
                    this.UpdateMultiSelectHints();
                }
            }
        }
        
        /// <summary>
        /// Checks stock-limited items the clone would use, counted per owner data. For example,
        /// three selected objects of one owner with two remaining stock count 1 and 2, then fail at
        /// 3, showing the stock message; objects not using stock are skipped. Each count is
        /// compared with the remaining stock reported for that object.
        /// </summary>
        private bool CanAffordSelectionStockForClone(bool displayHudError = true)
        {
            var manager = LevelEditorManager.Instance;
            
            PlaceableObjectCostHandler costHandler = null;
            
            this._stockTracker.Clear();
            
            foreach (var obj in this._selectedGameObjects)
            {
                if (obj.IsNotNull())
                {
                    costHandler = obj.GetCostHandler();

                    if (costHandler.UseStock)
                    {
                        if (this._stockTracker.TryGetValue(obj.ObjectData.Owner, out int stockCount))
                        {
                            ++stockCount;

                            if (stockCount > costHandler.GetRemainingStockCount(obj))
                            {
                                if (displayHudError)
                                    manager.UI.DisplayHudMessage("CannotCloneStock");
                                
                                return false;
                            }

                            this._stockTracker[obj.ObjectData.Owner] = stockCount;
                        }
                        else
                        {
                            if (1 > costHandler.GetRemainingStockCount(obj))
                            {
                                if (displayHudError)
                                    manager.UI.DisplayHudMessage("CannotCloneStock");
                                
                                return false;
                            }
                            this._stockTracker.Add(obj.ObjectData.Owner, 1);
                        }
                    }
                }
            }
            
            return true;
        }

        private bool CanAffordSelectionCostForClone(bool displayHudError = true)
        {
            var manager = LevelEditorManager.Instance;
            
            // The selection's cost check is delegated to the manager with a null argument.
            if (!manager.CanAffordSelectionCost(null))
            {
                if (displayHudError)
                    manager.UI.DisplayHudMessage("CannotCloneBudget");
                
                return false;
            }

            return true;
        }

        private bool CanAffordSelectionStockAndCostForClone(bool displayHudError = true)
        {
            // Stock is checked first; if it fails, the cost check is skipped, so at most one HUD
            // message appears.
            return this.CanAffordSelectionStockForClone(displayHudError) 
                   && this.CanAffordSelectionCostForClone(displayHudError);
        }

        /// <summary>
        /// Drops clone bookkeeping and placement flags after a clone could not proceed, forcing an
        /// outline retest.
        /// </summary>
        private void ResetClone()
        {
            this._clonedSelection.Clear();

            this._isPlacing = false;
            this._isPlacingClone = false;
            this._retestHighlight = true;
            
            this._cloneInput = false;
            
            this.OnSelectionChanged();
        }

        private void HandleCloneSelection(bool cloneStamp = false)
        {
            // No cloning while carrying or in wall deletion mode.
            if (_isPlacing || WallDeletionMode)
                return;
            
            if (this._coreBehaviours.GetRewiredPlayer().GetButtonDown(LevelEditorRewiredActions.MoveVerticalAction) || cloneStamp)
            {
                // A press needs something selected; a stamp after placement skips the test.
                if(!cloneStamp && this._selectedGameObjects.Count == 0)
                    return;
                
                if (!CanAffordSelectionStockAndCostForClone())
                {
                    ResetClone();
                    return;
                }

                // Cloning waits on per-object clone coroutines, so it runs on the AsyncFileHelper
                // singleton's coroutine runner.
                Singleton<AsyncFileHelper>.Instance.StartCoroutine(CloneSelectionCoroutine(cloneStamp));
            }
        }

        /// <summary>
        /// Clones the selection and picks the clones up. Each object is cloned in turn with its
        /// attached fillets frozen; on any failure the clones made so far are deleted and state is
        /// restored. On success snaps and transmitter links are copied, the originals are swapped
        /// for the clones moved by a clamped offset, and placement starts with a clone as pivot.
        /// </summary>
        private IEnumerator CloneSelectionCoroutine(bool cloneStamp)
        {
            var manager = LevelEditorManager.Instance;
            // A clone already in progress blocks a second one; IsCloning also stops HandleInput
            // entering explore mode meanwhile.
            if (manager.IsCloning)
            {
                yield break;
            }

            manager.IsCloning = true;
            manager.Camera.Controller.CanRotate = false;
            manager.Camera.Controller.CanZoom = false;

            var currentState = (LevelEditorStateReticleBase) manager.CurrentState;
            var allClonesSuccessful = true;
            
            this._clonedSelection.Clear();
            this._transmittersAndReceivers.Clear();

            // A press clone looks for the hovered object's index afresh; a stamp clone keeps the
            // previous one.
            if (!cloneStamp)
            {
                this._cloneIndex = -1;
            }
            HashSet<LevelEditorFillet> dnrFillets = new HashSet<LevelEditorFillet>();
            Dictionary<LevelEditorPlaceableObject, LevelEditorPlaceableObject> origToClone = new Dictionary<LevelEditorPlaceableObject, LevelEditorPlaceableObject>(_selectedGameObjects.Count);
            for (int i = 0; i < this._selectedGameObjects.Count; i++)
            {
                LevelEditorPlaceableObject obj = this._selectedGameObjects.ElementAt(i);
                if (obj.IsNotNull())
                {
                    foreach (var fillet in LevelEditorFillet.GetAttachedFillets(obj.FloorGroupMainOrSelf()))
                    {
                        // Fillets attached to originals are marked not to refresh while clones
                        // appear; CleanUpRefreshFillets clears the mark on both exit paths.
                        fillet.DoNotRefresh = true;
                        dnrFillets.Add(fillet);
                    }

                      if (!cloneStamp && this._currentValidMultiselectObject == obj)
                     {
                         this._cloneIndex = i;
                     }

                     MonoBehaviorExtensions.Coroutine<LevelEditorPlaceableObject> CloneObjectCoroutine = Singleton<AsyncFileHelper>.Instance.StartCoroutine<LevelEditorPlaceableObject>(this._coreBehaviours.HandleCloneObjectCoroutine(obj, true));
                     // Waits for each object's clone before starting the next, so clones come back
                     // in selection order.
                     yield return CloneObjectCoroutine.Routine;
                     var clonedObj = CloneObjectCoroutine.Value;

                     if (clonedObj.IsNotNull())
                     {
                         _clonedSelection.Add(clonedObj);
                         origToClone[obj] = clonedObj;
                     }
                     else
                     {
                         allClonesSuccessful = false;
                     }
                }
            }

            var cloneOffset = currentState.GetCloneOffset();
            // The offset is clamped once per selected object, each call starting from the previous
            // result, so it ends up fitting the map bounds check for every object in turn.
            foreach (var obj in _selectedGameObjects)
            {
                cloneOffset = _coreBehaviours.GetReticleMovement().KeepReticleInMapBounds(cloneOffset,
                    LevelEditorStateReticleBase.ReticleMode.ObjectSelected,
                    obj.GetWorldSpaceAxisAlignedBounds(), out _);
            }

            if (!allClonesSuccessful)
            {
                this.DeleteSelectedObjects(this._clonedSelection);
                manager.Camera.Controller.CanRotate = true;
                manager.Camera.Controller.CanZoom = true;

                this.ResetClone();
                
                manager.IsCloning = false;
 
                CleanUpRefreshFillets(dnrFillets);
                
                yield break;
            }

            CloneSnappingRelationships(origToClone);

            // Indices are read from the originals while they are still the selection.
            this.RecordTransmitterAndReceiverConnectionIndexes();

            // Clearing without an undo entry fills _previousSelection with the originals in order;
            // the clones are then recorded as one AddClonedObjects change.
            this.ClearSelection(0);
            LevelEditorManager.Instance.SelectionChange(this._clonedSelection.ToList(), (int) RecordSelectionOptions.AddClonedObjects);
            
            foreach (var clone in this._clonedSelection)
            {
                clone.transform.position += cloneOffset;
                this.AddToSelection(clone, 0, false);
            }
            // Reticle and camera move by the same offset as the clones, so the clones appear under
            // the reticle where the originals were.
            var reticlePos = _coreBehaviours.GetReticlePosition() + cloneOffset;
            this._coreBehaviours.SetReticlePosition(reticlePos);

            manager.Camera.Controller.Move(cloneOffset);
            this.RelinkTransmittersAndReceivers();
            
            AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeItemDuplicate);

            this._isPlacing = true;
            this._isPlacingClone = true;
            this._retestHighlight = true;

            if (!cloneStamp)
            {
                this._cloneInput = true;
            }
            
            // Starts carrying at once, with the clone at _cloneIndex as pivot when one was
            // recorded.
            this.HandleTogglePlacement(true);

            this.OnSelectionChanged();
            
            manager.IsCloning = false;
            manager.Camera.Controller.CanRotate = true;
            manager.Camera.Controller.CanZoom = true;

            foreach (var kvp in origToClone)
            {
                LevelEditorPlaceableObject orig = kvp.Key;
                LevelEditorPlaceableObject clone = kvp.Value;
                // A fillet is cloned only from its A side and only when its B side was cloned too,
                // so each fillet between two cloned objects is copied once.
                foreach (var fillet in LevelEditorFillet.GetAttachedFillets(orig.FloorGroupMainOrSelf()))
                {
                    if (orig == fillet.PlaceableA.FloorGroupRootOrSelf() &&
                        origToClone.TryGetValue(fillet.PlaceableB.FloorGroupRootOrSelf(), out var cloneB) &&
                        cloneB.IsNotNull())
                    {
                        LevelEditorFillet filletClone = LevelEditorFillet.AddFilletClone(fillet,
                            clone.FloorGroupMainOrSelf(),
                            cloneB.FloorGroupMainOrSelf());
                        if (filletClone.IsNotNull())
                        {
                            filletClone.EnsureFilletPlaceableActive(true);
                            _attachedFilletsInSelection.Add(filletClone);
                        }
                    }
                }
            }
            
            this.SetShadowProjectorObjects();
            
            CleanUpRefreshFillets(dnrFillets);
            
            // Yields one more frame before the coroutine ends.
            yield return null;
        }

        /// <summary>
        /// Lifts the do-not-refresh mark from every fillet frozen during cloning.
        /// </summary>
        internal static void CleanUpRefreshFillets(HashSet<LevelEditorFillet> levelEditorFillets)
        {
            foreach (var fillet in levelEditorFillets)
            {
                fillet.DoNotRefresh = false;
            }
        }

        /// <summary>
        /// Copies snap links and snap exceptions among the clones, dropping links to anything not
        /// cloned. If A is snapped to B and C but only A and B are cloned, A's clone ends up
        /// snapped to B's clone only.
        /// </summary>
        private void CloneSnappingRelationships(Dictionary<LevelEditorPlaceableObject, LevelEditorPlaceableObject> origToClone)
        {
            foreach (var kvp in origToClone)
            {
                LevelEditorPlaceableObject orig = kvp.Key;
                LevelEditorPlaceableObject clone = kvp.Value;
                
                clone.ClearSnappedWith();
                foreach (var snappedWith in orig.SnappedWith)
                {
                    if (origToClone.TryGetValue(snappedWith, out var cloneSnap))
                    {
                        clone.AddToSnappedWith(cloneSnap);
                    }
                }
                
                clone.RemoveAllSnapExceptions();
                foreach (var origException in orig.SnapExceptions)
                {
                    if (origToClone.TryGetValue(origException, out var cloneException))
                    {
                        clone.AddSnapExceptions(cloneException);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds transmitter links on the clones from the recorded indices. For each transmitter
        /// index, the clone at that position in the current selection has all its receivers
        /// unlinked, then links the clones at the receiver positions; the original transmitter at
        /// the same position in _previousSelection is unlinked from those clones first.
        /// </summary>
        private void RelinkTransmittersAndReceivers()
        {
            if (_transmittersAndReceivers.Count <= 0)
                return;
            
            for (int i = 0; i < _transmittersAndReceivers.Keys.Count; ++i)
            {
                int transmitterIndex = _transmittersAndReceivers.Keys.ElementAt(i);
                LevelEditorPlaceableObject transmitterObject = this._selectedGameObjects.ElementAt(transmitterIndex);
                if (transmitterObject.IsNull())
                {
                    continue;
                }

                LevelEditorTransmitter transmitter = transmitterObject.GetComponent<LevelEditorTransmitter>();
                if (transmitter.IsNull())
                {
                    continue;
                }
                
                transmitter.UnlinkAllReceivers();

                var receiversIndex = _transmittersAndReceivers.Values.ElementAt(i);

                for (int j = 0; j < receiversIndex.Count; ++j)
                {
                    int receiverIndex = receiversIndex.ElementAt(j);
                    LevelEditorPlaceableObject receiverObject = this._selectedGameObjects.ElementAt(receiverIndex);
                    if (receiverObject.IsNull())
                    {
                        continue;
                    }

                    LevelEditorActiveObjectBase[] objects = receiverObject.AllActiveObjects;

                    // if the original had transmitter and receivers, we may need to make sure to unlink them
                    LevelEditorPlaceableObject transmitterOriginalObject = this._previousSelection.ElementAt(transmitterIndex);

                    if(transmitterOriginalObject.IsNotNull())
                    {
                        var originalTransmitter = transmitterOriginalObject.GetComponent<LevelEditorTransmitter>();

                        if(originalTransmitter.IsNotNull())
                        {
                            originalTransmitter.UnlinkReceiver(objects);
                        }
                    }

                    transmitter.LinkReceiver(objects);
                }
            }
        }

        private void RecordTransmitterAndReceiverConnectionIndexes()
        {
            // cloned selections aren't exactly in the same order so we need to capture the relationship between
            // idx of transmitter and its receivers
            for (int i = 0; i < this._selectedGameObjects.Count; ++i)
            {
                LevelEditorPlaceableObject obj = this._selectedGameObjects.ElementAt(i);
                if (obj.IsNull())
                {
                    continue;
                }

                // Only objects that can broadcast and carry a transmitter component get an entry.
                if (!obj.CanBroadcast())
                {
                    continue;
                }

                LevelEditorTransmitter transmitter = obj.GetComponent<LevelEditorTransmitter>();
                if (transmitter.IsNull())
                {
                    continue;
                }

                List<int> receiversIdx = new List<int>();

                foreach (var receiver in transmitter.Receivers)
                {
                    if (receiver.IsNull())
                    {
                        continue;
                    }

                    // Receivers outside the selection are not recorded, so clones link only to
                    // cloned receivers.
                    if (!_selectedGameObjects.Contains(receiver._placeableObject))
                    {
                        continue;
                    }

                    for (int j = 0; j < this._selectedGameObjects.Count; ++j)
                    {
                        LevelEditorPlaceableObject receiverObj = this._selectedGameObjects.ElementAt(j);
                        if (i == j) //don't need a transmitter to receive itself
                        {
                            continue;
                        }

                        if (receiverObj != receiver._placeableObject)
                        {
                            continue;
                        }
                        
                        receiversIdx.Add(j);
                    }
                }

                // An entry is added even when no receivers matched. For example, selection order
                // [T, X, R] with T linked to R records {0: [2]}.
                this._transmittersAndReceivers.Add(i, receiversIdx);
            }
        }

        /// <summary>
        /// Handles the pick-up and put-down press. A pick-up is carried out here; a put-down only
        /// returns true so HandleInput queues it for the next frame. startedClone forces a pick-up
        /// of freshly made clones without a press.
        /// </summary>
        private bool HandleTogglePlacement(bool startedClone = false)
        {
            if (this._queuedPlace)
            {
                // The queued put-down already took this frame's press.
                this._queuedPlace = false;
                return false;
            }
            if (this._justSelected)
            {
                this._justSelected = false;
                return false;
            }

            // A press counts while carrying, or when hovering a selected object outside wall
            // deletion mode.
            bool canMultiSelect = this._isPlacing || this._isPlacingClone || (this.GetSelectionCount() > 0 && this._selectedGameObjects.Contains(this._currentValidMultiselectObject) && !WallDeletionMode);
            
            if (startedClone || (canMultiSelect && this._coreBehaviours.GetRewiredPlayer().GetControllerOrMouseButtonDownOrSelectObjectDown()))
            {
                // Refused when nothing is selected, during gizmo rotation, or when putting down
                // while the last placement check failed.
                if (!startedClone && ((!(this.GetSelectionCount() > 0 && !this._advancedRotate)) || (!this._togglePlace && !this._prevSelAllValid)))
                {
                    return false;
                }

                this._togglePlace = !this._togglePlace;

                if (startedClone || !this._togglePlace)
                {
                    AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeItemSelect);
                    // get pivot from selection if object not selected by mouse
                    LevelEditorPlaceableObject obj = null;
                    LevelEditorPlaceableObject parentObj = null;
                    
                    // For a clone, the pivot is the clone at the hovered original's position in
                    // the selection.
                    if (startedClone && _cloneIndex != -1 && GetSelectionCount() > _cloneIndex)
                    {
                        obj = this._selectedGameObjects.ElementAt(_cloneIndex);
                    }

                    if (obj.IsNull())
                    {
                        obj = this.GetPivotFromSelection();
                    }

                    if (obj.IsNull())
                        return false;
                    
                    // A child object is replaced by its parent, so the pivot is the parent
                    // whenever one exists.
                    parentObj = obj.ParentObject;
                    if (parentObj.IsNotNull())
                    {
                        obj = parentObj;
                    }
                    
                    if (obj.IsNotNull())
                    {
                        this._selectionPivot = obj;
                        this._selectionPivotStartPos = this._selectionPivot.transform.position;
                        
                        this._coreBehaviours.SetSelectedObject(this._selectionPivot, true, false);
                    
                        LevelEditorManager.Instance.SetSelectedObjectsCostHighlight();
                        
                        // override camera focus
                        if (LevelEditorManager.Instance.GetAdvancedConfig().CentreSelectOn)
                        {
                            this._coreBehaviours.GetLevelEditorCameraController()
                                .SetFocusPosition(obj.transform.position, LevelEditorManager.Instance.ReticleLerpTime);
                        }

                        this.UpdatePivotUI(this._selectionPivot.transform, LevelEditorOutlineManager.Instance.ColorInHandAndValid);

                        this._preMoveSelectionData.Clear();

                        // Stores each object's offset from the pivot; a pivot starting at (4,0,4)
                        // and an object at (6,1,4) give an offset of (2,1,0). Each object is also
                        // selected, outlined, has its rotation saved for cancel and gets a record.
                        for (var i = 0; i < this._selectedGameObjects.Count; i++)
                        {
                            LevelEditorPlaceableObject multiObj = this._selectedGameObjects.ElementAt(i);
                            
                            var pos = multiObj.transform.position - _selectionPivotStartPos;

                            this._preMoveSelectionData.Add(multiObj, new SelectionData(pos));

                            multiObj.SelectObject();
                            this.HighlightObject(multiObj, false, LevelEditorOutlineManager.Instance.ColorInHandAndValid, true);
                            multiObj.RotationData.AddRotationToPrevious(true);
                            
                            var options = (int) RecordObjectOptions.PlaceStart | (startedClone ? (int) RecordObjectOptions.CloneAsUndo : (int) RecordObjectOptions.MovementAsUndo);
                            // Only the first object in enumeration order carries
                            // PreMovementApplied, so the move is opened once for the whole
                            // selection.
                            options |= (i == 0 ? (int)RecordObjectOptions.PreMovementApplied : 0); // only apply movement for premovement on first object
                            LevelEditorManager.Instance.ObjectChange(multiObj, options, startedClone ? RecordType.Cloned : RecordType.Transformed);
                            multiObj.OnSelectInGameEditor();
                        }

                        foreach (var fillet in _attachedFilletsInSelection)
                        {
                            fillet.EnsureFilletPlaceableActive(true);
                            this.HighlightObject(fillet.Placeable, false, LevelEditorOutlineManager.Instance.ColorInHandAndValid, true);
                        }

                        this.SetShadowProjectorObjects();

                        LevelEditorManager.Instance.NavigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.MultiSelectPlacement);

                        // Set explicitly because the clone path can reach here after the flip made
                        // it true; carrying requires false.
                        this._togglePlace = false;

                        this._isPlacing = true;
                    }
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        private void SetShadowProjectorObjects()
        {
            if (this._coreBehaviours.IsNotNull())
            {
                this._coreBehaviours.SetShadowProjectorObjects(EnumerateCollidersOfSelectedObjects());
            }
        }

        /// <summary>
        /// Yields the selected placeables followed by the attached fillets' placeables, evaluated
        /// lazily each time it is enumerated.
        /// </summary>
        private IEnumerable<LevelEditorPlaceableObject> EnumerateCollidersOfSelectedObjects()
        {
            foreach (var obj in this._selectedGameObjects)
            {
                yield return obj;
            }

            foreach (var fillet in this._attachedFilletsInSelection)
            {
                yield return fillet.Placeable;
            }
        }

        private bool IsNotWallObject(LevelEditorPlaceableObject obj)
        {
            return !LevelEditorWallController.IsWallItem(obj);
        }

        /// <summary>
        /// Returns the non-null selected object nearest the selection bounds centre; on equal
        /// distances the first one found is kept.
        /// </summary>
        private LevelEditorPlaceableObject GetCentermostPlacementObjectFromSelection()
        {
            Vector3 cen = GetCentroid();
            float dist = float.MaxValue;
            LevelEditorPlaceableObject ret = null;

            foreach (var obj in this._selectedGameObjects)
            {
                if (obj.IsNotNull())
                {
                    float objDist = Vector3.Distance(cen, obj.transform.position);
                    if (objDist < dist)
                    {
                        dist = objDist;
                        ret = obj;
                    }

                }
            }

            return ret;
        }

        /// <summary>
        /// Encapsulates the world-space bounds of every non-null selected object, starting from the
        /// first enumerated one; an empty selection gives zero-size bounds at the reticle. For
        /// example, x ranges 0 to 2 and 4 to 6 give 0 to 6 with centre 3.
        /// </summary>
        public Bounds GetSelectionBounds()
        {
            Bounds ret = new Bounds(_coreBehaviours.GetReticlePosition(), Vector3.zero);

            if (!(this._selectedGameObjects.Count > 0))
            {
                // empty bounds at reticle position
                return ret;
            }
            
            using (var it = _selectedGameObjects.GetEnumerator())
            {
                if (it.MoveNext() && it.Current.IsNotNull())
                {
                    ret = it.Current.GetWorldSpaceAxisAlignedBounds();
                    while (it.MoveNext())
                    {
                        if (it.Current.IsNotNull())
                        {
                            ret.Encapsulate(it.Current.GetWorldSpaceAxisAlignedBounds());   
                        }
                    }
                }
            }
            
            return ret;
        }

        private Vector3 GetCentroid()
        {
            Bounds bounds = GetSelectionBounds();
            return bounds.center;
        }

        /// <summary>
        /// Attempts to return the object currently in the 2D reticle if it is selected. Otherwise it
        /// returns the object in the selection that is centermost to get the pivot object we need
        /// to make transitioning to multi-select behave properly.
        /// </summary>
        private LevelEditorPlaceableObject GetPivotFromSelection()
        {
            LevelEditorPlaceableObject result = this._coreBehaviours.GetObjectCurrentlyIn2DReticle();
            if (result.IsNotNull())
            {
                var parentResult = result.ParentObject;
                if (this.ContainsInSelection(result))
                {
                    return result;
                }
                else if (parentResult.IsNotNull() && this.ContainsInSelection(parentResult))
                {
                    // Returns the hovered child, not its parent; HandleTogglePlacement promotes it
                    // to the parent.
                    return result;
                }
                else
                {
                    // A hovered object outside the selection loses its outline, since it will not
                    // be the pivot.
                    result.SetOutlined(false, default, !WallDeletionMode, !WallDeletionMode);
                }
            }

            result = this.GetCentermostPlacementObjectFromSelection();
            if (result.IsNotNull()) return result;

            result = (this._selectedGameObjects.Count > 0) ? _selectedGameObjects.First() : null;
            if (result.IsNotNull()) return result;
            
            return null;
        }

        /// <summary>
        /// Runs only while carrying. A click during gizmo rotation confirms it; otherwise held tilt
        /// and rotate buttons, paced by one synced button, rotate the selection in gizmo mode, the
        /// AdvancedMenu button enters gizmo mode, and the reset button restores original rotations.
        /// </summary>
        private void HandleMultiSelectRotation()
        {
            if(!this._isPlacing)
                return;

            var selectedObj = this._coreBehaviours.GetSelectedObject();

            if (selectedObj.IsNull() || selectedObj.Helper.IsNull())
                return;

            if (this._advancedRotate && this._coreBehaviours.GetRewiredPlayer().GetControllerOrMouseButtonDownOrSelectObjectDown())
            {
                // while in advanced gizmo rotation confirm advanced settings
                AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeRotationConfirm);
                
                //re-enable controls
                this.ResetRotationGizmos();
                this.UpdateMultiSelectHints();
            }
            else
            {
                //check if previously synced input is still held (so it's the same)
                if (this._cachedSyncRotationInput >= 0 && !Singleton<LevelEditorInputPriorityController>.Instance.GetButton(this._coreBehaviours.GetRewiredPlayer(), this._cachedSyncRotationInput, LevelEditorInputPriorityController.Classification.ObjectManipulation))
                {
                    this._cachedSyncRotationInput = -1;
                }
                //if nothing is synced
                if (this._cachedSyncRotationInput < 0)
                {
                    //look for any holding rotation
                    foreach (var i in this._reticleTiltAndRotateActions)
                    {
                        if (Singleton<LevelEditorInputPriorityController>.Instance.GetButton(this._coreBehaviours.GetRewiredPlayer(), i, LevelEditorInputPriorityController.Classification.ObjectManipulation))
                        {
                            //if any rotation input is held - sync to it (cache it)
                            this._cachedSyncRotationInput = i;
                            break;
                        }
                    }
                }
                //if there's anything to sync with
                bool held = this._cachedSyncRotationInput >= 0 && Singleton<LevelEditorInputPriorityController>.Instance.GetButtonRepeating(this._coreBehaviours.GetRewiredPlayer(), this._cachedSyncRotationInput, LevelEditorInputPriorityController.Classification.ObjectManipulation);


                // Not while the clone press is still held, and not when already in gizmo mode.
                if (!this._cloneInput && !this._advancedRotate && Singleton<LevelEditorInputPriorityController>.Instance.GetButton(this._coreBehaviours.GetRewiredPlayer(), LevelEditorRewiredActions.AdvancedMenu, LevelEditorInputPriorityController.Classification.ObjectManipulation))
                {
                    AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeRotationEnter);

                    //disable controls when showing gizmo
                    LevelEditorManager.Instance.NavigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.MultiSelectAdvancedRotate, this._selectionPivot);
                    this._coreBehaviours.GetSelectedObject().Helper.ShowRotationGizmo(this._coreBehaviours.GetSelectedObject().RotationData);

                    foreach (var multiObj in this._selectedGameObjects)
                    {
                        // Saves each object's current rotation so a cancel can return to it.
                        multiObj.RotationData.AddRotationToPrevious(false);
                    }

                    this._advancedRotate = true;
                }
                else if (_advancedRotate)
                {
                    //only process buttons if any button is held
                    if (held)
                    {
                        this.TryToRotateSelection(LevelEditorHelper.RotationDirection.TiltUp, LevelEditorRewiredActions.ReticleTiltUp);
                        this.TryToRotateSelection(LevelEditorHelper.RotationDirection.TiltDown, LevelEditorRewiredActions.ReticleTiltDown);
                        this.TryToRotateSelection(LevelEditorHelper.RotationDirection.TiltLeft, LevelEditorRewiredActions.ReticleTiltLeft);
                        this.TryToRotateSelection(LevelEditorHelper.RotationDirection.TiltRight, LevelEditorRewiredActions.ReticleTiltRight);
                        this.TryToRotateSelection(LevelEditorHelper.RotationDirection.RotateLeft, LevelEditorRewiredActions.ReticleRotateLeft);
                        this.TryToRotateSelection(LevelEditorHelper.RotationDirection.RotateRight, LevelEditorRewiredActions.ReticleRotateRight);
                        //update gizmo only if a rotation was applied
                        if (!_cachedRotateDirections.IsNullOrEmpty())
                        {
                            this._coreBehaviours.GetSelectedObject().Helper.RotateRotationGizmo(this._coreBehaviours.GetSelectedObject().RotationData, this._advancedRotate, _cachedRotateDirections.ToArray());                            
                        }
                    }

                    if (Singleton<LevelEditorInputPriorityController>.Instance.GetButtonDown(this._coreBehaviours.GetRewiredPlayer(), LevelEditorRewiredActions.AdvancedResetRotation, LevelEditorInputPriorityController.Classification.ObjectManipulation))
                    {
                        //when resetting all rotations - show gizmo for the pivot only
                        this.RotateSelection(LevelEditorHelper.RotationDirection.MultiselectReset);
                        this._coreBehaviours.GetSelectedObject().Helper.RotateRotationGizmo(this._coreBehaviours.GetSelectedObject().RotationData, true, new[] { LevelEditorHelper.RotationDirection.MultiselectReset });
                    }
                }
            }
        }

        
        /// <summary>
        /// Handle Rotation input method
        /// </summary>
        /// <param name="direction">Rotation direction we want to apply to.</param>
        /// <param name="rewiredAction">Rewired action enum.</param>
        private bool TryToRotateSelection(LevelEditorHelper.RotationDirection direction, int rewiredAction)
        {
            // Rotates once if the button is held and keeps _cachedRotateDirections as the set of
            // held directions, adding without duplicates and removing on release.
            if (Singleton<LevelEditorInputPriorityController>.Instance.GetButton(this._coreBehaviours.GetRewiredPlayer(), rewiredAction, LevelEditorInputPriorityController.Classification.ObjectManipulation))
            {
                this.RotateSelection(direction);
                if (!_cachedRotateDirections.Contains(direction)) _cachedRotateDirections.Add(direction);
                return true;
            }
            else
            {
                _cachedRotateDirections.Remove(direction);
                return false;
            }
        }
        
        /// <summary>
        /// Disables rotation gizmos
        /// </summary>
        private void ResetRotationGizmos()
        {
 
            // Returns without changing anything when there is no carried object with a helper.
            if (this._coreBehaviours.IsNull() || this._coreBehaviours.GetSelectedObject().IsNull() || this._coreBehaviours.GetSelectedObject().Helper.IsNull()) return;
 
            //enable controls and hide gizmo
            this._coreBehaviours.GetSelectedObject().Helper.HideRotationGizmo();
            this._advancedRotate = false;
        }

        /// <summary>
        /// Rotates the current selection.
        /// </summary>
        /// <param name="direction">Rotation Direction</param>
        /// <param name="isCancelling">Whether or not we are cancelling. If so, we rotate to the previous rotation as opposed to original.</param>
        private void RotateSelection(LevelEditorHelper.RotationDirection direction, bool isCancelling = false)
        {
            if (this._selectionPivot.IsNull())
                return;
            
            this._predictiveRotationSet.Clear();
            
            foreach (var obj in this._selectedGameObjects)
            {
                if (obj.IsNotNull() && obj != this._selectionPivot && this._preMoveSelectionData.TryGetValue(obj, out var data))
                {
                    var objTrans = obj.transform;
                    
                    objTrans.position = this._selectionPivot.transform.position + data.modifiedData.position;

                    data.previousParent = objTrans.parent;

                    //filter rotation for any object with restrictions in angle, it needs to be moved separately instead
                    //of parented so we can verify the angle
                    if (obj.HasAnyRestrictedRotation())
                    {
                        var tempParentObject = new GameObject("PredictiveRotator");
                        this._predictiveRotationSet.Add(System.Tuple.Create(tempParentObject, obj));

                        Transform tempParent = tempParentObject.transform;
                        tempParent.position = objTrans.position;
                        
                        tempParent.parent = this._selectionPivot.transform;
                    }
                    else
                    {
                        objTrans.parent = this._selectionPivot.transform;
                        obj.RotationHandler.BecameSkewed = false;
                    }
                }
            }

            Vector3 deltaRot = Vector3.zero;
            
            var pivotData = this._selectionPivot.RotationData;
            
            if (direction == LevelEditorHelper.RotationDirection.MultiselectReset)
            {
                // A cancel steps back to the rotation saved when gizmo mode opened; otherwise the
                // original rotation is restored. deltaRot stays zero in this case.
                Vector3 prevRot = isCancelling ? pivotData.GetPreviousRotationAndRemoveFromList() : pivotData.OriginalRotation;
                PlaceableObjectRotationHandler.RevertRotation(pivotData, prevRot);
            }
            else if (this._selectionPivot.IsActionValid(LevelEditorPlaceableObject.Action.Tilt) || PlaceableObjectRotationHandler.IsYRotation(direction))
            {
                deltaRot = this._selectionPivot.RotationHandler.Rotate(pivotData, direction);
            }

            for (var i = this._predictiveRotationSet.Count - 1; i >= 0; --i)
            {
                var parentObject = this._predictiveRotationSet[i].Item1;
                var child = this._predictiveRotationSet[i].Item2;
                // The target is the pivot's turn added to the object's current angles; for example
                // a Y turn of 90 on an object at (0, 45, 0) targets (0, 135, 0).
                var rot = deltaRot + child.RotationData.CurrentRotation;
                
                if (child.IsNotNull() && child.RotationHandler.IsRotationWithinRestrictions(rot))
                {
                    //apply rotation to the original object
                    var data = child.RotationData;
                    if (direction == LevelEditorHelper.RotationDirection.MultiselectReset)
                    {
                        var prevRot = child.transform.rotation;
                        var newRot = isCancelling ? data.GetPreviousRotationAndRemoveFromList() : data.OriginalRotation;
                        PlaceableObjectRotationHandler.RevertRotation(data, newRot);
                        var revertedRot = child.transform.rotation;
                        // For a reset the object's own rotation change is turned into an angle and
                        // axis, and its position swung around the pivot by the same amount before
                        // the reverted rotation is set.
                        var worldDelta = revertedRot * Quaternion.Inverse(prevRot);
                        worldDelta.ToAngleAxis(out float angleX, out Vector3 axisX);
                        child.transform.RotateAround(this._selectionPivot.transform.position, axisX, angleX);
                        child.transform.rotation = revertedRot;
                    }
                    else
                    {
                        PlaceableObjectRotationHandler.SetRotation(data, rot, true);
                        child.transform.position = parentObject.transform.position;
                    }
                }
                else
                {                    
                    //show skewed message when rotation is partial
                    LevelEditorManager.Instance.UI.DisplayHudMessage("SkewedRotation");
                    // A rejected turn leaves the object where it was and marks it skewed, which
                    // breaks its snaps to unskewed objects below.
                    child.RotationHandler.BecameSkewed = true;
                }

                if (parentObject.IsNotNull())
                {
                    UnityEngine.Object.Destroy(parentObject);
                }
            }

            foreach (var obj in this._selectedGameObjects)
            {
                if (obj == this._selectionPivot || !this._preMoveSelectionData.TryGetValue(obj, out var data))
                    continue;

                var objTrans = obj.transform;
                
                var pivotPos = this._selectionPivot.transform.position;
                
                // New offset from the pivot after rotation; later moves use it.
                var diffPosition = objTrans.position - pivotPos;
                
                data.modifiedData.position = diffPosition;

                objTrans.position = pivotPos + data.modifiedData.position;
                
                // Collider bounds are rebuilt while the object is still under the pivot, before
                // its parent is restored.
                obj.BuildColliderBounds();

                objTrans.parent = data.previousParent;
                data.previousParent = null;
            }

            this.SyncTransforms(this._selectedGameObjects);

            UpdateInterSelectionSnapsPostRotate();
            
            this._coreBehaviours.SnapAfterRotation();
        }

        /// <summary>
        /// Breaks snaps between selected objects where one became skewed and the other did not.
        /// Links are collected in the static scratch list and removed from the selected object
        /// after its snap list has been enumerated.
        /// </summary>
        private void UpdateInterSelectionSnapsPostRotate()
        {
            // Check if any inter-selection snaps need to be broken.
            foreach (var selected in _selectedGameObjects)
            {
                if (selected.IsNotNull())
                {
                    foreach (var snapped in selected.SnappedWith)
                    {
                        if (snapped.IsNotNull())
                        {
                            if (selected.RotationHandler.BecameSkewed != snapped.RotationHandler.BecameSkewed)
                            {
                                _brokenSnapsScratchMem.Add(snapped);
                                snapped.RemovedFromSnappedWith(selected);
                                snapped.RemoveSnapExceptions(selected);
                                selected.RemoveSnapExceptions(snapped);
                            }
                        }
                    }

                    foreach (var other in _brokenSnapsScratchMem)
                    {
                        selected.RemovedFromSnappedWith(other);
                    }

                    _brokenSnapsScratchMem.Clear();
                }
            }
        }

        /// <summary>
        /// Syncs the transforms of the given placeable objects.
        /// </summary>
        private void SyncTransforms(IEnumerable<LevelEditorPlaceableObject> placeableObjects, bool updateFillets = true)
        {
            // Not sure if this is necessary but we have history of it happening: SyncTransforms needs to happen before 
            //  fillet logic and UpdatePlaceableUIPositions, assuming they depend on derived values of the syncing
            //  i.e. transform.position and transform.rotation (although UI only uses the positions).
            Physics.SyncTransforms();

            if (_coreBehaviours.IsNotNull())
            {
                _coreBehaviours.RecalculateShadowProjectorBounds();
            }

            var worldUIManager = LevelEditorWorldSpaceUIManager.Instance;

            LevelEditorPlaceableObject[] allSelectedAndAttachedFillets = updateFillets ? this._selectedGameObjects.ToArray() : null;
            if (updateFillets)
            {
                LevelEditorFillet.SyncTransforms(allSelectedAndAttachedFillets);
            }
            
            foreach (var placeableObject in placeableObjects)
            {
                worldUIManager.UpdatePlaceableUIPositions(placeableObject);

                // Fillets are not updated for objects in their spawn bounce.
                if (updateFillets && !placeableObject.SpawnBounceActive)
                {
                    LevelEditorFillet.UpdateFillets(placeableObject, allSelectedAndAttachedFillets);
                }
            }
        }
        
        
        static IEnumerator<LevelEditorObjectCollider> ObjectCollidersForPlaceable(LevelEditorPlaceableObject po)
        {
            using var it = po.ObjectGroupType == LevelEditorPlaceableObject.GroupType.None ? po.ObjectColliders.GetEnumerator() : po.ObjectCollidersWhenGroup.GetEnumerator();
            while (it.MoveNext())
            {
                yield return it.Current;
            }
        }

        /// <summary>
        /// Created once and reused; placed at the origin with identity rotation and unit scale so
        /// parented objects keep their world pose, and kinematic without gravity so physics does
        /// not move it.
        /// </summary>
        private void CreateMultiSelectRigidBodyOwner()
        {
            if (this._multiselectGlobalParent.IsNull())
            {
                this._multiselectGlobalParent = new GameObject("MultiSelectRigidBodyOwner");
                this._multiselectGlobalParent.transform.position = Vector3.zero;
                this._multiselectGlobalParent.transform.rotation = Quaternion.identity;
                this._multiselectGlobalParent.transform.localScale = Vector3.one;
                var rigid = this._multiselectGlobalParent.AddComponent<Rigidbody>();
                rigid.mass = 0.0001f;
                rigid.useGravity = false;
                rigid.isKinematic = true;
            }
        }

        /// <summary>
        /// Children are unparented first so destroying the owner does not take the selected objects
        /// with it.
        /// </summary>
        private void DestroyMultiSelectRigidBodyOwner()
        {
            DisownAllMultiSelectRigidBodyTransforms();
            if (_multiselectGlobalParent.IsNotNull())
            {
                Helpers.SafeDestroy(_multiselectGlobalParent);
            }
        }

        /// <summary>
        /// Unparents every child to the scene root; the children are copied to a list first because
        /// changing a parent while enumerating a Transform's children alters that enumeration. Does
        /// nothing in wall deletion mode.
        /// </summary>
        private void DisownAllMultiSelectRigidBodyTransforms()
        {
            if (this._useSingleRigidBody && this._multiselectGlobalParent.IsNotNull())
            {
                if (!WallDeletionMode)
                {
                    var childrenList = new List<Transform>();
                    foreach (Transform child in _multiselectGlobalParent.transform)
                        childrenList.Add(child);
                    foreach (var child in childrenList)
                        child.parent = null;
                }
            }
        }

        /// <summary>
        /// Unparents only the given objects to the scene root, not to any earlier parent, and not
        /// in wall deletion mode.
        /// </summary>
        private void DisownMultiSelectRigidBodyTransforms(IEnumerable<LevelEditorPlaceableObject> objs)
        {
            if (this._useSingleRigidBody && this._multiselectGlobalParent.IsNotNull())
            {
                if(!WallDeletionMode)
                {
                    foreach (var obj in objs)
                    {
                        obj.transform.parent = null;
                    }   
                }
            }
        }
        
        /// <summary>
        /// Parents the given objects under the owner only while multiselect is active, the owner
        /// exists and wall deletion mode is off.
        /// </summary>
        private void ReparentToMultiSelectRigidBodyOwner(IEnumerable<LevelEditorPlaceableObject> objs)
        {
            if (MultiSelectActiveFlag && this._useSingleRigidBody && this._multiselectGlobalParent.IsNotNull())
            {
                if(!WallDeletionMode)
                {
                    foreach (var obj in objs)
                    {
                        obj.transform.parent = this._multiselectGlobalParent.transform;
                    }
                }
            }
        }
    }
}

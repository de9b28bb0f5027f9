/*
 * Drives the level editor reticle. It tracks the selected placeable, keeps moved objects inside
 * the map bounds and on the grid, and evaluates object-to-object snapping. It also runs a floor
 * painter that drags a drawable across a grid of 4×2×4 cells. Each frame,
 * HandleFloorPainterReticleMovement moves the reticle, HandlePositioningOnGrid moves the object
 * under the reticle's grid cell and flags a resize, and HandleScaleFloorObject turns that offset
 * into a scale for ApplyScaleToFloorObject. HandlePlaceDrawable records a start cell on the first
 * press and places the drawable on the second, while HandleFloorCancel steps back out. Placement,
 * highlighting, deselection and mode-change reactions are virtual hooks left empty here; the
 * reticle and the manager's camera are moved by the same deltas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FMOD.Studio;
using LevelEditor;
using Levels.Obstacles;
using MIVAREX.Utility;
using Rewired;
using ScriptableObjects;
using UnityEngine;
using Albenia.Framework;
using Albenia.Framework.ExtensionMethods;
using Events;
using FG.Common;
using FG.Common.Fraggle;
using FG.Common.LevelEditor.Serialization;
using static FG.Common.LevelEditorManager;

namespace BrisaRa
{
    public class LevelEditorStateReticleBase
    {
        /// <summary>
        /// Modes the reticle can be in; changes go through CurrentReticleMode, which only reacts
        /// when the new value differs from the current one.
        /// </summary>
        public enum ReticleMode
        {
            EmptySpace,
            ObjectSelected,
            AdvancedRotate,
            Hovering,
            Parameters,
            Parameters_Hover,
            Linking,
            Advanced,
            WorldSpaceUI,
            Undo,
            Undo_MultiSelect,
            MultiSelect,
            MovingPlatformPainter,
            RadialMenu
        }

        /// <summary>
        /// Remembers a place or cancel press that arrived while the input priority controller
        /// refused it, so HandlePlaceDrawable or HandleFloorCancel can carry it out on a later call
        /// once the needed classifications can fire.
        /// </summary>
        private enum QueuedDrawableAction
        {
            NONE,
            CANCEL,
            PLACE
        }

        /// <summary>
        /// The declaration order matters: MultiselectBoundsCheck casts these values to int and uses
        /// 0, 1 and 2 as Vector3 component indices.
        /// </summary>
        private enum Axis
        {
            X,
            Y,
            Z
        }

        protected Transform _camera;
        /// <summary>
        /// Set true by the IsPaintingDrawable setter whenever painting is switched off.
        /// </summary>
        protected bool _RetestReticleSelection;
        protected LevelEditorCommonMovingPlatform _currentMovingPlatform;
        /// <summary>
        /// Looping move-up or move-down sound for vertical reticle steps;
        /// HandleFloorPainterReticleMovement restarts it when the direction flips, and
        /// StopDrawableUpDownAudioEvent stops it when the buttons are released.
        /// </summary>
        private EventInstance _moveUpDownAudioEvent;
        protected MaterialPropertyBlock _drawableOutlineMaterialPropertyBlock;
        protected MaterialPropertyBlock _drawableMaterialPropertyBlock;
        protected bool _radialMultiselectOn;
        /// <summary>
        /// Taken from the spawned painter grid in HandleSpawnFloorGrid; HandlePositioningOnGrid
        /// does nothing while it is null.
        /// </summary>
        private BoxCollider _drawablePainterGridBoxCollider;
        /// <summary>
        /// Painter component of the spawned grid; it holds the drag start position that decides
        /// whether a place press starts a drag or finishes one.
        /// </summary>
        private LevelEditorFloorPainter _drawablePainterController;
        
        /// <summary>
        /// Reticle player.
        /// </summary>
        protected Player _rewiredPlayer = null;
        
        /// <summary>
        /// The object currently selected.
        /// </summary>
        protected LevelEditorPlaceableObject _selectedObject = null;
        
        /// <summary>
        /// Drawable settings of the selected object; most floor painter methods dereference it
        /// without a check, so it must be set before they run.
        /// </summary>
        protected LevelEditorDrawableData _selectedObjectDrawableData = null;

        /// <summary>
        /// The global movement of the reticle used for 3D movements.
        /// </summary>
        protected readonly LevelEditorReticleMovement _reticleMovement = new LevelEditorReticleMovement();
        
        /// <summary>
        /// Represents the object that is currently immediately above the reticle. Used for potentially placement by clicking inside placed objects.
        /// </summary>
        protected LevelEditorPlaceableObject _objectCurrentlyAbove = null;
        
        /// <summary>
        /// Represents the object in the reticle space, not the reticle physically but the 2D position can be on the object when performing different actions.
        /// This is required as _objectCurrentlyAbove is set to null in certain actions such as selecting the object to move it and removing a single object from a multiselect action.
        /// </summary>
        protected LevelEditorPlaceableObject _objectCurrentlyIn2DReticle = null;
        
        /// <summary>
        /// This is the current object in the 2D reticle, its updated/reset every frame instead of when you edit an object. It is used to properly allow the mop pipette to pick up its colours
        /// </summary>
        protected LevelEditorPlaceableObject _objectInReticleExploreStart = null;
        
        /// <summary>
        /// Multi-select container.
        /// </summary>
        protected readonly global::LevelEditor.LevelEditorMultiSelectionHandler _multiSelect = new global::LevelEditor.LevelEditorMultiSelectionHandler();

        /// <summary>
        /// Last vertical step sent to the audio logic, compared by sign to spot a direction change;
        /// its starting 0 counts as positive because Mathf.Sign returns 1 for 0.
        /// </summary>
        private float _audioPrevUpdown = 0F;
        /// <summary>
        /// Queued place or cancel press, cleared back to NONE as soon as the matching handler acts
        /// on it.
        /// </summary>
        private QueuedDrawableAction _queuedAction = QueuedDrawableAction.NONE;

        /// <summary>
        /// Starts 10000 units away on each axis, so the first ExceededSnappingMovementThreshold
        /// check passes; PerformSnapping overwrites it with NonSnappedPosition on each evaluation.
        /// </summary>
        protected Vector3 _selectableObjectLastSnapEvalPos = Vector3.one * 10000F;
        
        /// <summary>
        /// represents the last snap type that was made so we know when a placed(attached) audio event should be played
        /// </summary>
        private LevelEditorSnappableBase.SnapResult.SnapType _prevSnapType = LevelEditorSnappableBase.SnapResult.SnapType.NoSnap;

        /// <summary>
        /// Compared against the selected object in PerformSnapping, so switching objects replays
        /// the attach or detach sound even when the snap type stays the same.
        /// </summary>
        private LevelEditorPlaceableObject _prevObjectToSnap = null;

        /// <summary>
        /// Set by TemporarilyDisableSnappingAfterCloning; it suppresses one snapping evaluation,
        /// because PerformSnapping clears it at the end of every call.
        /// </summary>
        private bool _snappingTemporarilyDisabled = false;
        /// <summary>
        /// Makes the next PerformSnapping evaluate regardless of movement; set by
        /// ForcePendingSnapReevaluation and cleared at the end of every PerformSnapping call.
        /// </summary>
        private bool _forcedSnappingEvaluation = false;

        public LevelEditorPlaceableObject SelectedObject => _selectedObject;

        protected bool _placedDrawable = false;
        protected bool _drawablePaintingEnabled = false;
        /// <summary>
        /// Static but reassigned by every constructor; it keeps every layer except the two named in
        /// the constructor.
        /// </summary>
        private static int DrawablePainterMask;
        /// <summary>
        /// This flag and _rotatedPlaceableAndGrid make HandlePositioningOnGrid skip one tick after
        /// the grid is spawned or repositioned, and that skipped tick clears both flags.
        /// </summary>
        protected bool _gridSpawnedFirstTick = false;
        /// <summary>
        /// While true, the next painting tick in HandlePositioningOnGrid folds the position jump
        /// into _drawableObjectOffset instead of moving the object, then clears the flag.
        /// </summary>
        protected bool _firstFrameResizeOrConsecutive = false;
        protected bool _rotatedPlaceableAndGrid = false;
        /// <summary>
        /// Shared by all instances because it is static; it is told about each resize through
        /// OnSelectedResized.
        /// </summary>
        protected static LevelEditorShadowProjector _shadowProjector;
        private bool _isPaintingDrawable = false;
        /// <summary>
        /// True when the grid is spawned ahead of a drag; in that state
        /// HandleFloorPainterReticleMovement moves the object normally and drags the grid along
        /// behind it.
        /// </summary>
        protected bool _gridSpawnedInAdvance = false;

        /// <summary>
        /// Painting flag; ending painting through the setter also clears the world-space UI under
        /// the reticle and requests a reticle selection retest.
        /// </summary>
        protected bool IsPaintingDrawable
        {
            get { return _isPaintingDrawable; }
            private set
            {
                _isPaintingDrawable = value;
                if (!_isPaintingDrawable)
                {
                    WorldSpaceUIIn2DReticle = null;
                    _RetestReticleSelection = true;
                }
            }
        }

        protected bool EditingExistingDrawable => _editingExistingDrawable;

        public LevelEditorPlaceableObject ObjectCurrentlyInReticle => _objectCurrentlyIn2DReticle;

        public bool RadialMultiselectOn => _radialMultiselectOn;

        /// <summary>
        /// Needs _selectedObjectDrawableData to be set. Example: with a grid offset of (2,0,2), a
        /// PainterDrawOffset of (0,0,4) and a rotation of 90° about Y, the rotated draw offset is
        /// (4,0,0), giving (6,0,2).
        /// </summary>
        private Vector3 DrawableGridOffsetIncludingDrawOffset =>
            _drawableGridOffset + _selectedObjectDrawableData.transform.rotation * _selectedObjectDrawableData.PainterDrawOffset;

        protected LevelEditorPlaceableObject.GroupType? _selectedGroupType;
        
        private ReticleMode _mode = ReticleMode.EmptySpace;
        
        /// <summary>
        /// When true, ApplyScaleToFloorObject swaps X and Z for the renderer, collider sizes and
        /// shader scale; placement and cancel reset it to false.
        /// </summary>
        private bool _flipScaleDirection = false;
        protected bool _scaleDrawableObject = false;
        protected bool _consecutiveDrawable = false;
        private bool _editingExistingDrawable = false;
        /// <summary>
        /// Set by HandlePositioningOnGrid when the drag passes the painter's maximum cells forward
        /// (and to the right, for the next field); HandleFloorPainterReticleMovement then blocks
        /// further movement away from the object on that axis.
        /// </summary>
        protected bool _forwardMaxDistReached = false;
        protected bool _rightMaxDistReached = false;

        /// <summary>
        /// World position where the current drag started; the object's position and scale are both
        /// measured relative to it.
        /// </summary>
        private Vector3 _drawableObjectStartPosition = Vector3.zero;
        /// <summary>
        /// Offset subtracted from the start position when the object position is computed; it
        /// absorbs jumps on the first frame and holds height changes made while painting.
        /// </summary>
        private Vector3 _drawableObjectOffset = Vector3.zero;
        /// <summary>
        /// Height added while painting, kept separately so that placement and cancel can subtract
        /// it back out of _drawableObjectOffset.
        /// </summary>
        private Vector3 _addedUpOffset = Vector3.zero;
        private GameObject _inHandDrawableObject = null;
        protected GameObject _drawablePainterGrid = null;
        /// <summary>
        /// Direction in which depth grows: true grows upwards; it flips when the user reverses
        /// direction at depth id 1.
        /// </summary>
        private bool _scalingDrawableUp = true;
        /// <summary>
        /// Last scale applied by ApplyScaleToFloorObject, used to skip repeated identical calls;
        /// ResetPrevFloorScale sets it to zero so the next call applies.
        /// </summary>
        private Vector3 _prevDrawableScale = Vector3.zero;
        /// <summary>
        /// Manager fade distance saved while the painter grid replaces it with 0; cancel restores
        /// it only when the saved value is above 0.
        /// </summary>
        private float _drawableGridFadeDistance = 0F;
        private Vector3 _drawableGridOffset = Vector3.zero;
        /// <summary>
        /// Cell size of the painter grid; several calculations in this class also hard-code 4 for
        /// the X and Z cells, so changing this alone does not change those.
        /// </summary>
        public static Vector3 DefaultDrawableGridCellSize = new Vector3(4,2,4);
        /// <summary>
        /// Added to ReticlePosition in HandlePositioningOnGrid so that the drag is measured from
        /// where painting started rather than from the raw reticle.
        /// </summary>
        private Vector3 _reticlePosOffset = Vector3.zero;

        /// <summary>
        /// sometimes when exiting a state using action A the same input will be registered for the incoming state(inside of a late update probably)
        /// in this instance, we skip an input to prevent a cascade of inputs effecting a state it shouldn't be(enabling unwanted hovering for example)
        /// </summary>
        protected bool _postReticleModeChangedSkipInputFrame = false;
        /// <summary>
        /// Makes SnapAfterMovement snap even when nothing moved; SnapAfterMovement clears it on
        /// every call.
        /// </summary>
        protected bool _newlySpawnedObject = false;
        /// <summary>
        /// Last XZ offset and last target depth that played a resize sound; each is updated only
        /// when a sound actually plays.
        /// </summary>
        private Vector3 _previousPosDiff = Vector3.zero;
        private float _previousHeigtDiff = 0F;
        /// <summary>
        /// Prefab of the drawable being painted, stored by CacheDrawableObject and used by
        /// TryInstantiateFloorPrefab.
        /// </summary>
        private GameObject _currentDrawablePrefab = null;

        public LevelEditorStateReticleBase()
        {
            // The mask keeps every layer except the two named ones; it is a static field, so each
            // new instance writes it again.
            DrawablePainterMask = ~LayerMask.GetMask("LevelEditorSelection", "Ignore Raycast");
        }

        /// <summary>
        /// Hook for derived states; HandlePlaceDrawable calls it with highlightPlaced set to false
        /// and then clears the highlight itself.
        /// </summary>
        public virtual void PlaceObject(LevelEditorPlaceableObject objectToPlace, bool multiSelectPlacement = false, bool skipPlaceAudio = false, bool closeParam = false, bool highlightPlaced = true, int linkBit = 256)
        {
        }

        public virtual void HighlightObject(LevelEditorPlaceableObject obj, bool force = false)
        {
        }

        /// <summary>
        /// HandlePlaceDrawable calls this with the copy loaded from the placed drawable's schema,
        /// and afterwards registers, rotates and rescales whatever _selectedObject then holds.
        /// </summary>
        public virtual void PassNewObject(LevelEditorPlaceableObject newObject, bool bounceSpawn = false)
        {
        }

        /// <summary>
        /// HandleFloorCancel calls this with null when it leaves the floor painter entirely.
        /// </summary>
        protected virtual void SetReticleSelectionSubMode(LevelEditorPlaceableObject obj)
        {
        }

        /// <summary>
        /// Called by HandleFloorCancel when it leaves the painter, unless the cancel came from
        /// finishing a resize.
        /// </summary>
        protected virtual void CancelPlaceSelectedObject()
        {
        }

        /// <summary>
        /// Called by the CurrentReticleMode setter with the old and new mode, before the
        /// mode-change event is broadcast.
        /// </summary>
        protected virtual void OnReticleModeOrObjectChanged(ReticleMode previousMode, ReticleMode currentMode)
        {
        }

        /// <summary>
        /// HandleFloorCancel calls this when it abandons an edit of an existing drawable, right
        /// after the undo.
        /// </summary>
        protected virtual void DeselectObject()
        {
        }

        protected virtual void ResetEvents()
        {
        }

        /// <summary>
        /// Returns the shared movement instance, not a copy, so callers that move it also move
        /// ReticlePosition.
        /// </summary>
        public LevelEditorReticleMovement GetReticleMovement()
        {
            return _reticleMovement;
        }

        /// <summary>
        /// Current mode.
        /// </summary>
        public ReticleMode CurrentReticleMode
        {
            get { return _mode; }
            set
            {
                // Setting the current mode again does nothing: no hook call and no broadcast.
                if (value == _mode) return;
                ReticleMode old = _mode;
                _mode = value;
                // The mode is stored before the hook runs, so overrides see the new mode;
                // listeners of the broadcast hear about it afterwards.
                OnReticleModeOrObjectChanged(old, value);

                Broadcaster.Instance.Broadcast(new LevelEditorReticleModeChangedEvent(value, old));
            }
        }

        /// <summary>
        /// Current reticle position.
        /// </summary>
        public Vector3 ReticlePosition
        {
            // Reticle position is stored in _reticleMovement; this property only forwards reads
            // and writes to it.
            get { return _reticleMovement.ReticlePosition; }
            set { _reticleMovement.ReticlePosition = value; }
        }

        public bool IsInMultiselectMode
        {
            // Covers both multi-select modes, including the undo variant.
            get => CurrentReticleMode == ReticleMode.MultiSelect || CurrentReticleMode == ReticleMode.Undo_MultiSelect;
        }

        public LevelEditorMultiSelectionHandler MultiSelect
        {
            get => _multiSelect;
        }

        public LevelEditorPlaceableObject GetCurrentDrawable()
        {
            if (IsPaintingDrawable)
            {
                // When the drawable is nested under a parent, for example a group root, the parent
                // is returned instead of the child; outside painting the result is null.
                return _selectedObject.ParentObject.IsNull() ? _selectedObject : _selectedObject.ParentObject;
            }
            return null;
        }

        protected bool _hadWorldSpaceUIIn2DReticlePreviousTick = false;

        protected LevelEditorWorldSpaceUI WorldSpaceUIIn2DReticle
        {
            get
            {
                // Forwards to the manager singleton and reads as null when no manager exists;
                // writes are dropped in that case.
                if(LevelEditorManager.Instance.IsNotNull())
                    return LevelEditorManager.Instance.WorldSpaceUIIn2DReticle;
                return null;
            }
            set
            {
                if (LevelEditorManager.Instance.IsNotNull())
                    LevelEditorManager.Instance.WorldSpaceUIIn2DReticle = value;
            }
        }

        /// <summary>
        /// Measures each side's clearance; a negative value means the object sticks out past the
        /// map by that amount. X and Z are measured against ±extents, as if the map were centred at
        /// the origin, while Y uses the map's real min and max. Example: extents.x 50, object x
        /// from -52 to -48 gives minX = -2 and maxX = 98.
        /// </summary>
        private static void AxisCorrection(Bounds objectBounds, ref Bounds mapBounds, out float axisCorrectionMinX, out float axisCorrectionMaxX, out float axisCorrectionMinY, out float axisCorrectionMaxY, out float axisCorrectionMinZ, out float axisCorrectionMaxZ)
        {
            Vector3 mapBoundsExtents = mapBounds.extents;
            axisCorrectionMinX = objectBounds.min.x + mapBoundsExtents.x;
            axisCorrectionMaxX = mapBoundsExtents.x - objectBounds.max.x;
            axisCorrectionMinY = objectBounds.min.y - mapBounds.min.y;
            axisCorrectionMaxY = mapBounds.max.y - objectBounds.max.y;
            axisCorrectionMinZ = objectBounds.min.z + mapBoundsExtents.z;
            axisCorrectionMaxZ = mapBoundsExtents.z - objectBounds.max.z;
        }

        /// <summary>
        /// If a number is between the lowest and highest multiple, it will round to the closest multiple
        ///
        /// If a number is exactly halfway inbetween multiples, it will round in the provided direction
        /// </summary>
        public float RoundNumberUpDownToMultiple(float number, float multiple)
        {
            // Rounds to the nearest multiple and sends exact halves away from zero. With multiple
            // 4: 5 leaves remainder 1 and gives 4; 6 leaves 2 and gives 8; -5 gives -4; -6 gives
            // -8; 8 returns unchanged.
            float multipleOfNum = Mathf.Abs(number) % multiple;
            // Check if the rounding is exact.
            if (multipleOfNum == 0)
                return (number);

            // Check if halfway or above, round up, otherwise round down.
            if (Mathf.Abs(multipleOfNum) < multiple * .5f)
            {
                // Below half a step, the remainder is removed, moving the value towards zero.
                return number - (number < 0.0f ? -multipleOfNum : multipleOfNum);
            }
            // At half a step or more, the value moves away from zero to the next multiple by the
            // missing distance d.
            float d = (multiple - Mathf.Abs(multipleOfNum));
            return number + (number < 0.0f ? -d : d);
        }

        /// <summary>
        /// Rounds a number in the direction of the multiple
        /// </summary>
        /// <param name="number"></param>
        /// <param name="multiple"></param>
        /// <returns></returns>
        public float RoundNumberUpToMultiple(float number, float multiple)
        {
            // Rounds towards positive infinity on a grid of the multiple. With 4: 5 gives 8 and
            // 0.1 gives 4; -5 gives -4 and -3 gives 0, because negatives drop their remainder
            // towards zero.
            float multipleOfNum = Mathf.Abs(number) % multiple;
            // Check if the rounding is exact.
            if (multipleOfNum == 0)
            {
                return (number);
            }

            // Round up to increase
            if (number < 0.0f)
            {
                // Negative input: removing the remainder moves the value towards zero, which is
                // the upward direction.
                return -(Mathf.Abs(number) - multipleOfNum);
            }

            return number + multiple - multipleOfNum;
        }

        public void SetFloorGridRotation(Quaternion rotation)
        {
            // Safe to call before any grid exists; the rotation is then simply not stored
            // anywhere.
            if (_drawablePainterGrid != null)
            {
                _drawablePainterGrid.transform.rotation = rotation;
            }
        }

        public LevelEditorShadowProjector ShadowProjector => _shadowProjector;
        
        public void EnableFloorPainting(bool enableResize = false)
        {
            // Enabling resize marks the next painting session as an edit of an existing drawable,
            // which changes how placement and cancel end it.
            _drawablePaintingEnabled = true;

            if (enableResize)
            {
                _editingExistingDrawable = true;
            }
        }

        public void ResetPrevFloorScale()
        {
            // Zero never matches a real scale, so the next ApplyScaleToFloorObject call is
            // guaranteed to apply.
            _prevDrawableScale = Vector3.zero;
        }
        
        private Vector3 GetCameraForward()
        {            
            // Forward is flattened onto the XZ plane; for a camera looking straight down,
            // Normalize leaves a zero vector, and with no camera the result is world forward.
            if (_camera.IsNotNull())
            {
                Vector3 camForward = _camera.forward;
                camForward.y = 0.0f;
                camForward.Normalize();
                return camForward;
            }
            return Vector3.forward;
        }

        private Vector3 GetCameraForwardOffset(Vector3 offset)
        {
            var outOffset = new Vector3();
            var camForward = GetCameraForward();
           
            // Each horizontal axis keeps the offset's sign only when the camera faces clearly
            // along it (component beyond ±0.25); otherwise that axis stays 0. Example: forward
            // (0.7,0,0.7) with offset (4,0,4) gives (4,0,4), while forward (-0.1,0,-0.99) gives
            // (0,0,-4).
            if (camForward.x > 0.25f)
            {
                outOffset.x = offset.x;
            }
            else if (camForward.x < -0.25f)
            {
                outOffset.x = -offset.x;
            }

            if (camForward.z > 0.25f)
            {
                outOffset.z = offset.z;
            }
            else if (camForward.z < -0.25f)
            {
                outOffset.z = -offset.z;
            }
            
            outOffset.y = 0;
            return outOffset;
        }

        public Vector3 GetCloneOffset()
        {
            LevelEditorManager lem = LevelEditorManager.Instance;
            if (lem.IsNotNull() && lem.Camera.IsNotNull())
            {
                // Rounds CloneOffsetStep up to a whole number of vertical movement steps. Example:
                // step 3 with VerticalMovementStep 2 gives ceil(1.5)=2, so c = 4; the offset is
                // then turned towards the camera's forward direction.
                float c = ((float)System.Math.Ceiling(lem.CloneOffsetStep / lem.Camera.VerticalMovementStep)) * lem.Camera.VerticalMovementStep;                

                return GetCameraForwardOffset(new Vector3(c, 0.0F,c));
            }
            // Fallback when there is no manager or camera: one unit along world forward, with no
            // grid rounding.
            return Vector3.forward;
        }

        LevelEditorSnappableSettings _snappableSettings;

        private LevelEditorSnappableSettings SnappableSettings
        {
            get
            {
                // Loaded lazily from the scriptable singleton; while that lookup keeps returning
                // null, it is retried on every access and the callers fall back to hard-coded
                // defaults.
                if (_snappableSettings.IsNull())
                {
                    _snappableSettings = UGCSingletonScriptableObject<LevelEditorSnappableSettings>.Instance;
                }
                return _snappableSettings;
            }
        }

        private float SnapSeparation
        {
            get
            {
                var settings = SnappableSettings;
                // Gap kept between snapped colliders; 0.025 is used when the settings asset cannot
                // be found.
                return settings.IsNull() ? .025F : settings.SnapSeparation;
            }
        }

        private float SnappingMovementThreshold
        {
            get
            {
                var settings = SnappableSettings;
                // Distance the unsnapped position must move before snapping is evaluated again;
                // 0.1 when no settings exist.
                return settings.IsNull() ? .1F : settings.SnappingMovementThreshold;
            }
        }


        
        private float BlockSnappingInputHeldTimeThreshold
        {
            get
            {
                var settings = SnappableSettings;
                // Seconds of continuous stick input after which snapping can be suppressed; 1 when
                // no settings exist.
                return settings.IsNull() ? 1F : settings.BlockSnappingInputHeldTimeThreshold;
            }
        }

        private float BlockSnappingMinimumInputNeeded
        {
            get
            {
                var settings = SnappableSettings;
                // Stick deflection needed, together with the hold time, to suppress snapping; 0.6
                // when no settings exist.
                return settings.IsNull() ? .6F : settings.BlockSnappingMinimumInputNeeded;
            }
        }
        
        /// <summary>
        /// Resize the selected object
        /// </summary>
        /// <param name="scale"></param>
        public void ApplyScaleToFloorObject(Vector3 scale)
        {
            // Identical consecutive scales are ignored; this relies on _prevDrawableScale being
            // reset whenever a new object or session begins.
            if(_selectedObject.IsNull()) return;
            if (scale == _prevDrawableScale) return;
            
            // Objects whose scaling data overrides drawable resize are left untouched, and
            // _prevDrawableScale is not updated for them either.
            if (_selectedObjectDrawableData.ScalingObjectData.IsNotNull() &&
                _selectedObjectDrawableData.ScalingObjectData.OverrideDrawableResize)
            {
                //nothing, disabling scale overrides
            }
            else
            {
                //Store prev
                _prevDrawableScale = scale;

                //Resize Item
                MeshRenderer myRenderer = _selectedObject.DrawableData.Renderer;
                // Scale is stored before any work, so an identical repeat is skipped even if a
                // later step fails. The renderer receives the scale with X and Z swapped when
                // flipping is on.
                _selectedObjectDrawableData.SetRendererWorldScale(myRenderer, _flipScaleDirection ? new Vector3(scale.z,scale.y,scale.x) : scale);
                
                Transform drawableMeshTransform = _selectedObjectDrawableData.DrawableMeshTransform;
                bool has_drawablemesh = drawableMeshTransform.IsNotNull();
                var hasboxcollider = _selectedObjectDrawableData.HasBoxCollider;
                // Mesh size is the cell scale times the default size. Example: scale (2,1,3) with
                // a default of (4,2,4) gives X 8 and Z 12; Y is replaced next from the current
                // depth.
                Vector3 newMeshSize = Vector3.Scale(scale, _selectedObjectDrawableData.DefaultDrawableSize);
                //Collider override for depth 2
                newMeshSize.y = _selectedObjectDrawableData.DepthToColliderScaleY(_selectedObjectDrawableData.CurrentDepth);

                var zero = Vector3.zero;
                var additionalColliderSize = _selectedObjectDrawableData.ScalingObjectData.IsNull() ? zero : _selectedObjectDrawableData.ScalingObjectData.ScalingObjectAddedSize;
                
                //Direction Flip for other axis
                if (_flipScaleDirection) Helpers.Swap(ref newMeshSize.x, ref newMeshSize.z);

                var baseSeparation = SnapSeparation;

                // Collider target size is the mesh size plus any extra size the scaling data adds;
                // both the box collider and the placement collider use it.
                var depth1AndMesh = newMeshSize + additionalColliderSize;
                //Resize Collider
                if (hasboxcollider)
                {
                    _selectedObjectDrawableData.SetBoxColliderSize(depth1AndMesh, baseSeparation);
                    // Centre is rebuilt from the cached start offset plus the box offset rather
                    // than shifted from its current value, so repeated resizes do not drift.
                    _selectedObjectDrawableData.SetBoxColliderCentre(_selectedObjectDrawableData.CachedBoxColliderStartOffset + _selectedObjectDrawableData.BoxColliderOffset);
                }

                if (has_drawablemesh)
                {
                    // The mesh transform gets the unswapped scale, adjusted for the snap gap by
                    // ComputeSeparationSize.
                    drawableMeshTransform.localScale = _selectedObjectDrawableData.ComputeSeparationSize(scale, baseSeparation);
                }

                bool hasPlacementCollider = _selectedObjectDrawableData.PlacementCollider.IsNotNull();
                // Placement collider is resized only when there is also a box collider or a
                // drawable mesh.
                if (hasPlacementCollider && (hasboxcollider || has_drawablemesh))
                {
                    _selectedObjectDrawableData.SetPlacementColliderSize(depth1AndMesh, baseSeparation);
                }

                //Handle shader resize
                var shaderScale = scale;
                // Shader tiling uses the same X/Z swap as the renderer.
                if (_flipScaleDirection) shaderScale = new Vector3(scale.z, scale.y, scale.x);

                if (_selectedObjectDrawableData.IsNotNull())
                {
                    _selectedObjectDrawableData.SetShaderScale(shaderScale);

                    if (hasboxcollider || has_drawablemesh)
                    {
                        // Shared mesh bounds use the gap-adjusted collider size plus any extra
                        // bounds from the scaling data.
                        var colliderBounds = _selectedObjectDrawableData.ComputeSeparationSize(depth1AndMesh, baseSeparation);
                        colliderBounds += _selectedObjectDrawableData.ScalingObjectData.IsNotNull() ? _selectedObjectDrawableData.ScalingObjectData.ScalingObjectAddedBounds : Vector3.zero;
                        _selectedObjectDrawableData.UpdateSharedFloorMeshBounds(colliderBounds);
                    }

                    _selectedObjectDrawableData.ScaleSecondaryColliders(newMeshSize, shaderScale);
                    _selectedObjectDrawableData.UpdateWallResize();
                }
                // Checkpoint floors also rescale their checkpoint zone collider, using the shader
                // scale and the floor type.
                if (_selectedObject.DrawableData.FloorType == LevelEditorDrawableData.DrawableSemantic.CheckpointFloor)
                {
                    var floorData = _selectedObject.GetComponent<LevelEditorCheckpointFloorData>();
                    if (floorData._checkpointZone.IsNotNull())
                    {
                        floorData._checkpointZone.SetCheckpointZoneColliderScale(shaderScale, _selectedObject.DrawableData.FloorType);
                    }
                }

                // Collider bounds are rebuilt after every part has been resized, so that bounds
                // checks and snapping see the new size.
                _selectedObject.BuildColliderBounds();

                // Projector is static and may not exist; it is only notified when present.
                if (_shadowProjector.IsNotNull())
                {
                    _shadowProjector.OnSelectedResized();
                }
            }
        }

        /// <summary>
        /// Gets if an object is currently selected.
        /// </summary>
        public bool HasSelectedObject()
        {
            return _selectedObject.IsNotNull();
        }

        public Vector3 SnapToGrid(Vector3 p, LevelEditorPlaceableObject placeableObject,
            LevelEditorSnapType snapType = LevelEditorSnapType.World)
        {
            // Picks a reference matrix per snap type; Highlighted and Above stay at identity when
            // nothing is in the reticle or above it.
            var m = Matrix4x4.identity;

            switch (snapType)
            {
                case LevelEditorSnapType.World:
                {
                    break;
                }
                case LevelEditorSnapType.Selected:
                {
                    if (placeableObject.IsNotNull()) m = placeableObject.transform.localToWorldMatrix;
                    break;
                }
                case LevelEditorSnapType.Highlighted:
                {
                    if (_objectCurrentlyIn2DReticle != null) m = _objectCurrentlyIn2DReticle.transform.localToWorldMatrix;
                    break;
                }
                case LevelEditorSnapType.Above:
                {
                    if (_objectCurrentlyAbove.IsNotNull()) m = _objectCurrentlyAbove.transform.localToWorldMatrix;
                    break;
                }
            }

            return SnapToGrid(p, m, placeableObject);
        }

        public Vector3 SnapToGrid(Vector3 p, Matrix4x4 localToWorld, LevelEditorPlaceableObject placeableObject, bool snapVertical = true)
        {
            // Helpers are updated before the bounds correction and even when multi-select skips
            // it.
            UpdateHelpers(placeableObject);

            // Bounds correction only applies to a single object; with two or more selected, the
            // point comes back unchanged.
            if (!_multiSelect.Enabled || _multiSelect.GetSelection.Count == 1)
            {
                LevelEditorManager lem = LevelEditorManager.Instance;
                // Steps are inverted before BoundsCorrection multiplies by them. Example:
                // GridSnapDivisorXZ 2 gives a step of 0.5, and Round(f*0.5)/0.5 lands on multiples
                // of 2.
                float gridStepXZ = 1.0F / lem.GridSnapDivisorXZ;
                float gridStepY = (1.0F / lem.Camera.VerticalMovementStep);
            
                Bounds objectBounds = placeableObject.GetWorldSpaceAxisAlignedBounds();
                Bounds mapBounds = lem.MapPlacementBounds;
            
                // Clearance is computed once for all three axes from the object's current
                // axis-aligned world bounds.
                AxisCorrection(objectBounds, ref mapBounds, out float axisCorrectionMinX, out float axisCorrectionMaxX, out float axisCorrectionMinY, out float axisCorrectionMaxY, out float axisCorrectionMinZ, out float axisCorrectionMaxZ);
            
                // An axis is corrected only if the object is smaller than the map on that axis; a
                // larger object cannot fit on both sides, so it is left where it is.
                if(objectBounds.size.x < mapBounds.size.x)
                {
                    p.x = BoundsCorrection(p.x, axisCorrectionMinX, axisCorrectionMaxX, gridStepXZ, Axis.X, snapVertical);
                }
            
                if(objectBounds.size.y < mapBounds.size.y)
                {
                    p.y = BoundsCorrection(p.y, axisCorrectionMinY, axisCorrectionMaxY, gridStepY, Axis.Y, snapVertical);
                }
            
                if(objectBounds.size.z < mapBounds.size.z)
                {
                    p.z = BoundsCorrection(p.z, axisCorrectionMinZ, axisCorrectionMaxZ, gridStepXZ, Axis.Z, snapVertical);
                }
            }
            // Result is the corrected point; the selected object's NonSnappedPosition may also
            // have been rewritten along the way.
            return p;
        }

        public Vector3 SnapToGrid(Vector3 p, LevelEditorSnapType snapType = LevelEditorSnapType.World)
        {
            // Uses the selected object for both the bounds and the helper update.
            return SnapToGrid(p, _selectedObject, snapType);
        }

        public Vector3 SnapToGrid(Vector3 p, Matrix4x4 localToWorld, bool snapVertical = true)
        {
            return SnapToGrid(p, localToWorld, _selectedObject, snapVertical); 
        }
        
        private float MultiselectBoundsCheck(float f, float min, float max, float divisor, Axis axis, bool snapVertical, ref Vector3 boundsCorrectionVec, ref bool directionLocked)
        {
            // Runs the correction without writing NonSnappedPosition and measures how far it moved
            // f.
            float diff = f;
            
            f = BoundsCorrection(f, min, max, divisor, axis, snapVertical, false);
            
            diff = f - diff;
            
            if (diff != 0F && !directionLocked)
            {
                // The sign test reads boundsCorrectionVec.x for every axis. An opposite sign
                // zeroes this axis's entry and locks further updates; otherwise the correction
                // with the larger magnitude is kept.
                if (diff < 0F ? boundsCorrectionVec.x > 0F : boundsCorrectionVec.x < 0F)
                {
                    boundsCorrectionVec[((int)axis)] = 0F;
                    directionLocked = true;
                }
                else
                {
                    boundsCorrectionVec[((int)axis)] = Mathf.Abs(diff) > Mathf.Abs(boundsCorrectionVec[((int)axis)]) ? diff : boundsCorrectionVec[((int)axis)];
                }
            }
            
            return f;
        }
        
        private float BoundsCorrection(float f, float min, float max, float divisor, Axis axis, bool snapVertical, bool applyToNonSnapped = true)
        {
            // Left side overshoot: subtracting a negative min pushes f back inside by that amount,
            // then rounds to the nearest grid value. Example: f 2, min -0.3 and divisor 1 give
            // 2.3, which rounds to 2.
            if (min < 0F)
            {
                f -= min;
                f = Mathf.Round(f * divisor) / divisor;
                if (applyToNonSnapped)
                {
                    ApplyToNonSnappedPosition(f, axis);
                }
            }
            else if (max < 0F)
            {
                // Right side overshoot: adding a negative max pulls f back inside, and Floor keeps
                // rounding from pushing it back out.
                f += max;
                f = Mathf.Floor(f * divisor) / divisor;
                if (applyToNonSnapped)
                {
                    ApplyToNonSnappedPosition(f, axis);
                }
            }
            else if (snapVertical && axis == Axis.Y)
            {
                // In bounds, only Y is rounded, and only when vertical snapping is requested; X
                // and Z stay untouched.
                f = Mathf.Round(f * divisor) / divisor;
            }

            return f;
        }

        private void ApplyToNonSnappedPosition(float f, Axis axis)
        {
            // Writes the corrected coordinate back into the unsnapped position, so later moves
            // start from inside the map rather than snapping back out.
            Vector3 v = _selectedObject.NonSnappedPosition;
            switch (axis)
            {
                case Axis.X:
                    v.x = f;
                    break;
                case Axis.Y:
                    v.y = f;
                    break;
                case Axis.Z:
                    v.z = f;
                    break;
            }
            _selectedObject.NonSnappedPosition = v;

            // The reticle follows the corrected position, but only when centre select is on.
            MoveReticleToNonSnapped();
        }
        
        private void ApplyToNonSnappedPosition(Vector3 toAdd)
        {
            _selectedObject.NonSnappedPosition += toAdd;
            MoveReticleToNonSnapped();
        }
        
        private void MoveReticleToNonSnapped()
        {
            // Camera moves by the same delta as the reticle, so the view keeps its framing around
            // it.
            if(LevelEditorManager.Instance.GetAdvancedConfig().CentreSelectOn)
            {
                Vector3 previousReticlePosition = ReticlePosition;
                ReticlePosition = _selectedObject.NonSnappedPosition;
                LevelEditorManager.Instance.Camera.Controller.Move(ReticlePosition - previousReticlePosition);
            }
        }

        public bool CanPlaceSelectedObject(LevelEditorPlaceableObject obj = null)
        {
            // Null falls back to the current selection; the object must exist, not be bouncing in,
            // sit in a valid position, and the level must be within budget.
            if (obj.IsNull()) obj = _selectedObject;
            return obj.IsNotNull() && !obj.SpawnBounceActive && obj.IsInValidPosition() && !LevelEditorManager.Instance.IsOverBudget();
        }

        protected void SetupInHandFloorObject(bool useSelected = false)
        {
            // Either a fresh copy of the cached prefab or the selected object itself becomes the
            // in-hand object.
            if (!useSelected)
            {
                _inHandDrawableObject = TryInstantiateFloorPrefab();
            }
            else
            {
                _inHandDrawableObject = _selectedObject.gameObject;
            }

            // Trigger flags are copied before the object is deactivated and detached.
            SetAndOverrideCollidersDrawableObject();

            // In-hand object ends inactive, unparented and without a ParentObject link.
            ResetInHandDrawableObject();
        }

        private GameObject TryInstantiateFloorPrefab()
        {
            GameObject prefab = null;
            // The cached prefab is preferred; without it, an error is logged and the selected
            // object is cloned instead.
            if (_currentDrawablePrefab.IsNotNull())
            {
                prefab = _currentDrawablePrefab;
            }
            else
            {
                GDbg.DebugLogError("THE DRAWABLE PAINTER COULD NOT RETRIEVE THE RIGHT PREFAB AND IS INTEAD WORKING " +
                                   "WITH A COPY OF THE PREVIOUS ONE, THIS COULD LEAD TO ISSUES WITH THE LAYERS OF THE OBJECT!");
            }
            
            return UnityEngine.Object.Instantiate(prefab.IsNotNull() ? prefab : _selectedObject.gameObject);
        }

        //Copies isTrigger to copied ones
        private void SetAndOverrideCollidersDrawableObject()
        {
            // Colliders are paired by their order in GetComponentsInChildren, so both hierarchies
            // need matching layouts.
            LevelEditorObjectCollider[] oldColliders = _selectedObject.GetComponentsInChildren<LevelEditorObjectCollider>();
            LevelEditorObjectCollider[] newColliders = _inHandDrawableObject.GetComponentsInChildren<LevelEditorObjectCollider>();
            int count = Mathf.Min(oldColliders.Length, newColliders.Length);
            // Only the shorter list is copied; a warning is logged when the new object has more
            // colliders than the old one.
            if (count != newColliders.Length)
            {
                GDbg.DebugLogWarning(typeof(LevelEditorStateReticleBase).FullName + "." + nameof(SetupInHandFloorObject) + " " + 
                    $"count != {nameof(newColliders)}.{nameof(newColliders.Length)} ({count} " + 
                    $"!= {newColliders.Length}). Does this happen a lot? Maybe someone should investigate why?");
            }

            for (int i = 0; i < count; i++)
            {
                newColliders[i].OverrideOriginalColliderIsTrigger(oldColliders[i].GetOriginalColliderIsTrigger());
            }
        }

        private void ResetInHandDrawableObject()
        {
            // The object must carry a LevelEditorPlaceableObject component; it is fetched before
            // detaching so its ParentObject link can also be cleared.
            LevelEditorPlaceableObject obj = _inHandDrawableObject.GetComponent<LevelEditorPlaceableObject>();
            
            _inHandDrawableObject.SetActive(false);
            
            _inHandDrawableObject.transform.parent = null;
            obj.ParentObject = null;
        }

        protected void HandlePositioningOnGrid()
        {
            // Grid, selection and the grid's box collider must all exist; otherwise the call does
            // nothing.
            if (_drawablePainterGrid.IsNotNull() && _selectedObject.IsNotNull() &&
                _drawablePainterGridBoxCollider.IsNotNull())
            {
                // Pushes transform changes to physics so that later collider queries see positions
                // moved this frame.
                Physics.SyncTransforms();
                
                var placeableTransform = _selectedObject.transform;

                // The first tick after spawning or repositioning the grid only clears the flags,
                // because the grid and the object have just been aligned.
                if (_gridSpawnedFirstTick || _rotatedPlaceableAndGrid)
                {
                    _rotatedPlaceableAndGrid = false;
                    _gridSpawnedFirstTick = false;
                }
                else
                {
                    // Reticle, shifted by the painting offset, is projected onto the grid plane
                    // and made relative to the grid origin.
                    Vector3 localPoint = Vector3.ProjectOnPlane(ReticlePosition + _reticlePosOffset, _drawablePainterGrid.transform.up) - _drawablePainterGrid.transform.position;
                    // projectX holds the component along the object's forward axis, and projectZ
                    // holds the component along its right axis.
                    Vector3 projectX = Vector3.Project(localPoint, placeableTransform.forward);
                    Vector3 projectZ = Vector3.Project(localPoint, placeableTransform.right);
                    // Distances come out non-negative, so in practice the clamps below only cap
                    // them at the maximum; the direction is kept in the projected vectors.
                    float distForward = Vector3.Distance(_drawablePainterGrid.transform.position + projectX, _drawablePainterGrid.transform.position);
                    float distSide = Vector3.Distance(_drawablePainterGrid.transform.position + projectZ, _drawablePainterGrid.transform.position);
                    // Limit is the maximum cell count times the cell size, minus half a cell.
                    // Example: PainterMaxSize.x 5 gives 5*4 - 2 = 18.
                    float maxOffsetX = ((_selectedObjectDrawableData.PainterMaxSize.x * DefaultDrawableGridCellSize.x) - DefaultDrawableGridCellSize.x * 0.5f);
                    float maxOffsetZ = ((_selectedObjectDrawableData.PainterMaxSize.z * DefaultDrawableGridCellSize.z) - DefaultDrawableGridCellSize.z * 0.5f);
                    distForward = Mathf.Clamp(distForward, -maxOffsetZ, maxOffsetZ);
                    distSide = Mathf.Clamp(distSide, -maxOffsetX, maxOffsetX);
                    // Restricted axes are forced to zero distance, so the grid never moves along
                    // them.
                    distForward = _selectedObjectDrawableData.RestrictedDrawingAxis.HasFlag(LevelEditorDrawableData.DrawRestrictedAxis.Forward) ? 0:distForward;
                    distSide = _selectedObjectDrawableData.RestrictedDrawingAxis.HasFlag(LevelEditorDrawableData.DrawRestrictedAxis.Right) ? 0:distSide;

                    if (_selectedObjectDrawableData.IsNotNull())
                    {
                        if (_selectedObjectDrawableData.PainterMaxSize.z > 0)
                        {
                            // Flags a forward drag beyond maximum cells minus one. Example:
                            // PainterMaxSize.z 5 sets the flag once the distance exceeds 16.
                            _forwardMaxDistReached = distForward > (_selectedObjectDrawableData.PainterMaxSize.z - 1) * DefaultDrawableGridCellSize.z;
                        }

                        if (_selectedObjectDrawableData.PainterMaxSize.x > 0)
                        {
                            _rightMaxDistReached = distSide > (_selectedObjectDrawableData.PainterMaxSize.x - 1) * DefaultDrawableGridCellSize.x;
                        }
                    }
                    
                    // Each distance is rounded to a whole cell of 4, with halves going up.
                    // Example: 9 becomes 8 and 10 becomes 12; multiplying by the unit projection
                    // turns it into a world offset.
                    Vector3 newGridOffset = projectX.normalized * RoundNumberUpDownToMultiple(distForward,DefaultDrawableGridCellSize.x) +
                                            projectZ.normalized * RoundNumberUpDownToMultiple(distSide, DefaultDrawableGridCellSize.z);
                    
                    Vector3 wantedGridPos = _drawablePainterGrid.transform.position + newGridOffset;

                    if (_selectedObject.IsNotNull())
                    {
                        if (IsPaintingDrawable)
                        {
                            //Movement Offset
                            _selectedObjectDrawableData.SnappedReticlePos = wantedGridPos;
                            // Object centre moves half the drag, so one edge stays on the start
                            // cell while the far edge follows the reticle. Example: a drag of 8
                            // moves the centre 4.
                            Vector3 diff = (wantedGridPos - _drawableObjectStartPosition - (_drawablePainterGrid.transform.rotation * _selectedObjectDrawableData.PainterDrawOffset)) * 0.5f;
                            // Rounded in the object's local frame, so X and Z become whole units
                            // while Y keeps its exact value.
                            diff = Quaternion.Inverse(placeableTransform.rotation) * diff;
                            diff = new Vector3(Mathf.Round(diff.x), diff.y, Mathf.Round(diff.z));
                            diff = placeableTransform.rotation * diff;
                            // Offset is subtracted so that first-frame corrections and height
                            // changes stay applied.
                            Vector3 wantedPos = _drawableObjectStartPosition - _drawableObjectOffset + diff;

                            // On the first painting frame the jump is absorbed instead of moving
                            // the object.
                            if (_firstFrameResizeOrConsecutive)
                            {
                                if (_editingExistingDrawable)
                                {
                                    // Editing an existing drawable: the offset grows by exactly
                                    // the gap, so the next wantedPos equals the current position.
                                    _drawableObjectOffset += wantedPos - placeableTransform.position;
                                }
                                else
                                {
                                    // New or consecutive drawable: the offset absorbs this frame's
                                    // diff.
                                    _drawableObjectOffset += diff;
                                }
                                _firstFrameResizeOrConsecutive = false;
                            }
                            else if (!placeableTransform.position.Approximately(wantedPos))
                            {
                                // Ordinary floors consume manipulation input, move to the new
                                // centre, and request a rescale.
                                if (_selectedObject.DrawableData.FloorType != LevelEditorDrawableData.DrawableSemantic.CheckpointFloor)
                                {
                                    // Consuming ObjectManipulation here keeps other handlers from
                                    // using the same input this frame.
                                    Singleton<LevelEditorInputPriorityController>.Instance.Consume(LevelEditorInputPriorityController.Classification.ObjectManipulation); 
                                    placeableTransform.position = wantedPos;
                                    _scaleDrawableObject = true;
                                }
                                else
                                {
                                    //Round diff to allowed values for checkpoint placement
                                    if (diff.x < 0F) diff.x += 1F;
                                    else if (diff.x > 0F) diff.x -= 1F;
                                    if (diff.z < 0F) diff.z += 1F;
                                    else if (diff.z > 0F) diff.z -= 1F;
                                    
                                    // Checkpoint diffs are first shrunk by 1 towards zero on X and
                                    // Z. Example: (2,0,0) becomes (1,0,0), with sqrMagnitude 1, so
                                    // the object goes back to start; (3,0,1) becomes (2,0,0), with
                                    // 4 > 2, so it moves.
                                    if (diff.sqrMagnitude > 2F)
                                    {
                                        // Checkpoint position is based on the start position plus
                                        // the shrunken diff, without subtracting
                                        // _drawableObjectOffset.
                                        wantedPos = _drawableObjectStartPosition + diff;
                                    }
                                    else if (placeableTransform.position != _drawableObjectStartPosition)
                                    {
                                        // A small drag returns a moved checkpoint to the start
                                        // position and still rescales.
                                        wantedPos = _drawableObjectStartPosition;
                                    }
                                    else
                                    {
                                        // Already at start with a small drag: collider layers are
                                        // reset and the method returns without requesting a
                                        // rescale.
                                        _selectedObject.ResetColliderLayers();
                                        return;
                                    }

                                    placeableTransform.position = wantedPos;
                                    _scaleDrawableObject = true;
                                }
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Adds the default size to the grid while any resizes are applied
        /// </summary>
        private Vector3 GetDrawableTotalSize(LevelEditorDrawableData data, bool addAddedSize = true)
        {
            // Size in world units is shader scale times cell size, plus any extra size from the
            // scaling data. Example: shader scale (3,1,2) gives (12,2,8) before the extra.
            Vector3 size = Vector3.zero;
            if (data.IsNotNull())
            {
                size = Vector3.Scale(data.GetShaderScale(),DefaultDrawableGridCellSize);
                
                if (data.ScalingObjectData.IsNotNull() && addAddedSize)
                {
                    size += data.ScalingObjectData.ScalingObjectAddedSize;
                }
            }
            return size;
        }
        
        protected void CacheDrawableObject()
        {
            if (_selectedObject.IsNotNull())
            {
                // Caches the prefab so that TryInstantiateFloorPrefab can copy it after the
                // selection changes.
                _currentDrawablePrefab = _selectedObject.ObjectData.Prefab;
            }
        }

        /// <summary>
        /// Spawns in the grid to allow drawable resizing
        /// </summary>
        protected void HandleSpawnFloorGrid(bool useSelected = false, bool advancedSpawn = false, Vector3 gridOffset = default)
        {
            // Grid offset is stored for DrawableGridOffsetIncludingDrawOffset, which positions the
            // grid from then on.
            _drawableGridOffset = gridOffset;
            LevelEditorManager levelEditor = LevelEditorManager.Instance;
            // Manager fade distance is saved and set to 0 while the painter grid exists; cancel
            // restores it.
            _drawableGridFadeDistance = levelEditor.EditorBoundsFloorGridFadeDistance;
            levelEditor.EditorBoundsFloorGridFadeDistance = 0F;
            // New grid instance per call; the earlier reference is overwritten, not destroyed
            // here.
            _drawablePainterGrid = UnityEngine.Object.Instantiate(levelEditor.FloorPainterGrid);
            if (useSelected)
            {
                // When re-entering from a selection, the grid sits at the drag start plus the
                // given shift.
                _drawablePainterGrid.transform.position = _drawableObjectStartPosition + gridOffset;
            }
            else
            {
                // Otherwise the grid sits at the object plus its offsets, snapped to the map grid
                // and kept inside the map.
                _drawablePainterGrid.transform.position = SnapToGrid(_selectedObject.transform.position + DrawableGridOffsetIncludingDrawOffset, _selectedObject);
            }
            
            _drawablePainterGrid.transform.rotation = _selectedObject.transform.rotation;
            // Makes the next HandlePositioningOnGrid tick skip, and marks this as a fresh,
            // non-consecutive session.
            _gridSpawnedFirstTick = true;
            _consecutiveDrawable = false;
            
            // Both components are read from the grid instance; HandlePositioningOnGrid requires
            // the collider and the place and cancel logic requires the painter.
            _drawablePainterGridBoxCollider = _drawablePainterGrid.GetComponent<BoxCollider>();
            _drawablePainterController = _drawablePainterGrid.GetComponent<LevelEditorFloorPainter>();

            // New drawables start from a one-cell shader scale; an edit keeps its current scale.
            if (_selectedObjectDrawableData.IsNotNull() && !_editingExistingDrawable)
            {
                _selectedObjectDrawableData.SetShaderScale(Vector3.one);
            }

            _gridSpawnedInAdvance = advancedSpawn;
        }
        
        public void ReEnterDrawablePainter(LevelEditorDrawableData drawableData, Vector3 startPos, Vector3 currentPos, bool selectedTopPlane)
        {
            // Re-entry restores painting on an existing drawable; the height handling depends on
            // which face was selected.
            Vector3 halfCubeShift = Vector3.zero;
            _drawableObjectOffset = Vector3.zero;
            
            // Height adjustments only apply to drawables with depth and with vertical drawing
            // allowed.
            if ((drawableData.CurrentDepth >= 1) && !drawableData.RestrictedDrawingAxis.HasFlag(LevelEditorDrawableData.DrawRestrictedAxis.Up))
            {
                if (selectedTopPlane)
                {
                    // Top face: the offset is the height pivot's local height, and the grid rises
                    // by four units per extra Y scale. Example: ShaderScaleY 3 gives (3-1)*4 = 8.
                    _drawableObjectOffset = drawableData.transform.rotation *  
                                    new Vector3(0, drawableData.HeightScalingPivot.transform.localPosition.y, 0);
                    
                    halfCubeShift = drawableData.transform.rotation *  
                                    new Vector3(0, (Mathf.Abs(drawableData.ShaderScaleY)-1) * 4.0F, 0);
                }
                else
                {
                    // Bottom face: the start drops by the extra height plus the default Y size.
                    // Example: ShaderScaleY 3 with a default Y of 2 moves it down 10.
                    Vector3 offset = drawableData.transform.rotation *  
                                     new Vector3(0, -((Mathf.Abs(drawableData.ShaderScaleY)-1) * 4.0F + drawableData.DefaultDrawableSize.y), 0);
                    startPos += offset;
                    
                    Vector3 localPos = drawableData.HeightScalingPivot.transform.localPosition;
                    // Pivot height is lowered by two units per extra Y scale step. Example:
                    // ShaderScaleY 3 takes off 4.
                    localPos.y = localPos.y - (drawableData.ShaderScaleY - 1) * 2.0F;
                    _drawableObjectOffset = drawableData.transform.rotation *  
                                            new Vector3(0, localPos.y, 0);
                    
                    // Growing from the bottom face sets depth scaling downwards and turns off the
                    // upward shift.
                    _scalingDrawableUp = false;
                    drawableData.ShiftUpwards = false;
                }
            }

            // Example: DefaultDrawableSize.x 8 gives 8/4 = 2, and 2 % 2 == 0, so the grid shifts
            // half a cell (2) on X; a size of 4 gives 1 % 2 = 1, with no shift.
            bool evenX = ((drawableData.DefaultDrawableSize.x / DefaultDrawableGridCellSize.x) % (DefaultDrawableGridCellSize.x * 0.5F) == 0);
            bool evenZ = ((drawableData.DefaultDrawableSize.z / DefaultDrawableGridCellSize.z) % (DefaultDrawableGridCellSize.z * 0.5F) == 0);
            
            halfCubeShift += drawableData.transform.rotation * 
                             new Vector3(evenX ? DefaultDrawableGridCellSize.x * 0.5f : 0, 0, evenZ ? DefaultDrawableGridCellSize.z * 0.5f : 0);
            
            // After this, ReticlePosition plus _reticlePosOffset equals currentPos, so the drag
            // continues from where the drawable already reaches.
            _reticlePosOffset = currentPos - ReticlePosition;
            
            _selectedObjectDrawableData.GridCurrentPos = currentPos;
            _selectedObjectDrawableData.GridStartPos = startPos;

            // Makes the first painting tick absorb any position jump.
            _firstFrameResizeOrConsecutive = true;
            
            LevelEditorManager.Instance.DrawableShowObjectInfo = false;

            _drawableObjectStartPosition = startPos;
            // The grid is spawned at the start position plus the shifts, and the painter then
            // records that start, so the next place press finishes the edit.
            HandleSpawnFloorGrid(true,false,halfCubeShift);
            _drawablePainterController.AddFloorPosition(startPos);
            // Assigns the field directly; the setter's side effects only run when painting turns
            // off, so nothing is skipped.
            _isPaintingDrawable = true;
        }

        /// <summary>
        /// Places the doodad down to be finalied
        /// </summary>
        public void HandlePlaceDrawable()
        {
            if(_selectedObject.IsNotNull())
            {
                // && binds tighter than ||, so this fires either for a queued PLACE that both
                // classifications now allow, or for a fresh press that the priority controller
                // accepts for ObjectManipulation.
                if (_queuedAction == QueuedDrawableAction.PLACE &&
                    Singleton<LevelEditorInputPriorityController>.Instance.CanFire(LevelEditorInputPriorityController.Classification.ObjectManipulation) &&
                    Singleton<LevelEditorInputPriorityController>.Instance.CanFire(LevelEditorInputPriorityController.Classification.CreateAndDestroy) || Singleton<LevelEditorInputPriorityController>.Instance.GetControllerOrMouseButtonDownOrSelectObjectDown(_rewiredPlayer, LevelEditorInputPriorityController.Classification.ObjectManipulation))
                {
                    LevelEditorManager levelEditor = LevelEditorManager.Instance;
                    _queuedAction = QueuedDrawableAction.NONE;
                    // Over budget: a HUD message is shown and nothing is placed; the queued action
                    // is already cleared.
                    if (levelEditor.IsOverBudget())
                    {
                        levelEditor.UI.DisplayHudMessage("CannotPlaceBudget", true, true);
                        return;
                    }

                    // Skipped silently when the object is bouncing in or in an invalid position.
                    if (CanPlaceSelectedObject() )
                    {
                        _gridSpawnedInAdvance = false;

                        // Moves a floor group's root so that its main member sits at the local
                        // origin before anything is recorded.
                        MigrateFloorTranslationToGroupRoot();

                        // First press: no start cell exists yet, so the object's position becomes
                        // the drag start and painting begins.
                        if (!_drawablePainterController.HasStartPosition())
                        {
                            Vector3 newPosition = _selectedObject.transform.position;
                            
                            // Offsetting from the reticle makes the drag be measured from the
                            // object, not from wherever the reticle sits inside it.
                            _reticlePosOffset = newPosition - ReticlePosition;
                            _drawableObjectOffset = Vector3.zero;
                            _drawablePainterController.AddFloorPosition(newPosition);
                            _drawableObjectStartPosition = newPosition;
                            _selectedObjectDrawableData.GridStartPos = _drawableObjectStartPosition;

                            _selectedObjectDrawableData.CreateCornerUI();
                            // Painting flag is set only after the start position and corner UI
                            // exist, since per-frame painting code uses both.
                            IsPaintingDrawable = true;

                            levelEditor.NavigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.FloorPaintPlacement, _selectedObject);
                            levelEditor.DrawableShowObjectInfo = false;
                            
                            // Any vertical move sound from before the drag is stopped, since
                            // height now changes depth instead.
                            StopDrawableUpDownAudioEvent();
                            
                            return;
                        }

                        // Second press: the drawn object is finalised.
                        levelEditor.UI.RemoveHudMessage("Floor Painter - Max Size", false);
                        _selectedObjectDrawableData.ShiftUpwards = true;
                        _selectedObjectDrawableData.RecenterPivot(false);
                        
                        Vector3 positionBeforeRegister = _selectedObject.transform.position;
                        // Schema is read before PlaceObject, so a copy with the same settings can
                        // be loaded for the next consecutive drawable.
                        UGCObjectDataSchema schema = LevelSaver.GetObjectSchema(_selectedObject);
                        
                        PlaceObject(_selectedObject, highlightPlaced: false);
                        HighlightObject(null);
                        
                        _flipScaleDirection = false;
                        _prevDrawableScale = Vector3.zero;

                        bool gridTooBig = false;
                        bool editing = false;
                        // New drawable: a copy is loaded at once so the user can keep painting
                        // consecutive pieces.
                        if (!_editingExistingDrawable )
                        {
                            GameObject newDrawable = LevelLoader.LoadObject(schema, false);
                            PassNewObject(newDrawable.GetComponent<LevelEditorPlaceableObject>(), false);
                            // Registers whatever PassNewObject left in _selectedObject.
                            levelEditor.RegisterObject(_selectedObject);
                            
                            levelEditor.DrawableShowObjectInfo = false;
                            
                            _selectedObject.transform.rotation = _drawablePainterGrid.transform.rotation;
                            ScriptableObjects.PlaceableObjectRotationHandler.SetRotation(_selectedObject.RotationData, _selectedObject.transform.rotation.eulerAngles);
                            // Checkpoint floors keep their scale; others return to one cell.
                            if(_selectedObject.DrawableData.FloorType != LevelEditorDrawableData.DrawableSemantic.CheckpointFloor) ApplyScaleToFloorObject(Vector3.one);
                            
                            // Placed object's position is projected onto the grid plane at the
                            // start's height; shiftOver is then the horizontal direction the drag
                            // went.
                            Vector3 projected = Vector3.ProjectOnPlane(positionBeforeRegister, _drawablePainterGrid.transform.up) + Vector3.Dot(_drawableObjectStartPosition, _drawablePainterGrid.transform.up) * _drawablePainterGrid.transform.up;
                            Vector3 shiftOver = projected - _drawableObjectStartPosition;
                            shiftOver.y = 0;
                            // Jump of two cells ((8,4,8), Y dropped later). Example: a drag
                            // straight along +X normalises to (1,0,0) and moves 8; with no drag,
                            // the camera-facing sign pattern picks the axes instead.
                            Vector3 offsetStep = DefaultDrawableGridCellSize * 2;
                            if (shiftOver == Vector3.zero)
                            {
                                offsetStep = GetCameraForwardOffset(offsetStep);
                            }
                            else
                            {
                                offsetStep = Vector3.Scale(offsetStep, shiftOver.normalized);
                            }
                           
                            // The jump is limited to the map bounds, and the reticle and camera
                            // move by whatever is returned.
                            Vector3 repositionOffset = _reticleMovement.KeepReticleInMapBounds(offsetStep, this.CurrentReticleMode,
                                _selectedObject.ColliderBounds,out _,IsPaintingDrawable,true);
                                
                            ReticlePosition += repositionOffset;
                            levelEditor.Camera.Controller.Move(repositionOffset);
                            // Consuming CreateAndDestroy keeps this same press from also acting on
                            // the new copy this frame.
                            Singleton<LevelEditorInputPriorityController>.Instance.Consume(
                                LevelEditorInputPriorityController.Classification.CreateAndDestroy);

                            levelEditor.NavigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.FloorPaintConsecutivePlacement);
                            // Consecutive mode with the first-frame flag, so the next drag absorbs
                            // the reticle jump, and the painter forgets its start cell.
                            _consecutiveDrawable = true;
                            _firstFrameResizeOrConsecutive = true;
                            _drawablePainterController.ResetFloorPainting();
                            
                            // Height added during this drag is taken back out so the next piece
                            // starts at the original height.
                            _drawableObjectOffset -= _addedUpOffset;

                            // A negative remaining stock means the copy exceeded the allowance, so
                            // the painter is cancelled below.
                            gridTooBig = _selectedObject.GetRemainingStockCount(false) < 0;
                        }
                        else
                        {
                            // Editing an existing drawable ends the session: the grid and offsets
                            // are cleared and the painter is forced to cancel out.
                            _reticlePosOffset = Vector3.zero;
                            RemoveFloorPainterGrid();
                            _drawableGridOffset = Vector3.zero;
                            _drawableObjectOffset = Vector3.zero;
                            _editingExistingDrawable = false;
                            _flipScaleDirection = false;
                            IsPaintingDrawable = false;
                            gridTooBig = true;
                            editing = true;
                        }
                        
                        // Shared reset for both paths: the next scale call applies, and depth
                        // grows upwards again.
                        ResetPrevFloorScale();
                        _addedUpOffset = Vector3.zero;
                        _placedDrawable = true;
                        _scaleDrawableObject = false;
                        _scalingDrawableUp = true;
                        IsPaintingDrawable = false;

                        // Painting is already off here, so HandleFloorCancel takes its
                        // leave-painter branch; an edit passes fromResize so the object is not
                        // cancel-placed.
                        if (gridTooBig)
                        {
                            HandleFloorCancel(true,editing);
                        }
                    }
                }
                else if (RewiredPlayerExtensions.GetControllerOrMouseButtonDownOrSelectObjectDown(_rewiredPlayer))
                {
                    // A raw press the priority controller refused is remembered and retried on a
                    // later call.
                    _queuedAction = QueuedDrawableAction.PLACE;
                }
            }
        }

        private void MigrateFloorTranslationToGroupRoot()
        {
            // Only members of a floor group are affected; anything else passes through unchanged.
            LevelEditorGroup group = _selectedObject.ParentObject.IsNotNull() ? _selectedObject.ParentObject.ObjectGroup : null;

            if (group.IsNotNull() && _selectedObject.ParentObject.ObjectGroupType == LevelEditorPlaceableObject.GroupType.FloorGroup)
            {
                LevelEditorPlaceableObject main = group.GetMainPlaceableObject();
                if (main.IsNotNull())
                {
                    // Group root moves by the main member's local offset, rotated by the group's
                    // rotation, and every member moves back by the same local amount; world
                    // positions stay put and the main ends at local zero. Example: main at local
                    // (4,0,0) moves the root 4 along its X.
                    Vector3 localPos = main.transform.localPosition;
                    group.transform.localPosition += group.transform.rotation * localPos;

                    foreach (LevelEditorPlaceableObject member in group.Members)
                    {
                        if (member.IsNotNull())
                        {
                            member.transform.localPosition -= localPos;
                        }
                    }
                }
            }
        }

        protected void HandleScaleFloorObject()
        {
            if (_scaleDrawableObject)
            {
                if (_drawablePainterGrid.IsNotNull() && _selectedObject.IsNotNull())
                {
                    
                    // Offset from the drag start is expressed in the object's local frame, so the
                    // scale axes follow the object's rotation.
                    Vector3 offsetPlacement = Quaternion.Inverse(_selectedObject.transform.rotation) *
                                              (_selectedObject.transform.position - _drawableObjectStartPosition);

                    //+0.5f and X -0.5f when drawing in negative directions
                    //1m in negative directions gives 0.5 and so on, therefore we add 0.5 to the start value to satify the integers of the parameters!
                    //Sign increases as a result
                    Vector3 newScale = new Vector3(offsetPlacement.x * 0.5f, _selectedObjectDrawableData.ShaderScaleY,
                        offsetPlacement.z * 0.5f);

                    //Adaption for 1m for area start position
                    if (offsetPlacement.x < 0F) newScale.x -= 1F;
                    else newScale.x += 1F;
                    // The start cell counts as one, so the sign decides which way 1 is added.
                    // Example: offsets 4 → 3, -4 → -3, 0 → 1 cells.
                    if (offsetPlacement.z < 0F) newScale.z -= 1F;
                    else newScale.z += 1F;

                    // An oversized checkpoint zone returns early, leaving _scaleDrawableObject
                    // set, so the resize is tried again next call.
                    if (_selectedObject.DrawableData.FloorType == LevelEditorDrawableData.DrawableSemantic.CheckpointFloor)
                    {
                        LevelEditorCheckpointZone czone =  _selectedObject.GetComponentInChildren<LevelEditorCheckpointZone>();
                        if (czone != null)
                        {
                            if(czone.IsScaleTooLarge(newScale))
                            {
                                return;
                            }
                        }
                    }
                    
                    // First clamp to ±PainterMaxSize, applied only on axes whose maximum is
                    // positive.
                    newScale = new Vector3(_selectedObjectDrawableData.PainterMaxSize.x > 0
                            ? Mathf.Clamp(newScale.x, -_selectedObjectDrawableData.PainterMaxSize.x,
                                _selectedObjectDrawableData.PainterMaxSize.x)
                            : newScale.x, _selectedObjectDrawableData.PainterMaxSize.y > 0
                            ? Mathf.Clamp(newScale.y, -_selectedObjectDrawableData.PainterMaxSize.y,
                                _selectedObjectDrawableData.PainterMaxSize.y)
                            : newScale.y, _selectedObjectDrawableData.PainterMaxSize.z > 0
                            ? Mathf.Clamp(newScale.z, -_selectedObjectDrawableData.PainterMaxSize.z,
                                _selectedObjectDrawableData.PainterMaxSize.z)
                            : newScale.z);
                    // X and Z are rounded to whole cells; restricted axes keep the drawable's
                    // current shader scale.
                    newScale = new Vector3(_selectedObjectDrawableData.RestrictedDrawingAxis.HasFlag(LevelEditorDrawableData.DrawRestrictedAxis.Right) ? _selectedObjectDrawableData.ShaderScaleX : Mathf.Round(newScale.x),
                        _selectedObjectDrawableData.RestrictedDrawingAxis.HasFlag(LevelEditorDrawableData.DrawRestrictedAxis.Up) ? _selectedObjectDrawableData.ShaderScaleY : newScale.y,
                        _selectedObjectDrawableData.RestrictedDrawingAxis.HasFlag(LevelEditorDrawableData.DrawRestrictedAxis.Forward) ? _selectedObjectDrawableData.ShaderScaleZ : Mathf.Round(newScale.z));
                    
                    //Clamps the restricted axis in case it got messed up somehow
                    newScale = new Vector3(Mathf.Clamp(newScale.x, -_selectedObjectDrawableData.PainterMaxSize.x,_selectedObjectDrawableData.PainterMaxSize.x),
                        Mathf.Clamp(newScale.y, -_selectedObjectDrawableData.PainterMaxSize.y, _selectedObjectDrawableData.PainterMaxSize.y),
                        Mathf.Clamp(newScale.z, -_selectedObjectDrawableData.PainterMaxSize.z, _selectedObjectDrawableData.PainterMaxSize.z));
                    
                    // Sound plays before scaling and only when the local offset changed since the
                    // last played sound.
                    PlayResizeXZAudio(offsetPlacement);
                    ApplyScaleToFloorObject(newScale);
                    
                    if (!Singleton<FraggleCommonManager>.Instance.IsUGCSceneActive())
                    {
                        // Snappables are regenerated only when the UGC scene is not active.
                        _selectedObjectDrawableData.GenerateSnappables(false);
                    }
                    
                    _selectedObjectDrawableData.CalculateCornerPositions();
                    _selectedObjectDrawableData.UpdatePlaceableUIPositions();

                    if (_shadowProjector.IsNotNull())
                    {
                        _shadowProjector.OnSelectedResized();
                    }
                }
                // Request is consumed only after a completed or skipped resize, never on the early
                // checkpoint return.
                _scaleDrawableObject = false;
            }
        }

        public Vector3 GetClosestTransformDirection(Transform transform, Vector3 inputDirection)
        {
            if (transform.IsNotNull())
            {
                // Picks whichever of ±right and ±forward lies closest to the input by squared
                // distance; up is never chosen. Example: an input of (0.6,0,0.8) on an unrotated
                // transform returns forward.
                float minimumMagnitude = float.MaxValue;
                float magnitude;
                int winner = -1;

                Vector3[] directions = { transform.right, -transform.right, transform.forward, -transform.forward};

                for (int i = 0; i < directions.Length; i++)
                {
                    magnitude = (inputDirection - directions[i]).sqrMagnitude;

                    if (magnitude < minimumMagnitude)
                    {
                        minimumMagnitude = magnitude;
                        winner = i;
                    }
                }

                // For a zero input every candidate is 1 away, and the strict comparison keeps the
                // first, transform.right.
                return directions[winner];
            }

            // No transform: the input comes back unchanged.
            return inputDirection;
        }

        protected void HandleFloorPainterReticleMovement()
        {
            Vector3 camForward = GetCameraForward();
            // Two-axis input read through the priority controller under CameraNavigation, then
            // clamped so diagonals are no faster.
            Vector2 axis = Singleton<LevelEditorInputPriorityController>.Instance.GetAxis2D(_rewiredPlayer, 100, 99, LevelEditorInputPriorityController.Classification.CameraNavigation);
            axis = Vector2.ClampMagnitude(axis, 1.0F);
            LevelEditorManager levelEditor = LevelEditorManager.Instance;
            
            if (levelEditor.Camera.JoystickSensitivity.IsNotNull())
            {
                axis = levelEditor.Camera.JoystickSensitivity.ApplyMapping(axis);
            }
            
            // Scaled to a 60 fps baseline and to the zoom level. Example: at 30 fps deltaTime*60
            // is 2, so each frame moves twice as far.
            axis *= (Time.deltaTime * 60.0f) * _reticleMovement.GetZoomSpeedMultiplier();
            float upDownMove = 0.0f;

            // Repeating presses of the two vertical actions, read as up and down.
            bool up = Singleton<LevelEditorInputPriorityController>.Instance.GetButtonRepeating(_rewiredPlayer, 106, LevelEditorInputPriorityController.Classification.CameraNavigation);
            bool down = Singleton<LevelEditorInputPriorityController>.Instance.GetButtonRepeating(_rewiredPlayer, 107, LevelEditorInputPriorityController.Classification.CameraNavigation);
            bool resizeDepth = false;
            int targetDepth = 0;
            if (up || down)
            {
                if (IsPaintingDrawable)
                {
                    if (_selectedObjectDrawableData.IsNotNull() && !_selectedObjectDrawableData.RestrictedDrawingAxis.HasFlag(LevelEditorDrawableData.DrawRestrictedAxis.Up))
                    {
                        // Reversing direction at depth id 1 goes to depth 2 and flips the growth
                        // direction.
                        if (((up && !_scalingDrawableUp) || (down && _scalingDrawableUp)) && _selectedObjectDrawableData.CurrentDepthId == 1)
                        {
                            targetDepth = 2;
                            _scalingDrawableUp = !_scalingDrawableUp;
                            _selectedObjectDrawableData.ShiftUpwards = _scalingDrawableUp;
                        }
                        else
                        {
                            // Pressing along the growth direction adds a depth step, and against
                            // it removes one. Example: growing up at depth 3, pressing down
                            // targets 2.
                            if (up)
                                targetDepth = _scalingDrawableUp ? _selectedObjectDrawableData.CurrentDepthId + 1 : _selectedObjectDrawableData.CurrentDepthId - 1;
                            else
                                targetDepth = _scalingDrawableUp ? _selectedObjectDrawableData.CurrentDepthId - 1 : _selectedObjectDrawableData.CurrentDepthId + 1;
                        }

                        // Resize sound plays even when the target depth turns out to be invalid;
                        // the move itself only happens for valid depths.
                        resizeDepth = true;
                        PlayResizeYAudio(targetDepth);
                        
                        if (_selectedObjectDrawableData.IsDepthValid(targetDepth))
                        {
                            Singleton<LevelEditorInputPriorityController>.Instance.Consume(LevelEditorInputPriorityController.Classification.ObjectManipulation);
                            upDownMove = up
                                ? _selectedObjectDrawableData.DrawableDepthIncrement
                                : -_selectedObjectDrawableData.DrawableDepthIncrement;
                        }
                    }
                }
                else
                {
                    // Outside painting, up and down move by the camera's vertical step.
                    upDownMove = up
                        ? levelEditor.Camera.VerticalMovementStep
                        : -levelEditor.Camera.VerticalMovementStep;
                }
            }
            
            // Move sound handling runs only outside painting and when camera navigation input may
            // fire.
            if (!IsPaintingDrawable && Singleton<LevelEditorInputPriorityController>.Instance.CanFire(LevelEditorInputPriorityController.Classification.CameraNavigation))
            {
                bool isButtonItIsHeight = Singleton<LevelEditorInputPriorityController>.Instance.GetButton(
                                              _rewiredPlayer, 106, LevelEditorInputPriorityController.Classification.CameraNavigation) ||
                                          Singleton<LevelEditorInputPriorityController>.Instance.GetButton(
                                              _rewiredPlayer, 107, LevelEditorInputPriorityController.Classification.CameraNavigation);
                if (isButtonItIsHeight)
                {
                    if (upDownMove != 0.0F)
                    {
                        // A direction change stops the current loop immediately so the other
                        // direction's sound can start.
                        if (Mathf.Sign(upDownMove) != Mathf.Sign(_audioPrevUpdown))
                        {
                            if (_moveUpDownAudioEvent.isValid())
                            {
                                AudioManager.StopAudioEvent(ref _moveUpDownAudioEvent, immediate: true);
                            }
                        }
                        
                        // Loop starts once and keeps playing while the buttons stay held.
                        if (!_moveUpDownAudioEvent.isValid())
                        {
                            EventInstance? createdEvent = AudioManager.CreateAudioEvent2D(upDownMove > 0.0F ? AudioManager.EventMasterData.CreativeModeItemMoveUp : AudioManager.EventMasterData.CreativeModeItemMoveDown);
                            if (createdEvent.HasValue)
                            {
                                _moveUpDownAudioEvent = createdEvent.Value;
                                _moveUpDownAudioEvent.start();
                            }
                        }

                        _audioPrevUpdown = upDownMove;
                    }
                }
                else
                {
                    // Releasing both buttons stops the loop.
                    StopDrawableUpDownAudioEvent();
                    _audioPrevUpdown = upDownMove;
                }
            }

            Vector3 move;
            // Outside painting, movement is camera-relative on the flattened forward; painting or
            // consecutive mode snaps movement to the grid's axes.
            if (!IsPaintingDrawable && !_consecutiveDrawable)
            {
                move = (camForward * axis.y) + (_camera.right * axis.x) + (Vector3.up * upDownMove);
            }
            else
            {
                move = (GetClosestTransformDirection(_drawablePainterGrid.transform, _camera.forward) * axis.y) + (GetClosestTransformDirection(_drawablePainterGrid.transform, _camera.right) * axis.x) + (_drawablePainterGrid.transform.up * upDownMove);
            }

            // Copy before clamping, used to detect whether the bounds check changed the move.
            Vector3 immutableMove = move;


            Bounds objectBounds = new Bounds();
            // With multi-select on, the whole selection's bounds are kept inside the map;
            // otherwise only the selected object's.
            if (levelEditor.GetAdvancedConfig().MultiSelectOn)
            {
                objectBounds = levelEditor.GetMultiselectHandler().GetSelectionBounds();
            }
            else if (_selectedObject.IsNotNull())
            {
                objectBounds = _selectedObject.GetWorldSpaceAxisAlignedBounds();
            }
            
            move = _reticleMovement.KeepReticleInMapBounds(move, this.CurrentReticleMode, objectBounds,out _,IsPaintingDrawable,true);

            if (!move.Approximately(Vector3.zero))
            {
                // Depth is applied only when a vertical press survived the bounds check and the
                // grid exists.
                if (_drawablePainterGrid.IsNotNull() && (up || down))
                {
                     _selectedObjectDrawableData.ApplyDepthToFloor(targetDepth, resizeDepth);
                }
            }

            bool canFillet = true;

            // A vertical press that got clamped cancels the height step and skips the snapping
            // path below.
            if (move != immutableMove && (up || down))
            {
                upDownMove = 0.0F;
                canFillet = false;
            }

            // Grid-driven movement: the move is worked out in the object's local frame.
            if (_drawablePainterGrid.IsNotNull() && !_gridSpawnedInAdvance)
            {
                move = Quaternion.Inverse(_selectedObject.transform.rotation) * move;
                
                if (_rightMaxDistReached || (_selectedObjectDrawableData.RestrictedDrawingAxis.HasFlag(LevelEditorDrawableData.DrawRestrictedAxis.Right) && IsPaintingDrawable) )
                {
                    Vector3 objectToReticle = Vector3.Project(ReticlePosition - _selectedObject.transform.position, _selectedObject.transform.right);
                    // Product ≥ 0 zeroes the move, so only motion back towards the object
                    // survives. Example: reticle 6 units right, move +0.5 gives 3 and is blocked;
                    // -0.5 gives -3 and is kept.
                    move.x = (Quaternion.Inverse(_selectedObject.transform.rotation) * objectToReticle).x *
                        move.x >= 0 ? 0 : move.x;
                }

                if (_forwardMaxDistReached || (_selectedObjectDrawableData.RestrictedDrawingAxis.HasFlag(LevelEditorDrawableData.DrawRestrictedAxis.Forward) && IsPaintingDrawable) )
                {
                    Vector3 objectToReticle = Vector3.Project(ReticlePosition - _selectedObject.transform.position, _selectedObject.transform.forward);
                    move.z = (Quaternion.Inverse(_selectedObject.transform.rotation) * objectToReticle).z *
                        move.z >= 0 ? 0 : move.z;
                }
                
                // Restricted move is turned back into world space and applied to both reticle and
                // camera.
                move = _selectedObject.transform.rotation * move; 
                
                ReticlePosition += move;
                levelEditor.Camera.Controller.Move(move);

                if (!IsPaintingDrawable)
                {
                    // Before a drag, the object follows the reticle across the grid plane in
                    // grid-local coordinates.
                    Vector3 localPoint = _drawablePainterGrid.transform.InverseTransformPoint(ReticlePosition);
                    localPoint.y = 0;
                    Vector3 newGridPoint = localPoint;

                    localPoint = _drawablePainterGrid.transform.rotation * localPoint;
                    Vector3 newPivotPoint = Vector3.zero;

                    // RoundNumberUpToMultiple returns 0 only for values in (-4, 0], so the object
                    // moves only once the reticle leaves that range on X or Z.
                    newPivotPoint.x = RoundNumberUpToMultiple(localPoint.x, 4);
                    newPivotPoint.z = RoundNumberUpToMultiple(localPoint.z, 4);

                    if (newPivotPoint.x != 0 || newPivotPoint.z != 0)
                    {
                        // Grid-local point is rounded to the nearest multiple of 4 to find the
                        // target cell.
                        newGridPoint.x = RoundNumberUpDownToMultiple(newGridPoint.x, 4);
                        newGridPoint.z = RoundNumberUpDownToMultiple(newGridPoint.z, 4);

                        Vector3 proposedWorldPosition = _drawablePainterGrid.transform.TransformPoint(newGridPoint);
                        
                        LevelEditorFloorPainter floorPainter = _drawablePainterGrid.GetComponent<LevelEditorFloorPainter>();

                        // Draw offset is removed so the object's pivot lines up with the cell.
                        Vector3 H = _selectedObjectDrawableData.transform.rotation * -_selectedObjectDrawableData.PainterDrawOffset;
                        proposedWorldPosition += H;
                        
                        Vector3 objectGridCoordinateOffset = proposedWorldPosition-_selectedObject.transform.position;
                        Vector3 localGridCoordinateOffset = Quaternion.Inverse(_drawablePainterGrid.transform.rotation)*objectGridCoordinateOffset;

                        // Values within 0.001 of an integer are snapped, so the modulo-4 test
                        // below is not spoilt by float error.
                        if (Helpers.FastApproximately(localGridCoordinateOffset.x, Mathf.Round(localGridCoordinateOffset.x), 0.001f))
                        {
                            localGridCoordinateOffset.x = Mathf.Round(localGridCoordinateOffset.x);
                        }
                        if (Helpers.FastApproximately(localGridCoordinateOffset.z, Mathf.Round(localGridCoordinateOffset.z), 0.001f))
                        {
                            localGridCoordinateOffset.z = Mathf.Round(localGridCoordinateOffset.z);
                        }

                        // The grid moves only before a drag starts, and only by whole 4-unit
                        // cells.
                        if(floorPainter && !floorPainter.HasStartPosition() && localGridCoordinateOffset.x % 4f == 0 && localGridCoordinateOffset.z % 4f == 0)
                        {
                            _drawablePainterGrid.transform.position = _drawablePainterGrid.transform.position +
                                                                      _drawablePainterGrid.transform.rotation *
                                                                      newGridPoint;
                        }
                        
                        // Object is placed relative to the grid whenever the reticle left the
                        // origin range, whether or not the grid moved.
                        _selectedObject.Position = _drawablePainterGrid.transform.position + H;
                    }

                    // Vertical steps move the object along its own up axis.
                    _selectedObject.Position += _selectedObject.transform.rotation * 
                                                new Vector3(0f, upDownMove, 0f);
                }
                else
                {
                    // While painting, half the height step goes into the offsets, matching the
                    // half-distance rule used for X and Z.
                    Vector3 heightPos = _selectedObject.transform.rotation * 
                                        new Vector3(0f, upDownMove / 2.0F, 0f);
                                        
                    _drawableObjectOffset += heightPos;
                    _addedUpOffset += heightPos;
                }
                
                // Grid-driven moves drop any snap and refresh the height helper.
                SelectedObjectSetUnsnapped();
                ShowHeightHelperForSelectedObject();
                // Grid follows vertical steps along its own up axis.
                _drawablePainterGrid.transform.position += _drawablePainterGrid.transform.rotation * 
                                                           new Vector3(0, upDownMove, 0);
            }
            else if (canFillet)
            {
                // Normal movement: reticle, camera and unsnapped position move together, then
                // snapping runs.
                ReticlePosition += move;
                levelEditor.Camera.Controller.Move(move);
                _selectedObject.NonSnappedPosition += move;

                PerformSnapping();
                
                if (!_selectedObject.IsSnapped)
                {
                    // Y is grid-rounded only on frames with a vertical step.
                    bool snapVertical = (upDownMove != 0F);
                    if (_selectedObject.ParentObject.IsNotNull())
                    {
                        // Parented objects snap using their parent's matrix; unparented ones use
                        // the world grid.
                        _selectedObject.Position = SnapToGrid(_selectedObject.NonSnappedPosition, _selectedObject.transform.parent.localToWorldMatrix, _selectedObject, snapVertical);
                    }
                    else
                    {
                        _selectedObject.Position = SnapToGrid(_selectedObject.NonSnappedPosition, _selectedObject, LevelEditorSnapType.World);
                    }
                }

                // A grid spawned ahead follows the object instead of driving it.
                if (_drawablePainterGrid.IsNotNull() && _gridSpawnedInAdvance)
                {
                    _drawablePainterGrid.transform.position =
                        _selectedObject.transform.position + DrawableGridOffsetIncludingDrawOffset;
                }
            }

            levelEditor.SetHeightHelperPosition(_selectedObject);

            // Fillets are refreshed only when something actually moved.
            if (!move.Approximately(Vector3.zero))
            {
                UpdateFillets();
            }
        }

        private bool MultiSelectEnabled
        {
            get
            {
                // False when there is no manager.
                var lem = LevelEditorManager.Instance;
                return lem.IsNotNull() && lem.MultiSelectEnabled;
            }
        }

        private void SelectedObjectClearCurrentSnapped()
        {
            if (MultiSelectEnabled)
            {
                LevelEditorManager levelEditor = LevelEditorManager.Instance;
                if (levelEditor.IsNotNull())
                {
                     // Every selected object gives up its snap links to objects outside the
                     // selection, while links inside the selection are kept.
                     IEnumerable<LevelEditorPlaceableObject> selectedObjects = levelEditor.SelectedObjectsRef;
                    foreach (LevelEditorPlaceableObject placeableObj in selectedObjects)
                    {
                        // Snap links are held on a floor group's main member, or on the object
                        // itself when it is not in a group.
                        LevelEditorPlaceableObject parent = LevelEditorGroup.FloorGroupMainOrSelf(placeableObj);

                        if (parent.IsNotNull())
                        {
                            foreach (LevelEditorPlaceableObject snapped in parent.SnappedWith)
                            {
                                // Removing the back-link on the partner side keeps both ends of
                                // each link consistent.
                                if (snapped.IsNotNull() && !selectedObjects.Contains(snapped))
                                {
                                    snapped.RemovedFromSnappedWith(parent);
                                }
                            }

                            parent.RemoveSnapExceptionsUsingWhitelist(selectedObjects);
                            parent.RemoveFromSnappedWithUsingWhitelist(selectedObjects);
                        }
                    }
                }
            }
            else
            {
                // Single selection: all snap links and exceptions of the object or its group main
                // are dropped.
                LevelEditorPlaceableObject parent = LevelEditorGroup.FloorGroupMainOrSelf(_selectedObject);
                
                parent.ClearSnappedWith();
                parent.RemoveAllSnapExceptions();
            }
        }

        private void SelectedObjectSetSnapped(LevelEditorSnappableBase.SnapResult snapResult)
        {
            if (_selectedObject.IsNotNull())
            {
                // Old links are cleared before the new two-way link is added.
                SelectedObjectClearCurrentSnapped();

                LevelEditorPlaceableObject parent = LevelEditorGroup.FloorGroupMainOrSelf(_selectedObject);
                
                parent.AddToSnappedWith(snapResult.Target);
                snapResult.Target.AddToSnappedWith(parent);

                // Snapped position goes to the selected object, while the links are stored on its
                // group main.
                _selectedObject.Position = snapResult.SnappedPos;

                foreach (LevelEditorPlaceableObject snapException in snapResult.SnapExceptions)
                {
                    if (snapException.IsNotNull())
                    {
                        parent.AddSnapExceptions(snapException);
                    }
                }

                // Socket is stored last; ShouldEvaluateSnapping keeps re-evaluating while one is
                // set.
                _selectedObject.ActiveSnapSocket = snapResult.Socket;
            }
        }

        public void SelectedObjectSetUnsnapped()
        {
            if (_selectedObject.IsNotNull())
            {
                // Socket is cleared before the links, so snapping no longer counts as active.
                _selectedObject.ActiveSnapSocket = null;

                SelectedObjectClearCurrentSnapped();
            }
        }

        protected void SelectedObjectClearActiveSnap()
        {
            if (_selectedObject.IsNotNull())
            {
                _selectedObject.ActiveSnapSocket = null;
            }
        }

        public void ShowHeightHelperForSelectedObject()
        {
            // Only shown for objects that ask for it.
            if (_selectedObject.IsNotNull() && _selectedObject.ShouldUseHeightHelper)
            {
                LevelEditorManager.Instance.ShowHeightHelper(_selectedObject);
            }
        }

        private void HideHeightHelperForSelectedObject()
        {
            LevelEditorManager.Instance.HideHeightHelper();
        }

        /// <summary>
        /// Empty means clouds cancel drawable else cancels doodad movement
        /// </summary>
        protected bool HandleFloorCancel(bool forceCancel = false, bool fromResize = false)
        {
            // Runs for a forced cancel, a queued cancel that CancelOperation now allows, or a
            // fresh cancel press the controller accepts.
            if (forceCancel || (_queuedAction == QueuedDrawableAction.CANCEL && Singleton<LevelEditorInputPriorityController>.Instance.CanFire(LevelEditorInputPriorityController.Classification.CancelOperation)) || Singleton<LevelEditorInputPriorityController>.Instance.GetButtonDown(_rewiredPlayer, 109, LevelEditorInputPriorityController.Classification.CancelOperation))
            {
                _queuedAction = QueuedDrawableAction.NONE;
                
                // Consumes CancelOperation and StateChange so the same press does not also leave
                // the state.
                Singleton<LevelEditorInputPriorityController>.Instance.Consume(LevelEditorInputPriorityController.Classification.CancelOperation);
                Singleton<LevelEditorInputPriorityController>.Instance.Consume(LevelEditorInputPriorityController.Classification.StateChange);
                StopDrawableUpDownAudioEvent();
                LevelEditorManager levelEditor = LevelEditorManager.Instance;
                // During a drag, cancel steps back to the pre-drag state instead of leaving the
                // painter.
                if (IsPaintingDrawable)
                {
                    levelEditor.UI.RemoveHudMessage("Floor Placement - Start",false);
                    levelEditor.UI.RemoveHudMessage("Floor Placement - Exit",false);
                    levelEditor.UI.RemoveHudMessage("Floor Placement - End",false);
                    levelEditor.UI.RemoveHudMessage("Floor Painter - Max Size",false);
                    levelEditor.UI.RemoveHudMessage("FloorOverlap",false);

                    // Editing an existing drawable: one undo step restores it, and the painter is
                    // then shut down.
                    if (_editingExistingDrawable)
                    {
                        _selectedObjectDrawableData.ShiftUpwards = true;
                        LevelEditorDrawableData data = _selectedObjectDrawableData;
                        levelEditor.DoUndo(true,-1);

                        DeselectObject();
                        HighlightObject(null);
                        data.OnObjectHoverOff();
                        _drawablePaintingEnabled = false;
                        _editingExistingDrawable = false;
                        _drawableObjectOffset = Vector3.zero;
                        Helpers.SafeDestroy(_drawablePainterGrid);

                        // Saved fade distance is restored only when it was above zero.
                        if (_drawableGridFadeDistance > 0)
                        {
                            levelEditor.EditorBoundsFloorGridFadeDistance = _drawableGridFadeDistance;
                        }
                    }
                    else
                    {
                        _selectedObjectDrawableData.ToggleCornerUI(false);
                        // Grid stays in follow mode after cancelling a first drag; a consecutive
                        // session keeps its previous setting.
                        _gridSpawnedInAdvance = _consecutiveDrawable ? _gridSpawnedInAdvance : true;
                        // Height added during the drag is removed, and scale and depth return to
                        // one cell.
                        _drawableObjectOffset -= _addedUpOffset;
                        _addedUpOffset = Vector3.zero;
                        
                        AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeItemScaleCancel,Vector3.zero);
                        ApplyScaleToFloorObject(Vector3.one);
                        _selectedObject.DrawableData.ApplyDepthToFloor(1, true);
                        _selectedObjectDrawableData.ShiftUpwards = true;

                        if (_consecutiveDrawable)
                        {
                            levelEditor.NavigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.FloorPaintConsecutivePlacement);
                        }
                        else
                        {
                            levelEditor.NavigationUIController.UpdateHints(LevelEditorNavigationUIController.Mode.FloorPaintPlacement);
                        }
                    }

                    ResetPrevFloorScale();
                    _drawablePainterController.ResetFloorPainting(); 
                    
                    // Outside consecutive mode, the unsnapped position jumps back to the reticle
                    // and snapping is forced to re-run.
                    if (!_consecutiveDrawable)
                    {
                        if (HasSelectedObject())
                        {
                            _selectedObject.NonSnappedPosition = ReticlePosition;
                            ForcePendingSnapReevaluation();
                            levelEditor.DrawableShowObjectInfo = true;
                        }
                    }
                    else
                    {
                        // Consecutive mode absorbs the next frame's jump instead.
                        _firstFrameResizeOrConsecutive = true;
                    }

                    if (_shadowProjector.IsNotNull())
                    {
                        _shadowProjector.OnSelectedResized();
                    }

                    // Painting ends through the setter, which also clears the world-space UI and
                    // requests a selection retest.
                    _reticlePosOffset = Vector3.zero;
                    IsPaintingDrawable = false;
                    _flipScaleDirection = false;
                    _scalingDrawableUp = true;
                }
                else
                {
                    // Not painting: cancel leaves the floor painter entirely.
                    levelEditor.UI.RemoveHudMessage("Floor Placement - Start", true);
                    levelEditor.UI.RemoveHudMessage("Floor Placement - Exit", true);
                    levelEditor.UI.RemoveHudMessage("Floor Placement - End", true);

                    if (_selectedObjectDrawableData.IsNotNull())
                    {
                        _selectedObjectDrawableData.Interactable = false;
                    }

                    // After a finished resize, the object is kept rather than cancel-placed.
                    if (!fromResize)
                    {
                        _objectCurrentlyAbove = null;
                        CancelPlaceSelectedObject();
                    }
                    
                    if (_drawableGridFadeDistance > 0)
                    {
                        levelEditor.EditorBoundsFloorGridFadeDistance = _drawableGridFadeDistance;
                    }
                    // Grid is destroyed and the selection sub-mode is reset with null.
                    Helpers.SafeDestroy(_drawablePainterGrid);

                    SetReticleSelectionSubMode(null);
                    HighlightObject(null);
                    levelEditor.DrawableShowObjectInfo = true;
                    IsPaintingDrawable = false;
                    _drawablePaintingEnabled = false;
                    _flipScaleDirection = false;
                    _placedDrawable = false;

                    // Only this branch returns true, telling callers the painter was left.
                    return true;
                }
            }
            else if (_rewiredPlayer.GetButtonDown(109))
            {
                // Raw cancel press the controller refused is queued for a later call.
                _queuedAction = QueuedDrawableAction.CANCEL;
            }

            return false;
        }

        //Deleted grid wouldnt work with TryRepositionDrawablePainterGrid
        protected void RemoveFloorPainterGrid()
        {
            // After the grid is gone, the object restarts from the reticle and snapping is forced
            // to re-run.
            Helpers.SafeDestroy(_drawablePainterGrid);

            if (HasSelectedObject())
            {
                _selectedObject.NonSnappedPosition = ReticlePosition;
                ForcePendingSnapReevaluation();
            }
        }

        protected void SnapAfterMovement(Vector3 postHandleReticleMovement, bool canFillet)
        {
            // Runs only when the reticle moved or the object was just spawned.
            if (HasSelectedObject() && (postHandleReticleMovement != Vector3.zero || _newlySpawnedObject))
            {
                _selectedObject.NonSnappedPosition += postHandleReticleMovement;
                MoveReticleToNonSnapped();

                bool fillet = canFillet && ShouldEvaluateSnapping();
                // A freshly spawned multi-selection is snapped without fillets.
                if (fillet && _multiSelect.Enabled && _newlySpawnedObject)
                {
                    fillet = false;
                }
                SnapAfterOperation(fillet);
            }

            // Spawn flag is cleared on every call, even when no snapping ran.
            _newlySpawnedObject = false;
        }

        public void SnapAfterRotation()
        {
            if (HasSelectedObject())
            {
                SnapAfterOperation(true);
            }
        }

        public void SnapAfterParameterResize()
        {
            if (HasSelectedObject())
            {
                // Forces an evaluation, because a resize changes snapping without moving the
                // position.
                ForcePendingSnapReevaluation();

                SnapAfterOperation(true);
            }
        }

        protected void SnapAfterParameterChange()
        {
            if (HasSelectedObject())
            {
                // Runs only when a re-evaluation was requested.
                if (!_forcedSnappingEvaluation) return;

                SnapAfterOperation(true);
            }
        }

        private void SnapAfterOperation(bool shouldFillet)
        {
            PerformSnapping();

            LevelEditorManager levelEditor = LevelEditorManager.Instance;

            // Snapped to a socket: only helpers update; otherwise the object is grid-snapped and
            // pushed back inside the map.
            if (_selectedObject.ActiveSnapSocket.IsNotNull())
            {
                UpdateHelpers(_selectedObject);
            }
            else
            {
                _selectedObject.Position = SnapToGrid(_selectedObject.NonSnappedPosition, _selectedObject, LevelEditorSnapType.World);
                
                Bounds objectBounds = _selectedObject.GetWorldSpaceAxisAlignedBounds();
                if (Helpers.KeepObjectBoundsInMapBounds(levelEditor.MapPlacementBounds, objectBounds, out Vector3 correction))
                {
                    _selectedObject.Position += correction;
                }
            }

            // Multi-select hands the fillet decision to its handler; a single object updates its
            // own fillets and UI.
            if (_multiSelect.Enabled)
            {
                _multiSelect.PostReticleMovement(shouldFillet);
            }
            else
            {
                if (shouldFillet)
                {
                    UpdateFillets();
                }
                LevelEditorWorldSpaceUIManager.Instance.UpdatePlaceableUIPositions(_selectedObject);
            }

            levelEditor.SetHeightHelperPosition(_selectedObject);

            // Any snap operation marks the scene dirty and clears test completion.
            levelEditor.SetCompletionCriteriaValue(LevelEditorProgressionCriteria.SceneIsDirty, true);
            levelEditor.SetCompletionCriteriaValue(LevelEditorProgressionCriteria.TestModeCompleted, false);
        }

        private void UpdateFillets()
        {
            // Skipped while the object is bouncing in.
            if (_selectedObject.IsNotNull() && !_selectedObject.SpawnBounceActive)
            {
                // Physics must see the moved transforms before fillets are recomputed.
                Physics.SyncTransforms();

                LevelEditorFillet.SyncTransforms(_selectedObject);
                LevelEditorFillet.UpdateFillets(_selectedObject);
            }
        }
        
        public void ForcePendingSnapReevaluation()
        {
            _forcedSnappingEvaluation = true;
        }

        private bool ExceededSnappingMovementThreshold()
        {
            // Straight-line distance since the last evaluation. Example: with a 0.1 threshold, a
            // 0.05 move does not re-evaluate.
            return Vector3.Distance(_selectedObject.NonSnappedPosition, _selectableObjectLastSnapEvalPos) >= SnappingMovementThreshold;
        }

        protected void TemporarilyDisableSnappingAfterCloning()
        {
            _snappingTemporarilyDisabled = true;
        }

        protected bool IsInputBlockingSnapping()
        {
            float holdTimeThreshold = BlockSnappingInputHeldTimeThreshold;
            float minimumInputNeeded = BlockSnappingMinimumInputNeeded;
            // Holding input 100 or 99 past the threshold and deflecting either one past the
            // minimum suppresses snapping. Example: held 1.2 s at 0.7 with a 1 s threshold and 0.6
            // minimum blocks it.
            bool heldLongEnough = _rewiredPlayer.GetAxisTimeActive(100) > holdTimeThreshold || _rewiredPlayer.GetAxisTimeActive(99) > holdTimeThreshold;
            bool inducedEnough = Mathf.Abs(_rewiredPlayer.GetAxis(100)) > minimumInputNeeded || Mathf.Abs(_rewiredPlayer.GetAxis(99)) > minimumInputNeeded;
            return heldLongEnough && inducedEnough;
        }

        private bool ShouldEvaluateSnapping()
        {
            // Re-evaluates when forced, when moved far enough, or while a snap socket is active.
            return _forcedSnappingEvaluation || (ExceededSnappingMovementThreshold() || _selectedObject.ActiveSnapSocket.IsNotNull());
        }

        private void PerformSnapping()
        {
            // With no selection the request is dropped.
            if (_selectedObject.IsNull())
            {
                _forcedSnappingEvaluation = false;
                return;
            }

            // Snapping off or object not snappable: any existing snap is cleared.
            if (LevelEditorManager.Instance.GetAdvancedConfig().ObjectSnappingOn && _selectedObject.IsSnappable())
            {
                if (!_selectedObject.SpawnBounceActive && !_snappingTemporarilyDisabled && ShouldEvaluateSnapping())
                {
                    // Suppressing input turns the result into NoSnap without querying targets.
                    bool snappingInputBlocked = IsInputBlockingSnapping();

                    bool prevSnapped = _selectedObject.IsSnapped;

                    // Socket is cleared and the position recorded before the query, so the result
                    // replaces the old snap.
                    SelectedObjectClearActiveSnap();
                    _selectableObjectLastSnapEvalPos = _selectedObject.NonSnappedPosition;

                    LevelEditorSnappableBase.SnapResult snapResult = snappingInputBlocked ? new LevelEditorSnappableBase.SnapResult() : LevelEditorSnappableBase.SnapToObject(_selectedObject, _selectedObject.NonSnappedPosition, _multiSelect);
                    LevelEditorSnappableBase.SnapResult.SnapType snapType = snappingInputBlocked ? LevelEditorSnappableBase.SnapResult.SnapType.NoSnap : snapResult.Type;

                    if (snapType == LevelEditorSnappableBase.SnapResult.SnapType.NoSnap)
                    {
                        SelectedObjectSetUnsnapped();
                        ShowHeightHelperForSelectedObject();
                    }
                    else
                    {
                        SelectedObjectSetSnapped(snapResult);
                    }

                    // Attach or detach sound plays only on a change of snapped state, snap type or
                    // object.
                    if (prevSnapped != _selectedObject.IsSnapped || snapType != _prevSnapType || _prevObjectToSnap != _selectedObject)
                    {
                        if(snapType == LevelEditorSnappableBase.SnapResult.SnapType.NoSnap)
                        {
                            Broadcaster.Instance.RaiseEvent(default(DetachAudioEvent));
                        }
                        else
                        {
                            Broadcaster.Instance.RaiseEvent(default(AttachAudioEvent));
                        }
                    }
                    _prevSnapType = snapType;
                    _prevObjectToSnap = _selectedObject;
                }
            }
            else
            {
                SelectedObjectSetUnsnapped();
            }
            // Both flags clear at the end of every call, including calls that skipped evaluation.
            _forcedSnappingEvaluation = false;
            _snappingTemporarilyDisabled = false;
        }
        
        protected void ProcessForcedSnapping()
        {
            if (_forcedSnappingEvaluation)
            {
                PerformSnapping();
            }
        }
        public void UpdateHelpers(LevelEditorPlaceableObject @object)
        {
            // Objects without a helper are skipped; otherwise the helper is snapped against every
            // other placeable's helper.
            LevelEditorHelper helper = @object.GetComponent<LevelEditorHelper>();
            if (helper == null) return;

            foreach (LevelEditorPlaceableObject noi in LevelIO.PlaceableObjects)
            {
                // Wall pillars and segments never serve as helper targets.
                if (noi.ObjectSemantic == LevelEditorPlaceableObject.Semantic.Wall_Pillar
                    || noi.ObjectSemantic == LevelEditorPlaceableObject.Semantic.Wall_Segment)
                    continue;

                // Other members of the current multi-selection are skipped, so the selection does
                // not snap to itself.
                if (_multiSelect.Enabled)
                {
                    if (noi.IsNotNull() && _multiSelect.ContainsInSelection(noi))
                    {
                        continue;
                    }
                }

                if (noi != @object)
                {
                    LevelEditorHelper otherHelper = noi.GetComponent<LevelEditorHelper>();
                    if (otherHelper.IsNotNull())
                    {
                        helper.SnapTo(otherHelper);
                    }
                }
            }
        }

        protected void RepositionDrawablePainterGrid()
        {
            if (_drawablePainterGrid.IsNotNull())
            {
                // Grid copies the object's rotation and offset position; the flag makes
                // HandlePositioningOnGrid skip its next tick.
                _drawablePainterGrid.transform.eulerAngles = _selectedObject.transform.eulerAngles;

                _drawablePainterGrid.transform.position = _selectedObject.transform.position + DrawableGridOffsetIncludingDrawOffset;
                _rotatedPlaceableAndGrid = true;
            }
        }

        public bool TryRepositionDrawablePainterGrid(LevelEditorDrawableData data)
        {
            // Only repositions when the given data belongs to the current drawable.
            if (data.IsNotNull() && data == _selectedObjectDrawableData)
            {
                RepositionDrawablePainterGrid();
                return true;
            }
            return false;
        }

        private void PlayResizeAudio(float parameterValue)
        {
            // Sound is released right after start, so FMOD frees it once it finishes playing.
            EventInstance? createdEvent = AudioManager.CreateAudioEvent2D(AudioManager.EventMasterData.CreativeModeItemResize);
            if(createdEvent.HasValue)
            {
                createdEvent.Value.setParameterByName(AudioManager.EventMasterData.CreativeModeResizeParam, parameterValue);
                createdEvent.Value.start();
                createdEvent.Value.release();
            }
        }

        private void PlayResizeXZAudio(Vector3 newPosDiff)
        {
            // X changes take priority over Z; the parameter comes from the direction of change.
            Vector3 diff = newPosDiff - _previousPosDiff;
            
            // An unchanged offset plays nothing and keeps the stored offset.
            if (diff.sqrMagnitude == 0.0F) return;
            
            float v = 0.0F;
            if (diff.x > 0.0F)
            {
                v = 0.0F; //going up in front
            }
            else if (diff.x < 0.0F)
            {
                v = 1.0F; //going down in front
            }
            else if (diff.z > 0.0F)
            {
                v = 4;//going up on left/right
            }
            else if (diff.z < 0.0F)
            {
                v = 5;//going down on left/right
            }

            PlayResizeAudio(v);
            _previousPosDiff = newPosDiff;
        }
        
        private void PlayResizeYAudio(float newHeightDiff)
        {
            // Compares against the last target depth that played; a rise plays 2 and a fall plays
            // 3.
            float diff = newHeightDiff - _previousHeigtDiff;
            
            if (diff == 0.0F) return;
            
            float v;
            if (diff >= 0.0F)
            {
                v = 2; //going up
            }
            else
            {
                v = 3; //going down
            }

            PlayResizeAudio(v);
            _previousHeigtDiff = newHeightDiff;
        }
        
        protected void StopDrawableUpDownAudioEvent()
        {
            // Stops immediately and only when an instance is live.
            if (_moveUpDownAudioEvent.isValid())
            {
                AudioManager.StopAudioEvent(ref _moveUpDownAudioEvent, immediate: true);
            }
        }
    }
}

/*
 * Runs the level editor scene from one MonoBehaviour. It keeps a current and previous editor
 * state, swaps them in ReplaceCurrentLevelEditorState, and passes input, Update and FixedUpdate to
 * the current state. It registers and unregisters placed objects, which covers cost and stock,
 * volume colliders and the undo pool. Selection, highlight and reticle values live in
 * ScriptableObject variables that raise Broadcaster events when they change. Completion and
 * progression criteria are kept in dictionaries that fall back to default tables. Awake builds
 * helpers and the player, Start pushes the first reticle state and starts the StartLevel
 * coroutine, and the test countdown and the save-then-publish flow run as coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
using Albenia.Framework;
using Albenia.Framework.ExtensionMethods;
using MIVAREX.Utility;
using FG.Common.CMS;
using FG.Common.Fraggle;
using Events;
using FG.Common.Character;
using FG.Common.UGCNetworking;
using BrisaRa;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using LevelEditor;
using LevelEditor.Runtime.ScriptableObjects;
using Catapult.Network.Gateway;
using Cinemachine;
using Rewired;
using BrisaRa.Rendering.XRay;

namespace FG.Common
{
/// <summary>
/// Awake assigns the static instance without checking for an existing one, and OnDestroy clears it
/// without checking, so the scene is expected to hold one manager at a time.
/// </summary>
public class LevelEditorManager : MonoBehaviour
{
#region Static Variables and Functions

    /// <summary>
    /// The shader property ID is resolved once and reused with a MaterialPropertyBlock. The line
    /// renderer can then be tinted without creating a per-renderer material instance.
    /// </summary>
    static readonly int MainColor = Shader.PropertyToID("_Color");
    /// <summary>
    /// This is the fade distance property on the editor bounds floor grid material.
    /// EditorBoundsFloorGridFadeDistance reads it from the shared material and writes it through a
    /// property block.
    /// </summary>
    static readonly int FadeDistance = Shader.PropertyToID("_FadeDistance");

    /// <summary>
    /// Assigned in Awake and cleared at the end of OnDestroy. Outside the lifetime of an editor
    /// scene it is null, which IsEditorSceneActive relies on.
    /// </summary>
    private static LevelEditorManager _instance = null;
    public static LevelEditorManager Instance
    {
        get { return _instance; }
    }

    public const string NiceObjectNamesKey = "LE_NiceObjectNames";

    public static readonly string PlaceableColliderTag = "PlacementCollider";
    public static readonly string IgnorePlaceableColliderTag = "IgnorePlaceableCollider";
    public static readonly string GhostObjectTag = "GhostObject";
    public static readonly string NotGrabbableLayer = "NotGrabbable";

    /// <summary>
    /// Only used by InitialiseWallPool, which looks up a scene object with this name when _poolRoot
    /// was not assigned in the prefab.
    /// </summary>
    const string _PoolingNodeName = "----------------POOLING";
    
    /// <summary>
    /// These are title keys passed to the qualified and eliminated result screens when a test run
    /// ends.
    /// </summary>
    const string _TestCompleteTitle = "wle_testcomplete";
    const string _TestFailedTitle = "wle_testfailed";

    /// <summary>
    /// Static, so it outlives any one manager. RegisterObject adds an entry for each own-collider
    /// of a volume object, UnregisterObject removes them, and ClearObjects empties the whole map.
    /// Dictionary.Add throws on a key that is already present, so a collider must not be registered
    /// twice.
    /// </summary>
    public static Dictionary<Collider, IVolumeObject> VolumeColliders = new Dictionary<Collider, IVolumeObject>(256);

    /// <summary>
    /// Returned by reference from SelectedObjectsRef when no selected-objects variable is assigned.
    /// Any write through that reference lands in this shared static field.
    /// </summary>
    static LevelEditorPlaceableObject[] _emptySelectedObjectsRef = new LevelEditorPlaceableObject[0];

    /// <summary>
    /// True only between Awake and OnDestroy of a manager, because those are the two places that
    /// set the instance.
    /// </summary>
    public static bool IsEditorSceneActive() => Helpers.IsNotNull(Instance);

    /// <summary>
    /// Resolved by name on every access. LayerMask.NameToLayer returns -1 when the layer is not
    /// defined in the project settings.
    /// </summary>
    public static int PlayerIgnoreLayer => LayerMask.NameToLayer("PlayerIgnore");
    public static int CameraColliderLayer => LayerMask.NameToLayer("CameraCollider");

    public LevelEditorCostManager CostManager => _levelEditorCostManager;
    // raycasts for playmode spawn will ignore placed objects that are tagged with "PlayerSpawnIgnore"
    // layers removed here will also be ignored.
    [SerializeField] private LayerMask _playModeInvalidLayers;
    /// <summary>
    /// Bitwise complement of the serialized mask, so every layer not marked invalid counts as a
    /// spawn layer. For example, if only bit 2 is set in _playModeInvalidLayers, the result has all
    /// bits except bit 2.
    /// </summary>
    public LayerMask PlayModeSpawnLayers => ~_playModeInvalidLayers;

    // pseudo-events that are temporarily being added to carry data back to the UI layer, with their associated
    // state-mappers to fetch the data out of them.
    // i.e. event->self type event that uses C#'s properties to auto bubble up events to the view-model.

    public PlaceableObjectVariable SelectedObjectVar => _selectedObject;
    public PlaceableObjectArrayVariable SelectedObjectsArrVar => _selectedObjects;
    public BoolVariable ShowObjectInfoVariable => _drawableShowObjectInfoVariable;
    public PlaceableObjectVariable HighlightedObjectVar => _highlightedObject;
    public WorldSpaceUIVariable WorldSpaceUIVar => _worldSpaceUIIn2DReticle;
    public ReticleModeVariable ReticleModeVar => _reticleMode;
    public ReticleSelectionSubModeVariable ReticleSubModeVar => _reticleSelectionSubMode;
    public ParamMenuContextVariable ParamContextVar => _paramMenuContext;

    public LevelEditorManagerIO IO => _levelEditorManagerIO;
    public LevelEditorManagerAudio Audio => _levelEditorManagerAudio;
    public LevelEditorManagerUI UI => _levelEditorManagerUI;
    public LevelEditorManagerGameMode GameMode => _levelEditorManagerGameMode;
    public LevelEditorManagerCamera Camera => _levelEditorManagerCamera;

    /// <summary>
    /// The shadow projector belongs to the reticle state, so this is null in every other state.
    /// </summary>
    public LevelEditorShadowProjector ShadowProjector => IsInLevelEditorState<LevelEditorStateReticle>() ?
                                                            (CurrentState as LevelEditorStateReticle).ShadowProjector : null;

    public LevelEditorNavigationUIController NavigationUIController =>
        Helpers.IsNotNull(_levelEditorManagerUI) ? _levelEditorManagerUI.NavigationUIController : null;

    public string LevelName => _levelEditorManagerIO.LevelName;
    public string LevelDescription => _levelEditorManagerIO.LevelDescription;

    /// <summary>
    /// Write-only. It forwards visibility to the LevelEditorUserGrid on the bounds object and does
    /// nothing when that object or component is missing.
    /// </summary>
    public bool EditorBoundsVisible
    {
        set
        {
            if (Helpers.IsNotNull(_editorBoundsPrefab) &&
                _editorBoundsPrefab.TryGetComponent(out LevelEditorUserGrid editorBounds))
            {
                editorBounds.SetBoundsVisibility(value);
            }
        }
    }

    /// <summary>
    /// The getter reads the value stored on the shared material, while the setter writes a
    /// per-renderer override into a property block. The two store the value in different places.
    /// Both sides fall back to 0 or a no-op when Awake did not find a MeshRenderer on the bounds
    /// object.
    /// </summary>
    public float EditorBoundsFloorGridFadeDistance
    {
        get
        {
            return Helpers.IsNotNull(_editorBoundsFloorGridMaterial)
                ? _editorBoundsFloorGridMaterial.GetFloat(FadeDistance)
                : 0f;
        }
        set
        {
            if (Helpers.IsNotNull(_editorBoundsMeshRenderer))
            {
                // Fetching the block first keeps any other overrides already stored for material
                // index 0. Only the fade distance is replaced before the block is written back.
                _editorBoundsMeshRenderer.GetPropertyBlock(_editorBoundsMaterialPropertyBlock, 0);
                _editorBoundsMaterialPropertyBlock.SetFloat(FadeDistance, value);
                _editorBoundsMeshRenderer.SetPropertyBlock(_editorBoundsMaterialPropertyBlock, 0);
            }
        }
    }

    public ILevelEditorState PreviousState => _previousLevelEditorState;
    public ILevelEditorState CurrentState => _currentLevelEditorState;
    
    public bool LevelLoading => _levelLoading;

    /// <summary>
    /// True only while StartLevel has the loading flag set and a level loader exists that reports
    /// it is in its post-load object pass.
    /// </summary>
    public bool InPostLoadObjects => _levelLoading && Helpers.IsNotNull(_levelLoader) && _levelLoader.InPostLoadObjects;

    public bool MultiSelectEnabled
    {
        get
        {
            global::LevelEditor.LevelEditorMultiSelectionHandler multiSelectHandler = GetMultiselectHandler();
            return Helpers.IsNotNull(multiSelectHandler) && multiSelectHandler.Enabled;
        }
    }

    /// <summary>
    /// These three delegate to the undo recorder, which Start creates, so they are usable only
    /// after Start has run.
    /// </summary>
    public int GUIIndex => _recordChanges.GetCurrentIndex();
    public bool IsRestoring => _recordChanges.IsRestoring;
    public bool IsRestoringALot => _recordChanges.IsRestoringALot;

    public bool IsCloning { get => LevelIO.IsCloning; set => LevelIO.IsCloning = value; }
    public event Action onCleanupNonPlaceableObjects;
    /// <summary>
    /// ReplaceCurrentLevelEditorState calls this on every entry into the reticle state, letting
    /// subscribers remove objects that are not placeables before editing resumes.
    /// </summary>
    public void CleanupNonPlaceableObjects()
    {
        onCleanupNonPlaceableObjects?.Invoke();
    }

    /// <summary>
    /// ReplaceCurrentLevelEditorState moves the current state into _previousLevelEditorState before
    /// storing the next one. These two fields therefore always hold the last two states, and
    /// LoadPreviousLevelEditorState can swap them.
    /// </summary>
    ILevelEditorState _currentLevelEditorState     = null;
    ILevelEditorState _previousLevelEditorState    = null;

    // start platform and end platform for this map
    LevelEditorPlaceableObject _startPlatform   = null;
    /// <summary>
    /// Filled by GetStartAndEndPlatforms. The fields keep their last value until that method
    /// assigns them again.
    /// </summary>
    LevelEditorPlaceableObject _endPlatform     = null;

    public LevelEditorPlaceableObject StartPlatform => _startPlatform;
    public LevelEditorPlaceableObject EndPlatform => _endPlatform;

    /// <summary>
    /// Uses an `is` test, so the check also succeeds when the current state is a subclass of T. A
    /// null state gives false.
    /// </summary>
    public bool IsInLevelEditorState<T>() where T : ILevelEditorState => _currentLevelEditorState is T;

    public bool IsInObjectMenuState()
    {
        return IsInLevelEditorState<LevelEditorStateObjectMenu>();
    }

    public bool IsDestroying { get; private set; } = false;

    public bool IsPreviousLevelEditorState<T>() where T : ILevelEditorState => _previousLevelEditorState is T;

    /// <summary>
    /// Compares runtime types only, so two separate instances of the same state class count as the
    /// same. Passing null throws, because GetType is called on both arguments.
    /// </summary>
    public bool IsLevelEditorStateTheSame(ILevelEditorState a, ILevelEditorState b)
    {
        return (a.GetType() == b.GetType());
    }

    /// <summary>
    /// Checks the state that was active before the current one. This is how callers tell whether
    /// the editor just came back from explore or test.
    /// </summary>
    public bool WasInPlayState()
    {
        return (_previousLevelEditorState is LevelEditorStateExplore || 
                     _previousLevelEditorState is LevelEditorStateTest);
    }

    public bool IsInPlayState()
    {
        return (_currentLevelEditorState is LevelEditorStateExplore || 
                     _currentLevelEditorState is LevelEditorStateTest);
    }
    
    public bool IsInExplore() 
    {
        return (_currentLevelEditorState is LevelEditorStateExplore);
    }
    
    public bool IsInTest() 
    {
        return (_currentLevelEditorState is LevelEditorStateTest);
    }

    /// <summary>
    /// StartTestCountdown sets this while it waits for the overlay to activate objects.
    /// RemoveSoundWhenPublishing waits until it is false again.
    /// </summary>
    public bool CountdownTimerActive
    {
        get
        {
            return _isInCountdown;
        }
        set
        {
            _isInCountdown = value;
        }
    }
    
    /// <summary>
    /// Created inactive by MakeBean in Awake and kept for the life of the manager. The publish and
    /// test-result paths deactivate it.
    /// </summary>
    GameObject _playerGameObject = null;


    [Header("Prefabs")]
    [FormerlySerializedAs("_playerPrefab")]
    public GameObject PlayerPrefab;

    [FormerlySerializedAs("_reticlePrefab")] public GameObject ReticlePrefab;

    [FormerlySerializedAs("_shadowProjectorPrefab")] public GameObject ShadowProjectorPrefab;

    /// <summary>
    /// Awake takes the MeshRenderer and its first shared material from this object.
    /// SetupMapBoundsAndVisuals resizes it.
    /// </summary>
    [SerializeField] GameObject _editorBoundsPrefab;

    [FormerlySerializedAs("_floorPainterGrid")]
    public GameObject FloorPainterGrid;

    [FormerlySerializedAs("_heightHelperPrefab")]
    public GameObject HeightHelperPrefab;

    public LevelEditorDebugPanel DebugPanel;

    [Space]
    [Header("Group Prefabs")]
    [FormerlySerializedAs("_groupPrefab")]
    public GameObject GroupPrefab;

    [Space]
    [Header("Cost")]
    [Space]
    [Header("Line Renderers")]
    [FormerlySerializedAs("_objectLinkerLineRenderer")]
    public LineRenderer ObjectLinkerLineRenderer;

    [FormerlySerializedAs("_alignmentHelper")]
    public LevelEditorAlignmentHelper AlignmentHelper;
    
    /// <summary>
    /// Refers to the "----------------POOLING" node
    /// </summary>
    [SerializeField]
    [Tooltip("the \"----------------POOLING\" node")]
    Transform _poolRoot;
    
    public Transform PoolRoot => _poolRoot;

    /// <summary>
    /// Both bounds are set by SetupMapBoundsAndVisuals. MapPlacementBounds is a copy of
    /// CurrentMapBounds with its top lowered.
    /// </summary>
    [NonSerialized] public Bounds CurrentMapBounds;
    [NonSerialized] public Bounds MapPlacementBounds;

    /// <summary>
    /// The StartLevel coroutine started in Start. Callers can yield on it to wait until level
    /// loading finishes.
    /// </summary>
    public Coroutine Loading { get; private set; }

    /// <summary>
    /// Not serialized: Awake adds these two as components on this GameObject, so they always exist
    /// once Awake has run.
    /// </summary>
    LevelEditorManagerIO _levelEditorManagerIO;
    LevelEditorManagerAudio _levelEditorManagerAudio;

    [Space]
    [Header("Managers")]
    [SerializeField] LevelEditorManagerUI                   _levelEditorManagerUI       = null;
    [SerializeField] LevelEditorManagerGameMode             _levelEditorManagerGameMode = null;
    [SerializeField] LevelEditorManagerCamera               _levelEditorManagerCamera   = null;
    [SerializeField] LevelEditorCostManager                 _levelEditorCostManager     = null;
    /// <summary>
    /// If not assigned in the prefab, InitialiseWallPool tries to attach one at runtime.
    /// </summary>
    [SerializeField] global::LevelEditor.LevelEditorWallPool        _levelEditorWallPool        = null;
    
    public global::LevelEditor.LevelEditorWallPool LevelEditorWallPool => _levelEditorWallPool;

    // editor dragging can round object position to nearest 1 (can be 0.5 in certain contexts i.e. wall points) modulo divided by this.
    // positions are divided by this value, rounded then multiplied again to achieve the division
    public float GridSnapDivisorXZ = 1f; 
    public float WallBuilderAngleLimit = 5f;
    [FormerlySerializedAs("_undoLerpTime")]
    public float UndoLerpTime = 0.5f;

    public int NumObjectsPlacedInSession => _numObjectsPlacedInSession;
    /// <summary>
    /// Incremented by RegisterObject only when no level is loading, so objects restored by a load
    /// are not counted as placed in this session.
    /// </summary>
    int _numObjectsPlacedInSession = 0;
    
    /// <summary>
    /// Both properties read the same global budget. CanAffordObjectCost and
    /// UpdateCompletionCriteria use MaxAllowedBuildPoints, while IsOverBudget uses
    /// MaxValidBuildPoints.
    /// </summary>
    public int MaxValidBuildPoints => CMSGlobalSettings.UGCBudgetLimit;
    public int MaxAllowedBuildPoints => CMSGlobalSettings.UGCBudgetLimit;

    /// <summary>
    /// Used as the budget under the dev theme. Any int sum is at most int.MaxValue, so the
    /// affordability check `used + cost &lt;= int.MaxValue` passes for every cost.
    /// </summary>
    int _devThemeBuildPoints = int.MaxValue;

    [Header("Fall Guy Customisation")]
    [SerializeField]
    CostumeOption _costumeTop;
    [SerializeField]
    CostumeOption _costumeBottom;
    [SerializeField]
    SkinPatternOption _costumeSkinPattern;
    [SerializeField]
    ColourOption _colourOption;

    /// <summary>
    /// Set for the duration of StartLevel. While it is true, Update skips state input and
    /// RegisterObject does not count placements. UpdateCompletionCriteria also suppresses its
    /// completion sound.
    /// </summary>
    bool _levelLoading = false;
    
    /// <summary>
    /// One event object is created on the first world-space UI change and then mutated and
    /// re-raised for each later change, so it is not reallocated. Listeners that keep the event see
    /// its later values.
    /// </summary>
    OnWorldSpaceUIInReticleChanged _onCachedWorldSpaceUIInReticleChangedEvent = null;

    /// <summary>
    /// A level-scoped modifier manager built in Awake. InitialiseLocalCharacter sets it as the
    /// character's modifier parent.
    /// </summary>
    FG.Common.Character.CharacterModifierManager _levelModifierManager;

    /// <summary>
    /// Created in Awake. Until then, SetObjectLinkerLineRendererColour does nothing.
    /// </summary>
    MaterialPropertyBlock _objectLinkerMaterialPropertyBlock;

    /// <summary>
    /// These ScriptableObject variables hold the shared selection and reticle data read by the UI.
    /// Each wrapper property below checks that its variable is assigned and otherwise returns a
    /// default or ignores the write.
    /// </summary>
    [Header("ScriptableObject Variables")]
    [SerializeField] PlaceableObjectVariable            _selectedObject                 = null;
    [SerializeField] PlaceableObjectArrayVariable       _selectedObjects                = null;
    [SerializeField] BoolVariable                       _drawableShowObjectInfoVariable = null;
    [SerializeField] PlaceableObjectVariable            _highlightedObject              = null;
    [SerializeField] WorldSpaceUIVariable               _worldSpaceUIIn2DReticle        = null;
    [SerializeField] ReticleModeVariable                _reticleMode                    = null;
    [SerializeField] ReticleSelectionSubModeVariable    _reticleSelectionSubMode        = null;
    [SerializeField] ParamMenuContextVariable           _paramMenuContext               = null;

    #region Selection Properties
    
    /// <summary>
    /// Unlike most wrappers here, this setter stores the value without raising a Broadcaster event.
    /// Writing the same object again is skipped.
    /// </summary>
    public LevelEditorPlaceableObject SelectedObject
    {
        get
        {
            return Helpers.IsNotNull(_selectedObject) ? _selectedObject.RuntimeValue : null;
        }
        set
        {
            if (Helpers.IsNotNull (_selectedObject) && _selectedObject.RuntimeValue != value)
            {
                _selectedObject.RuntimeValue = value;
            }
        }
    }

    /// <summary>
    /// The getter casts the stored value and falls back to Normal when the variable is missing. The
    /// setter raises OnReticleSubModeChanged only when the value actually changes.
    /// </summary>
    public LevelEditorStateReticleInputHandler.ReticleSelectionSubMode ReticleSelectionSubMode
    {
        get => Helpers.IsNotNull(_reticleSelectionSubMode)
            ? (LevelEditorStateReticleInputHandler.ReticleSelectionSubMode) _reticleSelectionSubMode.RuntimeValue
            : LevelEditorStateReticleInputHandler.ReticleSelectionSubMode.Normal;
         set
        {
            if (Helpers.IsNotNull(_reticleSelectionSubMode) 
                && _reticleSelectionSubMode.RuntimeValue != value)
            {
                _reticleSelectionSubMode.RuntimeValue = value;
                Broadcaster.Instance.RaiseEvent<OnReticleSubModeChanged>(new OnReticleSubModeChanged());
            }
        }
    }

    /// <summary>
    /// Falls back to ObjectSelected without a variable. The setter stores changes but raises no
    /// event; ReplaceCurrentLevelEditorState raises OnReticleModeChanged on state changes instead.
    /// </summary>
    public LevelEditorStateReticleBase.ReticleMode ReticleMode
    {
        get => Helpers.IsNotNull(_reticleMode)
            ? (LevelEditorStateReticleBase.ReticleMode) _reticleMode.RuntimeValue
            : LevelEditorStateReticleBase.ReticleMode.ObjectSelected;
        set
        {
            if (Helpers.IsNotNull(_reticleMode)
                && _reticleMode.RuntimeValue != value)
            {
                _reticleMode.RuntimeValue = value;
            }
        }
    }

    /** Please don't fiddle with the GO directly, as we're using a custom ITransformAdorner which positions
     * the UI elements using the go's transform.
     */
    public LevelEditorWorldSpaceUI WorldSpaceUIIn2DReticle
    {
        // Returns null when the variable is not assigned. Setting the same value again raises
        // nothing.
        get => Helpers.IsNotNull(_worldSpaceUIIn2DReticle)
            ? _worldSpaceUIIn2DReticle.RuntimeValue
            : null;
        set
        {
            if (Helpers.IsNotNull(_worldSpaceUIIn2DReticle)
                && _worldSpaceUIIn2DReticle.RuntimeValue != value)
            {
                _worldSpaceUIIn2DReticle.RuntimeValue = value;
                // The cached event is built once with the first value. Afterwards only its payload
                // is replaced before it is raised again.
                if (_onCachedWorldSpaceUIInReticleChangedEvent == null)
                {
                    _onCachedWorldSpaceUIInReticleChangedEvent = new OnWorldSpaceUIInReticleChanged(value);
                }
                else
                {
                    _onCachedWorldSpaceUIInReticleChangedEvent.LevelEditorWorldSpaceUI = value;
                }

                Broadcaster.Instance.RaiseEvent(_onCachedWorldSpaceUIInReticleChangedEvent);
            }
        }
    }

    /// <summary>
    /// Reads false without a variable. The setter raises OnDrawableShowObjectInfoChanged only on an
    /// actual change.
    /// </summary>
    public bool DrawableShowObjectInfo
    {
        get
        {
            return Helpers.IsNotNull(_drawableShowObjectInfoVariable)
                ? _drawableShowObjectInfoVariable.RuntimeValue
                : false;
        }
        set
        {
            if (Helpers.IsNotNull(_drawableShowObjectInfoVariable)
                && _drawableShowObjectInfoVariable.RuntimeValue != value)
            {
                _drawableShowObjectInfoVariable.RuntimeValue = value;
                Broadcaster.Instance.RaiseEvent(new OnDrawableShowObjectInfoChanged());
            }
        }
    }

    public LevelEditorPlaceableObject HighlightedObject
    {
        get
        {
            return Helpers.IsNotNull(_highlightedObject) 
                ? _highlightedObject.RuntimeValue 
                : null;
        }
    }
    
    /// <summary>
    /// Applies a change only when the value differs from the stored one. With force set to true,
    /// the same object is re-applied, which raises the event, resets the navigation timers and
    /// recomputes the highlight cost again.
    /// </summary>
    public void SetHighlightedObject(LevelEditorPlaceableObject value, bool force = false)
    {
        if (Helpers.IsNotNull(_highlightedObject))
        {
            if (_highlightedObject.RuntimeValue != value)
            {
                _highlightedObject.RuntimeValue = value;
                ApplyHighlightChange();
            }
            else
            {
                if (force)
                {
                    ApplyHighlightChange();
                }
            }
        }

        void ApplyHighlightChange()
        {
            // The highlight cost uses GetCost(false, false). Clearing the highlight sets the
            // highlighted build points to 0, and a real object sets them to its own cost.
            Broadcaster.Instance.RaiseEvent(new OnHighlightObjectChanged());

            // Assumes the UI manager and cost manager are assigned. Neither is null-checked here.
            _levelEditorManagerUI.NavigationUIController.ResetObjectTimers();
            _levelEditorCostManager.SetHighlightBuildPoints(Helpers.IsNull(_highlightedObject.RuntimeValue)
                ? 0
                : _highlightedObject.RuntimeValue.GetCost(false, false));            
        }
    }
    
    /// <summary>
    /// For use after an already highlighted object's cost changed. It recomputes the highlight
    /// points and raises the event only when something is highlighted; with no highlight it does
    /// nothing.
    /// </summary>
    public void UpdateHighlightedCost()
    {
        if (Helpers.IsNotNull(_highlightedObject) && Helpers.IsNotNull(_highlightedObject.RuntimeValue))
        {
            _levelEditorCostManager.SetHighlightBuildPoints(_highlightedObject.RuntimeValue.GetCost(false, false));
            Broadcaster.Instance.RaiseEvent(new OnHighlightObjectChanged());
        }
    }

    /// <summary>
    /// A ref return, so a caller can replace the array inside the variable directly. Doing so
    /// bypasses the SelectedObjects setter, which means no cost update and no
    /// OnMultiSelectionChanged event.
    /// </summary>
    public ref LevelEditorPlaceableObject[] SelectedObjectsRef
    {
        get
        {
            if (Helpers.IsNotNull(_selectedObjects))
            {
                return ref _selectedObjects.RuntimeValue;
            }
            else
            {
                return ref _emptySelectedObjectsRef;
            }
        }
    }

    public LevelEditorPlaceableObject[] SelectedObjects
    {
        get
        {
            return Helpers.IsNotNull(_selectedObjects)
                ? _selectedObjects.RuntimeValue
                : null;
        }
        set
        {
            if (Helpers.IsNotNull(_selectedObjects))
            {
                // A null array is given length -1, so null and empty compare as different. For
                // example, changing from null to an empty array still counts as a change and
                // raises the event.
                var valueLength = Helpers.IsNull(value) ? -1 : value.Length;
                var runtimeValueLength = Helpers.IsNull(_selectedObjects.RuntimeValue) ? -1 : _selectedObjects.RuntimeValue.Length;

                bool bAreEqual = valueLength == runtimeValueLength;
                
                // Element-wise reference comparison that stops at the first mismatch. [A,B]
                // against [A,B] is equal and skipped, while [A,B] against [B,A] differs at index
                // 0.
                for (int i = 0; bAreEqual && i < valueLength; i++)
                {
                    bAreEqual = value[i] == _selectedObjects.RuntimeValue[i];
                }

                if (!bAreEqual)
                {
                    _selectedObjects.RuntimeValue = value;

                    // The cost is recomputed from the new array before OnMultiSelectionChanged is
                    // raised, so listeners read the updated highlight points.
                    SetSelectedObjectsCostHighlight();
                    
                    Broadcaster.Instance.RaiseEvent(new OnMultiSelectionChanged());
                }
            }
        }
    }

    /// <summary>
    /// Sums GetCost(true, false) over the selected array, which includes group member costs.
    /// Selected costs of 3 and 5 give highlight points of 8, and a null array gives 0. The
    /// selected-objects variable must be assigned, because it is not null-checked here.
    /// </summary>
    public void SetSelectedObjectsCostHighlight()
    {
        int cost = 0;
        for (int i = 0; _selectedObjects.RuntimeValue != null && i < _selectedObjects.RuntimeValue.Length; i++)
        {
            cost += _selectedObjects.RuntimeValue[i].GetCost(true, false);
        }

        _levelEditorCostManager.SetHighlightBuildPoints(cost);
    }

    /// <summary>
    /// Values are cast to and from the variable's stored value. Start sets the stored value to
    /// Close.
    /// </summary>
    public enum ParamMenuContext
    { // do not change order
        Show, Cancel, Accept, Close
    }

    public ParamMenuContext CurrentParamMenuContext
    {
        get => Helpers.IsNotNull(_paramMenuContext) 
            ? (ParamMenuContext) _paramMenuContext.RuntimeValue
            : ParamMenuContext.Show;
        set
        {
            if (Helpers.IsNotNull(_paramMenuContext)
                && _paramMenuContext.RuntimeValue != value)
            {
                _paramMenuContext.RuntimeValue = value;
                Broadcaster.Instance.RaiseEvent(new OnParameterMenuContextChanged());
            }
        }
    }

    #endregion

    #region Completion Criteria

    /// <summary>
    /// Each value is also an index into LevelEditorProgressionCriteriaDefaults, which
    /// SetProgressionCriteriaBoolArray sizes to four entries. Adding a value needs a matching
    /// default slot.
    /// </summary>
    public enum LevelEditorProgressionCriteria
    {
        SceneIsDirty,
        OverBudget,
        TestModeCompleted,
        LevelPublished
    }

    /// <summary>
    /// Objective criteria from the options singleton. UpdateCompletionCriteria rebuilds it, and a
    /// missing key reads from LevelEditorOptionsSingleton.CriteriaDefaults.
    /// </summary>
    readonly Dictionary<LevelEditorOptionsSingleton.Criteria, bool> _completionCriteria = new Dictionary<LevelEditorOptionsSingleton.Criteria, bool>();
    /// <summary>
    /// Progression flags. A missing key reads from LevelEditorProgressionCriteriaDefaults, which
    /// makes SceneIsDirty true and the others false.
    /// </summary>
    readonly Dictionary<LevelEditorProgressionCriteria, bool> _levelEditorProgressionCriteria = new Dictionary<LevelEditorProgressionCriteria, bool>();

    /// <summary>
    /// Static and filled in Awake by SetProgressionCriteriaBoolArray. GetCompletionCriteriaStatus
    /// indexes it for every criterion with no explicit value.
    /// </summary>
    static bool[] LevelEditorProgressionCriteriaDefaults;
    
    #endregion Completion Criteria

    /// <summary>
    /// The setter stores the caller's set itself rather than a copy, so later changes to that set
    /// are visible here.
    /// </summary>
    HashSet<LevelEditorPlaceableObject> _persistentSelectedGameObjects = new HashSet<LevelEditorPlaceableObject>();

    /// <summary>
    /// Created in Start. Undo, redo, recording and pooling of unregistered objects all go through
    /// it.
    /// </summary>
    global::LevelEditor.LevelEditorRecordChanges _recordChanges = null;
    
    public void SetStatePersistentSelectedObjects(HashSet<LevelEditorPlaceableObject> selectedGameObjects)
    {
        _persistentSelectedGameObjects = selectedGameObjects;
    }

    public HashSet<LevelEditorPlaceableObject> GetStatePersistentSelectedObjects()
    {
        return _persistentSelectedGameObjects;
    }

    public GameObject GetPlayerGameObject()
    {
        return _playerGameObject;
    }

    public GameObject GetReticleGameObject()
    {
        return Camera.ReticleGameObject;
    }

    /// <summary>
    /// Stores the player and then, when it is not null, applies the serialized costume, pattern and
    /// colour. It also registers the character's colliders and applies emote customisation from the
    /// player profile when one exists.
    /// </summary>
    public void SetPlayerGameObject(GameObject playerObject)
    {
        _playerGameObject = playerObject;
        
        if (Helpers.IsNotNull (playerObject))
        {
            FallguyCustomisationHandler fallguyCustomisationHandler = playerObject.GetComponentInChildren<FallguyCustomisationHandler>();
            if (fallguyCustomisationHandler != null)
            {
                if (_costumeTop && _costumeBottom)
                {
                    fallguyCustomisationHandler.UpdateCostumeOption(_costumeTop, false);
                    fallguyCustomisationHandler.UpdateCostumeOption(_costumeBottom, false);
                }

                fallguyCustomisationHandler.UpdatePatternTexture(_costumeSkinPattern);
                fallguyCustomisationHandler.UpdateColourOption(_colourOption);
                fallguyCustomisationHandler.CheckAndUseOptimisedShadowShader(false);
            }

            // includeInactive is true, so the controller is found even though MakeBean passes the
            // player while it is still inactive.
            FallGuysCharacterController playerController = playerObject.GetComponentInChildren<FallGuysCharacterController>(true);

            Singleton<FraggleCommonManager>.Instance.AddPlayerColliders(playerController);
            
            // Apply CMS CustomisationSelections if they exist, and also remove this duplication in GameArenaState Start
            Singleton<CustomisationManager>.Instance.ApplyEmoteOptionsToFallGuy(playerController, Singleton<GlobalGameStateClient>.Instance?.PlayerProfile?.CustomisationSelections);
        }
    }

    /// <summary>
    /// Adds a ClientPlayerUpdateManager to this manager's GameObject. ResetLocalCharacter later
    /// finds that component and destroys it, so calls to the two methods are meant to alternate.
    /// The character is registered and started before its modifier parent and speed-boost authority
    /// are set. The initialized event is raised last, with index 0.
    /// </summary>
    public void InitialiseLocalCharacter(GameObject playerGameObject,
        out FallGuysCharacterController characterController,
        out ClientPlayerUpdateManager playerUpdateManager)
    {
        characterController = playerGameObject.GetComponent<FallGuysCharacterController>();
        playerUpdateManager = gameObject.AddComponent<ClientPlayerUpdateManager>();

        playerUpdateManager.RegisterPlayer (characterController, true);
        characterController.ApplyGravity = true;
        playerUpdateManager.GameIsStarting();

        characterController.SetCharacterModifierParent(_levelModifierManager);

        characterController.SpeedBoostManager.SetAuthority(true);
        characterController.SpeedBoostManager.SetCharacterController(characterController);
        
        Broadcaster.Instance.RaiseEvent(new OnFragglePlayerInitialized(characterController, 0));
    }

    public void ResetLocalCharacter(GameObject playerGameObject)
    {
        // The player is deactivated first. The TriggerTest…Anim methods rely on this, because they
        // return early when the player is no longer active in the hierarchy.
        playerGameObject.SetActive(false);

        ClientPlayerUpdateManager playerUpdateManager = gameObject.GetComponent<ClientPlayerUpdateManager>();

        // Cleanup runs only when an update manager is on this GameObject, which means
        // InitialiseLocalCharacter has run. Speed boosts and modifiers are cleared before the
        // controller is reset to its default state and unregistered.
        if (playerUpdateManager != null)
        {
            FallGuysCharacterController characterController = playerGameObject.GetComponent<FallGuysCharacterController>();
            characterController.SpeedBoostManager.ClearSpeedBoost();
            characterController.ModifierManager.ClearModifiersOfType<ICharacterModifierData>();

            characterController.ResetToDefaultState();

            playerUpdateManager.UnregisterPlayer(characterController);
            Destroy(playerUpdateManager);
        }
    }

    public AdvancedOptionsMenuConfig GetAdvancedConfig()
    {
        return UI.AdvancedConfig;
    }

    /// <summary>
    /// Places the variant currently chosen in the carousel. It returns false without placing
    /// anything when either the carousel data or the variant is missing.
    /// </summary>
    public bool OnObjectPlacementMenuItemSelected(bool loadPrevState = true)
    {
        var placeableData = UI.CarouselPlaceableObjectData;
        var variant = _levelEditorManagerUI.CarouselVariant;

        if (placeableData != null && variant != null)
        {
            var placeable = variant.Prefab.GetComponent<LevelEditorPlaceableObject>();

            return PlaceObjectFromLibrary(placeable, loadPrevState);
        }

        return false;
    }

    /// <summary>
    /// Checks stock and budget first, using GetCost(false, false) without group members. It then
    /// instantiates, registers at the reticle position and hands the new object to the reticle
    /// state. It returns true only when an instance was created.
    /// </summary>
    public bool PlaceObjectFromLibrary(LevelEditorPlaceableObject placeable, bool loadPrevState = true, bool playPlaceSFX = true)
    {
        bool hasStock = CanAffordObjectStock(placeable);
        bool canAffordObjectCost = CanAffordObjectCost(placeable.GetCost(false, false));

        if (hasStock && canAffordObjectCost)
        {
            var newObj = Instantiate(placeable.gameObject);

            if (newObj != null)
            {
                if (playPlaceSFX)
                {
                    AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeLibraryConfirm);
                }

                LevelEditorPlaceableObject lepo = newObj.GetComponent<LevelEditorPlaceableObject>();

                RegisterObject(lepo, false, true, true);

                if (loadPrevState)
                {
                    // The skip flag is raised only around the state switch, so leaving the
                    // carousel does not play its closing sound, and it is reset right after.
                    LevelEditorCarrouselItemViewModel.SkipClosingSFX = true;
                    LoadPreviousLevelEditorState();
                    LevelEditorCarrouselItemViewModel.SkipClosingSFX = false;
                }

                // A second step back when the first switch did not reach the reticle, or when
                // loadPrevState was false. GetCurrentState below assumes the editor is now in the
                // reticle state.
                if (!IsInLevelEditorState<LevelEditorStateReticle>())
                    LoadPreviousLevelEditorState();
                LevelEditorStateReticle reticleBase = GetCurrentState<LevelEditorStateReticle>();
                if (Helpers.IsNotNull(lepo.DrawableData) && lepo.DrawableData.CanBePainterDrawn)
                {
                    reticleBase.EnableFloorPainting(false);
                }

                SetHighlightedObject(lepo);
                reticleBase.PassNewObject(lepo);

                if (Helpers.IsNotNull(lepo.DrawableData))
                {
                    // Checkpoint floors are reset and given the checkpoint start scale through the
                    // reticle state. Other drawable floors apply their own scale.
                    if (lepo.DrawableData.FloorType == LevelEditorDrawableData.DrawableSemantic.CheckpointFloor)
                    {
                        reticleBase.ResetPrevFloorScale();
                        reticleBase.ApplyScaleToFloorObject(LevelEditorCheckpointCalculations.GetCheckpointStartScale());
                    }
                    else
                    {
                        lepo.DrawableData.ApplyScaleToObject();
                    }
                }

                return true;
            }
        }
        else
        {
            // Stock is reported ahead of budget, so an object that fails both checks shows the
            // stock message.
            if (!hasStock)
            {
                if (Helpers.IsNotNull(_levelEditorManagerUI))
                {
                    _levelEditorManagerUI.DisplayHudMessage("CannotPlaceStock", true, true);
                }
            }
            else
            {
                if (Helpers.IsNotNull(_levelEditorManagerUI))
                {
                    _levelEditorManagerUI.DisplayHudMessage("CannotPlaceBudget", true, true);
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Every add re-runs UpdateCompletionCriteria. playSFX decides whether a newly met set of
    /// criteria plays the completion sound.
    /// </summary>
    public void AddPlaceableObject(LevelEditorPlaceableObject obj, bool playSFX)
    {
        LevelIO.AddPlaceableObject(obj);
        UpdateCompletionCriteria(playSFX);
    }

    /// <summary>
    /// Register an object instantiated from some place into the editor.
    /// </summary>
    /// <param name="obj">The object to add to the editor's level/track</param>
    /// <param name="clone">Whether this object is being cloned from an existing object in the level/track</param>
    /// <param name="assignReticlePosition">Give the object the position where the reticle is</param>
    public void RegisterObject(
        LevelEditorPlaceableObject obj, bool clone = false, 
        bool assignReticlePosition = true,
        bool playSFX = true)
    {
        RenameAsInstanceName(obj);

        // Objects whose GUID is already known are ignored entirely. Repeated calls for the same
        // object add no cost, volume colliders or count.
        if (LevelIO.GetPlaceableObject(obj.GetGuid()) == null)
        {
            AddPlaceableObject(obj, playSFX);

            if (!clone)
            {
                if (assignReticlePosition)
                {
                    // Only new objects that are not clones are moved. Clones keep the position
                    // they were given.
                    obj.transform.position = GetReticleGameObject().transform.position;
                }
                // Collider bounds are built before the world bounds are measured, so the -75 check
                // below uses fresh bounds.
                obj.BuildColliderBounds();
                
                Bounds renderedBounds = obj.GetWorldSpaceAxisAlignedBounds();
                // -75 is the bottom of the map bounds set by SetupMapBoundsAndVisuals. An object
                // whose lowest point is at -80 is lifted with SitOnGroundLevel(-75). An object at
                // -70 stays where it is.
                if (renderedBounds.min.y < -75f)
                {
                    obj.SitOnGroundLevel(-75f);
                }
            }

            obj.OnRegistered();

            // When the object has a volume component, each of its own colliders is mapped to that
            // volume in the static VolumeColliders table, and the object is flagged as a volume
            // for UnregisterObject.
            var volumeObj = obj.GetComponentInChildren<IVolumeObject>();
            if (Helpers.IsNotNull(volumeObj) && Helpers.IsNotNull(obj.ObjectColliders))
            {
                for (int i = 0, c = obj.ObjectColliders.Count; i < c; i++)
                {
                    LevelEditorObjectCollider objCollider = obj.ObjectColliders[i];
                    for (int j = 0; j < objCollider.OwnColliders.Length; j++)
                    {
                        VolumeColliders.Add(objCollider.OwnColliders[j], volumeObj);
                    }
                }

                obj.IsVolume = true;
                obj.VolumeObject = volumeObj;
            }

            // The build cost is registered after OnRegistered and the volume setup, so cost
            // tracking sees the fully registered object.
            _levelEditorCostManager.RegisterBuildCost(obj);

            if (!LevelLoading)
            {
                _numObjectsPlacedInSession++;
            }
        }
    }
        
    string GenerateCleanName(LevelEditorPlaceableObject obj, out int count)
    {
        count = 0;
        // Returns the object's current name unchanged and reports a count of 0.
        return obj.name;
    }

    public string GenerateCleanName(LevelEditorPlaceableObject obj)
    {
        int count;
        return GenerateCleanName(obj, out count);
    }

    void RenameAsInstanceName(LevelEditorPlaceableObject obj)
    {
    }

    public void RemovePlaceableObject(System.Guid guid)
    {
        LevelIO.RemoveGameObject(guid);
        // Uses the static Instance, which is this manager while it is alive. Every removal
        // re-evaluates completion criteria.
        Instance.UpdateCompletionCriteria();
    }

    /// <summary>
    /// Removal from the level and the cost subtraction happen only for registered objects. Volume
    /// collider removal, receiver unlinking, wall disabling and handing the object to the undo pool
    /// run for any non-null object.
    /// </summary>
    public void UnregisterObject(LevelEditorPlaceableObject placeableObject, bool subtractPoints = true)
    {
        if (Helpers.IsNotNull(placeableObject))
        {
            if (LevelIO.IsObjectRegistered(placeableObject))
            {
                var guid = placeableObject.GetGuid();
                
                RemovePlaceableObject(guid);
                
                placeableObject.OnUnregistered();

                // DisableObject passes false here for resized objects, so their cost stays
                // counted.
                if (subtractPoints)
                {
                    _levelEditorCostManager.UnregisterBuildCost(placeableObject);
                }
            }

            if (placeableObject.IsVolume)
            {
                if (Helpers.IsNotNull(placeableObject.ObjectColliders))
                {
                    for (int i = 0, c = placeableObject.ObjectColliders.Count; i < c; i++)
                    {
                        LevelEditorObjectCollider objCollider = placeableObject.ObjectColliders[i];
                        for (int j = 0; j < objCollider.OwnColliders.Length; j++)
                        {
                            VolumeColliders.Remove(objCollider.OwnColliders[j]);
                        }
                    }
                }
            }

            placeableObject.UnlinkReceiversFromTrasmitter();

            if (global::LevelEditor.LevelEditorWallController.IsWallItem(placeableObject))
                global::LevelEditor.LevelEditorWallController.DisableWallObject(placeableObject);

            // The object goes to the undo recorder's pool rather than being destroyed here.
            // ReviveObject and ReviveObjectFromRecord can then bring it back.
            _recordChanges.AddToPool(placeableObject);
        }
    }

    /// <summary>
    /// Enumerator to process the deletion of grouped objects before its root
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    IEnumerator DisableGroupedObjects(LevelEditorPlaceableObject obj, bool groupYield)
    {
        // Iterates a copy, so unregistering members cannot change the list being walked, even if
        // it alters the group's own member list.
        var membersList = new List<LevelEditorPlaceableObject>(obj.ObjectGroup.Members);

        // While an undo or redo restore runs with groupYield, the work waits one frame before
        // starting and one frame after each member. The restore of a large group is then spread
        // over several frames.
        if (IsRestoring && groupYield)
            yield return null;

        using (List<LevelEditorPlaceableObject>.Enumerator enumerator = membersList.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                LevelEditorPlaceableObject placeable = enumerator.Current;

                if (Helpers.IsNotNull(placeable))
                {
                    UnregisterObject(placeable, true);
                    // The flag is set after UnregisterObject, so members are marked as removed by
                    // their group root only once they have been unregistered.
                    placeable.DestroyingDueToGroupRootDelete = true;
                }
                
                if (IsRestoring && groupYield)
                    yield return null;
            }
        }

        // Manually remove the major item from the pool.
        // If it has a parent, the pool will be left in it with no record of how to undo it 
        if (IsRestoring)
            _recordChanges.DeleteUndoFunction();
    }

    /// <summary>
    /// Deleting returns the object's gizmos, clears the TestModeCompleted flag, unregisters group
    /// members through the undo recorder, and then unregisters the object itself. Resized objects
    /// keep their cost and get no poof effect or sound.
    /// </summary>
    public void DisableObject(LevelEditorPlaceableObject obj, bool resized = false, bool displayDeleteVFX = true, bool playSFX = true, bool groupYield = true)
    {
        if (Helpers.IsNotNull(obj))
        {
            if (Helpers.IsNotNull(obj.Helper))
            {
                LevelEditorGizmoManager.Instance.ReturnAllGizmosForObject(obj.Helper);
            }

            // Any deletion invalidates a previous successful test run, whatever object is removed.
            SetCompletionCriteriaValue(LevelEditorProgressionCriteria.TestModeCompleted, false);

            // If is a group
            if (obj.ObjectGroupType != LevelEditorPlaceableObject.GroupType.None)
            {
                obj.SetOutlined(false, LevelEditorOutlineManager.Instance.ColorInHandAndInvalid, true, true);

                _recordChanges.RunThroughUndo(DisableGroupedObjects(obj, groupYield));
            }

            UnregisterObject(obj, !resized);

            // The poof VFX and the delete sound both require the VFX instance. Without it neither
            // plays, even when playSFX is true.
            if (Helpers.IsNotNull(_levelEditorVFX) && !resized)
            {
                if (displayDeleteVFX)
                {
                    PlayPoofVFX(obj);
                }

                if (playSFX)
                {
                    PlayDeleteSFX();
                }
            }
            
            Broadcaster.Instance.RaiseEvent(new BerlinistParamChangedAudioEvent());
        }

    }
    
    /// <summary>
    /// Filled by code outside this class and cleared in OnDestroy.
    /// EnablePlaceableObjectOptionalColliders toggles every entry.
    /// </summary>
    public List<LevelEditorPlaceableObject> objectsWithOptionalColliders = new List<LevelEditorPlaceableObject>();

    /// <summary>
    /// Enable/Disable any optional colliders
    /// </summary>
    /// <param name="enabled"></param>
    public void EnablePlaceableObjectOptionalColliders(bool enabled)
    {
        for (int i = 0, c = objectsWithOptionalColliders.Count; i < c; i++)
        {
            objectsWithOptionalColliders[i].EnableOptionalColliders(enabled);
        }
    }

    public void PlayPoofVFX(LevelEditorPlaceableObject lepo)
    {
        if (Helpers.IsNotNull(_levelEditorVFX))
        {
            _levelEditorVFX.PlayVFX(
                LevelEditorVFX.VFXType.Delete, 
                lepo.transform.position,
                lepo.transform.eulerAngles);
        }
    }

    public void PlayPoofVFX(GameObject obj)
    {
        if (Helpers.IsNotNull(_levelEditorVFX))
        {
            _levelEditorVFX.PlayVFX(
                LevelEditorVFX.VFXType.Delete,
                obj.transform.position,
                obj.transform.eulerAngles);
        }
    }

    /// <summary>
    /// Plays the delete effect at the reticle's position and rotation instead of at an object.
    /// </summary>
    public void PlayPoofVFXatReticle()
    {
        if (Helpers.IsNotNull(_levelEditorVFX))
        {
            GameObject reticleGameObject = GetReticleGameObject();

            _levelEditorVFX.PlayVFX(
                LevelEditorVFX.VFXType.Delete,
                reticleGameObject.transform.position,
                reticleGameObject.transform.eulerAngles);
        }
    }

    public void PlayDeleteSFX()
    {
        AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeItemDelete);
    }
    
    public delegate void LevelLoadEvent(bool isStart);
    public event LevelLoadEvent OnLevelLoadEvent;

    /// <summary>
    /// Relays the start or end of a level load to OnLevelLoadEvent subscribers. Nothing happens
    /// without subscribers.
    /// </summary>
    public void OnLevelLoad(bool isStart)
    {
        OnLevelLoadEvent?.Invoke(isStart);
    }

    /// <summary>
    /// Empties the level and then the state that outlives it. Several caches on placeable, wall,
    /// fillet, collider and helper types are static, so they must be cleared here. Undo history,
    /// rulebook values, the description and the skybox are reset last.
    /// </summary>
    public void ClearObjects()
    {
        ResetObjects();

        _levelEditorCostManager.ResetBuildCosts();

        // ResetObjects has just recomputed the criteria, and these two lines discard that result.
        // Afterwards every query reads the defaults: SceneIsDirty true and the other flags false.
        _completionCriteria.Clear();
        _levelEditorProgressionCriteria.Clear();

        VolumeColliders.Clear();
        LevelEditorEndZone.ClearEndZoneColliders();
        global::LevelEditor.LevelEditorWallControllerPreviewCollider.ClearCaches();
        LevelEditorPlaceableObject.ClearCaches();
        LevelEditorColourSwapObject.ClearCaches();
        LevelEditorObjectCollider.ClearCaches();
        global::LevelEditor.LevelEditorWallAttachPoint.ClearCaches();
        global::LevelEditor.LevelEditorFillet.ClearCaches();
        global::LevelEditor.LevelEditorWallResizer.ClearIgnoreItems();
        global::LevelEditor.LevelEditorWallData.ClearLookup();
        global::LevelEditor.LevelEditorPillarData.ClearLookup();
        LevelEditorHelper.Clear();
        LevelEditorCommonSpawnBasketResponder.ClearPools();
        Singleton<FraggleCommonManager>.Instance.ClearPlayerColliderMaps();
        Singleton<FraggleCommonManager>.Instance.ClearPrecalculatedKillPlaneHeight();

        _recordChanges.Reset();

        Singleton<LevelEditorOptionsSingleton>.Instance.ClearGameModeRulebookValues();
        _levelEditorManagerIO.ClearDescription();

        _skyboxOverrideHandler.UnloadSkybox();
    }

    public void ForceRaiseSelectionChangedEvent()
    {
    }

    public void SetObjectGridsActive(bool active)
    {
        // Null entries are skipped, so destroyed objects still listed do not stop the loop.
        foreach (LevelEditorPlaceableObject registeredObject in LevelIO.PlaceableObjects)
        {
            if (registeredObject != null)
            {
                registeredObject.EnableGrids(active);
            }
        }
    }

    /// <summary>
    /// A hard cast. A null state returns null, and any other state that is not a T throws
    /// InvalidCastException, so check with IsInLevelEditorState&lt;T&gt; first when unsure.
    /// </summary>
    public T GetCurrentState<T>()
    {
        return (T) _currentLevelEditorState;
    }

    #region Link Cable Logic

    [FormerlySerializedAs("_cloneOffsetStep")]
    [Tooltip("The number of units vertically the reticle / selected item moves in a single press")]
    public float CloneOffsetStep = 10.0f;

    #endregion Link Cable Logic

    [Header("Save Thumbnail Dimensions")]
    [SerializeField]
    public int ThumbWidth = 469;

    [SerializeField]
    public int ThumbHeight = 512;

    [Tooltip("Required input time before quick navigation starts on UI screens, in seconds")]
    [Header("Input Settings")]
    [FormerlySerializedAs("_uiQuickNavigationTime")]
    public float UIQuickNavigationTime = 0.5f;

    [FormerlySerializedAs("_uiQuickNavigationSpeed")]
    [Tooltip("How quickly UI screens move to the next item during quick navigation, in seconds")]
    public float UIQuickNavigationSpeed = 0.10f;

    [FormerlySerializedAs("startGantrySpawnPosition")]
    [Space]
    [Header("Starting Positions")]
    public Vector3 StartGantrySpawnPosition = Vector3.zero;

    #region Reticle Lerp

    [Space]
    [Header("Other")]
    [Tooltip("The time taken for the reticle to move to a specified hover position")]
    [FormerlySerializedAs("_reticleLerpTime")]
    public float ReticleLerpTime = 0.2f; 

    [AudioEvent]
    public string CriteriaCompletionAudio = null;

    #endregion
    
    #region Floating Height Indicator

    /// <summary>
    /// Created from HeightHelperPrefab the first time ShowHeightHelper runs and then reused and
    /// toggled.
    /// </summary>
    GameObject _heightHelper = null;

    /// <summary>
    /// Lazily instantiates the helper, activates it and moves it to the object's lowest point. A
    /// null object leaves it as it was.
    /// </summary>
    public void ShowHeightHelper(LevelEditorPlaceableObject lepo)
    {
        if (Helpers.IsNull(_heightHelper))
        {
            _heightHelper = Instantiate(HeightHelperPrefab);
        }

        if (Helpers.IsNotNull(_heightHelper) && Helpers.IsNotNull(lepo))
        {
            _heightHelper.SetActive(true);
            SetHeightHelperPosition(lepo);
        }
    }

    public void HideHeightHelper()
    {
        if (Helpers.IsNotNull(_heightHelper))
        {
            _heightHelper.SetActive(false);
        }
    }

    /// <summary>
    /// Drawable objects use their world axis-aligned bounds. Groups take the minimum over every
    /// member's renderers, and single objects use their own renderers, skipping any renderer in the
    /// exclusion list. The search starts at +infinity, so with no usable renderers the result stays
    /// +infinity. Renderers at 2, 0.5 and an excluded -1 give 0.5.
    /// </summary>
    public static float GetLowestPointForPlaceableObjectUsingRenderBounds(LevelEditorPlaceableObject placeableObject)
    {
        float lowestPoint = float.PositiveInfinity;
        if (Helpers.IsNotNull(placeableObject.DrawableData))
        {
            lowestPoint = placeableObject.GetWorldSpaceAxisAlignedBounds().min.y;
        }
        else
        {
            if (Helpers.IsNotNull(placeableObject.ObjectGroup))
            {
                for (int i = 0, c = placeableObject.ObjectGroup.Members.Count; i < c; i++)
                {
                    LevelEditorPlaceableObject currentObj = placeableObject.ObjectGroup.Members[i];
                    for (int j = 0, k = currentObj.Renderers.Count; j < k; j++)
                    {
                        Renderer renderer = currentObj.Renderers[j];
                        if (!currentObj.RenderersToExcludeFromLowestPointCheck.Contains(renderer))
                        {
                            lowestPoint = Mathf.Min(lowestPoint, renderer.bounds.min.y);
                        }
                    }
                }
            }
            else
            {
                for (int i = 0, c = placeableObject.Renderers.Count; i < c; i++)
                {
                    Renderer renderer = placeableObject.Renderers[i];
                    if (!placeableObject.RenderersToExcludeFromLowestPointCheck.Contains(renderer))
                    {
                        lowestPoint = Mathf.Min(lowestPoint, renderer.bounds.min.y);
                    }
                }
            }
        }

        return lowestPoint;
    }

    /// <summary>
    /// The search starts at float.MaxValue, so an empty sequence returns float.MaxValue. Each
    /// object uses render bounds or its axis-aligned bounds depending on its KillPlaneBounds
    /// setting, and an infinite render result is absorbed by Mathf.Min. Objects at -3 and 4 give
    /// -3.
    /// </summary>
    public static float GetLowestPointOfObjects(IEnumerable<LevelEditorPlaceableObject> objects)
    {
        float lowestPoint = float.MaxValue;
        foreach (var currentObj in objects)
        {
            float thisLowest = lowestPoint;

            if (currentObj.KillPlaneBounds == LevelEditorPlaceableObject.EKillPlaneBounds.UseRenderBounds)
            {
                thisLowest = GetLowestPointForPlaceableObjectUsingRenderBounds(currentObj);
            }
            else
            {
                thisLowest = currentObj.GetWorldSpaceAxisAlignedBounds().min.y;
            }

            lowestPoint = Mathf.Min(lowestPoint, thisLowest);
        }

        return lowestPoint;
    }

    /// <summary>
    /// Only the height changes; the helper keeps its current x and z. A lowest point that cannot be
    /// computed is logged and replaced with 0.
    /// </summary>
    public void SetHeightHelperPosition(LevelEditorPlaceableObject placeableObject)
    {
        if (Helpers.IsNotNull(_heightHelper) && Helpers.IsNotNull(placeableObject))
        {
            float lowestPoint = GetLowestPointForPlaceableObjectUsingRenderBounds(placeableObject);
            if (float.IsPositiveInfinity(lowestPoint))
            {
                GDbg.DebugLogError("[LevelEditorManager] Lepo " + placeableObject.name + " wasn't able to compute a valid lowest point.");
                lowestPoint = 0;
            }

            Vector3 heightHelperPos = _heightHelper.transform.position;
            heightHelperPos.y = lowestPoint;

            _heightHelper.transform.position = heightHelperPos;
        }
    }
    #endregion

    /// <summary>
    /// These coroutine handles double as "running" flags. PublishLevel starts a publish only while
    /// __PublishCoroutine is null, and each coroutine clears its own handle when it finishes.
    /// </summary>
    public Coroutine __CountDownCoroutine = null;
    public Coroutine __PublishCoroutine = null;
    public Coroutine __GetPublishedLevelCoroutine = null;

    /// <summary>
    /// The publish overlay stays up for at least this long. If saving and the request take 3
    /// seconds, EnablePublishOverlay waits the remaining 5. A negative remainder does not extend
    /// the wait.
    /// </summary>
    [SerializeField]
    private float minPublishingTime = 8f;
    
    /// <summary>
    /// Reset to No_Error at the start of each publish. OnLevelUpload overwrites it, and any other
    /// value makes the publish count as failed.
    /// </summary>
    private LevelEditorSavedEvent.Result _uploadSaveResult
        = LevelEditorSavedEvent.Result.No_Error;
        
    private bool _publishSuccessful = false;
    
    YieldInstruction _endOfFrame;

    LevelLoader _levelLoader;

    // 1 = facing straight up, -1 = upside down
    [FormerlySerializedAs("_checkpointValidPositionDot")]
    [Range(-1, 1)]
    [Tooltip("1 = facing straight up, -1 = upside down")]
    public float CheckpointValidPositionDot = 0f;

    [Header("Debug")]
    [FormerlySerializedAs("_drawReticleRaycastLines")] public bool DrawReticleRaycastLines = false; // debug visualisation of raycast results

    #region Editor Bounds Logic

    /// <summary>
    /// Unsubscribes itself after the first call, so the X-ray setup runs once for each
    /// subscription. A null controller leaves the subscription in place.
    /// </summary>
    public void HandleCharacterSkinnedMeshRenderersCached(FallGuysCharacterController characterController)
    {
        if (characterController != null)
        {
            BrisaRa.Rendering.XRay.XRayUtils.SetupCharacter(characterController.SkinnedMeshRenderers);
            characterController.OnCachedSkinnedMeshRenderers -= HandleCharacterSkinnedMeshRenderersCached;
        }
    }

    /// <summary>
    /// The dev theme gets int.MaxValue points shown as infinity. Every other theme gets the global
    /// budget.
    /// </summary>
    public void OnLevelThemeChanged(ThemeData theme)
    {
        if (theme.IsDev)
        {
            _levelEditorCostManager.TotalBuildPoints = _devThemeBuildPoints;
            _levelEditorCostManager.DisplayBuildPointsAsInfinity = true;
        }
        else
        {
            _levelEditorCostManager.TotalBuildPoints = MaxAllowedBuildPoints;
            _levelEditorCostManager.DisplayBuildPointsAsInfinity = false;
        }
    }
    #endregion EditorBounds/MapResizing Logic

    #region Destroyables
    /// <summary>
    /// Objects hidden during play because they touched a destroy volume. EnableDisabledLEPOs
    /// reactivates all of them and empties the list.
    /// </summary>
    private List<LevelEditorPlaceableObject> _disabledRuntimeObjects = new List<LevelEditorPlaceableObject>();

    private void OnLEPOContactWithDestroyVolumeEvent(LEPOContactWithDestroyVolumeEvent e)
    {
        LevelEditorPlaceableObject lepo = e.LEPO;
        // The Contains check keeps an object from being listed twice when it hits destroy volumes
        // more than once.
        if (!_disabledRuntimeObjects.Contains(lepo))
        {
            lepo.gameObject.SetActive(false);
            _disabledRuntimeObjects.Add(lepo);
        }
    }

    public void EnableDisabledLEPOs()
    {
        for (int i = 0, c = _disabledRuntimeObjects.Count; i < c; i++)
        {
            _disabledRuntimeObjects[i].gameObject.SetActive(true);
        }
        _disabledRuntimeObjects.Clear();
    }
    #endregion


    public void OnDirtyLevelEvent(LevelEditorMarkDirtyLevelEvent evt)
    {
        SetCompletionCriteriaValue(LevelEditorProgressionCriteria.SceneIsDirty, true);
    }

    /// <summary>
    /// Tries sources in order: the last checkpoint reached, then a random spawn point from the test
    /// state, then the explore start from the current or previous state. When none of these is
    /// available, it returns the origin and identity rotation with false.
    /// </summary>
    public bool TryGetRespawnTransform(out Vector3 position, out Quaternion rotation)
    {
        LevelEditorCheckpointZone checkpointReached = GetCheckpointReached();
        if (checkpointReached != null)
        {
            var playerPos = checkpointReached.GetNextPlayerPosition();
            position = playerPos.position;
            rotation = playerPos.rotation;
            return true;
        }

        LevelEditorStateTest levelEditorStateTest = CurrentState as LevelEditorStateTest; 
        if (Helpers.IsNotNull(levelEditorStateTest))
        {
            var spawn = levelEditorStateTest.GetRandomSpawnPoint();
            position = spawn.position;
            rotation = spawn.rotation;
            
            return true;
        }

        // Also checks the previous state, so a respawn still works while another state has
        // replaced explore.
        LevelEditorStateExplore levelEditorStateExplore = CurrentState as LevelEditorStateExplore ?? PreviousState as LevelEditorStateExplore;
        if (Helpers.IsNotNull(levelEditorStateExplore))
        {
            position = levelEditorStateExplore.PlayerStartPosition;
            rotation = levelEditorStateExplore.PlayerStartDirection;
            return true;
        }

        position = Vector3.zero;
        rotation = Quaternion.identity;
        GDbg.Ensure(false, "Failed to find a respawn transform.");
        return false;
    }

    #region Level Save/ UploadProcess

    public bool LevelDirty()
    {
        // With no explicit value, this reads the default table, so a fresh or cleared editor
        // reports the level as dirty.
        return GetCompletionCriteriaStatus(LevelEditorProgressionCriteria.SceneIsDirty);
    }

    public void CompleteCurrentLevel()
    {
        LevelEditorManagerProxy.LevelEditorLevels.CurrentLevel.SetLevelCompleted();
    }
    
    private EventSystem.Handle? _confirmPublishEventHandler;
    private EventSystem.Handle? _cancelPublishEventHandler;
    private EventSystem.Handle? _cancelSkipTestEventHandler;
    private EventSystem.Handle? _publishErrorEventHandler;
    private EventSystem.Handle? _shareCodeConfirmedEventHandle;
    private EventSystem.Handle? _uploadFileEventHandle;

    /// <summary>
    /// Decides the thumbnail handling. With no PreviewImage entry, or an empty list, the thumbnail
    /// is uploaded directly. When the newest image by createdAt has status "acc", the user is
    /// asked. Any other status leaves both options false. It then captures a thumbnail, registers
    /// the popup's four response handlers and shows the modal.
    /// </summary>
    public void ShowPublishPopUp()
    {
        var currentLevel = LevelEditorManagerProxy.LevelEditorLevels.CurrentLevel;
        var isLevelCompleted = currentLevel.IsLevelCompleted();

        var shouldAskThumbsUpload = false;
        var shouldUploadThumbDirectly = false;

        if (currentLevel.Dto.Images != null && currentLevel.Dto.Images.TryGetValue("PreviewImage", out List<GatewayImageDto> images))
        {
            var latestImage = images?.OrderByDescending(image => image.createdAt).FirstOrDefault();
            if (images == null || images.Count == 0 || latestImage == null)
            {
                shouldUploadThumbDirectly = true;
            }
            else if (latestImage?.Status =="acc")
            {
                shouldAskThumbsUpload = true;
            }
        }
        else
        {
            shouldUploadThumbDirectly = true; // no images exist - attempt to upload by default
        }

        // Captured at the moment the popup opens, so the preview shows the level as it is now.
        var image2 = LevelSaver.CaptureThumbnailAsTexture();

        LevelEditorPublishPopupData popupData = new LevelEditorPublishPopupData()
        {
            LevelName = _levelEditorManagerIO.LevelName,
            LevelDescription = _levelEditorManagerIO.LevelDescription,
            LevelImage = image2,
            ShouldCompleteLevel = isLevelCompleted,
            ShouldAskThumbnailUpload = shouldAskThumbsUpload,
            ShouldUploadThumbnailDirectly = shouldUploadThumbDirectly
        };

        // These handles are released in ClosePublishPopup, ReturnToSettings and OnDestroy.
        // EnablePublishOverlay releases three of them once the user confirms.
        _confirmPublishEventHandler = Broadcaster.Instance.Register<LevelEditorConfirmPublishEvent>(evt => PublishLevel(evt.ShouldUploadThumbnail));
        _cancelPublishEventHandler = Broadcaster.Instance.Register<LevelEditorCancelPublishEvent>(evt => ReturnToSettings());
        _cancelSkipTestEventHandler = Broadcaster.Instance.Register<LevelEditorCancelSkipTestEvent>(evt => ClosePublishPopup());
        _shareCodeConfirmedEventHandle = Broadcaster.Instance.Register<LevelEditorShareCodeConfirmed>(evt => ReturnToSettings());
        // Marks the global manager as being in the publish flow. ClosePublishPopup and
        // StartBuildMode clear the flag again.
        Singleton<FraggleCommonManager>.Instance.IsInPublishFlow = true;
        Singleton<UIManager>.Instance.ShowScreen<LevelEditorPublishPopupViewModel>(new ScreenMetaData
        {
            ScreenStack = ScreenStackType.ModalMessage,
            UseScrim = true,
            Data = popupData,
            RewiredMap = 5,
            AudioOnShow = AudioConsts.LevelEditorEvents.LevelEditorPopUp
        });
    }

    public void ShowSkipTestPrompt()
    {
        var testOverlayScreen = Singleton<UIManager>.Instance.GetScreen<LevelEditorTestOverlayViewModel>();
        if (testOverlayScreen)
        {
            testOverlayScreen.ShowSkipTestPrompt = true;
        }
    }
    
    public void HideSkipTestPrompt()
    {
        var testOverlayScreen = Singleton<UIManager>.Instance.GetScreen<LevelEditorTestOverlayViewModel>();
        if (testOverlayScreen)
        {
            testOverlayScreen.ShowSkipTestPrompt = false;
        }
    }
    
    /// <summary>
    /// The flag is cleared in every case, but the handlers are released and the popup hidden only
    /// when the popup screen still exists.
    /// </summary>
    private void ClosePublishPopup()
    {
        Singleton<FraggleCommonManager>.Instance.IsInPublishFlow = false;
        var screenVewModel = Singleton<UIManager>.Instance.GetScreen<LevelEditorPublishPopupViewModel>(ScreenStackType.ModalMessage);
        if (screenVewModel)
        {
            Broadcaster.Instance.Deregister(ref _confirmPublishEventHandler);
            Broadcaster.Instance.Deregister(ref _cancelPublishEventHandler);
            Broadcaster.Instance.Deregister(ref _cancelSkipTestEventHandler);
            Broadcaster.Instance.Deregister(ref _shareCodeConfirmedEventHandle);
            Singleton<UIManager>.Instance.HideScreen<LevelEditorPublishPopupViewModel>(ScreenStackType.ModalMessage);
        }
    }

    /// <summary>
    /// Ignored while a publish coroutine is running. The player object is hidden for the whole
    /// publish.
    /// </summary>
    public void PublishLevel(bool tryUploadThumbnail, bool retry = false)
    {
        if (__PublishCoroutine == null)
        {
            _playerGameObject.SetActive(false);
            __PublishCoroutine = StartCoroutine(EnablePublishOverlay(tryUploadThumbnail, retry));
        }
    }

    public void RequestPublishedLevel(string shareCode, int? version = null)
    {
        // No callback is passed, so the response handler only clears the coroutine handle.
        __GetPublishedLevelCoroutine = StartCoroutine(GetPublishedLevelCoroutine(shareCode, version));
    }

    private void OnLevelUpload(LevelEditorUploadResultEvent uploadResultEvent)
    {
        _uploadSaveResult = uploadResultEvent.Results;
    }
    
    /// <summary>
    /// Attempts to save the level, and PUTs the content of the file.
    /// The level won't be uploaded if the file doesn't save properly
    /// </summary>
    /// <returns></returns>
    private IEnumerator EnablePublishOverlay(bool tryUploadThumbnail, bool retry)
    {
        // Runs alongside this coroutine and stops the music and ambiences once any countdown is
        // over.
        StartCoroutine(RemoveSoundWhenPublishing());
        float startTime = Time.time;
        bool levelIdExists = false;
        _uploadSaveResult = LevelEditorSavedEvent.Result.No_Error;

        if (CatapultGatewayConnection.Instance != null && Helpers.IsNotNull(_levelEditorManagerUI.PublishOverlay))
        {
            // The Confirm Publish event handler would have been invoked to get to this point
            // Deregistering here is needed for cases where this coroutine may be called again after the user has triggered a retry
            Broadcaster.Instance.Deregister(ref _confirmPublishEventHandler);
            Broadcaster.Instance.Deregister(ref _cancelPublishEventHandler);
            Broadcaster.Instance.Deregister(ref _cancelSkipTestEventHandler);
            // On a retry the popup was already hidden by the first attempt, so it is only hidden
            // on the first pass.
            if (!retry)
            {
                Singleton<UIManager>.Instance.HideScreen<LevelEditorPublishPopupViewModel>(ScreenStackType.ModalMessage);
            }

            _levelEditorManagerUI.EnablePublishOverlay();

            ulong timeNow = LevelEditorAnalyticsUtils.GetTimeUnix();

            // Change the last saved/last published time on game level config now
            Singleton<LevelEditorOptionsSingleton>.Instance.LevelSavedAtTimestamp = timeNow;
            Singleton<LevelEditorOptionsSingleton>.Instance.LevelPublishedAtTimestamp = timeNow;
            
            // Save the level to disk
            yield return _levelEditorManagerIO.SaveLevelCoroutine(false, SaveLevelOrigin.PublishFlow);

            // The saved file is read back to confirm the save produced content before anything is
            // sent.
            var loadFileCoroutine = this.StartCoroutine<string>(IO.Debug_ReadLevelFromFile());

            yield return loadFileCoroutine.Routine;

            // An empty read-back or any upload error marks the save as failed. For example,
            // content present but an upload error reported still gives false.
            levelIdExists = !string.IsNullOrEmpty(loadFileCoroutine.Value)
                            && _uploadSaveResult == LevelEditorSavedEvent.Result.No_Error;

            if (levelIdExists)
            {
                LevelEditorManagerProxy.LevelEditorLevels.CurrentLevel.Publish(tryUploadThumbnail, OnLevelPublishedResponseReceived);
            }
            
            float remainingWaitTime = minPublishingTime - (Time.time - startTime);
            yield return new WaitForSeconds(remainingWaitTime);
        }

        // Sends failed saves, or a missing connection or overlay, through the same response
        // handler with a synthesized error, so they end in the common publish error popup.
        if (!levelIdExists)
        {
            OnLevelPublishedResponseReceived(
                ResponseHandlerObject.CreateResponseHandlerObjectForWebRequestFormationError(
                    "Could not publish level",
                    UGCClientInjectedError.ClientInjectedErrorCode.PublishDraftCouldNotPublish
                )
            );
        }

        __PublishCoroutine = null;
    }

    /// <summary>
    /// Only starts the managed request and yields once. The request's completion handler clears the
    /// coroutine handle later, and without a gateway connection the handle is cleared at once.
    /// </summary>
    private IEnumerator GetPublishedLevelCoroutine(string shareCode, int? version = null, Action<object> callback = null)
    {
        if (CatapultGatewayConnection.Instance != null)
        {
            var requestParams = new DownloadLevelParameters(shareCode, version);

            Singleton<UGCNRequestManager>.Instance.CreateManagedUGCNRequest<DownloadLevelParameters>(
                this,
                UGCNetworkRequests.CreateDownloadLevelRequest,
                requestParams,
                handler =>
                {
                    __GetPublishedLevelCoroutine = null;
                    callback?.Invoke(handler);
                },
                true,
                true
            );
        }
        else
        {
            __GetPublishedLevelCoroutine = null;
            GDbg.DebugLogWarning("Could not get published level from server");
        }

        yield return null;
    }

    /// <summary>
    /// On success it updates the level's snapshot, shows the share code, marks LevelPublished,
    /// plays the publish sound, broadcasts success and resets the level's completion. Every other
    /// path builds an error description and falls through to the failure broadcast and the error
    /// popup.
    /// </summary>
    private void OnLevelPublishedResponseReceived(ResponseHandlerObject response)
    {
        // Stays -1 unless the response carries networking error details with a code.
        int errorCode = -1;
        string errorString = null;
        NetworkingError error = default;

        if (response.Succeeded)
        {
            GDbg.DebugLog(response);
            var webResponse = response.Response as UGCNetworkAzure.WebResponse;

            if (webResponse != null)
            {
                if (webResponse.success)
                {
                    if (CreativeModeJSONObject<JSONWithShareCodeAndVersion>.DeserializeObject(webResponse.text, out JSONWithShareCodeAndVersion levelJson))
                    {
                        string uniqueId = levelJson.ShareCode;
                        GDbg.DebugLog($"Unique Id for uploaded level is {uniqueId}");

                        // Updates the details of the current level we've just published.
                        LevelSnapshotDto snapshotUpdate = levelJson.Snapshot;
                        LevelEditorManagerProxy.LevelEditorLevels.CurrentLevel
                            .UpdateDtoWithLatestSnapshot(snapshotUpdate);

                        // Inserts a space between each character of the share code, so "AB12" is
                        // shown as "A B 1 2".
                        string levelCode = String.Join(' ', uniqueId.ToCharArray());
                        _levelEditorManagerUI.DisablePublishOverlay();
                        Singleton<UIManager>.Instance.ShowScreen<LevelEditorPublishSuccessViewModel>(
                            new ScreenMetaData
                            {
                                ScreenStack = ScreenStackType.ModalMessage, RewiredMap = 5,
                                Data = new LevelEditorPublishCodeData()
                                {
                                    LevelCode = levelCode,
                                    IsComplete = LevelEditorManagerProxy.LevelEditorLevels.CurrentLevel.IsLevelCompleted()
                                }
                            });

                        SetCompletionCriteriaValue(LevelEditorProgressionCriteria.LevelPublished, true);
                        
                        AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModePublish);

                        Broadcaster.Instance.Broadcast(new LevelEditorPublishUploadSuccessEvent());
                        LevelEditorManagerProxy.LevelEditorLevels.CurrentLevel.ResetCompletion();

                        // Returns here so a successful publish skips the failure broadcast and
                        // error popup below.
                        return;
                    }
                    else
                    {
                        errorString = "Failed to deserialize response";
                    }
                }
                else if (webResponse.HasNetworkingError(out error))
                {
                    errorCode = error.CatapultProblemDetails.ErrorCode;
                    errorString = error.CatapultProblemDetails.Title;
                }
                else
                {
                    errorString = "Unknown failure";
                }
            }
            else
            {
                errorString = "Unexpected web response";
            }
        }
        else
        {
            errorString = "Response failed";
        }

        Broadcaster.Instance.Broadcast(new LevelEditorPublishUploadFailedEvent(errorCode, errorString));


        TriggerPublishError();
    }

    /// <summary>
    /// Retry stops any publish still running, clears its handle and publishes again without a
    /// thumbnail upload and in retry mode. Declining returns to settings.
    /// </summary>
    private void OnPublishError(bool retry)
    {
        if (retry)
        {
            base.StopCoroutine(__PublishCoroutine);
            __PublishCoroutine = null;

            PublishLevel(false, true);
        }
        else
        {
            ReturnToSettings();
        }
    }

    private void TriggerPublishError()
    {
        // The previous error handler is released before the new one is registered, so repeated
        // errors keep only one subscription.
        _levelEditorManagerUI.DisablePublishOverlay();
        Broadcaster.Instance.Deregister(ref _publishErrorEventHandler);
        _publishErrorEventHandler = Broadcaster.Instance.Register<LevelEditorPublishErrorEvent>(evt => OnPublishError(evt.Retry));
        
        Singleton<UIManager>.Instance.ShowScreen<LevelEditorPublishErrorPopupViewModel>(
            new ScreenMetaData
            {
                ScreenStack = ScreenStackType.ModalMessage,
                UseScrim = true,
                RewiredMap = 5,
            });
    }
    #endregion

    #region Test Round Count Down

    /// <summary>
    /// The objective's localisation key takes priority over the plain objective text. With no game
    /// mode data the goal text stays empty.
    /// </summary>
    public void TriggerTestModeCountdown()
    {
        string goalDescription = "";
        if (Helpers.IsNotNull(GameModeManager.CurrentGameModeData))
        {
            if (!string.IsNullOrEmpty(GameModeManager.CurrentGameModeData.GameModeObjectiveLocKey))
            {
                goalDescription = GameModeManager.CurrentGameModeData.GameModeObjectiveLocKey;
            }
            else
            {
                goalDescription = GameModeManager.CurrentGameModeData.GameModeObjective;
            }
        }

        var testData = new LevelEditorTestData()
        {
            GoalDescription = goalDescription
        };

        Singleton<UIManager>.Instance.ShowScreen<LevelEditorTestOverlayViewModel>(new ScreenMetaData { Data = testData });
        
        __CountDownCoroutine = StartCoroutine(StartTestCountdown());

    }

    [Header("TestState Options")]
    [SerializeField]
    [FormerlySerializedAs("countdownTime")]
    public float CountdownTime = 2.0f;

    private IEnumerator StartTestCountdown()
    {
        // The overlay screen must be up already; TriggerTestModeCountdown shows it just before
        // starting this coroutine.
        var screen = Singleton<UIManager>.Instance.GetScreen<LevelEditorTestOverlayViewModel>();
		
		var testState = CurrentState as LevelEditorStateTest; 
		testState?.SnapCameraToFallGuy();

		// Objects are not activated until the overlay signals that the countdown has reached its
		// activation point; then the player gets its input and the slime may move.
		CountdownTimerActive = true;
		// WaitWhile re-checks the condition once per frame until the overlay raises
		// ActivateObjects.
		yield return new WaitWhile(() => !screen.ActivateObjects);
		CountdownTimerActive = false;
		GetPlayerGameObject().GetComponent<FallGuysCharacterControllerInput>().AcceptInput = true;
		GameMode.PauseSlimeMovement(false);

        foreach (LevelEditorPlaceableObject placeableObject in LevelIO.PlaceableObjects)
        {
            placeableObject.BroadcastMessage("StartActiveObject", true, SendMessageOptions.DontRequireReceiver);
            // Raised inside the loop, so subscribers run once per placed object rather than once
            // in total.
            onEnableObjects?.Invoke();
        }

        __CountDownCoroutine = null;
    }

    /// <summary>
    /// False when the UI manager or the test overlay is missing. Otherwise it reports the overlay's
    /// own countdown flag.
    /// </summary>
    public bool IsGameCountingDown()
    {
        var iscountingDown = false;
        var screen = Singleton<UIManager>.Instance;
        if (Helpers.IsNotNull(screen))
        {
            var testOverlayScreen = screen.GetScreen<LevelEditorTestOverlayViewModel>();
            if (Helpers.IsNotNull(testOverlayScreen))
            {
                iscountingDown = testOverlayScreen.IsGameCountingDown;
            }
        }

        return iscountingDown;
    }
    #endregion

    /// <summary>
    /// Cleared when a result animation starts and set again by the screen's completion callback, so
    /// other code can tell whether the animation is still playing.
    /// </summary>
    [FormerlySerializedAs("_testCompleteAnimFinished")]
    public bool TestCompleteAnimFinished = true;

    [FormerlySerializedAs("_testFailedAnimFinished")]
    public bool TestFailedAnimFinished = true;

    public void TriggerTestCompleteAnim()
    {
        //can sometimes have a test failed then complete, where player character has already despawned
        if(!_playerGameObject.activeInHierarchy)
            return;
        Singleton<UIManager>.Instance.HideScreen<LevelEditorTestOverlayViewModel>();
            _levelEditorManagerAudio.StopPreparationMusic();
        _levelEditorManagerAudio.StopGameplayMusic();
        _levelEditorManagerAudio.StopAllAmbiences();

        AudioManager.PlayOneShot(AudioManager.EventMasterData.VictoryMusic);
        AudioManager.PlayOneShot(AudioManager.EventMasterData.AmbiencesVictory);
        AudioManager.PlayOneShot(AudioManager.EventMasterData.VictoryVO);

        QualifiedScreenViewModel.Show(_TestCompleteTitle, OnTestCompleteAnim);

        // Input is disabled and the Cinemachine brain turned off before the character is reset.
        // ResetLocalCharacter deactivates the player, so a later complete or failed trigger in the
        // same run stops at the guard above.
        _playerGameObject.GetComponent<FallGuysCharacterControllerInput>().AcceptInput = false;

        Camera.GetCinemachineBrain().enabled = false;

        ResetLocalCharacter(_playerGameObject);

        TestCompleteAnimFinished = false;

        // Slime movement is paused here on success. The failure path leaves it running.
        GameMode.PauseSlimeMovement(true);
    }

    /// <summary>
    /// Runs when the qualified screen finishes and leads straight into the publish popup.
    /// </summary>
    private void OnTestCompleteAnim()
    {
        TestCompleteAnimFinished = true;
        ShowPublishPopUp();
    }

    /// <summary>
    /// Mirrors TriggerTestCompleteAnim with elimination audio and the eliminated screen. The same
    /// active-player guard stops a second result once the player has been reset.
    /// </summary>
    public void TriggerTestFailedAnim()
    {
        if(!_playerGameObject.activeInHierarchy)
            return;
        _levelEditorManagerAudio.StopPreparationMusic();
        _levelEditorManagerAudio.StopGameplayMusic();
        _levelEditorManagerAudio.StopAllAmbiences();

        AudioManager.PlayOneShot(AudioManager.EventMasterData.EliminationMusic);
        AudioManager.PlayOneShot(AudioManager.EventMasterData.AmbiencesElimination);
        AudioManager.PlayOneShot(AudioManager.EventMasterData.EliminationVO);

        Singleton<UIManager>.Instance.HideScreen<LevelEditorTestOverlayViewModel>();
        EliminatedScreenViewModel.Show(_TestFailedTitle, null, OnTestFailed, null, -1);

        GetPlayerGameObject().GetComponent<FallGuysCharacterControllerInput>().AcceptInput = false;

        Camera.GetCinemachineBrain().enabled = false;

        ResetLocalCharacter(GetPlayerGameObject());

        TestFailedAnimFinished = false;
    }

    /// <summary>
    /// StartBuildMode replaces the state, so _previousLevelEditorState is now the state that was
    /// active during the test. That state is torn down here against the new reticle state.
    /// </summary>
    private void OnTestFailed()
    {
        TestFailedAnimFinished = true;
        StartBuildMode();
        _previousLevelEditorState.Teardown(_currentLevelEditorState);
    }

    /// <summary>
    /// Requests a slime reset, switches the event controller to Build, pushes a fresh reticle
    /// state, restarts build music and ambiences and leaves the publish flow.
    /// </summary>
    private void StartBuildMode()
    {
        GameMode.SlimeReset = true;
        //go back into edit mode where you can move the level around and see the constraints
        LevelEditorEventController.Instance.ChangeMode(LevelEditorEventController.EditorModes.Build);

        Instance.ReplaceCurrentLevelEditorState(new LevelEditorStateReticle(Camera.GetReticleStateCameraDirection()));

        // Start Build map music
        Audio.StartBuildMusic();

        Broadcaster.Instance.RaiseEvent(new BerlinistParamChangedAudioEvent());

        Broadcaster.Instance.Broadcast(new LevelEditorEnteredBuildModeFromExploreModeEvent());

        Singleton<FraggleCommonManager>.Instance.IsInPublishFlow = false;
        Audio.StartBuildAmbiences();
    }

    /// <summary>
    /// Closes whichever of the test overlay and the publish, error or success popups is open,
    /// releasing their handlers. It then returns to build mode and finally pushes the menus state,
    /// given whether exploring is possible and whether objectives are met.
    /// </summary>
    public void ReturnToSettings()
    {
        LevelEditorManagerProxy.LevelEditorLevels.CurrentLevel.ResetCompletion();
        if (Singleton<UIManager>.Instance.GetScreen<LevelEditorTestOverlayViewModel>())
        {
            Singleton<UIManager>.Instance.HideScreen<LevelEditorTestOverlayViewModel>();
        }

        if (Singleton<UIManager>.Instance.GetScreen<LevelEditorPublishPopupViewModel>(ScreenStackType.ModalMessage))
        {
            Broadcaster.Instance.Deregister(ref _confirmPublishEventHandler);
            Broadcaster.Instance.Deregister(ref _cancelPublishEventHandler);
            Broadcaster.Instance.Deregister(ref _cancelSkipTestEventHandler);
            Broadcaster.Instance.Deregister(ref _shareCodeConfirmedEventHandle);
            Singleton<UIManager>.Instance.HideScreen<LevelEditorPublishPopupViewModel>(ScreenStackType.ModalMessage);
        }

        if (Singleton<UIManager>.Instance.GetScreen<LevelEditorPublishErrorPopupViewModel>(ScreenStackType.ModalMessage))
        {
            Broadcaster.Instance.Deregister(ref _publishErrorEventHandler);
            Broadcaster.Instance.Deregister(ref _shareCodeConfirmedEventHandle);
            Singleton<UIManager>.Instance.HideScreen<LevelEditorPublishErrorPopupViewModel>(ScreenStackType.ModalMessage);
        }

        if (Singleton<UIManager>.Instance.GetScreen<LevelEditorPublishSuccessViewModel>(ScreenStackType.ModalMessage))
        {
            // The success popup is hidden only while the share code handler is still registered.
            if (Helpers.IsNotNull(_shareCodeConfirmedEventHandle))
            {
                Broadcaster.Instance.Deregister(ref _shareCodeConfirmedEventHandle);
                Singleton<UIManager>.Instance.HideScreen<LevelEditorPublishSuccessViewModel>(ScreenStackType.ModalMessage);
            }
        }

        StartBuildMode();

        _previousLevelEditorState.Teardown(_currentLevelEditorState);
        ReplaceCurrentLevelEditorState(new LevelEditorStateMenus(CanExplore(), HasMetObjectiveCriteria()));
    }

    /// <summary>
    /// Exploring needs a theme object list and at least one placed start gantry, counting the beta
    /// start gantry when the list has one.
    /// </summary>
    public bool CanExplore()
    {
        LevelEditorObjectList lel = ThemeManager.CurrentThemeData.ObjectList;
        return lel != null &&
            (Instance.CostManager.GetCount(ThemeManager.CurrentStartGantry) > 0 ||
            (lel.BetaStartGantry != null && Instance.CostManager.GetCount(lel.BetaStartGantry) > 0));
    }

    /// <summary>
    /// Gets the cost associated with the object the reticle is currently hovering over, or the object that is selected, or the objects that are selected if multi select is enabled
    /// </summary>
    /// <returns>int, the cost of the object</returns>
    int GetSelectionCost(LevelEditorPlaceableObject placeableObject = null, bool costForClone = false)
    {
        // With no argument, the object under the reticle is used. This assumes a reticle-based
        // state.
        int cost = 0;
        LevelEditorPlaceableObject obj = null;
        if (Helpers.IsNull(placeableObject))
        {
            obj = GetReticleBase().ObjectCurrentlyInReticle;
        }
        else
        {
            obj = placeableObject;
        }

        //will return the combined value of all selected objects
        global::LevelEditor.LevelEditorMultiSelectionHandler multiSelectHandler = GetMultiselectHandler();
        // With multi-select enabled, the costs of all non-null selected objects are added,
        // including group members. Costs of 4 and 6 give 10. With nothing selected, the single
        // object's cost is used instead.
        if (Helpers.IsNotNull(multiSelectHandler) && multiSelectHandler.Enabled)
        {
            if (SelectedObjects.Length > 0)
            {
                for (int i = 0; i < SelectedObjects.Length; i++)
                {
                    LevelEditorPlaceableObject lepo = SelectedObjects[i];
                    if (Helpers.IsNotNull(lepo))
                    {
                        cost += lepo.GetCost(true, costForClone);
                    }
                }
            }
            else if (Helpers.IsNotNull(obj))
            {
                cost += obj.GetCost(true, costForClone);
            }
        }
        else
        {
            if (Helpers.IsNotNull(obj))
            {
                cost = obj.GetCost(true, costForClone);
            }
            else
            {
                return 0;
            }
        }

        return cost;
    }

    public bool CanAffordSelectionCost(LevelEditorPlaceableObject placeableObject = null, bool costForClone = false)
    {
        return CanAffordObjectCost(GetSelectionCost(placeableObject, costForClone));
    }

    /// <summary>
    /// Both failing gives OverCostAndStock. Otherwise a cost failure is reported before a stock
    /// failure.
    /// </summary>
    LevelEditorCostManager.ObjectAffordability CanAffordObjectCostAndStock(LevelEditorPlaceableObject placeable, int cost)
    {
        bool hasStock = CanAffordObjectStock(placeable);
        bool canAffordCost = CanAffordObjectCost(cost);

        if(!hasStock && !canAffordCost)
            return LevelEditorCostManager.ObjectAffordability.OverCostAndStock;
        if(!canAffordCost)
            return LevelEditorCostManager.ObjectAffordability.OverCost;
        if(!hasStock)
            return LevelEditorCostManager.ObjectAffordability.OverStock;
        return LevelEditorCostManager.ObjectAffordability.CanAfford;
    }

    public LevelEditorCostManager.ObjectAffordability CanAffordObjectCostAndStock(LevelEditorPlaceableObject placeable, bool includeCostOfGroupObjects, bool forClone)
    {
        int cost = placeable.GetCost(includeCostOfGroupObjects, forClone);
        return CanAffordObjectCostAndStock(placeable, cost);
    }

    /// <summary>
    /// Floor groups also need stock for every placeable found by GetComponentsInChildren, which
    /// includes the root itself. The first child without stock ends the check with false.
    /// </summary>
    public bool CanAffordObjectStock(LevelEditorPlaceableObject placeable)
    {
        bool hasStock = placeable.GetCostHandler(true).HasStock(placeable);

        if(hasStock && placeable.ObjectGroupType == LevelEditorPlaceableObject.GroupType.FloorGroup)
        {
            LevelEditorPlaceableObject[] components = placeable.transform.GetComponentsInChildren<LevelEditorPlaceableObject>();

            for (int i = 0; i < components.Length; i++)
            {
                LevelEditorPlaceableObject lepo = components[i];
                if(!lepo.GetCostHandler(true).HasStock(lepo))
                {
                    hasStock = false;
                    break;
                }
            }
        }

        return hasStock;
    }

    /// <summary>
    /// The budget is inclusive. With a limit of 1000 and 950 used, a cost of 50 fits and a cost of
    /// 60 does not.
    /// </summary>
    public bool CanAffordObjectCost(int cost)
    {
        // check for dev theme (has inf.) instead of _devMode.Enabled, as the map may be in dev mode without using the dev theme's costing (for confusing reasons)
        int buildPointsMax = ThemeManager.IsDevTheme ? _devThemeBuildPoints : MaxAllowedBuildPoints;
        return _levelEditorCostManager.UsedBuildPoints + cost <= buildPointsMax;
    }

    /// <summary>
    /// Strictly greater than, so a level exactly at its limit is not over budget.
    /// </summary>
    public bool IsOverBudget()
    {
        // check for dev theme (has inf.) instead of _devMode.Enabled, as the map may be in dev mode without using the dev theme's costing (for confusing reasons)
        int buildPointsMax = ThemeManager.IsDevTheme ? _devThemeBuildPoints : MaxValidBuildPoints;
        return _levelEditorCostManager.UsedBuildPoints > buildPointsMax;
    }

    private bool IsMapValid()
    {
        return HasStartAndEndPlatforms();
    }
    
    /// <summary>
    /// Returns true when no objective criteria are present. CanPublish returns false in the same
    /// case.
    /// </summary>
    public bool HasMetObjectiveCriteria()
    {
        foreach (LevelEditorOptionsSingleton.Criteria c in _completionCriteria.Keys)
        {
            if (!_completionCriteria[c])
            {
                return false;
            }
        }

        return true;
    }

    // we're trying to keep these generic so that they are useful abstractions of the cost manager in
    // a variety of contexts.

    /// <summary>
    /// Does the map have 1 start platform and 1 end platform?
    /// </summary>
    /// <returns></returns>
    public bool HasStartAndEndPlatforms()
    {
        // Counts only need to be above zero, so several start or finish gantries also pass.
        return _levelEditorCostManager.GetCount(ThemeManager.CurrentStartGantry) > 0 &&
               _levelEditorCostManager.GetCount(ThemeManager.CurrentFinishGantry) > 0;
    }

    /// <summary>
    /// A single start gantry is found by a scan that also accepts the beta start gantry. With
    /// several, explore picks the one nearest the reticle and test picks one with a generator
    /// seeded from this manager's hash code. Finish gantries follow the same rule, picked at random
    /// when there is more than one. The result checks the fields, which keep their earlier value
    /// when this call does not assign them.
    /// </summary>
    public bool GetStartAndEndPlatforms(ILevelEditorState currentState, out LevelEditorPlaceableObject start, out LevelEditorPlaceableObject end)
    {
        end = null;
        start = null;

        ScriptableObjects.PlaceableObjectData startPOD = ThemeManager.CurrentStartGantry;
        ScriptableObjects.PlaceableObjectData endPOD = ThemeManager.CurrentFinishGantry;
        ScriptableObjects.PlaceableObjectData betaStartPOD = ThemeManager.CurrentThemeData.ObjectList?.BetaStartGantry;

        int startCount = _levelEditorCostManager.GetCount(startPOD);
        int endCount = _levelEditorCostManager.GetCount(endPOD);

        FGRandom rand = LevelEditorRandomManager.Instance.CreateNewFGRandom((uint) GetHashCode());

        if (startCount == 1)
        {
            start = _startPlatform = FindFirstLEPOForPod(startPOD, betaStartPOD);
        }
        else
        {
            List<LevelEditorPlaceableObject> gantries = FindLEPOsForPod(startPOD, betaStartPOD);

            switch (currentState)
            {
                case LevelEditorStateExplore:
                    LevelEditorPlaceableObject closestSingleGantry = null;
                    // Uses the manager's current state rather than the currentState argument for
                    // the reticle position.
                    Vector3 reticlePosition = (CurrentState as LevelEditorStateReticleBase).ReticlePosition;
                    for (int i = 0, c = gantries.Count; i < c; i++)
                    {
                        LevelEditorPlaceableObject obj = gantries[i];

                        if (closestSingleGantry == null)
                        {
                            closestSingleGantry = obj;
                        }

                        else if ((obj.transform.position - reticlePosition).sqrMagnitude <
                                 (closestSingleGantry.transform.position - reticlePosition).sqrMagnitude)
                        {
                            closestSingleGantry = obj;
                        }
                    }
                    
                    start = _startPlatform = closestSingleGantry;
                    break;
                case LevelEditorStateTest:
                    start = _startPlatform = gantries[rand.Range(0, startCount)];
                    break;
            }
        }

        if (endCount == 1)
        {
            end = _endPlatform = FindFirstLEPOForPod(endPOD);
        }
        else if (endCount > 1)
        {
            List<LevelEditorPlaceableObject> gantries = FindLEPOsForPod(endPOD);
            end = _endPlatform = gantries[rand.Range(0, endCount)];
        }

        return _startPlatform != null && _endPlatform != null;
    }

    /// <summary>
    /// Find first object in 'PlaceableObjects/PlacedObjects' that matches the 'targetPOD'
    /// </summary>
    /// <param name="targetPOD"></param>
    /// <returns></returns>
    LevelEditorPlaceableObject FindFirstLEPOForPod(ScriptableObjects.PlaceableObjectData targetPOD,
        ScriptableObjects.PlaceableObjectData betaPOD = null)
    {
        // return the first leo in level which is tagged as a start platform
        foreach (LevelEditorPlaceableObject placeableObject in LevelIO.PlaceableObjects)
        {
            // Null entries and objects with no data owner are skipped. A null betaPOD never
            // matches, because a null data owner is filtered out before the comparison.
            if (Helpers.IsNotNull(placeableObject))
            {
                var objectData = placeableObject.ObjectDataOwner;
                if (objectData != null)
                {
                    if (objectData == targetPOD || objectData == betaPOD)
                    {
                        return placeableObject;
                    }
                }
            }
        }
        
        return null;
    }

    /// <summary>
    /// Find list of potential gantries to use as the start/finish gantry pods.
    /// </summary>
    /// <param name="targetPOD"></param>
    /// <returns></returns>
    List<LevelEditorPlaceableObject> FindLEPOsForPod(ScriptableObjects.PlaceableObjectData targetPOD,
        ScriptableObjects.PlaceableObjectData betaPOD = null)
    {
        // Returns a new list in placement order. It is empty when nothing matches.
        List<LevelEditorPlaceableObject> gantries = new List<LevelEditorPlaceableObject>();

        foreach (LevelEditorPlaceableObject placeableObject in LevelIO.PlaceableObjects)
        {
            if (Helpers.IsNotNull(placeableObject))
            {
                var objectData = placeableObject.ObjectDataOwner;
                if (objectData != null)
                {
                    if (objectData == targetPOD || objectData == betaPOD)
                    {
                        gantries.Add(placeableObject);
                    }
                }
            }
        }

        return gantries;
    }

    #endregion

    #region Undo/Redo
    
    /// <summary>
    /// Every undo, redo and recorded change marks the scene dirty, which also refreshes the
    /// last-modified timestamp.
    /// </summary>
    public void DoUndo(bool current, int toIndex = -1, bool userPerformedUndo = false)
    {
        _recordChanges.CallUndo(current, toIndex, userPerformedUndo);
        SetCompletionCriteriaValue(LevelEditorProgressionCriteria.SceneIsDirty, true);
    }

    public void DoRedo(int toIndex, bool userPerformedRedo = false)
    {
        _recordChanges.CallRedo(toIndex, userPerformedRedo);
        SetCompletionCriteriaValue(LevelEditorProgressionCriteria.SceneIsDirty, true);
    }
    
    public void ObjectChange(LevelEditorPlaceableObject obj, int options, global::LevelEditor.RecordType type = global::LevelEditor.RecordType.Unset)
    {
        _recordChanges.RecordAction(obj, options, type);
        SetCompletionCriteriaValue(LevelEditorProgressionCriteria.SceneIsDirty, true);
    }

    /// <summary>
    /// Selection records go to the undo history without marking the scene dirty.
    /// </summary>
    public void SelectionChange(LevelEditorPlaceableObject obj, int options)
    {
        _recordChanges.RecordSelection(obj, options);
    }

    public void SelectionChange(List<LevelEditorPlaceableObject> objs, int options)
    {
        _recordChanges.RecordSelection(objs, options);
    }

    public void ApplyReinstantiatedObjects(LevelEditorPlaceableObject lepo)
    {
        _recordChanges.ApplyReinstantiatedObjects(lepo);
    }
    
    public GameObject ReviveObject(System.Guid guid)
    {
        return _recordChanges.ReviveObject(guid);
    }

    public bool CheckExpensiveObjectOperations()
    {
        return _recordChanges.CheckExpensiveObjectOperations();
    }

    public void TrimSmallRecords()
    {
        // The trim coroutine runs on the AsyncFileHelper singleton, so its lifetime follows that
        // object rather than this manager.
        Singleton<AsyncFileHelper>.Instance.StartCoroutine(_recordChanges.TrimHistory());
    }

    public LevelEditorPlaceableObject ReviveObjectFromRecord(System.Guid guid)
    {
        return _recordChanges.ReviveObjectFromRecord(guid);
    }
    
    #endregion

    #region Test Mode Specific

    /// <summary>
    /// Set by the checkpoint zones during play. TryGetRespawnTransform reads it first.
    /// </summary>
    LevelEditorCheckpointZone _mostRecentCheckpoint = null;

    public LevelEditorCheckpointZone GetCheckpointReached()
    {
        return _mostRecentCheckpoint;
    }

    public void SetCheckpointReached(LevelEditorCheckpointZone checkpoint)
    {
        _mostRecentCheckpoint = checkpoint;
    }

    public void DisablePlaceableObjectsPhysics()
    {
        foreach (LevelEditorPlaceableObject placeableObject in LevelIO.PlaceableObjects)
        {
            // BroadcastMessage reaches every component under each object that defines
            // ResetActiveObject. DontRequireReceiver keeps objects without one from logging
            // errors.
            placeableObject.BroadcastMessage("ResetActiveObject", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void DisableAnimatingObjects()
    {
        foreach (LevelEditorPlaceableObject placeableObject in LevelIO.PlaceableObjects)
        {
            for (int i = 0; i < placeableObject.AllActiveObjects.Length; i++)
            {
                // Only animating objects that say they should stop get their animations turned
                // off.
                if (placeableObject.AllActiveObjects[i] is IAnimatingObject animatingObject && animatingObject.ShouldStopAnimating())
                {
                    animatingObject.EnableAnimations(false);
                }
            }
        }
    }

    #endregion

    #region Reticle State Access

    /// <summary>
    /// Null when there is no state or the current state is not reticle-based.
    /// </summary>
    public LevelEditorStateReticleBase GetReticleBase()
    {
        if (_currentLevelEditorState == null)
            return null;

        return _currentLevelEditorState as LevelEditorStateReticleBase;
    }

    public global::LevelEditor.LevelEditorMultiSelectionHandler GetMultiselectHandler()
    {
        LevelEditorStateReticleBase reticleBase = GetReticleBase();
        return reticleBase != null ? reticleBase.MultiSelect : null;
    }

    public bool IsMultiselectEnabled()
    {
        global::LevelEditor.LevelEditorMultiSelectionHandler multiSelectHandler = GetMultiselectHandler();
        return Helpers.IsNotNull(multiSelectHandler) && multiSelectHandler.Enabled;
    }

    #endregion

    #region CompletionCriteria

    public bool GetObjectiveCompletionCriteriaStatus(LevelEditorOptionsSingleton.Criteria criteria)
    {
        // A missing entry falls back to the options singleton's default table, indexed by the enum
        // value.
        if (_completionCriteria.TryGetValue(criteria, out bool status))
            return status;
        return LevelEditorOptionsSingleton.CriteriaDefaults[(int) criteria];
    }

    public LevelEditorOptionsSingleton.Criteria[] GetObjectiveCriteria()
    {
        // The array follows the dictionary's enumeration order and is empty when no criteria are
        // present.
        LevelEditorOptionsSingleton.Criteria[] criteriaArray = new LevelEditorOptionsSingleton.Criteria[_completionCriteria.Keys.Count];
        int count = 0;
        foreach (LevelEditorOptionsSingleton.Criteria criteria in _completionCriteria.Keys)
        {
            criteriaArray[count] = criteria;
            count++;
        }

        return criteriaArray;
    }

    public bool GetCompletionCriteriaStatus(LevelEditorProgressionCriteria criteria)
    {
        if (_levelEditorProgressionCriteria.TryGetValue(criteria, out bool status))
            return status;
        return LevelEditorProgressionCriteriaDefaults[(int) criteria];
    }
    
    void SetObjectiveCompletionCriteriaValue(LevelEditorOptionsSingleton.Criteria criteria, bool val)
    {
        _completionCriteria[criteria] = val;
    }

    /// <summary>
    /// Stores the flag. Setting SceneIsDirty to true also stamps the level's last-modified time.
    /// </summary>
    public void SetCompletionCriteriaValue(LevelEditorProgressionCriteria criteria, bool val)
    {
        _levelEditorProgressionCriteria[criteria] = val;
        if (criteria == LevelEditorProgressionCriteria.SceneIsDirty && val == true)
        {
            Singleton<LevelEditorOptionsSingleton>.Instance.LevelLastModifiedAtTimestamp = LevelEditorAnalyticsUtils.GetTimeUnix();
        }
    }

    public delegate void CompletionCriteriaUpdateEvent();
    public event CompletionCriteriaUpdateEvent OnCompletionCriteriaUpdate;

    /// <summary>
    /// Rebuilds the objective table from scratch. Every configured criterion is first set to false
    /// with its "removed" event, then placed objects set criteria back to true with their "placed"
    /// event. Take StartLine and FinishLine with one start and two finish gantries: both are
    /// removed, StartLinePlaced fires once, FinishLinePlaced twice, and both end true.
    /// </summary>
    public void UpdateCompletionCriteria(bool playSFX = false)
    {
        int endValidTestLimit = ThemeManager.IsDevTheme ? _devThemeBuildPoints : MaxAllowedBuildPoints;

        _completionCriteria.Clear();

        if (Helpers.IsNotNull(_levelEditorCostManager))
        {
            // The stored OverBudget flag is true when usage is within the limit. The HUD check
            // below shows "Over Budget" when this flag is false.
            SetCompletionCriteriaValue(LevelEditorProgressionCriteria.OverBudget, (_levelEditorCostManager.UsedBuildPoints <= endValidTestLimit));
        }

        if (Helpers.IsNotNull(Singleton<LevelEditorOptionsSingleton>.Instance.CompletionCriteria))
        {
            for (int i = 0; i < Singleton<LevelEditorOptionsSingleton>.Instance.CompletionCriteria.Length; i++)
            {
                var criteria = Singleton<LevelEditorOptionsSingleton>.Instance.CompletionCriteria[i];
                SetObjectiveCompletionCriteriaValue(criteria, false);
                
                if (criteria == LevelEditorOptionsSingleton.Criteria.FinishLine)
                {
                    Broadcaster.Instance.RaiseEvent(new OnFinishLineRemoved());
                    
                    Singleton<LevelEditorOptionsSingleton>.Instance.LevelHasFinishLine = false;
                }
                else if (criteria == LevelEditorOptionsSingleton.Criteria.StartLine)
                {
                    Broadcaster.Instance.RaiseEvent(new OnStartLineRemoved());
                    Singleton<LevelEditorOptionsSingleton>.Instance.LevelHasStartLine = false;
                }
                else if (criteria == LevelEditorOptionsSingleton.Criteria.HexSpawnPoints)
                {
                    Broadcaster.Instance.RaiseEvent(new OnHexSpawnPointsRemoved());
                    Singleton<LevelEditorOptionsSingleton>.Instance.LevelHasSpawnPoints = false;
                }
                else if (criteria == LevelEditorOptionsSingleton.Criteria.PlacedObstacle)
                {
                    Broadcaster.Instance.RaiseEvent(new OnObstacleRemoved());
                }
            }
        }

        ScriptableObjects.PlaceableObjectData startPOD = ThemeManager.CurrentStartGantry;
        ScriptableObjects.PlaceableObjectData finishPOD = ThemeManager.CurrentFinishGantry;

        foreach (LevelEditorPlaceableObject obj in LevelIO.PlaceableObjects)
        {
            if(Helpers.IsNull(obj))
                continue;

            ScriptableObjects.PlaceableObjectData objectData = obj.ObjectDataOwner;

            if (objectData == finishPOD &&
                _completionCriteria.ContainsKey(LevelEditorOptionsSingleton.Criteria.FinishLine))
            {
                SetObjectiveCompletionCriteriaValue(LevelEditorOptionsSingleton.Criteria.FinishLine, true);
                Broadcaster.Instance.RaiseEvent(new OnFinishLinePlaced());
                Singleton<LevelEditorOptionsSingleton>.Instance.LevelHasFinishLine = true;
            }
            else if (objectData == startPOD &&
                     _completionCriteria.ContainsKey(LevelEditorOptionsSingleton.Criteria.StartLine))
            {
                SetObjectiveCompletionCriteriaValue(LevelEditorOptionsSingleton.Criteria.StartLine, true);
                Broadcaster.Instance.RaiseEvent(new OnStartLinePlaced());
                Singleton<LevelEditorOptionsSingleton>.Instance.LevelHasStartLine = true;
            }
            else if (objectData == startPOD &&
                     _completionCriteria.ContainsKey(LevelEditorOptionsSingleton.Criteria.HexSpawnPoints))
            {
                SetObjectiveCompletionCriteriaValue(LevelEditorOptionsSingleton.Criteria.HexSpawnPoints, true);
                Broadcaster.Instance.RaiseEvent(new OnHexSpawnPointsPlaced());
                Singleton<LevelEditorOptionsSingleton>.Instance.LevelHasSpawnPoints = true;
            }
            else if (objectData.Category == LevelEditorPlaceableObject.Category.Obstacles &&
                     _completionCriteria.ContainsKey(LevelEditorOptionsSingleton.Criteria.PlacedObstacle))
            {
                SetObjectiveCompletionCriteriaValue(LevelEditorOptionsSingleton.Criteria.PlacedObstacle, true);
                Broadcaster.Instance.RaiseEvent(new OnObstaclePlaced());
            }
        }
        
        // The HUD warning is shown only in an edit-gameplay state. It is removed in every other
        // case.
        if (!GetCompletionCriteriaStatus(LevelEditorProgressionCriteria.OverBudget) && Helpers.IsNotNull(CurrentState)
            && CurrentState.IsEditGameplayState())
        {
            _levelEditorManagerUI.DisplayHudMessage("Over Budget", true, true);
        }
        else
        {
            _levelEditorManagerUI.RemoveHudMessage("Over Budget", true);
        }

        bool prevCanPublish = _canPublish;
        _canPublish = CanPublish(true);

        // The completion sound plays only on the step from not publishable to publishable, outside
        // loading and large restores, and only when playSFX is set with a non-empty audio event.
        if (_canPublish && _canPublish != prevCanPublish &&
            !LevelLoading && !IsRestoringALot)
        {
            if (playSFX && !string.IsNullOrEmpty(CriteriaCompletionAudio))
            {
                AudioManager.PlayOneShot(CriteriaCompletionAudio);
            }
        }

        if (OnCompletionCriteriaUpdate != null)
            OnCompletionCriteriaUpdate();
    }

    bool _canPublish = false;

    /// <summary>
    /// Returns false when no criteria are present or any criterion is false, and true only when
    /// every criterion is met. UpdateCompletionCriteria passes skipUpdate to avoid calling back
    /// into itself.
    /// </summary>
    public bool CanPublish(bool skipUpdate = false)
    {
        // allow publish if all completion criteria is satisfied
        bool isMapCompletionValid = false;

        if(!skipUpdate)
            UpdateCompletionCriteria();

        foreach (KeyValuePair<LevelEditorOptionsSingleton.Criteria, bool> entry in _completionCriteria)
        {
            if (!entry.Value)
            {
                isMapCompletionValid = false;
                break;
            }
            else
            {
                isMapCompletionValid = true;
            }
        }
        
        return isMapCompletionValid;
    }

    #endregion CompletionCriteria

    /// <summary>
    /// The reticle state is told first. The navigation timers are then reset and
    /// OnSelectedObjectUpdated is raised in every state.
    /// </summary>
    public void OnSelectedObjectUpdated(bool updateShadows = false, LevelEditorPlaceableObject newObject = null)
    {
        if (IsInLevelEditorState<LevelEditorStateReticle>())
        {
            (CurrentState as LevelEditorStateReticle).OnSelectedObjectUpdated(updateShadows, newObject);
        }

        _levelEditorManagerUI.NavigationUIController.ResetObjectTimers();
        Broadcaster.Instance.RaiseEvent(new OnSelectedObjectUpdated());
    }

    public void SetObjectLinkerLineRendererColour(Color colour)
    {
        // Does nothing until Awake has created the property block or when no line renderer is
        // assigned. The reticle colour is updated only together with the line colour.
        if (ObjectLinkerLineRenderer != null && _objectLinkerMaterialPropertyBlock != null)
        {
            ObjectLinkerLineRenderer.GetPropertyBlock(_objectLinkerMaterialPropertyBlock);
            _objectLinkerMaterialPropertyBlock.SetColor(MainColor, colour);
            ObjectLinkerLineRenderer.SetPropertyBlock(_objectLinkerMaterialPropertyBlock);
            UI.SetReticleColor(colour);
        }
    }

    #region LevelEditorLevel Loading

    /// <summary>
    /// Created with the manager. ClearObjects unloads its skybox and ReloadSkybox swaps in the
    /// selected one.
    /// </summary>
    UGCSkyboxOverrideHandler _skyboxOverrideHandler = new UGCSkyboxOverrideHandler();

    /// <summary>
    /// Loading a saved level loads its theme and objects together. A new level instead sets the
    /// theme, loads the fillet pool and prepares game mode elements. A clean start then places the
    /// start gantry, loads the UI, clears the loading flag, broadcasts the matching event and
    /// applies theme costs. Finally it releases the loading lock taken in Start, starts the wall
    /// pool and loads the skybox.
    /// </summary>
    IEnumerator StartLevel()
    {
        _levelLoading = true;

        // if we are trying to load a level, loading will load both the theme and the objects for that theme.
        if (Singleton<LevelEditorOptionsSingleton>.Instance.LaunchContext == LevelEditorOptionsSingleton.LevelEditorLaunchContext.LoadLocalLevel)
        {
            if (LevelEditorManagerProxy.CurrentLevel == null)
            {
                Singleton<LevelEditorOptionsSingleton>.Instance.LaunchContext = LevelEditorOptionsSingleton.LevelEditorLaunchContext.ReturnLoadFailure;
                UI.ExitToMainMenu(false);
                yield break;
            }
            else
            {
                // Yielding the nested enumerator runs LoadLevel to completion inside this
                // coroutine.
                IEnumerator loadLevel = LevelEditorManagerProxy.CurrentLevel.LoadLevel();
                yield return loadLevel;

                // Reads the last value LoadLevel yielded, which must be a bool. Any other value
                // throws.
                if (!(loadLevel.Current is bool levelLoaded))
                {
                    throw new Exception("Expected return value not a bool");
                }

                // A failed load marks the launch context as a load failure and exits to the main
                // menu. Nothing after this point runs.
                if (!levelLoaded)
                {
                    Singleton<LevelEditorOptionsSingleton>.Instance.LaunchContext = LevelEditorOptionsSingleton.LevelEditorLaunchContext.ReturnLoadFailure;
                    UI.ExitToMainMenu(false);
                    _levelLoading = false;
                    yield break;
                }
            }
        }
        else
        {
            ThemeManager.SetLevelTheme(ThemeManager.CurrentThemeData.ID);

            // Load the fillet pool as early as possible
            UGCSingletonScriptableObject<LevelEditorFilletSettings>.Instance.LoadFilletPool();
            
            GameMode.InitialiseGameModeElements();
        }

        if (Singleton<LevelEditorOptionsSingleton>.Instance.LaunchContext == LevelEditorOptionsSingleton.LevelEditorLaunchContext.StartCleanLevel)
        {
            // Don't instantiate one when loading one, as the loaded level will always have one saved
            InstantiateStartGantry();
        }

        UI.IsFirstCarrouselOpen = true;
        UI.LoadUIElements();

        _levelLoading = false;

        if (Singleton<LevelEditorOptionsSingleton>.Instance.LaunchContext == LevelEditorOptionsSingleton.LevelEditorLaunchContext.LoadLocalLevel)
        {
            Broadcaster.Instance.Broadcast(new LevelEditorLevelLoadedEvent());
        }
        else if (Singleton<LevelEditorOptionsSingleton>.Instance.LaunchContext == LevelEditorOptionsSingleton.LevelEditorLaunchContext.StartCleanLevel)
        {
            Broadcaster.Instance.Broadcast(new LevelEditorNewLevelCreatedEvent());
        }

        ThemeData currentTheme = ThemeManager.CurrentThemeData;
        
        OnLevelThemeChanged(currentTheme);

        Singleton<LevelEditorManagerProxy>.Instance.RemoveLoadingLock(this);

        // this could be refactored with a temporary object pool chunk that provide lookups
        if(Helpers.IsNotNull(_levelEditorWallPool))
            _levelEditorWallPool.StartLevel(currentTheme, _poolRoot);
        ReloadSkybox();
    }

    public void ReloadSkybox()
    {
        var newSkyboxId = Singleton<LevelEditorOptionsSingleton>.Instance.CurrentSkyboxOption.SkyboxID;
        _skyboxOverrideHandler.SetSkybox(newSkyboxId);
    }
    #endregion LevelEditorLevel Loading

    #region Start/End Platform Instantiation

    /// <summary>
    /// Sets the instance first so code running during the rest of Awake can reach it. IO and audio
    /// components are added before ResetObjects. The cost manager's budget, the bounds renderer,
    /// the level modifier manager, the player, the world-space canvas, the upload handler and the
    /// wall pool are then prepared in order.
    /// </summary>
    void Awake()
    {
        _instance = this;

        _endOfFrame = Helpers.SafeWaitForEndOfFrame();

        _levelEditorManagerIO = gameObject.AddComponent<LevelEditorManagerIO>();
        _levelEditorManagerAudio = gameObject.AddComponent<LevelEditorManagerAudio>();

        ResetObjects();

        _objectLinkerMaterialPropertyBlock = new MaterialPropertyBlock();

        SetProgressionCriteriaBoolArray();

        _levelEditorCostManager.TotalBuildPoints = MaxAllowedBuildPoints;
        _levelEditorCostManager.DisplayBuildPointsAsInfinity = false;

        if (Helpers.IsNotNull(_editorBoundsPrefab) &&
            _editorBoundsPrefab.TryGetComponent(out _editorBoundsMeshRenderer))
        {
            // The floor grid's fade distance is read from this first shared material and written
            // through the property block created next.
            _editorBoundsFloorGridMaterial = _editorBoundsMeshRenderer.sharedMaterials[0];
            _editorBoundsMaterialPropertyBlock = new MaterialPropertyBlock(); 
        }

        _levelModifierManager = new FG.Common.Character.CharacterModifierManager(
            FG.Common.Character.CharacterModifierManager.CharacterModifierManagerScope.Level, true);

        // Needs _levelModifierManager, built just above, and the serialized costume options.
        MakeBean();

        BrisaRa.AssetRegistry.Instance.Initialise(false);

        // Assumes a LevelEditorWorldSpaceUIManager exists in the scene.
        // ReplaceCurrentLevelEditorState broadcasts play and build messages through this canvas.
        _worldSpaceCanvas = FindObjectOfType<LevelEditorWorldSpaceUIManager>().gameObject;

        _uploadFileEventHandle = Broadcaster.Instance.Register<LevelEditorUploadResultEvent>(OnLevelUpload);

        InitialiseWallPool();
        
        var levelsThemes = Singleton<AudioManager>.Instance.GetThemeFromScriptableObjectID(ThemeManager.CurrentThemeData.ID);
        // The current theme's audio ID is written to the level config only when the audio manager
        // knows the theme.
        if (levelsThemes != null)
        {
            _levelEditorManagerIO.SetLevelConfigValue("ingame_theme", levelsThemes.Id);
        }
    }
    
    void InitialiseWallPool()
    {
        // peeps tend to not raise the template
        if (Helpers.IsNull(_levelEditorWallPool))
        {
            GDbg.DebugLogWarning("LevelEditorManager.InitialiseWallPool() - _levelEditorWallPool should ideally be pre-configured in the LevelEditorManager prefab", this);
            if (!TryGetComponent<global::LevelEditor.LevelEditorWallPool>(out _levelEditorWallPool))
            {
                _levelEditorWallPool = gameObject.AddComponent<global::LevelEditor.LevelEditorWallPool>();
            }
            else
            {
                GDbg.DebugLogError("LevelEditorManager.InitialiseWallPool() - unable to auto configure _levelEditorWallPool", this);
            }
        }

        // also this one
        if (Helpers.IsNull(_poolRoot))
        {
            GDbg.DebugLogWarning("LevelEditorManager.InitialiseWallPool() - _poolRoot should ideally be pre-configured in the LevelEditorManager prefab", this);
            var poolNode = GameObject.Find(_PoolingNodeName);
            if (Helpers.IsNotNull(poolNode))
            {
                _poolRoot = poolNode.transform;
            }
            else
            {
                GDbg.DebugLogError("LevelEditorManager.InitialiseWallPool() - unable to auto configure _poolRoot", this);
            }
        }
    }
    
    /// <summary>
    /// The player is created at the origin and deactivated at once. SetPlayerGameObject then
    /// customises it.
    /// </summary>
    public void MakeBean()
    {
        _playerGameObject = Instantiate(PlayerPrefab, Vector3.zero, Quaternion.identity);
        _playerGameObject.SetActive(false);
        SetPlayerGameObject(_playerGameObject);
    }

    /// <summary>
    /// Start runs after every Awake. It takes a loading lock, pushes the initial reticle state
    /// through Initialise, links the world-space canvas to the editor camera, sets the parameter
    /// menu context to Close and registers three event handlers. It then creates the undo recorder
    /// before starting StartLevel.
    /// </summary>
    void Start()
    {
        Singleton<LevelEditorManagerProxy>.Instance.AddLoadingLock(this);
        ReplaceCurrentLevelEditorState(new LevelEditorStateReticle(Camera.GetReticleStateCameraDirection()));

        _levelEditorVFX = LevelEditorVFX.Instance;

        LevelEditorWorldSpaceUIManager.Instance.GetComponent<Canvas>().worldCamera = Camera.Controller._camera;

        if (Helpers.IsNotNull(_paramMenuContext))
        {
            _paramMenuContext.RuntimeValue = ParamMenuContext.Close;
        }
        
        Broadcaster.Instance.Register<LoadPreviousLevelEditorEvent>(LoadPreviousLevelEditorStateEvent);
        Broadcaster.Instance.Register<LEPOContactWithDestroyVolumeEvent>(OnLEPOContactWithDestroyVolumeEvent);
        Broadcaster.Instance.Register<LevelEditorMarkDirtyLevelEvent>(OnDirtyLevelEvent);

        _recordChanges = new global::LevelEditor.LevelEditorRecordChanges();
        Loading = StartCoroutine(StartLevel());

        // Mostly here for completeness. 
        _objectOverlappingEnabledOnStart = ObjectOverlappingEnabled;
    }

    void Update()
    {
        // State input and update are skipped while a level loads, the splash screen is open or the
        // publish overlay is up. Tool usage timing runs every frame regardless.
        if (!_levelLoading && _currentLevelEditorState != null
            && !_levelEditorManagerUI.SplashScreenOpen && !_levelEditorManagerUI.PublishOverlayActive)
        {
            _currentLevelEditorState.ProcessDebugInput();
            _currentLevelEditorState.ProcessInput();
            _currentLevelEditorState.Update(Time.deltaTime);
        }

        UpdateToolUsage(Time.deltaTime);
    }

    void FixedUpdate()
    {
        // Physics steps reach the current state even while loading or while overlays are open.
        if (_currentLevelEditorState != null)
        {
            _currentLevelEditorState.FixedUpdate(Time.fixedDeltaTime);
        }
    }

    void OnDisable()
    {
        // Drops local control and local-player status so the character no longer acts as the local
        // player while this manager is disabled.
        FallGuysCharacterController characterController = Camera.UserCharacterController;
        if (characterController != null)
        {
            characterController.IsControlledLocally = false;
            characterController.IsLocalPlayer = false;
        }
    }

    /// <summary>
    /// Releases the handlers and marks destruction. It then releases the character, disables and
    /// tears down the current state with no next state, and nulls the selected-object slots in
    /// place so the shared variable asset holds no scene references. Destroyables are processed
    /// next, and static event and cache state is cleared before the instance is released.
    /// </summary>
    void OnDestroy()
    {
        Broadcaster.Instance.Deregister(ref _uploadFileEventHandle);
        Broadcaster.Instance.Deregister(ref _confirmPublishEventHandler);
        Broadcaster.Instance.Deregister(ref _cancelPublishEventHandler);
        Broadcaster.Instance.Deregister(ref _cancelSkipTestEventHandler);
        Broadcaster.Instance.Deregister(ref _shareCodeConfirmedEventHandle);
        Broadcaster.Instance.Deregister<LoadPreviousLevelEditorEvent>(LoadPreviousLevelEditorStateEvent);
        Broadcaster.Instance.Deregister<LEPOContactWithDestroyVolumeEvent>(OnLEPOContactWithDestroyVolumeEvent);
        Broadcaster.Instance.Deregister<LevelEditorMarkDirtyLevelEvent>(OnDirtyLevelEvent);

        IsDestroying = true;

        FallGuysCharacterController characterController = Camera.UserCharacterController;
        if (characterController != null)
        {
            characterController.IsControlledLocally = false;
            characterController.IsLocalPlayer = false;
        }

        if (_currentLevelEditorState != null)
        {
            _currentLevelEditorState.DisableState(null);
            _currentLevelEditorState.Teardown(null);
            _currentLevelEditorState = null;
        }

        LevelEditorPlaceableObject[] selectedObjects = _selectedObjects.RuntimeValue;
        if (!selectedObjects.IsNullOrEmpty())
        {
            for (int i = selectedObjects.Length - 1; i >= 0; i--)
            {
                selectedObjects[i] = null;
            }
        }

        objectsWithOptionalColliders.Clear();

        try
        {
            ComponentDestroyer.Instance.TriggerDestroyables();
        }
        catch (Exception e)
        {
            Broadcaster.Instance.Broadcast(new UGCLevelLoadFailedEvent
            {
                ErrorInfo = $"[{nameof(LevelEditorManager)}] Exception thrown when handling destroyables: {e}"
            });
            throw;
        }

        LevelEditorEventController.Instance.RemoveAllModeChangeListeners();
        LevelEditorEventController.Cleanup();
        LevelEditorObjectCollider.ClearCaches();
        global::LevelEditor.LevelEditorSnappableBase.Cleanup();

        _instance = null;
    }

    /// <summary>
    /// Instantiates the prefab responsible for the start gantry, and sets its position to something which resembles an origin point.
    /// </summary>
    public void InstantiateStartGantry()
    {
        // Does nothing but log an error when the theme has no start gantry data.
        ScriptableObjects.PlaceableObjectData startPOD = ThemeManager.CurrentStartGantry;

        if (Helpers.IsNull(startPOD))
        {
            GDbg.DebugLogError("Start platform unavailable for the selected theme.");
            return;
        }

        // The large variant is used when the theme defines one; otherwise the default variant is
        // used.
        GameObject startGantryPrefab =
            (startPOD.GetObjectVariant(ScriptableObjects.PlaceableObjectData.ObjectSize.Large) ??
                startPOD.DefaultVariant).Prefab;

        GameObject startGantryObject = Instantiate(startGantryPrefab);

        if (Helpers.IsNotNull(startGantryObject))
        {
            LevelEditorPlaceableObject lepo = startGantryObject.GetComponent<LevelEditorPlaceableObject>();

            // The object is registered first, which places it at the reticle, and then moved to
            // the configured spawn point at the options' start floor height.
            RegisterObject(lepo);

            startGantryObject.transform.position = new Vector3(
                StartGantrySpawnPosition.x,
                Singleton<LevelEditorOptionsSingleton>.Instance.StartFloorSpawnHeight,
                StartGantrySpawnPosition.z);
            lepo.UseDefaultOutlineRenderers();

            LevelEditorCameraController cameraController = Camera.Controller;

            if (Helpers.IsNotNull(cameraController))
            {
                // The camera is raised to the same floor height and refocused on the gantry over
                // ReticleLerpTime, and its transforms are applied straight away.
                cameraController.transform.position = new Vector3(
                    cameraController.transform.position.x,
                    Singleton<LevelEditorOptionsSingleton>.Instance.StartFloorSpawnHeight,
                    cameraController.transform.position.z);
            
                cameraController.SetFocusPosition(startGantryObject.transform.position, ReticleLerpTime);
                cameraController.ApplyTransforms();
            }
        }
        else
        {
            GDbg.DebugLogError("Start platform unavailable for the selected theme.");
        }
    }
    #endregion Start/End Platform Instantiation

    #region Map Size

    /// <summary>
    /// These four values describe the spawn bounce. With the defaults, an object grows from 0.01 of
    /// its scale to 1.1 over 1 second and settles back to 1.0 over 0.1 seconds.
    /// </summary>
    [Header("Spawn Bounce Settings")]
    [Tooltip("Scale that the spawn bounce starts at.")]
    [SerializeField] private float _spawnBounceStartScale = 0.01f;

    [Tooltip("Time to go from the start scale to the overscale limit.")]
    [SerializeField] private float _spawnBounceScaleUpTime = 1;

    [Tooltip("The multiple of the normal scale that the objected will be scaled up to before being scaled back to the normal scale. Determines the max scale reached during the bounce. ")]
    [SerializeField] private float _spawnBounceOverScaleLimit = 1.1f;

    [Tooltip("Time to go from the overscale limit back to normal scale.")]
    [SerializeField] private float _spawnBouncScaleRetractTime = 0.1f;
    public float SpawnBounceStartScale => _spawnBounceStartScale;
    public float SpawnBounceScaleUpTime => _spawnBounceScaleUpTime;
    public float SpawnBounceOverScaleLimit => _spawnBounceOverScaleLimit;
    public float SpawnBounceScaleRetractTime => _spawnBouncScaleRetractTime;

    /// <summary>
    /// With a map size of (200,100,200), the bounds size becomes (198,98,198). extents.y is then 49
    /// and center.y is -26, so the bounds span -75 to 23. Placement bounds top out at 18. The x and
    /// z of the centre keep their previous values.
    /// </summary>
    public void SetupMapBoundsAndVisuals(Vector3 mapSize)
    {
        // the full bounds with 1m buffer for the grid/bounds visual
        CurrentMapBounds.size = mapSize - 2f * Vector3.one;

        // we want to make sure the map max y is at kill plane y
        Vector3 center = CurrentMapBounds.center;
        center.y = -75f + CurrentMapBounds.extents.y;
        CurrentMapBounds.center = center;

        // shrinked bounds in both x/z so we can limit where a user can build. Determines max array spawn size for mover-shapers.
        MapPlacementBounds = CurrentMapBounds;
        MapPlacementBounds.max -= new Vector3(0f, 5f, 0f); // idk why we need a -5 here but we do

        FraggleCommonUtils.SetupMapBoundsAndVisuals(_editorBoundsPrefab, _editorBoundsMeshRenderer, _editorBoundsMaterialPropertyBlock, mapSize);
    }

    #endregion

#region State Machine

    /// <summary>
    /// Disables the current state, tears down the previous state unless it is the incoming one, and
    /// then shifts current into previous. newState calls Initialise, while false resumes the state
    /// with EnableState. For example, Reticle → ObjectMenu → LoadPreviousLevelEditorState
    /// re-enables Reticle without tearing it down, and ObjectMenu becomes the previous state.
    /// </summary>
    public void ReplaceCurrentLevelEditorState(ILevelEditorState nextState, bool newState = true)
    {
        GDbg.assert(nextState != null);
        if (nextState == null)
        {
            GDbg.DebugLogError("[LevelEditorStateMachine] Trying to set level editor state to null");
            return;
        }

        if (_currentLevelEditorState != null)
        {
            _currentLevelEditorState.DisableState(nextState);

            if (_previousLevelEditorState != null && _previousLevelEditorState != nextState)
            {
                _previousLevelEditorState.Teardown(nextState);
            }

            if (nextState.GetType() != _currentLevelEditorState.GetType())
            {
                GDbg.DebugLog($"[LevelEditorStateMachine] Replacing {_currentLevelEditorState} with {nextState}");
            }
            else
            {
                GDbg.DebugLogWarning($"[LevelEditorStateMachine] Level editor state is being replaced with a new instance of the same type: {nextState}");
            }
        }
        else
        {
            GDbg.DebugLog($"[LevelEditorStateMachine] Setting initial level editor state to {nextState}");
        }

        _previousLevelEditorState = _currentLevelEditorState;
        _currentLevelEditorState = nextState;

        if (newState)
            _currentLevelEditorState.Initialise();
        else
            _currentLevelEditorState.EnableState();

        Broadcaster.Instance.RaiseEvent(new OnReticleModeChanged());
        
        CatapultAnalytics.NavigationEvent.TrackEvent(_currentLevelEditorState.ToString());

        // In explore, objects are started at once. In test, start is left to the countdown
        // coroutine and onDisableObjects is raised instead. Both events fire once per placed
        // object. Editor-only renderers are hidden and the last reticle object's gizmos are
        // hidden.
        if (IsInPlayState())
        {
            bool bExplore = IsInLevelEditorState<LevelEditorStateExplore>();
            foreach (LevelEditorPlaceableObject placeableObject in LevelIO.PlaceableObjects)
            {
                if (bExplore)
                {
                    placeableObject.BroadcastMessage("StartActiveObject", newState, SendMessageOptions.DontRequireReceiver);
                    onEnableObjects?.Invoke();
                }
                else
                {
                    onDisableObjects?.Invoke();
                }

                // Objects that had editor only renderers enabled in the Build mode need to be disabled in the play state
                for (int i = 0; i < placeableObject.EditorOnlyRenderers.Length; i++)
                {
                    placeableObject.EditorOnlyRenderers[i].enabled = false;
                }
            }

            if (IsPreviousLevelEditorState<LevelEditorStateReticle>())
            {
                var reticleState = _previousLevelEditorState as LevelEditorStateReticle;

                var objectCurrentlyInReticle = reticleState.ObjectCurrentlyInReticle;

                if (Helpers.IsNotNull(objectCurrentlyInReticle) && Helpers.IsNotNull(objectCurrentlyInReticle.Helper))
                {
                    objectCurrentlyInReticle.Helper.HideGizmosForObject();
                }
            }

            _worldSpaceCanvas.BroadcastMessage("StartPlayState", newState, SendMessageOptions.DontRequireReceiver);
            this.UI.SetPlayPromptString("wle_build");
        }

        // Returning to the reticle state cleans up non-placeables, ends and resets each object's
        // active behaviour, turns off the test intro camera and shows editor-only renderers again.
        if (IsInLevelEditorState<LevelEditorStateReticle>())
        {
            CleanupNonPlaceableObjects();
            //reset objects that move on Test Start
            foreach (LevelEditorPlaceableObject placeableObject in LevelIO.PlaceableObjects)
            {
                placeableObject.BroadcastMessage("EndActiveObject", SendMessageOptions.DontRequireReceiver);
            }

            Camera.SetTestIntroCameraActive(false);

            foreach (LevelEditorPlaceableObject placeableObject in LevelIO.PlaceableObjects)
            {
                placeableObject.BroadcastMessage("ResetOncePerPlayActions", SendMessageOptions.DontRequireReceiver);

                // Objects that had editor only renderers disabled in the Play mode need to be re-enabled when the user
                // is back in Build mode
                for (int i = 0; i < placeableObject.EditorOnlyRenderers.Length; i++)
                {
                    placeableObject.EditorOnlyRenderers[i].enabled = true;
                }
            }

            if(Helpers.IsNotNull (_worldSpaceCanvas))
            {
                _worldSpaceCanvas.BroadcastMessage("StartBuildState", newState, SendMessageOptions.DontRequireReceiver);
            }
            this.UI.SetPlayPromptString("wle_play");
        }

        // Every placed object is told about the state change after the play and build handling
        // above.
        foreach (LevelEditorPlaceableObject placeableObject in LevelIO.PlaceableObjects)
        {
            placeableObject.OnApplicationStateChanged();
        }
    }

    private void LoadPreviousLevelEditorStateEvent(LoadPreviousLevelEditorEvent evt)
    {
        LoadPreviousLevelEditorState();
    }

    /// <summary>
    /// Swaps back to the previous state and resumes it instead of creating a new one. A null
    /// previous state is rejected with an error log.
    /// </summary>
    public void LoadPreviousLevelEditorState()
    {
        ReplaceCurrentLevelEditorState(_previousLevelEditorState, false);
    }

#endregion

    /// <summary>
    /// Reset by the level IO and followed by a fresh evaluation of the completion criteria.
    /// </summary>
    void ResetObjects()
    {
        LevelIO.ResetObjects();

        UpdateCompletionCriteria();
    }

    void SetProgressionCriteriaBoolArray()
    {
        // Four slots, one per LevelEditorProgressionCriteria value in declaration order.
        LevelEditorProgressionCriteriaDefaults = new bool[4];
        LevelEditorProgressionCriteriaDefaults[(int)LevelEditorProgressionCriteria.SceneIsDirty] = true;
        LevelEditorProgressionCriteriaDefaults[(int)LevelEditorProgressionCriteria.OverBudget] = false;
        LevelEditorProgressionCriteriaDefaults[(int)LevelEditorProgressionCriteria.TestModeCompleted] = false;
        LevelEditorProgressionCriteriaDefaults[(int)LevelEditorProgressionCriteria.LevelPublished] = false;
    }

    GameObject _worldSpaceCanvas;

    LevelEditorVFX _levelEditorVFX;

    /// <summary>
    /// These three stay null when the bounds object has no MeshRenderer. The fade distance property
    /// then returns 0 and ignores writes.
    /// </summary>
    MeshRenderer _editorBoundsMeshRenderer;
    Material _editorBoundsFloorGridMaterial;
    MaterialPropertyBlock _editorBoundsMaterialPropertyBlock;

    private bool _isInCountdown = false;

    /// <summary>
    /// A camera volume was deleted: the play camera drops the distance cap a volume gave it.
    /// </summary>
    public void RemoveCameraVolume()
    {
        LevelEditorCameraAvoidance cameraAvoidance = Camera.TryGetOrFindFallGuysCameraAvoidanceComponent();
        if (Helpers.IsNotNull(cameraAvoidance))
        {
            cameraAvoidance.ResetSettings();
        }
    }

    /// <summary>
    /// Both the platform's geometry clipping setting and the advanced options must allow it. A
    /// missing advanced config gives false.
    /// </summary>
    public bool ObjectOverlappingEnabled => BrisaRa.PlayerTargetSettings.GeometryClippingEnabled && GetAdvancedConfig()?.GeometryClipping == true;
    public bool ObjectOverlappingEnabledOnEntry => _objectOverlappingEnabledOnStart;
    public int ObjectOverlappingEnabledCount => _objectOverlappingEnabledCount;
    public int ObjectOverlappingDisabledCount => _objectOverlappingDisabledCount;
    /// <summary>
    /// Seconds within the current minute of overlap use. A timer at 125.7 seconds gives 5.
    /// </summary>
    public int ObjectOverlappingEnabledSeconds => Mathf.FloorToInt(_objectOverlappingTimer % 60f);

    /// <summary>
    /// Captured in Start, so it records whether overlapping was on when the editor opened.
    /// </summary>
    private bool _objectOverlappingEnabledOnStart = false;
    private int _objectOverlappingEnabledCount = 0;
    private int _objectOverlappingDisabledCount = 0;
    private float _objectOverlappingTimer = 0f;

    /// <summary>
    /// False when there is no current state. Otherwise it reads the reticle input handler's floor
    /// painter flag.
    /// </summary>
    public bool InFloorPainterMode => GetCurrentState<LevelEditorStateReticleInputHandler>()?.InFloorPainterMode ?? false;

    /// <summary>
    /// Only geometry clipping toggles are counted, as separate enable and disable totals.
    /// </summary>
    public void OnToolUsageChange(RadialAction radialAction, bool enabled)
    {
        switch (radialAction)
        {
            case RadialAction.GeometryClipping:
                if (enabled)
                {
                    _objectOverlappingEnabledCount++;
                }
                else
                {
                    _objectOverlappingDisabledCount++;
                }
                break;
        }
    }

    /// <summary>
    /// Adds frame time only while overlapping is enabled, so the timer measures total time in use.
    /// </summary>
    private void UpdateToolUsage(float deltaTime)
    {
        if (ObjectOverlappingEnabled)
        {
            _objectOverlappingTimer += deltaTime;
        }
    }

    /// <summary>
    /// Waits until any countdown has ended and then for the end of the frame before stopping the
    /// preparation and gameplay music and all ambiences.
    /// </summary>
    IEnumerator RemoveSoundWhenPublishing()
    {
        yield return new WaitWhile(() => CountdownTimerActive);
        yield return new WaitForEndOfFrame();
        LevelEditorManagerAudio levelEditorAudio = Instance.Audio;
        if (Helpers.IsNotNull(levelEditorAudio))
        {
            levelEditorAudio.StopPreparationMusic();
            levelEditorAudio.StopGameplayMusic();
            levelEditorAudio.StopAllAmbiences();
        }
    }
    /// <summary>
    /// Both events are raised from loops over the placed objects, once per object, when a play
    /// state starts.
    /// </summary>
    public event Action onEnableObjects;
    public event Action onDisableObjects;
}
}

/*
 * Shows the name, description and cost of a level-editor object in one of three panels. The object
 * can be the selected one, the highlighted one, the one behind a world-space UI element, or the
 * carousel entry, and the display reacts to event callbacks that read scriptable-object variables.
 * Visibility depends on two pieces of state, _isShowing and _activePanel, which
 * UpdatePanelVisibility combines so that at most one panel is active. Hiding through IsShowing
 * waits for a coroutine to finish, while HideImmediately cancels that wait. A single object is
 * first resolved to its group's main object, and a multi-selection is summarised as a count and a
 * total cost in the collapsed panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FG.Common;
using Albenia.Framework;
using JetBrains.Annotations;
using LevelEditor.Runtime.ScriptableObjects;
using Albenia.Framework.ScriptableObjects.GameEvent;
using DG.Tweening;
using BrisaRa;
using PlaceableVariant_Base = ScriptableObjects.PlaceableVariant_Base;
using PlaceableVariant_SecondaryPrefab = ScriptableObjects.PlaceableVariant_SecondaryPrefab;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable InconsistentNaming
public class LevelEditor_ObjectInfoController : ScriptableObjectGameEventListener
{
    #region Private Members

    /// <summary>
    /// Full is used when the shown object's Parameters action is valid, Min for single objects
    /// without it (carousel entries always), and Collapsed for the multi-select summary.
    /// </summary>
    private enum Panel
    {
        Full,
        Min,
        Collapsed
    }

    // Panels
    [Header("Panels:")]
    [SerializeField] private GameObject _full;
    [SerializeField] private GameObject _min;
    [SerializeField] private GameObject _collapsed;
    
    // Panel Info
    [Header("Object info")]
    [SerializeField] private TextMeshProUGUI []_objectName;
    
    /// <summary>
    /// Like _objectName, every entry receives the same value through SetText, which skips nulls;
    /// OnMenuCostChanged pulses only the entries that are active in the hierarchy.
    /// </summary>
    [SerializeField] private TextMeshProUGUI []_objectCost;
    
    /// <summary>
    /// Hidden whenever the computed cost is zero, and rebuilt right after the cost text changes.
    /// </summary>
    [SerializeField] private GameObject[] _objectCostParent;
    
    [SerializeField] private TextMeshProUGUI []_objectDescription;

    /// <summary>
    /// Toggled in opposite directions by UpdateParametersHint, so when one array is active the
    /// other is not.
    /// </summary>
    [SerializeField] private GameObject [] _parametersShowText;
    [SerializeField] private GameObject [] _parametersHideText;
    
    #region ScriptableObject Variables
    
    [Header("ScriptableObject Variables")]
    [SerializeField] private PlaceableObjectVariable _selectedObject;
    [SerializeField] private PlaceableObjectVariable _highlightedObject;
    [SerializeField] private PlaceableObjectDataVariable _carouselPlaceableObjectData;
    [SerializeField] private PlaceableObjectArrayVariable _selectedObjects;
    
    /// <summary>
    /// When its RuntimeValue is null, WorldSpaceUIIn2DReticleChanged falls back to the
    /// highlighted-object logic.
    /// </summary>
    [SerializeField] private WorldSpaceUIVariable _worldSpaceUIIn2DReticle;

    [SerializeField] private NavigationUIControllerModeVariable _navigationUIControllerMode;
    [SerializeField] private ReticleModeVariable _reticleMode;
    [SerializeField] private ReticleSelectionSubModeVariable _reticleSelectionSubMode;
    [SerializeField] private ParamMenuContextVariable _paramMenuContext;

    #endregion


    /// <summary>
    /// The getter reports false while a hide is pending, even though _isShowing is still true.
    /// Setting true cancels the pending hide and shows at once; setting false only starts the
    /// delayed hide. Example: while showing, a set to false starts the 0.5 s routine; a set to true
    /// 0.2 s later sees the getter return false, stops the routine and calls SetIsShowing(true), so
    /// the panels never turn off.
    /// </summary>
    private bool IsShowing
    {
        get
        {
            return _isShowing && _hideRoutine.IsNull();
        }
        set
        {
            // Comparing against the getter rather than the field means a second set to false does
            // not start another routine, while a set to true during a pending hide still gets
            // through.
            if (IsShowing == value)
            {
                return;
            }

            if (value)
            {
                if (_hideRoutine.IsNotNull())
                {
                    StopCoroutine(_hideRoutine);
                    _hideRoutine = null;
                }
 
                SetIsShowing(true);
            }
            else
            {
                if (_hideRoutine.IsNull())
                {
                    _hideRoutine = StartCoroutine(HideDescriptionDelay(_hideRoutineTimeout));
                }
            }
        }
    }

    [Header("Object Description Timeout")]
    [SerializeField] private float _hideRoutineTimeout = 0.5f;
    private bool _isShowing = default;
    private Coroutine _hideRoutine = default;

    private Panel _activePanel = default;

    /// <summary>
    /// The setter only refreshes when the panel differs; Start calls SetActivePanel directly so the
    /// refresh happens even when the value equals the default.
    /// </summary>
    private Panel ActivePanel
    {
        set
        {
            if (_activePanel != value)
            {
                SetActivePanel(value);
            }
        }
    }

    private void SetActivePanel(Panel value)
    {
        _activePanel = value;
        UpdatePanelVisibility();
    }

    /// <summary>
    /// Set only while the navigation mode is ObjectMenu; it keeps HighlightedObjectChanged showing
    /// the panel even when nothing is highlighted.
    /// </summary>
    private  bool  _isInCarrousel = default; // If we are on the menu or not
    private bool _isMultiSelect = default;

    #endregion
    
    #region Unity Methods

    // Start is called before the first frame update
    private new void Start()
    {
        // Both calls force UpdatePanelVisibility, so all three panels start inactive, whatever
        // their state in the scene.
        SetIsShowing(false);
        SetActivePanel(Panel.Full);
    }

    #endregion
    
    #region Uncollapse Methods
    
    private IEnumerator HideDescriptionDelay(float seconds)
    {
        // After the wait the panels hide, and the handle is cleared so that a later set to false
        // can start a new routine.
        yield return Rennelor.Tools.Utils.CoroutineUtils.WaitForSeconds.Get(seconds);
        SetIsShowing(false);
        _hideRoutine = null;
    }

    private void SetIsShowing(bool value)
    {
        _isShowing = value;
        UpdatePanelVisibility();
    }

    private void UpdatePanelVisibility()
    {
        // A panel is active only when showing is on and it is the chosen panel.
        SetVisible(_full, _isShowing && _activePanel == Panel.Full);
        SetVisible(_min, _isShowing && _activePanel == Panel.Min);
        SetVisible(_collapsed, _isShowing && _activePanel == Panel.Collapsed);
    }
    
    #endregion

    #region Description Updating

    /// <summary>
    /// Unlike the IsShowing setter, this skips the timeout; it is used when the editor mode
    /// changes.
    /// </summary>
    private void HideImmediately()
    {
        if (_hideRoutine.IsNotNull())
        {
            StopCoroutine(_hideRoutine);
            _hideRoutine = null;
        }
        SetIsShowing(false);
    }

    /// <summary>
    /// Goes from the variant to its owner, then to the owner's default object, then to that
    /// object's LevelEditorPlaceableObject component, and hands the component to the other
    /// overload. A null variant does nothing and leaves _placeableObject unchanged.
    /// </summary>
    private void SetObjectDescription(PlaceableVariant_Base selectedObject, bool showParameters)
    {
        if (selectedObject.IsNotNull())
        {
            var selectedPlaceableObject = selectedObject.Owner;
            var baseGameObject = selectedPlaceableObject.GetDefaultObject();
            var placeableComponent = baseGameObject.GetComponent<LevelEditorPlaceableObject>();
            SetObjectDescription(placeableComponent, showParameters);
        }
    }
    
    /// <summary>
    /// The last placeable passed to the component overload, including null; its cost is compared
    /// with the new one to decide whether to pulse the cost text.
    /// </summary>
    private LevelEditorPlaceableObject _placeableObject = null;

    private void SetObjectDescription(LevelEditorPlaceableObject placeable, bool showParameters)
    {
        if (placeable.IsNotNull())
        {
            // A grouped object shows its group's main object. The recursive call stores the main
            // object, but the assignment at the end of this call then overwrites it with the
            // member.
            if (placeable.ObjectGroupType != LevelEditorPlaceableObject.GroupType.None)
            {
                SetObjectDescription(placeable.ObjectGroup.GetMainPlaceableObject(), showParameters);
            }
            else
            {
                int itemCost = 0;
                
                // The secondary-prefab cost handler prices SecondaryPlaceableObject. If there is
                // no such variant, or the handler returns 0, GetCost is used instead; for example,
                // a handler result of 0 with GetCost 12 displays 12.
                var secondaryPrefab = placeable.ObjectData.Owner.GetVariant<PlaceableVariant_SecondaryPrefab>();
                if (secondaryPrefab != null)
                {
                    itemCost =  secondaryPrefab.Owner.GetCostHandler().GetCalculatedCost(placeable.SecondaryPlaceableObject);
                }
                  
                if (itemCost == 0)
                {
                    itemCost = placeable.GetCost();
                }
                // Read before _placeableObject is replaced at the end of this method, so it holds
                // the previously shown object's GetCost.
                var oldItemCost = _placeableObject == null ? 0 : _placeableObject.GetCost();
                
                SetText(_objectName, placeable.ObjectData.GetName());
                SetText(_objectDescription, placeable.ObjectData.GetDescription());
                SetText(_objectCost, itemCost.ToString());

                foreach (var costParent in _objectCostParent)
                {
                    if (costParent.IsNotNull())
                    {
                        SetVisible(costParent, itemCost > 0);
                        // The rebuild runs right after the text changes, so the layout matches the
                        // new cost text in the same frame.
                        LayoutRebuilder.ForceRebuildLayoutImmediate(costParent.GetComponent<RectTransform>());
                    }
                }
                
                var hasParameters = showParameters && placeable.IsActionValid(LevelEditorPlaceableObject.Action.Parameters);

                ActivePanel = hasParameters ? Panel.Full : Panel.Min;

                // check to see if item cost has changed
                var playMenuSwitch = hasParameters && _placeableObject.IsNotNull() && placeable.IsNotNull() && _placeableObject.ObjectData.Owner == placeable.ObjectData.Owner && oldItemCost != itemCost;
                
                // The pulse plays only when parameters are shown, the previous and new objects
                // share the same owner, and the cost differs, for example when editing a parameter
                // moves the cost from 10 to 15.
                if (playMenuSwitch  )
                {
                    OnMenuCostChanged();
                }
            }
        }
        
        _placeableObject = placeable;
    }

    /// <summary>
    /// Running tweens on the text and its transform are killed, and colour and scale are reset, so
    /// repeated calls restart from rest instead of stacking. The punch adds up to 0.2 scale over
    /// 0.3 s with vibrato 1 and elasticity 0.1.
    /// </summary>
    public void OnMenuCostChanged()
    {
        foreach (var cost in _objectCost)
        { 
            if (!cost.gameObject.activeInHierarchy)
                continue;

            cost.DOKill();
            cost.transform.DOKill();
            
            cost.color = Color.white;
            cost.transform.localScale = Vector3.one;

            cost.transform.DOPunchScale(Vector3.one * 0.2f, .3f, 1, 0.1f);

        }
    }

    private void SetText(TextMeshProUGUI[] tmpTexts, string value)
    {
        foreach (var tmpText in tmpTexts)
        {
            if (tmpText.IsNotNull())
            {
                tmpText.text = value;
            }
        }
    }

    /// <summary>
    /// Null entries are skipped in both the count and the sum; for example, three objects costing
    /// 5, 0 and 10 show "3 SELECTED" and 15. The description text is left as it was.
    /// </summary>
    private void SetMultiSelectDescription(IEnumerable<LevelEditorPlaceableObject> placeableObjects)
    {
        int totalCost = 0;
        int count = 0;
        foreach (var placeable in placeableObjects)
        {
            if (placeable.IsNotNull())
            {
                count++;
                totalCost += placeable.GetCost();
            }
        }
        
        SetText(_objectName, $"{count} SELECTED");
        SetText(_objectCost, totalCost.ToString());

        foreach (var costParent in _objectCostParent)
        {
            if (costParent.IsNotNull())
            {
                SetVisible(costParent, totalCost > 0);
                LayoutRebuilder.ForceRebuildLayoutImmediate(costParent.GetComponent<RectTransform>());
            }
        }
     
        ActivePanel = Panel.Collapsed;
    }

    /// <summary>
    /// Passing true hides the show-parameter hints and shows the hide-parameter hints; false does
    /// the reverse.
    /// </summary>
    private void UpdateParametersHint(bool show)
    {
        foreach (var description in _parametersShowText)
        {
            SetVisible(description, !show);
        }
        
        foreach (var description in _parametersHideText)
        {
            SetVisible(description, show);
        }
    }
    
    /// <summary>
    /// Null objects are skipped, and SetActive is called only when the state actually changes.
    /// </summary>
    private static void SetVisible(GameObject go, bool value)
    {
        if (go.IsNotNull() && go.activeSelf != value)
        {
            go.SetActive(value);
        }
    }
    
    #endregion

    #region Event Callbacks

    [UsedImplicitly]
    public void MultiSelectionChanged()
    {
        // An empty or null array sets IsShowing to false, which starts the delayed hide.
        IsShowing = _selectedObjects.IsNotNull() && _selectedObjects.RuntimeValue.IsNotNull() && _selectedObjects.RuntimeValue.Length != 0;
        if (IsShowing)
        {
            SetMultiSelectDescription(_selectedObjects.RuntimeValue);
        }
    }
    
    [UsedImplicitly]
    public void SelectionChanged()
    {
        // In multi-select mode every selection change is handled as a multi-selection change.
        if (_isMultiSelect)
        {
            MultiSelectionChanged();
        }
        else
        {
            // A single selection is shown only in the Normal selection sub-mode; any other
            // sub-mode starts the delayed hide.
            IsShowing = _selectedObject.IsNotNull() && _selectedObject.RuntimeValue.IsNotNull() && _reticleSelectionSubMode.IsNotNull() && (_reticleSelectionSubMode.RuntimeValue == LevelEditorStateReticleInputHandler.ReticleSelectionSubMode.Normal);
            if (IsShowing)
            {
                SetObjectDescription(_selectedObject.RuntimeValue, true);

            }
        }
    }
 
    [UsedImplicitly]
    public void SelectedObjectUpdated()
    {
        // Refreshes the texts without changing visibility, and only while already showing.
        if (IsShowing && _selectedObject.IsNotNull() && _selectedObject.RuntimeValue.IsNotNull())
        {
            SetObjectDescription(_selectedObject.RuntimeValue, true);
        }
    }

    [UsedImplicitly]
    public void HighlightedObjectChanged()
    {
        IsShowing = _isInCarrousel || (_highlightedObject.IsNotNull() && _highlightedObject.RuntimeValue.IsNotNull());
        // During multi-select the visibility still updates, but the multi-select summary text is
        // kept.
        if (IsShowing  && !_isMultiSelect)
        {
            SetObjectDescription(_highlightedObject.RuntimeValue, true);
        }
    }

    [UsedImplicitly]
    public void WorldSpaceUIIn2DReticleChanged()
    {
        if (_worldSpaceUIIn2DReticle.IsNotNull())
        {
            var worldSpace = _worldSpaceUIIn2DReticle.RuntimeValue;
            PlaceableVariant_Base baseObjectData = null;
            // baseObjectData is assigned inside the condition, and only when the element exists
            // and its DisplayDescription returns true.
            var showDescription = worldSpace.IsNotNull() && worldSpace.DisplayDescription() 
                                                         && (baseObjectData = worldSpace.GetBaseObjectData()).IsNotNull();
            // With no element, control passes to the highlighted-object logic. An element that
            // declines to show a description, or has no base data, starts the delayed hide
            // instead.
            if (!showDescription && worldSpace.IsNull())
            {
                HighlightedObjectChanged();

                return;
            }
            IsShowing = showDescription;
            if (IsShowing)
            {
                SetObjectDescription(baseObjectData, true);
            }
        }
        else
        {
            IsShowing = false;
        }
    }
    
    [UsedImplicitly]
    public void CarouselObjectChanged()
    {
        IsShowing = _carouselPlaceableObjectData.IsNotNull() && _carouselPlaceableObjectData.RuntimeValue.IsNotNull();
        if (IsShowing)
        {
            // Passing false for showParameters means carousel entries always use the Min panel and
            // never pulse the cost.
            SetObjectDescription(_carouselPlaceableObjectData.RuntimeValue.Selected.Variant, false);
        }
    }

    [UsedImplicitly]
    public void NavigationUIControllerModeChanged()
    {
        if (_navigationUIControllerMode.IsNotNull())
        {
            _isInCarrousel = false;
            // The carousel flag is cleared before the switch, so every mode except ObjectMenu
            // leaves it off. Hovering forces the panel to show, ObjectMenu leaves visibility to
            // the carousel and highlight events, and unlisted modes change nothing else.
            switch (_navigationUIControllerMode.RuntimeValue)
            {
                case LevelEditorNavigationUIController.Mode.None:
                case LevelEditorNavigationUIController.Mode.Explore:
                case LevelEditorNavigationUIController.Mode.OptionsMenu:
                case LevelEditorNavigationUIController.Mode.Undo:
                    HideImmediately();
                    break;
                case LevelEditorNavigationUIController.Mode.Hovering:
                    IsShowing = true;
                    break;
                case LevelEditorNavigationUIController.Mode.ObjectMenu:
                    _isInCarrousel = true;
                    break;
            }
        }
    }

    [UsedImplicitly]
    public void ReticleModeChanged()
    {
        // Read by SelectionChanged and HighlightedObjectChanged to choose between the summary and
        // single-object paths.
        _isMultiSelect = _reticleMode.IsNotNull() && _reticleMode.RuntimeValue == LevelEditorStateReticleBase.ReticleMode.MultiSelect;
    }

    [UsedImplicitly]
    public void ReticleSelectionSubModeChanged()
    {
        if (_reticleSelectionSubMode.IsNotNull())
        {
            // Only these two sub-modes hide the panel at once; the other sub-modes leave
            // visibility to the selection events.
            switch (_reticleSelectionSubMode.RuntimeValue)
            {
                case LevelEditorStateReticleInputHandler.ReticleSelectionSubMode.PlaceableProperties:
                case LevelEditorStateReticleInputHandler.ReticleSelectionSubMode.Undo:
                    HideImmediately();
                    break;
            }
        }
    }

    [UsedImplicitly]
    public void ParamMenuContextChanged()
    {
        if (_paramMenuContext.IsNotNull())
        {
            switch (_paramMenuContext.RuntimeValue)
            {
                case LevelEditorManager.ParamMenuContext.Show:
                    UpdateParametersHint(true);
                    break;
                // Cancel and Accept leave the hints as they are, and any value not listed here
                // throws.
                case LevelEditorManager.ParamMenuContext.Cancel:
                case LevelEditorManager.ParamMenuContext.Accept:
                    break;
                case LevelEditorManager.ParamMenuContext.Close:
                    UpdateParametersHint(false);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    #endregion
}

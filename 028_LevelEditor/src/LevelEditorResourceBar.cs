/*
 * Drives the level editor's build-point bar: a main slider for points already spent, an extra
 * slider for a pending cost, and text for the used and total amounts. Game events call the public
 * handlers, which read ScriptableObject variables and go through SetUsedResources to draw the
 * baseline and SetExtraResources to overlay a selection or preview cost. _inCarrousel tracks
 * whether the object menu is open, so hovering in the level is ignored while browsing the
 * carousel. Each redraw broadcasts the fill fraction and forces a layout rebuild of the text.
 */
using Events;
using JetBrains.Annotations;
using LevelEditor.Runtime.ScriptableObjects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Albenia.Framework.ScriptableObjects.GameEvent;

using Helpers = Albenia.Framework.Helpers;

public class LevelEditorResourceBar : ScriptableObjectGameEventListener
{
    /// <summary>
    /// The setter skips redundant SetActive calls. The getter reports false when no slider is
    /// assigned, so setting false in that case does nothing.
    /// </summary>
    private bool FillBarVisible
    {
        get { return Helpers.IsNotNull(_fillBar) && _fillBar.gameObject.activeSelf; }
        set
        {
            if (FillBarVisible == value)
                return;
            if (Helpers.IsNotNull(_fillBar))
            {
                _fillBar.gameObject.SetActive(value);
            }
        }
    }

    private bool ExtraBarVisible
    {
        get { return Helpers.IsNotNull(_extraBar) && _extraBar.gameObject.activeSelf; }
        
        set
        {
            if (ExtraBarVisible == value)
                return;
            if (Helpers.IsNotNull(_extraBar))
            {
                _extraBar.gameObject.SetActive(value);
            }
        }
    }
    
    [SerializeField] private Slider _fillBar;
    [SerializeField] private Slider _extraBar;
    [SerializeField] private Color  _overBudgetColor = Color.red;
    [SerializeField] private Image  _fillBarImage;
    /// <summary>
    /// Captured from _fillBarImage in Awake so the bar can return to it after showing the
    /// over-budget colour.
    /// </summary>
    private Color _defaultColor;

    public TextMeshProUGUI _usedText;
    public TextMeshProUGUI _totalText;

    #region ScriptableObject Variables

        [Header("ScriptableObject Variables")]
        [SerializeField] private PlaceableObjectVariable _selectedObject;
        [SerializeField] private PlaceableObjectVariable _highlightedObject;
        [SerializeField] private PlaceableObjectArrayVariable _selectedObjects;
        [SerializeField] private PlaceableObjectDataVariable _carouselPlaceableObjectData;
        [SerializeField] private NavigationUIControllerModeVariable _navigationUIControllerMode;

        [SerializeField] private IntVariable _usedBuildPoints;
        [SerializeField] private IntVariable _previewBuildPoints;
        [SerializeField] private IntVariable _totalBuildPoints;
        [SerializeField] private BoolVariable _displayBuildPointsAsInfinity;
        
        /// <summary>
        /// The last value drawn by SetUsedResources; SetExtraResources overlays costs on top of it.
        /// </summary>
        private int _usedResources = 0;
        private bool _isOverBudget;
        /// <summary>
        /// These wrappers read 0 or false when a variable is unassigned, so a missing total gives
        /// an empty bar instead of a division by zero in SetUsedResources.
        /// </summary>
        private int UsedBuildPoints => Helpers.IsNotNull(_usedBuildPoints) ? _usedBuildPoints.RuntimeValue : 0;
        private int PreviewBuildPoints => Helpers.IsNotNull(_previewBuildPoints) ? _previewBuildPoints.RuntimeValue : 0;
        private int TotalBuildPoints => Helpers.IsNotNull(_totalBuildPoints) ? _totalBuildPoints.RuntimeValue : 0;
        private bool DisplayBuildPointsAsInfinity => Helpers.IsNotNull(_displayBuildPointsAsInfinity) ? _displayBuildPointsAsInfinity.RuntimeValue : false;

        private bool _inCarrousel = false;

    #endregion

    private RectTransform _textParent = null;
    private void Awake()
    {
        // Requires _fillBarImage to be assigned. _textParent is the parent of the used-points
        // text; Rebuild refreshes it so the layout follows changes in text width.
        _defaultColor = _fillBarImage.color;
        _textParent = Helpers.IsNotNull(_usedText) ? _usedText.transform.parent.GetComponent<RectTransform>() : null;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        SetUsedResources(UsedBuildPoints);
    }

    private void SetUsedResources(int used)
    {
        if (Helpers.IsNotNull(_usedText))
        {
            _usedText.SetText(used.ToString());
        }

        // Example: 30 used of 120 gives 0.25. A total of 0 gives 0 instead of dividing by zero,
        // and values over 1 are clamped by SetBarFillAmount.
        float f = TotalBuildPoints > 0 ? used / (float)TotalBuildPoints : 0f;
        SetBarFillAmount(_fillBar, f);
        
        Broadcaster.Instance.RaiseEvent(new BudgetResourcesBarChanged(f));

        FillBarVisible = used > 0;
        // A non-zero preview overlays its cost. SetExtraResources is reached here only with a
        // positive value, so its reset branch cannot call back into this method.
        if (PreviewBuildPoints > 0)
        {
            ExtraBarVisible = true;
            SetExtraResources(PreviewBuildPoints, true);
        }
        else
        {
            ExtraBarVisible = false;
        }

        _isOverBudget = used > TotalBuildPoints;
        
        // While a preview is showing, SetExtraResources has already chosen the bar colour, so it
        // is left alone here.
        if (Helpers.IsNotNull(_fillBarImage) && PreviewBuildPoints <= 0)
        {
            _fillBarImage.color = _isOverBudget ? _overBudgetColor : _defaultColor;
        }
        
        _usedResources = used;
        if (Helpers.IsNotNull(_totalText))
        {
            _totalText.SetText(DisplayBuildPointsAsInfinity ? "∞" : TotalBuildPoints.ToString());
        }

        Rebuild();
    }
    
    
    private void SetExtraResources(int extraResources, bool isPreview = false)
    {
        // Zero or negative extra hides the overlay and redraws the baseline from the stored used
        // value.
        if(extraResources <= 0)
        {
            ExtraBarVisible = false;
            SetUsedResources(_usedResources);
        }
        else
        {
            
            ExtraBarVisible = true;
            // Selection example: 80 used, total 100, selection cost 30 gives a main fill of 0.5
            // and an extra fill of 0.8, so the selected objects appear as the band between them.
            // Preview example: 80 used with a preview of 10 gives a main fill of 0.8 and an extra
            // fill of 0.9.
            int usedAmount       = isPreview ? _usedResources : Mathf.Max(Mathf.Min(_usedResources, TotalBuildPoints) - extraResources, 0);
            SetBarFillAmount(_fillBar, TotalBuildPoints > 0 ? usedAmount / (float)TotalBuildPoints : 0f);
            SetBarFillAmount(_extraBar, (isPreview ? (_usedResources + extraResources) : _usedResources) / (float)TotalBuildPoints);
            

            if (isPreview)
            {
                // When the preview would go over the total, the main bar is filled and tinted to
                // show the overrun.
                bool isOverBudget = _usedResources + extraResources > TotalBuildPoints;
                if (isOverBudget)
                {
                    SetBarFillAmount(_fillBar, 1f);
                    _fillBarImage.color = _overBudgetColor;
                }
                else
                {
                    _fillBarImage.color = _defaultColor;
                }
            }
        }
    }

    private void Rebuild()
    {
        if(Helpers.IsNotNull(_textParent))
            LayoutRebuilder.ForceRebuildLayoutImmediate(_textParent);
    }
    private void SetBarFillAmount(Slider slider, float fillAmount)
    {
        if (Helpers.IsNotNull(slider))
        {
            // Clamp01 keeps the slider between 0 and 1 whatever fraction is passed.
            slider.value = Mathf.Clamp01(fillAmount);
        }
    }

    /// <summary>
    /// Null entries add nothing to the sum. The baseline is always redrawn first, and the overlay
    /// is applied only for a positive total.
    /// </summary>
    private void UpdateBarSelectionCost(System.Collections.Generic.IEnumerable<LevelEditorPlaceableObject> placeableObjects, bool isPreview = false)
    {
        int totalResources = 0;
        foreach (var placeableObject in placeableObjects)
        {
            if(Helpers.IsNotNull(placeableObject))
                totalResources += placeableObject.GetCost();
        }

        SetUsedResources(UsedBuildPoints);

        if (totalResources > 0)
            SetExtraResources(totalResources, isPreview);
    }
    
    /// <summary>
    /// Called by the Empty Game Object it is assigned to.
    /// Called when the Game Event is Raised
    /// </summary>
    [UsedImplicitly]
    public void MultiSelectionChanged()
    {
        if(Helpers.IsNotNull(_selectedObjects))
            UpdateBarSelectionCost(_selectedObjects.RuntimeValue, false);
    }
    /// <summary>
    /// Called by the Empty Game Object it is assigned to.
    /// Called when the Game Event is Raised
    /// </summary>
    [UsedImplicitly]
    public void PreviewBuildPointsChanged()
    {
        // The single null element sums to 0, so only the baseline is redrawn, and SetUsedResources
        // itself overlays the current PreviewBuildPoints.
        UpdateBarSelectionCost(new LevelEditorPlaceableObject[1], true);
    }
    /// <summary>
    /// Called by the Empty Game Object it is assigned to.
    /// Called when the Game Event is Raised
    /// </summary>
    [UsedImplicitly]
    public void SelectionChanged()
    {
        SetUsedResources(UsedBuildPoints);
    }

    /// <summary>
    /// Called by the Empty Game Object it is assigned to.
    /// Called when the Game Event is Raised
    /// </summary>
    [UsedImplicitly]
    public void HighlightedObjectChanged()
    {
        // Hover costs are ignored while the object menu carousel is open.
        if(!_inCarrousel && Helpers.IsNotNull(_highlightedObject))
            UpdateBarSelectionCost(new[] { _highlightedObject.RuntimeValue }, false);
    }

    /// <summary>
    /// Called by the Empty Game Object it is assigned to.
    /// Called when the Game Event is Raised
    /// </summary>
    [UsedImplicitly]
    public void CarrouselObjectChanged()
    {
        if (Helpers.IsNotNull(_carouselPlaceableObjectData) &&
            Helpers.IsNotNull(_carouselPlaceableObjectData.RuntimeValue))
        {
            ScriptableObjects.PlaceableVariant_Base modelObject = _carouselPlaceableObjectData.RuntimeValue.Variant;
            if (Helpers.IsNotNull(modelObject))
            {
                if (Helpers.IsNotNull(modelObject))
                {
                    // The cost shown is that of the owner's default object, drawn as a preview
                    // added on top of the points used.
                    LevelEditorPlaceableObject placeableObject = modelObject.Owner.GetDefaultObject().GetComponent<LevelEditorPlaceableObject>();
                    UpdateBarSelectionCost(new[] { placeableObject}, true);
                }
            }
        }
    }

    /// <summary>
    /// Called by the Empty Game Object it is assigned to.
    /// Called when the Game Event is Raised
    /// </summary>
    [UsedImplicitly]
    public void NavigationModeChanged()
    {
        bool ObjectMenu = _navigationUIControllerMode.RuntimeValue == LevelEditorNavigationUIController.Mode.ObjectMenu;

        // Only changes of mode act: leaving the object menu clears the carousel preview, and
        // entering it shows the current carousel object's cost. _inCarrousel is updated afterwards
        // so the next call sees the new mode.
        if (_inCarrousel && !ObjectMenu)
        {
            SetUsedResources(UsedBuildPoints);
        }
        else if (!_inCarrousel & ObjectMenu)
        {
            CarrouselObjectChanged();
        }

        _inCarrousel = ObjectMenu;
    }

    /// <summary>
    /// Called by the Empty Game Object it is assigned to.
    /// Called when the Game Event is Raised
    /// </summary>
    [UsedImplicitly]
    public void UsedBuildPointsChanged()
    {
        SetUsedResources(UsedBuildPoints);
    }
    
    /// <summary>
    /// Called by the Empty Game Object it is assigned to.
    /// Called when the Game Event is Raised
    /// </summary>
    [UsedImplicitly]
    public void SelectedObjectUpdated()
    {
        if(Helpers.IsNotNull(_selectedObject))
            UpdateBarSelectionCost(new[] {_selectedObject.RuntimeValue }, false);
    }
}

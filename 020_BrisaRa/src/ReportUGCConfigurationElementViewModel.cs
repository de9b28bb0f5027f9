/*
 * One selectable option in the report popup, tied to a report section and a moderation violation
 * code. Its state is shown by tinting the Image and TextMeshProUGUI components of the listed
 * objects: selected, deselected or disabled, where disabled overrides the other two. Selecting or
 * confirming hands this element to the owning ReportUGCPopupViewModel, and confirming also submits
 * the report. Mouse hover goes through a ReportUGCPopupInputHandler, which Awake fetches from the
 * popup or SetInputHandler supplies.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Rennelor.Tools.MVVM;
using System.Collections.Generic;

public class ReportUGCConfigurationElementViewModel : Rennelor.Tools.MVVM.ViewModel, IPointerEnterHandler
{
    /// <summary>
    /// Owning popup. When it is null, select and confirm do nothing and Awake fetches no input
    /// handler.
    /// </summary>
    [SerializeField] private ReportUGCPopupViewModel  _reportUgcPopupViewModel = null;
    [SerializeField]private ReportUGCPopupViewModel.ReportPopupSection _reportPopupSection = ReportUGCPopupViewModel.ReportPopupSection.RoundName;
    [SerializeField]private FG.Common.UGCNetworking.ReportViolationParameters.EUGCModerationViolationCodes _reportViolationCode;
    
    [SerializeField] private UnityEvent _OnPress = null;
    [SerializeField] private UnityEvent _OnSelected = null;

    [SerializeField] private Color _deselectedColor = Color.white;
    [SerializeField] private Color _selectedColor = Color.black;
    [SerializeField] private Color _disabledColor = new Color(0, 0, 0, 0.5f);
    [SerializeField] private GameObject[] _objectsToTint = null;
    
    /// <summary>
    /// Stays null if no popup is set and SetInputHandler is never called. Hover then does nothing.
    /// </summary>
    private ReportUGCPopupInputHandler _inputHandler = null;

    /// <summary>
    /// Built once by CacheTintedObjects. Each tint method calls it first, so the lists exist
    /// whichever of Awake or a tint call runs first.
    /// </summary>
    private List<Image> _cachedImages = null;
    private List<TextMeshProUGUI> _cachedTexts = null;

    private bool _elementSelected = false;
    
    private bool _elementEnabled = true;

    /// <summary>
    /// Last color applied by TintObjects, starting as the deselected color.
    /// </summary>
    public Color CurrentTintedColor;

    public ReportUGCPopupViewModel.ReportPopupSection ReportPopupSection => _reportPopupSection;
    public FG.Common.UGCNetworking.ReportViolationParameters.EUGCModerationViolationCodes ReportViolationCode => _reportViolationCode;

    public bool ElementSelected
    {
        get => this._elementSelected;
        set
        {
            this._elementSelected = value;
            this.RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Setting this retints at once: disabled color when false, otherwise selected or deselected
    /// according to ElementSelected.
    /// </summary>
    public bool ElementEnabled
    {
        get => this._elementEnabled;
        set
        {
            this._elementEnabled = value;
            this.RaisePropertiesChanged(nameof(ElementEnabled));

            if (this._elementEnabled)
                OnSettingEnabled();
            else
                OnSettingDisabled();
        }
    }

    void Awake()
    {
        CurrentTintedColor = _deselectedColor;
        CacheTintedObjects();

        if (_reportUgcPopupViewModel)
            _inputHandler = _reportUgcPopupViewModel.GetComponent<ReportUGCPopupInputHandler>();
    }
    
    public void OnSelectThisUGCReportType()
    {
        if(_reportUgcPopupViewModel != null)
            _reportUgcPopupViewModel.SelectReportOptionElement(this);
    }

    /// <summary>
    /// The element is stored before submitting because OnSubmitReport reads the popup's current
    /// element.
    /// </summary>
    public void OnConfirmThisUGCReportType()
    {
        if(_reportUgcPopupViewModel != null)
        {
            _reportUgcPopupViewModel.SelectReportOptionElement(this);
            _reportUgcPopupViewModel.OnSubmitReport();
        }
        
    }
    
    /// <summary>
    /// Replaces earlier runtime listeners, so only the last call passed here runs on press.
    /// Listeners set in the Inspector are persistent and RemoveAllListeners leaves them in place.
    /// </summary>
    public void AddOnPressListener(UnityAction call)
    {
        _OnPress.RemoveAllListeners();
        _OnPress.AddListener(call);
    }
    
    public void SetInputHandler(ReportUGCPopupInputHandler inputHandler)
    {
        _inputHandler = inputHandler;
    }

    public void OnPress()
    {
        _OnPress.Invoke();
    }

    /// <summary>
    /// The tint depends only on ElementEnabled here. For example, a disabled element that gets
    /// selected shows _disabledColor, which defaults to half-transparent black.
    /// </summary>
    public void OnSelected()
    {
        CacheTintedObjects();
        TintObjects(ElementEnabled ? _selectedColor : _disabledColor);
        ElementSelected = true;
        _OnSelected?.Invoke();
    }

    public void OnDeselected()
    {
        CacheTintedObjects();
        TintObjects(ElementEnabled ? _deselectedColor : _disabledColor);
        ElementSelected = false;
    }

    public void OnSettingDisabled()
    {
        CacheTintedObjects();
        TintObjects(_disabledColor);
    }

    public void OnSettingEnabled()
    {
        CacheTintedObjects();
        // Restores the color for the current selection, so an element disabled while selected goes
        // back to the selected color.
        TintObjects(ElementSelected ? _selectedColor : _deselectedColor);
    }

    private void TintObjects(Color color)
    {
        for (int i = 0; i < _cachedImages.Count; i++)
        {
            if (_cachedImages[i] != null)
            {
                _cachedImages[i].color = color;
            }
        }

        for (int i = 0; i < _cachedTexts.Count; i++)
        {
            if (_cachedTexts[i] != null)
            {
                _cachedTexts[i].color = color;
            }
        }
        CurrentTintedColor = color;
    }

    /// <summary>
    /// Runs its body once. After both lists exist it returns at once, so objects later added to
    /// _objectsToTint are not picked up. Null entries are skipped, and an object with both
    /// components goes into both lists.
    /// </summary>
    private void CacheTintedObjects()
    {
        if (_cachedTexts != null && _cachedImages != null)
            return;

        _cachedImages = new List<Image>();
        _cachedTexts = new List<TextMeshProUGUI>();

        for (int i = 0; i < _objectsToTint.Length; i++)
        {
            GameObject cachedObject = _objectsToTint[i];
            if (cachedObject == null)
                continue;

            Image cachedImage = cachedObject.GetComponent<Image>();
            if (cachedImage != null)
                _cachedImages.Add(cachedImage);
                
            TextMeshProUGUI cachedText = cachedObject.GetComponent<TextMeshProUGUI>();
            if (cachedText != null)
                _cachedTexts.Add(cachedText);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hover is ignored while the mouse is locked, so selection by pointer only happens with a
        // free cursor.
        if (CursorManager.Instance.IsMouseLocked)
            return;

        _inputHandler?.SelectElementWithMouse(this);
    }

    /// <summary>
    /// Requires the input handler to be set.
    /// </summary>
    public void ForceSelectThisSetting()
    {
        _inputHandler.SelectSetting(this);
    }
}

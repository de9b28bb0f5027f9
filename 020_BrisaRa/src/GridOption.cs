/*
 * A grid menu option that exposes highlight, selection, disabled state and marker colour as
 * bindable view-model properties, and reports clicks and hovers to listeners by its sibling index.
 * A controller changes state through SetSelected and SetHighlighted, which show or hide the marker
 * images, toggle extra objects and fire UnityEvents unless called silently. Selection and
 * highlight share one reusable punch-scale tween that starts from the scale captured in Awake.
 */
using Rennelor.Tools.MVVM;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class GridOption : ViewModel, IPointerClickHandler, IPointerEnterHandler
{
    public delegate void OnEnterOption(int gridIndex);
    public delegate void OnClickOption(int gridIndex);
        
    [Header("References")]
    [SerializeField]
    private Image _selectedMarker;
    [SerializeField]
    private Image _hightlightMarker;
    [SerializeField]
    private RectTransform _rectTransform;
    [SerializeField]
    private GameObject[] _onHighlightedGameObjects;

    [Header("Tweening")]
    [SerializeField]
    private bool _disableTween = false;
    [SerializeField]
    private float _bounceTime = 0.2f;
    [SerializeField]
    private int _bounceNumber = 1;
    [SerializeField]
    private float _bouncePower = 1f;
    [SerializeField]
    private Vector3 _toSize = new Vector3(0.15f, 0.1f, 0f);

    [Header("Visuals")]
    [SerializeField]
    private float _disabledAlphaValue = 0.5f;
    
    [Header("Events")]
    [SerializeField]
    private UnityEvent _onSelect;
    [SerializeField]
    private UnityEvent _onUnselect;

    [SerializeField]
    private UnityEvent _onHighlight;
    [SerializeField]
    private UnityEvent _onUnhighlight;

    /// <summary>
    /// Captured in Awake; each punch and each unhighlight resets to it, so bounces do not
    /// accumulate.
    /// </summary>
    protected Vector3 _rectStartScale = Vector3.one;
    private Tween _punchTween;

    public event OnEnterOption onEnterOption;
    public event OnClickOption onClickOption;

    private bool _isHighlighted = false;

    private bool _isSelected = false;

    private bool _isDisabled;

    private Color _markerColor = Color.white;

    public bool IsHighlighted
    {
        get { return _isHighlighted; }
        private set
        {
            _isHighlighted = value;
            RaisePropertyChanged("IsHighlighted");
        }
    }


    public bool IsSelected
    {
        get { return _isSelected; }
        private set
        {
            _isSelected = value;
            RaisePropertyChanged("IsSelected");
        }
    }

    public bool IsDisabled
    {
        get { return _isDisabled; }
        // Disabling also dims MarkerColor to _disabledAlphaValue (0.5 by default) and enabling
        // restores alpha 1; icons already shown keep the alpha ShowIcon gave them.
        set
        {
            _isDisabled = value;
            RaisePropertyChanged("IsDisabled");
            
            float alpha = _isDisabled ? _disabledAlphaValue : 1.0f;
            MarkerColor = MarkerColor.WithAlpha(alpha);
        }
    }

    public Color MarkerColor
    {
        get { return _markerColor; }
        set
        {
            _markerColor = value;
            RaisePropertyChanged("MarkerColor");
        }
    }

    protected virtual void Awake()
    {
        ShowIcon(_selectedMarker, false);
        ShowIcon(_hightlightMarker, false);
        SetHighlightedGameObjectsActive(false);
        
        // Let's not require Reset, and find it for ourselves, just in case.
        // helps broken prefabs, too :"
        if(_rectTransform == null)
        {
            _rectTransform = GetComponent<RectTransform>();
        }
        
        if (_rectTransform != null)
        {
            _rectStartScale = _rectTransform.localScale;
        }
    }

    private void Reset()
    {
        _rectTransform = GetComponent<RectTransform>();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        
        _punchTween?.Kill();
    }

    /// <summary>
    /// Hidden icons get alpha 0 and are deactivated; shown icons get alpha 1, or the disabled alpha
    /// if the option is disabled at the moment of the call.
    /// </summary>
    public void ShowIcon(Image icon, bool show)
    {
        if (icon == null) return;
        
        float alpha = show ? 
            _isDisabled ? _disabledAlphaValue : 1.0f 
            : 0.0f;
        icon.color = icon.color.WithAlpha(alpha);
        
        icon.gameObject.SetActive(show);
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        if(!IsDisabled && eventData.IsLeftMouseButton())
        {
            onClickOption?.Invoke(GetOptionIndex());
            
        }
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        // Enter events are dropped while the cursor is hidden.
        if(Cursor.visible)
        {
            onEnterOption?.Invoke(GetOptionIndex());
        }
        
    }

    /// <summary>Returns the sibling index of this button</summary>
    public virtual int GetOptionIndex()
    {
        // The index follows the option's order under its parent and changes if siblings are
        // reordered.
        return transform.GetSiblingIndex();
    }

    /// <summary>
    /// With silently true no scale change or event happens for either value; with silently false a
    /// selection punches the scale and fires _onSelect, and a deselection fires _onUnselect. The
    /// marker and IsSelected update in every case.
    /// </summary>
    public virtual void SetSelected(bool isSelected, bool silently = false)
    {
        ShowIcon(_selectedMarker, isSelected);

        IsSelected = isSelected;

        if (isSelected && !silently)
        {
            ScaleUp();
            _onSelect.Invoke();
        }
        else
        {
            if (!silently)
            {
                _onUnselect.Invoke();
            }
        }
    }

    public virtual void SetHighlighted(bool isHighlighted, bool silently = false)
    {
        ShowIcon(_hightlightMarker, isHighlighted);

        IsHighlighted = isHighlighted;

        SetHighlightedGameObjectsActive(IsHighlighted);

        if (!silently)
        {
            if (isHighlighted)
            {
                ScaleUp();
                _onHighlight.Invoke();
            }
            else
            {
                // Completing the tween before resetting the scale stops a running punch from
                // overwriting the reset on a later frame.
                _punchTween?.Complete();
                _rectTransform.localScale = _rectStartScale;
                _onUnhighlight.Invoke();
            }
        }
    }

    private void ScaleUp()
    {
        if (_disableTween) return;
        
        // Finishing any running punch and restoring the start scale first makes each bounce start
        // from the same size.
        _punchTween?.Complete();
        
        _rectTransform.localScale = _rectStartScale;

        // The tween is built once and kept alive by SetAutoKill(false), so later calls Restart it
        // instead of allocating; OnDestroy kills it.
        if (_punchTween == null)
        {
            _punchTween = _rectTransform.
                DOPunchScale(_toSize, _bounceTime, _bounceNumber, _bouncePower).
                SetRecyclable().
                SetAutoKill(false);
        }
        else
        {
            _punchTween.Restart();
        }
    }

    private void SetHighlightedGameObjectsActive(bool isActive)
    {
        if (_onHighlightedGameObjects != null)
        {
            for (int i = 0; i < _onHighlightedGameObjects.Length; i++)
            {
                // The array itself may be null, but its entries must not be.
                _onHighlightedGameObjects[i].gameObject.SetActive(isActive);
            }
        }
    }
}

/*
 * Grid option that, on pointer enter or click, focuses the parent FocusableCarousel and then runs
 * the base behaviour, and that grows while highlighted. Serialized switches gate each pointer
 * event. An event can be turned off, limited to when a given screen view model is on top, or
 * blocked when the option is already highlighted and refocus is disallowed. Enter and click events
 * from the base option go to the carousel's highlight and select methods, but only when a carousel
 * was found in Awake.
 */
using BrisaRa.Store;
using BrisaRa.UI.Core;
using UnityEngine;
using UnityEngine.EventSystems;

public class FocusableGridOption : GridOption
{
	private FocusableCarousel _focusable;

	[SerializeField]
	private Vector3 _highlightExtraSize = Vector3.zero;

	[SerializeField]
	private bool _focusOnPointerEnter = true;

	[SerializeField]
	private bool _focusOnPointerClick = true;

	[SerializeField]
	private bool _onlyFocusOnPointerEnterWhenViewModelIsOnTop = false;

	[SerializeField]
	private bool _onlyFocusOnPointerClickWhenViewModelIsOnTop = false;

	[SerializeField]
	private bool _allowRefocusWhenAlreadyFocused = true;

	[Header("Only Focus if view model is on top")]
	[SerializeField]
	private ScreenViewModel _screenViewModel = null;

	private DG.Tweening.Tween _scaleTween;

	protected override void Awake()
	{
		base.Awake();

		// Looked up once; when null, the carousel wiring in Start and the focus calls are skipped.
		_focusable = GetComponentInParent<FocusableCarousel>();
	}

	private void Start()
	{
		if (_focusable != null)
		{
			onEnterOption += SetHighlighted;
			onClickOption += _focusable.SelectOption;
		}
	}

	protected override void OnDestroy()
	{
		if (_focusable != null)
		{
			onEnterOption -= SetHighlighted;
			onClickOption -= _focusable.SelectOption;
		}

	}

	private void SetHighlighted(int index)
	{
		// Enter events on an option that is already highlighted do not highlight the same index
		// again.
		if (!IsHighlighted)
		{
			_focusable.SetHighlighted(index);
		}
	}

	public override void OnPointerEnter(PointerEventData eventData)
	{
		if (!ShouldExecuteOnPointerEnter())
		{
			return;
		}

		// Focus is taken only while the cursor is visible.
		if (Cursor.visible && _focusable != null)
		{
			_focusable.SetFocus(true);
		}

		base.OnPointerEnter(eventData);
	}

	public override void OnPointerClick(PointerEventData eventData)
	{
		if (!ShouldExecuteOnPointerClick())
		{
			return;
		}

		if (Cursor.visible && _focusable != null)
		{
			_focusable.SetFocus(true);
		}
		
		base.OnPointerClick(eventData);
	}

	public override void SetHighlighted(bool isHighlighted, bool silently = false)
	{
		// Sets _rectStartScale before the base call: one plus the extra size while highlighted,
		// one otherwise; e.g. extra (0.1, 0.1, 0) gives (1.1, 1.1, 1).
		_rectStartScale = Vector3.one + (isHighlighted ? _highlightExtraSize : Vector3.zero);

		base.SetHighlighted(isHighlighted, silently);
	}

	private bool ShouldExecuteOnPointerEnter()
	{
		if (!_focusOnPointerEnter)
		{
			return false;
		}
		else if (_onlyFocusOnPointerEnterWhenViewModelIsOnTop)
		{
			// When limited to a top view, the refocus rule is not applied, and a missing view
			// model blocks the event.
			return _screenViewModel != null && _screenViewModel.IsViewOnTop;
		}
		else
		{
			return AllowRefocusWhenAlreadyFocused();
		}
	}

	private bool ShouldExecuteOnPointerClick()
	{
		if (!_focusOnPointerClick)
		{
			return false;
		}
		else if (_onlyFocusOnPointerClickWhenViewModelIsOnTop)
		{
			return _screenViewModel != null && _screenViewModel.IsViewOnTop;
		}
		else
		{
			return AllowRefocusWhenAlreadyFocused();
		}
	}

	private bool AllowRefocusWhenAlreadyFocused()
	{
		// False only when the option is already highlighted and refocus is disallowed.
		if(IsHighlighted && !_allowRefocusWhenAlreadyFocused)
		{
			return false;
		}

		return true;
	}
}

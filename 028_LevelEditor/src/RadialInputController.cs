using Events;
using FG.Common.UI;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using Rewired;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using EventSystem = UnityEngine.EventSystems.EventSystem;
using Albenia.Framework;

/// <summary>
/// Turns stick direction into a wedge index. Wedges are laid clockwise from straight up, and cursor
/// hover takes priority.
/// </summary>
public class RadialInputController : SimpleCarrouselInputHandler
{	
	#region Serialized Fields
	// Inspector fields
	[SerializeField] float								_inputThreshold				= 0.25f;
	[SerializeField] bool								_keepSelected				= false;
	[SerializeField] bool								_startUnselected			= false;
	[SerializeField] bool								_releaseOnEmptyFields		= false;
	[SerializeField] float								_waitSeconds				= 0.1f;
	#endregion

	#region Private Fields
	// Radial nav
	private bool										_hasCursorSelection			= false;
	private bool										_canReceiveInput			= false;
	private float										_currentMagnitude			= 0.0f;
	private IRadialInputControllerOption[]				_radialOptions;
	private const int									START_INDEX					= 0;
	private const int									UNSELECTED_INDEX			= -1;

	#endregion

	#region Delegates
	// Delegates
	public delegate void MoveToIndex(int index);
	public event MoveToIndex onMoveToIndex;
	#endregion

	// ---------------------------------------------------------------
	// Monobehavior

	#region Initialisation
	protected void Awake()
	{
		// Input stays off until WaitForInput runs after enable, so the press that opened the menu
		// is not read as a choice.
		_canReceiveInput = false;
	}

	protected void Start()
	{			
		// Receive events from UIManager
		SetOptions(_menuOptions, UNSELECTED_INDEX);
		SelectOption();
	}

	// ---------------------------------------------------------------
	// Default to no selection
	public override void SelectOption(bool allowAnimation = true)
	{
		EventSystem eventSystem = EventSystem.current;
		// A negative index means no selection. The event system is cleared and every option's
		// toggle group is turned off.
		if(_currentIndex < START_INDEX)
		{
			if(eventSystem.IsNotNull())
			{
				eventSystem.SetSelectedGameObject(null);
			}

			if(_radialOptions.IsNotNull() && _radialOptions.Length > 0)
			{
				for (int i = 0; i < _radialOptions.Length; ++i)
				{
					_radialOptions[i].DeselectAll();
				}
			}
		}
		else if(_menuOptions.IsNotNull() && _currentIndex < _menuOptions.Length)
		{
			if(eventSystem.IsNotNull())
			{
				eventSystem.SetSelectedGameObject(_menuOptions[_currentIndex]);
			}
		}
	}
	#endregion
	// ---------------------------------------------------------------
	// MenuInputHandler

	#region MenuInputHandler
	// Adjusting input system to slate
	protected override bool UpdateNavigationInput()
	{
		if(!ReInput.isReady || _rewiredPlayer.IsNull())
		{
			return false;
		}
		// Polling for input has newly supported Horizontal or Vertical Contextual Actions on Menu Context.
		float axisX = _rewiredPlayer.GetAxisRaw(GeneralActions.Horizontal) + _rewiredPlayer.GetAxisRaw(HorizontalAction);
		float axisY = _rewiredPlayer.GetAxisRaw(GeneralActions.Vertical) + _rewiredPlayer.GetAxisRaw(VerticalAction);
		
		// Sweep an angular active zone around the edge of the window to get the newly selected button index
		bool movingVertically = Mathf.Abs(axisY) > Mathf.Abs(axisX);			// Only want one axis
		Vector2 stickDir = new Vector2(axisX, axisY);
		_currentMagnitude = stickDir.magnitude;											// Check if we're pushing into something worth selecting
		// Inside the dead zone the menu falls back to the start or unselected index. This is
		// skipped when the selection is kept or a cursor is hovering.
		if (_currentMagnitude <= _inputThreshold)
		{
			// Set up radial selection
			if (!_keepSelected && !_hasCursorSelection) // But if we are selected by cursor, no deviation
			{
				onMoveToIndex?.Invoke(_startUnselected ? UNSELECTED_INDEX : START_INDEX);
			}
			return false;
		}
		
		float angle = Vector2.Angle(stickDir, Vector2.up);							// Vector2.up is arbritrary, but we need some reference
		// Vector2.Angle gives only 0 to 180. Mirroring the left half gives a clockwise angle of 0
		// to 360 from up.
		angle = axisX < 0.0f ? 360.0f - angle : angle;								// Dodgy logic on my part
		// Example with 8 options: a stick pointing right gives 90 degrees, 90/360 × 8 = 2, so
		// index 2. Straight down gives 180 degrees, index 4.
		int newIndex = (int)((angle / 360.0f) * _menuOptions.Length);				// Convert to index
		onMoveToIndex?.Invoke(newIndex);
		return true;
	}
	
	protected override void OnEnable()
	{
		// Inputs
		onMoveToIndex += NavigateToIndex;
		onSelect += OnSubmit;
		onCancel += SendCancelEvent;
		
		// Events
		Broadcaster.Instance.Register<LevelEditor_RadialMenuButtonSelectEvent>(OnRadialSelectEvent);

		// State
		SetOptions(_menuOptions, _startUnselected ? UNSELECTED_INDEX : START_INDEX);
		// Starts the input delay over on every enable. OnDisable turns input off again.
		StartCoroutine(WaitForInput());
	}

	private IEnumerator WaitForInput()
	{
		yield return CoroutineUtils.WaitForSeconds.Get(_waitSeconds);
		_canReceiveInput = true;
	}

	protected override void OnDisable()
	{
		// Input
		onMoveToIndex -= NavigateToIndex;
		onSelect -= OnSubmit;
		onCancel -= SendCancelEvent;

		// Events
		Broadcaster.Instance.Deregister<LevelEditor_RadialMenuButtonSelectEvent>(OnRadialSelectEvent);

		// State
		_canReceiveInput = false;
	}
	#endregion

	// ---------------------------------------------------------------
	// Redefine to allow options to define their radial controls

	#region Menu interaction
	public override void SetOptions(GameObject[] options, int startIndex = START_INDEX, bool allowAnimation = false)
	{
		_menuOptions = options;
		
		// Clear selection for menu option with no handling
		EventSystem eventSystem = EventSystem.current;
		if(eventSystem.IsNotNull())
		{
			eventSystem.SetSelectedGameObject(null);
		}

		// Set the radial elements
		if(options.IsNull())
		{
			// A null options array leaves an empty radial list, so later length checks never
			// dereference null.
			_radialOptions = new IRadialInputControllerOption[0];
		}
		else
		{
			_radialOptions = new IRadialInputControllerOption[options.Length];

			for (int i = 0; i < options.Length; i++)
			{
				// An option without an IRadialInputControllerOption component leaves a null slot.
				// Select and submit check for it.
				_radialOptions[i] = options[i].GetComponentInChildren<IRadialInputControllerOption>();
			}
		}

		// Navigate to starting option
		if (startIndex >= START_INDEX && options.IsNotNull() && startIndex < options.Length)
		{
			_currentIndex = startIndex;
			NavigateToIndex(startIndex);
		}
		else
		{
			_currentIndex = UNSELECTED_INDEX;
		}

	}
	#endregion
	// ---------------------------------------------------------------
	// Monobehavior
	protected void Update()
	{
		// Setup input
		if (_rewiredPlayer.IsNull())
		{
			Initialise();
		}
	}
	
	protected override void UpdateInput()
	{
		if(_canReceiveInput)
		{
			base.UpdateInput();
		}
	}

	// ---------------------------------------------------------------
	// Option interaction
	#region Input interaction
	
	public virtual void NavigateToIndex(int index)
	{
		NavigateToIndex(index, false);
	}

	public virtual void NavigateToIndex(int index, bool animationOnSelect)
	{
		// While a modal is shown, navigation is ignored completely, including the selection
		// refresh.
		if (CameraTransitionSwitchableView.isDisplayingModal)
		{
			return;
		}

		// Update selection
		UpdateSelectedOption();

		// Validate index
		if (_menuOptions.IsNotNull() && _menuOptions.Length > 0 && index >= START_INDEX && index < _menuOptions.Length && _menuOptions[index].gameObject.activeInHierarchy)
		{	
			_currentIndex = index;

			// Invoke selection event
			if(_currentIndex >= START_INDEX && _radialOptions.IsNotNull() && _currentIndex < _radialOptions.Length && _radialOptions[_currentIndex].IsNotNull())
			{
				_radialOptions[_currentIndex].OnRadialSelect();
			}
			
		}
		else if (!_keepSelected && (_releaseOnEmptyFields || _currentMagnitude <= _inputThreshold))
		{
			_currentIndex = UNSELECTED_INDEX;
		}
		SelectOption(animationOnSelect);
	}

	public virtual void OnSubmit()
	{
		// _radialOptions.Length is read before the null check. SetOptions always assigns the
		// array, so it is set once SetOptions has run.
		if (_currentIndex >= START_INDEX && _currentIndex < _radialOptions.Length && _radialOptions.IsNotNull() && _radialOptions[_currentIndex].IsNotNull())
		{
			_radialOptions[_currentIndex].OnRadialSubmit();

			// Force refresh visuals
			NavigateToIndex(_currentIndex);
		}
	}
	#endregion
	// ---------------------------------------------------------------
	// Inter-System Events

	#region Event dispatchers
	public void SendCancelEvent()
	{
		Events.Broadcaster.Instance.Broadcast(new LevelEditor_RadialMenuCancelEvent());
	}
	#endregion

	#region Event receivers
	// Adds Pointer condition to navigation for cleaner behaviour
	public void OnRadialSelectEvent(LevelEditor_RadialMenuButtonSelectEvent e)
	{
		// Deselect only clears the cursor flag and keeps the index, so the stick dead zone can
		// reset it again.
		_hasCursorSelection = e.IsSelected;
		if(e.IsSelected)
		{
			NavigateToIndex(e.ButtonIndex);
		}
	}
	#endregion
}

using UnityEngine;
using UnityEngine.UI;

namespace FG.Common.UI
{
	/// <summary>
	/// This script handles the interaction between a switchable view and its group/row of tabs. This will turn the tabs
	/// on/off based on what the switchable view is showing, block ui input while that switchable view is animating, and
	/// make switch between tabs based on input after NOT animating.
	/// </summary>
	public class SwitchableViewToggleGroupHandler : MonoBehaviour
	{
		[SerializeField] private SwitchableView _switchableView = null;
		[SerializeField] private ToggleGroup _toggleGroup = null;

		/// <summary>
		/// If true, the switchable view is currently interactable based on what it is doing.
		/// This machine should not change that properity.
		/// </summary>
		private bool _isInteractable = true;

		private Toggle[] _toggles = null;
		private UnityEngine.Events.UnityAction<bool>[] _toggleOnValueChangedActions = null;

		/// <summary>
		/// If true, this script is currently listening for switched view events
		/// </summary>
		private bool _isListeningSVEvents = false;
		
		/// <summary>
		/// Optional function to be defined by the instantiator. Called every update, will block
		/// interaction when true. Useful for ui blocking screens
		/// </summary>
		System.Func<bool> _isToggleGroupBlocked = null;
		
		private void Awake()
		{
			// Cache a collection of actions from toggles
			if (_toggleGroup != null && _toggleGroup.GetComponentsInChildren<Toggle>() is Toggle[] toggles)
			{
				this._toggles = toggles;
				_toggleOnValueChangedActions = new UnityEngine.Events.UnityAction<bool>[_toggles.Length];
				for (int i = 0; i < _toggles.Length; i++)
				{
					// Copied per loop so each listener keeps its own index.
					var tabIndex = i; // explicit cache for reference within the lambda
					
					// Cache action reference for listener
					_toggleOnValueChangedActions[i] = (value) => { this.Toggle_OnValueChanged(tabIndex, value); };
					
					// Add listener
					_toggles[i].onValueChanged.AddListener(_toggleOnValueChangedActions[i]);
				}
			}
		}

		private void OnEnable()
		{
			if (_switchableView == null)
			{
				return;
			}

			SetupSwitchableView(_switchableView, _isToggleGroupBlocked);

			// SetupSwitchableView is called again with the stored block function, which keeps it
			// in place across enable cycles.
			if (_switchableView.DefaultViewSelection == SwitchableView.SelectDefaultView.OnEnable)
			{
				SelectDefaultIndex();
			}
		}

		private void Update()
		{
			// Polled every frame because the external block function has no change event.
			RefreshToggleGroupInteractable();
		}

		private void OnDisable()
		{
			if (_switchableView == null)
			{
				return;
			}

			UnregisterSwitchableViewEvents(_switchableView);
		}

		private void Reset()
		{
			_toggleGroup = GetComponent<ToggleGroup>();
		}

		private void Toggle_OnValueChanged(int index, bool value)
		{
			if (_switchableView == null)
			{
				return;
			}
			
			// Only the toggle that turns on drives a view switch; the one turning off in the same
			// group is ignored.
			if (!value)
			{
				return;
			}
			
			_switchableView.SetView(index, isAnimated: true);
			
		}

		private void SwitchableView_OnBeingAnimatedChanged(bool beingAnimated)
		{
			RefreshToggleGroupInteractable();
		}
		
		private void SwitchableView_OnSwitchedView(int viewIndex)
		{
			RefreshToggleGroupState();
		}

		public void SetupSwitchableView(SwitchableView switchableView, System.Func<bool> isToggleBlocked = null)
		{
			// Unregisters from the old view first, so replacing it never leaves two views driving
			// these tabs.
			if (_switchableView != null && _isListeningSVEvents)
			{
				UnregisterSwitchableViewEvents(_switchableView);
			}

			_switchableView = switchableView;

			_isToggleGroupBlocked = isToggleBlocked;

			if (_switchableView != null)
			{
				RegisterSwitchableViewEvents(_switchableView);
				RefreshToggleGroupState();
				RefreshToggleGroupInteractable();
			}
		}

		private void RegisterSwitchableViewEvents(SwitchableView switchableView)
		{
			if (switchableView == null)
			{
				return;
			}

			switchableView.onSwitchedView += SwitchableView_OnSwitchedView;
			switchableView.onBeingAnimatedChanged += SwitchableView_OnBeingAnimatedChanged;

			_isListeningSVEvents = true;
		}

		private void UnregisterSwitchableViewEvents(SwitchableView switchableView)
		{
			if (switchableView == null)
			{
				return;
			}

			switchableView.onSwitchedView -= SwitchableView_OnSwitchedView;
			switchableView.onBeingAnimatedChanged -= SwitchableView_OnBeingAnimatedChanged;

			_isListeningSVEvents = false;
		}

		private void RefreshToggleGroupState()
		{
			int currentViewIndex = _switchableView.CurrentViewIndex;

			//handle tabs (tabs are optional)
			if (_toggles != null && _toggles.Length > 0)
			{
				// Remove listeners on each toggle
				for (int i = 0; i < _toggleOnValueChangedActions.Length; i++)
				{
					_toggles[i].onValueChanged.RemoveListener(_toggleOnValueChangedActions[i]);
				}

				if (currentViewIndex >= 0 && currentViewIndex < _toggles.Length)
				{
					// Switching toggle will not trigger onValueChanged event to have better control over the flow of this script
					_toggles[currentViewIndex].isOn = true;
				}
				else
				{
					// Turn all toggles off (as a fall-back)
					// Switching toggle will not trigger onValueChanged event to have better control over the flow of this script
					_toggleGroup.SetAllTogglesOff(sendCallback: true);
				}

				// Restore listeners on each toggle
				for (int i = 0; i < _toggleOnValueChangedActions.Length; i++)
				{
					_toggles[i].onValueChanged.AddListener(_toggleOnValueChangedActions[i]);
				}
			}
		}
		
		private void RefreshToggleGroupInteractable()
		{
			if (_toggles == null || _switchableView == null)
			{
				return;
			}

			bool isBlockedExternally = _isToggleGroupBlocked != null && _isToggleGroupBlocked.Invoke();
			bool desireInteractable = !_switchableView.IsBeingAnimated && _switchableView.IsInteractable && !isBlockedExternally;

			// Toggles are only touched when the wanted state changes. The start value is true, so
			// tabs that begin non-interactable stay as they were until a change happens.
			if (desireInteractable == _isInteractable)
			{
				return;
			}
			
			//set tabs interactable
			for (int i = 0; i < _toggles.Length; i++)
			{
				var toggle = _toggles[i];
				if (toggle == null)
				{
					continue;
				}
				toggle.interactable = desireInteractable;
			}

			_isInteractable = desireInteractable;
		}

		private void SelectDefaultIndex()
		{
			// Needs _toggles from Awake. With no toggle group this throws on null when the view
			// selects its default on enable.
			for (int i = 0; i < _toggles.Length; i++)
			{
				if (i == _switchableView.DefaultViewIndex)
				{
					_toggles[i].isOn = true;
				}
				else
				{
					_toggles[i].isOn = false;
				}
			}
		}
	}
}

using System;
using UnityEngine;
using UnityEngine.UI;

namespace FG.Common.UI {
	/// <summary>
	/// Inherited functionality for SwitchableView and TabbedBar.
	/// Swtiches which tab is selected.
	/// </summary>
	[Obsolete("The functionality was moved to SwitchableViewToggleGroupHandler, please use SwitchableView instead and add the other component in the ToggleGroup.")]
	public class TabbedSwitchableView : SwitchableView {
		[SerializeField]
		private ToggleGroup _toggleGroup;

		private Toggle[] _tabs;

		protected override void Awake() {
			if (_toggleGroup != null) {
				_tabs = _toggleGroup.GetComponentsInChildren<Toggle>();

				for (int i = 0; i < _tabs.Length; i++) {
					// Capture i in lambda context
					int tabIndex = i;
					_tabs[i].onValueChanged.AddListener(value => Toggle_OnValueChanged(tabIndex, value));
				}
			}

			base.Awake();
		}

		/// <summary>
		/// All tabs are cleared first so that only the default tab ends up selected.
		/// </summary>
		protected override void OnEnable() {
			if (_defaultViewSelection == SelectDefaultView.OnEnable) {
				ResetTabs();
				SetTabSelected(DefaultViewIndex);
			}

			base.OnEnable();

			RefreshTabGroupInteractable();
		}

		private void ResetTabs() {
			if (_tabs == null)
				return;

			for (int i = 0; i < _tabs.Length; i++) {
				_tabs[i].isOn = false;
			}
		}

		// Set View But Not Animated
		private void Toggle_OnValueChanged(int index, bool value) {
			// toggle turned off 
			if (!value)
				return;

			SetView(index, true, false, false);
		}

		/// <summary>
		/// Method called from SwitchableView.
		/// Performs the actual switching.
		/// </summary>
		/// <param name="isAnimated">If true, runs an animation while switching.</param>
		protected override void SetViewImplementation(int viewIndex, bool isAnimated) {
			base.SetViewImplementation(viewIndex, isAnimated);
			SetTabSelected(viewIndex);
		}

		/// <summary>
		/// Out-of-range indices are ignored. Setting isOn fires the tab listener, whose SetView
		/// call returns while a switch is still in progress.
		/// </summary>
		protected void SetTabSelected(int viewIndex) {
			if (_tabs == null || viewIndex < 0 || viewIndex >= _tabs.Length)
				return;

			_tabs[viewIndex].isOn = true;
		}

		protected override void SetBeingAnimated(bool isBeingAnimated) {
			base.SetBeingAnimated(isBeingAnimated);
			RefreshTabGroupInteractable();
		}

		protected override void OnInteractableChanged(bool interactable) {
			base.OnInteractableChanged(interactable);
			RefreshTabGroupInteractable();
		}

		/// <summary>
		/// Tabs are disabled while animating or when the view is non-interactable, matching the
		/// early returns in SetView.
		/// </summary>
		protected void RefreshTabGroupInteractable() {
			if (_tabs == null)
				return;

			bool interactable = !IsBeingAnimated && IsInteractable;
			for (int i = 0; i < _tabs.Length; i++) {
				var toggle = _tabs[i];
				if (toggle == null)
					continue;

				// Grey-out and disable button while animating or if base interactable is false.
				toggle.interactable = interactable;
			}
		}
	}
}

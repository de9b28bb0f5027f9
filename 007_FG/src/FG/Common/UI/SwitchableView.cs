using System;
using UnityEngine;
using UnityEngine.UI;

namespace FG.Common.UI {
	/// <summary>
	/// Used to manage SwitchableViews.
	/// Optionally wrap views like a carousel or list,
	/// and select a default view.
	/// </summary>
	public class SwitchableView : MonoBehaviour {
		#region Public Fields
		/// <summary>
		/// When true, SetView maps an out-of-range index back into the views array before
		/// switching, so stepping past either end loops round.
		/// </summary>
		public bool wrapIndex = false;
		#endregion

		#region Serialize Fields
		[SerializeField]
		private bool _isInteractable = true;
		[SerializeField]
		[Tooltip("When Never is selected, 0th view will be shown on Awake")]
		protected SelectDefaultView _defaultViewSelection = SelectDefaultView.Start;
		[SerializeField]
		private int _defaultViewIndex = 0;
		#endregion

		#region Protected Serialized Fields
		[SerializeField]
		protected GameObject[] _views;
		#endregion

		#region Private Fields
		/// <summary>
		/// A value of -1 (set by HideAllViews) means no view is shown, and SetViewImplementation
		/// then has no outgoing view to hide.
		/// </summary>
		private int _currentViewIndex = 0;
		private int _previousViewIndex = 0;

		/// <summary>
		/// Setting a tab's isOn inside SetViewImplementation fires that tab's listener, which calls
		/// SetView again; this flag makes such nested calls return at once.
		/// </summary>
		private bool _stillProcessingSetView = false;
		private bool _isBeingAnimated = false;
		#endregion

		#region Public Properties
		public GameObject[] Views => _views;

		public int CurrentViewIndex => _currentViewIndex;
		public int PreviousViewIndex => _previousViewIndex;
		public int DefaultViewIndex => _defaultViewIndex;
		public SelectDefaultView DefaultViewSelection => _defaultViewSelection;

		public bool IsBeingAnimated => _isBeingAnimated;
		public bool IsInteractable {
			get => _isInteractable;
			private set => _isInteractable = value;
		}
		#endregion

		public enum SelectDefaultView { Never, Start, OnEnable }

		#region Events and Delegates
		public event OnSwitchedViewDelegate onSwitchedView;
		public delegate void OnSwitchedViewDelegate(int viewIndex);

		public event OnBeingAnimatedChangedDelegate onBeingAnimatedChanged;
		public delegate void OnBeingAnimatedChangedDelegate(bool beingAnimated);
		#endregion

		/// <summary>
		/// Derived classes override this to refresh tab interactability. The field is stored before
		/// the event fires, so handlers reading IsBeingAnimated see the new value.
		/// </summary>
		protected virtual void SetBeingAnimated(bool isBeingAnimated) {
			_isBeingAnimated = isBeingAnimated;
			onBeingAnimatedChanged?.Invoke(isBeingAnimated);
		}

		protected virtual void OnEnable() {
			// Reset to default self every time.
			if (_defaultViewSelection == SelectDefaultView.OnEnable) {
				// Forced so the default is applied even when it already equals the current index,
				// and silent so onSwitchedView listeners are not told.
				SetView(DefaultViewIndex, false, true, true);
			}
		}

		/// <summary>
		/// InitView runs before any default selection in Start or OnEnable. It shows only the view
		/// at _currentViewIndex, which is still 0 here, which is why Never leaves the 0th view
		/// shown.
		/// </summary>
		protected virtual void Awake() {
			InitView();
		}

		protected virtual void Start() {
			if (_defaultViewSelection == SelectDefaultView.Start) {
				SetView(_defaultViewIndex, false, true, true);
			}
		}

		protected virtual void OnDestroy() {
			ClearAllViews();
		}

		/// <summary>Swaps all the views.</summary>
		public void SetViews(GameObject[] views) {
			_views = views;
		}

		/// <summary>Swaps a single view.</summary>
		public void SetViewModel(int index, GameObject viewModel) {
			_views[index] = viewModel;
		}

		/// <summary>Sets the current view by index.</summary>
		public void SetView(int viewIndex, bool isAnimated = false, bool forceSetView = false, bool silently = false) {
			// Calls made while non-interactable or animating are dropped, not queued.
			if (!IsInteractable || _isBeingAnimated)
				return;

			// Skip if we're trying to set the view that we are already on.
			if (_currentViewIndex == viewIndex && !forceSetView)
				return;

			// handle index wrapping
			if (wrapIndex)
				viewIndex = WrapIndex(viewIndex);

			// prevent the reentrancy into this function
			if (_stillProcessingSetView)
				return;

			// still processing the actual switch of the view
			_stillProcessingSetView = true;

			// _currentViewIndex is updated only after SetViewImplementation, because the base
			// implementation uses it to find the outgoing view to hide.
			_previousViewIndex = _currentViewIndex;

			// this is the method derived classes will override to change how we actually switch views
			SetViewImplementation(viewIndex, isAnimated);

			// changing the view is over
			_currentViewIndex = viewIndex;

			if (!silently)
				onSwitchedView?.Invoke(viewIndex);

			// done
			_stillProcessingSetView = false;
		}

		/// <summary>Hides all views without removing their references.</summary>
		public void HideAllViews() {
			for (int i = 0; i < _views.Length; i++) {
				SetViewVisibility(i, false);
			}

			_currentViewIndex = -1;
		}

		/// <summary>Hides all views and resets state.</summary>
		public void ClearAllViews() {
			// Entries are nulled but the array keeps its length. The component is left
			// non-interactable, so SetView returns early until SetInteractable(true) is called.
			_currentViewIndex = 0;
			_previousViewIndex = 0;
			_isBeingAnimated = false;
			_isInteractable = false;
			Array.Clear(_views, 0, _views.Length);
		}

		/// <summary>Sets the global interactability of the current view.</summary>
		public void SetInteractable(bool interactable) {
			IsInteractable = interactable;
			OnInteractableChanged(interactable);
		}

		/// <summary>Sets up the initial SwitchableView state.</summary>
		protected virtual void InitView() {
			for (int i = 0; i < _views.Length; i++) {
				SetViewVisibility(i, i == _currentViewIndex);
			}
		}

		protected virtual void OnInteractableChanged(bool interactable) { }

		/// <summary>Wrap index to wrap either end.</summary>
		private int WrapIndex(int viewIndex) {
			if (Views == null || Views.Length == 0)
				return viewIndex;

			if (viewIndex < 0) {
				// With 5 views, -1 becomes 4.
				return Mathf.Abs(Views.Length - Mathf.Abs(viewIndex));
			} else {
				// With 5 views, 7 becomes 2.
				return viewIndex % Views.Length;
			}
		}

		/// <summary>
		/// Method called from SetView().
		/// Does the actual switching here.
		/// Is overridden by other classes that have their own way of switching view.
		/// </summary>
		/// <param name="viewIndex">Index of view to switch to.</param>
		/// <param name="isAnimated">If true, will play an animation while switching.</param>
		protected virtual void SetViewImplementation(int viewIndex, bool isAnimated) {

			// The outgoing view is hidden only when it is in range and differs from the target, so
			// forcing the same view again does not hide and reshow it.
			if (_currentViewIndex > -1 && _currentViewIndex >= 0 &&
				_currentViewIndex < _views.Length && _currentViewIndex != viewIndex) {
				SetViewVisibility(_currentViewIndex, false);
			}

			if (viewIndex > -1) {
				SetViewVisibility(viewIndex, true);
			}
		}

		/// <summary>The actual mechanism to switch view.</summary>
		/// <param name="viewIndex">The Index of views to swap to.</param>
		protected virtual void SetViewVisibility(int viewIndex, bool visibility) {
			// Indices outside the array, including -1, are ignored. Null entries, for example
			// after ClearAllViews, are skipped.
			if (viewIndex < 0 || viewIndex >= _views.Length) {
				return;
			}

			if (_views[viewIndex] != null) {
				_views[viewIndex].SetActive(visibility);
			}
		}
	}
}

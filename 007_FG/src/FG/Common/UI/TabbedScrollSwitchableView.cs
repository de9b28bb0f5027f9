using UnityEngine;
using UnityEngine.UI;

namespace FG.Common.UI
{
	/// <summary>SwitchableView to manage SwitchableView and TabbedBar</summary>
	[RequireComponent(typeof(RectTransform))]
	[RequireComponent(typeof(ScrollRect))]
	public class TabbedScrollSwitchableView : TabbedSwitchableView
	{
		#region Serialized Fields
		/// <summary>
		/// Lerp factor per second, scaled by deltaTime. At 20 and 60 fps each frame covers about a
		/// third of the remaining distance.
		/// </summary>
		[SerializeField]
		private float _scrollSpeed = 20;
		#endregion

		#region Protected Fields
		protected RectTransform _screensContainer;
		protected ScrollRect _scrollRect;
		#endregion

		#region Private Values
		/// <summary>
		/// Content position captured after layout; every page position is measured from this
		/// origin.
		/// </summary>
		private Vector3 _scrollOrigin = Vector3.zero;
		private float _childSize;
		private Rect _panelDimensions;
		private Vector3 _currentScrollTarget;
		private bool _lockScroll = false;
		#endregion

		// when within this number of pixels it will just snap to the scroll target
		private const float ScrollSnapThreshold = 5.0f;

		#region Protected Properties
		/// <summary>
		/// Needs _scrollRect to be set. Locking turns off horizontal dragging on the ScrollRect.
		/// </summary>
		protected bool LockScroll {
			get { return _lockScroll; }
			set {
				_scrollRect.horizontal = !value;
				_lockScroll = value;
			}
		}

		/// <summary>
		/// Page index as a float. With a panel width of 800 and the container 1200 left of the
		/// origin, this gives 1.5.
		/// </summary>
		protected float UnroundedPagePosition {
			get {
				return (_scrollOrigin.x - _screensContainer.localPosition.x) / _panelDimensions.width;
			}
		}
		#endregion

		protected override void Awake() {
			_scrollRect = gameObject.GetComponent<ScrollRect>();
			_panelDimensions = gameObject.GetComponent<RectTransform>().rect;

			if (_scrollRect != null)
				_screensContainer = _scrollRect.content;

			base.Awake();
		}

		/// <summary>
		/// Lays the views out side by side instead of toggling their visibility, so the base
		/// visibility logic is not used here.
		/// </summary>
		protected override void InitView() {
			SpaceScreens();
		}

		protected virtual void Update() {
			if (IsBeingAnimated) {
				// Slowly migrate towards from current view to what it should be
				if (_scrollRect != null)
					_scrollRect.velocity = Vector2.zero;

				_screensContainer.localPosition = Vector3.Lerp(
					_screensContainer.localPosition,
					_currentScrollTarget,
					_scrollSpeed * Time.deltaTime);

				// Lerp only approaches the target and never reaches it, so within 5 units the
				// container snaps and the animation ends.
				if (Vector3.Distance(_screensContainer.localPosition, _currentScrollTarget) < ScrollSnapThreshold) {
					_screensContainer.localPosition = _currentScrollTarget;
					OnPanelMoveComplete();
				}
			}
		}

		/// <summary>
		/// Method called from TabbedBar.
		/// Used to smoothly change horizontal positions.
		/// </summary>
		/// <param name="isAnimated">If true, runs an animation when switching.</param>
		protected override void SetViewImplementation(int viewIndex, bool isAnimated) {
			// For a non-animated switch the target is set to the new position, so Update has
			// nothing to move.
			if (!isAnimated) {
				_screensContainer.localPosition = GetPositionForPage(viewIndex);
				_currentScrollTarget = _screensContainer.localPosition;
				SetBeingAnimated(false);
			} else {
				SetBeingAnimated(true);
				_currentScrollTarget = GetPositionForPage(viewIndex);
			}

			// This override does not call the base implementation, so the tab is selected here
			// directly.
			SetTabSelected(viewIndex);
		}

		protected virtual void OnPanelMoveComplete() {
			SetBeingAnimated(false);
		}

		protected void RedrawUI() {
			SpaceScreens();
		}

		// Lays-out Views in order, starting from 0 index 
		// in the +x direction.
		private void SpaceScreens() {
			//Set screen offset to zero
			if (_scrollRect != null)
				_scrollRect.horizontalNormalizedPosition = 0;

			//Initialise variables
			float localMax = 0;
			float localPositionInScreensContainer = 0;
			_panelDimensions = gameObject.GetComponent<RectTransform>().rect;

			// Loop through all screens and update
			for (int i = 0; i < Views.Length; i++) {
				RectTransform localRectTransform = Views[i].GetComponent<RectTransform>();
				// Inactive views are skipped but keep their slot, because offsets come from the
				// index; this keeps GetPositionForPage aligned.
				if (!localRectTransform.gameObject.activeSelf)
					continue;

				//Increment offset for each screen in the RectTransform
				localPositionInScreensContainer = i * _panelDimensions.width;

				//Set screen offset using RectTransform
				localRectTransform.anchoredPosition = new Vector2(localPositionInScreensContainer, 0);

				//Set anchers and pivot
				localRectTransform.anchorMin = localRectTransform.anchorMax = localRectTransform.pivot = new Vector2(0, 0.5f);

				//Add width to initialised variable
				localMax = localPositionInScreensContainer;
			}

			// Set width of screen container using screensContainer RectTransform component
			_screensContainer.offsetMax = new Vector2(localMax, 0);

			// Store content position
			_scrollOrigin = _screensContainer.localPosition;
		}

		// Get final Container Position for the required view
		private Vector3 GetPositionForPage(int page) {
			Vector3 pagePosition = _screensContainer.localPosition;
			// With a width of 800, page 2 and origin x 0, this gives x = -1600. Y and z are kept
			// from the current position.
			pagePosition.x = -_panelDimensions.width * page + _scrollOrigin.x;
			return pagePosition;
		}
	}
}

/*
 * Extends a centred focusable list so that, when its bound collection loops, a highlight is
 * tracked both as a child index on screen and as an index into the whole collection. Highlight
 * requests wait until the binding reports the collection ready. A local child index is turned into
 * a collection index using the first on-screen element. A collection index may need the list
 * scrolled before the item is on screen. Each highlight is followed by an eased scroll that
 * centres the item, and only one centring wait or tween is kept alive at a time.
 */
using DG.Tweening;
using BrisaRa;
using Rennelor.Tools.MVVM;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UnityEngine;

public class FocusableCenteredLoopableList : FocusableCenteredList
{
	[SerializeField]
	protected CollectionBinding _collectionBinding = null;

	[SerializeField]
	protected HorizontalOrVerticalLoopCollectionBindingLayoutGroup _horizontalOrVerticalLoopCollectionBindingLayoutGroup = null;

	/// <summary>
	/// One-shot switch: when false, the next local highlight keeps the stored _collectionIndex
	/// instead of recomputing it, then sets this back to true.
	/// </summary>
	protected bool _shouldUpdateCollectionIndex = true;
	/// <summary>
	/// Index into the whole looping collection; the child index on screen is this minus the
	/// binding's FirstElementOnScreenIndex.
	/// </summary>
	protected int _collectionIndex = 0;

	/// <summary>
	/// Set by SetHighlightedByGlobalIndex and cleared once SetHighlighted_Internal consumes it, so
	/// only the next highlight is read as a collection index.
	/// </summary>
	protected bool IsNextHighlightedItemAGlobalIndex = false;

	protected bool IsCollectionLoopable => _collectionBinding != null && _collectionBinding.IsCollectionLoopable;

	/// <summary>
	/// Pending wait and running scroll tween of the latest centring request; TryCenterOnItem
	/// cancels both before starting another.
	/// </summary>
	private Coroutine _tryCenterOnItemCoroutine = null;
	private Tweener _tryCenterOnItemTweener = null;

	protected virtual HorizontalOrVerticalLoopCollectionBindingLayoutGroup HorizontalOrVerticalLoopCollectionBindingLayoutGroup => _horizontalOrVerticalLoopCollectionBindingLayoutGroup;

	public virtual void SetHighlightedByGlobalIndex(int globalIndex, bool forceFocus = false, bool skipSFX = false)
	{
		if (IsCollectionLoopable)
		{
			IsNextHighlightedItemAGlobalIndex = true;
		}

		SetHighlighted(globalIndex, forceFocus, skipSFX);
	}

	public override void SetHighlighted(int index, bool forceFocus = true, bool skipSFX = false)
	{
		if (_collectionBinding != null && _collectionBinding.IsCollectionLoopable && !_collectionBinding.IsCollectionReady)
		{
			// Defers the highlight until the looping collection is ready, then uses the captured
			// index, focus and sound arguments unchanged.
			StartCoroutine(CoroutineUtils.ExecuteAfterPredicate(() => _collectionBinding.IsCollectionReady,
				() => SetHighlighted_Internal(index, forceFocus, skipSFX)));
		}
		else
		{
			SetHighlighted_Internal(index, forceFocus, skipSFX);
		}
	}

	protected void SetHighlighted_Internal(int index, bool forceFocus = true, bool skipSFX = false)
	{
		if (IsCollectionLoopable && HorizontalOrVerticalLoopCollectionBindingLayoutGroup != null)
		{
			if (IsNextHighlightedItemAGlobalIndex)
			{
				SetLoopableHighlightedWithGlobalIndex(index, forceFocus, skipSFX);
				IsNextHighlightedItemAGlobalIndex = false;
			}
			else
			{
				SetLoopableHighlightedWithLocalIndex(index, forceFocus, false, skipSFX);
				TryCenterOnItem();
			}
		}
		else
		{
			// Non-looping lists, or a looping list without a layout group, use the base list's
			// highlighting.
			base.SetHighlighted(index, forceFocus, false);
		}
	}

	public override void HighlightLastOptionHighlighted(BrisaRa.Store.FocusableGroup previousFocusable, bool skipSFX = false)
	{
		// Makes the next local highlight keep the stored collection index instead of deriving one
		// from the current first on-screen element.
		if (LastOptionHighlighted >= 0)
		{
			_shouldUpdateCollectionIndex = false;
		}

		base.HighlightLastOptionHighlighted(previousFocusable, skipSFX);
	}

	protected void SetLoopableHighlightedWithLocalIndex(int index, bool forceFocus = true, bool isGlobalIndex = false, bool skipSFX = false)
	{
		int itemCount = GridItemCount;

		if (itemCount == 0)
		{
			return;
		}

		// For a collection-index call, _collectionIndex already equals index, so the else branch
		// keeps it. E.g. with first on-screen element 10, local index 3 stores 13, and the next
		// line turns 13 back into child 3.
		if (_shouldUpdateCollectionIndex && (!isGlobalIndex || _collectionIndex != index))
		{
			_collectionIndex = index + _collectionBinding.FirstElementOnScreenIndex;
		}
		else
		{
			_shouldUpdateCollectionIndex = true;
		}

		index = _collectionIndex - _collectionBinding.FirstElementOnScreenIndex;

		bool indexIsTooHigh = index >= itemCount || index < 0;

		// A child index outside 0..itemCount-1 restarts through SetHighlighted with child 0, which
		// as a local request recomputes the collection index from the first on-screen element.
		if (indexIsTooHigh)
		{
			index = 0;
			SetHighlighted(index, true, skipSFX);
		}
		else
		{
			if (_highlightedOption != null)
			{
				_highlightedOption.SetHighlighted(false);
			}

			// LastOptionHighlighted stores the child index under the grid root, not the collection
			// index.
			_highlightedOption = _gridMenuRoot.transform.GetChild(index).GetComponent<GridOption>();
			_highlightedOptionIndex = index;
			LastOptionHighlighted = index;

			if (_highlightedOption != null)
			{
				_highlightedOption.SetHighlighted(true);
			}

			if (forceFocus && !HasFocus)
			{
				SetFocus(true, skipSFX);
			}

			// The navigation sound is skipped on request and while a loading screen is showing.
			if (!skipSFX && !Singleton<GlobalGameStateClient>.Instance.IsShowingLoadingScreen)
			{
				AudioManager.PlayOneShot(AudioManager.EventMasterData.CustomiserNavigation);
			}
		}
	}

	protected void SetLoopableHighlightedWithGlobalIndex(int index, bool forceFocus = true, bool skipSFX = false)
	{
		_collectionIndex = index;

		if (_collectionBinding.IsIndexOnScreen(index))
		{
			// Target already on screen: highlight at once, then centre it.
			SetLoopableHighlightedWithLocalIndex(index, forceFocus, true, skipSFX);
			TryCenterOnItem();
		}
		else
		{
			// Target off screen: scroll first, then highlight when the tween completes, so the
			// child index is worked out against the scrolled window.
			TryCenterOnItem(() =>
			{
				// The popup state may have changed after the tween callback!
				if (gameObject.activeInHierarchy)
				{
					SetLoopableHighlightedWithLocalIndex(index, forceFocus, true, skipSFX);
				}
			});
		}
	}

	protected void TryCenterOnItem(TweenCallback onComplete = null)
	{
		// Only the latest request survives; a tween killed this way does not run its OnComplete,
		// so a superseded request's onComplete is dropped.
		if (_tryCenterOnItemCoroutine != null)
		{
			StopCoroutine(_tryCenterOnItemCoroutine);
			_tryCenterOnItemCoroutine = null;
		}

		if (_tryCenterOnItemTweener != null)
		{
			_tryCenterOnItemTweener.Kill();
			_tryCenterOnItemTweener = null;
		}

		// Waits until the layout group reports the scroll rect updated on the active axis (0
		// horizontal, 1 otherwise), so the centre position read next is current.
		_tryCenterOnItemCoroutine = this.ExecuteAfterPredicate(() => HorizontalOrVerticalLoopCollectionBindingLayoutGroup.IsScrollRectUpdated(_parentScrollRect.horizontal ? 0 : 1), () =>
		{
			TryCenterOnItem_Internal(onComplete);
		});
	}

	/// <summary>
	/// Maps the item centre to a normalised scroll position, clamped to 0 and 1 at the ends. E.g.
	/// viewport 800 gives half 400; item centre 900 in content 2000 gives (900 - 400) / (2000 - 800)
	/// ≈ 0.42.
	/// </summary>
	protected void TryCenterOnItem_Internal(TweenCallback onComplete = null)
	{
		float normalizedScrollPosition = 0f;

		int axis = _parentScrollRect.horizontal ? 0 : 1;

		// Holds half of the viewport, not the whole viewport.
		float scrollViewportSize = GetScrollViewportSize(axis) / 2;
		float scrollableDistance = _parentScrollRect.content.sizeDelta[axis] - GetScrollViewportSize(axis);

		float itemCenterPositionOnScreen = HorizontalOrVerticalLoopCollectionBindingLayoutGroup.GetLoopableCollectionCenterPositionIndex(_collectionIndex, axis);
		float itemCenterPositionInScrollRect = itemCenterPositionOnScreen - scrollViewportSize;

		// The middle branch needs the centre inside [half, half + scrollableDistance). That range
		// is empty when content is no larger than the viewport, so no division by zero happens;
		// e.g. content and viewport both 800 with centre 400 give 1.
		if (itemCenterPositionOnScreen < scrollViewportSize)
		{
			normalizedScrollPosition = 0f;
		}
		else if (itemCenterPositionOnScreen >= scrollableDistance + scrollViewportSize)
		{
			normalizedScrollPosition = 1f;
		}
		else
		{
			normalizedScrollPosition = itemCenterPositionInScrollRect / scrollableDistance;
		}

		// The tween drives the position on the active axis; the vertical normalised position runs
		// from the bottom, so it is inverted.
		_tryCenterOnItemTweener = (axis == 0
			? _parentScrollRect.DOHorizontalNormalizedPos(normalizedScrollPosition, _centerItemDuration)
			: _parentScrollRect.DOVerticalNormalizedPos(1f - normalizedScrollPosition, _centerItemDuration))
			.SetEase(_centerItemEase)
			.OnComplete(() =>
			{
				onComplete?.Invoke();

				// Clearing both references marks no centring as in flight.
				_tryCenterOnItemCoroutine = null;
				_tryCenterOnItemTweener = null;
			});
	}

	protected override bool TryMoveNext()
	{
		if (IsCollectionLoopable)
		{
			// In looping mode navigation steps by sibling order, so TryMoveToTarget may receive -1
			// or one past the last child index.
			int nextSiblingIndex = _highlightedOption.transform.GetSiblingIndex() + 1;

			return TryMoveToTarget(nextSiblingIndex);
		}
		else
		{
			return base.TryMoveNext();
		}
	}

	protected override bool TryMovePrevious()
	{
		if (IsCollectionLoopable)
		{
			int previousSiblingIndex = _highlightedOption.transform.GetSiblingIndex() - 1;

			return TryMoveToTarget(previousSiblingIndex);
		}
		else
		{
			return base.TryMovePrevious();
		}
	}

	protected float GetScrollViewportSize(int axis)
	{
		// Axis 1 gives height; any other axis gives width.
		return axis == 1 ? _parentScrollRect.viewport.rect.height : _parentScrollRect.viewport.rect.width;
	}
}

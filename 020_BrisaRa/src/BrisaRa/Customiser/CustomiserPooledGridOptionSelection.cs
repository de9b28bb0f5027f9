/*
 * Grid option selection for a pooled grid, where the option count comes from
 * PooledGridLayout.TotalCount rather than live children, so an index may have no instantiated
 * option. A highlight or select request made before the grid has items or registered options is
 * stored and retried every Update. The retry runs once the count exceeds the stored index, and the
 * request is dropped only when the base path finally runs. Scrolling moves the scroll content's
 * anchoredPosition just enough to bring the target row into the viewport, then notifies listeners
 * and stops inertia.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa.Customiser;

public class CustomiserPooledGridOptionSelection : CustomiserGridOptionSelection
{
	public struct DelayedHighlightData
	{
		public int Index { get; }

		public bool Silently { get; }

		public bool ForceScroll { get; }

		public bool PlayAudio { get; }

		public DelayedHighlightData(int index, bool silently, bool forceScroll, bool playAudio)
		{
			Index = index;
			Silently = silently;
			ForceScroll = forceScroll;
			PlayAudio = playAudio;
		}
	}

	public struct DelayedSelectionData
	{
		public int Index { get; }

		public bool Silently { get; }

		public bool PlayAudio { get; }

		public bool IsInitial { get; }

		public DelayedSelectionData(int index, bool silently, bool playAudio, bool isInitial)
		{
			Index = index;
			Silently = silently;
			PlayAudio = playAudio;
			IsInitial = isInitial;
		}
	}

	private PooledGridLayout _pooledGridLayout;

	/// <summary>
	/// Set when a highlight is deferred and cleared only when SetHighlighted takes the base path.
	/// </summary>
	private bool _performHighlightWhenAvailable;

	private DelayedHighlightData _delayedHighlightData;

	private bool _performSelectionWhenAvailable;

	private DelayedSelectionData _delayedSelectionData;

	public PooledGridLayout PooledGridLayout
	{
		get
		{
			if (_pooledGridLayout == null)
			{
				_pooledGridLayout = GetComponent<PooledGridLayout>();
			}
			return _pooledGridLayout;
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		if (PooledGridLayout != null && PooledGridLayout.scrollRect != null)
		{
			PooledGridLayout.scrollRect.StopMovement();
		}
	}

	private void Update()
	{
		// The retry calls the override, so if options are still unregistered it simply stays
		// deferred and tries again next frame.
		if (_performHighlightWhenAvailable && GetChildCount() > _delayedHighlightData.Index)
		{
			SetHighlighted(_delayedHighlightData.Index, _delayedHighlightData.Silently, _delayedHighlightData.ForceScroll, _delayedHighlightData.PlayAudio);
		}
		if (_performSelectionWhenAvailable && GetChildCount() > _delayedSelectionData.Index)
		{
			SetSelected(_delayedSelectionData.Index, _delayedSelectionData.Silently, _delayedSelectionData.PlayAudio, _delayedSelectionData.IsInitial);
		}
	}

	protected override int GetChildCount()
	{
		return PooledGridLayout.TotalCount;
	}

	protected override void ScrollToOption(int optionIndex)
	{
		// Both branches scroll by index, so the result does not depend on whether the option
		// currently has a live object.
		GridOption optionByIndex = GetOptionByIndex(optionIndex);
		if (optionByIndex == null)
		{
			ScrollToOptionWithIndex(optionIndex);
		}
		else
		{
			ScrollToOptionWithIndex(optionIndex);
		}
	}

	protected override void SetHighlighted(int gridIndex, bool silently = false, bool forceScroll = false, bool playAudio = true)
	{
		// A request is deferred when the index is non-negative and the grid is empty, or whenever
		// no options are registered. A negative index on a non-empty grid with registered options
		// goes straight to the base.
		if ((gridIndex >= 0 && GetChildCount() == 0) || registeredGridOptionsCount == 0)
		{
			_performHighlightWhenAvailable = true;
			_delayedHighlightData = new DelayedHighlightData(gridIndex, silently, forceScroll, playAudio);
		}
		else
		{
			_performHighlightWhenAvailable = false;
			base.SetHighlighted(gridIndex, silently, forceScroll, playAudio);
		}
	}

	public override void SetSelected(int selectedIndex, bool silently = false, bool playAudio = true, bool initialSelection = false)
	{
		if ((selectedIndex >= 0 && GetChildCount() == 0) || registeredGridOptionsCount == 0)
		{
			_performSelectionWhenAvailable = true;
			_delayedSelectionData = new DelayedSelectionData(selectedIndex, silently, playAudio, initialSelection);
		}
		else
		{
			_performSelectionWhenAvailable = false;
			base.SetSelected(selectedIndex, silently, playAudio, initialSelection);
		}
	}

	protected override void ScrollToOption(GridOption gridOption)
	{
		RectOffset initialGridPadding = PooledGridLayout.InitialGridPadding;
		ScrollRect componentInParent = _gridLayoutGroup.GetComponentInParent<ScrollRect>();
		// The comparisons below treat the scroll rect's local origin as the viewport centre.
		// Example: viewport 600, cell 100, top padding 10, option y 280 gives a top of 340, which
		// exceeds 300, so the content moves down by 40.
		Vector3 localPosition = componentInParent.transform.InverseTransformPoint(gridOption.transform.position);
		float viewportHeight = componentInParent.GetComponent<RectTransform>().rect.height;
		float optionY = localPosition.y;
		float cellHeight = _gridLayoutGroup.cellSize.y;
		float optionTop = optionY + cellHeight / 2f + (float)initialGridPadding.top;
		if (optionTop > viewportHeight / 2f)
		{
			float overflowTop = optionTop - viewportHeight / 2f;
			Vector3 anchoredPosition = componentInParent.content.anchoredPosition;
			anchoredPosition.y -= overflowTop;
			componentInParent.content.anchoredPosition = anchoredPosition;
		}
		float optionBottom = optionY - cellHeight / 2f - (float)initialGridPadding.bottom;
		if (optionBottom < (0f - viewportHeight) / 2f)
		{
			float overflowBottom = 0f - viewportHeight / 2f - optionBottom;
			Vector3 anchoredPosition2 = componentInParent.content.anchoredPosition;
			anchoredPosition2.y += overflowBottom;
			componentInParent.content.anchoredPosition = anchoredPosition2;
		}
		// Listeners hear the new normalized position at once, and StopMovement clears leftover
		// velocity so inertia does not carry the content past the target.
		_scrollRect.onValueChanged.Invoke(_scrollRect.normalizedPosition);
		componentInParent.StopMovement();
	}

	private void ScrollToOptionWithIndex(int optionIndex)
	{
		RectOffset initialGridPadding = PooledGridLayout.InitialGridPadding;
		float viewportHeight = _scrollRect.GetComponent<RectTransform>().rect.height;
		float rowHeight = CalculateHeightForRow(GetRowOfOption(optionIndex));
		float cellHeight = _gridLayoutGroup.cellSize.y;
		float viewTop = _scrollRect.content.anchoredPosition.y;
		float viewBottom = _scrollRect.content.anchoredPosition.y + viewportHeight;
		// Example: padding 10, cell 100, spacing 20, row 3 gives a row height of -420, a top of
		// 360 and a bottom of 480. With a viewport of 300 and content y 0, the bottom overflows by
		// 180, so y becomes 180.
		float optionTop = 0f - (rowHeight + cellHeight / 2f + (float)initialGridPadding.top);
		if (optionTop < viewTop)
		{
			float overflowTop = viewTop - optionTop;
			Vector3 anchoredPosition = _scrollRect.content.anchoredPosition;
			anchoredPosition.y -= overflowTop;
			_scrollRect.content.anchoredPosition = anchoredPosition;
		}
		float optionBottom = 0f - (rowHeight - cellHeight / 2f - (float)initialGridPadding.bottom);
		if (optionBottom > viewBottom)
		{
			float overflowBottom = optionBottom - viewBottom;
			Vector3 anchoredPosition2 = _scrollRect.content.anchoredPosition;
			anchoredPosition2.y += overflowBottom;
			_scrollRect.content.anchoredPosition = anchoredPosition2;
		}
		_scrollRect.onValueChanged.Invoke(_scrollRect.normalizedPosition);
		_scrollRect.StopMovement();
	}

	private float CalculateHeightForRow(int rowNumber)
	{
		// This reads the _pooledGridLayout field directly, which is set only once the
		// PooledGridLayout property has been read. ScrollToOptionWithIndex reads that property
		// first.
		float firstRowOffset = (float)_pooledGridLayout.InitialGridPadding.top + _gridLayoutGroup.cellSize.y / 2f;
		float rowStride = _gridLayoutGroup.cellSize.y + _gridLayoutGroup.spacing.y;
		// Returns the negated distance from the content top to the row's centre. For example,
		// padding 10, cell 100 and spacing 20 give -(60 + 2 × 120) = -300 for row 2.
		return 0f - (firstRowOffset + (float)rowNumber * rowStride);
	}
}

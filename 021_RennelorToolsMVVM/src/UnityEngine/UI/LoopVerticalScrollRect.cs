/*
 * Vertical variant of LoopScrollRect that supplies the y-axis size and vector helpers. Each time
 * UpdateItems is called, it adds or removes items at both ends of the content so the content keeps
 * covering the viewport.
 */
namespace UnityEngine.UI
{
	[DisallowMultipleComponent]
	[AddComponentMenu("UI/Loop Vertical Scroll Rect", 51)]
	public class LoopVerticalScrollRect : LoopScrollRect
	{
		protected override float GetSize(RectTransform item)
		{
			// An item's extent is its height, or the grid cell height when a GridLayoutGroup is
			// set, plus the content spacing.
			float size = contentSpacing;
			if (m_GridLayout != null)
			{
				size += m_GridLayout.cellSize.y;
			}
			else
			{
				size += item.rect.height;
			}
			return size;
		}

		protected override float GetDimension(Vector2 vector)
		{
			return vector.y;
		}

		protected override Vector2 GetVector(float value)
		{
			return new Vector2(0, value);
		}

		protected override void Awake()
		{
			base.Awake();
			// For grids, only a fixed column count is accepted; any other constraint is logged as
			// an error, and setup still continues.
			directionSign = -1;
			GridLayoutGroup layout = content.GetComponent<GridLayoutGroup>();
			if (null != layout && layout.constraint != GridLayoutGroup.Constraint.FixedColumnCount)
			{
				Debug.LogError("[LoopHorizontalScrollRect] unsupported GridLayoutGroup constraint");
			}
		}

		protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
		{
			bool changed = false;
			// At the bottom edge, items are added at the end while the viewport reaches below the
			// content, until their summed size covers the gap. End items are removed while the
			// content extends more than threshold below the view. A returned size of zero or less
			// ends either loop.
			if (viewBounds.min.y < contentBounds.min.y)
			{
				float size = NewItemAtEnd();
				float totalSize = size;
				while (size > 0 && viewBounds.min.y < contentBounds.min.y - totalSize)
				{
					size = NewItemAtEnd();
					totalSize += size;
				}
				if (totalSize > 0) changed = true;
			}
			else if (viewBounds.min.y > contentBounds.min.y + threshold)
			{
				float size = DeleteItemAtEnd();
				float totalSize = size;

				while (size > 0 && viewBounds.min.y > contentBounds.min.y + threshold + totalSize)
				{
					size = DeleteItemAtEnd();
					totalSize += size;
				}
				if (totalSize > 0) changed = true;
			}

			// The top edge is handled the same way, using items at the start. The changed flag
			// reports whether any item was added or removed at either edge.
			if (viewBounds.max.y > contentBounds.max.y)
			{
				float size = NewItemAtStart();
				float totalSize = size;

				while (size > 0 && viewBounds.max.y > contentBounds.max.y + totalSize)
				{
					size = NewItemAtStart();
					totalSize += size;
				}
				if (totalSize > 0) changed = true;
			}
			else if (viewBounds.max.y < contentBounds.max.y - threshold)
			{
				float size = DeleteItemAtStart();
				float totalSize = size;
				while (size > 0 && viewBounds.max.y < contentBounds.max.y - threshold - totalSize)
				{
					size = DeleteItemAtStart();
					totalSize += size;
				}
				if (totalSize > 0) changed = true;
			}
			return changed;
		}
	}
}

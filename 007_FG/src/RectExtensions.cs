using System;
using UnityEngine;

public static class RectExtensions
{
    /// <summary>
    /// Stacks rows along y, and a row count below one throws. Rect is a struct, so the container is
    /// copied and never changed.
    /// </summary>
    public static Rect[] LayoutVertically(Rect container, int rows, float gutter = 0f)
    {
        if (!(rows > 0))
        {
            throw new ArgumentException("Rows must be positive");
        }

        // The gaps between rows come out of the height first. Height 100, 3 rows and gutter 10
        // give rows (100 - 20) / 3 ≈ 26.67 high.
        var rowHeight = (container.height - (rows - 1) * gutter) / rows;
        var rects = new Rect[rows];
        var row = new Rect(container)
        {
            height = rowHeight
        };
        for (int i = 0; i < rows; i++) {
            rects[i] = row;
            row.y += row.height + gutter;
        }

        return rects;
    }

    public static Rect[] LayoutHorizontally(Rect container, int columns, float gutter = 0f)
    {
        if (!(columns > 0))
        {
            throw new ArgumentException("Columns must be positive");
        }

        // Width 90, 2 columns and gutter 10 give columns (90 - 10) / 2 = 40 wide.
        var columnWidth = (container.width - (columns - 1) * gutter) / columns;
        var rects = new Rect[columns];
        var column = new Rect(container)
        {
            width = columnWidth
        };
        for (int i = 0; i < columns; i++)
        {
            rects[i] = column;
            column.x += column.width + gutter;
        }

        return rects;
    }
    
    //
    // Summary:
    //     Return rect offset below by rect.height
    //
    // Parameters:
    //   rect:
    //     Source rect
    //
    // Returns:
    //     Return the offset rect
    public static Rect GetRectBelow(Rect rect) { return GetRectBelow(rect, rect.height); }
    //
    // Summary:
    //     Return rect offset below by height
    //
    // Parameters:
    //   rect:
    //     Source rect
    //
    //   height:
    //     Offset height
    //
    // Returns:
    //     Return the offset rect
    public static Rect GetRectBelow(Rect rect, float height)
    {
        // The new rect starts where the old one ends along y. For example, y 10 with height 20
        // becomes y 30, with the requested height.
        rect.y += rect.height;
        rect.height = height;
        return rect;
    }
    
    //
    // Summary:
    //     Return rect offset on the right by rect.width
    //
    // Parameters:
    //   rect:
    //     Source rect
    //
    // Returns:
    //     Return the offset rect
    public static Rect GetRectOnTheRight(Rect rect) { return GetRectOnTheRight(rect, rect.width); }
    //
    // Summary:
    //     Return rect offset on the right by width
    //
    // Parameters:
    //   rect:
    //     Source rect
    //
    //   width:
    //     Offset width
    //
    // Returns:
    //     Return the offset rect
    public static Rect GetRectOnTheRight(Rect rect, float width)
    {
        rect.x += rect.width;
        rect.width = width;
        return rect;
    }
    
    /// <summary>
    /// Returns a moved copy, so the caller's rect stays as it was unless the result is assigned
    /// back.
    /// </summary>
    public static Rect OffsetHorizontally(this Rect rect, float offset)
    {
        rect.x += offset;
        return rect;
    }
    public static Rect OffsetVertically(this Rect rect, float offset)
    {
        rect.y += offset;
        return rect;
    }
}

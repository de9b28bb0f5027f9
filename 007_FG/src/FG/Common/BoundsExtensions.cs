/*
 * Helpers for Unity Bounds values: Merge folds a sequence of boxes into one box that encloses them
 * all, and Trim clips chosen faces of a box so they reach no further than another box plus a
 * padding margin. Both take the struct by value, so the caller's Bounds is untouched and the
 * result is returned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FG.Common
{
    /// <summary>
	/// Extension methods to aid working with Unity Bounds class
	/// </summary>
	public static class BoundsExtensions
    {
        /// <summary>
        /// Merge all the bounds supplied to create one that covers all of them
        /// </summary>
        /// <param name="boundsCollection">An IEnumerable ofBounds to merge</param>
        /// <returns>An encapsulating new Bounds</returns>
        public static Bounds Merge(IEnumerable<Bounds> boundsCollection)
        {
            // The first element seeds the result instead of a default Bounds, so the origin is not
            // pulled into the union.
            var en = boundsCollection.GetEnumerator();
            if (en.MoveNext())
            {
                var bounds = en.Current;
                while (en.MoveNext())
                {
                    bounds.Encapsulate(en.Current);
                }
                return bounds;
            }
            // Empty input gives a default Bounds with zero centre and zero size.
            return new Bounds();
        }

        /// <summary>
        /// Flags combine with |, and each bit clips one face.
        /// </summary>
        [Flags]
        public enum TrimAxis
        {
            PositiveX = (1 << 0),
            PositiveY = (1 << 1),
            PositiveZ = (1 << 2),
            NegativeX = (1 << 3),
            NegativeY = (1 << 4),
            NegativeZ = (1 << 5)
        }
        
        /// <summary>
        /// Trim only shrinks: for example, min.x -10, other.min.x -3, padding.x 1 with PositiveX
        /// gives Max(-10, -4) = -4, while a face already inside the limit stays.
        /// </summary>
        public static Bounds Trim(this Bounds bounds, TrimAxis trimAxis, Bounds other, Vector3 padding)
        {
            Vector3 min = bounds.min;
            Vector3 max = bounds.max;
            // Zero padding is accepted; any negative or NaN component throws.
            if (!(padding.x >= 0 && padding.y >= 0 && padding.z >= 0))
            {
                throw new ArgumentException("Padding must be positive", nameof(padding));
            }
            
            if (trimAxis.HasFlag(TrimAxis.PositiveX)) min.x = Mathf.Max(min.x, other.min.x - padding.x);
            if (trimAxis.HasFlag(TrimAxis.PositiveY)) min.y = Mathf.Max(min.y, other.min.y - padding.y);
            if (trimAxis.HasFlag(TrimAxis.PositiveZ)) min.z = Mathf.Max(min.z, other.min.z - padding.z);
            
            if (trimAxis.HasFlag(TrimAxis.NegativeX)) max.x = Mathf.Min(max.x, other.max.x + padding.x);
            if (trimAxis.HasFlag(TrimAxis.NegativeY)) max.y = Mathf.Min(max.y, other.max.y + padding.y);
            if (trimAxis.HasFlag(TrimAxis.NegativeZ)) max.z = Mathf.Min(max.z, other.max.z + padding.z);
            
            // Setting min and then max rebuilds the box from the two adjusted corners.
            bounds.min = min;
            bounds.max = max;
            return bounds;
        }
    }
}

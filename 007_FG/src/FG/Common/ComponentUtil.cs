using System.Collections.Generic;
using UnityEngine;

namespace FG.Common
{
    /// <summary>
    /// Communn utils for working with components
    /// </summary>
    public static class ComponentUtil
    {
        /// <summary>
        /// Return the closest object to a world space position
        /// </summary>
        /// <param name="position">The position in world space to compare the objects to</param>
        /// <param name="components">The list of objects that are valid for consideration in this calculation</param>
        /// <param name="distance">The distance of the closest object to the position</param>
        /// <typeparam name="T">The type of component to consider</typeparam>
        /// <returns>The component</returns>
		public static Component GetClosestObjectToPoint<T>(Vector3 position, IEnumerable<T> components, out float distance) where T : Component
		{
			// Squared distances avoid a square root per item; only the winner is rooted.
			float shortestSqrDistance = float.MaxValue;
			T closestComponent = default;

			foreach (T component in components)
			{

				Vector3 diff = component.transform.position - position;
				float curDistance = diff.sqrMagnitude;
				
				// Written as a negated less-than so NaN distances are skipped and ties keep the
				// first found.
				if (!(curDistance < shortestSqrDistance)) continue;

				shortestSqrDistance = curDistance;
				closestComponent = component;
			}
			
			// With no components the distance is the square root of float.MaxValue, about 1.8e19,
			// and the result is null.
			distance = Mathf.Sqrt(shortestSqrDistance);
			
			return closestComponent;
		}
	}
}

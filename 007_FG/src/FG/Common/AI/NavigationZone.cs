/*
 * Holds a list of waypoint transforms for a zone that requires a collider.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FG.Common.AI
{
	[RequireComponent(typeof(Collider))]
	public class NavigationZone : FGBehaviour
	{
		public List<Transform> Waypoints = new List<Transform>();
	}
}

/*
 * Event struct carrying a CollectableSpawnSchema and a dictionary of CollectableZone.SpawnData
 * keyed by string.
 */
using System.Collections.Generic;
using FG.Common.CMS;

namespace LiveOps.Collections
{
	public struct CollectablesInitEvent : global::Events.IEvent
	{
		public CollectableSpawnSchema CollectableSpawnSchema;
		public Dictionary<string, CollectableZone.SpawnData> SpawnData;
	}	
}

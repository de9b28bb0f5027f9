/*
 * Immutable event data broadcast when a collectable is picked up: the entry name, its icon, how
 * many were collected, the zone, the world position and a debug flag, all set once in the
 * constructor.
 */
namespace LiveOps.Collections
{
    using global::Events;
    using UnityEngine;

    public struct CollectableCollectedEvent : IEvent
    {
        public string Name { get; }
        public Sprite Icon { get; }
        public int Count { get; }
        public string ZoneId { get; }
        public Vector3 CollectLocation { get; }
        public bool Debug { get; }

        public CollectableCollectedEvent(string name, Sprite icon, int count, string zoneId, Vector3 collectLocation, bool debug)
        {
            Name = name;
            Icon = icon;
            Count = count;
            ZoneId = zoneId;
            CollectLocation = collectLocation;
            Debug = debug;
        }
    }
}

/*
 * Two character events: one holds a respawn's position before and after, filled by Init and zeroed
 * by Clear, and one carries nothing and signals the end of a game; the factory reuses a single
 * instance of each.
 */
using Events;
using UnityEngine;

namespace FG.Common.Character
{
    public sealed class RespawnPlayerEvent : IFallGuysCharacterEvent, IEvent
    {
        public Vector3 BeforePosition { get; private set; }
        public Vector3 AfterPosition { get; private set; }

        public RespawnPlayerEvent Init(Vector3 beforePosition, Vector3 afterPosition)
        {
            BeforePosition = beforePosition;
            AfterPosition = afterPosition;
            return this;
        }

        public void Clear()
        {
            BeforePosition = Vector3.zero;
            AfterPosition = Vector3.zero;
        }
    }
    
    public sealed class GameEndedEvent : IFallGuysCharacterEvent, IEvent
    {
    }
}

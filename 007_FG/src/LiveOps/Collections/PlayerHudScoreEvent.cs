/*
 * Immutable event carrying a text string and a sprite, both set once in the constructor.
 */
namespace LiveOps.Collections
{
    using global::Events;
    using UnityEngine;

    public struct PlayerHudScoreEvent : IEvent
    {
        public string Text { get; }
        public Sprite Sprite { get; }

        public PlayerHudScoreEvent(string text, Sprite sprite)
        {
            Text = text;
            Sprite = sprite;
        }
    }
}

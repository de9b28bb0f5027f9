// Stand-in for the engine's timeline types the code derives from and marks its tracks with.
using System;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    [Flags]
    public enum ClipCaps { None = 0, Looping = 1, Extrapolation = 2, ClipIn = 4, SpeedMultiplier = 8, Blending = 16, All = 31 }

    public interface ITimelineClipAsset
    {
        ClipCaps clipCaps { get; }
    }

    [Serializable]
    public abstract partial class TrackAsset : PlayableAsset
    {
        public bool muted { get; set; }
        /// <summary>
        /// Always zero in this stub, whereas the engine's track reports the span its clips cover.
        /// </summary>
        public override double duration => 0d;
        public override Playable CreatePlayable(PlayableGraph graph, GameObject go) => Playable.Create(graph);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackColorAttribute : Attribute
    {
        public Color color { get; }
        public TrackColorAttribute(float r, float g, float b) { color = new Color(r, g, b); }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackBindingTypeAttribute : Attribute
    {
        public readonly Type type;
        public TrackBindingTypeAttribute(Type type) { this.type = type; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class TrackClipTypeAttribute : Attribute
    {
        public readonly Type inspectedType;
        public TrackClipTypeAttribute(Type clipClass) { inspectedType = clipClass; }
    }
}

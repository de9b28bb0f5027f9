// Stand-in for the engine's legacy Animation component, AnimationClip and AnimationState: clips are named holders of
// their settings; no curves are loaded, so nothing animates and Play of an unknown clip fails as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class AnimationEvent
    {
        public string functionName { get; set; } = string.Empty;
        public float time { get; set; }
        public int intParameter { get; set; }
        public float floatParameter { get; set; }
        public string stringParameter { get; set; } = string.Empty;
        public Object objectReferenceParameter { get; set; }
    }

    public partial class AnimationClip : Object
    {
        private readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();
        public AnimationClip() { }
        public float length { get; internal set; }
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
        public bool isLooping => wrapMode == WrapMode.Loop;
        public bool empty => true;
        public bool humanMotion => false;
        public Bounds localBounds { get; set; }
        public AnimationEvent[] events { get => m_Events.ToArray(); set { m_Events.Clear(); m_Events.AddRange(value); } }
        public void AddEvent(AnimationEvent evt) => m_Events.Add(evt);
        /// <summary>
        /// This does nothing here, whereas Unity poses the object as the clip stands at that time.
        /// </summary>
        public void SampleAnimation(GameObject go, float time) { }
    }

    public partial class AnimationState
    {
        internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; }
        public AnimationClip clip { get; }
        public string name { get; set; }
        public bool enabled { get; set; }
        public float weight { get; set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float normalizedTime { get => length > 0f ? time / length : 0f; set => time = value * length; }
        public float length => clip != null ? clip.length : 0f;
        public WrapMode wrapMode { get; set; }
        public int layer { get; set; }
    }

    public partial class Animation : Behaviour, IEnumerable
    {
        private readonly List<AnimationState> m_States = new List<AnimationState>();

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }
        public AnimationCullingType cullingType { get; set; }
        public bool isPlaying => m_States.Exists(s => s.enabled);

        public AnimationState this[string name] => m_States.Find(s => s.name == name);
        public int GetClipCount() => m_States.Count;
        public AnimationClip GetClip(string name) => this[name]?.clip;
        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            m_States.Add(new AnimationState(clip, newName));
        }
        public void RemoveClip(string clipName) => m_States.RemoveAll(s => s.name == clipName);
        public void RemoveClip(AnimationClip clip) => m_States.RemoveAll(s => s.clip == clip);

        public bool Play() => clip != null && Play(clip.name);
        /// <summary>
        /// The mode is ignored here, whereas Unity uses it to decide which other states to stop.
        /// </summary>
        public bool Play(PlayMode mode) => Play();
        public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
        /// <summary>Starts the named state at time zero; a state whose clip runs no time ends at once, as an empty clip does.</summary>
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState state = this[animation];
            if (state == null) return false;
            foreach (AnimationState s in m_States) if (s != state && (mode == PlayMode.StopAll || s.layer == state.layer)) s.enabled = false;
            state.time = 0f;
            state.weight = 1f;
            // Time never advances in this stub, so an enabled state stays at time zero, whereas
            // Unity plays it over time.
            state.enabled = state.length > 0f;
            return true;
        }
        /// <summary>
        /// The fadeLength is ignored and the switch is instant, whereas Unity blends the states
        /// over fadeLength seconds.
        /// </summary>
        public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) => Play(animation, mode);
        public bool IsPlaying(string name) => this[name]?.enabled ?? false;
        public void Stop() { foreach (AnimationState s in m_States) { s.enabled = false; s.time = 0f; } }
        public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }
        public void Rewind() { foreach (AnimationState s in m_States) s.time = 0f; }
        public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0f; }
        public void Sample() { }
        public IEnumerator GetEnumerator() => m_States.GetEnumerator();
    }

    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }
}

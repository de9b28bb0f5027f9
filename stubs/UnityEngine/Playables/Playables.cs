// Stand-in for the engine's playables: graphs and playables keep their time, duration and speed, and behaviours are
// created from their templates; a graph has no outputs to drive, so evaluating it moves no object.
using System;
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused = 0, Playing = 1, Delayed = 2 }
    public enum DirectorWrapMode { Hold = 0, Loop = 1, None = 2 }

    public interface IPlayableBehaviour { }

    internal sealed class PlayableData
    {
        internal double Time, Duration = double.MaxValue, Speed = 1d;
        internal bool Valid = true;
        internal object Behaviour;
    }

    internal sealed class GraphData
    {
        internal string Name;
        internal bool Valid = true;
        internal readonly List<PlayableData> Playables = new List<PlayableData>();
    }

    public struct FrameData
    {
        public ulong frameId { get; internal set; }
        public float deltaTime { get; internal set; }
        public float weight { get; internal set; }
        public float effectiveWeight { get; internal set; }
        public float effectiveSpeed { get; internal set; }
        public PlayState effectivePlayState { get; internal set; }
    }

    public struct PlayableGraph
    {
        internal GraphData m_Data;

        public static PlayableGraph Create() => Create(null);
        public static PlayableGraph Create(string name) => new PlayableGraph { m_Data = new GraphData { Name = name } };
        public bool IsValid() => m_Data != null && m_Data.Valid;
        public string GetEditorName() => m_Data?.Name;
        /// <summary>
        /// Counts every playable created in the graph, unlike Unity, where only playables that feed
        /// no other playable are roots.
        /// </summary>
        public int GetRootPlayableCount() => m_Data?.Playables.Count ?? 0;
        public Playable GetRootPlayable(int index) => index >= 0 && index < GetRootPlayableCount() ? new Playable(m_Data.Playables[index]) : Playable.Null;
        /// <summary>
        /// Play and Stop do nothing here, so the graph does not call OnGraphStart or OnGraphStop,
        /// unlike Unity.
        /// </summary>
        public void Play() { }
        public void Stop() { }
        public void Evaluate() => Evaluate(0f);
        /// <summary>
        /// Only advances each live playable's time by deltaTime times its speed; unlike Unity, no
        /// PrepareFrame or ProcessFrame call reaches the behaviours.
        /// </summary>
        public void Evaluate(float deltaTime)
        {
            if (!IsValid()) return;
            foreach (PlayableData p in m_Data.Playables) if (p.Valid) p.Time += deltaTime * p.Speed;
        }
        public void Destroy()
        {
            if (!IsValid()) throw new InvalidOperationException("This PlayableGraph is invalid. It might have been destroyed.");
            foreach (PlayableData p in m_Data.Playables)
            {
                if (p.Behaviour is PlayableBehaviour b && p.Valid) b.OnPlayableDestroy(new Playable(p));
                p.Valid = false;
            }
            m_Data.Valid = false;
        }

        internal PlayableData Add(object behaviour)
        {
            var p = new PlayableData { Behaviour = behaviour };
            m_Data?.Playables.Add(p);
            return p;
        }
    }

    public struct Playable : IEquatable<Playable>
    {
        internal readonly PlayableData m_Data;
        internal Playable(PlayableData data) { m_Data = data; }

        public static Playable Null => default;
        /// <summary>
        /// inputCount is ignored; the playable has no inputs to connect.
        /// </summary>
        public static Playable Create(PlayableGraph graph, int inputCount = 0) => new Playable(graph.Add(null));

        public bool IsValid() => m_Data != null && m_Data.Valid;
        public bool IsNull() => m_Data == null;
        public double GetTime() => m_Data?.Time ?? 0d;
        public void SetTime(double value) { if (m_Data != null) m_Data.Time = value; }
        public double GetDuration() => m_Data?.Duration ?? 0d;
        public void SetDuration(double value) { if (m_Data != null) m_Data.Duration = value; }
        public double GetSpeed() => m_Data?.Speed ?? 0d;
        public void SetSpeed(double value) { if (m_Data != null) m_Data.Speed = value; }

        public bool Equals(Playable other) => m_Data == other.m_Data;
        public override bool Equals(object obj) => obj is Playable p && Equals(p);
        public override int GetHashCode() => m_Data?.GetHashCode() ?? 0;
    }

    public struct ScriptPlayable<T> where T : class, IPlayableBehaviour, new()
    {
        private readonly PlayableData m_Data;
        private ScriptPlayable(PlayableData data) { m_Data = data; }

        /// <summary>Makes a playable whose behaviour is a copy of the template (a new one when there is none).</summary>
        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0) => Create(graph, null, inputCount);
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template, int inputCount = 0)
        {
            T behaviour = template is ICloneable c ? (T)c.Clone() : template ?? new T();
            var playable = new ScriptPlayable<T>(graph.Add(behaviour));
            (behaviour as PlayableBehaviour)?.OnPlayableCreate(playable);
            return playable;
        }

        public T GetBehaviour() => m_Data?.Behaviour as T;
        public bool IsValid() => m_Data != null && m_Data.Valid;
        public double GetTime() => m_Data?.Time ?? 0d;
        public double GetDuration() => m_Data?.Duration ?? 0d;
        public static implicit operator Playable(ScriptPlayable<T> playable) => new Playable(playable.m_Data);
    }

    public abstract partial class PlayableBehaviour : IPlayableBehaviour, ICloneable
    {
        public virtual void OnGraphStart(Playable playable) { }
        public virtual void OnGraphStop(Playable playable) { }
        public virtual void OnPlayableCreate(Playable playable) { }
        public virtual void OnPlayableDestroy(Playable playable) { }
        public virtual void OnBehaviourPlay(Playable playable, FrameData info) { }
        public virtual void OnBehaviourPause(Playable playable, FrameData info) { }
        public virtual void PrepareFrame(Playable playable, FrameData info) { }
        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData) { }
        public virtual object Clone() => MemberwiseClone();
    }

    public abstract partial class PlayableAsset : ScriptableObject
    {
        public virtual double duration => double.PositiveInfinity;
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }

    /// <summary>Plays a timeline asset. With no asset (none ships) there is nothing to play, so Play ends at once.</summary>
    public partial class PlayableDirector : Behaviour
    {
        private PlayableGraph m_Graph;

        public PlayableAsset playableAsset { get; set; }
        public DirectorWrapMode extrapolationMode { get; set; } = DirectorWrapMode.None;
        public bool playOnAwake { get; set; } = true;
        public double time { get; set; }
        public double initialTime { get; set; }
        public PlayState state { get; private set; } = PlayState.Paused;
        public double duration => playableAsset != null && !double.IsInfinity(playableAsset.duration) ? playableAsset.duration : 0d;
        public PlayableGraph playableGraph => m_Graph;

        public event Action<PlayableDirector> played;
        public event Action<PlayableDirector> paused;
        public event Action<PlayableDirector> stopped;

        public void RebuildGraph()
        {
            if (m_Graph.IsValid()) m_Graph.Destroy();
            m_Graph = PlayableGraph.Create(name);
            if (playableAsset != null) playableAsset.CreatePlayable(m_Graph, gameObject);
        }
        public void Play()
        {
            if (!m_Graph.IsValid()) RebuildGraph();
            state = PlayState.Playing;
            played?.Invoke(this);
            if (duration <= 0d) Stop();
        }
        public void Pause()
        {
            state = PlayState.Paused;
            paused?.Invoke(this);
        }
        public void Resume() => state = PlayState.Playing;
        public void Stop()
        {
            state = PlayState.Paused;
            time = initialTime;
            if (m_Graph.IsValid()) m_Graph.Destroy();
            stopped?.Invoke(this);
        }
        /// <summary>
        /// Does nothing here, unlike Unity, which evaluates the graph at the director's current
        /// time.
        /// </summary>
        public void Evaluate() { }
    }
}

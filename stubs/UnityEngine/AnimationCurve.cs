// Stand-in for the engine's AnimationCurve and Keyframe: keys with tangents, evaluated for real as cubic Hermite
// segments, clamped (or looped / ping-ponged) outside the keys.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    [Serializable]
    public partial struct Keyframe
    {
        [SerializeField] private float m_Time, m_Value, m_InTangent, m_OutTangent, m_InWeight, m_OutWeight;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent) : this(time, value, inTangent, outTangent, 1f / 3f, 1f / 3f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent, float inWeight, float outWeight)
        {
            m_Time = time; m_Value = value; m_InTangent = inTangent; m_OutTangent = outTangent; m_InWeight = inWeight; m_OutWeight = outWeight;
        }

        public float time { get => m_Time; set => m_Time = value; }
        public float value { get => m_Value; set => m_Value = value; }
        public float inTangent { get => m_InTangent; set => m_InTangent = value; }
        public float outTangent { get => m_OutTangent; set => m_OutTangent = value; }
        public float inWeight { get => m_InWeight; set => m_InWeight = value; }
        public float outWeight { get => m_OutWeight; set => m_OutWeight = value; }
    }

    [Serializable]
    public partial class AnimationCurve : IEquatable<AnimationCurve>
    {
        [SerializeField] private List<Keyframe> m_Curve = new List<Keyframe>();
        [SerializeField] private WrapMode m_PreInfinity = WrapMode.ClampForever;
        [SerializeField] private WrapMode m_PostInfinity = WrapMode.ClampForever;

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get => m_Curve.ToArray();
            set { m_Curve = new List<Keyframe>(value ?? new Keyframe[0]); m_Curve.Sort((a, b) => a.time.CompareTo(b.time)); }
        }
        public int length => m_Curve.Count;
        public Keyframe this[int index] => m_Curve[index];
        public WrapMode preWrapMode { get => m_PreInfinity; set => m_PreInfinity = value; }
        public WrapMode postWrapMode { get => m_PostInfinity; set => m_PostInfinity = value; }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }
        public static AnimationCurve Constant(float timeStart, float timeEnd, float value) => Linear(timeStart, value, timeEnd, value);

        /// <summary>Adds a key and returns its index, or -1 when a key already sits at that time.</summary>
        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));
        public int AddKey(Keyframe key)
        {
            if (m_Curve.Exists(k => k.time == key.time)) return -1;
            int i = m_Curve.FindIndex(k => k.time > key.time);
            if (i < 0) i = m_Curve.Count;
            m_Curve.Insert(i, key);
            return i;
        }
        public int MoveKey(int index, Keyframe key)
        {
            m_Curve.RemoveAt(index);
            return AddKey(key);
        }
        public void RemoveKey(int index) => m_Curve.RemoveAt(index);
        public void ClearKeys() => m_Curve.Clear();

        /// <summary>
        /// The inWeight and outWeight values are stored but never read here, so every segment is an
        /// unweighted cubic Hermite, whereas Unity bends segments between weighted keys by those
        /// weights.
        /// </summary>
        public float Evaluate(float time)
        {
            int n = m_Curve.Count;
            if (n == 0) return 0f;
            if (n == 1) return m_Curve[0].value;
            float start = m_Curve[0].time, end = m_Curve[n - 1].time, span = end - start;
            if (time < start) time = Wrap(m_PreInfinity, time, start, span);
            else if (time > end) time = Wrap(m_PostInfinity, time, start, span);
            if (time <= start) return m_Curve[0].value;
            if (time >= end) return m_Curve[n - 1].value;

            int i = 1;
            while (m_Curve[i].time < time) i++;
            Keyframe k0 = m_Curve[i - 1], k1 = m_Curve[i];
            float dt = k1.time - k0.time;
            if (dt <= 0f) return k1.value;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
            float s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * k0.outTangent * dt
                 + (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * k1.inTangent * dt;
        }

        private static float Wrap(WrapMode mode, float time, float start, float span)
        {
            if (span <= 0f) return start;
            float rel = time - start;
            switch (mode)
            {
                case WrapMode.Loop: return start + (rel - span * (float)Math.Floor(rel / span));
                case WrapMode.PingPong:
                    float p = rel - 2f * span * (float)Math.Floor(rel / (2f * span));
                    return start + (p <= span ? p : 2f * span - p);
                default: return time;
            }
        }

        public bool Equals(AnimationCurve other) => other != null && m_Curve.Count == other.m_Curve.Count && m_Curve.TrueForAll(k => other.m_Curve.Contains(k));
        public override bool Equals(object o) => o is AnimationCurve c && Equals(c);
        public override int GetHashCode() => m_Curve.Count;
    }
}

// Stand-in for the engine's Gradient: colour and alpha keys, evaluated for real (blended or fixed).
using System;

namespace UnityEngine
{
    public enum GradientMode { Blend = 0, Fixed = 1 }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public partial class Gradient
    {
        private GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        private GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public GradientMode mode { get; set; }
        public GradientColorKey[] colorKeys { get => (GradientColorKey[])m_ColorKeys.Clone(); set => m_ColorKeys = Sorted(value, k => k.time); }
        public GradientAlphaKey[] alphaKeys { get => (GradientAlphaKey[])m_AlphaKeys.Clone(); set => m_AlphaKeys = Sorted(value, k => k.time); }

        private static T[] Sorted<T>(T[] keys, Func<T, float> time)
        {
            var copy = (T[])keys.Clone();
            Array.Sort(copy, (a, b) => time(a).CompareTo(time(b)));
            return copy;
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        public Color Evaluate(float time)
        {
            Color c = Sample(m_ColorKeys, time, k => k.time, k => k.color, Color.LerpUnclamped, Color.white);
            c.a = Sample(m_AlphaKeys, time, k => k.time, k => k.alpha, (a, b, t) => a + (b - a) * t, 1f);
            return c;
        }

        private T Sample<K, T>(K[] keys, float time, Func<K, float> keyTime, Func<K, T> value, Func<T, T, float, T> lerp, T fallback)
        {
            if (keys.Length == 0) return fallback;
            if (time <= keyTime(keys[0])) return value(keys[0]);
            for (int i = 1; i < keys.Length; i++)
            {
                if (time > keyTime(keys[i])) continue;
                if (mode == GradientMode.Fixed) return value(keys[i]);
                float span = keyTime(keys[i]) - keyTime(keys[i - 1]);
                return lerp(value(keys[i - 1]), value(keys[i]), span > 0f ? (time - keyTime(keys[i - 1])) / span : 1f);
            }
            return value(keys[keys.Length - 1]);
        }
    }
}

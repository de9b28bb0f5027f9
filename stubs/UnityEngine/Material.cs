// Stand-in for the engine's Shader, Material and MaterialPropertyBlock: property ids, values set and read back,
// keywords; nothing is drawn. Shader.Find answers null like a shader missing from the build.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class ShaderProperties
    {
        internal readonly Dictionary<int, object> m_Values = new Dictionary<int, object>();
        internal ShaderProperties Copy() { var p = new ShaderProperties(); foreach (var kv in m_Values) p.m_Values[kv.Key] = kv.Value; return p; }
        internal T Get<T>(int id, T fallback) => m_Values.TryGetValue(id, out object v) && v is T t ? t : fallback;
        internal void Set(int id, object value) => m_Values[id] = value;
    }

    public partial class Shader : Object
    {
        private static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        private static readonly ShaderProperties s_Globals = new ShaderProperties();

        public static int PropertyToID(string name)
        {
            lock (s_Ids)
            {
                if (!s_Ids.TryGetValue(name, out int id)) s_Ids[name] = id = s_Ids.Count + 1;
                return id;
            }
        }

        public static Shader Find(string name) => null;
        public int maximumLOD { get; set; }
        /// <summary>
        /// isSupported is always true and renderQueue always 2000 in this stub, whatever the
        /// shader, while Unity reports the shader's own support and queue.
        /// </summary>
        public bool isSupported => true;
        public int renderQueue => 2000;

        public static void SetGlobalFloat(int nameID, float value) => s_Globals.Set(nameID, value);
        public static void SetGlobalFloat(string name, float value) => SetGlobalFloat(PropertyToID(name), value);
        public static void SetGlobalInt(int nameID, int value) => s_Globals.Set(nameID, (float)value);
        public static void SetGlobalInt(string name, int value) => SetGlobalInt(PropertyToID(name), value);
        public static void SetGlobalVector(int nameID, Vector4 value) => s_Globals.Set(nameID, value);
        public static void SetGlobalVector(string name, Vector4 value) => SetGlobalVector(PropertyToID(name), value);
        public static void SetGlobalColor(int nameID, Color value) => s_Globals.Set(nameID, value);
        public static void SetGlobalColor(string name, Color value) => SetGlobalColor(PropertyToID(name), value);
        public static void SetGlobalTexture(int nameID, Texture value) => s_Globals.Set(nameID, value);
        public static void SetGlobalTexture(string name, Texture value) => SetGlobalTexture(PropertyToID(name), value);
        public static void SetGlobalMatrix(int nameID, Matrix4x4 value) => s_Globals.Set(nameID, value);
        public static void SetGlobalMatrix(string name, Matrix4x4 value) => SetGlobalMatrix(PropertyToID(name), value);
        public static float GetGlobalFloat(int nameID) => s_Globals.Get(nameID, 0f);
        public static float GetGlobalFloat(string name) => GetGlobalFloat(PropertyToID(name));
        public static Vector4 GetGlobalVector(int nameID) => s_Globals.Get(nameID, Vector4.zero);
        public static Vector4 GetGlobalVector(string name) => GetGlobalVector(PropertyToID(name));
        /// <summary>
        /// Global keywords have no effect in this stub because both calls have empty bodies, while
        /// Unity turns the keyword on or off for all shaders.
        /// </summary>
        public static void EnableKeyword(string keyword) { }
        public static void DisableKeyword(string keyword) { }
    }

    public partial class Material : Object
    {
        internal ShaderProperties m_Props = new ShaderProperties();
        private readonly HashSet<string> m_Keywords = new HashSet<string>();
        private static readonly int s_Color = Shader.PropertyToID("_Color");
        private static readonly int s_MainTex = Shader.PropertyToID("_MainTex");

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : string.Empty; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            m_Props = source.m_Props.Copy();
            m_Keywords = new HashSet<string>(source.m_Keywords);
            renderQueue = source.renderQueue;
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;
        /// <summary>
        /// passCount is fixed at 1 in this stub, while Unity gives the number of passes in the
        /// material's shader.
        /// </summary>
        public int passCount => 1;
        public bool enableInstancing { get; set; }
        public string[] shaderKeywords { get => new List<string>(m_Keywords).ToArray(); set { m_Keywords.Clear(); foreach (string k in value) m_Keywords.Add(k); } }
        public Color color { get => GetColor(s_Color); set => SetColor(s_Color, value); }
        public Texture mainTexture { get => GetTexture(s_MainTex); set => SetTexture(s_MainTex, value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset(s_MainTex); set => SetTextureOffset(s_MainTex, value); }
        public Vector2 mainTextureScale { get => GetTextureScale(s_MainTex); set => SetTextureScale(s_MainTex, value); }

        /// <summary>
        /// HasProperty is true only for ids already set on this material, and the getters below
        /// fall back to 0, clear or zero when an id is unset, while Unity answers from the shader's
        /// property list and its default values.
        /// </summary>
        public bool HasProperty(int nameID) => m_Props.m_Values.ContainsKey(nameID);
        public bool HasProperty(string name) => HasProperty(Shader.PropertyToID(name));
        public void SetFloat(int nameID, float value) => m_Props.Set(nameID, value);
        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public float GetFloat(int nameID) => m_Props.Get(nameID, 0f);
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
        public void SetInt(int nameID, int value) => m_Props.Set(nameID, (float)value);
        public void SetInt(string name, int value) => SetInt(Shader.PropertyToID(name), value);
        public int GetInt(int nameID) => (int)GetFloat(nameID);
        public int GetInt(string name) => GetInt(Shader.PropertyToID(name));
        public void SetColor(int nameID, Color value) => m_Props.Set(nameID, value);
        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);
        public Color GetColor(int nameID) => m_Props.Get(nameID, Color.clear);
        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
        public void SetVector(int nameID, Vector4 value) => m_Props.Set(nameID, value);
        public void SetVector(string name, Vector4 value) => SetVector(Shader.PropertyToID(name), value);
        public Vector4 GetVector(int nameID) => m_Props.Get(nameID, Vector4.zero);
        public Vector4 GetVector(string name) => GetVector(Shader.PropertyToID(name));
        public void SetMatrix(int nameID, Matrix4x4 value) => m_Props.Set(nameID, value);
        public void SetMatrix(string name, Matrix4x4 value) => SetMatrix(Shader.PropertyToID(name), value);
        public void SetTexture(int nameID, Texture value) => m_Props.Set(nameID, value);
        public void SetTexture(string name, Texture value) => SetTexture(Shader.PropertyToID(name), value);
        public Texture GetTexture(int nameID) => m_Props.Get<Texture>(nameID, null);
        public Texture GetTexture(string name) => GetTexture(Shader.PropertyToID(name));
        private static int StId(int nameID) => nameID * 31 + 7;
        public void SetTextureOffset(int nameID, Vector2 value) { Vector4 st = GetSt(nameID); m_Props.Set(StId(nameID), new Vector4(st.x, st.y, value.x, value.y)); }
        public void SetTextureOffset(string name, Vector2 value) => SetTextureOffset(Shader.PropertyToID(name), value);
        public Vector2 GetTextureOffset(int nameID) { Vector4 st = GetSt(nameID); return new Vector2(st.z, st.w); }
        public void SetTextureScale(int nameID, Vector2 value) { Vector4 st = GetSt(nameID); m_Props.Set(StId(nameID), new Vector4(value.x, value.y, st.z, st.w)); }
        public void SetTextureScale(string name, Vector2 value) => SetTextureScale(Shader.PropertyToID(name), value);
        public Vector2 GetTextureScale(int nameID) { Vector4 st = GetSt(nameID); return new Vector2(st.x, st.y); }
        private Vector4 GetSt(int nameID) => m_Props.Get(StId(nameID), new Vector4(1f, 1f, 0f, 0f));

        public void EnableKeyword(string keyword) => m_Keywords.Add(keyword);
        public void DisableKeyword(string keyword) => m_Keywords.Remove(keyword);
        public bool IsKeywordEnabled(string keyword) => m_Keywords.Contains(keyword);
        /// <summary>
        /// SetShaderPassEnabled ignores both arguments, and SetPass always returns true without
        /// activating anything, while Unity enables or disables the named pass and sets up the pass
        /// for drawing.
        /// </summary>
        public void SetShaderPassEnabled(string passName, bool enabled) { }
        public bool SetPass(int pass) => true;
        public void CopyPropertiesFromMaterial(Material mat) => m_Props = mat.m_Props.Copy();
    }

    public sealed partial class MaterialPropertyBlock
    {
        internal ShaderProperties m_Props = new ShaderProperties();

        public bool isEmpty => m_Props.m_Values.Count == 0;
        public void Clear() => m_Props.m_Values.Clear();
        public void SetFloat(int nameID, float value) => m_Props.Set(nameID, value);
        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public float GetFloat(int nameID) => m_Props.Get(nameID, 0f);
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
        public void SetInt(int nameID, int value) => m_Props.Set(nameID, (float)value);
        public void SetInt(string name, int value) => SetInt(Shader.PropertyToID(name), value);
        public int GetInt(int nameID) => (int)GetFloat(nameID);
        public int GetInt(string name) => GetInt(Shader.PropertyToID(name));
        public void SetColor(int nameID, Color value) => m_Props.Set(nameID, value);
        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);
        public Color GetColor(int nameID) => m_Props.Get(nameID, Color.clear);
        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
        public void SetVector(int nameID, Vector4 value) => m_Props.Set(nameID, value);
        public void SetVector(string name, Vector4 value) => SetVector(Shader.PropertyToID(name), value);
        public Vector4 GetVector(int nameID) => m_Props.Get(nameID, Vector4.zero);
        public Vector4 GetVector(string name) => GetVector(Shader.PropertyToID(name));
        public void SetMatrix(int nameID, Matrix4x4 value) => m_Props.Set(nameID, value);
        public void SetTexture(int nameID, Texture value) => m_Props.Set(nameID, value);
        public void SetTexture(string name, Texture value) => SetTexture(Shader.PropertyToID(name), value);
        public Texture GetTexture(int nameID) => m_Props.Get<Texture>(nameID, null);
        public void SetFloatArray(int nameID, float[] values) => m_Props.Set(nameID, (float[])values.Clone());
        public void SetFloatArray(int nameID, List<float> values) => m_Props.Set(nameID, values.ToArray());
        public void SetVectorArray(int nameID, Vector4[] values) => m_Props.Set(nameID, (Vector4[])values.Clone());
        public void SetVectorArray(int nameID, List<Vector4> values) => m_Props.Set(nameID, values.ToArray());
    }
}

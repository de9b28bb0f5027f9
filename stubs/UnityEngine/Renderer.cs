// Stand-in for the engine's Renderer and MeshRenderer: materials (with the engine's instance-on-access rule),
// property blocks and render settings are held; nothing is drawn, so nothing is ever visible.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public enum MotionVectorGenerationMode { Camera = 0, Object = 1, ForceNoMotion = 2 }

    public partial class Renderer : Component
    {
        private Material[] m_SharedMaterials = new Material[0];
        private bool[] m_Instanced = new bool[0];
        private MaterialPropertyBlock m_Block;

        public bool enabled { get; set; } = true;
        public bool isVisible => false;
        public bool forceRenderingOff { get; set; }
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        public bool allowOcclusionWhenDynamic { get; set; } = true;
        public MotionVectorGenerationMode motionVectorGenerationMode { get; set; }
        public LightProbeUsage lightProbeUsage { get; set; } = LightProbeUsage.BlendProbes;
        public ReflectionProbeUsage reflectionProbeUsage { get; set; } = ReflectionProbeUsage.BlendProbes;
        public Transform probeAnchor { get; set; }
        public bool isPartOfStaticBatch => false;
        public int sortingOrder { get; set; }
        /// <summary>
        /// Name and ID are separate here, whereas in Unity setting one sorting layer property
        /// changes the other.
        /// </summary>
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public uint renderingLayerMask { get; set; } = 1;
        public int lightmapIndex { get; set; } = -1;
        public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);
        public virtual Bounds bounds => new Bounds(transform != null ? transform.position : Vector3.zero, Vector3.zero);
        public Bounds localBounds { get; set; }

        public Material sharedMaterial
        {
            get => m_SharedMaterials.Length > 0 ? m_SharedMaterials[0] : null;
            set { if (m_SharedMaterials.Length == 0) sharedMaterials = new[] { value }; else { m_SharedMaterials[0] = value; m_Instanced[0] = false; } }
        }
        public Material[] sharedMaterials
        {
            get => (Material[])m_SharedMaterials.Clone();
            set { m_SharedMaterials = (Material[])(value ?? new Material[0]).Clone(); m_Instanced = new bool[m_SharedMaterials.Length]; }
        }
        /// <summary>The engine gives this renderer its own copy of the material the first time it is asked for.</summary>
        public Material material
        {
            get => m_SharedMaterials.Length > 0 ? Instance(0) : null;
            set => sharedMaterial = value;
        }
        public Material[] materials
        {
            get { for (int i = 0; i < m_SharedMaterials.Length; i++) Instance(i); return sharedMaterials; }
            set => sharedMaterials = value;
        }
        private Material Instance(int i)
        {
            if (!m_Instanced[i] && m_SharedMaterials[i] != null)
            {
                m_SharedMaterials[i] = new Material(m_SharedMaterials[i]) { name = m_SharedMaterials[i].name + " (Instance)" };
                m_Instanced[i] = true;
            }
            return m_SharedMaterials[i];
        }
        public void GetSharedMaterials(List<Material> m) { m.Clear(); m.AddRange(m_SharedMaterials); }
        public void GetMaterials(List<Material> m) { m.Clear(); m.AddRange(materials); }

        public bool HasPropertyBlock() => m_Block != null && !m_Block.isEmpty;
        public void SetPropertyBlock(MaterialPropertyBlock properties) => m_Block = properties == null ? null : new MaterialPropertyBlock { m_Props = properties.m_Props.Copy() };
        /// <summary>
        /// The material index is ignored, so this replaces the single whole-renderer block, unlike
        /// Unity, which keeps per-material blocks apart from it.
        /// </summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties, int materialIndex) => SetPropertyBlock(properties);
        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            dest.Clear();
            if (m_Block != null) foreach (var kv in m_Block.m_Props.m_Values) dest.m_Props.Set(kv.Key, kv.Value);
        }
        /// <summary>
        /// The index is ignored here too, so this reads the one block last set through either
        /// overload.
        /// </summary>
        public void GetPropertyBlock(MaterialPropertyBlock dest, int materialIndex) => GetPropertyBlock(dest);
    }

    public partial class MeshRenderer : Renderer
    {
        public Mesh additionalVertexStreams { get; set; }
        public override Bounds bounds
        {
            get
            {
                MeshFilter f = GetComponent<MeshFilter>();
                return f != null && f.sharedMesh != null ? Collider.WorldBox(transform, f.sharedMesh.bounds.center, f.sharedMesh.bounds.size) : base.bounds;
            }
        }
    }

    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public Vector2 size { get; set; }
    }
}

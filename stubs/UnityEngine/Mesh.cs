// Stand-in for the engine's Mesh and MeshFilter: the mesh keeps its vertex data and indices and works out its bounds
// and combined meshes for real; nothing is uploaded or drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public enum MeshTopology { Triangles = 0, Quads = 2, Lines = 3, LineStrip = 4, Points = 5 }

    public struct BoneWeight
    {
        public float weight0 { get; set; }
        public float weight1 { get; set; }
        public float weight2 { get; set; }
        public float weight3 { get; set; }
        public int boneIndex0 { get; set; }
        public int boneIndex1 { get; set; }
        public int boneIndex2 { get; set; }
        public int boneIndex3 { get; set; }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public sealed partial class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];
        private readonly List<(int[] indices, MeshTopology topology)> m_SubMeshes = new List<(int[], MeshTopology)> { (new int[0], MeshTopology.Triangles) };

        public Mesh() { }

        internal Mesh Copy()
        {
            var m = new Mesh { name = name + " Instance", indexFormat = indexFormat, m_Vertices = m_Vertices, normals = normals, tangents = tangents, uv = uv, uv2 = uv2, colors = colors, boneWeights = boneWeights, bindposes = bindposes, bounds = bounds };
            m.m_SubMeshes.Clear();
            m.m_SubMeshes.AddRange(m_SubMeshes);
            return m;
        }

        public IndexFormat indexFormat { get; set; }
        public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set { m_Vertices = (Vector3[])value.Clone(); RecalculateBounds(); } }
        /// <summary>
        /// These setters accept arrays of any length, while Unity rejects normals, tangents, uvs or
        /// colours whose length differs from the vertex count and logs an error.
        /// </summary>
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Color32[] colors32 { get => Array.ConvertAll(colors, c => (Color32)c); set => colors = Array.ConvertAll(value, c => (Color)c); }
        public BoneWeight[] boneWeights { get; set; } = new BoneWeight[0];
        public Matrix4x4[] bindposes { get; set; } = new Matrix4x4[0];
        public int[] triangles
        {
            get => m_SubMeshes.Where(s => s.topology == MeshTopology.Triangles).SelectMany(s => s.indices).ToArray();
            set { subMeshCount = 1; SetIndices(value, MeshTopology.Triangles, 0); }
        }
        public Bounds bounds { get; set; }
        public int vertexCount => m_Vertices.Length;
        public int blendShapeCount => 0;
        public bool isReadable => true;
        public int subMeshCount
        {
            get => m_SubMeshes.Count;
            set
            {
                while (m_SubMeshes.Count > value) m_SubMeshes.RemoveAt(m_SubMeshes.Count - 1);
                while (m_SubMeshes.Count < value) m_SubMeshes.Add((new int[0], MeshTopology.Triangles));
            }
        }

        public void Clear() => Clear(true);
        public void Clear(bool keepVertexLayout)
        {
            m_Vertices = new Vector3[0];
            normals = new Vector3[0]; tangents = new Vector4[0]; uv = new Vector2[0]; uv2 = new Vector2[0]; colors = new Color[0];
            boneWeights = new BoneWeight[0];
            for (int i = 0; i < m_SubMeshes.Count; i++) m_SubMeshes[i] = (new int[0], m_SubMeshes[i].topology);
            bounds = default;
        }
        public void SetVertices(List<Vector3> inVertices) => vertices = inVertices.ToArray();
        public void SetVertices(Vector3[] inVertices) => vertices = inVertices;
        public void GetVertices(List<Vector3> verts) { verts.Clear(); verts.AddRange(m_Vertices); }
        public void SetNormals(List<Vector3> inNormals) => normals = inNormals.ToArray();
        public void SetNormals(Vector3[] inNormals) => normals = (Vector3[])inNormals.Clone();
        public void SetColors(List<Color> inColors) => colors = inColors.ToArray();
        public void SetColors(Color[] inColors) => colors = (Color[])inColors.Clone();
        public void SetUVs(int channel, List<Vector2> uvs) { if (channel == 0) uv = uvs.ToArray(); else if (channel == 1) uv2 = uvs.ToArray(); }
        public void SetUVs(int channel, Vector2[] uvs) { if (channel == 0) uv = (Vector2[])uvs.Clone(); else if (channel == 1) uv2 = (Vector2[])uvs.Clone(); }
        public void SetTriangles(int[] triangles, int submesh) => SetIndices(triangles, MeshTopology.Triangles, submesh);
        public void SetTriangles(List<int> triangles, int submesh) => SetIndices(triangles.ToArray(), MeshTopology.Triangles, submesh);
        public void SetIndices(int[] indices, MeshTopology topology, int submesh) => SetIndices(indices, topology, submesh, true);
        public void SetIndices(int[] indices, MeshTopology topology, int submesh, bool calculateBounds)
        {
            // Only the submesh index is checked here, while Unity also rejects indices that point
            // past the vertex count.
            if (submesh >= m_SubMeshes.Count) throw new IndexOutOfRangeException("Specified submesh (" + submesh + ") is out of range. Must be less than subMeshCount (" + m_SubMeshes.Count + ").");
            m_SubMeshes[submesh] = ((int[])indices.Clone(), topology);
            if (calculateBounds) RecalculateBounds();
        }
        public int[] GetIndices(int submesh) => (int[])m_SubMeshes[submesh].indices.Clone();
        public int[] GetTriangles(int submesh) => GetIndices(submesh);
        public MeshTopology GetTopology(int submesh) => m_SubMeshes[submesh].topology;

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { bounds = default; return; }
            var b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
            bounds = b;
        }
        public void RecalculateNormals()
        {
            var n = new Vector3[m_Vertices.Length];
            foreach (var (indices, topology) in m_SubMeshes)
            {
                if (topology != MeshTopology.Triangles) continue;
                for (int i = 0; i + 2 < indices.Length; i += 3)
                {
                    Vector3 face = Vector3.Cross(m_Vertices[indices[i + 1]] - m_Vertices[indices[i]], m_Vertices[indices[i + 2]] - m_Vertices[indices[i]]);
                    n[indices[i]] += face; n[indices[i + 1]] += face; n[indices[i + 2]] += face;
                }
            }
            normals = Array.ConvertAll(n, v => v.normalized);
        }
        /// <summary>
        /// RecalculateTangents does nothing in this stub, so tangents keep whatever was last
        /// assigned, while Unity computes them from positions, normals and the first uv channel.
        /// </summary>
        public void RecalculateTangents() { }
        public void Optimize() { }
        public void MarkDynamic() { }
        /// <summary>
        /// The flag is ignored in this stub and isReadable stays true, while Unity, when passed
        /// true, frees the CPU copy of the mesh data and makes it unreadable.
        /// </summary>
        public void UploadMeshData(bool markNoLongerReadable) { }

        public void CombineMeshes(CombineInstance[] combine) => CombineMeshes(combine, true, true);
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            // Only positions, normals, first uvs and colours are combined, and tangents and uv2
            // are emptied by the Clear below, while Unity combines those channels too.
            var verts = new List<Vector3>(); var norms = new List<Vector3>(); var uvs = new List<Vector2>(); var cols = new List<Color>();
            var subs = new List<int[]>();
            foreach (CombineInstance ci in combine)
            {
                if (ci.mesh == null) continue;
                int offset = verts.Count;
                Matrix4x4 m = useMatrices ? ci.transform : Matrix4x4.identity;
                verts.AddRange(ci.mesh.m_Vertices.Select(v => m.MultiplyPoint3x4(v)));
                norms.AddRange(ci.mesh.normals.Select(v => m.MultiplyVector(v).normalized));
                uvs.AddRange(ci.mesh.uv);
                cols.AddRange(ci.mesh.colors);
                subs.Add(ci.mesh.GetIndices(ci.subMeshIndex).Select(i => i + offset).ToArray());
            }
            Clear();
            m_Vertices = verts.ToArray();
            if (norms.Count == verts.Count) normals = norms.ToArray();
            if (uvs.Count == verts.Count) uv = uvs.ToArray();
            if (cols.Count == verts.Count) colors = cols.ToArray();
            if (mergeSubMeshes) { subMeshCount = 1; SetIndices(subs.SelectMany(s => s).ToArray(), MeshTopology.Triangles, 0); }
            else { subMeshCount = subs.Count; for (int i = 0; i < subs.Count; i++) SetIndices(subs[i], MeshTopology.Triangles, i); }
            RecalculateBounds();
        }
    }

    public sealed partial class MeshFilter : Component
    {
        private Mesh m_Mesh;
        private bool m_Instanced;
        public Mesh sharedMesh { get => m_Mesh; set { m_Mesh = value; m_Instanced = false; } }
        /// <summary>The engine hands out an instance of the shared mesh the first time it is asked for.</summary>
        public Mesh mesh
        {
            get
            {
                if (!m_Instanced && m_Mesh != null) { m_Mesh = m_Mesh.Copy(); m_Instanced = true; }
                else if (m_Mesh == null) { m_Mesh = new Mesh(); m_Instanced = true; }
                return m_Mesh;
            }
            set { m_Mesh = value; m_Instanced = true; }
        }
    }
}

// Stand-in for the engine's SkinnedMeshRenderer: mesh, bones and blend-shape weights are held; nothing is skinned.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SkinQuality { Auto = 0, Bone1 = 1, Bone2 = 2, Bone4 = 4 }

    public partial class SkinnedMeshRenderer : Renderer
    {
        private readonly Dictionary<int, float> m_BlendShapeWeights = new Dictionary<int, float>();

        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        public Transform rootBone { get; set; }
        public SkinQuality quality { get; set; }
        public bool updateWhenOffscreen { get; set; }
        public bool skinnedMotionVectors { get; set; } = true;

        public float GetBlendShapeWeight(int index) => m_BlendShapeWeights.TryGetValue(index, out float w) ? w : 0f;
        public void SetBlendShapeWeight(int index, float value) => m_BlendShapeWeights[index] = value;
        /// <summary>
        /// Copies the shared mesh unposed: bones and blend-shape weights are ignored, while Unity
        /// bakes the skinned, deformed shape.
        /// </summary>
        public void BakeMesh(Mesh mesh)
        {
            mesh.Clear();
            if (sharedMesh == null) return;
            mesh.vertices = sharedMesh.vertices;
            mesh.normals = sharedMesh.normals;
            mesh.uv = sharedMesh.uv;
            mesh.subMeshCount = sharedMesh.subMeshCount;
            for (int i = 0; i < sharedMesh.subMeshCount; i++) mesh.SetIndices(sharedMesh.GetIndices(i), sharedMesh.GetTopology(i), i);
        }
    }
}

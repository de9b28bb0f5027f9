// Stand-in for the engine's VertexHelper (continued): the vertices it holds, read and replaced by index.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public partial class VertexHelper
    {
        private readonly List<UIVertex> m_Vertices = new List<UIVertex>();

        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = m_Vertices[i];
        public void SetUIVertex(UIVertex vertex, int i) => m_Vertices[i] = vertex;
    }
}

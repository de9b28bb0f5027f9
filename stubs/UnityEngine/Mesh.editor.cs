// Stand-in for the engine's Mesh: the list form of SetIndices and 32-bit colours.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Mesh
    {
        public void SetIndices(List<int> indices, MeshTopology topology, int submesh) => SetIndices(indices.ToArray(), topology, submesh);

        public void SetColors(Color32[] inColors)
        {
            var converted = new Color[inColors.Length];
            for (int i = 0; i < inColors.Length; i++) converted[i] = inColors[i];
            colors = converted;
        }
    }
}

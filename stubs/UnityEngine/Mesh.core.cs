// Stand-in for the engine's Mesh: UVs given with three components (the two-component UVs keep x and y).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Mesh
    {
        public void SetUVs(int channel, List<Vector3> uvs) => SetUVs(channel, uvs.Select(v => new Vector2(v.x, v.y)).ToList());
    }
}

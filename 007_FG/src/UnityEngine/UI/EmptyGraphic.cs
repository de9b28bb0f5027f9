/*
 * A Graphic that renders nothing, because its mesh is cleared on every rebuild.
 */
using UnityEngine;

namespace UnityEngine.UI
{
    public class EmptyGraphic : Graphic
    {
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }
    }
}

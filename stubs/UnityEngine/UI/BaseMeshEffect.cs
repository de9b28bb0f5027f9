// Stand-in for the engine's BaseMeshEffect: a UI component that rewrites the vertices of its graphic's mesh.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }
}

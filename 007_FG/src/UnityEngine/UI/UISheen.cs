/*
 * A mesh effect that writes extra per-vertex data for the material: uv1 holds each vertex position
 * divided by the rect size, and uv2.x holds a random offset drawn once per rebuild and shared by
 * every vertex.
 */
using UnityEngine;

namespace UnityEngine.UI
{
    [ExecuteAlways]
    [AddComponentMenu("UI/Effects/UI Sheen", 16)]
    public class UISheen : BaseMeshEffect
    {
        [SerializeField] private Vector2 _sheenOffsetRange = Vector2.one;

        protected UISheen() { }

        public override void ModifyMesh(VertexHelper vh)
        {
            UIVertex vertex = new UIVertex();
            float sheenOffset = Random.Range(_sheenOffsetRange.x, _sheenOffsetRange.y);
            var rect = GetComponent<RectTransform>();
            var rectHeight = rect.rect.height;

            for (int i = 0; i < vh.currentVertCount; i++)
            {
                vh.PopulateUIVertex(ref vertex, i);

                // Position over rect size: in a 200-by-50 rect, a vertex at (100,25) gets a uv1 of
                // (0.5,0.5).
                vertex.uv1 =  new Vector2(vertex.position.x / rect.rect.width, vertex.position.y / rectHeight);
                vertex.uv2 = new Vector2(sheenOffset, 0);
            
                vh.SetUIVertex(vertex, i);
            }
        }
    }
}

using UnityEngine;

namespace LevelEditor
{
    /// <summary>
    /// The rounded piece of a fillet: a cylinder laid along the shared edge of the two objects,
    /// sized by the construction's radius.
    /// </summary>
    public class LevelEditorFilletCylinder : MonoBehaviour
    {
        [SerializeField]
        private Renderer[] _renderers = null;

        public void Construct(LevelEditorFilletConstruction construction)
        {
            Vector3 edge = construction.SharedEdgeEnd - construction.SharedEdgeStart;
            transform.position = (construction.SharedEdgeStart + construction.SharedEdgeEnd) * 0.5f;
            if (edge.sqrMagnitude > 0f)
            {
                transform.rotation = Quaternion.LookRotation(edge, construction.Up);
            }

            float diameter = construction.Radius * 2f;
            transform.localScale = new Vector3(diameter, diameter, edge.magnitude);
        }

        public void SetMaterial(Material material)
        {
            if (_renderers == null)
            {
                return;
            }

            foreach (Renderer renderer in _renderers)
            {
                if (renderer != null)
                {
                    renderer.sharedMaterial = material;
                }
            }
        }

        /// <summary>Called by the owning fillet when it is destroyed: the cylinder goes with it.</summary>
        public void OnDestroy()
        {
            _renderers = null;
        }
    }
}

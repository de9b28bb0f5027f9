/*
 * Path ring prefab that exposes its list of connectors and can tint its path mesh.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Levels.FollowTheLine
{
    public class FollowTheLinePathRing : MonoBehaviour
    {
        [SerializeField] float _innerRadius;
        [SerializeField] float _outerRadius;

        [SerializeField] List<FollowTheLinePathConnector> _linkedConnectors;
        public List<FollowTheLinePathConnector> LinePathConnectors { get => _linkedConnectors; }

        [SerializeField] MeshRenderer _pathRenderer;
        private MaterialPropertyBlock _mpb;
        /// <summary>
        /// Looked up once per instance, so colour updates don't hash the property name every time.
        /// </summary>
        private readonly int ShaderColorId = Shader.PropertyToID("_Color");

        /// <summary>
        /// Falls back to the first MeshRenderer among the children when none is assigned. Reading
        /// the existing block before setting _Color keeps other per-renderer overrides, and the
        /// property block avoids creating a material copy per ring.
        /// </summary>
        public void UpdatePathColour(Color newColour)
        {
            if (_pathRenderer == null)
            {
                _pathRenderer = GetComponentInChildren<MeshRenderer>();
            }
            if (_mpb == null)
            {
                _mpb = new MaterialPropertyBlock();
            }

            _pathRenderer.GetPropertyBlock(_mpb);

            _mpb.SetColor(ShaderColorId, newColour);
            _pathRenderer.SetPropertyBlock(_mpb);
        }

        [SerializeField] float _gizmoScale = 0;
        [SerializeField] Vector3 _labelPosBuffer = new Vector3();
    }
}

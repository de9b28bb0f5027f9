using FG.Common;
using UnityEngine;

namespace FG.Common
{
    /// <summary>
    /// This class is responsible for generating a rail of the same size as the bollards, to be used when
    /// bollards are near other ones and don't need additional collision but just one so you can actually get
    /// around them at a reasonable speed and land somewhere reasonable.
    /// </summary>
    [ExecuteInEditMode]
    public class SpinningBollardsRailGenerator : COMMON_RuntimeCombinableMesh, IPropertyChangedCallback
    {
        /// <summary>
        /// The MeshFilter reference that composes the rail
        /// </summary>
        [SerializeField, OnValueChanged]
        private MeshFilter _railMeshFilter;

        /// <summary>
        /// Reference to the bollard component
        /// </summary>
        /// <remarks>
        /// This is probably the stupidest thing here,
        /// but with the way the bollards generate their mesh we need to wait a frame
        /// and it is a lot more stable to wait on these specific references
        /// </remarks>
        [SerializeField, OnValueChanged]
        private COMMON_SpinningBollards _bollards;

        /// <summary>
        /// The radius of the object covered by this rail
        /// </summary>
        private float _radius => _bollards.Radius;

        [SerializeField, OnValueChanged]
        private LightProbeProxyVolume _proxyVolume;

        /// <summary>
        /// The thickness of the rail mesh
        /// </summary>
        [SerializeField, OnValueChanged]
        [Min(0)]
        private float _thickness;

        /// <summary>
        /// The length of the bending of the rail in degrees
        /// </summary>
        [Min(0)]
        [OnValueChanged]
        [SerializeField]
        private float _phiSegLength;

        /// <summary>
        /// The amount of triangle subdivisions per 90 degrees created for this rail
        /// </summary>
        // 2 is the minimal necessary subdivisions for a basically infinitely thick wall.
        [SerializeField, OnValueChanged]
        [Min(2)]
        private uint _thetaSubdivisions;

        /// <summary>
        /// Any inspector change rebuilds the whole mesh.
        /// </summary>
        public void OnPropertyChanged()
        {
            GenerateMesh();
        }

        protected override void Awake()
        {
            // Built before the base Awake so the base class finds the finished rail mesh when it
            // runs.
            GenerateMesh();

            base.Awake();
        }

        /// <summary>
        /// Generate the mesh for this rail
        /// </summary>
        private void GenerateMesh()
        {
            // Falls back to the MeshFilter on this object when none is assigned.
            if (_railMeshFilter == null) _railMeshFilter = GetComponent<MeshFilter>();

            // Assigning mesh creates a new Mesh every rebuild; the radius comes from the bollards,
            // so _bollards must be set first.
            _railMeshFilter.mesh = HalfTorusMeshGenerator.BuildMesh(_radius, _thickness, _phiSegLength, _thetaSubdivisions);

            // Refreshed after the mesh swap so the light probe volume matches the new bounds.
            _proxyVolume.Update();
        }
    }
}

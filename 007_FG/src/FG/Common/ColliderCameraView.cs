using UnityEngine;

namespace FG.Common
{
    /// <summary>
    /// Use https://docs.unity3d.com/ScriptReference/MonoBehaviour.OnPostRender.html and https://docs.unity3d.com/ScriptReference/Object.FindObjectsOfType.html
    /// to post process the scene to highlight colliders in and see how the game sees the colliders,
    /// instead of having to manually manipulate the material of each collider
    /// </summary>
    public class ColliderCameraView : MonoBehaviour
    {
        /// <summary>
        /// Shared by every instance and loaded on first render, so the wireframe choice of
        /// whichever camera renders first wins for all cameras.
        /// </summary>
        private static Material _colliderMaterial;
        private const float _scaleOffset = 1.1f;
        private const string _defaultMaterial = "DebugColliderView";
        private const string _wireframeMaterial = "DebugColliderWireframeView";

        public bool UseWireframe;

        private void OnPostRender()
        {
            if (_colliderMaterial == null)
            {
                if (!UseWireframe)
                {
                    _colliderMaterial = Resources.Load<Material>(_defaultMaterial);
                }
                else
                {
                    _colliderMaterial = Resources.Load<Material>(_wireframeMaterial);
                }
            }

            // Every pass is set before drawing, so with several passes only the last one stays
            // active for the DrawMeshNow calls below.
            for (var i = 0; i < _colliderMaterial.passCount; i++)
            {
                _colliderMaterial.SetPass(i);
            }

            var colliders = FindObjectsOfType(typeof(Collider));
            foreach (var item in colliders)
            {
                if (item is not Collider c)
                    continue;

                // Triggers and disabled colliders are skipped, so only colliders that block
                // movement are drawn.
                if (c.isTrigger || !c.enabled)
                    continue;

                switch (item)
                {
                    case BoxCollider box:
                        Mesh bcMesh = Resources.GetBuiltinResource<Mesh>("Cube.fbx");
                        Transform bcTransform = box.transform;

                        Quaternion bcQuat = bcTransform.rotation;
                        // The built-in cube is one unit per side, so box size times lossy scale
                        // gives its world extent; a size of (2,1,2) under a scale of 3 draws a
                        // 6x3x6 box.
                        Vector3 bcscale = Vector3.Scale(box.size, bcTransform.lossyScale);
                        Vector3 bcPos = box.transform.TransformPoint(box.center);

                        // The 1.1 factor draws each shape slightly larger than its collider so the
                        // overlay is not hidden inside the rendered geometry.
                        Matrix4x4 bcMatrix = Matrix4x4.TRS(bcPos, bcQuat, bcscale * _scaleOffset);
                        Graphics.DrawMeshNow(bcMesh, bcMatrix);
                        break;

                    case SphereCollider sphere:
                        Mesh scMesh = Resources.GetBuiltinResource<Mesh>("Sphere.fbx");
                        Transform scTransform = sphere.transform;

                        Quaternion scQuat = scTransform.rotation;
                        float radius = sphere.radius;

                        // The built-in sphere is one unit across, so the diameter is used as the
                        // full scale to match the collider's world size.
                        Vector3 scscale = Vector3.Scale(new Vector3(radius * 2f, radius * 2f, radius * 2f), scTransform.lossyScale);
                        Vector3 scPos = scTransform.TransformPoint(sphere.center);

                        Matrix4x4 scMatrix = Matrix4x4.TRS(scPos, scQuat, scscale * _scaleOffset);
                        Graphics.DrawMeshNow(scMesh, scMatrix);
                        break;

                    case CapsuleCollider capsule:
                        Mesh ccMesh = Resources.GetBuiltinResource<Mesh>("Cylinder.fbx");
                        Transform ccTransform = capsule.transform;

                        float ccRadius = capsule.radius;
                        // A cylinder stands in for the capsule's straight section only; a height
                        // of 4 and a radius of 1 give a half height of 1, and the end caps are not
                        // drawn.
                        float halfHeight = (capsule.height - ccRadius * 2f) / 2f;

                        Vector3 ccScale = Vector3.Scale(new Vector3(ccRadius * 2f, halfHeight, ccRadius * 2f), ccTransform.lossyScale);
                        Matrix4x4 ccMatrix = Matrix4x4.TRS(capsule.transform.TransformPoint(capsule.center), ccTransform.rotation, ccScale * _scaleOffset);

                        Graphics.DrawMeshNow(ccMesh, ccMatrix);
                        break;

                    case MeshCollider meshCollider:
                        Mesh mcMesh = meshCollider.sharedMesh;
                        if (mcMesh != null)
                        {
                            // Mesh colliders use the transform's full matrix without the 1.1
                            // factor, so they draw at their exact size.
                            Graphics.DrawMeshNow(mcMesh, meshCollider.transform.localToWorldMatrix);
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Clearing the static here makes the next instance reload the material.
        /// </summary>
        private void OnDestroy()
        {
            // When we stop the game, the material will be deallocated, but remains not null, so references will be broken.
            // Hence set it null to load it again, next time the game starts.
            _colliderMaterial = null;
        }
    }
}

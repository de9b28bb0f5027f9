// Stand-in for the engine's Camera: the projection settings and the point conversions between world, viewport and
// screen are worked out for real (perspective or orthographic); nothing is rendered.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    [System.Flags] public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }

    public partial class Camera : Behaviour
    {
        public delegate void CameraCallback(Camera cam);
        public static CameraCallback onPreCull;
        public static CameraCallback onPreRender;
        public static CameraCallback onPostRender;

        private static readonly List<Camera> s_Enabled = new List<Camera>();
        private readonly Dictionary<CameraEvent, List<CommandBuffer>> m_Buffers = new Dictionary<CameraEvent, List<CommandBuffer>>();
        private Matrix4x4? m_WorldToCamera, m_Projection;

        internal override void OnEnabled() { base.OnEnabled(); if (!s_Enabled.Contains(this)) s_Enabled.Add(this); }
        internal override void OnDisabled() { base.OnDisabled(); s_Enabled.Remove(this); }

        public static Camera main => s_Enabled.Find(c => c && c.CompareTag("MainCamera"));
        /// <summary>
        /// Always null, unlike Unity, which gives the camera currently rendering.
        /// </summary>
        public static Camera current => null;
        public static Camera[] allCameras => s_Enabled.FindAll(c => c).ToArray();
        public static int allCamerasCount => s_Enabled.Count;

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public int eventMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public DepthTextureMode depthTextureMode { get; set; }
        public bool useOcclusionCulling { get; set; } = true;
        public bool allowHDR { get; set; } = true;
        public bool allowMSAA { get; set; } = true;
        public float[] layerCullDistances { get; set; } = new float[32];
        public bool layerCullSpherical { get; set; }
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public Rect pixelRect
        {
            get => new Rect(rect.x * ScreenWidth, rect.y * ScreenHeight, rect.width * ScreenWidth, rect.height * ScreenHeight);
            set => rect = new Rect(value.x / ScreenWidth, value.y / ScreenHeight, value.width / ScreenWidth, value.height / ScreenHeight);
        }
        private float ScreenWidth => targetTexture != null ? targetTexture.width : Screen.width;
        private float ScreenHeight => targetTexture != null ? targetTexture.height : Screen.height;
        public int pixelWidth => (int)pixelRect.width;
        public int pixelHeight => (int)pixelRect.height;
        /// <summary>
        /// Fixed unless set, unlike Unity, which by default follows the aspect ratio of the screen
        /// or target texture.
        /// </summary>
        public float aspect { get; set; } = 16f / 9f;

        public Matrix4x4 worldToCameraMatrix
        {
            get => m_WorldToCamera ?? Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * transform.worldToLocalMatrix;
            set => m_WorldToCamera = value;
        }
        public Matrix4x4 cameraToWorldMatrix => worldToCameraMatrix.inverse;
        public void ResetWorldToCameraMatrix() => m_WorldToCamera = null;
        public Matrix4x4 projectionMatrix
        {
            get => m_Projection ?? (orthographic
                ? Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane)
                : Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane));
            set => m_Projection = value;
        }
        public void ResetProjectionMatrix() => m_Projection = null;

        /// <summary>
        /// Worked from fieldOfView or orthographicSize and the transform, not from projectionMatrix
        /// or worldToCameraMatrix, so a matrix set through those has no effect on these
        /// conversions, unlike in Unity.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 v = transform.InverseTransformPoint(position);
            float halfH = orthographic ? orthographicSize : v.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfW = halfH * aspect;
            if (halfH == 0f) return new Vector3(0.5f, 0.5f, v.z);
            return new Vector3(0.5f + v.x / (2f * halfW), 0.5f + v.y / (2f * halfH), v.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfH = orthographic ? orthographicSize : position.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfW = halfH * aspect;
            return transform.TransformPoint(new Vector3((position.x - 0.5f) * 2f * halfW, (position.y - 0.5f) * 2f * halfH, position.z));
        }
        public Vector3 ViewportToScreenPoint(Vector3 position) { Rect r = pixelRect; return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z); }
        public Vector3 ScreenToViewportPoint(Vector3 position) { Rect r = pixelRect; return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z); }
        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));
        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 origin = orthographic ? near : transform.position;
            return new Ray(origin, orthographic ? transform.forward : near - origin);
        }
        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));

        public void AddCommandBuffer(CameraEvent evt, CommandBuffer buffer)
        {
            if (!m_Buffers.TryGetValue(evt, out var list)) m_Buffers[evt] = list = new List<CommandBuffer>();
            list.Add(buffer);
        }
        public void RemoveCommandBuffer(CameraEvent evt, CommandBuffer buffer) { if (m_Buffers.TryGetValue(evt, out var list)) list.Remove(buffer); }
        public void RemoveCommandBuffers(CameraEvent evt) => m_Buffers.Remove(evt);
        public void RemoveAllCommandBuffers() => m_Buffers.Clear();
        public CommandBuffer[] GetCommandBuffers(CameraEvent evt) => m_Buffers.TryGetValue(evt, out var list) ? list.ToArray() : new CommandBuffer[0];
        public int commandBufferCount { get { int n = 0; foreach (var l in m_Buffers.Values) n += l.Count; return n; } }

        /// <summary>
        /// Does nothing, so added command buffers are stored but never run, unlike Unity, which
        /// renders the camera at once.
        /// </summary>
        public void Render() { }
        /// <summary>
        /// Only the settings listed are copied; depthTextureMode, HDR, MSAA, occlusion culling,
        /// layer cull distances, eventMask and matrix overrides are not, where Unity copies all
        /// camera settings.
        /// </summary>
        public void CopyFrom(Camera other)
        {
            fieldOfView = other.fieldOfView; nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane;
            orthographic = other.orthographic; orthographicSize = other.orthographicSize; depth = other.depth;
            cullingMask = other.cullingMask; clearFlags = other.clearFlags; backgroundColor = other.backgroundColor;
            rect = other.rect; aspect = other.aspect; targetTexture = other.targetTexture;
            transform.SetPositionAndRotation(other.transform.position, other.transform.rotation);
        }
    }
}

using System;
using System.Runtime.Serialization;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;
using Albenia.Framework.ExtensionMethods;
using static Albenia.Framework.DebugDrawThreeJs;
using DebugDraw = Albenia.Framework.DebugDraw;

namespace LevelEditor
{
    /// <summary>
    /// Implementation of LevelEditorSnappableBase which represents a quad.
    /// At design-time this is visualised as a translucent, coloured, rounded plane.
    /// </summary>
    public class LevelEditorSnappablePlane : LevelEditorSnappableBase
    {
        /// <summary>
        /// Cached parameters and geometry of the rounded box used for the designer visualisation.
        /// </summary>
        private float _roundedBoxRadius;
        private float _roundedBoxWidth;
        private float _roundedBoxHeight;
        private Mesh _roundedBoxMesh;
        private Vector3[] _roundedBoxVerts;
        private int[] _roundedBoxTris;

        /// <summary>
        /// Runtime region used for visualising and snapping.
        /// </summary>
        private Runtime _runtime;

        /// <summary>
        /// Whether the runtime internals are up to date.
        /// </summary>
        private bool _runtimeValid;

        /// <summary>
        /// Width dimension in local space.
        /// </summary>
        public float Width
        {
            get => _width;
            set
            {
                // Only a meaningful change invalidates, so tiny float noise from serialisation or
                // the inspector does not force the corners to be rebuilt.
                if (!Mathf.Approximately(_width, value))
                {
                    _width = value;
                    InvalidateRuntime();
                }
            }
        }

        [DataMember]
        [SerializeField]
        [Range(0.01f, 100.0f)]
        private float _width = 6.0f;

        /// <summary>
        /// Height dimension in local space
        /// </summary>
        public float Height
        {
            get => _height;
            set
            {
                if (!Mathf.Approximately(_height, value))
                {
                    _height = value;
                    InvalidateRuntime();
                }
            }
        }

        [Range(0.01f, 100.0f)]
        [DataMember]
        [SerializeField]
        private float _height = 2.0f;

        /// <summary>
        /// World-space position of the four corners of the quad.
        /// </summary>
        public Vector3[] Corners
        {
            get
            {
                // Refreshes the world-space corners before returning them, so callers always get
                // positions that match the current transform and size.
                UpdateRuntime();
                return _runtime.Corners;
            }
        }

        /// <summary>
        /// Set of quads to debug draw.
        /// This is only here for debugging - likely to change/be removed once snapping is working
        /// </summary>
        public Vector3[] DebugDrawCorners => _runtime.Corners;

        /// <summary>
        /// Makes sure the runtime has been initialised properly
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            // Corners reads the runtime's corner array, so Initialise must run before the first
            // Update or read of Corners.
            _runtime.Initialise();
        }

        /// <summary>
        /// Makes sure the runtime is re-evaluated every frame while the object is enabled.
        /// </summary>
        protected override void Update()
        {
            base.Update();

            // The transform can move without the Width or Height setters running, so the corners
            // are marked stale once per frame and rebuilt lazily on the next read of Corners.
            InvalidateRuntime();
        }

        /// <summary>
        /// Runtime internals are no longer up to date.
        /// We defer re-evaluating until absolutely required.
        /// </summary>
        protected void InvalidateRuntime()
        {
            _runtimeValid = false;
        }

        /// <summary>
        ///  Runtime internals might have changed since last time we needed to work them out.
        ///  Do the work required if the information is as out-of-date as it needs to be.
        ///  If runtime has had to be re-evaluated given current valid flag, flag as now valid.
        /// </summary>
        /// <returns>True if runtime needed to be updated</returns>
        protected virtual bool UpdateRuntime()
        {
            // The shape is re-evaluated at most once per invalidation, so several reads of Corners
            // in the same frame share one transform-to-corner calculation.
            var hadToUpdate = false;
            if (!_runtimeValid)
            {
                // Runtime.Update compares against its own cached width, height, position and
                // rotation, so it can still return false here when nothing has actually moved.
                hadToUpdate = _runtime.Update(transform, _width, _height);
                // Marked valid even when Runtime.Update found nothing to change, so later reads
                // skip the comparison until the next InvalidateRuntime.
                _runtimeValid = true;
            }

            return hadToUpdate;
        }

        /// <summary>
        /// Draw the snappable quad
        /// </summary>
        private void OnRenderObject()
        {
            // Any visualisation value without a case here throws, so adding a new Visualisation
            // member means adding a case to this switch.
            switch (_settings.CurrentVisualisation)
            {
                default:
                    throw new ArgumentOutOfRangeException();

                case LevelEditorSnappableSettings.Visualisation.Off:
                    break;

                case LevelEditorSnappableSettings.Visualisation.Artist:
                {
                    var trans = transform;
                    var pos = trans.position;
                    
                    var points = Corners;
                    DebugDraw.DrawPolyLine(Matrix4x4.identity, points, true, VisualColour);

                    // The normal comes from the winding of corners 0, 1 and 2. With the unit
                    // quad's corner order, this points along the transform's local Z axis.
                    var normal = Vector3.Normalize(Vector3.Cross(points[1] - points[0], points[2] - points[0]));
                    DrawArrow(pos, pos + (_settings.ApplyMagnetismScaleToVisuals ? ScaledRange : Range) * normal, ArrowColour);
                }
                    break;

                case LevelEditorSnappableSettings.Visualisation.Designer:
                {
                    var trans = transform;
                    var pos = trans.position;
                    
                    var points = Corners;

                    var range = _settings.ApplyMagnetismScaleToVisuals ? ScaledRange : Range;
                    // The rounded box mesh is rebuilt only when the range or dimensions change,
                    // because generating it is too costly to do every frame.
                    if (Helpers.IsNull(_roundedBoxMesh) ||
                        !Mathf.Approximately(_roundedBoxRadius, range) ||
                        !Mathf.Approximately(_roundedBoxWidth, Width) ||
                        !Mathf.Approximately(_roundedBoxHeight, Height))
                    {
                        // The previous mesh is destroyed before the reference is replaced, so each
                        // rebuild does not leave an orphaned Mesh object behind.
                        Helpers.SafeDestroy(_roundedBoxMesh);
                        
                        _roundedBoxRadius = range; 
                        _roundedBoxWidth = Width;
                        _roundedBoxHeight = Height;
                        // Each dimension is padded by the range. For example, width 6 and range 1
                        // give a 7 by 3 box with depth 2 and corner radius 1 for the default 6 by
                        // 2 quad.
                        _roundedBoxMesh = RoundedBoxGeometry(_roundedBoxWidth + _roundedBoxRadius,
                            _roundedBoxHeight + _roundedBoxRadius, 2.0f * _roundedBoxRadius, 2, _roundedBoxRadius);
                        // Vertices and triangles are copied out once here, because Mesh.vertices
                        // and Mesh.triangles return new arrays on each access.
                        _roundedBoxVerts = _roundedBoxMesh.vertices;
                        _roundedBoxTris = _roundedBoxMesh.triangles;
                    }

                    // Unit scale is used because width and height are already baked into the mesh;
                    // applying the transform's scale as well would double them.
                    var matrix = Matrix4x4.TRS(pos, trans.rotation, Vector3.one);
                    DebugDraw.DrawTriMesh(matrix, _roundedBoxVerts, _roundedBoxTris, VisualColour);

                    var normal = Vector3.Normalize(Vector3.Cross(points[1] - points[0], points[2] - points[0]));
                    DrawArrow(pos, pos + (_settings.ApplyMagnetismScaleToVisuals ? ScaledRange : Range) * normal, ArrowColour);

                    var stickyRange = _settings.ApplyMagnetismScaleToVisuals ? ScaledStickyRange : StickyRange;
                    // Very small sticky ranges are skipped so that no circle is drawn when
                    // stickiness is effectively off.
                    if (stickyRange > Mathf.Epsilon)
                    {
                        DebugDraw.DrawCircle(pos, normal, stickyRange, StickyColour);
                    }
                }
                    break;

                case LevelEditorSnappableSettings.Visualisation.Fillets:
                    break;
            }
        }

        /// <summary>
        /// Determines best points in local space to use for visualsing/attached at when snapping.
        /// </summary>
        /// <param name="socket">What we're attempting to snap to</param>
        /// <param name="plugPos">Resulting point on this which should be used for snapping</param>
        /// <param name="socketPos">Resulting point on socket which should be used for snapping</param>
        protected override void CalculatePositions(LevelEditorSnappableBase socket, out Vector3 plugPos, out Vector3 socketPos)
        {
            // Only the four known shape types are handled; any other socket type reaches the throw
            // below.
            switch (socket)
            {
                case LevelEditorSnappablePoint _:
                case LevelEditorSnappableDirectionalPoint _:
                    socketPos = socket.transform.position;
                    // Points have no extent, so the socket position is the point itself and only
                    // the plane side needs a closest-point search.
                    plugPos = GeomUtils.ClosestPointInFaceToPoint(Corners, socketPos);
                    return;

                case LevelEditorSnappableBar bar:
                    // Note the out order: the first result is on the bar (the socket) and the
                    // second is on this face (the plug).
                    GeomUtils.ClosestPointsOnLineSegmentAndFace(bar.StartPos, bar.EndPos, Corners, out socketPos, out plugPos);
                    return;

                case LevelEditorSnappablePlane plane:
                    CalculatePositionsPlanePlane(this, plane, out plugPos, out socketPos);
                    return;
            }

            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Helper function to determine best points in local space to use for visualsing/attached at when snapping.
        /// </summary>
        /// <param name="plug">Instance which will be snapped to socket</param>
        /// <param name="socket">Instance to which will be plugged into</param>
        /// <param name="plugPos">Resulting point on this which should be used for snapping</param>
        /// <param name="socketPos">Resulting point on socket which should be used for snapping</param>
        private void CalculatePositionsPlanePlane(LevelEditorSnappablePlane plug, LevelEditorSnappablePlane socket, out Vector3 plugPos, out Vector3 socketPos)
        {
            // If either plane is null, both outputs stay at the origin.
            plugPos = socketPos = Vector3.zero;
            if (plug.IsNotNull() && socket.IsNotNull())
            {
                Vector3[] plugVerts = plug.Corners;
                Vector3[] socketVerts = socket.Corners;
                // Each quad is split into two triangles along its 0-2 diagonal: corners 0, 1, 2
                // and corners 0, 2, 3. This covers the whole quad without overlap.
                _triA[0] = plugVerts[0];
                _triA[1] = plugVerts[1];
                _triA[2] = plugVerts[2];
                _triB[0] = plugVerts[0];
                _triB[1] = plugVerts[2];
                _triB[2] = plugVerts[3];
                _triC[0] = socketVerts[0];
                _triC[1] = socketVerts[1];
                _triC[2] = socketVerts[2];
                _triD[0] = socketVerts[0];
                _triD[1] = socketVerts[2];
                _triD[2] = socketVerts[3];

                // Four triangle-pair tests cover every combination. The search stops early once a
                // touching pair is found, since no pair can be closer than zero.
                var minDist = float.MaxValue;
                CheckDelta(_triA, _triC, ref plugPos, ref socketPos, ref minDist);
                if (Mathf.Approximately(minDist, 0.0f)) return;
                CheckDelta(_triA, _triD, ref plugPos, ref socketPos, ref minDist);
                if (Mathf.Approximately(minDist, 0.0f)) return;
                CheckDelta(_triB, _triC, ref plugPos, ref socketPos, ref minDist);
                if (Mathf.Approximately(minDist, 0.0f)) return;
                CheckDelta(_triB, _triD, ref plugPos, ref socketPos, ref minDist);
            }
        }

        /// <summary>
        /// These are shared static scratch buffers. They avoid a new allocation on every call, but
        /// they are not safe to use from more than one thread at once.
        /// </summary>
        private static readonly Vector3[] _triA = new Vector3[3];
        private static readonly Vector3[] _triB = new Vector3[3];
        private static readonly Vector3[] _triC = new Vector3[3];
        private static readonly Vector3[] _triD = new Vector3[3];

        internal static void CheckDelta(Vector3[] abc, Vector3[] def,
            ref Vector3 bestPlug, ref Vector3 bestSocket, ref float minDist)
        {
            // This returns the separation distance between the two triangles and the closest point
            // on each.
            var distance = GeomUtils.ClosestPointsOnTwoTriangles(abc, def, out var nearestSaysClosestPointOnAbc, out var nearestSaysClosestPointOnDef);
            if (Mathf.Approximately(distance, 0.0f))
            {
                // When the triangles touch, both outputs are set to the same contact point so plug
                // and socket positions agree exactly.
                nearestSaysClosestPointOnAbc = nearestSaysClosestPointOnDef;
            }

            // A strict less-than means the first pair found wins any tie.
            if (distance < minDist)
            {
                minDist = distance;
                bestPlug = nearestSaysClosestPointOnAbc;
                bestSocket = nearestSaysClosestPointOnDef;
            }
        }

        /// <summary>
        /// The actual runtime region that we will visualise in-editor as a quad and use for snapping.
        /// </summary>
        private struct Runtime
        {
            /// <summary>
            /// World-space position of the four corners of the quad.
            /// </summary>
            public Vector3[] Corners
            {
                get
                {
                    GDbg.assert(_corners != null, $"{nameof(LevelEditorSnappablePlane)}.{nameof(Runtime)}.{nameof(Corners)}.get - {nameof(_corners)} is null");
                    return _corners;
                }
            }
            private Vector3[] _corners;

            /// <summary>
            /// Verts representing a unit quad in the X-Y plane centred at (0, 0, 0) and ranging from -0.5 to 0.5 in X and Y.
            /// Facing along Z AXIS.
            /// This can be scaled and rotated into any quad.
            /// </summary>
            private static Vector3[] _quadVerts;

            /// <summary>
            /// Current width of the quad
            /// </summary>
            private float _width;

            /// <summary>
            /// Current height of the quad
            /// </summary>
            private float _height;

            /// <summary>
            /// Current position in world-space of the quad
            /// </summary>
            private Vector3 _position;

            /// <summary>
            /// Current orientation (world-space) of the quad.
            /// </summary>
            private Quaternion _rotation;

            /// <summary>
            /// To be called once the monobehaviour is awake
            /// </summary>
            public void Initialise()
            {
                // The unit quad corners are shared by all instances and created only once. They
                // wind top-left, bottom-left, bottom-right, top-right.
                _quadVerts ??= new[]
                {
                    new Vector3(-0.5f, 0.5f, 0.0f),
                    new Vector3(-0.5f, -0.5f, 0.0f),
                    new Vector3(0.5f, -0.5f, 0.0f),
                    new Vector3(0.5f, 0.5f, 0.0f)
                };

                // Each instance gets its own corner array sized to match the unit quad, because
                // the struct copies share nothing else.
                _corners = new Vector3[_quadVerts.Length];
            }

            /// <summary>
            /// Check all required runtime state is up to date
            /// </summary>
            /// <param name="transform">Current transform</param>
            /// <param name="width">Current width of quad</param>
            /// <param name="height">Current height of quad</param>
            public bool Update(Transform transform, float width, float height)
            {
                var pos = transform.position;
                var rot = transform.rotation;

                // Rotation uses Quaternion's != operator, which already tolerates tiny
                // differences, so it needs no separate Approximately check.
                if (!Mathf.Approximately(_width, width) ||
                    !Mathf.Approximately(_height, height) ||
                    !_position.Approximately(pos) ||
                    _rotation != rot)
                {
                    _width = width;
                    _height = height;
                    _position = pos;
                    _rotation = rot;

                    // Width and height scale the unit quad's X and Y. Z scale is 1, but Z is
                    // always 0 on the quad, so the Z scale has no effect. For example, a 6 by 2
                    // quad at the origin has corners at plus or minus 3 in X and plus or minus 1
                    // in Y.
                    var matrix = Matrix4x4.TRS(_position, _rotation, new Vector3(_width, _height, 1.0f));
                    for (var i = 0; i < _quadVerts.Length; ++i)
                    {
                        _corners[i] = matrix.MultiplyPoint(_quadVerts[i]);
                    }

                    return true;
                }

                return false;
            }
        }
    }
}

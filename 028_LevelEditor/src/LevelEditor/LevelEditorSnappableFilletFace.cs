/*
 * Lets a four-cornered snappable plane take part in fillets. It decides whether two such faces
 * have a pair of edges that can be joined, where they snap together, and which fillet construction
 * describes the join. Per-edge direction, across vector and radius are derived from the base
 * class's Corners into the Runtime cache, which is refreshed through UpdateRuntime whenever the
 * Radii, EdgeDirection or Across properties are read. Snapping, fillet eligibility and
 * construction all rely on EdgesCompatible, which checks the radii, opposing edge directions and a
 * rotation-step angle window, and last runs an oriented-box collision and map-bounds check. The
 * nested FilletFaceConstruction picks the closest compatible edge pair, ranks itself with a
 * metric, and writes or reads versioned data schemas. Its nested prevent record stores an edge
 * pair that LevelEditorFillet.IsPrevented is asked about in CompatibleWith, CanFillet and
 * CalculateMiddlePositions.
 */
using System;
using FG.Common.LevelEditor;
using FG.Common.LevelEditor.Serialization;
using FG.Common.Fraggle;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;
using Albenia.Framework.ExtensionMethods;
using ScriptableObjects;

namespace LevelEditor
{
    using FG.Common.LevelEditor;
    using FG.Common.LevelEditor.Serialization;
    using Albenia.Framework;
    using UnityEngine;

    /// <summary>
    /// Edges are numbered 0 to 3, and edge i runs from Corners[i] to Corners[(i + 1) % 4]. Every
    /// per-edge array, and every edge index passed between methods or stored in constructions and
    /// prevent records, uses this numbering.
    /// </summary>
    public class LevelEditorSnappableFilletFace : LevelEditorSnappablePlane, ILevelEditorFilletable
    {
        /// <summary>
        /// Per-edge cache filled from the four corners. The getters assert that Initialise has run,
        /// so reading Radii, Direction or Across before Awake has initialised the struct trips the
        /// assertion.
        /// </summary>
        private struct Runtime
        {
            private float[] _radii;
            private Vector3[]    _direction;
            private Vector3[]    _across;

            // ReSharper disable UnusedMember.Local
            public float[]   Radii         { get { GDbg.assert(_radii != null,   "LevelEditorSnappableFilletFace.Runtime.Radii.get - _radii is null");   return _radii; } }
            public Vector3[] Direction     { get { GDbg.assert(_direction != null, "LevelEditorSnappableFilletFace.Runtime.Direction.get - _direction is null"); return _direction; } }
            public Vector3[] Across         { get { GDbg.assert(_across != null,  "LevelEditorSnappableFilletFace.Runtime.Across.get - _across is null");  return _across; } }
            // ReSharper restore UnusedMember.Local

            public void Initialise()
            {
                // The three arrays are allocated once here and then overwritten element by element
                // in Update, so the array references handed out by the getters stay the same
                // across refreshes.
                _radii = new float[_NumEdges];
                _direction = new Vector3[_NumEdges];
                _across = new Vector3[_NumEdges];
            }

            /// <summary>
            /// Expects at least four corners, with consecutive entries forming the edges. For edge
            /// i, Direction is the unit vector from corner i to corner i+1. Across and Radii come
            /// from the following edge, corner i+1 to corner i+2: its unit direction and its
            /// length. Example: corners (0,0,0), (2,0,0), (2,0,1), (0,0,1) give edge 0 a Direction
            /// of (1,0,0), an Across of (0,0,1) and a radius of 1.
            /// </summary>
            public void Update(Vector3[] corners)
            {
                for (int i = 0; i < _NumEdges; ++i)
                {
                    // The indexes wrap with % _NumEdges, so edge 3 uses corners 3, 0 and 1.
                    int i1 = (i + 1) % _NumEdges;
                    int i2 = (i + 2) % _NumEdges;

                    // The out parameter receives the length of the next edge before normalisation.
                    // That length becomes the edge's radius, so the radius of edge i is the width
                    // of the face measured along edge i+1.
                    _across[i] = Vector3Extensions.normalized(corners[i2] - corners[i1], out var radius);
                    _radii[i] = radius;

                    _direction[i] = (corners[i1] - corners[i]).normalized;
                }
            }
        }

        /// <summary>
        /// The face is treated as a quadrilateral; every loop and modulo wrap-around in this class
        /// assumes four corners.
        /// </summary>
        private const int _NumEdges = 4;
        /// <summary>
        /// Tolerance passed to MathfExtensions.Approximately when EdgesCompatible compares the
        /// radii of the two candidate edges.
        /// </summary>
        private const float _RadiusApproxRange = 0.5f;

        /// <summary>
        /// Written as the construction type by FilletFaceConstruction and by its prevent record, so
        /// their data schemas carry this construction kind.
        /// </summary>
        public const int ConstructionTypeFilletFace = 1;

        /// <summary>
        /// Half of PlaceableObjectRotationHandler.RotationSteps, read once at type initialisation
        /// and compared with angles in degrees by EdgesCompatible. With a step of 15, for instance,
        /// the across vectors must differ by strictly more than 7.5 and strictly less than 172.5
        /// degrees.
        /// </summary>
        private static readonly float _halfRotationStepSize = PlaceableObjectRotationHandler.RotationSteps * 0.5f;

        // debug data members  ===============================================================================================
        [SerializeField] int _debugDrawEdge = -1;

        /// <summary>
        /// Bit set of DebugDrawFlags that selects what _OnRenderObjectEdge draws; by default only
        /// the edge directions are drawn.
        /// </summary>
        [SerializeField] DebugDrawFlags _debugDrawFlags = DebugDrawFlags.ShowEdgeDirections;

        [Flags] private enum DebugDrawFlags
        {
            ShowEdgeDirections = 1 << 0,
            ShowEdgeAxes = 1 << 1,
            ShowEdgeAcross = 1 << 2,
            ShowTransformAxes = 1 << 3
        }
        // debug data members  ===============================================================================================

        static readonly Color[] _debugColours = { Color.cyan, new Color(1.0f, 0.5f, 0.0f), Color.magenta, Color.white };

        /// <summary>
        /// Read in this class only through the Radii, EdgeDirection and Across properties below,
        /// which refresh it first.
        /// </summary>
        private Runtime _runtime;

        /// <summary>
        /// Each read calls UpdateRuntime, which rebuilds the cache from Corners only when
        /// base.UpdateRuntime returns true. Callers can therefore read these properties without
        /// arranging a refresh themselves.
        /// </summary>
        private float[]                 Radii       { get { UpdateRuntime(); return _runtime.Radii; } }
        private Vector3[]               EdgeDirection { get { UpdateRuntime(); return _runtime.Direction; } }
        private Vector3[]               Across      { get { UpdateRuntime(); return _runtime.Across; } }

        /// <summary>
        /// Copied from LevelEditorManager in Awake and used by CheckMapBounds. A later change to
        /// the manager's bounds is not seen by a face that is already awake.
        /// </summary>
        private Bounds _mapPlacementBounds;
        /// <summary>
        /// Explicit interface property with plain storage; nothing in this class reads or writes
        /// it.
        /// </summary>
        int ILevelEditorFilletable.Id { get; set; }

        /// <summary>
        /// The Runtime arrays must exist before any property getter runs, so Initialise follows
        /// base.Awake here. The map placement bounds are captured at the same point.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            _runtime.Initialise();
            _mapPlacementBounds = FG.Common.LevelEditorManager.Instance.MapPlacementBounds;
        }
        
        /// <summary>
        /// Interface entry point that makes the same single InvalidateRuntime call as
        /// SyncTransform.
        /// </summary>
        void ILevelEditorFilletable.Initialise()
        {
            InvalidateRuntime();
        }

        /// <summary>
        /// public forwarding function to invalidate this fillet after it has had its `PlaceableObject.SyncTransform()` called.
        /// </summary>
        public void SyncTransform()
        {
            InvalidateRuntime();
        }

        /// <summary>
        /// Keeps the per-edge cache in step with Corners. The cache is rebuilt only when the base
        /// refresh reports true, and that same result is passed back to the caller.
        /// </summary>
        protected override bool UpdateRuntime()
        {
            if (base.UpdateRuntime())
            {
                _runtime.Update(Corners);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Snapping compatibility. Returns true as soon as one of the 16 (this edge, socket edge)
        /// pairs is not prevented and passes EdgesCompatible. A socket that is not a fillet face
        /// gives false.
        /// </summary>
        private protected override bool CompatibleWith(LevelEditorSnappableBase socket)
        {
            if (socket is LevelEditorSnappableFilletFace filletFace && filletFace.IsNotNull())
            {
                // A single prevent record is reused for every pair. SetEdgeIndices resets its
                // indices before each IsPrevented query, so the loop allocates only once.
                var filletConstruction = new FilletFaceConstruction.FilletFaceConstructionFilletPrevent();

                for (int i = 0; i < _NumEdges; ++i)
                {
                    for (int j = 0; j < _NumEdges; ++j)
                    {
                        // Indices are passed as (this edge, socket edge), the same A-then-B order
                        // that a FilletFaceConstruction stores in its prevent record.
                        if (LevelEditorFillet.IsPrevented(this, filletFace, filletConstruction.SetEdgeIndices(i, j)))
                        {
                            continue;
                        }
                        if (EdgesCompatible(i, filletFace, j))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The pair test shared by CompatibleWith, CalculatePositions, CanFillet,
        /// CalculateMiddlePositions and the constructions. The checks run cheapest first: radius
        /// match, opposing edge directions, the rotation-step angle window, and only then the
        /// physics overlap and map-bounds test in CheckCollisionsAndMapBounds. The first stage that
        /// fails returns false.
        /// </summary>
        private bool EdgesCompatible(int edgeIndex, LevelEditorSnappableFilletFace other, int edgeIndexOther)
        {
            // test that radiuses are approximately equal
            if (! MathfExtensions.Approximately(Radii[edgeIndex], other.Radii[edgeIndexOther], _RadiusApproxRange))
            {
                return false;
            }

            // test that we have two edges that face in opposite directions
            Vector3 e2 = other.EdgeDirection[edgeIndexOther];
            if (EdgeDirection[edgeIndex].Opposite(e2))
            {
                // test that we can satisfy rotation step
                var signedAngle = Vector3.SignedAngle(other.Across[edgeIndexOther], Across[edgeIndex], e2);

                // The signed angle from the other face's across vector to this face's across
                // vector, measured about the other edge's direction, must lie strictly between the
                // half step and 180 minus the half step. Angles within a half step of 0 or 180
                // fail, as do all negative angles, so the result depends on which face is this and
                // which is other.
                if ((signedAngle > _halfRotationStepSize) &&
                    (signedAngle < (180.0f - _halfRotationStepSize)))
                {
                    // test collision and map bounds
                    return CheckCollisionsAndMapBounds(this, edgeIndex, other, edgeIndexOther);
                }
            }

            return false;
        }

        /// <summary>
        /// Shared by every instance. It starts with four slots, and CheckBoxCollisions replaces it
        /// with a larger array whenever a query fills it, so its size only grows.
        /// </summary>
        static Collider[] _boxCollisionResults = new Collider[_BoxCollisionResultsInitialSize];
        
        private const int _BoxCollisionResultsInitialSize = 4;
        private const int _BoxCollisionResultsGrowRate = 4;

        private bool CheckBoxCollisions(Vector3 center, Vector3 halfExtents, Quaternion orientation, LevelEditorSnappableFilletFace a, LevelEditorSnappableFilletFace b)
        {
            // Starting at -1 keeps the first pass from growing the buffer. The query then repeats
            // while the result count equals the buffer length, because a full buffer may mean that
            // hits were dropped. Example: with four slots and six overlapping colliders, the first
            // query returns 4, the buffer grows to 8, and the second query returns 6 and ends the
            // loop.
            int numResults = -1;

            do
            {
                if (numResults == _boxCollisionResults.Length)
                {
                    _boxCollisionResults = new Collider[_boxCollisionResults.Length + _BoxCollisionResultsGrowRate];
                }
                numResults = Physics.OverlapBoxNonAlloc(center, halfExtents, _boxCollisionResults, orientation);
            }
            while (numResults >= _boxCollisionResults.Length);       // grow like a vector, in case we're in some cluttered area

            // Any collider whose placeable is neither face's own placeable fails the check, unless
            // LevelEditorFillet reports that placeable as a fillet of both faces. Colliders that
            // map to no placeable are ignored, and an empty result passes.
            if (numResults > 0)
            {
                for (int i = 0; i < numResults; ++i)
                {
                    Collider collider = _boxCollisionResults[i];
                    if (collider.IsNotNull())
                    {
                        var placeable = LevelEditorPlaceableObject.LookupFromCollider(collider);
                        if (placeable.IsNotNull() && placeable != a.PlaceableObject && placeable != b.PlaceableObject)
                        {
                            // need to check to see if it's a fillet on either of these
                            if (!LevelEditorFillet.IsAFilletOfAAndB(placeable, a, b))
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Tests the eight corners of an oriented box against the cached map bounds, and all eight
        /// must be inside. extents are half-sizes, and each corner is centre plus the rotated (±x,
        /// ±y, ±z) offset. The &amp;&amp; chain stops at the first corner found outside.
        /// </summary>
        private bool CheckMapBounds(Vector3 centre, Vector3 extents, Quaternion orientation)
        {
            Matrix4x4 m = Matrix4x4.Rotate(orientation);

            return TestVertex(extents.x, extents.y, extents.z) &&
                   TestVertex(extents.x, extents.y, -extents.z) &&
                   TestVertex(extents.x, -extents.y, extents.z) &&
                   TestVertex(extents.x, -extents.y, -extents.z) &&
                   TestVertex(-extents.x, extents.y, extents.z) &&
                   TestVertex(-extents.x, extents.y, -extents.z) &&
                   TestVertex(-extents.x, -extents.y, extents.z) &&
                   TestVertex(-extents.x, -extents.y, -extents.z);

            bool TestVertex(float x, float y, float z)
            {
                // MultiplyPoint on a pure rotation matrix rotates the local corner offset, and
                // adding centre places that corner in world space.
                Vector3 v = centre + m.MultiplyPoint(new Vector3(x, y, z));
                return _mapPlacementBounds.Contains(v);
            }
        }

        /// <summary>
        /// Builds one or two oriented boxes on the shared part of edge A. The pair is rejected if
        /// any box leaves the map bounds or overlaps an unrelated placeable. Box height is the
        /// radius of edge A, box length is the scaled shared edge, and box width depends on the
        /// angle between the faces.
        /// </summary>
        private bool CheckCollisionsAndMapBounds(LevelEditorSnappableFilletFace a, int edgeIndexA, LevelEditorSnappableFilletFace b, int edgeIndexB)
        {
            // calculate the ranges on the respective edges where collision checks will be performed
            // we calculate the centre of the shared edge and the direction from a to b

            var cornersA = a.Corners;
            var cornersB = b.Corners;

            // GeomUtils.ConstrainToSegment maps each endpoint of B's edge onto A's edge segment,
            // and the two results bound the shared edge on A's side.
            Vector3 sharedEdgeStart = GeomUtils.ConstrainToSegment(cornersB[edgeIndexB], cornersA[edgeIndexA], cornersA[(edgeIndexA + 1) % _NumEdges]);
            Vector3 sharedEdgeEnd = GeomUtils.ConstrainToSegment(cornersB[(edgeIndexB + 1) % _NumEdges], cornersA[edgeIndexA], cornersA[(edgeIndexA + 1) % _NumEdges]);

            float radius = a.Radii[edgeIndexA];
            Vector3 u = a.Across[edgeIndexA];

            // The out parameter receives the length before normalisation. When both endpoints of
            // B's edge land at essentially one point on A's edge, that length is within 1e-05 of
            // zero, d has no usable direction, and the pair is rejected.
            Vector3 d = Vector3Extensions.normalized(sharedEdgeEnd - sharedEdgeStart, out float sharedEdgeLength);
            if (MathfExtensions.Approximately(sharedEdgeLength, 0.0f, 1e-05f))
            {
                return false;
            }

            var settings = UGCSingletonScriptableObject<LevelEditorFilletSettings>.Instance;

            // Both ends move inward along d by (1 - scalar) / 2 of the unscaled edge length, so the
            // shortened edge stays centred on the original one.
            Vector3 endShift = (1.0f - settings.CollisionSharedEdgeLengthScalar) * 0.5f * sharedEdgeLength * d;
            // Example: a scalar of 0.8 and a shared length of 10 give endShift = 0.1 * 10 = 1
            // along d. The start moves 1 forward, the end moves 1 back, and the checked length
            // becomes 8.
            sharedEdgeStart += endShift;
            sharedEdgeEnd -= endShift;
            // adjust the length of the shared edge by `LevelEditorFilletSettings.CollisionSharedEdgeLengthScalar`
            sharedEdgeLength *= settings.CollisionSharedEdgeLengthScalar;

            /* calculate the angle of the fillet
             * but adjust the shape depending on that angle, so that the fillets don't shrink at obtuse angles
             */

            var v = b.Across[edgeIndexB];

            // Signed angle from A's across vector to B's across vector, measured about A's edge
            // direction. Only its magnitude, capped at 90, sets the box width, while its sign and
            // size decide whether a second box is tested.
            var angle = Vector3.SignedAngle(u, v, a.EdgeDirection[edgeIndexA]);
            var angleTan = Mathf.Min(Mathf.Abs(angle), 90.0f);
            // Chord length 2 r sin(angle / 2) of an arc of radius r spanning the capped angle.
            // Example: r = 2 at 60 degrees gives 2 * 2 * sin 30 = 2, exactly r. At 90 degrees the
            // chord is about 2.83, which the Min below clamps back to 2, so the box stops widening
            // past 60 degrees.
            float length = Math.Abs(2.0f * radius * Mathf.Sin(Mathf.Deg2Rad * angleTan * 0.5f));

            // now check collisions at both ends of the shared edge
            {
                // the `x` component is clamped at the radius of the fillet
                var sizeL = new Vector3(Mathf.Min(radius, length), radius, sharedEdgeLength) * 0.5f;
                // LookRotation puts the box's local z along d and its local y along u, with x
                // perpendicular to both. Adding the rotated half-size to the start point places
                // one box corner on sharedEdgeStart. The box then spans the shared edge, reaches
                // one radius along u, and extends the clamped width sideways.
                var qL = Quaternion.LookRotation(d, u.normalized);
                var centreL = sharedEdgeStart + Matrix4x4.Rotate(qL).MultiplyVector(sizeL);

                // Map bounds are tested before the physics query, so a box that leaves the map
                // never reaches OverlapBoxNonAlloc.
                if ((!CheckMapBounds(centreL, sizeL, qL)) ||
                    (!CheckBoxCollisions(centreL, sizeL, qL, a, b)))
                {
                    return false;
                }

                // Only a positive angle above 90 degrees adds a second box. It is anchored at the
                // shared edge end, faces back along -d, is raised along B's across vector, and
                // reuses the first box's size.
                if (angle > 90.0f)
                {
                    var qR = Quaternion.LookRotation(-d, v.normalized);
                    var centreR = sharedEdgeEnd + Matrix4x4.Rotate(qR).MultiplyVector(sizeL);

                    if ((!CheckMapBounds(centreR, sizeL, qR)) ||
                        (!CheckBoxCollisions(centreR, sizeL, qR, a, b)))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Snapping positions for a fillet-face socket. Starting from the two transform positions,
        /// each compatible edge pair whose closest points are nearer than the current best replaces
        /// them. Unlike CompatibleWith, this loop does not skip prevented pairs. Any other socket
        /// type throws ArgumentOutOfRangeException.
        /// </summary>
        protected override void CalculatePositions(LevelEditorSnappableBase socket, out Vector3 plugPos, out Vector3 socketPos)
        {
            plugPos = transform.position;
            socketPos = socket.transform.position;

            if (socket is LevelEditorSnappableFilletFace fillet && fillet.IsNotNull())
            {
                /* for this one we find the closest matching edges, then we find the closest points on them
                */
                var cornersThis = Corners;
                var cornersSocket = fillet.Corners;

                // The first candidate must beat the distance between the two transforms; if no
                // pair does, the transform positions are returned unchanged.
                float distSquareMin = (plugPos - socketPos).sqrMagnitude;

                for (int j = 0; j < _NumEdges; ++j)
                {
                    for (int i = 0; i < _NumEdges; ++i)
                    {
                        // j indexes this face's edges and i the socket's edges. On equal distances
                        // the earlier pair is kept, because the comparison below is strict.
                        if (EdgesCompatible(j, fillet, i))
                        {
                            // get the closest points on the respective edge lines
                            GeomUtils.ClosestPointsOnTwoLineSegments(
                                cornersThis[j], cornersThis[(j + 1) % _NumEdges],
                                cornersSocket[i], cornersSocket[(i + 1) % _NumEdges],
                                out var a, out var b);

                            float distSquare = (a - b).sqrMagnitude;
                            if(distSquare < distSquareMin)
                            {
                                plugPos = a;
                                socketPos = b;
                                distSquareMin = distSquare;
                            }
                        }
                    }
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
         }

        /// <summary>
        /// Distance and overlap limits that CanFillet applies after EdgesCompatible. Both limits
        /// are inclusive: a closest-point distance equal to range, or a shared length equal to
        /// minFilletLength, still passes.
        /// </summary>
        private bool CanFilletEdge(int i, LevelEditorSnappableFilletFace other, int j, float range, float minFilletLength)
        {
            var cornersThis = Corners;
            var cornersOther = other.Corners;

            // Squared distances are compared, so no square root is taken; with a range of 0.5, any
            // squared distance above 0.25 fails.
            GeomUtils.ClosestPointsOnTwoLineSegments(cornersThis[i], cornersThis[(i + 1) % _NumEdges], cornersOther[j], cornersOther[(j + 1) % _NumEdges], out var a1, out var b1);
            float d1 = (a1 - b1).sqrMagnitude;

            // check to make sure it's not too far away
            if (d1 > range * range)
            {
                return false;
            }

            // check that the shared fillet length is at least minFilletLength
            var sharedEdgeStart = GeomUtils.ConstrainToSegment(cornersOther[j], cornersThis[i], cornersThis[(i + 1) % _NumEdges]);
            // The shared length is found as in CheckCollisionsAndMapBounds, from the other face's
            // edge endpoints constrained onto this face's edge, but without the length scalar.
            var sharedEdgeEnd = GeomUtils.ConstrainToSegment(cornersOther[(j + 1) % _NumEdges], cornersThis[i], cornersThis[(i + 1) % _NumEdges]);
            float sharedEdgeLength = (sharedEdgeStart - sharedEdgeEnd).magnitude;
            if (sharedEdgeLength < minFilletLength)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// True when some unprevented edge pair passes both EdgesCompatible and CanFilletEdge
        /// against another fillet face. Any other filletable type gives false. The loop is the one
        /// in CompatibleWith, with the extra distance and length limits.
        /// </summary>
        bool ILevelEditorFilletable.CanFillet(ILevelEditorFilletable filletable, float range, float minFilletLength)
        {
            if(filletable is LevelEditorSnappableFilletFace filletFace)
            {
                var filletConstruction = new FilletFaceConstruction.FilletFaceConstructionFilletPrevent();

                for (int i = 0; i < _NumEdges; ++i)
                {
                    for (int j = 0; j < _NumEdges; ++j)
                    {
                        if (LevelEditorFillet.IsPrevented(this, filletable, filletConstruction.SetEdgeIndices(i, j)))
                        {
                            continue;
                        }
                        if (EdgesCompatible(i, filletFace, j))
                        {
                            if (CanFilletEdge(i, filletFace, j, range, minFilletLength))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Builds a fresh construction from the current corners, choosing the closest compatible
        /// edge pair as the public FilletFaceConstruction constructor does.
        /// </summary>
        LevelEditorFilletConstruction ILevelEditorFilletable.GetConstructionInfo(ILevelEditorFilletable other)
        {
            return new FilletFaceConstruction(this, other as LevelEditorSnappableFilletFace);
        }

        /// <summary>
        /// Recomputes an existing construction from the current corners while keeping the edge pair
        /// it already records, so the same edges stay joined after a face moves. EdgesCompatible
        /// re-decides its validity. Each argument must be of the expected type, otherwise
        /// ArgumentException is thrown.
        /// </summary>
        public void RefreshConstructionInfo(LevelEditorFilletConstruction construction, ILevelEditorFilletable other)
        {
            FilletFaceConstruction faceConstruction = construction as FilletFaceConstruction;
            if (null == faceConstruction)
            {
                throw new ArgumentException($"{nameof(LevelEditorSnappableFilletFace)}.{nameof(RefreshConstructionInfo)}() - argument `{nameof(construction)}` is not of type LevelEditor.{nameof(LevelEditorSnappableFilletFace)}.{nameof(LevelEditorSnappableFilletFace.FilletFaceConstruction)}");
            }
            var filletFace = other as LevelEditorSnappableFilletFace;
            if (filletFace.IsNull())
            {
                throw new ArgumentException($"{nameof(LevelEditorSnappableFilletFace)}.{nameof(RefreshConstructionInfo)}() - argument `{nameof(other)}` is not of type LevelEditor.{nameof(LevelEditorSnappableFilletFace)}");
            }
            faceConstruction.Refresh(this, filletFace);
        }

        /// <summary>
        /// Two modes. With both filletables null, only the data schema is used. Otherwise both must
        /// be fillet faces, and either one being null or of another type throws ArgumentException.
        /// </summary>
        public static LevelEditorFilletConstruction FromDataSchema(UGCFilletConstructionDataSchema constructionSchema, ILevelEditorFilletable filletableA, ILevelEditorFilletable filletableB)
        {
            if(null == filletableA && null == filletableB)
            {
                // no context; very basic reconstruction only

                return FilletFaceConstruction.FromDataSchema(constructionSchema, null, null);
            }

            // we are being given some context for essentially determining exactly where this fillet resides during construction

            var a = filletableA as LevelEditorSnappableFilletFace;
            // Reached with at least one argument set. A null here comes either from a missing
            // argument or from a failed cast, and both cases are reported the same way.
            if (a.IsNull())
            {
                throw new ArgumentException($"{nameof(LevelEditorSnappableFilletFace)}.{nameof(FromDataSchema)}(UGCFilletConstructionDataSchema) - argument `{nameof(filletableA)}` is not of type LevelEditor.{nameof(LevelEditorSnappableFilletFace)}");
            }
            var b = filletableB as LevelEditorSnappableFilletFace;
            if (b.IsNull())
            {
                throw new ArgumentException($"{nameof(LevelEditorSnappableFilletFace)}.{nameof(FromDataSchema)}(UGCFilletConstructionDataSchema) - argument `{nameof(filletableB)}` is not of type LevelEditor.{nameof(LevelEditorSnappableFilletFace)}");
            }
            return FilletFaceConstruction.FromDataSchema(constructionSchema, a, b);
        }

        /// <summary>
        /// Rebuilds a prevent record from its schema. No face instances are needed, because the
        /// record holds only the two edge indices.
        /// </summary>
        public static LevelEditorFilletConstruction.IConstructionFilletPrevent FromDataSchema(UGCPreventedFilletDataSchema constructionPrevent)
        {
            return FilletFaceConstruction.FromPreventedFilletDataSchema(constructionPrevent);
        }

        /// <summary>
        /// Draws debug lines only while the settings' visualisation mode is Fillets. The normal
        /// comes from the cross product of the edges leaving corner 0 towards corners 1 and 3, so
        /// its direction follows the corner order.
        /// </summary>
        private void OnRenderObject()
        {
            if (_settings.CurrentVisualisation == LevelEditorSnappableSettings.Visualisation.Fillets)
            {
                var c = DebugDrawCorners;
                var n = Vector3.Normalize(Vector3.Cross(c[1] - c[0], c[3] - c[0]));

                // Colours cycle through _debugColours by edge index, so edges 0 to 3 are drawn
                // cyan, orange, magenta and white.
                for (int i0 = 0; i0 < _NumEdges; ++i0)
                {
                    _OnRenderObjectEdge(ref c, i0, n, _debugColours[i0 % _debugColours.Length]);
                }

                if ((_debugDrawFlags & DebugDrawFlags.ShowTransformAxes) == DebugDrawFlags.ShowTransformAxes)
                {
                    DebugDraw.DrawAxes(transform);
                }
            }
        }

        /// <summary>
        /// A negative _debugDrawEdge draws every edge, and a value from 0 to 3 draws only that
        /// edge. The corners array is taken by ref but not modified.
        /// </summary>
        private void _OnRenderObjectEdge(ref Vector3[] corners, int i0, Vector3 normal, Color c)
        {
            if (_debugDrawEdge < 0 || _debugDrawEdge == i0)
            {
                int i1 = (i0 + 1) % _NumEdges;

                // direction of the edge
                if ((_debugDrawFlags & DebugDrawFlags.ShowEdgeDirections) == DebugDrawFlags.ShowEdgeDirections)
                {
                    DrawArrow(corners[i0], corners[i1], c);
                }

                // "across" radial offset of the fillet - gives an idea of the smallest radius of the fillets
                if ((_debugDrawFlags & DebugDrawFlags.ShowEdgeAcross) == DebugDrawFlags.ShowEdgeAcross)
                {
                    var c0 = 0.5f * (corners[i0] + corners[i1]);
                    // The arrow starts at the edge midpoint and points along the across vector,
                    // with a length of a quarter of the radius.
                    DrawArrow(c0, c0 + Radii[i0] * 0.25f * Across[i0], c);
                }

                // basis
                if ((_debugDrawFlags & DebugDrawFlags.ShowEdgeAxes) == DebugDrawFlags.ShowEdgeAxes)
                {
                    Matrix4x4 m;

                    // Columns 0 to 2 hold the across vector, the face normal and the edge
                    // direction, and column 3 holds the edge's start corner as the translation.
                    // DrawAxes therefore shows the edge's local frame at corner i0.
                    m = new Matrix4x4();
                    m.SetColumn(0, Across[i0]);
                    m.SetColumn(1, normal);
                    m.SetColumn(2, EdgeDirection[i0]);

                    var corner = corners[i0];
                    m.SetColumn(3, new Vector4(corner.x, corner.y, corner.z, 1.0f));

                    DebugDraw.DrawAxes(m);
                }
            }
        }

        /// <summary>
        /// Describes one fillet between faces A and B: the edge pair, the shared edge segment on A,
        /// A's across vector as up, the signed angle between the two across vectors, the radius of
        /// edge A, a ranking metric and a prevent record. Instances come from the closest-pair
        /// constructor, from stored edge indices, or from stored geometry when only the data schema
        /// is available.
        /// </summary>
        private class FilletFaceConstruction : LevelEditorFilletConstruction
        {
            /// <summary>
            /// Orders competing constructions. Depending on MetricCompareAngleFirst, angle or area
            /// is compared first within its epsilon, then the other one, then FaceScore and Ticks
            /// in ascending order. A Prioritise flag negates its key: with
            /// MetricPrioritiseLargerAngle set, an angle of 90 compares as less than 45 and so
            /// sorts ahead of it in an ascending sort.
            /// </summary>
            private class FilletFaceConstructionMetric : IConstructionMetric, IComparable, ICloneable
            {
                public float Area        { get; set; }
                public float Angle       { get; set; }
                public int   FaceScore   { get; set; }
                /// <summary>
                /// Set from DateTime.Now.Ticks at initialisation, so on a full tie the construction
                /// initialised earlier compares as less.
                /// </summary>
                public long  Ticks       { get; set; }

                int IComparable.CompareTo(object obj)
                {
                    if(obj == null)
                    {
                        return 1;
                    }

                    if (obj is FilletFaceConstructionMetric metric)
                    {
                        var settings = UGCSingletonScriptableObject<LevelEditorFilletSettings>.Instance;

                        // Without the settings asset no ordering can be decided, and this metric
                        // is reported as greater.
                        if (settings.IsNull())
                        {
                            return 1;
                        }

                        if (settings.MetricCompareAngleFirst)
                        {
                            // compare angle first, then area

                            int angleCmp = MathfExtensions.CompareApproximately(Angle, metric.Angle, settings.MetricAngleEpsilon);

                            if (angleCmp != 0)
                            {
                                // angle was different between the constructions
                                return (settings.MetricPrioritiseLargerAngle ? -1 : 1) * angleCmp;
                            }

                            int areaCmp = MathfExtensions.CompareApproximately(Area, metric.Area, settings.MetricAreaEpsilon);

                            if (areaCmp != 0)
                            {
                                // area was different
                                return (settings.MetricPrioritiseLargerArea ? -1 : 1) * areaCmp;
                            }

                            int faceCmp = FaceScore.CompareTo(metric.FaceScore);

                            if (faceCmp != 0)
                            {
                                return faceCmp;
                            }

                            return Ticks.CompareTo(metric.Ticks);
                        }
                        else
                        {
                            // compare area first, then angle

                            int areaCmp = MathfExtensions.CompareApproximately(Area, metric.Area, settings.MetricAreaEpsilon);

                            if (areaCmp != 0)
                            {
                                // area was different
                                return (settings.MetricPrioritiseLargerArea ? -1 : 1) * areaCmp;
                            }

                            int angleCmp = MathfExtensions.CompareApproximately(Angle, metric.Angle, settings.MetricAngleEpsilon);

                            if (angleCmp != 0)
                            {
                                // angle was different between the constructions
                                return (settings.MetricPrioritiseLargerAngle ? -1 : 1) * angleCmp;
                            }

                            int faceCmp = FaceScore.CompareTo(metric.FaceScore);

                            if (faceCmp != 0)
                            {
                                return faceCmp;
                            }

                            return Ticks.CompareTo(metric.Ticks);
                        }
                    }

                    throw new ArgumentException($"{nameof(LevelEditorSnappableFilletFace)}.{nameof(FilletFaceConstruction)}.{nameof(FilletFaceConstructionMetric)}.{nameof(IComparable.CompareTo)}() - Object is not a {nameof(FilletFaceConstructionMetric)}");
                }

                /// <summary>
                /// A shallow copy is enough, because all four properties are value types.
                /// </summary>
                object ICloneable.Clone()
                {
                    return MemberwiseClone();
                }
            }

            /// <summary>
            /// Indices into the Corners of faces A and B. Refresh and the version 1 and version 2
            /// editor readers rebuild the geometry from them, and the geometry-only constructor
            /// leaves them at 0.
            /// </summary>
            private int _edgeIndexA;
            private int _edgeIndexB;

            /// <summary>
            /// Fills every field from the two faces for one edge pair. The caller passes isValid:
            /// the closest-pair constructor has already tested compatibility, while Refresh and the
            /// index constructor test it on the way in. The shared edge lies on A's edge, and the
            /// up vector, angle and radius are all taken from A's side.
            /// </summary>
            private void InitialiseMembers(int edgeIndexA, int edgeIndexB, LevelEditorSnappableFilletFace a, LevelEditorSnappableFilletFace b, bool isValid)
            {
                var cornersA = a.Corners;
                var cornersB = b.Corners;

                _constructionType = ConstructionTypeFilletFace;

                _edgeIndexA = edgeIndexA;
                _edgeIndexB = edgeIndexB;

                _sharedEdgeStart = GeomUtils.ConstrainToSegment(cornersB[edgeIndexB], cornersA[edgeIndexA], cornersA[(edgeIndexA + 1) % _NumEdges]);
                _sharedEdgeEnd =   GeomUtils.ConstrainToSegment(cornersB[(edgeIndexB + 1) % _NumEdges], cornersA[edgeIndexA], cornersA[(edgeIndexA + 1) % _NumEdges]);

                _up = a.Across[edgeIndexA];
                _angle = Vector3.SignedAngle(_up, b.Across[edgeIndexB], a.EdgeDirection[edgeIndexA]);
                _radius = a.Radii[edgeIndexA];

                // Area is the sum of both edge radii times a width. The width is A's full edge
                // length when MetricAreaUseFullFaceWidth is set, and the shared edge length
                // otherwise. Example: radii 2 and 3 with a shared length of 4 give an area of 20.
                // FaceScore adds the two faces' Kind values.
                _metric = new FilletFaceConstructionMetric
                {
                    // Use the combined radii of both faces, multiplied by the width of one of the faces
                    Area = (_radius + b.Radii[edgeIndexB]) * (UGCSingletonScriptableObject<LevelEditorFilletSettings>.Instance.MetricAreaUseFullFaceWidth ? cornersA[edgeIndexA] - cornersA[(edgeIndexA + 1) % _NumEdges] : _sharedEdgeEnd - _sharedEdgeStart).magnitude,
                    Angle = _angle,
                    FaceScore = a.Kind + b.Kind,
                    Ticks = DateTime.Now.Ticks
                };

                // The prevent record keeps the same A-then-B edge order that CompatibleWith and
                // CanFillet pass to IsPrevented.
                _prevent = new FilletFaceConstructionFilletPrevent(edgeIndexA,edgeIndexB);

                _isValid = isValid;
            }

            /// <summary>
            /// Tries all 16 edge pairs and keeps the compatible pair whose closest edge points are
            /// nearest, calling InitialiseMembers each time a nearer pair is found. If no pair is
            /// compatible, InitialiseMembers never runs and the fields keep whatever the base type
            /// starts them with.
            /// </summary>
            public FilletFaceConstruction(LevelEditorSnappableFilletFace a, LevelEditorSnappableFilletFace b)
            {
                // Any finite distance beats this start value, so the first compatible pair found
                // is taken. CalculatePositions, by contrast, starts from the distance between the
                // transforms.
                float distSquareMin = float.MaxValue;
                var cornersA = a.Corners;
                var cornersB = b.Corners;

                for (int j = 0; j < _NumEdges; ++j)
                {
                    for (int i = 0; i < _NumEdges; ++i)
                    {
                        if (a.EdgesCompatible(j, b, i))
                        {
                            // get the closest points on the respective edge lines
                            GeomUtils.ClosestPointsOnTwoLineSegments(cornersA[j], cornersA[(j + 1) % _NumEdges], cornersB[i], cornersB[(i + 1) % _NumEdges], out var p1, out var p2);

                            float distSquare = (p1 - p2).sqrMagnitude;
                            if(distSquare < distSquareMin)
                            {
                                distSquareMin = distSquare;

                                InitialiseMembers(j, i, a, b, true);
                            }
                        }
                    }
                }
            }

            // reconstruction constructor
            private FilletFaceConstruction(Vector3 sharedEdgeStart, Vector3 sharedEdgeEnd, float radius, float angle, Vector3 up)
            {
                // Geometry-only rebuild for when no faces are available. The edge indices stay 0,
                // no prevent record is created, the metric holds default values, and the result is
                // marked valid without any compatibility test.
                _constructionType = ConstructionTypeFilletFace;
                _sharedEdgeStart = sharedEdgeStart;
                _sharedEdgeEnd = sharedEdgeEnd;
                _up = up;
                _angle = angle;
                _radius = radius;
                _metric = new FilletFaceConstructionMetric();
                _isValid = true;
            }

            /// <summary>
            /// Keeps the recorded edge pair and recomputes everything else. If the faces have moved
            /// so that the pair fails EdgesCompatible, the construction is marked invalid instead
            /// of choosing new edges.
            /// </summary>
            public void Refresh(LevelEditorSnappableFilletFace a, LevelEditorSnappableFilletFace b)
            {
                InitialiseMembers(_edgeIndexA, _edgeIndexB, a, b, a.EdgesCompatible(_edgeIndexA, b, _edgeIndexB));
            }

            private FilletFaceConstruction(LevelEditorSnappableFilletFace a, LevelEditorSnappableFilletFace b, int edgeIndexA, int edgeIndexB)
            {
                InitialiseMembers(edgeIndexA, edgeIndexB, a, b, a.EdgesCompatible(edgeIndexA, b, edgeIndexB));
            }
            
            // serialiser version 2
            private const int _WriteVersion = 2;

            /// <summary>
            /// Stamps the schema with _WriteVersion and dispatches on it. With the constant at 2,
            /// only WriteDataSchema02 runs, and the version 1 writer is reached only if the
            /// constant changes.
            /// </summary>
            public override void WriteDataSchema(UGCFilletConstructionDataSchema schema)
            {
                schema.Version = _WriteVersion;
                switch (_WriteVersion)
                {
                    case 1: WriteDataSchema01(schema); break;
                    case 2: WriteDataSchema02(schema); break;
                }
            }

            private void WriteDataSchema01(UGCFilletConstructionDataSchema schema)
            {
                schema.EdgeIndexA = _edgeIndexA;
                schema.EdgeIndexB = _edgeIndexB;
            }

            /// <summary>
            /// Writes the edge indices for editor rebuilds, plus the shared edge, radius, angle and
            /// up vector. FromDataSchema02MP reads the vector arrays back in x, y, z order without
            /// needing the faces.
            /// </summary>
            private void WriteDataSchema02(UGCFilletConstructionDataSchema schema)
            {
                schema.EdgeIndexA = _edgeIndexA;
                schema.EdgeIndexB = _edgeIndexB;
                schema.SharedEdgeStart = new [] { _sharedEdgeStart.x, _sharedEdgeStart.y, _sharedEdgeStart.z };
                schema.SharedEdgeEnd = new [] { _sharedEdgeEnd.x, _sharedEdgeEnd.y, _sharedEdgeEnd.z };
                schema.Radius = _radius;
                schema.Angle = _angle;
                schema.Up = new [] { _up.x , _up.y, _up.z };
            }


            /// <summary>
            /// Dispatches on the stored version. Version 1 rebuilds from edge indices. Version 2
            /// rebuilds from edge indices inside the level editor and from the stored geometry
            /// elsewhere. A missing or unknown version asserts and yields null, and the readers do
            /// the same when a field they need is absent.
            /// </summary>
            public static LevelEditorFilletConstruction FromDataSchema(UGCFilletConstructionDataSchema constructionSchema, LevelEditorSnappableFilletFace filletFaceA, LevelEditorSnappableFilletFace filletFaceB)
            {
                if (!constructionSchema.Version.HasValue)
                {
                    GDbg.assert(false, $"{nameof(LevelEditorSnappableFilletFace)}.{nameof(FilletFaceConstruction)}.{nameof(FromDataSchema)}() - Version is null");
                    return null;
                }

                int version = constructionSchema.Version.Value;

                switch (version)
                {
                    case 1: return FromDataSchema01(constructionSchema, filletFaceA, filletFaceB);
                    case 2: return FraggleCommonManager.Instance.IsInLevelEditor ? FromDataSchema02LE(constructionSchema, filletFaceA, filletFaceB) : FromDataSchema02MP(constructionSchema);
                    default:
                    {
                        GDbg.assert(false, $"{nameof(LevelEditorSnappableFilletFace)}.{nameof(FilletFaceConstruction)}.{nameof(FromDataSchema)}() - unhandled serialiser version {version}");
                        break;
                    }
                }
                return null;
            }

            /// <summary>
            /// Version 1 schemas hold only edge indices, so both faces are needed. The geometry is
            /// recomputed from their current corners, and EdgesCompatible decides validity.
            /// </summary>
            private static LevelEditorFilletConstruction FromDataSchema01(UGCFilletConstructionDataSchema constructionSchema, LevelEditorSnappableFilletFace filletFaceA, LevelEditorSnappableFilletFace filletFaceB)
            {
                if (!constructionSchema.EdgeIndexA.HasValue)
                {
                    GDbg.assert(false, $"{nameof(LevelEditorSnappableFilletFace)}.{nameof(FilletFaceConstruction)}.{nameof(FromDataSchema)}() - {nameof(UGCFilletConstructionDataSchema.EdgeIndexA)} is null");
                    return null;
                }

                if (!constructionSchema.EdgeIndexB.HasValue)
                {
                    GDbg.assert(false, $"{nameof(LevelEditorSnappableFilletFace)}.{nameof(FilletFaceConstruction)}.{nameof(FromDataSchema)}() - {nameof(UGCFilletConstructionDataSchema.EdgeIndexB)} is null");
                    return null;
                }

                return new FilletFaceConstruction(filletFaceA, filletFaceB, constructionSchema.EdgeIndexA.Value, constructionSchema.EdgeIndexB.Value);
            }

            /// <summary>
            /// The same rebuild as version 1: in the editor the stored geometry is ignored and
            /// recomputed from the faces' current corners through the stored edge indices.
            /// </summary>
            private static LevelEditorFilletConstruction FromDataSchema02LE(UGCFilletConstructionDataSchema constructionSchema, LevelEditorSnappableFilletFace filletFaceA, LevelEditorSnappableFilletFace filletFaceB)
            {
                if (!constructionSchema.EdgeIndexA.HasValue)
                {
                    GDbg.assert(false, $"{nameof(LevelEditorSnappableFilletFace)}.{nameof(FilletFaceConstruction)}.{nameof(FromDataSchema02LE)}() - {nameof(UGCFilletConstructionDataSchema.EdgeIndexA)} is null");
                    return null;
                }

                if (!constructionSchema.EdgeIndexB.HasValue)
                {
                    GDbg.assert(false, $"{nameof(LevelEditorSnappableFilletFace)}.{nameof(FilletFaceConstruction)}.{nameof(FromDataSchema02LE)}() - {nameof(UGCFilletConstructionDataSchema.EdgeIndexB)} is null");
                    return null;
                }

                return new FilletFaceConstruction(filletFaceA, filletFaceB, constructionSchema.EdgeIndexA.Value, constructionSchema.EdgeIndexB.Value);
            }
            
            /// <summary>
            /// Reads the stored geometry directly, so no face instances are needed. All five fields
            /// are checked for presence first. The three vector arrays are then read at indexes 0
            /// to 2, so each must hold at least three values.
            /// </summary>
            private static LevelEditorFilletConstruction FromDataSchema02MP(UGCFilletConstructionDataSchema constructionSchema)
            {
                if (constructionSchema.SharedEdgeStart.IsNullOrEmpty())
                {
                    GDbg.assert(false, $"{nameof(LevelEditorSnappableFilletFace)}.{nameof(FilletFaceConstruction)}.FromDataSchema02() - {nameof(UGCFilletConstructionDataSchema.SharedEdgeStart)} is null");
                    return null;
                }

                if (constructionSchema.SharedEdgeEnd.IsNullOrEmpty())
                {
                    GDbg.assert(false, $"{nameof(LevelEditorSnappableFilletFace)}.{nameof(FilletFaceConstruction)}.FromDataSchema02() - {nameof(UGCFilletConstructionDataSchema.SharedEdgeEnd)} is null");
                    return null;
                }

                if (!constructionSchema.Radius.HasValue)
                {
                    GDbg.assert(false, $"{nameof(LevelEditorSnappableFilletFace)}.{nameof(FilletFaceConstruction)}.FromDataSchema02() - {nameof(UGCFilletConstructionDataSchema.Radius)} is null");
                    return null;
                }

                if (!constructionSchema.Angle.HasValue)
                {
                    GDbg.assert(false, $"{nameof(LevelEditorSnappableFilletFace)}.{nameof(FilletFaceConstruction)}.FromDataSchema02() - {nameof(UGCFilletConstructionDataSchema.Angle)} is null");
                    return null;
                }

                if (constructionSchema.Up.IsNullOrEmpty())
                {
                    GDbg.assert(false, $"{nameof(LevelEditorSnappableFilletFace)}.{nameof(FilletFaceConstruction)}.FromDataSchema02() - {nameof(UGCFilletConstructionDataSchema.Up)} is null");
                    return null;
                }

                var sharedStart = new Vector3(constructionSchema.SharedEdgeStart[0], constructionSchema.SharedEdgeStart[1], constructionSchema.SharedEdgeStart[2]);
                var sharedEnd = new Vector3(constructionSchema.SharedEdgeEnd[0], constructionSchema.SharedEdgeEnd[1], constructionSchema.SharedEdgeEnd[2]);
                var up = new Vector3( constructionSchema.Up[0], constructionSchema.Up[1], constructionSchema.Up[2]);

                return new FilletFaceConstruction(sharedStart, sharedEnd, constructionSchema.Radius.Value, constructionSchema.Angle.Value, up);
            }

            /// <summary>
            /// Only version 1 prevent records are decoded; a missing or other version asserts and
            /// returns null.
            /// </summary>
            public static LevelEditorFilletConstruction.IConstructionFilletPrevent FromPreventedFilletDataSchema(UGCPreventedFilletDataSchema constructionPrevent)
            {
                if (!constructionPrevent.Version.HasValue)
                {
                    GDbg.assert(false, $"{nameof(LevelEditorSnappableFilletFace)}.{nameof(FilletFaceConstruction)}.{nameof(FromPreventedFilletDataSchema)}() - Version is null");
                    return null;
                }

                int version = constructionPrevent.Version.Value;

                switch (version)
                {
                    case 1: return FromPreventedFilletDataSchema01(constructionPrevent);
                    default:
                    {
                        GDbg.assert(false, $"{nameof(LevelEditorSnappableFilletFace)}.{nameof(FilletFaceConstruction)}.{nameof(FromPreventedFilletDataSchema)}() - unhandled serialiser version {version}");
                        break;
                    }
                }
                return null;
            }

            private static LevelEditorFilletConstruction.IConstructionFilletPrevent FromPreventedFilletDataSchema01(UGCPreventedFilletDataSchema constructionPrevent)
            {
                if (!constructionPrevent.EdgeIndexA.HasValue)
                {
                    GDbg.assert(false, $"{nameof(LevelEditorSnappableFilletFace)}.{nameof(FilletFaceConstruction)}.{nameof(FromPreventedFilletDataSchema01)}() - {nameof(UGCPreventedFilletDataSchema.EdgeIndexA)} is null");
                    return null;
                }

                if (!constructionPrevent.EdgeIndexB.HasValue)
                {
                    GDbg.assert(false, $"{nameof(LevelEditorSnappableFilletFace)}.{nameof(FilletFaceConstruction)}.{nameof(FromPreventedFilletDataSchema01)}() - {nameof(UGCPreventedFilletDataSchema.EdgeIndexB)} is null");
                    return null;
                }

                return new FilletFaceConstructionFilletPrevent(constructionPrevent.EdgeIndexA.Value, constructionPrevent.EdgeIndexB.Value);
            }

            /// <summary>
            /// An (edge index on A, edge index on B) pair marking an edge combination to skip.
            /// Equality, hashing and ordering use only the two indices, with A compared before B.
            /// </summary>
            public class FilletFaceConstructionFilletPrevent : IConstructionFilletPrevent, IComparable, ICloneable, IEquatable<IConstructionFilletPrevent>
            {
                // write versions 
                private const int _PreventedFilletWriteVersion = 1;

                // ReSharper disable InconsistentNaming
                private int _edgeIndexA;
                private int _edgeIndexB;
                // ReSharper restore InconsistentNaming

                public FilletFaceConstructionFilletPrevent(int edgeIndexA = 0, int edgeIndexB = 0)
                {
                    // Both indices default to 0, so the parameterless form used as a reusable
                    // probe starts as the pair (0, 0).
                    SetEdgeIndices(edgeIndexA, edgeIndexB);
                }

                /// <summary>
                /// Returns this same instance rather than a copy. This lets the loops reset one
                /// probe inline as the argument of an IsPrevented call.
                /// </summary>
                public IConstructionFilletPrevent SetEdgeIndices(int edgeIndexA, int edgeIndexB)
                {
                    _edgeIndexA = edgeIndexA;
                    _edgeIndexB = edgeIndexB;
                    return this;
                }

                // IComparable implementation ---------------------------------------------
                int IComparable.CompareTo(object obj)
                {
                    // A null argument sorts before this record, and a non-null object of another
                    // type throws ArgumentException.
                    if(obj == null)
                    {
                        return 1;
                    }

                    if (obj is FilletFaceConstructionFilletPrevent filletFacePrevent)
                    {
                        int cmp = _edgeIndexA.CompareTo(filletFacePrevent._edgeIndexA);

                        if (cmp != 0)
                        {
                            return cmp;
                        }

                        return _edgeIndexB.CompareTo(filletFacePrevent._edgeIndexB);
                    }

                    throw new ArgumentException($"{nameof(LevelEditorSnappableFilletFace)}.{nameof(FilletFaceConstruction)}.{nameof(FilletFaceConstructionFilletPrevent)}.{nameof(IComparable.CompareTo)}() - Object is not a {nameof(FilletFaceConstructionFilletPrevent)}");
                }
                // ------------------------------------------------------------------------

                // ICloneable implementation ----------------------------------------------
                object ICloneable.Clone()
                {
                    return MemberwiseClone();
                }
                // ------------------------------------------------------------------------

                // Equality/hashing implementation ----------------------------------------
                private bool Equals(FilletFaceConstructionFilletPrevent other)
                {
                    return _edgeIndexA.Equals(other._edgeIndexA) && _edgeIndexB.Equals(other._edgeIndexB);
                }

                bool IEquatable<IConstructionFilletPrevent>.Equals(IConstructionFilletPrevent other)
                {
                    return other is FilletFaceConstructionFilletPrevent filletFacePrevent && Equals(filletFacePrevent);
                }

                public override bool Equals(object obj)
                {
                    return obj is FilletFaceConstructionFilletPrevent filletFacePrevent && Equals(filletFacePrevent);
                }

                /// <summary>
                /// Multiplies by 397 and xors inside unchecked, so overflow wraps. Example: (1, 2)
                /// gives (1 * 397) ^ 2 = 399, while the swapped (2, 1) gives 794 ^ 1 = 795, so
                /// these two reversed pairs hash apart.
                /// </summary>
                public override int GetHashCode()
                {
                    unchecked
                    {
                        int hashCode = _edgeIndexA.GetHashCode();
                        hashCode = (hashCode * 397) ^ _edgeIndexB.GetHashCode();
                        return hashCode;
                    }
                }
                // ------------------------------------------------------------------------

                // The fillet is the same, but in reverse order
                void IConstructionFilletPrevent.Swap() => SetEdgeIndices(_edgeIndexB, _edgeIndexA);

                /// <summary>
                /// Dispatches on the constant write version; with the value 1, only
                /// WriteDataSchema01 runs.
                /// </summary>
                void IConstructionFilletPrevent.WriteDataSchema(UGCPreventedFilletDataSchema schema)
                {
                    const int version = _PreventedFilletWriteVersion;

                    schema.Version = version;

                    switch (version)
                    {
                        case 1: WriteDataSchema01(schema); break;
                    }
                }

                /// <summary>
                /// Tags the record with ConstructionTypeFilletFace, so the schema carries its
                /// construction type alongside the two indices.
                /// </summary>
                private void WriteDataSchema01(UGCPreventedFilletDataSchema schema)
                {
                    schema.ConstructionType = ConstructionTypeFilletFace;
                    schema.EdgeIndexA = _edgeIndexA;
                    schema.EdgeIndexB = _edgeIndexB;
                }
            }
        }

        /// <summary>
        /// Like CalculatePositions, but it skips prevented pairs, accepts the first compatible pair
        /// regardless of the transform distance, and returns the midpoints of the chosen edges
        /// rather than their closest points. The closest-point distance still picks the pair. If no
        /// pair qualifies, the two transform positions are returned.
        /// </summary>
        public void CalculateMiddlePositions(LevelEditorSnappableFilletFace socket, out Vector3 plugPos, out Vector3 socketPos)
        {
            plugPos = transform.position;
            socketPos = socket.transform.position;

            var cornersThis = Corners;
            var cornersSocket = socket.Corners;

            if (socket.IsNotNull())
            {
                /* for this one we find the closest matching edges, then we take the middle of the edge(s)
                */

                float distSquareMin = float.MaxValue;

                // One probe is reused for all 16 queries, as in CompatibleWith.
                var filletConstruction = new FilletFaceConstruction.FilletFaceConstructionFilletPrevent();

                for (int j = 0; j < _NumEdges; ++j)
                {
                    for (int i = 0; i < _NumEdges; ++i)
                    {
                        if (LevelEditorFillet.IsPrevented(this, socket, filletConstruction.SetEdgeIndices(j, i)))
                        {
                            continue;
                        }
                        if (EdgesCompatible(j, socket, i))
                        {
                            // get the closest points on the respective edge lines
                            GeomUtils.ClosestPointsOnTwoLineSegments(
                                cornersThis[j], cornersThis[(j + 1) % _NumEdges],
                                cornersSocket[i], cornersSocket[(i + 1) % _NumEdges],
                                out var p1, out var p2);

                            float distSquare = (p1 - p2).sqrMagnitude;
                            if(distSquare < distSquareMin)
                            {
                                // Each position is the midpoint of its chosen edge, the average of
                                // the edge's two corners; p1 and p2 are used only to rank the
                                // pairs.
                                plugPos = 0.5f * (cornersThis[j] + cornersThis[(j + 1) % _NumEdges]);
                                socketPos = 0.5f * (cornersSocket[i] + cornersSocket[(i + 1) % _NumEdges]);
                                distSquareMin = distSquare;
                            }
                        }
                    }
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
         }
    }
}

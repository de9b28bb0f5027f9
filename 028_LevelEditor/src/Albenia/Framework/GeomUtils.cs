/*
 * Static geometry helpers for Unity vectors: closest-point queries between points, segments,
 * planar polygons and triangles, point sampling on circle and ellipse arcs, and component-wise
 * Vector3 arithmetic. The closest-point queries build on one another. ConstrainToSegment feeds
 * ClosestPointInFaceToPoint and ClosestPointsOnTwoLineSegments, and those in turn feed the
 * segment-to-face and triangle-to-triangle searches. Those searches compare squared distances and
 * take a square root only when returning. The triangle query writes into static scratch arrays
 * shared by every caller, so its calls must not overlap. The Fast* extensions change their own
 * by-value Vector3 copy and return it, leaving the caller's vector unchanged.
 */
using UnityEngine;
using Albenia.Framework.ExtensionMethods;

namespace Albenia.Framework
{
    /// <summary>
    /// Assorted geometry functions.
    /// </summary>
    public static class GeomUtils
    {
        #region CONSTANTS

        /// <summary>
        /// Float nearest to 2π. PointInPolygon compares an angle sum against it, and CalcAngleSum
        /// returns it to signal a point sitting on a vertex.
        /// </summary>
        public const float TWO_PI = 6.2831855f;

        #endregion

        #region PRIVATE FIELDS

        /// <summary>
        /// Scratch buffers rewritten by every ClosestPointsOnTwoTriangles call, so no arrays are
        /// allocated per call. They hold the edge vectors of each triangle (edge i runs from vertex
        /// i to vertex i+1, wrapping) and the signed heights of one triangle's vertices over the
        /// other's plane.
        /// </summary>
        private static readonly Vector3[] _abcEdges = new Vector3[3];
        private static readonly Vector3[] _defEdges = new Vector3[3];
        private static readonly float[] _projections = new float[3];
        #endregion

        /// <summary>
        /// Given a line and a point, returns the closest point on the line to the given point.
        /// </summary>
        /// <param name="segStart">Origin of line.</param>
        /// <param name="segDirection">NORMALISED vector, direction of line.</param>
        /// <param name="segLength">Extent of line from start.</param>
        /// <param name="position">Point to test with.</param>
        /// <returns></returns>
        public static Vector3 ClosestPointOnLineSegmentToPoint(Vector3 segStart, Vector3 segDirection, float segLength, Vector3 position)
        {
            // Scalar projection of the point onto the line; it is a true distance only when
            // segDirection has length 1. Clamping to [0, segLength] keeps the result on the
            // segment: start (0,0,0), direction (1,0,0), length 2 and position (3,1,0) give 3,
            // clamped to 2, so (2,0,0).
            float dist = Vector3.Dot(position.FastSubtract(segStart), segDirection);
            return segStart.FastAdd(segDirection.FastMultiply(Mathf.Clamp(dist, 0f, segLength)));
        }
        
        /// <summary>
        /// Given a segment and a point, returns the closest point on the segment to the given point.
        /// </summary>
        /// <param name="position">Point to constrain to segment.</param>
        /// <param name="a">Segment start.</param>
        /// <param name="b">Segement end.</param>
        /// <returns></returns>
        public static Vector3 ConstrainToSegment(Vector3 position, Vector3 a, Vector3 b)
        {
            Vector3 ab = b.FastSubtract(a);
            // t is the fraction along a-to-b of the point's projection, 0 at a and 1 at b;
            // FastLerpClamped clamps it so points beyond either end snap to that end. For a
            // (0,0,0), b (4,0,0), position (1,3,0): t = 4/16 = 0.25, giving (1,0,0).
            float t = Vector3.Dot(position.FastSubtract(a), ab) / ab.sqrMagnitude;
            return FastLerpClamped(a, b, t);
        }

        /// <summary>
        /// Nearest point on a planar polygon to position, with the plane taken from the first three
        /// vertices; fewer than three vertices returns Vector3.positiveInfinity. The point is first
        /// projected onto that plane; if the projection lies inside the polygon it is the answer,
        /// otherwise the nearest point on any edge is used.
        /// </summary>
        public static Vector3 ClosestPointInFaceToPoint(this System.Collections.Generic.IReadOnlyList<Vector3> faceVerts, Vector3 position)
        {
            int verticesCount = faceVerts.Count;
            if (verticesCount < 3) return Vector3.positiveInfinity;

            Plane plane = new Plane(faceVerts[0], faceVerts[1], faceVerts[2]);
            Vector3 closest = plane.ClosestPointOnPlane(position);
            bool onFace = PointInPolygon(closest, faceVerts);
            if (!onFace)
            {
                float smallestDelta = float.MaxValue;
                Vector3 closestPointOnEdge = closest;

                for (int i = 0; i < verticesCount; i++)
                {
                    // Edges are measured from the projected point rather than the original
                    // position; for a planar polygon the offset along the normal is the same for
                    // every edge point, so the nearest edge is the same either way. The modulo
                    // closes the polygon with the edge from the last vertex back to the first.
                    Vector3 pointOnSegment = ConstrainToSegment(closest, faceVerts[i], faceVerts[(i + 1) % verticesCount]);
                    float dist = closest.FastSubtract(pointOnSegment).magnitude;
                    // Strict comparison keeps the earliest edge on ties.
                    if (dist < smallestDelta)
                    {
                        smallestDelta = dist;
                        closestPointOnEdge = pointOnSegment;
                    }
                }
                closest = closestPointOnEdge;
            }
            return closest;
        }

        /// <summary>
        /// Angle-sum test: for a point in the polygon's plane, the angles that consecutive vertex
        /// pairs make at the point add up to a full turn when the point is inside and to less when
        /// it is outside. A point in the middle of a square sees four right angles, 4 × π/2 = 2π.
        /// Vertices are checked first because a point on a vertex has no defined angle to it.
        /// </summary>
        public static bool PointInPolygon(Vector3 closest, System.Collections.Generic.IReadOnlyList<Vector3> polyVerts)
        {
            int vc = polyVerts.Count;
            for (int i = 0; i < vc; i++)
            {
                if (closest.Approximately(polyVerts[i]))
                {
                    return true;
                }
            }

            // Mathf.Approximately uses a tolerance scaled to the larger operand, so the sum must
            // match 2π to within roughly a millionth of it.
            return Mathf.Approximately(TWO_PI, CalcAngleSum(closest, polyVerts));
        }

        /// <summary>
        /// Sums the unsigned angle between the vectors from q to each vertex and to the next
        /// (wrapping), taken as acos of the normalised dot product, so every term lies in [0, π].
        /// </summary>
        private static float CalcAngleSum(Vector3 q, System.Collections.Generic.IReadOnlyList<Vector3> p)
        {
            float sum = 0f;
            int pCount = p.Count;
            for (int i = 0; i < pCount; i++)
            {
                Vector3 p0 = p[i].FastSubtract(q);
                Vector3 p1 = p[(i + 1) % pCount].FastSubtract(q);

                // determine angle
                float m0 = p0.magnitude;
                float m1 = p1.magnitude;

                // A near-zero length means q sits on a vertex, where the angle is undefined;
                // returning TWO_PI makes PointInPolygon report the point as inside.
                if (m0 * m1 <= Mathf.Epsilon)
                {
                    return TWO_PI;
                }
                else
                {
                    double v = Vector3.Dot(p0, p1) / (m0 * m1);
                    sum += Mathf.Acos((float)v);
                }
            }
            return sum;
        }

        /// <summary>
        /// Closest pair of points between segments A–B and C–D: segABtoSegCD lies on A–B and
        /// segCDtoSegAB on C–D. A and B are first moved along C–D's direction into the plane
        /// through C perpendicular to it. In that plane the line through C and D collapses to the
        /// single point C.
        /// </summary>
        public static void ClosestPointsOnTwoLineSegments(Vector3 segA, Vector3 segB, Vector3 segC, Vector3 segD, out Vector3 segABtoSegCD, out Vector3 segCDtoSegAB)
        {
            Vector3 segDC = segD.FastSubtract(segC);
            // Reciprocal of C–D's squared length, reused for both projections below.
            float oneOverD = 1f / Vector3.Dot(segDC, segDC);

            // Removes the component of (A − C) along C–D, so closestA is A shifted into the plane
            // through C perpendicular to C–D; closestB is built the same way from B.
            Vector3 closestA = segA.FastSubtract(segDC.FastMultiply(Vector3.Dot(segA.FastSubtract(segC), segDC) * oneOverD));
            Vector3 closestB = segB.FastSubtract(segDC.FastMultiply(Vector3.Dot(segB.FastSubtract(segC), segDC) * oneOverD));

            Vector3 closestAClosestB = closestB.FastSubtract(closestA);
            // Fraction along the flattened A–B of the point nearest C. Since the line through C
            // and D is just the point C in that plane, this is also the parameter of A–B's closest
            // approach to the infinite line through C and D.
            float t = Vector3.Dot(segC.FastSubtract(closestA), closestAClosestB) / Vector3.Dot(closestAClosestB, closestAClosestB);
            // When A and B flatten to the same point, A–B is parallel to C–D, the division above
            // has a zero denominator and every point on A–B is equally near, so t is set to 0 to
            // pick A.
            t = closestA.Approximately(closestB) ? 0 : t;
            Vector3 closestBetweenInfiniteLines = FastLerpClamped(segA, segB, t);
            // The parameter is clamped onto A–B, that point is clamped onto C–D, and the C–D point
            // is clamped back onto A–B. This keeps both outputs within their segments even when
            // the infinite lines' closest approach falls outside one of them.
            segCDtoSegAB = ConstrainToSegment(closestBetweenInfiniteLines, segC, segD);
            segABtoSegCD = ConstrainToSegment(segCDtoSegAB, segA, segB);
        }

        /// <summary>
        /// Signed distance from position to the plane through pointOnPlane, with cp set to the foot
        /// of the perpendicular; planeNormal must have length 1 for both to be correct. The
        /// distance is positive on the side the normal points to.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static float PointPlaneDist(in Vector3 position, in Vector3 pointOnPlane, in Vector3 planeNormal, out Vector3 cp)
        {
            Vector3 v = position.FastSubtract(pointOnPlane);
            float dist = Vector3.Dot(v, planeNormal);   // signed distance
            cp = position.FastSubtract(planeNormal.FastMultiply(dist)); // projected onto normal to get closest point in plane
            return dist;
        }

        /// <summary>
        /// Reports whether position lies in the prism over a convex face. When faceNormal is the
        /// cross product of consecutive edges, edge × faceNormal points out of the face, so a
        /// positive dot with the vertex-to-point vector puts the point outside. For a (0,0,0), b
        /// (1,0,0), c (0,1,0) the normal is (0,0,1), and edge a–b gives (0,−1,0), pointing away
        /// from c. Points exactly on an edge line count as inside.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static bool PointFaceAppTest(in Vector3 position, in Vector3[] vertices, in Vector3[] edges, in Vector3 faceNormal)
        {
            // Only indices present in both arrays are tested.
            int count = Mathf.Min(vertices.Length, edges.Length);

            for (int i = 0; i < count; ++i)
            {
                // get edge from vertex to point
                Vector3 v = position.FastSubtract(vertices[i]);
                // get perpendicular on face of triangle edge
                Vector3 perpendicular = Vector3.Cross(edges[i], faceNormal);
                // if sign is +ve, not appicable face
                if (Vector3.Dot(v, perpendicular) > 0f)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Closest points between two triangles, ported from a C++ version. A faster cross platform version exists in bullet:
        /// https://github.com/bulletphysics/bullet3/blob/560eb7a7cd20e24a8d77aafb74578dd678056c29/src/BulletCollision/CollisionShapes/btPolyhedralConvexShape.cpp#L238
        /// </summary>
        /// <param name="abc">First triangle.</param>
        /// <param name="def">Second triangle.</param>
        /// <param name="cp0">Closest point on the first triangle.</param>
        /// <param name="cp1">Closest point on the second triangle.</param>
        /// <returns>Distance between the closest points.</returns>
        public static float ClosestPointsOnTwoTriangles(in Vector3[] abc, in Vector3[] def, out Vector3 cp0, out Vector3 cp1)
        {
            // Stays true until some test shows the triangles apart. If it is still true at the
            // end, the result is 0, while cp0 and cp1 keep the best edge-pair points found.
            bool degenerate = true;

            for (uint i = 0; i < 3; i++)
            {
                // Edge i runs from vertex i to vertex i+1, wrapping, so vertex (i+2)%3 is the one
                // not on edge i.
                _abcEdges[i] = abc[(i + 1) % 3].FastSubtract(abc[i]);
                _defEdges[i] = def[(i + 1) % 3].FastSubtract(def[i]);
            }
            // The starting candidate is the first vertex of each triangle; distances stay squared
            // until a value is returned.
            cp0 = abc[0];
            cp1 = def[0];
            float closestDist = cp0.FastSubtract(cp1).sqrMagnitude;

            for (uint i = 0; i < 3; i++)
            {
                for (uint j = 0; j < 3; j++)
                {
                    // Closest points on each pair of edges
                    ClosestPointsOnTwoLineSegments(abc[i], abc[i].FastAdd(_abcEdges[i]), def[j], def[j].FastAdd(_defEdges[j]), out Vector3 tri0ClosestPoint, out Vector3 tri1ClosestPoint);
                    Vector3 triClosestPointsDiff = tri0ClosestPoint.FastSubtract(tri1ClosestPoint);
                    float dist = triClosestPointsDiff.sqrMagnitude;
                    // Less-or-equal lets a later pair at the same distance replace the candidate
                    // and rerun the separation test below.
                    if (dist <= closestDist)
                    {
                        closestDist = dist;
                        cp0 = tri0ClosestPoint;
                        cp1 = tri1ClosestPoint;

                        // Each triangle's third vertex is measured along the direction from cp1 to
                        // cp0.
                        float tri0Test = Vector3.Dot(abc[(i + 2) % 3].FastSubtract(cp0), triClosestPointsDiff);
                        float tri1Test = Vector3.Dot(def[(j + 2) % 3].FastSubtract(cp1), triClosestPointsDiff);

                        // signs must be opposite or on the separating axis (plane)
                        if (tri0Test >= 0f && tri1Test <= 0f)
                        {
                            // tri0's third vertex lies on cp0's far side from tri1, and tri1's
                            // third vertex lies on cp1's far side from tri0. A plane perpendicular
                            // to the gap therefore separates the triangles, so this edge pair is
                            // returned without further search.
                            return Mathf.Sqrt(closestDist);
                        }
                        // Otherwise each test is clamped to the side that points toward the other
                        // triangle: tri0Test to at most 0, tri1Test to at least 0.
                        if (tri0Test > 0f)
                        {
                            tri0Test = 0f;
                        }
                        if (tri1Test < 0f)
                        {
                            tri1Test = 0f;
                        }
                        // With those clamps, dist + tri0Test − tri1Test is the squared distance
                        // minus both clamped reaches; the flag clears only if that stays positive.
                        if (dist + tri0Test - tri1Test > 0f)
                        {
                            degenerate = false;
                        }
                    }
                }
            }

            float result = Mathf.Sqrt(closestDist);

            // Test whether a vertex of tri0 lies over the face of tri1
            Vector3 tri1PlanePerpendicular = Vector3.Cross(_defEdges[0], _defEdges[1]).normalized;
            // Signed heights of tri0's vertices over tri1's plane, using the unit normal built
            // from tri1's first two edges.
            for (uint i = 0; i < 3; i++)
                _projections[i] = Vector3.Dot(abc[i].FastSubtract(def[0]), tri1PlanePerpendicular);

            // If all three heights share a sign, tri0 lies wholly on one side of tri1's plane, and
            // the vertex nearest the plane is chosen. That is the smallest height when all are
            // positive, or the largest (least negative) when all are negative. Heights 0.5, 0.2,
            // 0.9 pick index 1, then keep it since 0.2 < 0.9. Mixed signs leave index at −1.
            int index = -1;
            if (_projections[0] > 0f && _projections[1] > 0f && _projections[2] > 0f)
            {
                index = _projections[0] > _projections[1] ? 1 : 0;
                index = _projections[index] > _projections[2] ? 2 : index;
            }
            else if (_projections[0] < 0f && _projections[1] < 0f && _projections[2] < 0f)
            {
                index = _projections[0] > _projections[1] ? 0 : 1;
                index = _projections[index] > _projections[2] ? index : 2;
            }
            // A triangle strictly on one side of the other's plane cannot touch it, so the flag
            // clears. If the chosen vertex also projects inside tri1, its plane distance and
            // perpendicular foot are returned without comparing them to the edge-pair result.
            if (index >= 0)
            {
                degenerate = false;
                if (PointFaceAppTest(abc[index], def, _defEdges, tri1PlanePerpendicular))
                {
                    result = Mathf.Abs(PointPlaneDist(abc[index], def[0], tri1PlanePerpendicular, out Vector3 onTri1Plane));
                    cp0 = abc[index];
                    cp1 = onTri1Plane;
                    return result;
                }
            }

            // Test whether a vertex of tri1 lies over the face of tri0
            Vector3 tri0PlanePerpendicular = Vector3.Cross(_abcEdges[0], _abcEdges[1]).normalized;
            // Same test with the roles swapped: tri1's vertices against tri0's plane and edges.
            index = -1;
            for (uint i = 0; i < 3; i++)
                _projections[i] = Vector3.Dot(def[i].FastSubtract(abc[0]), tri0PlanePerpendicular);

            if (_projections[0] > 0f && _projections[1] > 0f && _projections[2] > 0f)
            {
                index = _projections[0] > _projections[1] ? 1 : 0;
                index = _projections[index] > _projections[2] ? 2 : index;
            }
            else if (_projections[0] < 0f && _projections[1] < 0f && _projections[2] < 0f)
            {
                index = _projections[0] > _projections[1] ? 0 : 1;
                index = _projections[index] > _projections[2] ? index : 2;
            }
            if (index >= 0)
            {
                degenerate = false;
                if (PointFaceAppTest(def[index], abc, _abcEdges, tri0PlanePerpendicular))
                {
                    result = Mathf.Abs(PointPlaneDist(def[index], abc[0], tri0PlanePerpendicular, out Vector3 onTri0Plane));
                    cp0 = onTri0Plane;
                    cp1 = def[index];
                    return result;
                }
            }

            // No vertex passed the face tests, so the best edge pair stands, unless no test ever
            // cleared the flag, in which case 0 is returned.
            return degenerate ? 0f : result;
        }

        /// <summary>
        /// Distance between segment segStart–segEnd and a planar polygon whose plane comes from its
        /// first three vertices, so faceVerts needs at least three entries; cpSeg and cpFace
        /// receive the closest points.
        /// </summary>
        public static float ClosestPointsOnLineSegmentAndFace(
            in Vector3 segStart, 
            in Vector3 segEnd, 
            in Vector3[] faceVerts, 
            out Vector3 cpSeg, 
            out Vector3 cpFace)        
        {           
            Vector3 segEndtoStart = segEnd.FastSubtract(segStart);
            Vector3 segEndNormalised = segEndtoStart.normalized;
            Plane plane = new Plane(faceVerts[0], faceVerts[1], faceVerts[2]);
            // A dot of near zero means the segment runs parallel to the plane, so the crossing
            // check is skipped.
            float dot = Vector3.Dot(segEndNormalised, plane.normal);
            if (!Mathf.Approximately(dot, 0f))  // Approxi as ray needs to pierce plane
            {
                // Distance along the unit direction from segStart to the plane; for start
                // (0,0,−1), end (0,0,1) and a face in z = 0 with normal (0,0,1), dot is 1 and dist
                // is 1, well inside the length 2, crossing at (0,0,0).
                float dist = Vector3.Dot(faceVerts[0].FastSubtract(segStart), plane.normal) / dot;
                if (0f <= dist && dist <= segEndtoStart.magnitude) // Point on line segment
                {
                    Vector3 onPlane = segStart.FastAdd(segEndNormalised.FastMultiply(dist));
                    if (PointInPolygon(onPlane, faceVerts))
                    {
                        cpFace = onPlane;
                        // A crossing inside the polygon means they touch, so both outputs are the
                        // crossing point and the distance is 0.
                        cpSeg = segEndtoStart = onPlane;
                        return 0f;
                    }
                }
            }

            // Point on face closest to origin of segment
            Vector3 p0 = ClosestPointInFaceToPoint(faceVerts, segStart);
            // Otherwise the minimum is taken over squared distances from each endpoint to the face
            // and from the segment to each polygon edge; strict comparisons keep the earlier
            // candidate on ties.
            segEndtoStart = segStart.FastSubtract(p0);
            float d0 = segEndtoStart.sqrMagnitude;
            cpSeg = segStart;
            cpFace = p0;
            
            // Point on face closest to end of segment
            Vector3 p1 = ClosestPointInFaceToPoint(faceVerts, segEnd);
            segEndtoStart = segEnd.FastSubtract(p1);
            float d1 = segEndtoStart.sqrMagnitude;
            if (d1 < d0)
            {
                d0 = d1;
                cpSeg = segEnd;
                cpFace = p1;
            }

            // Edges wrap from the last vertex back to the first.
            int count = faceVerts.Length;

            // Calc mins from segment to edge pairs
            for (int i = 0; i < count; i++)
            {
                // Segment and edge
                ClosestPointsOnTwoLineSegments(
                    segStart,
                    segEnd,
                    faceVerts[i],
                    faceVerts[(i + 1) % count],
                    out Vector3 segEdgePoint,
                    out Vector3 edgeSegPoint);
            
                segEndtoStart = segEdgePoint.FastSubtract(edgeSegPoint);
                d1 = segEndtoStart.sqrMagnitude;
                if (d1 < d0)
                {
                    d0 = d1;
                    cpSeg = segEdgePoint;
                    cpFace = edgeSegPoint;
                }
            }
            return Mathf.Sqrt(d0);
        }

        /// <summary>
        /// Passes 360 as the end angle, so with two or more points the first and last points
        /// coincide.
        /// </summary>
        public static Vector2[] PointsInCircle(float radius, int points)
        {
            return PointsInCircleArc(radius, points, 360);
        }

        public static Vector2[] PointsInCircleArc(float radius, int points, float arcDegrees, float startDegrees = 0f)
        {
            // Non-positive counts give an empty array.
            if (points <= 0)
                return new Vector2[0];

            Vector2[] pts = new Vector2[points];

            for (int i = 0; i < points; i++)
            {
                // arcDegrees acts as the end angle, with steps spread evenly from startDegrees to
                // arcDegrees inclusive. Start 90, arc 180 and 3 points give 90, 135, 180; start 0,
                // arc 360 and 5 points give 0, 90, 180, 270, 360.
                float degrees = startDegrees + (arcDegrees - startDegrees) / (points - 1.0f) * i;
                pts[i] = PointInCircle(radius, degrees);
            }

            return pts;
        }

        /// <summary>
        /// Same sampling as PointsInCircle, but with separate x and y radii.
        /// </summary>
        public static Vector2[] PointsInOval(float radiusX, float radiusY, int points)
        {
            return PointsInOvalArc(radiusX, radiusY, points, 360);
        }

        public static Vector2[] PointsInOvalArc(float radiusX, float radiusY, int points, float degrees, float startDegrees = 0f)
        {
            if (points <= 0)
                return new Vector2[0];

            Vector2 radii = new Vector2(radiusX, radiusY);

            Vector2[] pts = new Vector2[points];

            for (int i = 0; i < points; i++)
            {
                // As in PointsInCircleArc, degrees is the angle reached by the last point.
                float currentDegrees = startDegrees + (degrees - startDegrees) / (points - 1.0f) * i;
                pts[i] = PointInOval(radii, currentDegrees);
            }

            return pts;
        }

        public static Vector2 PointInCircle(float radius, float angleInDegrees)
        {
            return PointInOval(radius, radius, angleInDegrees);
        }

        public static Vector2 PointInOval(float radiusX, float radiusY, float angleInDegrees)
        {
            return PointInOval(new Vector2(radiusX, radiusY), angleInDegrees);
        }

        /// <summary>
        /// Point on an axis-aligned ellipse centred at the origin: x = radiuses.x·cos θ and y =
        /// radiuses.y·sin θ, with θ measured from +x towards +y. Radii (2,1) give (2,0) at 0° and
        /// about (0,1) at 90°.
        /// </summary>
        public static Vector2 PointInOval(Vector2 radiuses, float angleInDegrees)
        {
            float angleInRadians = Mathf.Deg2Rad * angleInDegrees;
            return new Vector2(radiuses.x * Mathf.Cos(angleInRadians), radiuses.y * Mathf.Sin(angleInRadians));
        }

        #region FAST VECTOR MATHS

        /// <summary>
        /// Vector3 is a struct passed by value, so each Fast* method changes its own copy of a and
        /// returns it, leaving the caller's vector untouched.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static Vector3 FastAdd(this Vector3 a, Vector3 b)
        {
            a.x += b.x;
            a.y += b.y;
            a.z += b.z;
            return a;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static Vector3 FastAdd(this Vector3 a, float b)
        {
            a.x += b;
            a.y += b;
            a.z += b;
            return a;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static Vector3 FastAdd(this Vector3 a, float x, float y, float z)
        {
            a.x += x;
            a.y += y;
            a.z += z;
            return a;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static Vector3 FastSubtract(this Vector3 a, Vector3 b)
        {
            a.x -= b.x;
            a.y -= b.y;
            a.z -= b.z;
            return a;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static Vector3 FastSubtract(this Vector3 a, float b)
        {
            a.x -= b;
            a.y -= b;
            a.z -= b;
            return a;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static Vector3 FastSubtract(this Vector3 a, float x, float y, float z)
        {
            a.x -= x;
            a.y -= y;
            a.z -= z;
            return a;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static Vector3 FastMultiply(this Vector3 a, float b)
        {
            a.x *= b;
            a.y *= b;
            a.z *= b;
            return a;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static Vector3 FastDivide(this Vector3 a, float b)
        {
            // Divides by multiplying each component by a single reciprocal.
            float inverse = 1f / b;
            a.x *= inverse;
            a.y *= inverse;
            a.z *= inverse;
            return a;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static Vector3 FastComponentWiseMultiply(this Vector3 a, Vector3 b)
        {
            // Component-wise product, unlike Vector3 times a float.
            a.x *= b.x;
            a.y *= b.y;
            a.z *= b.z;
            return a;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static Vector3 FastLerpClamped(Vector3 a, Vector3 b, float t)
        {
            // t is clamped to [0, 1], so results stay between a and b: t 1.5 gives b and t −1
            // gives a.
            if (t < 0f)
                t = 0f;
            else if (t > 1f)
                t = 1f;

            a.x += (b.x - a.x) * t;
            a.y += (b.y - a.y) * t;
            a.z += (b.z - a.z) * t;
            return a;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static Vector3 FastClampMagnitude(this Vector3 vector, double maxLength)
        {
            // Comparing squared lengths skips the square root when the vector is already short
            // enough. For (3,4,0) and maxLength 2: 25 > 4, magnitude 5, scale 0.4, giving
            // (1.2,1.6,0).
            double sqrMagnitude = vector.sqrMagnitude;
            if (sqrMagnitude <= maxLength * maxLength)
                return vector;

            double magnitude = System.Math.Sqrt(sqrMagnitude);
            return FastMultiply(vector, (float)(maxLength / magnitude));
        }

        #endregion
    }
}

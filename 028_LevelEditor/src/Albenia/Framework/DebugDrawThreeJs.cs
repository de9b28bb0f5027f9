/*
 * Generates debug meshes procedurally. Each public method samples a surface into parallel lists of
 * positions, normals and texture coordinates, builds triangle indices into those lists, and passes
 * everything to BuildMesh, which makes a new Mesh. The sphere and the capsule repeat their first
 * column at the end of the sweep so u can run from 0 to 1. The rounded box builds six separate
 * face grids that share no vertices. Segment counts are raised to small minimums before use.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Albenia.Framework
{
    /// <summary>
    /// Builds the meshes DebugDraw and the snapping bars draw with, laid out as the three.js
    /// geometries of the same names (sphere by longitude/latitude bands, capsule as a lathe of two
    /// quarter-circle caps joined by a straight side), with z mirrored for the engine's left-handed
    /// space.
    /// </summary>
    public static class DebugDrawThreeJs
    {
        public static Mesh SphereGeometry(float radius, int widthSegments, int heightSegments, float phiStart, float phiLength, float thetaStart, float thetaLength)
        {
            // Counts are raised to at least 3 columns and 2 rows. thetaEnd is capped at π so that
            // the bottom-band test below can tell whether the sweep reaches the lower pole.
            widthSegments = Mathf.Max(3, widthSegments);
            heightSegments = Mathf.Max(2, heightSegments);
            float thetaEnd = Mathf.Min(thetaStart + thetaLength, Mathf.PI);

            var vertices = new List<Vector3>();
            var normals = new List<Vector3>();
            var uvs = new List<Vector2>();
            // grid maps a row and column to its vertex index. With 8 width and 6 height segments
            // it holds 7 rows of 9, i.e. 63 vertices; the last column repeats the first when
            // phiLength is a full turn.
            var grid = new int[heightSegments + 1, widthSegments + 1];

            for (int iy = 0; iy <= heightSegments; iy++)
            {
                float v = iy / (float)heightSegments;
                float theta = thetaStart + v * thetaLength;
                for (int ix = 0; ix <= widthSegments; ix++)
                {
                    float u = ix / (float)widthSegments;
                    float phi = phiStart + u * phiLength;
                    // theta measures down from +Y and phi goes around Y, with phi = 0 lying on -X.
                    // Because v is flipped, the first row gets v = 1.
                    var vertex = new Vector3(-radius * Mathf.Cos(phi) * Mathf.Sin(theta), radius * Mathf.Cos(theta), -radius * Mathf.Sin(phi) * Mathf.Sin(theta));
                    grid[iy, ix] = vertices.Count;
                    vertices.Add(vertex);
                    normals.Add(vertex.normalized);
                    uvs.Add(new Vector2(u, 1f - v));
                }
            }

            var triangles = new List<int>();
            for (int iy = 0; iy < heightSegments; iy++)
            {
                for (int ix = 0; ix < widthSegments; ix++)
                {
                    // a and b are the upper row's right and left corners of the cell, and d and c
                    // the lower row's right and left; both triangles share the b–d diagonal.
                    int a = grid[iy, ix + 1];
                    int b = grid[iy, ix];
                    int c = grid[iy + 1, ix];
                    int d = grid[iy + 1, ix + 1];
                    // The first and last bands close on a pole, so one of their triangles is degenerate.
                    if (iy != 0 || thetaStart > 0f)
                        triangles.AddRange(new[] { a, b, d });
                    if (iy != heightSegments - 1 || thetaEnd < Mathf.PI)
                        triangles.AddRange(new[] { b, c, d });
                }
            }

            return BuildMesh("DebugSphere", vertices, normals, uvs, triangles);
        }

        /// <summary>
        /// A box with rounded edges and corners: each face is a grid of (segments * 2 + 1) cells a
        /// side, and every vertex is pulled onto the rounded surface, i.e. clamped to the inner box
        /// (half size less the radius) and pushed out from it by the radius.
        /// </summary>
        public static Mesh RoundedBoxGeometry(float width, float height, float depth, int segments, float radius)
        {
            // With segments 2, each face is 5 cells a side: 6 × 6 = 36 vertices and 50 triangles
            // per face, 216 vertices in all. Radius is capped at half the smallest side so that
            // inner stays non-negative for positive sizes.
            int cells = Mathf.Max(1, segments) * 2 + 1;
            radius = Mathf.Min(radius, Mathf.Min(width, Mathf.Min(height, depth)) * 0.5f);
            var half = new Vector3(width, height, depth) * 0.5f;
            var inner = half - Vector3.one * radius;

            var vertices = new List<Vector3>();
            var normals = new List<Vector3>();
            var uvs = new List<Vector2>();
            var triangles = new List<int>();
            Vector3[] faceNormals = { Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back };

            foreach (Vector3 normal in faceNormals)
            {
                // axisU and axisV span the face. The ±Y faces take Right because Cross(Up, normal)
                // would be zero for them.
                Vector3 axisU = Mathf.Abs(normal.y) > 0.5f ? Vector3.right : Vector3.Cross(Vector3.up, normal);
                Vector3 axisV = Vector3.Cross(normal, axisU);
                int first = vertices.Count;
                for (int iv = 0; iv <= cells; iv++)
                {
                    for (int iu = 0; iu <= cells; iu++)
                    {
                        float u = iu / (float)cells, v = iv / (float)cells;
                        // For a 2 × 2 × 2 box of radius 0.5, the corner point (1, 1, 1) clamps to
                        // the core point (0.5, 0.5, 0.5) and ends at about (0.79, 0.79, 0.79). The
                        // point (1, 0.2, 0.2) clamps to (0.5, 0.2, 0.2) and stays on the flat face
                        // with normal +X.
                        Vector3 onBox = Vector3.Scale(normal + axisU * (u * 2f - 1f) + axisV * (v * 2f - 1f), half);
                        Vector3 core = Vector3.Min(Vector3.Max(onBox, -inner), inner);
                        Vector3 outward = (onBox - core).normalized;
                        vertices.Add(core + outward * radius);
                        normals.Add(outward);
                        uvs.Add(new Vector2(u, v));
                    }
                }

                for (int iv = 0; iv < cells; iv++)
                {
                    for (int iu = 0; iu < cells; iu++)
                    {
                        // A face's vertices are stored row by row, cells + 1 per row. So b is the
                        // next vertex along u, c is the one above a in v, and d is diagonal from
                        // a.
                        int a = first + iv * (cells + 1) + iu;
                        int b = a + 1;
                        int c = a + cells + 1;
                        int d = c + 1;
                        triangles.AddRange(new[] { a, c, b, b, c, d });
                    }
                }
            }

            return BuildMesh("DebugRoundedBox", vertices, normals, uvs, triangles);
        }

        /// <summary>A capsule along Y: a side of the given length capped by two hemispheres.</summary>
        public static Mesh CapsuleGeometry(float radius, float length, int capSegments, int radialSegments)
        {
            capSegments = Mathf.Max(1, capSegments);
            radialSegments = Mathf.Max(3, radialSegments);
            float halfLength = length * 0.5f;

            // The profile runs from the bottom pole up to the top pole; each point keeps the angle
            // its normal makes with the side.
            var profile = new List<Vector2>();
            var profileAngles = new List<float>();
            for (int i = 0; i <= capSegments; i++)
            {
                // The bottom cap runs from -π/2 (the pole, x ≈ 0) to 0, and the top cap from 0 to
                // π/2. The last bottom point and the first top point both sit at x = radius, at y
                // = -halfLength and +halfLength, so the straight side is the single span between
                // them. capSegments 4 gives 10 profile points.
                float angle = -Mathf.PI * 0.5f + Mathf.PI * 0.5f * i / capSegments;
                profile.Add(new Vector2(radius * Mathf.Cos(angle), -halfLength + radius * Mathf.Sin(angle)));
                profileAngles.Add(angle);
            }
            for (int i = 0; i <= capSegments; i++)
            {
                float angle = Mathf.PI * 0.5f * i / capSegments;
                profile.Add(new Vector2(radius * Mathf.Cos(angle), halfLength + radius * Mathf.Sin(angle)));
                profileAngles.Add(angle);
            }

            int count = profile.Count;
            var vertices = new List<Vector3>();
            var normals = new List<Vector3>();
            var uvs = new List<Vector2>();
            // Columns run from phi 0 to a full turn inclusive, so the first and last share
            // positions but carry u 0 and 1. Vertices are stored column by column; 8 radial
            // segments and 10 profile points give 90 of them.
            for (int j = 0; j <= radialSegments; j++)
            {
                float phi = Mathf.PI * 2f * j / radialSegments;
                float sin = Mathf.Sin(phi), cos = Mathf.Cos(phi);
                for (int i = 0; i < count; i++)
                {
                    Vector2 p = profile[i];
                    float a = profileAngles[i];
                    // At phi = 0 a profile point lands on -Z. The normal is built from the stored
                    // angle rather than the position, which keeps it of unit length and horizontal
                    // along the straight side.
                    vertices.Add(new Vector3(p.x * sin, p.y, -p.x * cos));
                    normals.Add(new Vector3(Mathf.Cos(a) * sin, Mathf.Sin(a), -Mathf.Cos(a) * cos));
                    uvs.Add(new Vector2(j / (float)radialSegments, i / (float)(count - 1)));
                }
            }

            var triangles = new List<int>();
            for (int j = 0; j < radialSegments; j++)
            {
                for (int i = 0; i < count - 1; i++)
                {
                    // a is row i in column j and b the same row in the next column. c is the row
                    // above in the next column, and d the row above in column j.
                    int a = j * count + i;
                    int b = a + count;
                    int c = a + count + 1;
                    int d = a + 1;
                    triangles.AddRange(new[] { a, b, d, c, d, b });
                }
            }

            return BuildMesh("DebugCapsule", vertices, normals, uvs, triangles);
        }

        private static Mesh BuildMesh(string name, List<Vector3> vertices, List<Vector3> normals, List<Vector2> uvs, List<int> triangles)
        {
            var mesh = new Mesh { name = name };
            // The normal and uv lists are indexed like the vertices. Vertices are set before
            // triangles because the engine checks each index against the current vertex count.
            // Each call returns a newly created Mesh.
            mesh.SetVertices(vertices);
            mesh.SetNormals(normals);
            mesh.SetUVs(0, uvs);
            mesh.SetTriangles(triangles.ToArray(), 0);
            return mesh;
        }
    }
}

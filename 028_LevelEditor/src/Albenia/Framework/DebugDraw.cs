/*
 * Draws debug shapes in immediate mode through Unity's GL API. Each drawer first activates one
 * shared line material, then emits vertices between GL.Begin and GL.End. That material is built on
 * first use, blends by alpha, culls nothing, writes no depth and always passes the depth test, so
 * shapes show through scene geometry. Matrix overloads push the given matrix, so their points are
 * in that local space, and pop it afterwards; Transform overloads pass the transform's
 * localToWorldMatrix. Cube and sphere vertex data are cached in static fields on first request.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace Albenia.Framework {
  public static class DebugDraw {
    /// <summary>
    /// On first read this creates a temporary primitive cube, copies its shared mesh vertices and
    /// destroys the object; later reads return the cached array.
    /// </summary>
    public static Vector3[] CubeVerts {
      get {
        if (Helpers.IsNull (_cubeVerts)) {
          // Generate from unit cube
          var tmp_cube = GameObject.CreatePrimitive (PrimitiveType.Cube);
          var mf       = tmp_cube.GetComponentInChildren<MeshFilter> ();
          _cubeVerts = mf.sharedMesh.vertices;
          Helpers.SafeDestroy (tmp_cube);
        }

        return _cubeVerts;
      }
    }

    // Converts an angle on a circle to a point on its circumference
    static Vector2 PointInCircumference (float radius, float angleInDegrees, Vector2 origin) {
      // Convert degrees to radians.
      float x         = (radius * Mathf.Cos (angleInDegrees * Mathf.Deg2Rad)) + origin.x;
      // For radius 2, angle 90 and a zero origin, x = 2·cos 90° ≈ 0 and y = 2·sin 90° = 2.
      float y         = (radius * Mathf.Sin (angleInDegrees * Mathf.Deg2Rad)) + origin.y;
      var   directVec = new Vector2 (x, y);

      return directVec;
    }

    /// <summary>
    /// Returns an unindexed triangle list with six vertices per segment: a side triangle to the
    /// apex at the given height and a base triangle to the origin. For example, subdivAxis 4 gives
    /// 24 vertices, and 0 gives an empty array.
    /// </summary>
    public static Vector3[] GenerateConeVerts (float radius, float height, int subdivAxis) {
      var baseVerts = new Vector3[subdivAxis];

      for (int i = 0; i < subdivAxis; i++) {
        // The circle's x and y become the ring's x and z at y = 0; subdivAxis 4 places points at
        // 0, 90, 180 and 270 degrees.
        var baseV = PointInCircumference (radius, i * (360f / subdivAxis), Vector2.zero);
        baseVerts[i] = new Vector3 (baseV.x, 0f, baseV.y);
      }

      var verts = new System.Collections.Generic.List<Vector3> ();

      for (int i = 0; i < subdivAxis; i++) {
        verts.Add (baseVerts[i]);
        // The last segment wraps to the first ring point so the cone closes.
        verts.Add (i < subdivAxis - 1 ? baseVerts[i + 1] : baseVerts[0]);
        verts.Add (Vector3.up * height);
        verts.Add (baseVerts[i]);
        verts.Add (i < subdivAxis - 1 ? baseVerts[i + 1] : baseVerts[0]);
        verts.Add (Vector3.zero);
      }

      return verts.ToArray ();
    }

    #region Utility Drawers
    /// <summary>
    /// Property IDs are looked up once so CreateLineMaterial sets values without string lookups.
    /// </summary>
    static readonly int _srcBlend = Shader.PropertyToID ("_SrcBlend");
    static readonly int _dstBlend = Shader.PropertyToID ("_DstBlend");
    static readonly int _cull     = Shader.PropertyToID ("_Cull");
    static readonly int _zWrite   = Shader.PropertyToID ("_ZWrite");
    static readonly int _zTest    = Shader.PropertyToID ("_ZTest");

    /// <summary>
    /// Lazily filled caches shared by every call; nothing resets them.
    /// </summary>
    static Material _lineMaterial;
    static Mesh     _sphereMesh;
    static Vector3[] _sphereVerts;
    static int[]     _sphereTris;
    static Vector3[] _cubeVerts;

    // will be created automatically
    static Material LineMaterial {
      get { 
        // Unity has a built-in shader that is useful for drawing
        // simple colored things.
        if (_lineMaterial == null) {
          CreateLineMaterial ();
        }

        return _lineMaterial;
      }
    }

    /// <summary>
    /// HideAndDontSave keeps the material out of the hierarchy and saved scenes, and stops
    /// UnloadUnusedAssets from freeing it.
    /// </summary>
    static void CreateLineMaterial () {
      if (!_lineMaterial) {
        Shader shader = Shader.Find ("Hidden/Internal-Colored");
        _lineMaterial = new Material (shader) {
          hideFlags = HideFlags.HideAndDontSave
        };
        _lineMaterial.SetInt (_srcBlend, (int) UnityEngine.Rendering.BlendMode.SrcAlpha);
        _lineMaterial.SetInt (_dstBlend, (int) UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
        _lineMaterial.SetInt (_cull, (int) UnityEngine.Rendering.CullMode.Off);
        // With no depth writes and an always-passing depth test, debug lines draw over geometry
        // and never hide later draws.
        _lineMaterial.SetInt (_zWrite, 0);
        _lineMaterial.SetInt (_zTest, (int) CompareFunction.Always);
      }
    }
    #endregion

    #region PUBLIC INTERFACE

    public static void DrawLine (Vector3 posA, Vector3 posB, Color? col = null) {
      // SetPass has to come before GL.Begin, or the vertices are drawn with whatever material was
      // set last.
      LineMaterial.SetPass (0);

      GL.Begin (GL.LINES);
      GL.Color (col ?? Color.white);
      GL.Vertex (posA);
      GL.Vertex (posB);
      GL.End ();
    }

    /// <summary>
    /// Emits three world-aligned line pairs, each reaching size on both sides of pos, so each line
    /// is 2·size long.
    /// </summary>
    public static void DrawCrosshair (Vector3 pos, float size = 1f, Color? col = null) {
      LineMaterial.SetPass (0);

      GL.Begin (GL.LINES);
      GL.Color (col ?? Color.white);
      GL.Vertex (pos + size * Vector3.right);
      GL.Vertex (pos + size * Vector3.left);
      GL.Vertex (pos + size * Vector3.up);
      GL.Vertex (pos + size * Vector3.down);
      GL.Vertex (pos + size * Vector3.forward);
      GL.Vertex (pos + size * Vector3.back);
      GL.End ();
    }

    public static void DrawCrosshair (Transform t, float size = 1f, Color? col = null) {
      DrawCrosshair (t.localToWorldMatrix, size, col);
    }

    /// <summary>
    /// Unlike the point overload, this draws only the local X and Z lines, each reaching hs each
    /// way, so each line is size long.
    /// </summary>
    public static void DrawCrosshair (Matrix4x4 m, float size = 1f, Color? col = null) {
      var hs = size * 0.5f;

      LineMaterial.SetPass (0);

      // The push and pop keep m from applying to later GL calls.
      GL.PushMatrix ();
      GL.MultMatrix (m);

      GL.Begin (GL.LINES);
      GL.Color (col ?? Color.white);
      GL.Vertex3 (-hs, 0, 0);
      GL.Vertex3 (hs, 0, 0);
      GL.Vertex3 (0, 0, -hs);
      GL.Vertex3 (0, 0, hs);
      GL.End ();

      GL.PopMatrix ();
    }

    /// <summary>
    /// Each axis is a line from m's origin along its local axis, in that axis's colour.
    /// </summary>
    public static void DrawAxes (Matrix4x4 m, Color colX, Color colY, Color colZ, float size = 1f) {
      LineMaterial.SetPass (0);

      GL.PushMatrix ();
      GL.MultMatrix (m);

      GL.Begin (GL.LINES);
      GL.Color (colX);
      GL.Vertex3 (0, 0, 0);
      GL.Vertex3 (size, 0, 0);

      GL.Color (colY);
      GL.Vertex3 (0, 0, 0);
      GL.Vertex3 (0, size, 0);

      GL.Color (colZ);
      GL.Vertex3 (0, 0, 0);
      GL.Vertex3 (0, 0, size);

      GL.End ();

      GL.PopMatrix ();
    }

    public static void DrawAxes (Matrix4x4 m, float size = 1f) {
      DrawAxes (m, Color.red, Color.green, Color.blue, size);
    }

    public static void DrawAxes (Transform t, Color colX, Color colY, Color colZ, float size = 1f) {
      DrawAxes (t.localToWorldMatrix, colX, colY, colZ, size);
    }

    public static void DrawAxes (Transform t, float size = 1f) {
      DrawAxes (t, Color.red, Color.green, Color.blue, size);
    }

    // draws a circle in xz plane
    public static void DrawCircleXZ (Vector3 centre,
                                     float   radius      = 1f,
                                     Color?  colour      = null,
                                     uint    numSegments = 12u) {
      LineMaterial.SetPass (0);

      GL.Begin (GL.LINES);
      GL.Color (colour ?? Color.white);
      // The step angle is 2π/numSegments, so the default of 12 gives 30° per segment.
      var theta   = Mathf.PI * 2 / (float) numSegments;
      // The circle starts at +z because sin feeds x and cos feeds z.
      var lastPos = centre + new Vector3 (radius * Mathf.Sin (0), 0, radius * Mathf.Cos (0));
      // The loop runs to numSegments inclusive. At i = 0 it emits a zero-length segment, since
      // lastPos already holds that point, and the last step returns to the start to close the
      // circle.
      for (uint i = 0; i <= numSegments; i++) {
        Vector3 direction = centre +
          new Vector3 (
            radius * Mathf.Sin (theta * (float) i),
            0,
            radius * Mathf.Cos (theta * (float) i)
          );

        GL.Vertex (lastPos);
        GL.Vertex (direction);
        lastPos = direction;
      }

      GL.End ();
    }

    /// <summary>
    /// Fills basisU and basisV with two unit vectors that are perpendicular to each other and to
    /// axis.
    /// </summary>
    static void MakeBasis (Vector3 axis, ref Vector3 basisU, ref Vector3 basisV) {
      // Compute the length.
      float length = axis.magnitude;

      // Avoid making b parallel to a, which can occur if a only has one
      // non-zero component.
      float b = (axis.x > 0 ? length : -length);
      float a = axis.x + b;

      // These values form the second and third columns of the reflection that maps axis onto the x
      // axis. That is why both results come out unit length and orthogonal for any axis length.
      float f = -1 / (b * a);
      float e = f * axis.y;
      basisU.x = e * a;
      basisU.y = 1 + e * axis.y;
      basisU.z = e * axis.z;
      float d = f * axis.z;
      basisV.x = d * a;
      basisV.y = d * axis.y;
      basisV.z = 1 + d * axis.z;
    }

    public static void DrawCircle (Vector3 centre,
                                   Vector3 normal,
                                   float   radius      = 1f,
                                   Color?  colour      = null,
                                   uint    numSegments = 12u) {
      // A normal pointing almost straight up takes the XZ path; a downward normal is handled by
      // MakeBasis instead.
      if (Mathf.Abs (normal.normalized.y - 1f) < 0.015f) {
        DrawCircleXZ (centre, radius, colour, numSegments);

        return;
      }

      LineMaterial.SetPass (0);

      GL.Begin (GL.LINES);
      GL.Color (colour ?? Color.white);

      var   theta = Mathf.PI * 2 / (float) numSegments;
      // These starting values are fully overwritten by MakeBasis.
      var   basisU = Vector3.up;
      var   basisV = Vector3.forward;
      MakeBasis (normal, ref basisU, ref basisV);
      // The point at angle 0 is centre + radius·basisU, which matches i = 0 in the loop below.
      var   lastPos = centre + radius * basisU;

      for (uint i = 0; i <= numSegments; i++) {
        Vector3 direction = centre + radius * (Mathf.Cos (theta * (float) i) * basisU +
          Mathf.Sin (theta * (float) i) * basisV);

        GL.Vertex (lastPos);
        GL.Vertex (direction);
        lastPos = direction;
      }

      GL.End ();
    }

    /// <summary>
    /// When filled is null or false, the triangle is drawn as a closed outline through DrawPolyLine
    /// with the identity matrix.
    /// </summary>
    public static void DrawTriangle (Vector3 v1, Vector3 v2, Vector3 v3, Color? colour = null, bool? filled = null) {
      LineMaterial.SetPass (0);

      if (filled ?? false) {
        GL.Begin (GL.TRIANGLES);
        GL.Color (colour ?? Color.white);
        GL.Vertex (v1);
        GL.Vertex (v2);
        GL.Vertex (v3);
        GL.End ();
      } else {
        DrawPolyLine (Matrix4x4.identity, new Vector3[] { v1, v2, v3 }, true, colour);
      }
    }

    public static void DrawPolyLine (Vector3[] points, bool closed = false, Color? colour = null) {
      DrawPolyLine (Matrix4x4.identity, points, closed, colour);
    }

    public static void DrawPolyLine (Matrix4x4 m, Vector3[] points, bool closed = false, Color? colour = null) {
      LineMaterial.SetPass (0);

      GL.PushMatrix ();
      GL.MultMatrix (m);

      // LINE_STRIP joins consecutive points. A closed shape repeats the first point, but only with
      // more than two points, so a closed two-point line stays a single segment.
      GL.Begin (GL.LINE_STRIP);
      GL.Color (colour ?? Color.white);

      foreach (var p in points) {
        GL.Vertex (p);
      }

      // Close polyline
      if (closed && points.Length > 2) {
        GL.Vertex (points[0]);
      }

      GL.End ();

      GL.PopMatrix ();
    }

    /// <summary>
    /// Every three indices form a triangle whose three edges are emitted as separate line pairs, so
    /// shared edges are drawn twice. Indices must come in threes and lie within vertices.
    /// </summary>
    public static void DrawTriMesh (Matrix4x4 m, Vector3[] vertices, int[] indices, Color? colour) {
      LineMaterial.SetPass (0);

      GL.PushMatrix ();
      GL.MultMatrix (m);

      GL.Begin (GL.LINES);
      GL.Color (colour ?? Color.white);

      for (var i = 0; i < indices.Length; i += 3) {
        GL.Vertex (vertices[indices[i]]);
        GL.Vertex (vertices[indices[i + 1]]);
        GL.Vertex (vertices[indices[i + 1]]);
        GL.Vertex (vertices[indices[i + 2]]);
        GL.Vertex (vertices[indices[i + 2]]);
        GL.Vertex (vertices[indices[i]]);
      }

      GL.End ();

      GL.PopMatrix ();
    }

    public static void DrawSphere (Matrix4x4 m, Color? colour = null) {
      // The sphere mesh is built once and its vertex and index arrays are cached. If the builder
      // returns null, nothing is drawn and the build is retried on the next call.
      if (Helpers.IsNull (_sphereMesh)) {
        _sphereMesh  = DebugDrawThreeJs.SphereGeometry (0.5f, 8, 6, 0f, Mathf.PI * 2f, 0f, Mathf.PI);
        if (Helpers.IsNull (_sphereMesh)) {
          return;
        }

        // Reading Mesh.vertices and Mesh.triangles returns fresh copies, so they are copied once
        // here rather than on every draw.
        _sphereVerts = _sphereMesh.vertices;
        _sphereTris  = _sphereMesh.triangles;
      }

      DrawTriMesh (m, _sphereVerts, _sphereTris, colour);
    }
    #endregion
  }

}

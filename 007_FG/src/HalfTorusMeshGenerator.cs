using UnityEngine;

/// <summary>
/// Builds a torus mesh in static fields, so calls must not overlap; each call replaces the arrays
/// it returns through the new Mesh.
/// </summary>
public static class HalfTorusMeshGenerator {
    [Min(0)] private static float _radius;
    [Min(2)] private static int _thetaSubdivisions;
    private static int _thetaVerts;
    [Min(3)] private static int _phiSubdivisions;
    [Min(2f * Mathf.PI / 3.0f)] private static float _dPhi;
    private const float TwoPi = 2f * Mathf.PI;
    private static float _halfThickness;
    
    private static Vector3[] _verts;
    private static Vector3[] _normals;
    private static int[] _tris;

    private static uint CalculatePhiSubdivisions(float phiSegLength) {
        // Angle whose chord at the ring's outer edge equals phiSegLength, e.g. length 1 at radius
        // 4 and half thickness 1 gives about 0.2 rad.
        _dPhi = 2f * Mathf.Atan(phiSegLength / (2f * (_radius + _halfThickness)));
        // Rounds up so no segment is longer than requested; 2*pi / 0.2 gives 32 segments.
        return (uint)Mathf.CeilToInt(TwoPi / _dPhi);
    }

    private static void GenerateVertsAndNormals() {
        // One more vertex than segments, because theta runs from 0 to pi inclusive and both ends
        // need a vertex.
        _thetaVerts = _thetaSubdivisions + 1;
        _verts = new Vector3[_thetaVerts * _phiSubdivisions];
        _normals = new Vector3[_thetaVerts * _phiSubdivisions];

        float theta, phi, phiVertsCos, phiVertsSin, thetaVertsCos;
        // Theta spans only pi, which makes each cross-section a half circle and the mesh a half
        // torus.
        float deltaTheta = Mathf.PI / _thetaSubdivisions;
        // Phi spans the full circle, so the last segment joins back to the first instead of
        // repeating it.
        float deltaPhi = TwoPi / _phiSubdivisions;

        Vector3 segmentCenter, segmentToVertex;

        for (var phiSubdiv = 0; phiSubdiv < _phiSubdivisions; phiSubdiv++) {
            phi = phiSubdiv * deltaPhi;
            phiVertsCos = Mathf.Cos(phi); // normal x axis scale
            phiVertsSin = Mathf.Sin(phi); // normal z axis scale

            segmentCenter = new Vector3(phiVertsCos, 0.0f, phiVertsSin) * _radius;

            for (var thetaSubdiv = 0; thetaSubdiv < _thetaVerts; thetaSubdiv++) {
                theta = thetaSubdiv * deltaTheta;
                thetaVertsCos = Mathf.Cos(theta);
                // The unit cross-section direction scaled by half thickness; it also serves as the
                // normal, which stays unnormalised in length.
                segmentToVertex = new Vector3(thetaVertsCos * phiVertsCos, Mathf.Sin(theta), thetaVertsCos * phiVertsSin) * _halfThickness;

                var idx = _thetaVerts * phiSubdiv + thetaSubdiv;
                _verts[idx] = segmentCenter + segmentToVertex;
                _normals[idx] = segmentToVertex;
            }
        }
    }

    private static void GenerateTris() {
        var count = _verts.Length;
        // Two triangles of three indices for each quad between adjacent phi and theta segments.
        _tris = new int[_phiSubdivisions * _thetaSubdivisions * (2 * 3)];

        var i = 0;

        int bl, // other vertex is br = bl + 1
            tl; // other vertex is tr = tl + 1 % count
        
        for (var phiSubdiv = 0; phiSubdiv < _phiSubdivisions; ++phiSubdiv) {
            for (var thetaSubdiv = 0; thetaSubdiv < _thetaSubdivisions; ++thetaSubdiv) {
                bl = phiSubdiv * _thetaVerts + thetaSubdiv;
                // The modulo wraps the last phi ring onto ring zero, closing the loop around the Y
                // axis.
                tl = (bl + _thetaVerts + 1) % count; // wraps the last vert in a line to the first vert (in phi)
                
                // bl
                _tris[i++] = bl;
                
                // br
                _tris[i++] = bl + 1;
                
                // tr
                _tris[i++] = tl;

                // bl
                _tris[i++] = bl;

                // tr
                _tris[i++] = tl;

                // tl
                _tris[i++] = (bl + _thetaVerts) % count;
            }
        }
    }

    /// <summary>
    /// Callers must set the radius, half thickness and both subdivision counts first.
    /// </summary>
    private static Mesh BuildMesh() {
        GenerateVertsAndNormals();
        GenerateTris();
        return new Mesh {
            vertices = _verts, 
            triangles = _tris, 
            normals = _normals, 
            hideFlags = HideFlags.DontSaveInEditor
        };
    }

    /// <summary>
    /// Generates a half torus mesh around the Y-Axis, facing along the +X-Axis
    /// </summary>
    /// <param name="radius">Radius from origin to ring center</param>
    /// <param name="thickness">Ring thickness from edge to edge</param>
    /// <param name="phiSubdivisions">Number of segments about the ring</param>
    /// <param name="thetaSubdivisions">Number of segments about the circumference of the ring</param>
    /// <returns>A new mesh with half torus shape containing normals and triangles.</returns>
    public static Mesh BuildMesh(float radius, float thickness, uint phiSubdivisions, uint thetaSubdivisions) {
        _radius = radius;
        _halfThickness = thickness / 2f;
        // Values above int.MaxValue turn negative in this cast.
        _phiSubdivisions = (int)phiSubdivisions;
        _thetaSubdivisions = (int)thetaSubdivisions;
        
        return BuildMesh();
    }

    /// <summary>
    /// Generates a half torus mesh around the Y-Axis, facing along the +X-Axis
    /// </summary>
    /// <param name="radius">Radius from origin to ring center</param>
    /// <param name="thickness">Ring thickness from edge to edge</param>
    /// <param name="phiSegLength">Desired arc length of the segment around the circumference of the ring</param>
    /// <param name="thetaSubdivisions">Number of segments about the circumference of the ring</param>
    /// <returns>A new mesh with half torus shape containing normals and triangles.</returns>
    public static Mesh BuildMesh(float radius, float thickness, float phiSegLength, uint thetaSubdivisions) {
        _radius = radius;
        _halfThickness = thickness / 2f;
        _thetaSubdivisions = (int)thetaSubdivisions;
        
        // Sets radius and half thickness before computing the phi count, since
        // CalculatePhiSubdivisions reads them.
        return BuildMesh(radius, thickness, CalculatePhiSubdivisions(phiSegLength), thetaSubdivisions);
    }
}

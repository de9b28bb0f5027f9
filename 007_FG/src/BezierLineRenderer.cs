/*
 * Samples a quadratic Bezier curve through three transforms and writes the points into a
 * LineRenderer every frame, also in edit mode, so the line follows the points as they are moved in
 * the editor.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class BezierLineRenderer : MonoBehaviour
{
    public Transform point1;
    public Transform point2;
    public Transform point3;
    public LineRenderer lineRenderer;
    public int vertexCount = 12;

    void Start()
    {
    }

    void Update()
    {
        List<Vector3> pointList = new List<Vector3>();

        // Lerping two segments at the same ratio and then lerping between them gives the curve
        // point. With vertexCount 12 the ratio steps by 1/12, giving up to 13 points from point1
        // toward point3.
        for (float ratio = 0f; ratio <= 1f; ratio += 1f / vertexCount)
        {
            Vector3 tangentLineVertex1 = Vector3.Lerp(point1.position, point2.position, ratio);
            Vector3 tangentLineVertex2 = Vector3.Lerp(point2.position, point3.position, ratio);
            Vector3 bezierPoint = Vector3.Lerp(tangentLineVertex1, tangentLineVertex2, ratio);
            pointList.Add(bezierPoint);
        }

        lineRenderer.positionCount = pointList.Count;
        lineRenderer.SetPositions(pointList.ToArray());
    }
}

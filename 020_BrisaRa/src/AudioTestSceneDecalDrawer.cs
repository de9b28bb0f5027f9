/*
 * Draws a flat circle of the chosen radius with this object's LineRenderer, in the editor as well
 * as in play. The point count and angle step both come from _thetaScale.
 */
using UnityEngine;

[ExecuteAlways]
public class AudioTestSceneDecalDrawer : MonoBehaviour
{
    [SerializeField]
    private float _thetaScale = 0.01f;
    [SerializeField]
    private float _lineWidth = 1f;
    [SerializeField]
    private float _radius = 3f;
    
    private void Start()
    {
        LineRenderer lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.useWorldSpace = false;
        lineRenderer.startWidth = _lineWidth;
        lineRenderer.endWidth = _lineWidth;

        float sizeValue = 0f;
        // With the default 0.01 this gives 1/0.01 + 1 = 101 points, one more than a full turn
        // needs, so the last point laps past the first and closes the ring.
        int size = (int) (1f/_thetaScale + 1f);
        lineRenderer.positionCount = size;

        for (int i = 0; i < size; ++i)
        {
            // The angle grows before it is used, so the first point sits at 2π·0.01 rather than at
            // zero.
            sizeValue += (2.0f * Mathf.PI * _thetaScale);

            float x = _radius * Mathf.Cos(sizeValue);
            float z = _radius * Mathf.Sin(sizeValue);

            // The positions are local because useWorldSpace is off, yet the height is taken from
            // the object's world Y.
            lineRenderer.SetPosition(i, new Vector3(x, transform.position.y, z));
        }
    }
}

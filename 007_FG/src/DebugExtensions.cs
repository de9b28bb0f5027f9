/*
 * Draws a debug arrow as three rays: the shaft from pos to pos + direction, and two short head
 * strokes leaning back from the tip. The overload without a colour draws in white. A zero
 * direction draws nothing, because LookRotation needs a non-zero forward.
 */
using System;
using System.Diagnostics;
using Object = System.Object;

public static class DebugExtensions
{
    public static void DrawArrow(UnityEngine.Vector3 pos, UnityEngine.Vector3 direction, float duration=0, float arrowHeadLength = 0.25f, float arrowHeadAngle = 20.0f)
    {
        if (direction == UnityEngine.Vector3.zero)
            return;

        DrawArrow(pos, direction, UnityEngine.Color.white, duration, arrowHeadLength, arrowHeadAngle);
    }

    public static void DrawArrow(UnityEngine.Vector3 pos, UnityEngine.Vector3 direction, UnityEngine.Color color, float duration=0,  float arrowHeadLength = 0.25f, float arrowHeadAngle = 20.0f)
    {
        if (direction == UnityEngine.Vector3.zero)
            return;

        UnityEngine.Debug.DrawRay(pos, direction, color,duration);

        // Yawing forward by 180 ± the head angle points each stroke back along the shaft, tilted
        // to either side; with the defaults that is 20° off the shaft and 0.25 units long.
        UnityEngine.Vector3 right = UnityEngine.Quaternion.LookRotation(direction) * UnityEngine.Quaternion.Euler(0, 180+arrowHeadAngle, 0) * new UnityEngine.Vector3(0, 0, 1);
        UnityEngine.Vector3 left = UnityEngine.Quaternion.LookRotation(direction) * UnityEngine.Quaternion.Euler(0, 180-arrowHeadAngle, 0) * new UnityEngine.Vector3(0, 0, 1);
        UnityEngine.Debug.DrawRay(pos + direction, right * arrowHeadLength, color);
        UnityEngine.Debug.DrawRay(pos + direction, left * arrowHeadLength, color);
    }
}

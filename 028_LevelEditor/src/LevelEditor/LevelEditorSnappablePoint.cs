using System;
using UnityEngine;
using Albenia.Framework;

namespace LevelEditor
{
    /// <summary>
    /// Implementation of LevelEditorSnappableBase which represents a simple point.
    /// At design-time this is visualised as an axis-aligned cube.
    /// </summary>
    public class LevelEditorSnappablePoint : LevelEditorSnappableBase
    {
        /// <summary>
        /// Draw the snappable point
        /// </summary>
        private void OnRenderObject()
        {
            // Any visualisation value without a case here throws, the same as in the plane shape.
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
                    // The cube's size comes from _markerSize, not from the range, so in Artist
                    // view the marker's size does not depend on the magnetism range.
                    var scale = Vector3.one * _markerSize;
                    var matrix = Matrix4x4.TRS(pos, trans.rotation, scale);
                    DebugDraw.DrawPolyLine(matrix, DebugDraw.CubeVerts, true, VisualColour);

                    // An omnidirectional point has no single facing, so the forward arrow is shown
                    // only for directional points.
                    if (!_settings.PointsAreOmnidirectional)
                    {
                        var range = _settings.ApplyMagnetismScaleToVisuals ? ScaledRange : Range;
                        DrawArrow(pos, pos + range * trans.forward, ArrowColour);
                    }
                    }
                    break;

                case LevelEditorSnappableSettings.Visualisation.Designer:
                    {
                    var trans = transform;
                    var pos = trans.position;
                    var range = _settings.ApplyMagnetismScaleToVisuals ? ScaledRange : Range;
                    // The scale is twice the range, so a unit-diameter sphere mesh reaches exactly
                    // the range.
                    var matrix = Matrix4x4.TRS(pos, trans.rotation, Vector3.one * 2.0f * range);
                    DebugDraw.DrawSphere(matrix, new Color(0.0f, 0.5f, 0.5f, 0.25f));

                    var forward = trans.forward;
                    DrawArrow(pos, pos + range * forward, ArrowColour);

                    // For omnidirectional points, arrows are drawn along all six local axes so the
                    // view matches snapping from any direction.
                    if (_settings.PointsAreOmnidirectional)
                    {
                        var right = trans.right;
                        var up = trans.up;

                        DrawArrow(pos, pos - range * forward, ArrowColour);
                        DrawArrow(pos, pos + range * right, ArrowColour);
                        DrawArrow(pos, pos - range * right, ArrowColour);
                        DrawArrow(pos, pos + range * up, ArrowColour);
                        DrawArrow(pos, pos - range * up, ArrowColour);
                    }
                    }
                    break;

                case LevelEditorSnappableSettings.Visualisation.Fillets:
                    // NA - Points have no volume along any axis
                    break;
            }
        }

        /// <summary>
        /// Determine which positions in local space to use for visualsing/attached at when snapping.
        /// </summary>
        /// <param name="socket">Instance which we're attempting to plug into</param>
        /// <param name="plugPos">Resulting point on this which should be used for snapping</param>
        /// <param name="socketPos">Resulting point on socket which should be used for snapping</param>
        protected override void CalculatePositions(LevelEditorSnappableBase socket, out Vector3 plugPos, out Vector3 socketPos)
        {
            switch (socket)
            {
                case LevelEditorSnappablePoint _:
                case LevelEditorSnappableDirectionalPoint _:
                    // Between two points there is nothing to search, so both transform positions
                    // are used directly.
                    plugPos = transform.position;
                    socketPos = socket.transform.position;
                    return;

                case LevelEditorSnappableBar bar:
                    plugPos = transform.position;
                    // The bar is passed as start, direction and length, so the closest point is
                    // clamped to the segment rather than the infinite line.
                    socketPos = GeomUtils.ClosestPointOnLineSegmentToPoint(bar.StartPos, bar.BarDirection, bar.Length, plugPos);
                    return;

                case LevelEditorSnappablePlane plane:
                    plugPos = transform.position;
                    socketPos = GeomUtils.ClosestPointInFaceToPoint(plane.Corners, plugPos);
                    return;
            }

            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Determine if two LevelEditorSnappableBase shapes are compatible with each other, according to some project-specific rules.
        /// This efficiently handles any omnidirectional points
        /// </summary>
        /// <param name="socket">docking target</param>
        /// <returns>true if this can be plugged into the socket</returns>
        private protected override bool CompatibleWith(LevelEditorSnappableBase socket)
        {
            // When points are omnidirectional, every socket is accepted and the base compatibility
            // rules are skipped.
            return _settings.PointsAreOmnidirectional || base.CompatibleWith(socket);
        }
    }
}

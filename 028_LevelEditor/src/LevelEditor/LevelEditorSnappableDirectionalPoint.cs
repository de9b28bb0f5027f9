/*
 * Draws a directional snap point in the editor and works out where it meets another snappable.
 * This point's own position is always the plug position, and the socket position is the closest
 * point on whatever shape the other snappable has.
 */
using UnityEngine;

namespace LevelEditor
{
	public class LevelEditorSnappableDirectionalPoint : LevelEditorSnappableBase
	{
		private void OnRenderObject()
		{
			// Unity calls this after rendering. The settings' visualisation mode picks what is
			// drawn; Off and Fillets draw nothing.
			switch(_settings.CurrentVisualisation)
			{
				case LevelEditorSnappableSettings.Visualisation.Off:
					break;
				case LevelEditorSnappableSettings.Visualisation.Artist:
				{
					Transform t = transform;
					Vector3 position = t.position;
					Matrix4x4 mat = Matrix4x4.TRS(position, t.rotation, _markerSize * Vector3.one);
					Albenia.Framework.DebugDraw.DrawPolyLine(mat, Albenia.Framework.DebugDraw.CubeVerts, true, VisualColour);

					// The arrow runs along the local forward axis for the snapping range, or for
					// the scaled range when the settings apply magnetism scaling to visuals.
					DrawArrow(position, position + (_settings.ApplyMagnetismScaleToVisuals ? ScaledRange : Range) * t.forward, ArrowColour);

					break;
				}
				case LevelEditorSnappableSettings.Visualisation.Designer:
				{
					Transform t = transform;
					Vector3 position = t.position;
					float range = _settings.ApplyMagnetismScaleToVisuals ? ScaledRange : Range;
					// The sphere is scaled by twice the range, so a range of 3 gives a uniform
					// scale of 6.
					Matrix4x4 mat = Matrix4x4.TRS(position, t.rotation, 2.0f * range * Vector3.one);
					Albenia.Framework.DebugDraw.DrawSphere(mat, VisualColour);

					DrawArrow(position, position + range * t.forward, ArrowColour);
				}
				break;
				case LevelEditorSnappableSettings.Visualisation.Fillets:
					break;
				default:
					throw new System.ArgumentOutOfRangeException();
			}
		}

		protected override void CalculatePositions(LevelEditorSnappableBase socket, out Vector3 plugPos, out Vector3 socketPos)
		{
			switch(socket)
			{
				case LevelEditorSnappablePoint _:
				case LevelEditorSnappableDirectionalPoint _:
					plugPos = transform.position;
					socketPos = socket.transform.position;
					break;
				case LevelEditorSnappableBar bar:
					plugPos = transform.position;
					// Bars and planes give the nearest point on their segment or face to this
					// point, rather than their own origin.
					socketPos = Albenia.Framework.GeomUtils.ClosestPointOnLineSegmentToPoint(bar.StartPos, bar.BarDirection, bar.Length, plugPos);
					break;
				case LevelEditorSnappablePlane plane:
					plugPos = transform.position;
					socketPos = Albenia.Framework.GeomUtils.ClosestPointInFaceToPoint(plane.Corners, plugPos);
					break;
				default:
					throw new System.ArgumentOutOfRangeException();
			}
		}
	}
}

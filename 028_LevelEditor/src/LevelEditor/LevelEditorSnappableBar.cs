using System;
using System.Runtime.Serialization;
using UnityEngine;
using Albenia.Framework;
using Albenia.Framework.ExtensionMethods;
using Vector3Extensions = Albenia.Framework.ExtensionMethods.Vector3Extensions;

namespace LevelEditor
{
	/// <summary>
	/// Snappable object whose magnetic volume is a capsule lying along the LocalX axis.
	/// Snaps to points, other bars or planes.
	/// </summary>
	public class LevelEditorSnappableBar : LevelEditorSnappableBase
	{
		#region Public vars

		public float Length
		{
			get => _length;
			set => _length = value;
		}

		/// <summary>
		/// Position of the end of the bar in LocalX = -1 (world space)
		/// </summary>
		public Vector3 StartPos
		{
			get
			{
				Transform t = transform;
				Vector3 pos = t.position;
				Vector3 right = t.right;
				// Half the length either side of the pivot, e.g. Length 4 at the origin facing +X
				// gives StartPos (-2, 0, 0).
				Vector3 startPos = pos - 0.5f * Length * right;
				return startPos;
			}
		}

		/// <summary>
		/// Position of the end of the bar in LocalX = 1 (world space)
		/// </summary>
		public Vector3 EndPos
		{
			get
			{
				Transform t = transform;
				Vector3 pos = t.position;
				Vector3 right = t.right;
				Vector3 endPos = pos + 0.5f * Length * right;
				return endPos;
			}
		}

		public Vector3 BarDirection => transform.right;

		#endregion // Public vars


		#region Protected/private vars

		[DataMember][SerializeField][Range(0.01f, 100f)] private float _length = 4f;

		/// <summary> Radius of _capsuleMesh </summary>
		private float _capsuleRadius;

		/// <summary> Length of _capsuleMesh </summary>
		private float _capsuleLength;

		/// <summary> Mesh used to render a round-edged bar in the Designer visualisation.</summary>
		private Mesh _capsuleMesh;

		/// <summary> Cached verts from _capsuleMesh </summary>
		private Vector3[] _capsuleVerts;

		/// <summary> Cached tris from _capsuleMesh </summary>
		private int[] _capsuleTris;


		#endregion // Protected/private vars


		#region Unity overrides


		private protected virtual void OnRenderObject()
		{
			switch (_settings.CurrentVisualisation)
			{
				case LevelEditorSnappableSettings.Visualisation.Off:
					break;

				case LevelEditorSnappableSettings.Visualisation.Artist:
				{
					if (_settings.CurrentVisualisation == LevelEditorSnappableSettings.Visualisation.Artist)
					{
						// Draw bar line with magnetism range
						var t = transform;
						Vector3 centre = t.position;
						// Scaling the unit cube by Length on X stretches it end to end between
						// StartPos and EndPos.
						Matrix4x4 matrix = Matrix4x4.TRS(centre, t.rotation, new Vector3(Length, _markerSize, _markerSize));
						DebugDraw.DrawPolyLine(matrix, DebugDraw.CubeVerts, true, VisualColour);

						// Offset end arrows by our magnetism range - in artist mode it makes more sense for magnetism arrows to not overlap the visualisation lines
						Vector3 rangeVector = (_settings.ApplyMagnetismScaleToVisuals ? ScaledRange : Range) * t.forward;

						Vector3 forward = t.right;
						Vector3 startPos = centre - 0.5f * Length * forward;
						Vector3 endPos = centre + 0.5f * Length * forward;

						// Draw arrows at both ends and in the middle of the bar
						DrawArrow(centre, centre+ rangeVector, ArrowColour);
						DrawArrow(startPos, startPos + rangeVector, ArrowColour);
						DrawArrow(endPos, endPos + rangeVector, ArrowColour);
					}
					break;
				}

				case LevelEditorSnappableSettings.Visualisation.Designer:
				{
					Transform t = transform;
					Vector3 centre = t.position;

					// If the current capsule mesh no longer represents the current radius/height, delete and recreate it
					float selectedRange = _settings.ApplyMagnetismScaleToVisuals ? ScaledRange : Range;
					// Rebuilding only when radius or length changes keeps a new mesh from being
					// made every frame; the old one is destroyed first so meshes do not pile up.
					if (Helpers.IsNull(_capsuleMesh) || !Mathf.Approximately(_capsuleRadius, selectedRange) || !Mathf.Approximately(_capsuleLength, Length))
					{
						Helpers.SafeDestroy(_capsuleMesh);
						_capsuleRadius = selectedRange;
						_capsuleLength = Length;
						_capsuleMesh = DebugDrawThreeJs.CapsuleGeometry(_capsuleRadius, _capsuleLength, 4, 8);
						_capsuleVerts = _capsuleMesh.vertices;
						_capsuleTris = _capsuleMesh.triangles;
					}

					// Draw capsule object (for magnetism calculations)
					Matrix4x4 capsuleMatrix = Matrix4x4.TRS(centre, t.rotation * Quaternion.Euler(0f, 0f, 90f), Vector3.one);
					DebugDraw.DrawTriMesh(capsuleMatrix, _capsuleVerts, _capsuleTris, VisualColour);

					// Draw arrows at both ends and in the middle of the bar
					Vector3 rangeVector = selectedRange * t.forward;
					Vector3 forward = t.right;
					Vector3 startPos = centre - 0.5f * Length * forward;
					Vector3 endPos = centre + 0.5f * Length * forward;

					DrawArrow(centre, centre + rangeVector, ArrowColour);
					DrawArrow(startPos, startPos + rangeVector, ArrowColour);
					DrawArrow(endPos, endPos + rangeVector, ArrowColour);

					// Additional '2nd stage' snapping of StickyRange where set. Add visualisation for this if necessary.
					// i.e. StickyRange is the distance a snapped bar needs to be from its new target point/bar/plane for it to Unsnap itself
					float selectedStickyRange = _settings.ApplyMagnetismScaleToVisuals ? ScaledStickyRange : StickyRange;
					// A sticky range at or below epsilon means no second stage, so nothing is
					// drawn.
					if (selectedStickyRange > Mathf.Epsilon)
					{
						// The arrow length uses the snapping range, not the sticky range; the
						// sticky range only sets where along the bar these two arrows start.
						Vector3 stickyRangeVector = selectedRange * t.forward;
						// Sticky arrows sit at plus and minus half the sticky range from the
						// centre, e.g. a sticky range of 2 puts them 1 unit either side.
						Vector3 stickyStartPos = centre - 0.5f * selectedStickyRange * forward;
						Vector3 stickyEndPos = centre + 0.5f * selectedStickyRange * forward;
						DrawArrow(stickyStartPos, stickyStartPos + stickyRangeVector, StickyColour);
						DrawArrow(stickyEndPos, stickyEndPos + stickyRangeVector, StickyColour);
					}
					break;
				}

				case LevelEditorSnappableSettings.Visualisation.Fillets:
					break;

				default:
					// An unknown visualisation mode throws rather than silently drawing nothing.
					throw new ArgumentOutOfRangeException();
			}
		}


		#endregion


		#region Overrides of LevelEditorSnappableBase class


		protected override void CalculatePositions(LevelEditorSnappableBase socket, out Vector3 plugPos, out Vector3 socketPos)
		{
			switch (socket)
			{
				case LevelEditorSnappablePoint _:
				case LevelEditorSnappableDirectionalPoint _:
					// Treat points as zero-length bars
					socketPos = socket.transform.position;
					// A point has no length, so only the bar side moves; the segment runs from
					// StartPos along BarDirection for Length, so the result always lies between
					// StartPos and EndPos.
					plugPos = GeomUtils.ClosestPointOnLineSegmentToPoint(StartPos, BarDirection, Length, socketPos);
					break;

				case LevelEditorSnappableBar bar:
					GeomUtils.ClosestPointsOnTwoLineSegments(StartPos, EndPos, bar.StartPos, bar.EndPos, out plugPos, out socketPos);
					break;

				case LevelEditorSnappablePlane plane:
					GeomUtils.ClosestPointsOnLineSegmentAndFace(StartPos, EndPos, plane.Corners, out plugPos, out socketPos);
					break;

				default:
					// Only point, directional point, bar and plane sockets are handled; any other
					// socket type throws.
					throw new ArgumentOutOfRangeException();
			}
		}


        private protected override bool CompatibleWith(LevelEditorSnappableBase other)
        {
            // With collinear bars required, a bar is accepted only when parallel and the base
            // rules are skipped; any other socket type falls through to the base check.
            if (_settings.BarsAreCollinear)
            {
	            if (other is LevelEditorSnappableBar bar && Helpers.IsNotNull(bar))
	            {
					return Vector3Extensions.Parallel(BarDirection, bar.BarDirection);
				}
            }

            return base.CompatibleWith(other);
        }


        #endregion // Overrides of LevelEditorSnappableBase class
    }
}

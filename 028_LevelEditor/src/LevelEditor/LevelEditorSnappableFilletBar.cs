/*
 * Makes a snappable bar that can be filleted against another bar of the same kind. CompatibleWith
 * requires matching radii, a suitable roll between the bars and no entry in IsPrevented. CanFillet
 * adds distance and overlap tests. GetConstructionInfo then captures the pair's shared edge, angle
 * and radius in a FilletConstruction, and RefreshConstructionInfo updates it in place. Saving
 * writes only a version number, so loading rebuilds the construction from the two bars' current
 * state.
 */
using System;
using FG.Common.LevelEditor.Serialization;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;
using Albenia.Framework.ExtensionMethods;

namespace LevelEditor
{
	public class LevelEditorSnappableFilletBar : LevelEditorSnappableBar, ILevelEditorFilletable
	{
		private static readonly Color _VisualColourSelected = Color.magenta;
		private static readonly Color _VisualColourUnselected = new Color(0.392f, 0f, 0.392f);

		/// <summary>
		/// Half of the editor's rotation step, used as the margin in the angle test of
		/// CompatibleWith.
		/// </summary>
		private static readonly float _halfRotationStepSize = ScriptableObjects.PlaceableObjectRotationHandler.RotationSteps * 0.5f;

		public const int ConstructionTypeBar = 0;

		private class FilletConstruction : LevelEditorFilletConstruction
		{
			 private const int _WriteVersion = 1;

			 private void InitialiseMembers(LevelEditorSnappableFilletBar a, LevelEditorSnappableFilletBar b)
			 {
				 _constructionType = ConstructionTypeBar;

				 // Bar b's ends are constrained onto bar a's segment, so the shared edge lies on
				 // a.
				 _sharedEdgeStart = GeomUtils.ConstrainToSegment(b.StartPos, a.StartPos, a.EndPos);
				 _sharedEdgeEnd = GeomUtils.ConstrainToSegment(b.EndPos, a.StartPos, a.EndPos);

				 _up = a.transform.up;
				 // Unity's SignedAngle gives degrees in the range -180 to 180, signed by rotation
				 // about a's bar direction.
				 _angle = Vector3.SignedAngle(_up, b.transform.up, a.BarDirection);
				 _radius = a.Radius;

				 // The metric is the radius times the squared shared-edge length. For example,
				 // radius 0.5 with an edge from (0,0,0) to (2,0,0) gives 0.5 × 4 = 2.
				 _metric = new FilletBarConstructionMetric(_radius * (_sharedEdgeEnd - _sharedEdgeStart).sqrMagnitude);

				 _isValid = true;
			 }

			 public FilletConstruction(LevelEditorSnappableFilletBar a, LevelEditorSnappableFilletBar b)
			 {
				 InitialiseMembers(a, b);
			 }

			 /// <summary>
			 /// Reinitialises this same object, so existing holders of the construction see the new
			 /// values.
			 /// </summary>
			 public void Refresh(LevelEditorSnappableFilletBar a, LevelEditorSnappableFilletBar b)
			 {
				 InitialiseMembers(a, b);
			 }

			 /// <summary>
			 /// Only the version is stored; everything else is derived again from the bars when
			 /// loading.
			 /// </summary>
			 public override void WriteDataSchema(UGCFilletConstructionDataSchema schema)
			 {
				 schema.Version = _WriteVersion;
			 }

			 /// <summary>
			 /// A missing or unknown version asserts and returns null instead of a construction.
			 /// </summary>
			 public static LevelEditorFilletConstruction FromDataSchema(UGCFilletConstructionDataSchema constructionSchema, LevelEditorSnappableFilletBar filletBarA, LevelEditorSnappableFilletBar filletBarB)
			 {
				 if(!constructionSchema.Version.HasValue)
				 {
					 GDbg.assert(false, "LevelEditorSnappableFilletFace.FilletFaceConstruction.FromDataSchema() - Version is null");
					 return null;
				 }

				 int version = constructionSchema.Version.Value;
				 switch(version)
				 {
					 case _WriteVersion:
						 return FromDataSchema01(filletBarA, filletBarB);
					 default:
						 GDbg.assert(false, "LevelEditorSnappableFilletFace.FilletFaceConstruction.FromDataSchema() - unhandled serialiser version " + version);
						 return null;
				 }
			 }

			 private static LevelEditorFilletConstruction FromDataSchema01(LevelEditorSnappableFilletBar filletBarA, LevelEditorSnappableFilletBar filletBarB)
			 {
				 return new FilletConstruction(filletBarA, filletBarB);
			 }

			 private class FilletBarConstructionMetric : IConstructionMetric
			 {
				 private readonly float _value;

				 public FilletBarConstructionMetric(float value)
				 {
					 _value = value;
				 }

				 /// <summary>
				 /// A null argument sorts below any metric. A metric of another type throws.
				 /// </summary>
				 int IComparable.CompareTo(object obj)
				 {
					 switch(obj)
					 {
						 case null:
							 return 1;
						 case FilletBarConstructionMetric metric:
							 return _value.CompareTo(metric._value);
						 default:
							 throw new ArgumentException("LevelEditorSnappableFilletBar.FilletConstruction.FilletBarConstructionMetric.CompareTo() - Object is not a FilletBarConstructionMetric");
					 }
				 }

				 object ICloneable.Clone()
				 {
					 return MemberwiseClone();
				 }
			 }
		}

		private protected override Color VisualColourSelected => _VisualColourSelected;
		private protected override Color VisualColourUnselected => _VisualColourUnselected;

		public float Radius { get; set; }

		int ILevelEditorFilletable.Id { get; set; }

		void ILevelEditorFilletable.Initialise() { }
		
		public void SyncTransform() { }

		private protected override bool CompatibleWith(LevelEditorSnappableBase socket)
		{
			if(socket is LevelEditorSnappableFilletBar other && Helpers.IsNotNull(other))
			{
				if(!Mathf.Approximately(Radius, other.Radius))
					return false;

				// The roll check applies only when the extension Opposite reports the two bar
				// directions as opposite.
				if(this.BarDirection.Opposite(other.BarDirection))
				{
					// With half step h, the signed angle must lie strictly between h and 180 − h;
					// an angle of exactly h or 180 − h rejects the pair.
					if(Vector3.SignedAngle(other.transform.up, transform.up, other.BarDirection) is float anglediff && 
					   !(anglediff > _halfRotationStepSize && anglediff < (180.0f - _halfRotationStepSize)))
						return false;
				}

				// Compatibility requires IsPrevented to return false for the pair; a true result
				// rejects the join.
				if(LevelEditorFillet.IsPrevented(this, other))
					return false;

				return true;
			}

			return false;
		}

		/// <summary>
		/// Requires CompatibleWith first, then two geometric tests: the gap between the closest
		/// points of the two segments must be within range, and the overlap of the other bar
		/// projected onto this one must be at least minFilletLength.
		/// </summary>
		bool ILevelEditorFilletable.CanFillet(ILevelEditorFilletable filletable, float range, float minFilletLength)
		{
			if(filletable is LevelEditorSnappableFilletBar other && Helpers.IsNotNull(other) && CompatibleWith(other))
			{
				GeomUtils.ClosestPointsOnTwoLineSegments(StartPos, EndPos, other.StartPos, other.EndPos, out Vector3 intersection, out Vector3 intersectionOther);

				float sqrSeparation = (intersection - intersectionOther).sqrMagnitude;
				// Compares squared values to avoid a square root. For example, a range of 0.1
				// accepts squared separations up to 0.01.
				if(sqrSeparation > (range * range))
					return false;

				// The overlap length is measured between the other bar's ends after constraining
				// them onto this bar's segment.
				Vector3 constrainedStart = GeomUtils.ConstrainToSegment(other.StartPos, StartPos, EndPos);
				Vector3 constrainedEnd = GeomUtils.ConstrainToSegment(other.EndPos, StartPos, EndPos);
				float constrainedLength = (constrainedStart - constrainedEnd).magnitude;

				return constrainedLength >= minFilletLength;
			}

			return false;
		}

		/// <summary>
		/// A non-bar argument only triggers the assert; the cast then passes null into
		/// FilletConstruction.
		/// </summary>
		LevelEditorFilletConstruction ILevelEditorFilletable.GetConstructionInfo(ILevelEditorFilletable other)
		{
			GDbg.assert(other is LevelEditorSnappableFilletBar, "LevelEditor.LevelEditorSnappableFilletBar.GetConstructionInfo() - dealing with non LevelEditorSnappableFilletBar");
			return new LevelEditorSnappableFilletBar.FilletConstruction(this, other as LevelEditorSnappableFilletBar);
		}

		/// <summary>
		/// Unlike GetConstructionInfo, wrong argument types throw here instead of asserting.
		/// </summary>
		public void RefreshConstructionInfo(LevelEditorFilletConstruction construction, ILevelEditorFilletable other)
		{
			if(!(construction is FilletConstruction filletConstruction))
				throw new ArgumentException("LevelEditorSnappableFilletBar.RefreshConstructionInfo() - argument `construction` is not of type LevelEditor.LevelEditorSnappableFilletBar.FilletConstruction");

			if(!(other is LevelEditorSnappableFilletBar filletBar) || Helpers.IsNull(filletBar))
				throw new ArgumentException("LevelEditorSnappableFilletBar.RefreshConstructionInfo() - argument `other` is not of type LevelEditor.LevelEditorSnappableFilletBar");

			filletConstruction.Refresh(this, filletBar);
		}

		/// <summary>
		/// Checks both filletables are live fillet bars before delegating by version. A failed
		/// check asserts and returns null.
		/// </summary>
		public static LevelEditorFilletConstruction FromDataSchema(UGCFilletConstructionDataSchema constructionSchema, ILevelEditorFilletable filletableA, ILevelEditorFilletable filletableB)
		{
			if(!(filletableA is LevelEditorSnappableFilletBar filletBarA) || Helpers.IsNull(filletBarA))
			{
				GDbg.assert(false, "LevelEditorSnappableFilletBar.FromDataSchema() - argument `filletableA` is not of type LevelEditor.LevelEditorSnappableFilletBar");
				return null;
			}

			if(!(filletableB is LevelEditorSnappableFilletBar filletBarB) || Helpers.IsNull(filletBarB))
			{
				GDbg.assert(false, "LevelEditorSnappableFilletBar.FromDataSchema() - argument `filletableB` is not of type LevelEditor.LevelEditorSnappableFilletBar");
				return null;
			}

			return FilletConstruction.FromDataSchema(constructionSchema, filletBarA, filletBarB);
		}
	}
}

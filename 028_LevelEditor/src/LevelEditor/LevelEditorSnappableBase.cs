using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using FG.Common;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Assertions;
using Albenia.Framework;
using Albenia.Framework.ExtensionMethods;
using Object = UnityEngine.Object;

namespace LevelEditor
{
	/// <summary>
	/// Base class for anything you can snap to and from
	/// </summary>
	[ExecuteAlways, DataContract]
	public abstract class LevelEditorSnappableBase : MonoBehaviour, ILevelEditorOnlyComponent
	{
		#region constants

		/// <summary>
		/// Any two snappable components that are facing each other at up to 5 degrees on the same axis are
		/// "directionally compatible"
		/// </summary>
		private const float _MaxAngleCompatibility = 5f;

		private const Int32 _ColliderResultsInitialSize = 32;

		private const Int32 _ColliderResultsGrowRate = 8;

		#endregion

		/// <summary>
		/// Dictionary of <see cref="LevelEditorSnappableBase"/>s by <see cref="LevelEditorPlaceableObject"/> (which is their parent) 
		/// </summary>
		// This might be too memory intensive but it does let us do this match finding pretty efficiently
	    private static readonly Dictionary<LevelEditorPlaceableObject, HashSet<LevelEditorSnappableBase>> _snappablesByPlaceableObject = new Dictionary<LevelEditorPlaceableObject, HashSet<LevelEditorSnappableBase>>();

	    private static readonly Color _ArrowColourSelected = Color.yellow;
	    private static readonly Color _ArrowColourUnselected = new Color(0.655f, 0.655f, 0);
	    private static readonly Color _stickyColourSelected = new Color(1f, 0.549f, 0f);
	    private static readonly Color _stickyColourUnselected = new Color(0.545f, 0.271f, 0.076f);
	    private static readonly Color _VisualColourSelected = Color.cyan;
	    private static readonly Color _VisualColourUnselected = new Color(0.000f, 0.392f, 0.392f);
		
		private static Vector3[] _coneVerts;

		private LevelEditorPlaceableObject _placeableObject;

		[DataMember]
		[SerializeField, Range(0.01f, 10f)]
		private float _range = 3.5f;
		
		[DataMember]
		[SerializeField, Range(0.01f, 10f)]
		private float _stickyInTheMiddleRange = 2.0f;

		protected LevelEditorSnappableSettings _settings;

		private static Collider[] _colliderResults = new Collider[_ColliderResultsInitialSize];
		private static Collider[] _isInValidPositionColliderResults = new Collider[_ColliderResultsInitialSize];

		/// <summary>
		/// Size of the sphere or cube that is representative of the snappable
		/// </summary>
		protected static readonly float _markerSize = 2.0f;

		private static readonly HashSet<LevelEditorPlaceableObject> _snapExceptionsScratchMem
			= new HashSet<LevelEditorPlaceableObject>();

		private static List<LevelEditorSnappableBase> _socketsScratchMem = new List<LevelEditorSnappableBase>(6);

		private static int _cachedIsNotInCollisionResultsFrame = 0;
		private static readonly Dictionary<LepoPair, bool> _cachedIsNotInCollisionResults = new Dictionary<LepoPair, bool>();

		/// <summary>
		/// Scratch memory for the corners of a bounds
		/// </summary>
		private static readonly Vector3[] _translationScratchMem = new Vector3[8];

		private struct LepoPair
		{
			public LevelEditorPlaceableObject a;
			public LevelEditorPlaceableObject b;
			public Vector3 offset;

			public LepoPair(LevelEditorPlaceableObject a, LevelEditorPlaceableObject b, Vector3 offset)
			{
				this.a = a;
				this.b = b;
				this.offset = offset;
			}

			/// <summary>
			/// The pair is unordered: (a, b) equals (b, a). The hash is a product of instance IDs,
			/// which gives the same value in either order, as the equality requires.
			/// </summary>
			public override bool Equals(object obj)
			{
				if (obj is LepoPair lepopair)
				{
					return ((a == lepopair.a && b == lepopair.b) || (a == lepopair.b && b == lepopair.a)) && offset.Equals(lepopair.offset);
				}
				else
				{
					return false;
				}
			}
			
			public override int GetHashCode()
			{
				return a.GetInstanceID()*b.GetInstanceID().GetHashCode();
			}
		}

		public static void Cleanup()
		{
			// Clears the static registry; components still enabled keep their _placeableObject, so
			// EnsureRegistered will not re-add them.
			_snappablesByPlaceableObject.Clear();
		}

		/// <summary>
		/// Works out the plug position on this snappable and the socket position on the other
		/// </summary>
		protected abstract void CalculatePositions(LevelEditorSnappableBase socket, out Vector3 plugPos, out Vector3 socketPos);

		#region properties
		/// <summary>
		/// Clamp range to sensible values
		/// </summary>
		public float Range
		{
			// Both range properties clamp to at least Mathf.Epsilon, so a squared range is never
			// zero or negative.
			get => Mathf.Max(Mathf.Epsilon, _range);
			set => _range = Mathf.Max(Mathf.Epsilon, value);
		}
		
		/// <summary>
		/// Scaled version of range
		/// </summary>
		protected float ScaledRange => _settings.ScaleRange(Range);

		/// <summary>
		/// Clamp range to sensible values
		/// </summary>
		public float StickyRange
		{
			get => Mathf.Max(Mathf.Epsilon, _stickyInTheMiddleRange);
			set => _stickyInTheMiddleRange = Mathf.Max(Mathf.Epsilon, value);
		}
		
		/// <summary>
		/// Scaled version of sticky range
		/// </summary>
		protected float ScaledStickyRange => _settings.ScaleStickyRange(StickyRange);

		/// <summary>
		/// The direction the handle is pointing in
		/// </summary>
		public Vector3 Direction => this.transform.forward;

		/// <summary>
		/// Colour of the direction handle when the thing is selected
		/// </summary>
		private protected virtual Color ArrowColourSelected => _ArrowColourSelected;

		/// <summary>
		/// Colour of the direction handle when the thing is not selected
		/// </summary>
		private protected virtual Color ArrowColourUnselected => _ArrowColourUnselected;
		
		/// <summary>
		/// Colour of the sticky handle when the thing is selected
		/// </summary>
		private protected virtual Color StickyColourSelected => _stickyColourSelected;
		
		/// <summary>
		/// Colour of the sticky handle when the thing is not selected
		/// </summary>
		private protected virtual Color StickyColourUnselected => _stickyColourUnselected;
		
		/// <summary>
		/// Volume colour when selected
		/// </summary>
		private protected virtual Color VisualColourSelected => _VisualColourSelected;

		/// <summary>
		/// Volume colour when not selected
		/// </summary>
		private protected virtual Color VisualColourUnselected => _VisualColourUnselected;

		/// <summary>
		/// Current arrow colour
		/// </summary>
		protected Color ArrowColour => ArrowColourUnselected;

		/// <summary>
		/// Current volume colour
		/// </summary>
		protected Color VisualColour => VisualColourUnselected;

		/// <summary>
		/// Current sticky volume colour
		/// </summary>
		[UsedImplicitly] protected Color StickyColour => StickyColourUnselected;

		/// <summary>
		/// Scratch memory for cone vertices
		/// </summary>
		private Vector3[] ConeVerts
		{
			get
			{
				if (Helpers.IsNull(_coneVerts))
				{
					_coneVerts = DebugDraw.GenerateConeVerts(0.5f, 1f, 8);
				}
				return _coneVerts;
			}
		}
		
		/// <summary>
		/// Owning placeable object of the snappable
		/// </summary>
		public LevelEditorPlaceableObject PlaceableObject => _placeableObject;
		
		/// <summary>
		/// Type of snappable (plane/point/etc)
		/// </summary>
		public Int32 Kind { get; set; }

		#endregion

		#region lifecycle

		protected virtual void Awake()
		{
			_settings = UGCSingletonScriptableObject<LevelEditorSnappableSettings>.Instance;
		}

		private void OnEnable()
		{
			EnsureRegistered();
		}

		public void EnsureRegistered()
		{
			if (Helpers.IsNull(_placeableObject))
			{
				_placeableObject = Register();
				// The owner's helper is told to invalidate its snappables after a successful
				// registration, and again in OnDisable, so any cached snappable data it holds is
				// rebuilt.
				if (Helpers.IsNotNull(_placeableObject) && Helpers.IsNotNull(_placeableObject.Helper))
				{
					_placeableObject.Helper.InvalidateSnappables();
				}
			}
		}

		private LevelEditorPlaceableObject Register()
		{
			LevelEditorPlaceableObject placeableObject = FindPlaceableObject();
			if (Helpers.IsNotNull(placeableObject))
			{
				if (!_snappablesByPlaceableObject.TryGetValue(placeableObject, out HashSet<LevelEditorSnappableBase> snappables))
				{
					snappables = new HashSet<LevelEditorSnappableBase>();
					_snappablesByPlaceableObject.Add(placeableObject, snappables);
				}
				
				snappables.Add(this);
			}

			return placeableObject;
		}

		private LevelEditorPlaceableObject FindPlaceableObject()
		{
			return transform.GetComponentInParent<LevelEditorPlaceableObject>();
		}

		private void OnDisable()
		{
			// Deregisters only if the owner still has a helper; otherwise the entry stays in the
			// static map and _placeableObject is not cleared.
			if (Helpers.IsNotNull(_placeableObject) && Helpers.IsNotNull(_placeableObject.Helper))
			{
				Unregister(_placeableObject);
				_placeableObject.Helper.InvalidateSnappables();
				_placeableObject = null;
			}
		}

		private void Unregister(LevelEditorPlaceableObject placeable)
		{
			if (Helpers.IsNotNull(placeable))
			{
				if (_snappablesByPlaceableObject.TryGetValue(placeable, out HashSet<LevelEditorSnappableBase> snappables))
				{
					snappables.Remove(this);
					// Empty sets are removed so that a lookup by key does not find a placeable
					// with no snappables left.
					if (snappables.Count == 0)
					{
						_snappablesByPlaceableObject.Remove(placeable);
					}
				}
			}
		}

		protected virtual void Update()
		{
		}

		protected void DrawArrow(Vector3 start, Vector3 end, Color c)
		{
			DebugDraw.DrawLine(start, end, c);
			float m;
			Vector3 fwd = Vector3Extensions.normalized(end - start, out m);
			// The up vector switches to right when the arrow points almost straight up or down
			// relative to right, so the LookAt basis never degenerates.
			float forwardDotRight = Vector3.Dot(fwd, Vector3.right) ;
			DebugDraw.DrawPolyLine(
				Matrix4x4.LookAt(start, end, Mathf.Abs(forwardDotRight) < 0.01f ? Vector3.right : Vector3.up) *
				Matrix4x4.Translate(Vector3.forward.FastMultiply(m)) *
				Matrix4x4.Rotate(Quaternion.Euler(90f, 0f, 0f)),
				ConeVerts, true, c);
		}

		protected virtual void OnDrawGizmos()
		{
			Gizmos.DrawIcon(transform.position,"LevelEditor\\SnappablesGizmoIcon.png", true);
		}
		#endregion

		#region public
		/// <summary>
		/// Returns an expanded world space axis aligned <see cref="Bounds"/>, expanding out by the amount specified 
		/// </summary>
		/// <param name="transform">Transform to calc AABB from</param>
		/// <param name="bounds">Local space bounds to expand</param>
		/// <param name="expandAmount">Amount to increase world space axis aligned bounds by</param>
		[Pure]
		public static Bounds ExpandedWorldSpaceAxisAlignedBounds(Transform transform, Bounds bounds, float expandAmount)
		{
			Vector3 center = transform.TransformPoint(bounds.center);

			// Half the expansion is added to each local extent, so the full size grows by the
			// expand amount before rotation and scale are applied.
			Vector3 extents = bounds.extents.FastAdd(expandAmount * 0.5f);

			Vector3 axisX = transform.TransformVector(extents.x, 0, 0);
			Vector3 axisY = transform.TransformVector(0, extents.y, 0);
			Vector3 axisZ = transform.TransformVector(0, 0, extents.z);

			// The absolute contributions of each rotated and scaled local axis are summed to give
			// the extents of the world axis-aligned box that encloses the rotated box.
			extents.x = Math.Abs(axisX.x) + Math.Abs(axisY.x) + Math.Abs(axisZ.x);
			extents.y = Math.Abs(axisX.y) + Math.Abs(axisY.y) + Math.Abs(axisZ.y);
			extents.z = Math.Abs(axisX.z) + Math.Abs(axisY.z) + Math.Abs(axisZ.z);

			return new Bounds {center = center, extents = extents};
		}

		[Pure]
		public static SnapResult SnapToObject(LevelEditorPlaceableObject placeable, Vector3 nonSnappedPos, LevelEditorMultiSelectionHandler multiSelect)
		{
			var result = new SnapResult();

			if (placeable.IsNull())
			{
				return result;
			}

			LevelEditorSnappableSettings settings = UGCSingletonScriptableObject<LevelEditorSnappableSettings>.Instance;

			if (settings.IsNull())
			{
				return result;
			}

			SelectionContents selectionContents = new SelectionContents(placeable, multiSelect);

			Transform transform = placeable.transform;
			// Save our real position
			Vector3 position = transform.position;


			// This is our non snapped position
			result.SnappedPos = transform.position = nonSnappedPos;
			// Displacement from the real position to the candidate position; for a multi-selection
			// it is added to each snap offset so the other selected objects are tested where they
			// would end up.
			Vector3 pivotOffset = nonSnappedPos.FastSubtract(position);

			List<LevelEditorSnappableBase> snappables = new List<LevelEditorSnappableBase>(GetSnappables(placeable));
			int snappablesCount = snappables.Count;
			//
			// First we find the snappable on us with the largest range
			// Then we can figure out the max radius to search within to look for objects to snap to
			//
			if (snappablesCount > 0)
			{
				// Starts below any range so the first plug always sets it; the search volume is
				// then sized for the plug that reaches furthest.
				float maximumRange = float.MinValue;

				for (int index = 0; index < snappablesCount; index++)
				{
					maximumRange = Mathf.Max(maximumRange, snappables[index].ScaledRange);
				}

				Matrix4x4 worldMatrix = placeable.transform.localToWorldMatrix;

				Vector3 center = worldMatrix.MultiplyPoint(placeable.ColliderBounds.center);
				bool useOverlapBox = ShouldUseBoxCast(placeable.ColliderBounds.size);
				// Box queries ignore the radius and sphere queries ignore the size. Only the value
				// for the chosen shape matters.
				float radius = useOverlapBox
								   ? 0f
									: worldMatrix.MultiplyVector(placeable.ColliderBounds.extents).magnitude + maximumRange;
				Vector3 size = useOverlapBox
								   ? ExpandedWorldSpaceAxisAlignedBounds(placeable.transform, placeable.ColliderBounds, maximumRange).size
								   : Vector3.one;

				int numColliders = -1;
				
				do
				{
					// Grows the shared buffer by eight slots when the last query filled it, then
					// repeats the query; a full buffer may mean hits were dropped, so the loop
					// only ends once the count is below capacity.
					if (numColliders == _colliderResults.Length)
					{
						_colliderResults = new Collider[_colliderResults.Length + _ColliderResultsGrowRate];
					}
					// This passes the full expanded size, while the collision check passes half
					// its size as the box half-extents, so this search box covers a larger region.
					numColliders = useOverlapBox
									   ? Physics.OverlapBoxNonAlloc(center, size, _colliderResults)
									   : Physics.OverlapSphereNonAlloc(center, radius, _colliderResults);
				} while (numColliders >= _colliderResults.Length);

				if (numColliders > 0)
				{
					// A single hit that is the placeable's own collider means there is nothing
					// else nearby to snap to.
					if (numColliders != 1 || placeable != LevelEditorPlaceableObject.LookupFromCollider(_colliderResults[0]))
					{
						float best = float.MaxValue;

						HashSet<LevelEditorPlaceableObject> placeables = new HashSet<LevelEditorPlaceableObject>();

						bool exitEarly = false;

						int goodEnoughAfterN = settings.GoodEnoughAfterN;
						int abandonAfterM = settings.AbandonAfterM;

						for (int i = 0; abandonAfterM > 0 && !exitEarly && i < numColliders; ++i)
						{
							Collider collider = _colliderResults[i];
							LevelEditorPlaceableObject otherPlaceableObject = LevelEditorPlaceableObject.LookupFromCollider(collider);
							// Skip if lepo is:
							//	null (shouldn't happen really)
							//	inactive (do not want to check these as will be mid destruction, or set to inactive for some other reason)
							//  The placeable itself (we want to skip this)
							//  Already been checked
							// Keep iterating
							if
							(
								!otherPlaceableObject.IsNull() &&
								otherPlaceableObject.isActiveAndEnabled &&
								// This is also the same as the IsSelected check
								otherPlaceableObject != placeable &&
								!placeables.Contains(otherPlaceableObject) &&
								// Do not snap to things that are in the selection for this same reason
								!selectionContents.Contains(otherPlaceableObject)
							)
							{
								placeables.Add(otherPlaceableObject);

								// Additionally grab sockets on the other placeable
								_socketsScratchMem.Clear();
								_socketsScratchMem.AddRange(GetSnappables(otherPlaceableObject));

								// Work out which plug/socket pair is nearest
								for (int snapIndex = 0; abandonAfterM > 0 && !exitEarly && snapIndex < snappablesCount; snapIndex++)
								{
									LevelEditorSnappableBase plug = snappables[snapIndex];

									int otherSnappablesCount = _socketsScratchMem.Count;
									for (Int32 otherSnapIndex = 0; otherSnapIndex < otherSnappablesCount; otherSnapIndex++)
									{
										LevelEditorSnappableBase otherSnap = _socketsScratchMem[otherSnapIndex];
										// The budget counts every plug and socket pair tested.
										// Once N pairs have been tried, the search stops at the
										// next pair if a snap has already been found; otherwise it
										// keeps looking until the M budget runs out.
										if (--goodEnoughAfterN == 0)
										{
											if (result.Type == SnapResult.SnapType.Snap)
											{
												exitEarly = true;
												break;
											}
										}
										// M is a hard cap on pairs tested. When it reaches zero
										// the outer loops stop even if nothing has been found.
										--abandonAfterM;

										_snapExceptionsScratchMem.Clear(); 
										if (
											plug.CanSnapTo(
								 				settings,
												placeable, 
												otherSnap, 
												best, 
												out Vector3 plugPos, 
												out Vector3 socketPos, 
												out float dist, 
												pivotOffset, 
												selectionContents, 
												_snapExceptionsScratchMem))
										{
											// CanSnapTo already rejects distances above best, so
											// equal distances also pass; this strict test keeps
											// the first pair found at that distance.
											if (dist < best)
											{
												best = dist;

												CalculateSnappedPosition
												(
													originalPos: placeable.transform.position, 
													plugPos: plugPos, 
													socketPos: socketPos, 
													out Vector3 offset, 
													out Vector3 snappedPos
												); 

												result.SnappedPos = snappedPos;
												result.Type = SnapResult.SnapType.Snap;
												result.Target = otherPlaceableObject;
												result.Plug = plug;
												result.Socket = otherSnap;
												// The scratch set is cleared and reused for every
												// pair, so the exceptions of the winning pair are
												// copied here before the next test overwrites them.
												result.SnapExceptions = new HashSet<LevelEditorPlaceableObject>(_snapExceptionsScratchMem);
												// Only do work on the first good enough distance object
												if (goodEnoughAfterN <= 0)
												{
													exitEarly = true;
													break;
												}
												
											}
										}
									}
								}
							}
						}

						// Now we have done that we have a possible snap, but we then need to work out if it is going to tip our centre of rotation off or something
						if (result.Type == SnapResult.SnapType.Snap )
						{
							//
							// Test if stick in middle is a possibility, if so use it
							//

							// We should choose the filleted position for stick in the middle, so when we ungroup the objects will be filleted correct by default
							bool performStickyChecks = true;

							// Determine if this is a filleted snap type
							bool isStickyFilleted = false;
							Vector3 posOrigin = result.Plug.transform.position;
							Vector3 posToStickyTo = result.Socket.transform.position;


							// A fillet plug can only stick in the middle against another fillet
							// face, using their middle positions. Paired with any other socket
							// kind, the plain snap is kept.
							if (result.Plug is LevelEditorSnappableFilletFace plugFillet)
							{
								if (result.Socket is LevelEditorSnappableFilletFace socketFillet)
								{
									plugFillet.CalculateMiddlePositions(socketFillet, out posOrigin, out posToStickyTo);
									isStickyFilleted = true;
								}
								else
								{
									performStickyChecks = false;
								}
							}

							if (performStickyChecks)
							{
								// move it a very small amount forwards, to make sure that we dont stick to things we want to be focused on non directly in line
								posToStickyTo = posToStickyTo.FastAdd(result.Socket.Direction.FastMultiply(settings.SnapSeparation));

								Vector3 offset;

								CalculateSnappedPosition(placeable.transform.position, posOrigin, posToStickyTo, out offset, out Vector3 stickyPos);

								Vector3 delta = stickyPos.FastSubtract(result.SnappedPos);

								float smallerStickyRange = result.Socket.ScaledStickyRange;

								_snapExceptionsScratchMem.Clear();
								// The centred position replaces the snap only when it lies within
								// the socket's scaled sticky range of the snapped position.
								// Example: a sticky range of 2 allows a delta with a squared
								// length below 4. It must also stay inside the map and be free of
								// collisions.
								if ((delta.sqrMagnitude < (smallerStickyRange * smallerStickyRange)) &&
									IsWithinMapBounds(settings, placeable, stickyPos) &&
									result.Plug.IsNotInCollision(
										placeable,
										result.Socket.PlaceableObject,
										offset,
										selectionContents,
										isStickyFilleted,
										true,
										pivotOffset,
										_snapExceptionsScratchMem))
								{
									result.SnappedPos = stickyPos;
									result.Type = SnapResult.SnapType.StickyInTheMiddle;
									result.SnapExceptions = new HashSet<LevelEditorPlaceableObject>(_snapExceptionsScratchMem);
								}
							}
						}
					}
				}
			}

			//
			// Cleanup
			//

			// Reset our position
			transform.position = position;

			return result;
		}

		/// <summary>
		/// Returns true if an overlap box should be used for bounds of this size rather than an overlap sphere
		/// </summary>
		/// <param name="boundsSize">AABB</param>
		/// <param name="mult">Factor the dimensions of the bounds are compared against</param>
		public static bool ShouldUseBoxCast(Vector3 boundsSize, float mult = 2.0f)
		{
			Vector3 threshold = boundsSize.FastMultiply(mult);

			// This returns false, meaning a sphere, only when no dimension is at least twice
			// another. Example: a size of (1, 1, 1.5) gets a sphere, and (1, 1, 3) gets a box. The
			// x-to-z comparison appears twice and z is never compared against y.
			if (boundsSize.x < threshold.y &&
				boundsSize.x < threshold.z &&
				boundsSize.y < threshold.x &&
				boundsSize.x < threshold.z &&
				boundsSize.z < threshold.x &&
				boundsSize.y < threshold.y)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Iterate all snappables in the scene one pass
		/// </summary>
		/// <param name="placeable">Placeable whose snappables are returned;
		/// if placeable is null then all snappables in the scene are returned</param>
		/// <returns>Collection of matching sockets</returns>
		private static IEnumerable<LevelEditorSnappableBase> GetSnappables(LevelEditorPlaceableObject placeable = null)
		{
			bool returnAll = placeable.IsNull();
			// Members of a floor group are registered under their group's main placeable, so
			// lookups are redirected there and every member's snappables are returned.
			if (!returnAll && placeable!.ObjectGroupType is LevelEditorPlaceableObject.GroupType.FloorGroup && placeable.ObjectGroup != null)
			{
				// Support snapping to all the placeables within a terrain group
				placeable = placeable.ObjectGroup.GetMainPlaceableObject();
			}

			foreach (KeyValuePair<LevelEditorPlaceableObject, HashSet<LevelEditorSnappableBase>> kvp in _snappablesByPlaceableObject)
			{
				if (returnAll || placeable == kvp.Key)
				{
					foreach (LevelEditorSnappableBase snappable in kvp.Value)
					{
						Assert.IsNotNull(snappable, $"Null snappable in {kvp.Key}");
						yield return snappable;
					}

					// Each key appears only once in the dictionary, so the scan can stop after the
					// requested placeable's set has been yielded.
					if (!returnAll)
					{
						// If we want a specific one and we find it stop, otherwise carry on!
						break;
					}
				}
			}
		}

		public static IEnumerable<ILevelEditorFilletable> GetFilletables(LevelEditorPlaceableObject key)
		{
			if (Helpers.IsNull(key))
			{
				yield break;
			}

			if (key.ObjectGroupType is LevelEditorPlaceableObject.GroupType.FloorGroup && key.ObjectGroup != null)
			{
				// Support snapping to all the placeables within a terrain group
				key = key.ObjectGroup.GetMainPlaceableObject();
				if (Helpers.IsNull(key)) yield break;
			}

			if (_snappablesByPlaceableObject.TryGetValue(key, out HashSet<LevelEditorSnappableBase> snappables))
			{
				foreach (LevelEditorSnappableBase snappable in snappables)
				{
					if (snappable is ILevelEditorFilletable filletable)
					{
						yield return filletable;
					}
				}
			}
			
		}

		#endregion
		
		#region private
		/// <summary>
		/// Checks whether two snappable points are facing each other on a matching axis +- threshold
		/// </summary>
		private bool DirectionsCompatible(LevelEditorSnappableBase other)
		{
			// The plug's reversed forward vector must lie within five degrees of the socket's
			// forward vector, so the two must point toward each other.
			bool facingEachOther = Vector3.Angle(-Direction, other.Direction) < _MaxAngleCompatibility;
			return facingEachOther;
		}

		private protected virtual bool CompatibleWith(LevelEditorSnappableBase socket)
		{
			switch (socket)
			{
				case LevelEditorSnappablePoint _:
					// With omnidirectional points enabled a point socket accepts a plug from any
					// direction; otherwise it needs the plug to face it like the other kinds do.
					if (_settings.PointsAreOmnidirectional)
					{
						return true;
					}
					break;

				case LevelEditorSnappableDirectionalPoint _:
				case LevelEditorSnappableBar _:
				case LevelEditorSnappablePlane _:
					break;
				default:
					// Any socket type not listed here throws, so a new snappable subclass has to
					// be added to this switch.
					throw new ArgumentOutOfRangeException();
			}
			
			return DirectionsCompatible(socket);
		}

		private bool CanSnapTo(
			[NotNull] LevelEditorSnappableSettings settings,
			[NotNull] LevelEditorPlaceableObject placeable,
			[NotNull] LevelEditorSnappableBase socket,
			float bestDistSqr,
			out Vector3 plugPos,
			out Vector3 socketPos,
			out float snapDistSqr,
			Vector3 pivotOffset,
			SelectionContents selectionContents,
			HashSet<LevelEditorPlaceableObject> snapExceptions)
		{
			if (CompatibleWith(socket))
			{
				CalculatePositions(socket, out plugPos, out socketPos);
				Vector3 delta = socketPos.FastSubtract(plugPos);
				snapDistSqr = delta.sqrMagnitude;
				// Checked before the range test so a pair that cannot beat the current best skips
				// the collision work. snapDistSqr stays set so the caller can compare it.
				if (snapDistSqr > bestDistSqr)
				{
					return false;
				}

				// The snap has to fall within both ranges, so the smaller of the plug's and the
				// socket's scaled ranges applies. Example: ranges of 3.5 and 2 allow a squared
				// distance of at most 4.
				float maxSnapRange = Mathf.Min(ScaledRange, socket.ScaledRange);
				if (snapDistSqr > (maxSnapRange * maxSnapRange))
				{
					return false;
				}

				// We increase the separation by a small amount if they are in the same direction
				// (so it springs back into place when it falls out)
				socketPos = socketPos.FastAdd(socket.Direction.FastMultiply(settings.SnapSeparation));

				// Takes into account the snapped position of the placeable we are trying to place
				CalculateSnappedPosition(placeable.transform.position, plugPos, socketPos, out Vector3 offset, out Vector3 snappedPos);

				// Make sure it isn't colliding with other stuff
				bool isFilleted = (this as ILevelEditorFilletable != null) && (socket as ILevelEditorFilletable != null);
				return IsWithinMapBounds(settings, placeable, snappedPos) && IsNotInCollision(placeable, socket.PlaceableObject, offset, selectionContents, isFilleted, true, pivotOffset, snapExceptions);
			}
			else
			{
				// The out values must be assigned on every path; the maximum distance keeps a
				// rejected pair from ever counting as the best.
				plugPos = socketPos = default;
				snapDistSqr = float.MaxValue;
				return false;
			}
		}

		/// <summary>
		/// Given a plug and a socket:
		/// </summary>
		/// <param name="originalPos">The original position of the object with the plug on it</param>
		/// <param name="plugPos">The plug position</param>
		/// <param name="socketPos">The position of the thing we are snapping to</param>
		/// <param name="offset">How much we would adjust our original position by to meet them</param>
		/// <param name="snappedPos">This is the original position plus the offset</param>
		private static void CalculateSnappedPosition(Vector3 originalPos, Vector3 plugPos, Vector3 socketPos, out Vector3 offset, out Vector3 snappedPos)
		{
			// Snapped position assuming we didn't want to modify the object's x, y or z
			offset = socketPos.FastSubtract(plugPos);
			snappedPos = originalPos;
			
			// Only modify the axes we want to
			if (!Mathf.Approximately(offset.x, 0))
			{
				snappedPos.x += offset.x;
			}
			else
			{
				offset.x = 0;
			}
			
			if (!Mathf.Approximately(offset.y, 0))
			{
				snappedPos.y += offset.y;
			}
			else
			{
				offset.y = 0;
			}

			if (!Mathf.Approximately(offset.z, 0))
			{
				snappedPos.z += offset.z;
			}
			else
			{
				offset.z = 0;
			}
		}

		/// <param name="placeable">The object we intend to move to the location we are checking</param>
		/// <param name="offset">offset between the plug and the socket we are snapping to</param>
		/// <param name="isPivot">Are we the pivot object, for multi selection objects</param>
		/// <returns>True if nothing collides with our colliders</returns>
		private bool IsNotInCollision
		(
			LevelEditorPlaceableObject placeable,
			LevelEditorPlaceableObject placeableToSnapTo,
			Vector3 offset,
			SelectionContents selectionContents,
			bool skipVerifyParallelSeparation,
			bool isPivot,
			Vector3 pivotOffset,
			HashSet<LevelEditorPlaceableObject> snapExceptions
		)
		{
			// Cache isNotInCollision results during a single frame
			// -----------------------------------------------------------
			var lettucePair = new LepoPair(placeable, placeableToSnapTo, offset);
			
			// Results are cached per frame and keyed by the two placeables and the offset, so
			// each offset tested for a pair in a frame gets its own answer.
			if (Time.frameCount != _cachedIsNotInCollisionResultsFrame)
			{
				_cachedIsNotInCollisionResults.Clear();
				_cachedIsNotInCollisionResultsFrame = Time.frameCount;
			}
			else
			{
				if (_cachedIsNotInCollisionResults.ContainsKey(lettucePair))
				{
					return _cachedIsNotInCollisionResults[lettucePair];
				}
			}
			// -----------------------------------------------------------
			if (!_settings.ValidateNoCollisions)
			{
				_cachedIsNotInCollisionResults[lettucePair] = true;
				return true;
			}

			// Get the actual colliders we want to embed from the placeable
			ReadOnlyCollection<LevelEditorObjectCollider> objectColliders =
				placeable.ObjectGroupType == LevelEditorPlaceableObject.GroupType.None
					? placeable.ObjectColliders
					: placeable.ObjectCollidersWhenGroup;

			// Guard against null or empty collider lists
			if (Helpers.IsNull(objectColliders) || objectColliders.Count == 0)
			{
				_cachedIsNotInCollisionResults[lettucePair] = true;
				return true;
			}

			// Cache out how many colliders we have to check
			int colliderCount = objectColliders.Count;

			int numColliders = -1;
			// Get the transform of the object being snapped to us
			Transform placeableTransform = placeable.transform;

			Bounds aabb = placeable.ColliderBounds;
			Matrix4x4 worldMatrix = placeableTransform.localToWorldMatrix;

			// Use the center of the placeable plus the offset to where we want it to go to position the overlap box, and double the size to make sure we actually hit others
			Vector3 center = worldMatrix.MultiplyPoint(aabb.center).FastAdd(offset);
			
			bool useOverlapBox = ShouldUseBoxCast(placeable.ColliderBounds.size);
			float radius = useOverlapBox 
							   ? 0f 
							   : worldMatrix.MultiplyVector(aabb.extents).magnitude; 
			Vector3 size = useOverlapBox 
							   ? ExpandedWorldSpaceAxisAlignedBounds(placeable.transform, placeable.ColliderBounds, 0).size
							   : Vector3.one;


			// Check for overlap - use overlap box if we have a cube shaped object, use sphere if we have a shape with low width/length
			do
			{
				// Same grow-and-retry rule as the search buffer: a completely full result array is
				// treated as possibly truncated and the overlap is run again with eight more
				// slots.
				if (numColliders == _isInValidPositionColliderResults.Length)
				{
					_isInValidPositionColliderResults = new Collider[_isInValidPositionColliderResults.Length + _ColliderResultsGrowRate];
				}

				numColliders = useOverlapBox
								 ? Physics.OverlapBoxNonAlloc(center, size.FastMultiply(0.5f), _isInValidPositionColliderResults)
								 : Physics.OverlapSphereNonAlloc(center, radius, _isInValidPositionColliderResults);
				
			} while (numColliders >= _isInValidPositionColliderResults.Length);


			if (numColliders > 0)
			{
				LevelEditorSnappableSettings localSettings = _settings;
				bool verifyUnacceptableIntersection = localSettings.VerifyUnacceptableIntersection;
				bool verifyParallelSeparation = !skipVerifyParallelSeparation && localSettings.VerifyParallelSeparation;
				float unacceptableIntersectionThreshold = localSettings.UnacceptableIntersectionThreshold;
				float acceptableIntersectionThreshold = localSettings.AcceptableIntersectionThreshold;
				
				for (Int32 collisionIndex = 0; collisionIndex < numColliders; ++collisionIndex)
				{
					Collider collision = _isInValidPositionColliderResults[collisionIndex];
					// Check layer and tag first because we may as well skip colliders the level editor is to ignore
					
					if (IgnorePlaceableTagCheck(collision, out LevelEditorPlaceableObject otherPlaceable))
					{
						// Ignore this collider because the tag check passed
						continue;
					}

					if (Helpers.IsNull(otherPlaceable) || otherPlaceable == placeable || selectionContents.Contains(otherPlaceable))
					{
						// Skip this loop iteration because it is null, ourselves or part of the selection
						continue;
					}

					var otherObjectCollider = LevelEditorObjectCollider.LookupFromGameObject(collision.gameObject);
					// Test the bounds of colliders
					Transform otherTransform = collision.transform;
					Vector3 unaccountedPosition = otherTransform.position;
					Quaternion unaccountedRotation = otherTransform.rotation;

					// Check each of our active object colliders against the other collider
					bool colliding = false;

					if (!otherObjectCollider.IsNull())
					{
						for (int listIndex = 0; listIndex < colliderCount; ++listIndex)
						{
							LevelEditorObjectCollider lettuceObjectCollider = objectColliders[listIndex];
							if (lettuceObjectCollider.gameObject.activeInHierarchy)
							{
								if (!lettuceObjectCollider.IsCollisionAllowed(otherObjectCollider) &&
									!lettuceObjectCollider.Exceptions.Contains(otherObjectCollider))
								{
									// Iterate the collider(s) of this object collider
									Collider[] activeCollidersSublist = lettuceObjectCollider.OwnColliders;

									for (int cIndex = 0; cIndex < activeCollidersSublist.Length; cIndex++)
									{
										Collider tomato = activeCollidersSublist[cIndex];
										Transform lettuceColliderTransform = tomato.transform;

										// Our collider is tested at its current position plus the
										// offset, while the other collider is tested where it
										// stands, which simulates the move without changing any
										// transform.
										if (Physics.ComputePenetration
										(
											tomato,
											offset.FastAdd(lettuceColliderTransform.position),
											lettuceColliderTransform.rotation,
											collision,
											unaccountedPosition,
											unaccountedRotation,
											out Vector3 penetrationDirection,
											out float maxPenetration
										))
										{
											//  Hack for ZNH-7470, allow us to toggle off the exceptions for moving exterior walls
											if (verifyUnacceptableIntersection)
											{
												// Collision!
												if (maxPenetration > unacceptableIntersectionThreshold)
												{
													_cachedIsNotInCollisionResults[lettucePair] = false;
													return false;
												}
											}

											// Allow collisions for interior walls, but not for normal placeables on terrain connectors
											if (
												(otherPlaceable.PerformCollisionValidationDuringMagnetism ||
												placeable.PerformCollisionValidationDuringMagnetism ||
												placeableToSnapTo != otherPlaceable) &&
												maxPenetration > acceptableIntersectionThreshold
											)
											{
												// Collision!
												_cachedIsNotInCollisionResults[lettucePair] = false;
												return false;
											}

											// Verify the direction of the collision
											if (verifyParallelSeparation)
											{
												if (!Direction.Parallel(penetrationDirection))
												{
													_cachedIsNotInCollisionResults[lettucePair] = false;
													return false;
												}
											}
										}

										// Any colliding object that passed all the tests is
										// recorded once as a snap exception for the caller. A
										// collider whose penetration test found no contact is
										// recorded as well.
										if (!colliding)
										{
											snapExceptions.Add(otherObjectCollider.PlaceableObject);
											colliding = true;
										}
									}
								}
							}
						}
					}
				}
			}

			// Only the pivot call walks the selection. The nested calls pass false so they do not
			// recurse again, and each selected object is tested at the pivot offset plus the snap
			// offset.
			if (isPivot)
			{
				Vector3 pivotOffsetAccountingForOffset = pivotOffset.FastAdd(offset);
				// all other selected objects will need to move as well, so we need to see if they are in a valid position as well
				foreach (LevelEditorPlaceableObject selected in selectionContents.GetSelection())
				{
					if (selected != placeable)
					{
						if (!IsNotInCollision(selected, placeableToSnapTo, pivotOffsetAccountingForOffset, selectionContents, skipVerifyParallelSeparation, false, pivotOffset, snapExceptions))
						{
							// One blocked member of the selection fails the whole snap for this
							// pair.
							_cachedIsNotInCollisionResults[lettucePair] = false;
							return false;
						}
					}
				}
			}

			_cachedIsNotInCollisionResults[lettucePair] = true;
			return true;
		}

		// Returns true if the placeable at the test position lies within the map placement bounds
		private static bool IsWithinMapBounds(LevelEditorSnappableSettings settings, LevelEditorPlaceableObject placeableObject, Vector3 testPos)
		{
			if (!settings.ValidateWithinMapBounds)
			{
				return true;
			}

			Bounds mapBounds = LevelEditorManager.Instance.MapPlacementBounds;

			Bounds placeableWorldSpaceBounds = placeableObject.GetWorldSpaceAxisAlignedBounds();

			// The world bounds are shifted by the move from the current position to the test
			// position. The test passes only if all eight corners lie inside the map bounds.
			Vector3 center = (placeableWorldSpaceBounds.center.FastAdd(testPos.FastSubtract(placeableObject.transform.position)));
			Vector3 extents = placeableWorldSpaceBounds.extents;

			// Calculate corner positions for specified position
			_translationScratchMem[0].Set(center.x + extents.x, center.y + extents.y, center.z + extents.z);
			_translationScratchMem[1].Set(center.x + extents.x, center.y + extents.y, center.z - extents.z);
			_translationScratchMem[2].Set(center.x + extents.x, center.y - extents.y, center.z + extents.z);
			_translationScratchMem[3].Set(center.x + extents.x, center.y - extents.y, center.z - extents.z);

			_translationScratchMem[4].Set(center.x - extents.x, center.y + extents.y, center.z + extents.z);
			_translationScratchMem[5].Set(center.x - extents.x, center.y + extents.y, center.z - extents.z);
			_translationScratchMem[6].Set(center.x - extents.x, center.y - extents.y, center.z + extents.z);
			_translationScratchMem[7].Set(center.x - extents.x, center.y - extents.y, center.z - extents.z);

			// Check corners are within map bounds
			for (int index = 0; index < _translationScratchMem.Length; index++)
			{
				if (!mapBounds.Contains(_translationScratchMem[index]))
				{
					return false;
				}
			}

			return true;
		}

		private readonly struct SelectionContents
		{
			private readonly LevelEditorPlaceableObject _singleSelect;
			private readonly LevelEditorMultiSelectionHandler _multiSelect;

			public SelectionContents
			(
				LevelEditorPlaceableObject singleSelect,
				LevelEditorMultiSelectionHandler multiSelect
			)
			{
				_singleSelect = singleSelect;
				_multiSelect = multiSelect;
			}

			public bool Contains(LevelEditorPlaceableObject lepo)
			{
				// This dereferences _singleSelect and _multiSelect with no null check, while
				// GetSelection below does check _multiSelect for null.
				if (_singleSelect == lepo
					|| (
						_singleSelect.ObjectGroupType != LevelEditorPlaceableObject.GroupType.None
						&& _singleSelect.GetAllObjectsInGroup().Contains(lepo)
					))
				{
					return true;
				}

				return _multiSelect.ContainsInSelection(lepo, true);
			}

			public IEnumerable<LevelEditorPlaceableObject> GetSelection()
			{
				if (Helpers.IsNotNull(_multiSelect))
				{
					foreach (LevelEditorPlaceableObject hashSetElement in _multiSelect.GetSelection)
					{
						yield return hashSetElement;
					}
				}
				else
				{
					yield return _singleSelect;
				}
			}
		}

		#endregion

		internal static bool IgnorePlaceableTagCheck(Collider col, out LevelEditorPlaceableObject po)
		{
			po = null;
			
			// ZNH-7703: Add support to our game code to ignore specific level editor colliders during the placeable validation steps
			if (col.gameObject.layer == 5)
			{
				return true;
			}

			if (col.gameObject.CompareTag(LevelEditorManager.IgnorePlaceableColliderTag))
			{
				return true;
			}
			
			po = LevelEditorPlaceableObject.LookupFromCollider(col);
			// Returns true to ignore a volume placeable, and the placeable found is passed out
			// either way. A collider with no placeable returns false with a null po, which the
			// caller then skips.
			return (!Helpers.IsNull(po) && po.IsVolume);
		}
		
		public struct SnapResult
		{
			public enum SnapType : Int32
			{
				NoSnap,
				Snap,
				StickyInTheMiddle
			}

			public SnapType Type { get; set; }
			public Vector3 SnappedPos { get; set; }
			[CanBeNull] public LevelEditorPlaceableObject Target { get; set; }
			[CanBeNull] public LevelEditorSnappableBase Socket { get; set; }
			[CanBeNull] public LevelEditorSnappableBase Plug { get; set; }
			[CanBeNull] public HashSet<LevelEditorPlaceableObject> SnapExceptions { get;  set; }
		}
	}
}

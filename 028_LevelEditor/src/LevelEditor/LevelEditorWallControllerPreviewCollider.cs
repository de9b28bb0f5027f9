/*
 * Decides whether a wall preview fits by casting a box along the wall and checking whether any
 * collider it touches belongs to a placeable that was not primed as ignored. UpdatePreview
 * recomputes the box whenever the preview moves and stores the answer that IsValid reports.
 * SimulateIsValid runs the same test for a given direction and leaves the stored state alone.
 * Prime should run before previews, so the start pillar, the wall and the floor never count as
 * blockers. Clear, or switching Active off, resets validity to true, and the static
 * collider-to-owner cache is shared by every instance until ClearCaches.
 */
using System.Collections.Generic;
using Albenia.Framework;
using MIVAREX.Utility;
using UnityEngine;

namespace LevelEditor
{
	/// <summary>
	/// Overlap check for the wall preview: a box the wall's width and height, stretched from the
	/// start pillar to the cursor. The preview is valid while the box touches no placeable other
	/// than the pillar, wall and floor it was primed with.
	/// </summary>
	public class LevelEditorWallControllerPreviewCollider : MonoBehaviour
	{
		/// <summary>
		/// At most 32 colliders are examined per test, since OverlapBoxNonAlloc fills no more than
		/// the buffer holds.
		/// </summary>
		private const int _OverlapResultsSize = 32;

		[SerializeField]
		private BoxCollider _collider;

		/// <summary>Owner of each collider met so far; cleared with the editor's other caches.</summary>
		private static readonly Dictionary<Collider, LevelEditorPlaceableObject> _ownerCache = new Dictionary<Collider, LevelEditorPlaceableObject>(64);

		private readonly Collider[] _overlapResults = new Collider[_OverlapResultsSize];
		private readonly HashSet<LevelEditorPlaceableObject> _ignored = new HashSet<LevelEditorPlaceableObject>();

		private bool _valid = true;
		private Vector3 _center;
		private Quaternion _rotation = Quaternion.identity;
		private float _length;

		public bool Active
		{
			set
			{
				if (_collider != null)
					_collider.enabled = value;

				// Switching off resets to valid, so a hidden preview never reports itself as
				// blocked.
				if (!value)
					_valid = true;
			}
		}

		public static void ClearCaches()
		{
			_ownerCache.Clear();
		}

		public bool IsValid()
		{
			return _valid;
		}

		public void UpdatePreview(Vector3 previewPos, float length)
		{
			_rotation = transform.rotation;
			_length = length;
			// previewPos is the cursor end, and the centre is stepped back half the length along
			// the wall's forward axis; a length of 4 puts the centre 2 units behind the cursor.
			_center = previewPos - (_rotation * Vector3.forward) * (length * 0.5f);
			_valid = !Overlaps(_center, _rotation, length);
		}

		public bool SimulateIsValid(Vector3 previewPos, Vector3 worldUp, Vector3 wallDir, float length)
		{
			// LookRotation lines the box's z axis up with wallDir, matching the forward-based box
			// that UpdatePreview uses.
			Quaternion rotation = Quaternion.LookRotation(wallDir, worldUp);
			return !Overlaps(previewPos - wallDir * (length * 0.5f), rotation, length);
		}

		public void Prime(GameObject pillar, GameObject wall, GameObject floor)
		{
			_ignored.Clear();
			AddIgnored(pillar);
			AddIgnored(wall);
			AddIgnored(floor);
		}

		public void Clear()
		{
			_ignored.Clear();
			_valid = true;
		}

		public void ClearColliders()
		{
			System.Array.Clear(_overlapResults, 0, _overlapResults.Length);
		}

		public void DebugDraw()
		{
			// Draws the centre line from the state stored by the last UpdatePreview;
			// SimulateIsValid calls do not show here.
			Vector3 half = _rotation * Vector3.forward * (_length * 0.5f);
			Debug.DrawLine(_center - half, _center + half);
		}

		private void AddIgnored(GameObject go)
		{
			if (go != null)
			{
				LevelEditorPlaceableObject placeable = go.GetComponentInParent<LevelEditorPlaceableObject>();
				if (placeable != null)
					_ignored.Add(placeable);
			}
		}

		private bool Overlaps(Vector3 center, Quaternion rotation, float length)
		{
			LevelEditorWallControllerSettings settings = LevelEditorWallControllerSettings.Instance;
			// With no settings instance, width and height fall back to the blueprint defaults.
			float width = settings.IsNotNull() ? settings.GetCurrentThemeBlueprintWallWidth() : LevelEditorWallControllerSettings.BlueprintData.DefaultBlueprintWallWidth;
			float height = settings.IsNotNull() ? settings.GetCurrentThemeBlueprintWallHeight() : LevelEditorWallControllerSettings.BlueprintData.DefaultBlueprintWallHeight;

			Vector3 halfExtents = new Vector3(width * 0.5f, height * 0.5f, length * 0.5f);
			// Lifts the centre by half the height along the rotated up axis, so the box stands on
			// the wall's base line instead of straddling it.
			Vector3 boxCenter = center + rotation * Vector3.up * (height * 0.5f);
			int count = Physics.OverlapBoxNonAlloc(boxCenter, halfExtents, _overlapResults, rotation);
			for (int i = 0; i < count; i++)
			{
				Collider hit = _overlapResults[i];
				// Skips the preview's own box collider, which would otherwise always overlap.
				if (hit == null || hit == _collider)
					continue;

				// A null owner is cached too, so colliders with no placeable parent are looked up
				// only once.
				if (!_ownerCache.TryGetValue(hit, out LevelEditorPlaceableObject owner))
				{
					owner = hit.GetComponentInParent<LevelEditorPlaceableObject>();
					_ownerCache[hit] = owner;
				}

				// The first hit owned by a placeable that is not ignored ends the scan as blocked.
				if (owner != null && !_ignored.Contains(owner))
					return true;
			}

			return false;
		}
	}
}

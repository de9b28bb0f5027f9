/*
 * Shows a preview wall stretched from a start pillar to the cursor while a wall is being placed or
 * moved in the level editor. Prime picks the start pillar, sizes the mesh from the current theme
 * and primes the collider. UpdatePreview is then called repeatedly to position, rotate and scale
 * the preview and to refresh its length validity, and Clear resets it for reuse. Showing is
 * deferred: Active only records the request and UpdatePreview applies it, while hiding happens at
 * once. The wall outline depends on both the requested outline and whether the wall is visible for
 * its length.
 */
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;
using Albenia.Framework.ExtensionMethods;

namespace LevelEditor
{
	public class LevelEditorWallControllerPreviewWall : MonoBehaviour
	{
		[SerializeField]
		private Transform _meshTransform;

		[SerializeField]
		private LevelEditorWallControllerPreviewCollider _previewCollider;

		/// <summary>
		/// _active is the state actually applied to mesh and collider; _shouldBeActive is the
		/// requested state, applied on the next UpdatePreview.
		/// </summary>
		private bool _active				=  false;
		private bool _lengthValid			=  false;
		private bool _shouldBeActive		=  false;

		/// <summary>
		/// Filled once in Prime from the first Renderer under the mesh; if none is found it stays
		/// null and UpdateOutline skips the outline manager.
		/// </summary>
		private Renderer[] _outlineRenderers;

		private GameObject                  _startPillar;
		private LevelEditorPlaceableObject	_startPillarPlaceable;

		private bool _outlineEnabled = false;
		private Color _outlineColour;

		/// <summary>
		/// Last visibility result from ShowHideWallAccordingToLength, kept so the outline is
		/// refreshed only when it flips.
		/// </summary>
		private bool _wallActive = false;

		public bool Active {
			// Setting true only records the request, so the mesh appears on the next
			// UpdatePreview; setting false hides at once; repeating the same value does nothing.
			set {
				if (_shouldBeActive != value)
				{
					_shouldBeActive = value;
					if (value)
						return;

					SetActive(false);
				}
			}
		}

		public GameObject StartPillar {
			get => _startPillar;
			private set
			{
				if (_startPillar != value)
				{
					_startPillar = value;
					if (_startPillar.IsNotNull())
					{
						_startPillarPlaceable = _startPillar.GetComponent<LevelEditorPlaceableObject>();
					}
				}
			}
		}

		public LevelEditorPlaceableObject OriginalWallPlaceableObject { get; set; }
		
		private void SetActive(bool value)
		{
			_active = value;

			if (_previewCollider.IsNotNull())
			{
				_previewCollider.Active = _active;
			}

			// The activeSelf check avoids calling SetActive when the mesh is already in the wanted
			// state.
			if (_meshTransform.IsNotNull() && _meshTransform.gameObject.activeSelf != _active)
				_meshTransform.gameObject.SetActive(_active);
		}

		public bool IsValid()
		{
			// Uses the length from the last UpdatePreview, so before the first update the preview
			// counts as invalid.
			if (!_lengthValid)
				return false;

			if (_previewCollider.IsNotNull())
				return _previewCollider.IsValid();

			return true;
		}
		
		public void UpdatePreview(Vector3 previewPos, Vector3 worldUp)
		{
			if (_active != _shouldBeActive)
			{
				SetActive(_shouldBeActive);
			}

			if (StartPillar.IsNotNull())
			{
				Vector3 startPillarPos = StartPillar.transform.position;

				var trans = transform;
				// The transform sits at the midpoint and LookAt turns its forward axis toward the
				// cursor, so the mesh's local z runs along the wall. Example: pillar at (0,0,0),
				// cursor at (4,0,0) gives position (2,0,0) and length 4.
				trans.position = (startPillarPos + previewPos) * 0.5f;

				trans.LookAt(previewPos, worldUp);

				var length = (previewPos - startPillarPos).magnitude;

				// Strictly greater, so a length exactly equal to the minimum is invalid.
				_lengthValid = length > LevelEditorWallControllerSettings.Instance.MinValidWallLength;

				LevelEditorWallController.ShowHideWallAccordingToLength(this.gameObject, length, out var wallActive);

				if (_wallActive != wallActive)
				{
					_wallActive = wallActive;
					UpdateOutline();
				}

				if (_previewCollider.IsNotNull())
				{
					_previewCollider.UpdatePreview(previewPos, length);
				}

				if (_meshTransform.IsNotNull())
				{
					var localScale = _meshTransform.localScale;
					// Clamped so a near-zero length such as 0.05 still scales the mesh to 0.1
					// rather than flattening it.
					localScale.z = Mathf.Max(0.1f, length);
					_meshTransform.localScale = localScale;
				}
			}
		}

		/// <summary>
		/// Runs the same length and collider checks as UpdatePreview for a hypothetical cursor
		/// position without moving anything; with no start pillar it returns true.
		/// </summary>
		public bool SimulateIsValid(Vector3 previewPos, Vector3 worldUp)
		{
			if (StartPillar.IsNotNull())
			{
				var startPillarPos = StartPillar.transform.position;
				var tempWallDir = (previewPos - startPillarPos).normalized(out var length);

				var lengthValid = length > LevelEditorWallControllerSettings.Instance.MinValidWallLength;

				if (!lengthValid)
					return false;

				if (_previewCollider.IsNotNull())
					return _previewCollider.SimulateIsValid(previewPos, worldUp, tempWallDir, length);
			}
			return true;
		}
		
		public void Prime(GameObject pillar, GameObject wall, GameObject floor)
		{
			StartPillar = pillar;
			if (wall.IsNotNull())
			{
				name = wall.name + "_Preview";

				if (wall.TryGetComponent(out LevelEditorWallData wallData))
				{
					// For an existing wall the start pillar becomes the end opposite the given
					// pillar, so the preview stretches from the fixed end.
					StartPillar = wallData.PillarA == pillar ? wallData.PillarB : wallData.PillarA;
				}
			}

			if (_previewCollider.IsNotNull())
			{
				_previewCollider.Prime(pillar, wall, floor);
			}

			if (_meshTransform.IsNotNull())
			{
				var levelEditorWallSettings = LevelEditorWallControllerSettings.Instance;
				if (levelEditorWallSettings.IsNotNull())
				{
					var height = levelEditorWallSettings.GetCurrentThemeBlueprintWallHeight();
					var width = levelEditorWallSettings.GetCurrentThemeBlueprintWallWidth();

					var localScale = _meshTransform.localScale;
					localScale.x = width;
					localScale.y = height;
					_meshTransform.localScale = localScale;

					var localPosition = _meshTransform.localPosition;
					// Raises the mesh centre by half its height, with height and width taken from
					// the current theme blueprint.
					localPosition.y = 0.5f * height;
					_meshTransform.localPosition = localPosition;

					if (_outlineRenderers.IsNull())
					{
						var rend = _meshTransform.GetComponentInChildren<Renderer>();
						if (rend.IsNotNull())
						{
							_outlineRenderers = new[] { rend};
						}
					}
				}
			}
		}

		/// <summary>
		/// Active state, mesh scale and outline colour are left as they are.
		/// </summary>
		public void Clear()
		{
			if (_previewCollider.IsNotNull())
			{
				_previewCollider.Clear();
			}

			StartPillar					= null;
			_outlineEnabled				= false;
			OriginalWallPlaceableObject	= null;
		}

		public void DebugDraw()
		{
			if (_previewCollider.IsNotNull())
			{
				_previewCollider.DebugDraw();
			}
		}

		public void SetOutlined(bool enableOutline, Color col)
		{
			// UpdateOutline runs only when the enabled flag or the colour changes.
			bool shouldUpdate = _outlineEnabled != enableOutline || _outlineColour != col;
			
			_outlineEnabled	= enableOutline;
			_outlineColour	= col;
			
			if (shouldUpdate)
			{
				UpdateOutline();
			}
		}

		private void UpdateOutline()
		{
			if (_outlineRenderers.IsNotNull())
			{
				// The wall outline needs both visibility and the enabled flag, while the start
				// pillar follows the enabled flag alone.
				LevelEditorOutlineManager.Instance.EnableOutline(_wallActive && _outlineEnabled, _outlineColour, gameObject, _outlineRenderers);
			}

			if (_startPillarPlaceable.IsNotNull())
			{
				_startPillarPlaceable.SetOutlined(_outlineEnabled, _outlineColour, false, true);
			}
		}

		public void ClearColliders()
		{
			if (_previewCollider.IsNotNull())
			{
				_previewCollider.ClearColliders();;
			}
		}
	}
}

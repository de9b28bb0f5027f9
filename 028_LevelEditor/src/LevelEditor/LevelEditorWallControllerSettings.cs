/*
 * Holds level-editor wall tuning values as a singleton asset and resolves the wall and pillar
 * variants of the current theme. Blueprint sizes come from ThemeManager.CurrentThemeData, with the
 * BlueprintData constants as fallbacks when the theme has none. Wall variants are read lazily from
 * the theme's object list into a regular list, a beta list and one post variant for each.
 * OnReturnToLevelEditorMainMenu drops that cache, so the next access rebuilds it for whichever
 * theme is current then. Length lookups pick the variant whose range holds the requested length or
 * else a fallback, and the Add methods fetch an instance of the chosen variant from the editor's
 * wall pool.
 */
using System.Collections.Generic;
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;

namespace LevelEditor
{
	using ScriptableObjects;

	[CreateAssetMenu(fileName = "WallControllerSettings", menuName = "Albenia/Scriptable Objects/WallController/WallControllerSettings")]
	public class LevelEditorWallControllerSettings : UGCSingletonScriptableObject<LevelEditorWallControllerSettings>
	{
		/// <summary>
		/// Per-theme blueprint dimensions; the constants seed the fields of new instances and are
		/// also returned by the settings getters when the theme has no blueprint data.
		/// </summary>
		[System.Serializable]
		public class BlueprintData
		{
			public const float DefaultBlueprintPillarDiameter	= 1.3905421f;
			public const float DefaultBlueprintPillarHeight		= 2.319561f;
			public const float DefaultBlueprintWallHeight		= 1.969921f;
			public const float DefaultBlueprintWallWidth		= 0.6575561f;


			[SerializeField]
			private float pillarDiameter	= DefaultBlueprintPillarDiameter;

			[SerializeField]
			private float pillarHeight		= DefaultBlueprintPillarHeight;

			[SerializeField]
			private float wallHeight		= DefaultBlueprintWallHeight;

			[SerializeField]
			private float wallWidth			= DefaultBlueprintWallWidth;


			public float PillarDiameter		=> pillarDiameter;
			public float PillarHeight		=> pillarHeight;
			public float WallHeight			=> wallHeight;
			public float WallWidth			=> wallWidth;

		}


		[SerializeField]
		private float _minVisibleWallLength			= 0.5f;

		[SerializeField]
		private int _wallLengthAdjustment			= 1;
		
		/// <summary>
		/// The preview wall needs a length strictly above this value to be valid.
		/// </summary>
		[SerializeField]
		private float _minValidWallLength			= 0.5f;

		[SerializeField]
		public float _wallDoubleBackAngleRange					= 1f;
		
		[SerializeField]
		private float _automaticPostDistance						= 11.0f;

		[SerializeField]
		private bool _generateCentreGridNodes;

		[SerializeField]
		private bool _turnOffAttachPointsThatFormInvalidAngles;


		[Header("Attach Points Snap:"), SerializeField, Tooltip("Reticle will be attracted towards attach point when positioned within this radius")]
		private float				attachPointAttractRadius = 1.5f;

		[SerializeField, Tooltip("If reticle is positioned within this radius, then it assumed user is selecting this attach point")]
		private float				attachPointSelectionRadius = 1.5f;

		[SerializeField]
		private float				_attractionSpeed							= 25f;


		[SerializeField]
		private Material			_attachPointMaterial;

		[SerializeField]
		private GameObject			_wallPreviewPrefab;

		[Header("Wall settings per theme")]

		[Header("Wall Resizer"), SerializeField]
		private Material			_wallResizerMaterial;

		[SerializeField]
		private float				_wallResizerAttachPointRadius					= 3.0f;

		/// <summary>
		/// Null means the cache is not built yet. CacheWalls sets both lists to empty before
		/// filling them, so after a failed build they stay empty rather than null and are not
		/// rebuilt until UncacheWalls.
		/// </summary>
		List<PlaceableVariant_Wall>	_walls;
		List<PlaceableVariant_Wall>	_betaWalls;

		/// <summary>
		/// Post variants found while caching; the beta one stays null when the theme has no beta
		/// wall data.
		/// </summary>
		PlaceableVariant_Prefab		_combinedPillars;
		PlaceableVariant_Prefab		_combinedBetaPillars;

		public float				MinVisibleWallLength						=> _minVisibleWallLength;
		public int					WallLengthAdjustment						=> _wallLengthAdjustment;
		public float				MinValidWallLength							=> _minValidWallLength;
		public float				WallDoubleBackAngleRange					=> _wallDoubleBackAngleRange;
		public bool					GenerateCentreGridNodes						=> _generateCentreGridNodes;
		public bool					TurnOffAttachPointsThatFormInvalidAngles	=> _turnOffAttachPointsThatFormInvalidAngles;
		public Material				AttachPointMaterial							=> _attachPointMaterial;
		public float				AttachPointAttractRadius					=> attachPointAttractRadius;
		public float				AttachPointSelectionRadius					=> attachPointSelectionRadius;
		public float				AutomaticPostDistance						=> _automaticPostDistance;
		public GameObject			WallPreviewPrefab							=> _wallPreviewPrefab;
		public Material				WallResizerMaterial							=> _wallResizerMaterial;
		public float				WallResizerAttachPointRadius				=> _wallResizerAttachPointRadius;

		public float AttractionSpeed => _attractionSpeed;



		/// <summary>
		/// Can return null when the theme has no wall blueprint settings; the blueprint getters
		/// below fall back to defaults in that case.
		/// </summary>
		private BlueprintData GetCurrentWallSettings()
		{
			return ThemeManager.CurrentThemeData.WallBlueprintSettings;
		}

		public GameObject GetCurrentThemeWallPrefabFromLength(float desiredLength, bool useBetaWalls = false)
		{
			var currentWallSettings = GetCurrentWallSettings();
			// Returns null if either the theme's blueprint settings or a matching variant is
			// missing.
			if (currentWallSettings.IsNotNull())
			{
				var wallPFV = GetWallPrefabFromLength(desiredLength, useBetaWalls);
				if (wallPFV.IsNotNull())
				{
					return wallPFV.Prefab;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns (MinLength, MaxLength) pairs sorted by MinLength, largest first. Example: ranges
		/// (1,4) and (4,8) come back as [(4,8), (1,4)].
		/// </summary>
		public List<Vector2> GetCurrentThemeSizes(bool useBetaWalls = false)
		{
			var result = new List<Vector2>();

			var walls = useBetaWalls? BetaWalls : Walls;
			foreach (var s in walls)
			{
				result.Add(new Vector2(s.MinLength, s.MaxLength));
			}
			
			result.Sort((first, second) => second.x.CompareTo(first.x));
			return result;
		}

		public GameObject GetCurrentThemeWallPrefabAnyLength()
		{
			var wallPFV = GetWallPrefabAnyLength();
			if (wallPFV.IsNotNull())
			{
				return wallPFV.Prefab;
			}
			return null;
		}

		public GameObject GetCurrentThemePillarPrefab(bool useBetaPrefabs = false)
		{
			// When beta is requested but the theme has no beta post, GetPillarPrefab falls back to
			// the regular post.
			var wallPFV = GetPillarPrefab(useBetaPrefabs);
			if (wallPFV.IsNotNull())
			{
				return wallPFV.Prefab;
			}
			return null;
		}

		/// <summary>
		/// Each blueprint getter reads one dimension from the current theme or returns the matching
		/// default constant.
		/// </summary>
		public float GetCurrentThemeBlueprintPillarDiameter()
		{
			var currentWallSettings = GetCurrentWallSettings();
			if (currentWallSettings.IsNotNull())
			{
				return currentWallSettings.PillarDiameter;
			}
			
			return BlueprintData.DefaultBlueprintPillarDiameter;
		}

		public float GetCurrentThemeBlueprintPillarHeight()
		{
			var currentWallSettings = GetCurrentWallSettings();
			if (currentWallSettings.IsNotNull())
			{
				return currentWallSettings.PillarHeight;
			}
			
			return BlueprintData.DefaultBlueprintPillarHeight;
		}

		public float GetCurrentThemeBlueprintWallHeight()
		{
			var currentWallSettings = GetCurrentWallSettings();
			if (currentWallSettings.IsNotNull())
			{
				return currentWallSettings.WallHeight;
			}
			
			return BlueprintData.DefaultBlueprintWallHeight;
		}

		public float GetCurrentThemeBlueprintWallWidth()
		{
			var currentWallSettings = GetCurrentWallSettings();
			if (currentWallSettings.IsNotNull())
			{
				return currentWallSettings.WallWidth;
			}
			
			return BlueprintData.DefaultBlueprintWallWidth;
		}
		
		public List<PlaceableVariant_Wall> Walls
		{
			get
			{
				// Built on first access and then reused until UncacheWalls clears it.
				if (_walls.IsNull())
				{
					CacheWalls();
				}
				return _walls;
			}
		}
		
		public List<PlaceableVariant_Wall> BetaWalls
		{
			get
			{
				// The beta list is built together with the regular list by CacheWalls and is empty
				// when the theme has no beta wall data.
				if (_walls.IsNull())
				{
					CacheWalls();
				}
				return _betaWalls;
			}
		}

		void CacheWalls()
		{
			// Every early return below logs an error and leaves both lists empty.
			_walls = new List<PlaceableVariant_Wall>();
			_betaWalls = new List<PlaceableVariant_Wall>();

			var objectList = ThemeManager.CurrentThemeData.ObjectList;
			if (objectList.IsNull())
			{
				GDbg.DebugLogError($"LevelEditorWallSettingsTheme.CacheWalls(): Could not find objectList for {ThemeManager.CurrentThemeData.name}");
				return;
			}

			var wallDataObject = objectList.Walls;
			if (wallDataObject.IsNull())
			{
				GDbg.DebugLogError($"LevelEditorWallSettingsTheme.CacheWalls(): Could not find Wall POD for {ThemeManager.CurrentThemeData.name}");
				return;
			}

			var wallVariants = wallDataObject.GetVariants<PlaceableVariant_Wall>();
			if (wallVariants.IsNull())
			{
				GDbg.DebugLogError($"LevelEditorWallSettingsTheme.CacheWalls(): Could not find variants for {ThemeManager.CurrentThemeData.name}");
				return;
			}
				
			// Each variant is sorted by its length kind: a Post replaces the pillar slot, so with
			// several posts the last one wins, and a Wall is added to the list; only these two
			// kinds are stored.
			foreach (var wallVariant in wallVariants)
			{
				switch (wallVariant.length)
				{
					case PlaceableVariant_Wall.WallLength.Post:
						_combinedPillars = wallVariant;
						break;
					case PlaceableVariant_Wall.WallLength.Wall:
						_walls.Add(wallVariant);
						break;
				}
			}

			// Beta walls are optional, so their absence is not logged.
			var wallDataBetaObject = objectList.BETAWalls;
			if(wallDataBetaObject.IsNotNull())
			{
				var wallBetaVariants = wallDataBetaObject.GetVariants<PlaceableVariant_Wall>();
				foreach (var wallVariant in wallBetaVariants)
				{
					switch (wallVariant.length)
					{
						case PlaceableVariant_Wall.WallLength.Post:
							_combinedBetaPillars = wallVariant;
							break;
						case PlaceableVariant_Wall.WallLength.Wall:
							_betaWalls.Add(wallVariant);
							break;
					}
				}
			}

			// Missing posts or walls are only logged; the cache keeps whatever was found.
			if (_combinedPillars.IsNull())
			{
				GDbg.DebugLogError($"LevelEditorWallSettingsTheme.CacheWalls(): Failed to locate _combinedPillars for {ThemeManager.CurrentThemeData.name}");
			}

			if (_walls.Count == 0)
			{
				GDbg.DebugLogError($"LevelEditorWallSettingsTheme.CacheWalls(): Failed to locate any walls for {ThemeManager.CurrentThemeData.name}");
			}
		}

		/// <summary>
		/// Clearing all four fields makes the next access to Walls, BetaWalls or GetPillarPrefab
		/// rebuild from the current theme.
		/// </summary>
		void UncacheWalls()
		{
			_walls = null;
			_combinedPillars = null;

			_betaWalls = null;
			_combinedBetaPillars = null;
		}

		/// <summary>
		/// Returns the first variant in list order whose inclusive MinLength to MaxLength range
		/// holds the length. Variants that miss are tracked for fallback: topVariant has the
		/// largest MaxLength and bottomVariant the smallest MinLength. Null entries are skipped.
		/// </summary>
		public PlaceableVariant_Prefab GetWallPrefabFromLength(float desiredLength, bool useBetaWalls = false)
		{
			var     closestAbove    = 0.0f;
			PlaceableVariant_Wall topVariant	= null;

			var     closestBelow    = float.MaxValue;
			PlaceableVariant_Wall bottomVariant	= null;

			var walls = useBetaWalls? BetaWalls : Walls;
			foreach (var wallObject in walls)
			{
				if (wallObject.IsNotNull())
				{
					if (desiredLength < wallObject.MinLength || desiredLength > wallObject.MaxLength)
					{
						if (wallObject.MaxLength > closestAbove)
						{
							closestAbove = wallObject.MaxLength;
							topVariant = wallObject;
						}

						if (wallObject.MinLength < closestBelow)
						{
							closestBelow = wallObject.MinLength;
							bottomVariant = wallObject;
						}
						continue;
					}
					return wallObject;
				}
			}

			// Lengths at or below the smallest MinLength get the shortest variant, and all others
			// get the longest. Example with ranges [2,4] and [4,8]: 1 gives [2,4] because 1 - 2 <=
			// 0, and 10 gives [4,8]. With ranges [1,2] and [5,8], 3 lands in the gap and gets
			// [5,8]. An empty list returns null.
			if (desiredLength - closestBelow <= 0.0f)
			{
				return bottomVariant.IsNull() ? null : bottomVariant;
			}
			else
			{
				return topVariant.IsNull() ? null : topVariant;
			}
		}

		public PlaceableVariant_Prefab GetPillarPrefab(bool useBetaPrefab = false)
		{
			// The cache is rebuilt whenever no post is cached, which includes after UncacheWalls.
			if (_combinedPillars.IsNull())
			{
				CacheWalls();
			}
			
			if (useBetaPrefab && _combinedBetaPillars.IsNotNull())
			{
				return _combinedBetaPillars;
			}
			
			return _combinedPillars;
		}

		public PlaceableVariant_Prefab GetWallPrefabAnyLength()
		{
			// Picks the first variant in list order that has a prefab, or null when none does.
			foreach (var p in Walls)
			{
				if (p.IsNotNull() && p.Prefab.IsNotNull())
				{
					return p;
				}
			}
			return null;
		}

		public GameObject AddCurrentThemeWallFromLength(float desiredLength, bool useBetaWalls = false)
		{
			// Returns null when the level editor has no wall pool.
			var wallPool = LevelEditorManager.Instance.LevelEditorWallPool;
			if (wallPool.IsNotNull())
			{
				return wallPool.Get(GetWallPrefabFromLength(desiredLength, useBetaWalls));
			}
			return null;
		}

		public GameObject AddCurrentThemeWallAnyLength()
		{
			var wallPool = LevelEditorManager.Instance.LevelEditorWallPool;
			if (wallPool.IsNotNull())
			{
				return wallPool.Get(GetWallPrefabAnyLength());
			}
			return null;
		}

		public GameObject AddCurrentThemePillar(bool useBetaPrefabs)
		{
			var wallPool = LevelEditorManager.Instance.LevelEditorWallPool;
			if (wallPool.IsNotNull())
			{
				return wallPool.Get(GetPillarPrefab(useBetaPrefabs));
			}
			return null;
		}

		/// <summary>
		/// Drops the cached variants so that the walls are read again for the theme that is current
		/// on return.
		/// </summary>
		public void OnReturnToLevelEditorMainMenu()
		{
			UncacheWalls();
		}
	}
}

/*
 * Dresses a character rig in swappable costume pieces and body appearance settings. Costume,
 * colour, skin pattern and faceplate items arrive through UpdateCustomisation or the specific
 * update methods. Each of these runs Init lazily, which indexes skeleton bones by name, clones one
 * material for every body renderer and builds the LOD levels. Costume prefabs are instantiated,
 * their skinned meshes are rebound onto the character's bones and slotted into the LOD group, and
 * asset references are registered with the loadable asset manager so they can be released later.
 * Unloaded items are requested from CustomisationManager and set waiting flags, which drive body
 * and costume visibility.
 */
using UnityEngine;
using MIVAREX.Utility;
using Rennelor.Tools.Utils;
using System.Collections.Generic;
using TMPro;
using UnityEngine.Serialization;
using System.Linq;
using Rennelor;
using FG.Common.Utils;
using Object = UnityEngine.Object;

namespace FG.Common
{
	public class FallguyCustomisationHandler : MonoBehaviour
	{
		/// <summary>
		/// Pairs a spawned costume object with the option it came from. It builds a
		/// LoadableReference from the owning character and option, and that reference is the one
		/// added to and removed from the loadable asset manager.
		/// </summary>
		public class CostumeReference
		{
            public GameObject Owner { get; private set; }
            public GameObject CostumeObject { get; private set; }
            public CostumeOption CostumeOption { get; private set; }
            public FG.Common.Loadables.LoadableReference Reference { get; private set; }

            public CostumeReference(GameObject owner, GameObject costumeObject, CostumeOption option)
            {
                Owner = owner;
                CostumeObject = costumeObject;
                CostumeOption = option;
                Reference = new FG.Common.Loadables.LoadableReference(owner, option);
            }
        }

		private const string GeometryTag = "GEO";
		/// <summary>
		/// CreateLoddedCostume keeps only the renderers whose names contain the tag for the piece's
		/// type, so a LOD meshes prefab can hold upper and lower meshes together.
		/// </summary>
		private const string UpperTag = "_UP_LOD";
		private const string LowerTag = "_LW_LOD";
    
		[SerializeField] private bool _shouldApplyLods = true;
		/// <summary>
		/// Transition heights indexed by LOD level. InitLods copies at most as many entries as
		/// there are levels and then forces the last level to 0. With five body renderers, levels
		/// switch at 15%, 10%, 5% and 1% of screen height, and the last level never culls.
		/// </summary>
		[SerializeField] private float[] _lodScreenHeights = new float[]{0.15f, 0.1f, 0.05f, 0.01f, 0f};
    
		/// <summary>
		/// Skeleton bones keyed by GameObject name, filled once in Init. The first transform with a
		/// given name is kept, and later duplicates are skipped with a warning. BindMeshToFallguy
		/// resolves costume bones through this map.
		/// </summary>
		private Dictionary<string, Transform> _boneTransforms = new Dictionary<string, Transform>();
    
		[SerializeField] private LODGroup _lodGroup;
		[SerializeField] private Transform _visualsRoot;
		[SerializeField] private Transform _skeletonRoot;
		[FormerlySerializedAs("_noCostume"), SerializeField] private Texture _noCostumeMask;
    
    
		[Space, Tooltip("The shader from this field, if any, will be used in the material on all underlying skinned mesh renderers IF in the game and InnerShadowsOnly optimisation is on")]
		[SerializeField] private Shader _optimisedShadowsShader;

		/// <summary>
		/// Costume renderers currently worn. A lodded costume adds one renderer per LOD here, and a
		/// plain costume adds a single renderer. SetLods reads these lists by LOD index, and the
		/// copy and team colour setters push the property block to them. Full costumes never add
		/// here.
		/// </summary>
		private List<SkinnedMeshRenderer> _topRenderers = new List<SkinnedMeshRenderer>();
		private List<SkinnedMeshRenderer> _bottomRenderers = new List<SkinnedMeshRenderer>();
	
		private GameObject _visualsGO;

		/// <summary>
		/// Body renderers under the visuals root, in hierarchy order. The index doubles as the LOD
		/// level, and index 0 supplies the root bone and layer for costumes.
		/// </summary>
		private SkinnedMeshRenderer[] _skinnedMeshes;
		public System.Action onCostumeOptionUpdated;
		public System.Action<ItemType> onVisualsUpdated;
		
		/// <summary>
		/// Material cloned from the first body renderer and assigned as sharedMaterial to every
		/// body renderer, so one SetColor, SetFloat or SetTexture call updates the body at every
		/// LOD. It is destroyed in OnDestroy.
		/// </summary>
		private Material _matInstance;

		/// <summary>
		/// A full costume excludes top and bottom. UpdateCostumeOption removes the full costume
		/// when a top or bottom is chosen, and removes both top and bottom when a full costume is
		/// chosen.
		/// </summary>
		private CostumeReference _currentTopCostume = null;
		private CostumeReference _currentBottomCostume = null;
		private CostumeReference _currentFullCostume = null;
    
		/// <summary>
		/// Last colour passed to SetCostumeTeamColours. It is reapplied after each new costume is
		/// created so the fresh renderers receive it too.
		/// </summary>
		private Color? _currentTeamColour;
		
		private CostumeReference  _currentTemporaryTopCostume = null;
		private CostumeReference _currentTemporaryBottomCostume = null;
	
		/// <summary>
		/// Reference for the applied skin pattern. It is released and replaced each time a loaded
		/// pattern is applied, and released in OnDestroy.
		/// </summary>
		private Loadables.LoadableReference? _currentSkinPatternReference = null;

		private bool _isInit = false;

		public CostumeReference CurrentTopCostume {
			get => _currentTopCostume;
		}

		public CostumeReference CurrentBottomCostume {
			get => _currentBottomCostume;
		}

		public bool IsCostumeHidden => _isCostumeHidden && _isInHideModeForPreview;

		public SkinnedMeshRenderer[] SkinnedMeshes => _skinnedMeshes;
		public List<SkinnedMeshRenderer> TopRenderers => _topRenderers;
		public List<SkinnedMeshRenderer> BottomRenderers => _bottomRenderers;

		/// <summary>
		/// Holds both the copied body values and the team colour. SetPropertyBlock replaces a
		/// renderer's whole block, so keeping both sets of values in one block stops either setter
		/// from wiping the other's values.
		/// </summary>
		private MaterialPropertyBlock _costumesPropertyBlock;
		
		private LOD[] _lods;

		/// <summary>
		/// _characterIsVisible and _costumeIsVisible cache the last applied state.
		/// CheckFallGuyAndCostumeVisibility compares against them and toggles GameObjects only when
		/// the expected state differs.
		/// </summary>
		private bool _isInHideModeForPreview = false;
		private bool _isCostumeHidden = false;
		private bool _characterIsVisible = true;
		private bool _costumeIsVisible = true;

		/// <summary>
		/// Slots in each LOD's three-renderer array: top costume, lower costume, then body.
		/// </summary>
		private const int _topLodIndex = 0;
		private const int _lowerLodIndex = 1;
		private const int _bodyLodIndex = 2;

		/// <summary>
		/// Equals the body renderer count. It is set only in InitLods, so it stays 0 when LODs are
		/// disabled, and then the optimisation loops do nothing.
		/// </summary>
		private int _lodLevels;

		/// <summary>
		/// Per-instance mesh copies made by ApplyCharacterOptimisation. The optimiser trims these
		/// copies rather than the shared mesh assets, and OnDestroy destroys them.
		/// </summary>
		private Mesh[] _meshLods;

		public System.Action onRefreshVisibility;

		private bool _isWaitingForTopCostume = false;
		/// <summary>
		/// Setting either costume waiting flag re-evaluates visibility every time, even when the
		/// value does not change. The skin pattern setter below returns early when the value is
		/// unchanged.
		/// </summary>
		public bool IsWaitingForTopCostume
		{
			get => _isWaitingForTopCostume;
			private set {
				_isWaitingForTopCostume = value;
				CheckFallGuyAndCostumeVisibility();
			}
		}
		public System.Action onFinishedWaitingForTopCostume;

		private bool _isWaitingForBottomCostume = false;
		public bool IsWaitingForBottomCostume
		{
			get => _isWaitingForBottomCostume;
			private set
			{
				_isWaitingForBottomCostume = value;
				CheckFallGuyAndCostumeVisibility();
			}
		}
		public System.Action onFinishedWaitingForBottomCostume;

		private bool _isWaitingForSkinPattern = false;
		public bool IsWaitingForSkinPattern
		{
			get => _isWaitingForSkinPattern;
			set
			{
				if(value == _isWaitingForSkinPattern)
					return;
				_isWaitingForSkinPattern = value;
				CheckFallGuyAndCostumeVisibility();
			}
		}
		public System.Action onFinishedWaitingForSkinPattern;
		
		public Transform VisualsRoot => _visualsRoot;

		[Space]
		[SerializeField]
		private bool _visibleWhileWaitingForCostumes = true;

		public bool VisibleWhileWaitingForCostumes => _visibleWhileWaitingForCostumes;

		/// <summary>
		/// SetLods arms the flag, and Update then recalculates the LOD group bounds after 300
		/// Update calls and disarms it. Arming again before that point does not reset the count
		/// already reached.
		/// </summary>
		private bool _shouldRecalcBounds = false;
		private int _updatesToRecalcBounds = 300;
		private int _currRecalcUpdates = 0;
		
		/// <summary>
		/// Shader property IDs are hashed once and shared by all instances. A is the primary and B
		/// the secondary body channel.
		/// </summary>
		private static readonly HashedShaderString ShaderSkinPattern = new HashedShaderString("_SkinPattern");
		private static readonly HashedShaderString ShaderCostumeMaskTop = new HashedShaderString("_CostumeMaskTop");
		private static readonly HashedShaderString ShaderCostumeMaskBottom = new HashedShaderString("_CostumeMaskBottom");

		private static readonly HashedShaderString ShaderAColor = new HashedShaderString("_AColor");
		private static readonly HashedShaderString ShaderAGlossiness = new HashedShaderString("_AGlossiness");
		private static readonly HashedShaderString ShaderAMetallic = new HashedShaderString("_AMetallic");

		/// <summary>
		/// Slots read by costume materials that use the colour copy shader. SetCostumeBaseCopyColor
		/// fills them from the body's A and B values.
		/// </summary>
		private static readonly HashedShaderString ShaderCopyColorA = new HashedShaderString("_CopyColorA");
		private static readonly HashedShaderString ShaderCopyRoughnessA= new HashedShaderString("_CopyRoughnessA");
		private static readonly HashedShaderString ShaderCopyMetallicA = new HashedShaderString("_CopyMetallicA");

		private static readonly HashedShaderString ShaderBColor = new HashedShaderString("_BColor");
		private static readonly HashedShaderString ShaderBGlossiness = new HashedShaderString("_BGlossiness");
		private static readonly HashedShaderString ShaderBMetallic = new HashedShaderString("_BMetallic");

		private static readonly HashedShaderString ShaderCopyColorB = new HashedShaderString("_CopyColorB");
		private static readonly HashedShaderString ShaderCopyRoughnessB= new HashedShaderString("_CopyRoughnessB");
		private static readonly HashedShaderString ShaderCopyMetallicB = new HashedShaderString("_CopyMetallicB");

		private static readonly HashedShaderString ShaderRimColor = new HashedShaderString("_RimColor");
		private static readonly HashedShaderString ShaderRimPower = new HashedShaderString("_RimPower");

		private static readonly HashedShaderString ShaderEyesColor = new HashedShaderString("_EyesColor");
		private static readonly HashedShaderString ShaderFaceColor = new HashedShaderString("_FaceColor");

		private static readonly HashedShaderString ShaderEyesMetalic = new HashedShaderString("_EMetallic");
		private static readonly HashedShaderString ShaderEyesGloss = new HashedShaderString("_EGlossiness");
		private static readonly HashedShaderString ShaderFaceMetalic = new HashedShaderString("_FMetallic");
		private static readonly HashedShaderString ShaderFaceGloss = new HashedShaderString("_FGlossiness");

		private static readonly HashedShaderString ShaderTeamColor  = new HashedShaderString("_TeamColor");

		/// <summary>
		/// Only costume renderers whose material uses this shader receive the copied body values.
		/// </summary>
		private const string ColourCopyShaderName = "Rennelor/CH_Costume_ColorCopy";

		/// <summary>
		/// Initialises first so the body renderers and material exist before visibility is applied.
		/// _visualsGO is cached last, so SetDisable and SetEnable work only after Start has run.
		/// </summary>
		void Start()
		{
			EnsureIsInitialized();
			CheckFallGuyAndCostumeVisibility();
			PerformCharacterPolyCulling();

			_visualsGO = _visualsRoot.gameObject;
		}

		public void SetDisable()
		{
			_visualsGO.SetActive(false);
		}

		public void SetEnable()
		{
			_visualsGO.SetActive(true);
		}

		/// <summary>
		/// Runs only when the platform asks for reduced character polygon counts. It acts on
		/// whatever top and bottom are worn at that moment.
		/// </summary>
		private void PerformCharacterPolyCulling()
		{
			if (PlatformManager.Instance.GetOptimiseCharacterPolyCount() == false)
				return;

			StartCoroutine(ApplyCharacterOptimisation());
		}
		
		/// <summary>
		/// Copies each body LOD mesh, trims the copies with the worn top's and bottom's per-LOD
		/// optimisation data, and assigns them back. It takes the first _lodLevels renderers in
		/// hierarchy order. The only yield is the early exit, so the whole body runs inside
		/// StartCoroutine.
		/// </summary>
		private System.Collections.IEnumerator ApplyCharacterOptimisation()
		{
			SkinnedMeshRenderer[] skinnedMeshes = _visualsRoot.GetComponentsInChildren<SkinnedMeshRenderer>();

			// Fewer renderers than LOD levels means at least one level has no mesh to copy, so the
			// pass is abandoned.
			if (skinnedMeshes == null || skinnedMeshes.Length < _lodLevels)
			{
				GDbg.DebugLogError("[FallguyCustomisationHandler] Could not find skinned mesh renderers to optimize");
				yield break;
			}
			
			_meshLods = new Mesh[_lodLevels];
			
			for (int i = 0; i < _lodLevels; i++)
			{
				if (skinnedMeshes[i].sharedMesh != null)
				{
					_meshLods[i] = Object.Instantiate(skinnedMeshes[i].sharedMesh);
				}
				else
				{
					GDbg.DebugLogError("[FallguyCustomisationHandler] The character has missing meshes in it's LOD set, This LOD mesh will be ignored while optimising");
				}
			}

			CharacterPolyOptimiser.IndicesAndVertexReferenceArrayPair[] indexAndVertexListsTop = null;
			CharacterPolyOptimiser.IndicesAndVertexReferenceArrayPair[] indexAndVertexListsBtm = null;
			
			// Stays true when a piece is absent, in which case its array stays null. A worn piece
			// without optimisation data turns it off, and then neither piece is trimmed.
			bool optimiseCostume = true;

			if (_currentTopCostume != null && _currentTopCostume.CostumeOption != null)
			{
				if (_currentTopCostume.CostumeOption.OptimisationData != null)
				{
					indexAndVertexListsTop = _currentTopCostume.CostumeOption.OptimisationData._indexAndVertexListPerLOD;
				}
				else
				{
					GDbg.DebugLogWarning("[FallguyCustomisationHandler] No optimisation data found for upper costume: " + _currentTopCostume.CostumeOption.Name);
					optimiseCostume = false;
				}
			}
			
			if (_currentBottomCostume != null && _currentBottomCostume.CostumeOption != null)
			{
				if (_currentBottomCostume.CostumeOption.OptimisationData != null)
				{
					indexAndVertexListsBtm = _currentBottomCostume.CostumeOption.OptimisationData._indexAndVertexListPerLOD;
				}
				else
				{
					GDbg.DebugLogWarning("[FallguyCustomisationHandler] No optimisation data found for lower costume: " + _currentBottomCostume.CostumeOption.Name);
					optimiseCostume = false;
				}
			}
			
			if (optimiseCostume)
			{
				CharacterPolyOptimiser.OptimiseCharacterWithIndexAndVertList(_meshLods, indexAndVertexListsTop, indexAndVertexListsBtm);	
			}

			// Runs whether or not trimming happened, so the renderers use the per-instance copies
			// either way.
			for (int i = 0; i < _lodLevels; i++)
			{
				skinnedMeshes[i].sharedMesh = _meshLods[i];
			}
		}

		/// <summary>
		/// Called by the public update methods, so items can be applied before Start runs.
		/// </summary>
		public void EnsureIsInitialized()
		{
			if (_isInit == false)
			{
				Init();
			}
		}

		/// <summary>
		/// Order matters here. The bone map must exist before any costume binds, the material clone
		/// must exist before UpdateSkinnedMeshMaterials shares it, and the LOD levels are built
		/// from the body renderers found here. _isInit is set only at the very end.
		/// </summary>
		private void Init()
		{
			// Includes the skeleton root itself, because GetComponentsInChildren also returns the
			// component on the object it is called on.
			Transform[] arr = _skeletonRoot.GetComponentsInChildren<Transform>();

			for (int i = 0; i < arr.Length; i++)
			{
				if (_boneTransforms.ContainsKey(arr[i].name))
				{
					GDbg.DebugLogWarning("[FallguyCustomisationHandler] Bone named " + arr[i].name + " was already added!", this);
					continue;
				}

				_boneTransforms.Add(arr[i].name, arr[i]);
			}

			_skinnedMeshes = _visualsRoot.GetComponentsInChildren<SkinnedMeshRenderer>();

			if (_skinnedMeshes.Length < 1)
			{
				Debug.LogError("[FallguyCustomisationHandler] No Skinned mesh renderers found", gameObject);
			}

			// Reading .material clones the first renderer's material. UpdateSkinnedMeshMaterials
			// then gives that clone to every body renderer.
			_matInstance = _skinnedMeshes[0].material;
			// The optimised shadow shader is considered only while the game is running.
			// skipInitializedCheck avoids re-entering Init, since _isInit is still false at this
			// point.
			if(GameStateView.Instance.IsGameAlive)
				CheckAndUseOptimisedShadowShader(true);

			UpdateSkinnedMeshMaterials();

			// A missing LOD group turns LODs off for this instance, so later SetLods calls return
			// early.
			if (_shouldApplyLods == true && _lodGroup == null)
			{
				Debug.LogError("[FallguyCustomisationHandler] Couldn't find LOD Group in prefab ", this);
				_shouldApplyLods = false;
			}

			if (_shouldApplyLods == true)
			{
				InitLods();
			}

			_costumesPropertyBlock = new MaterialPropertyBlock();
			_isInit = true;
		}

		/// <summary>
		/// Swaps the shared body material to the optimised shader when one is assigned and the
		/// platform uses inner shadows only; otherwise the material is left unchanged.
		/// </summary>
		public void CheckAndUseOptimisedShadowShader(bool skipInitializedCheck = false)
		{
			if (skipInitializedCheck == false)
			{
				EnsureIsInitialized();
			}
			
			if (_optimisedShadowsShader && PlatformManager.Instance && PlatformManager.Instance.InnerShadowsOnly())
			{
				_matInstance.shader = _optimisedShadowsShader;
			}
		}
		
		
		/// <summary>
		/// Disables LOD switching and deactivates every child named Body_LOD except the one at
		/// child index 0. With _shouldApplyLods false, later costumes also skip the lodded prefab
		/// path and SetLods.
		/// </summary>
		public void SetupForVictoryScreen()
		{
			_shouldApplyLods = false;
			_lodGroup.enabled = false;

			for (int i = 1; i < _visualsRoot.childCount; ++i)
			{
				var child = _visualsRoot.GetChild(i);
				if (child.name.Contains("Body_LOD"))
				{
					GameObjectUtils.ChangeActive(child.gameObject, false);
				}
			}
		}
		
		/// <summary>
		/// Releases each loadable reference the character still holds, then destroys the objects it
		/// created itself: the cloned material and the mesh copies. The release is skipped when no
		/// manager instance exists.
		/// </summary>
		private void OnDestroy()
		{
            var loadableAssetManager = Singleton<Loadables.LoadableAssetManager>.Instance;
            if (loadableAssetManager != null)
			{
				if (_currentFullCostume != null)
					loadableAssetManager.RemoveLoadableReference(_currentFullCostume.Reference);
                if (_currentBottomCostume != null)
                    loadableAssetManager.RemoveLoadableReference(_currentBottomCostume.Reference);
                if (_currentTopCostume != null)
                    loadableAssetManager.RemoveLoadableReference(_currentTopCostume.Reference);
                if (_currentSkinPatternReference.HasValue == true)
					loadableAssetManager.RemoveLoadableReference(_currentSkinPatternReference.Value);
            }

			if (_matInstance)
				Destroy(_matInstance);

			if (_meshLods != null)
			{
				foreach (Mesh mesh in _meshLods)
				{
					Destroy(mesh);
				}
			}

			_lodGroup = null;
			_visualsRoot = null;
			_skeletonRoot = null;
        }

        /// <summary>
        /// Moves every renderer under the visuals root, whether body or costume, to the named
        /// layer. NameToLayer returns -1 for an unknown name.
        /// </summary>
        public void SetVisualLayer(string layerName)
		{
			int newLayerID = LayerMask.NameToLayer(layerName);
		    
			SkinnedMeshRenderer[] skinnedMeshes = _visualsRoot.GetComponentsInChildren<SkinnedMeshRenderer>();

			for (int i = 0; i < skinnedMeshes.Length; i++)
			{
				skinnedMeshes[i].gameObject.layer = newLayerID;
			}
		}

		/// <summary>
		/// Dispatches an item to the matching updater by its runtime type and ignores null items.
		/// Any item that is not a costume sets _isCostumeHidden. onVisualsUpdated fires after
		/// dispatch, even for item types that no branch handles.
		/// </summary>
		public void UpdateCustomisation(IItemDefinition item, bool isTeamCostume = false)
		{
			if (item != null)
			{
				_isCostumeHidden = !(item is CostumeOption);
				
				if (item is CostumeOption option)
				{
					UpdateCostumeOption(option, isTeamCostume);
				}
				else
				{
					if (item is ColourOption colourOption)
					{
						UpdateColourOption(colourOption);
					}
					else if (item is SkinPatternOption pattern)
					{
						UpdatePatternTexture(pattern);
					}
					else if (item is FaceplateOption faceplateOption)
					{
						UpdateFaceplateColours(faceplateOption);
					}
				}

				onVisualsUpdated?.Invoke(item.ItemType);
			}
		}

		/// <summary>
		/// Applies a skin pattern at once if its asset is loaded; otherwise it marks the handler as
		/// waiting and requests the pattern from CustomisationManager. Before the new request,
		/// earlier pattern requests owned by this handler are cancelled.
		/// </summary>
		public void UpdatePatternTexture(SkinPatternOption skinOption)
		{
			if (!skinOption)
			{
				Debug.LogWarning("[FallguyCustomisationHandler] Can't update skin pattern - parameter is null", this);
				return;
			}

			EnsureIsInitialized();

			if (!skinOption.IsLoaded)
			{
				IsWaitingForSkinPattern = true;
				Loadables.LoadableAssetQueries.CancelSkinPatternRequestsOwnedBy(this);
				CustomisationManager.Instance.RequestPattern(this, skinOption);
			}
			else
			{
				Loadables.LoadableAssetQueries.CancelSkinPatternRequestsOwnedBy(this, skinOption);

				IsWaitingForSkinPattern = false;
				onFinishedWaitingForSkinPattern?.Invoke();
				
				// The old reference is released before the new one is registered, so the handler
				// holds at most one pattern reference.
				if (_currentSkinPatternReference.HasValue == true)
				{
					Singleton<Loadables.LoadableAssetManager>.Instance.RemoveLoadableReference(_currentSkinPatternReference.Value);
				}

				_matInstance.SetTexture(ShaderSkinPattern, skinOption.PatternTexture);

				_currentSkinPatternReference = new Loadables.LoadableReference(gameObject, skinOption);
					Singleton<Loadables.LoadableAssetManager>.Instance.AddLoadableReference(_currentSkinPatternReference.Value);
			}
		}

		/// <summary>
		/// Writes the option's primary values to the A channel and its secondary values to the B
		/// channel on the shared body material. It then copies them to costume renderers that use
		/// the colour copy shader, so those costumes follow the body colours.
		/// </summary>
		public void UpdateColourOption(ColourOption option)
		{
			if (!option)
			{
				Debug.LogWarning("[FallguyCustomisationHandler] Can't update Colour - parameter is null", this);
				return;
			}

			EnsureIsInitialized();

			UpdateBodyColours(option.primaryColour, option.secondaryColour);
			UpdateSmoothness(option.primarySmoothness, option.secondarySmoothness);
			UpdateMetallic(option.primaryMetallic, option.secondaryMetallic);
			UpdateRim(option.rimColor, option.rimPower);
			
			SetCostumeBaseCopyColor();
		}

		/// <summary>
		/// These helpers write straight to the shared body material, so every body LOD changes
		/// together. Costumes only see the new values after SetCostumeBaseCopyColor runs.
		/// </summary>
		private void UpdateBodyColours(Color primaryCol, Color secondaryCol)
		{
			EnsureIsInitialized();
        
			_matInstance.SetColor(ShaderAColor, primaryCol);
			_matInstance.SetColor(ShaderBColor, secondaryCol);
		}
	
		private void UpdateSmoothness(float smoothnessA, float smoothnessB)
		{
			EnsureIsInitialized();
        
			_matInstance.SetFloat(ShaderAGlossiness, smoothnessA);
			_matInstance.SetFloat(ShaderBGlossiness, smoothnessB);
		}

		private void UpdateMetallic(float metallicA, float metallicB)
		{
			EnsureIsInitialized();

			_matInstance.SetFloat(ShaderAMetallic, metallicA);
			_matInstance.SetFloat(ShaderBMetallic, metallicB);
		}

		private void UpdateRim(Color rimColor, float rimPower)
		{
			EnsureIsInitialized();

			_matInstance.SetColor(ShaderRimColor, rimColor);
			_matInstance.SetFloat(ShaderRimPower, rimPower);
		}
		
		/// <summary>
		/// Faceplate values go only to the body material and are not copied to costume renderers.
		/// </summary>
		public void UpdateFaceplateColours(FaceplateOption faceplateOption)
		{
			if (!faceplateOption)
			{
				GDbg.DebugLog("[FallguyCustomisationHandler] Can't update faceplate colours - parameter is null", this);
				return;
			}

			EnsureIsInitialized();

			_matInstance.SetColor(ShaderEyesColor, faceplateOption.eyesColour);
			_matInstance.SetColor(ShaderFaceColor, faceplateOption.faceColour);
			_matInstance.SetFloat(ShaderEyesMetalic, faceplateOption.eyesMetallic);
			_matInstance.SetFloat(ShaderEyesGloss, faceplateOption.eyesSmoothness);
			_matInstance.SetFloat(ShaderFaceMetalic, faceplateOption.faceMetallic);
			_matInstance.SetFloat(ShaderFaceGloss, faceplateOption.faceSmoothness);
		}
	
		/// <summary>
		/// Detaches a worn piece. With destroyCostume set, the asset reference is released and the
		/// object destroyed; otherwise the object is only deactivated. The caller's field is
		/// cleared through ref in both cases, so the piece no longer takes part in visibility or
		/// cleanup.
		/// </summary>
		private void RemoveCurrentCostume(ref CostumeReference costumeReference, bool destroyCostume)
		{
			if (costumeReference != null)
			{
				if (destroyCostume)
				{
                    Singleton<Loadables.LoadableAssetManager>.Instance.RemoveLoadableReference(costumeReference.Reference);
                    Object.Destroy(costumeReference.CostumeObject);
                    // The destroyed costume's renderers leave their list with it.
                    if (costumeReference.CostumeOption.CostumeType == CostumeType.Top)
                        _topRenderers.Clear();
                    else if (costumeReference.CostumeOption.CostumeType == CostumeType.Bottom)
                        _bottomRenderers.Clear();
				}
				else
				{
					costumeReference.CostumeObject.SetActive(false);
				}
			}

			costumeReference = null;
		}

		/// <summary>
		/// Writes the mask for the regions a piece covers: a full costume covers both regions, and
		/// a top or bottom covers one each. The none-costume full option writes nothing, so both
		/// masks stay as they are.
		/// </summary>
		private void SetMask(CostumeOption costumeOption, Texture mask)
		{
			if (costumeOption.CostumeType == CostumeType.Full && !costumeOption.IsNoneCostume)
			{
				_matInstance.SetTexture(ShaderCostumeMaskTop, mask);
				_matInstance.SetTexture(ShaderCostumeMaskBottom, mask);
			}
			else if (costumeOption.CostumeType == CostumeType.Top)
			{
				_matInstance.SetTexture(ShaderCostumeMaskTop, mask);
			}
			else if (costumeOption.CostumeType == CostumeType.Bottom)
			{
				_matInstance.SetTexture(ShaderCostumeMaskBottom, mask);
			}
		}

		/// <summary>
		/// Builds a worn piece from the option's prefab, using the team prefab when one is
		/// requested and present. The prefab's first skinned mesh either supplies the material for
		/// the lodded path or becomes the worn renderer on the plain path. On both paths the prefab
		/// instance is destroyed, and only the rebound renderers survive under the visuals root.
		/// </summary>
		private CostumeReference CreateCostumeInstance(CostumeOption selectedCostumeOption, bool isTeamCostume)
		{
			GameObject prefab = isTeamCostume && selectedCostumeOption.TeamCostumePrefab != null ? selectedCostumeOption.TeamCostumePrefab : selectedCostumeOption.CostumePrefab;
			GameObject costumeInstance = Instantiate(prefab);
			
			SkinnedMeshRenderer meshRenderer = costumeInstance.GetComponentInChildren<SkinnedMeshRenderer>();

			// Only top and bottom renderer lists are cleared. Full costumes never add to either
			// list; the top and bottom they replace left the lists when removed.
			if (selectedCostumeOption.CostumeType == CostumeType.Top)
			{
				_topRenderers.Clear();
			}
			else if (selectedCostumeOption.CostumeType == CostumeType.Bottom)
			{
				_bottomRenderers.Clear();
			}
			
			// Lodded path: renderers from the LOD meshes prefab replace the costume prefab's mesh,
			// one per LOD.
			if (selectedCostumeOption.LodMeshesPrefab && _shouldApplyLods)
			{
				GDbg.DebugLog("[FallguyCustomisationHandler] Instantiating LODS!");
				GameObject loddedCostume = CreateLoddedCostume(selectedCostumeOption, meshRenderer.sharedMaterial);
				Destroy(costumeInstance);
				CostumeReference costume = new CostumeReference(gameObject, loddedCostume.gameObject, selectedCostumeOption);
				Singleton<Loadables.LoadableAssetManager>.Instance.AddLoadableReference(costume.Reference);
				
				SetLods();

				return costume;
			}
			else
			{
				// Plain path: the prefab root is zeroed under the visuals root. The renderer then
				// borrows the body's root bone and is moved directly under the visuals root, so it
				// survives when the prefab root is destroyed below.
				SetParentTransformAndZero(costumeInstance.transform, _visualsRoot);

				meshRenderer.rootBone = _skinnedMeshes[0].rootBone;
				meshRenderer.transform.parent = _visualsRoot;

				if (selectedCostumeOption.CostumeType == CostumeType.Top)
				{
					_topRenderers.Add(meshRenderer);
					// Copy colours are applied once the renderer is in its list, because
					// SetCostumeBaseCopyColor only reaches renderers that are already listed.
					SetCostumeBaseCopyColor();
				}
				else if (selectedCostumeOption.CostumeType == CostumeType.Bottom)
				{
					_bottomRenderers.Add(meshRenderer);
					SetCostumeBaseCopyColor();
				}

				BindMeshToFallguy(meshRenderer);
				// Matches the first body renderer's layer.
				meshRenderer.gameObject.layer = _skinnedMeshes[0].gameObject.layer;

				Destroy(costumeInstance);
				
				CostumeReference costume = new CostumeReference(gameObject, meshRenderer.gameObject, selectedCostumeOption);
				Singleton<Loadables.LoadableAssetManager>.Instance.AddLoadableReference(costume.Reference);

				// On this path one renderer fills every LOD level, because SetLods reuses the last
				// listed renderer for levels beyond the list length.
				if (_shouldApplyLods)
				{
					SetLods();
				}
				
				// The event is delayed to the end of the frame and sent only while the visuals are
				// active, because Unity cannot start a coroutine on an inactive object.
				if (_visualsRoot.gameObject.activeInHierarchy)
				{
					StartCoroutine(DelayBroadcastCostumeMovedToParentEvent(meshRenderer.transform.parent));
				}
				
				return costume;
			}
		}
	
		private System.Collections.IEnumerator DelayBroadcastCostumeMovedToParentEvent(Transform root)
		{
			yield return CoroutineUtils.WaitForEndOfFrame;

			Events.Broadcaster.Instance.Broadcast(new CostumeMovedToParentEvent { GeoRoot = root });
		}
	
		/// <summary>
		/// Changes the worn costume. A top or bottom evicts any full costume and the piece in its
		/// own slot, and a full costume evicts all three. The mask for the covered region is then
		/// reset, and the piece is either requested or, if already loaded, instantiated right away.
		/// Example: choosing a top while wearing a full costume destroys the full costume and
		/// leaves the bottom slot empty.
		/// </summary>
		public void UpdateCostumeOption(CostumeOption selectedCostumeOption, bool isTeamCostume = false)
		{
			if (!selectedCostumeOption)
			{
				Debug.LogWarning("[FallguyCustomisationHandler] Can't update Costumes - parameter is null", this);
				return;
			}

			EnsureIsInitialized();

			// If this costume is already worn, do nothing
			if (selectedCostumeOption.CostumeType == CostumeType.Top)
			{
				if (_currentTopCostume?.CostumeOption == selectedCostumeOption)
					return;

				if (_currentFullCostume != null)
					RemoveCurrentCostume(ref _currentFullCostume, true);
				
				if (_currentTopCostume != null)
					RemoveCurrentCostume(ref _currentTopCostume, true);
			}
			else if (selectedCostumeOption.CostumeType == CostumeType.Bottom)
			{
				if (_currentBottomCostume?.CostumeOption == selectedCostumeOption)
					return;

				if (_currentFullCostume != null)
					RemoveCurrentCostume(ref _currentFullCostume, true);
				
				if (_currentBottomCostume != null)
					RemoveCurrentCostume(ref _currentBottomCostume, true);
			}
			else if (selectedCostumeOption.CostumeType == CostumeType.Full && !selectedCostumeOption.IsNoneCostume)
			{
				if (_currentFullCostume?.CostumeOption == selectedCostumeOption)
					return;

				if (_currentFullCostume != null)
					RemoveCurrentCostume(ref _currentFullCostume, true);
				
				if (_currentBottomCostume != null)
					RemoveCurrentCostume(ref _currentBottomCostume, true);
				
				if (_currentTopCostume != null)
					RemoveCurrentCostume(ref _currentTopCostume, true);
			}
			
			// The mask is reset before the new piece exists, so the region shows without a costume
			// mask until the piece is applied.
			SetMask(selectedCostumeOption,_noCostumeMask);

			// Only tops and bottoms set waiting flags, so a full costume that is not loaded is
			// requested without affecting visibility.
			if (!selectedCostumeOption.IsLoaded)
			{
				if(selectedCostumeOption.CostumeType == CostumeType.Top)
				{
					IsWaitingForTopCostume = true;
				}
				else if(selectedCostumeOption.CostumeType == CostumeType.Bottom)
				{
					IsWaitingForBottomCostume = true;
				
				}
				Loadables.LoadableAssetQueries.CancelCostumeRequestsOwnedBy(this, selectedCostumeOption.CostumeType);
				CustomisationManager.Instance.RequestCostume(this, selectedCostumeOption, isTeamCostume);
			}
			else
			{
				Loadables.LoadableAssetQueries.CancelCostumeRequestsOwnedBy(this, selectedCostumeOption);

				// A loaded option with no prefab means nothing is worn in that slot. Waiting ends
				// and the mask stays at the no-costume texture, and no object is created.
				if (selectedCostumeOption.CostumePrefab == null)
				{
					SetFinishedWaitingForCostume(selectedCostumeOption);

					SetMask(selectedCostumeOption,_noCostumeMask);
					
					onVisualsUpdated?.Invoke(selectedCostumeOption.ItemType);
					onCostumeOptionUpdated?.Invoke();
				}
				else
				{
					{
						// We'll put the new costume onto the current costume variable
						CostumeReference costume = CreateCostumeInstance(selectedCostumeOption, isTeamCostume);
						
						if (selectedCostumeOption.CostumeType == CostumeType.Top)
						{
							_currentTopCostume = costume;
						}
						else if (selectedCostumeOption.CostumeType == CostumeType.Bottom)
						{
							_currentBottomCostume = costume;
						}
						else if (selectedCostumeOption.CostumeType == CostumeType.Full)
						{
							_currentFullCostume = costume;
						}

						// After creation the steps run in this order: clear waiting, set the
						// piece's own mask, reassign the shared material, reapply the team and
						// copy colours, then match the current costume visibility before the final
						// check and the notifications.
						SetFinishedWaitingForCostume(selectedCostumeOption);
						
						SetMask(selectedCostumeOption, selectedCostumeOption.CostumeMask);
						UpdateSkinnedMeshMaterials();
						OnUpdateCostumeOption();

						if (costume.CostumeObject != null)
						{
							// New pieces start active; this hides them at once when the body is
							// hidden or costumes are hidden for preview.
							GameObjectUtils.ChangeActive(costume.CostumeObject, _costumeIsVisible);
						}

						CheckFallGuyAndCostumeVisibility();
						
						Events.Broadcaster.Instance.Broadcast(new UpdateCostumeEvent() { CostumeOption = costume.CostumeOption });
						
						onCostumeOptionUpdated?.Invoke();
					}
				}
			}
		}

		/// <summary>
		/// Clears a waiting flag and fires its callback only if that slot was actually waiting, so
		/// each callback fires once per wait. Full costumes have no waiting state.
		/// </summary>
		private void SetFinishedWaitingForCostume(CostumeOption selectedCostumeOption)
		{
			if (selectedCostumeOption.CostumeType == CostumeType.Top)
			{
				if (IsWaitingForTopCostume)
				{
					IsWaitingForTopCostume = false;
					onFinishedWaitingForTopCostume?.Invoke();
				}
			}

			else if (selectedCostumeOption.CostumeType == CostumeType.Bottom)
			{
				if (IsWaitingForBottomCostume)
				{
					IsWaitingForBottomCostume = false;
					onFinishedWaitingForBottomCostume?.Invoke();
				}
			}
		}
		

		public void SetCostumeMeshRendererUpdateOffscreen(bool updateWhenOffscreenOnOff)
		{
			foreach (SkinnedMeshRenderer mesh in _topRenderers)
			{
				// Skips destroyed renderers, which compare equal to null in Unity.
				if (mesh != null)
				{
					mesh.updateWhenOffscreen = updateWhenOffscreenOnOff;
				}
			}

			foreach (SkinnedMeshRenderer mesh in _bottomRenderers)
			{
				if (mesh != null)
				{
					mesh.updateWhenOffscreen = updateWhenOffscreenOnOff;
				}
			}
		}

		/// <summary>
		/// Runs after every new costume so the fresh renderers receive the stored team colour and
		/// the body's current copy values.
		/// </summary>
		private void OnUpdateCostumeOption()
		{
			if (_currentTeamColour.HasValue)
			{
				SetCostumeTeamColours(_currentTeamColour.Value);
			}
			SetCostumeBaseCopyColor();
		}

		/// <summary>
		/// Reads the current body values back from the shared material and copies them into the
		/// property block. The block is then applied only to costume renderers whose material uses
		/// the colour copy shader, and other costume renderers keep their own colours. Reading
		/// mesh.material makes Unity instantiate a material for that renderer.
		/// </summary>
		private void SetCostumeBaseCopyColor()
		{
			EnsureIsInitialized();

			Vector4 primaryColour = _matInstance.GetVector(ShaderAColor);
			float primarySmoothness = _matInstance.GetFloat(ShaderAGlossiness);
			float primaryMetallic = _matInstance.GetFloat(ShaderAMetallic);
			Vector4 secondaryColour = _matInstance.GetVector(ShaderBColor);
			float secondarySmoothness = _matInstance.GetFloat(ShaderBGlossiness);
			float secondaryMetallic = _matInstance.GetFloat(ShaderBMetallic);
			Color rimColour = _matInstance.GetColor(ShaderRimColor);
			float rimPower = _matInstance.GetFloat(ShaderRimPower);

			_costumesPropertyBlock.SetVector(ShaderCopyColorA, primaryColour);
			// Primary values go to the A slots and secondary values to the B slots, matching
			// colour and metallic.
			_costumesPropertyBlock.SetFloat(ShaderCopyRoughnessA, primarySmoothness);
			_costumesPropertyBlock.SetFloat(ShaderCopyMetallicA, primaryMetallic);
			_costumesPropertyBlock.SetVector(ShaderCopyColorB, secondaryColour);
			_costumesPropertyBlock.SetFloat(ShaderCopyRoughnessB, secondarySmoothness);
			_costumesPropertyBlock.SetFloat(ShaderCopyMetallicB, secondaryMetallic);
			_costumesPropertyBlock.SetColor(ShaderRimColor, rimColour);
			_costumesPropertyBlock.SetFloat(ShaderRimPower, rimPower);

			// Set the base copy color for the bottom.
			foreach (SkinnedMeshRenderer mesh in _bottomRenderers)
			{
				if (mesh != null)
				{
					if (mesh.material.shader.name == ColourCopyShaderName)
					{
						mesh.SetPropertyBlock(_costumesPropertyBlock);
					}
				}
			}

			// Set the base copy color for the top.
			foreach (SkinnedMeshRenderer mesh in _topRenderers)
			{
				if (mesh != null)
				{
					if (mesh.material.shader.name == ColourCopyShaderName)
					{
						mesh.SetPropertyBlock(_costumesPropertyBlock);
					}
				}
			}
		}

		/// <summary>
		/// Stores the colour so that later costumes also receive it, and applies the block to every
		/// listed costume renderer, whatever its shader. The block still carries the copy values
		/// that were last set.
		/// </summary>
		public void SetCostumeTeamColours(Color color)
		{
			EnsureIsInitialized();
        
			_currentTeamColour = color;
        
			_costumesPropertyBlock.SetColor(ShaderTeamColor, color);

			// Set the team color for the top.
			foreach (SkinnedMeshRenderer mesh in _topRenderers)
			{
				mesh.SetPropertyBlock(_costumesPropertyBlock);
			}

			// Set the team color for the bottom.
			foreach (SkinnedMeshRenderer mesh in _bottomRenderers)
			{
				mesh.SetPropertyBlock(_costumesPropertyBlock);
			}
		}

		/// <summary>
		/// Rebinds a costume mesh onto the character's skeleton by matching each of its bones by
		/// name. A bone with no match stays null in the new array and is logged, and the mesh then
		/// skins only to the matched bones. Light probes are sampled at the visuals root.
		/// </summary>
		private void BindMeshToFallguy(SkinnedMeshRenderer mesh)
		{
			mesh.probeAnchor = _visualsRoot;
			Transform[] newBones = new Transform[mesh.bones.Length];
        
			for (int i = 0; i < newBones.Length; i++)
			{
				if (_boneTransforms.ContainsKey(mesh.bones[i].name))
				{
					newBones[i] = _boneTransforms[mesh.bones[i].name];
				}
				else
				{
					var bone = mesh != null && mesh.bones.Length > i ? mesh.bones[i] : null;

					GDbg.DebugLogWarning("[FallguyCustomisationHandler] Can't bind bone! No Bone " +
					                     "found matching costume mesh bone: " + (bone != null ? bone.name : "NULL"), bone);
				}
			}

			mesh.bones = newBones;
		}

		/// <summary>
		/// Points every body renderer at the single cloned material. This runs in Init and again
		/// after each new costume.
		/// </summary>
		private void UpdateSkinnedMeshMaterials()
		{
			for (int i = 0; i < _skinnedMeshes.Length; i++)
			{
				_skinnedMeshes[i].sharedMaterial = _matInstance;
			}
		}
	
		/// <summary>
		/// Builds one LOD per body renderer. Example: with three body renderers and the default
		/// heights, the levels get 0.15 and 0.1, and the third is forced from 0.05 to 0.
		/// </summary>
		private void InitLods()
		{
			_lodLevels = _skinnedMeshes.Length;
			_lods = new LOD[_lodLevels];

			for (int i = 0; i < _lodLevels && i < _lodScreenHeights.Length; ++i)
			{
				_lods[i].screenRelativeTransitionHeight = _lodScreenHeights[i];
			}

			// if I have more lod levels than percentages, force the value to 0 so it never goes past
			_lods[_lods.Length - 1].screenRelativeTransitionHeight = 0;
			SetLods();
		}

		/// <summary>
		/// Rebuilds every LOD's renderer list from the current costume lists and pushes it to the
		/// LOD group. Each level holds the top and lower costume renderers at that index plus the
		/// body renderer. Example: with 4 body levels and 2 top renderers, levels 0 and 1 get top
		/// renderers 0 and 1, and levels 2 and 3 both reuse top renderer 1. An empty list leaves
		/// its slot null.
		/// </summary>
		private void SetLods()
		{
			if (!_shouldApplyLods)
				return;
			
			bool isInnerShadowsOnly = false;
			if (PlatformManager.Instance && PlatformManager.Instance.InnerShadowsOnly())
				isInnerShadowsOnly = true;

			for (int i = 0; i < _lodLevels; ++i)
			{
				SkinnedMeshRenderer[] meshRenederers = new SkinnedMeshRenderer[3];

				// If there's endings costumes, don't set to the omitted lods.
				if (i < _topRenderers.Count)
				{
					meshRenederers[_topLodIndex] = _topRenderers[i];
				}
				// Just set the last one on character
				else if (_topRenderers.Count > 0)
				{
					meshRenederers[_topLodIndex] = _topRenderers[_topRenderers.Count - 1];
				}
            
				// If there's endings costumes, don't set to the omitted lods
				if (i < _bottomRenderers.Count)
				{
					meshRenederers[_lowerLodIndex] = _bottomRenderers[i];
				}
				// Just set the last one on character
				else if (_bottomRenderers.Count > 0)
				{
					meshRenederers[_lowerLodIndex] = _bottomRenderers[_bottomRenderers.Count - 1];
				}
            
				meshRenederers[_bodyLodIndex] = _skinnedMeshes[i];
            
				_lods[i].renderers = meshRenederers;

				// With inner shadows only, each renderer in the level whose name does not contain
				// Body_ stops casting shadows; body renderers keep their setting.
				if (isInnerShadowsOnly)
				{
					foreach (SkinnedMeshRenderer r in _lods[i].renderers)
					{
						if (null != r)
						{
							if (r.name.Contains("Body_") == false)
								r.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
						}
					}
				}
			}

			if (_lodGroup != null && _lods != null)
			{
				_lodGroup.SetLODs(_lods);
			}
			else
			{
				GDbg.DebugLogWarning($"[FallGuyCustomisationHandler] Lod issue detected in {name} | LodGroup: {_lodGroup != null} - Lods: {_lods != null}");
			}

			// Arms the deferred bounds recalculation that Update carries out.
			_shouldRecalcBounds = true;
		}

		/// <summary>
		/// Resets local position, rotation and scale after reparenting, so the child sits exactly
		/// on its new parent.
		/// </summary>
		private void SetParentTransformAndZero(Transform objectToModify, Transform newParent)
		{
			objectToModify.parent = newParent;

			objectToModify.localPosition = Vector3.zero;
			objectToModify.localRotation = Quaternion.identity;
			objectToModify.localScale = Vector3.one;
		}

		/// <summary>
		/// Creates an empty root under the visuals root, named from the option and its type. Each
		/// matching renderer is moved from a temporary prefab instance under that root, given the
		/// body layer and the costume material, rebound to the skeleton, and listed as a top or
		/// bottom renderer. The prefab instance is then destroyed. The order of the renderers in
		/// the prefab becomes their LOD order.
		/// </summary>
		private GameObject CreateLoddedCostume(CostumeOption selectedCostumeOption, Material costumeMat)
		{
			string skinnedMeshName = null;
			if (selectedCostumeOption.CostumeType == CostumeType.Top)
			{
				skinnedMeshName = UpperTag;
			}
			else if(selectedCostumeOption.CostumeType == CostumeType.Bottom)
			{
				skinnedMeshName = LowerTag;
			}
			
			GameObject lodPrefab = Instantiate(selectedCostumeOption.LodMeshesPrefab);
			GameObject lodRoot = new GameObject();
			lodRoot.name = selectedCostumeOption.name + selectedCostumeOption.CostumeType;

			SetParentTransformAndZero(lodRoot.transform, _visualsRoot);

			SkinnedMeshRenderer[] allRenderers = lodPrefab.GetComponentsInChildren<SkinnedMeshRenderer>();

			foreach (SkinnedMeshRenderer lod in allRenderers)
			{
				if (lod.name.Contains(skinnedMeshName))
				{
					SetParentTransformAndZero(lod.transform, lodRoot.transform);

					lod.gameObject.layer = _skinnedMeshes[0].gameObject.layer;
					lod.sharedMaterial = costumeMat;

					BindMeshToFallguy(lod);
				    
					if (selectedCostumeOption.CostumeType == CostumeType.Top)
					{
						_topRenderers.Add(lod);
					}
					else if (selectedCostumeOption.CostumeType == CostumeType.Bottom)
					{
						_bottomRenderers.Add(lod);
					}
				}
			}

			Destroy(lodPrefab);

			// Sent right away with the visuals root as GeoRoot, unlike the end-of-frame broadcast
			// on the plain path.
			Events.Broadcaster.Instance.Broadcast(new CostumeMovedToParentEvent{GeoRoot = _visualsRoot});

			return lodRoot;
		}

		/// <summary>
		/// Counts one Update per frame while armed; at the threshold it recalculates bounds once
		/// and resets the counter.
		/// </summary>
		void Update()
		{
			if(_shouldRecalcBounds == true)
			{
				_currRecalcUpdates++;
				if (_currRecalcUpdates >= _updatesToRecalcBounds)
				{
					if (_lodGroup != null)
					{
						_lodGroup.RecalculateBounds();
					}

					_shouldRecalcBounds = false;
					_currRecalcUpdates = 0;
				}
			}
		}

		/// <summary>
		/// Full costumes never set a waiting flag, so they do not count here.
		/// </summary>
		public bool IsWaitingForCostume()
		{
			return _isWaitingForTopCostume || _isWaitingForBottomCostume || _isWaitingForSkinPattern;
		}
		
		/// <summary>
		/// Preview hiding affects only the costume pieces; body visibility depends only on the
		/// waiting state.
		/// </summary>
		public void SetHideCostumeForPreview(bool hideCostumeForPreview)
		{
			_isInHideModeForPreview = hideCostumeForPreview;
			CheckFallGuyAndCostumeVisibility();
		}
		
		/// <summary>
		/// Works in two stages. The body is shown unless it is waiting on assets and set to hide
		/// meanwhile. Costumes are shown only when the body is visible and preview hiding is off.
		/// Example: with _visibleWhileWaitingForCostumes false, a pending top hides the body and
		/// therefore the costumes. onRefreshVisibility fires on every call, even when nothing
		/// changed.
		/// </summary>
		private void CheckFallGuyAndCostumeVisibility()
		{
			bool expectedFallGuyVisibility = _visibleWhileWaitingForCostumes || !IsWaitingForCostume();
			if (_characterIsVisible != expectedFallGuyVisibility)
			{
				HandleFallGuyVisibility(expectedFallGuyVisibility);
			}
			
			bool expectedCostumeVisibility = _characterIsVisible && _isInHideModeForPreview == false;
			if (_costumeIsVisible != expectedCostumeVisibility)
			{
				HandleCostumeVisibility(expectedCostumeVisibility);
			}

			onRefreshVisibility?.Invoke();
		}
		
		/// <summary>
		/// Toggles the GameObjects of the body renderers, skipping destroyed ones, and records the
		/// new state.
		/// </summary>
		private void HandleFallGuyVisibility(bool fallGuyIsVisible)
		{
			foreach (SkinnedMeshRenderer skinnedMesh in _skinnedMeshes)
			{
				if (skinnedMesh == null)
				{
					continue;
				}
				
				GameObjectUtils.ChangeActive(skinnedMesh.gameObject, fallGuyIsVisible);
			}

			_characterIsVisible = fallGuyIsVisible;
		}

		private void HandleCostumeVisibility(bool costumeIsVisible)
		{
			SetCostumeVisibilityInternal(_currentTopCostume, costumeIsVisible);
			
			SetCostumeVisibilityInternal(_currentBottomCostume, costumeIsVisible);
			
			SetCostumeVisibilityInternal(_currentFullCostume, costumeIsVisible);

			_costumeIsVisible = costumeIsVisible;
		}

		/// <summary>
		/// Hiding a piece also sets its regions back to the no-costume mask, and showing it
		/// restores the piece's own mask, so the body mask tracks which pieces are visible.
		/// </summary>
		private void SetCostumeVisibilityInternal(CostumeReference costume, bool isVisible)
		{
			if (costume == null || costume.CostumeObject == null)
			{
				return;
			}

			if (isVisible)
			{
				GameObjectUtils.ChangeActive(costume.CostumeObject, true);
				SetMask(costume.CostumeOption, costume.CostumeOption.CostumeMask);
			}
			else
			{
				GameObjectUtils.ChangeActive(costume.CostumeObject, false);
				SetMask(costume.CostumeOption, _noCostumeMask);
			}
		}
	}
}

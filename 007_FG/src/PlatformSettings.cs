/*
 * A ScriptableObject holding one platform's optimisation values as serialized fields, each exposed
 * through a read-only property. PlatformManager picks one asset by name at Start and reads these
 * properties once to set up its LOD, animation and particle managers. It reads them again on every
 * level load and in its static helpers. The only logic here maps a LOD level to a remote animation
 * tolerance, using the local tolerance as the fallback.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System;
using FG.Common.LODs;

/// <summary>
/// Platform settings attached the the PlatformManager.
/// Contains all the settings and options available which can be applied during the build process.
/// </summary>
[CreateAssetMenu(menuName = "Fall Guys Optimiser/Game Platform Settings")]
public class PlatformSettings : ScriptableObject
{
    /// <summary>
    /// PlatformManager passes these four values to LodTicker.SetTickerValues in high, medium, low,
    /// off order; the defaults rise 1, 2, 3, 4 from nearest to farthest level.
    /// </summary>
    [Serializable]
    public class TickerOverrides
    {
        public uint _highTick = 1;
		public uint _mediumTick = 2;
		public uint _lowTick = 3;
		public uint _offTick = 4;
	}

    /// <summary>
    /// Has no Off entry; GetToleranceForSettings gives Off the highLOD value.
    /// </summary>
    [Serializable]
    public class SlideToleranceParameters
    {
        public float highLOD;
        public float medLOD;
        public float lowLOD;
    }

    /// <summary>
    /// PlatformManager selects an asset by exact string comparison and asks for "Medium" when none
    /// is preassigned, so the placeholder name never matches.
    /// </summary>
    public string PlatformName { get { return _platformName; } }
	[SerializeField]
	string _platformName = "<Rename Me>";
	[SerializeField]
	bool _overrideLodSettings = false;
	/// <summary>
	/// Only when true does PlatformManager push LodSettings into the LodManager at Start;
	/// GetLODLevelFromPosition reads LodSettings directly either way.
	/// </summary>
	public bool OverrideLodSettings { get { return _overrideLodSettings; } }
	[SerializeField]
	LodManager.LodSettings _lodSettings;
	public FG.Common.LODs.LodManager.LodSettings LodSettings { get { return _lodSettings; } }

	[Tooltip("The highest skin quality setting for this platform")]
	[SerializeField]
	SkinQuality _highestSkinQuality = SkinQuality.Bone4;
	public SkinQuality HighestSkinQuality { get { return _highestSkinQuality; } }

	[Tooltip("Overrides the fixed time step for this platform (only applies if greater than zero)")]
	[SerializeField]
	float _fixedTimeStep = 0f;
	public float FixedTimeStep { get { return _fixedTimeStep; } }


	[Tooltip("The character culling mode for this platform")]
	[SerializeField]
	AnimatorCullingMode _characterCulling = AnimatorCullingMode.AlwaysAnimate;
	/// <summary>
	/// PlatformManager returns AlwaysAnimate instead of this value while on the victory screen.
	/// </summary>
	public AnimatorCullingMode CharacterCulling { get { return _characterCulling; } }


	// Optimise Hierarchy
	[SerializeField]
	bool _optimiseHierarchy = true;
	public bool OptimiseHierarchy { get { return _optimiseHierarchy; } }

	// Optimise Character Poly Count
	[Tooltip("Reduce polygon count of character based on costume chosen")]
	[SerializeField]
	bool _stripCharacterPolys = false;
	public bool OptimiseCharacterPolyCount { get { return _stripCharacterPolys; } }

	// Custom shadow settings (only shadow the innser character)
	[Tooltip("Only shadow the inner character model, not the whole costumes")]
	[SerializeField]
	bool _innerShadowsOnly = false;
	public bool InnerShadowsOnly { get { return _innerShadowsOnly; } }

	// LOD updates on the character
	[Tooltip("LOD the character updates")]
	[SerializeField]
	bool _lodCharacterUpdates = false;
	public bool LodCharacterUpdates { get { return _lodCharacterUpdates; } }

	// LOD threshold we will disable collisions
	[Tooltip("At what LOD level to disable collisions on dynamic objects")]
	[SerializeField]
	LodLevel _disableCollisions = LodLevel.Medium;
	/// <summary>
	/// The Medium default equals PlatformManager's fallback when no settings are selected.
	/// </summary>
	public LodLevel DisableCollisionLOD { get { return _disableCollisions; } }

	// LOD threshold we will disable rigid body interpolation
	[Tooltip("At what LOD level to disable Rigid body Interpolation objects")]
	[SerializeField]
	LodLevel _disableRigidBody = LodLevel.Off;
	public LodLevel DisableRigidBodyLOD { get { return _disableRigidBody; } }

	// Animation Updates 
	[Tooltip("Manage animation updates based on the graphical LOD")]
	[SerializeField]
	bool _lodAnimationUpdates = false;
	public bool LodAnimationUpdates { get { return _lodAnimationUpdates; } }

	// OPT costumes
	[Tooltip("Use the OPT prefab of the character in the game")]
	[SerializeField]
	bool _useOPTGameCostumes;
	public bool UseOPTGameCostumes { get { return _useOPTGameCostumes; } }

	// Animation mode
	[Tooltip("PlayableGraph Mode")]
	[SerializeField]
	PlayableGraphAnimationManager.PlayableMode _playableGraphMode = PlayableGraphAnimationManager.PlayableMode.MultiGraphs;
	/// <summary>
	/// This mode and PlayableGraphInfo are replaced by a per-level override when its TargetPlatform
	/// equals PlatformName and ApplyOverrides is set.
	/// </summary>
	public PlayableGraphAnimationManager.PlayableMode PlayableGraphMode { get { return _playableGraphMode; } }

	// Playablegraph anim info
	[Tooltip("Playablegraph anim info")]
	[SerializeField]
	PlayableGraphAnimationManager.AnimGraphInfo[] _playableGraphInfo;
	public PlayableGraphAnimationManager.AnimGraphInfo[] PlayableGraphInfo { get { return _playableGraphInfo; } }

	[Tooltip("Refresh rate in the slide animation for the Local Player.")]
	[SerializeField]
	float _localSlideAnimationTolerance = 0.025f;
	/// <summary>
	/// The 0.025 default matches PlatformManager's value when no settings exist; it also serves as
	/// the remote fallback in GetSlideToleranceByLodLevel.
	/// </summary>
	public float LocalSlideAnimationTolerance { get { return _localSlideAnimationTolerance; } }

	[Tooltip("Refresh rate in the slide animation for the Local Player.")]
	[SerializeField]
	float _localRollingBallAnimationTolerance = 0.01f;
	public float LocalRollingBallAnimationTolerance { get { return _localRollingBallAnimationTolerance; } }

	[Tooltip("Refresh rate in the slide animation for Remote players")]
    [SerializeField]
    SlideToleranceParameters _remoteSlideAnimationTolerance;
    public SlideToleranceParameters RemoteSlideAnimationTolerance { get { return _remoteSlideAnimationTolerance; } }

    [Tooltip("Refresh rate in the rolling ball animation for Remote players")]
    [SerializeField]
    SlideToleranceParameters _remoteRollingBallAnimationTolerance;
    public SlideToleranceParameters RemoteRollingBallAnimationTolerance { get { return _remoteRollingBallAnimationTolerance; } }

	[Tooltip("Override the late tickers for the Character")]
	[SerializeField]
	TickerOverrides _lateCharacterTicker;
	public TickerOverrides LateCharacterTicker { get { return _lateCharacterTicker; } }

	[Tooltip("Number of animation updates per frame")]
	[SerializeField]
	int _numAnimUpdatesPerFrame = 10;
	/// <summary>
	/// Read through PlatformManager.NumAnimUpdatesPerFrame, which returns 0 instead when no
	/// settings are selected.
	/// </summary>
	public int NumAnimUpdatesPerFrame { get { return _numAnimUpdatesPerFrame; } }


	// Remove Light Cookies
	[Tooltip("Remove light cookies")]
	[SerializeField]
	bool _removeLightCookies = false;
	/// <summary>
	/// When true, each level load clears the cookie of every Light under the active scene's root
	/// objects.
	/// </summary>
	public bool RemoveLightCookies { get { return _removeLightCookies; } }

	[Tooltip("Optimise Particles")]
	[SerializeField]
	bool _optimiseParticles = true;
	/// <summary>
	/// Gates three steps in PlatformManager: particle manager setup at Start, SceneLoaded on each
	/// level load and the per-frame Update.
	/// </summary>
	public bool OptimiseParticles { get { return _optimiseParticles; } }

	[Tooltip("Particle Cull Distance")]
	[SerializeField]
	float _particleCullDistance = 200f;
	/// <summary>
	/// Passed with NumParticleChecksPerFrame to the particle manager's Initialise only once, at
	/// Start, so later changes apply only after a restart.
	/// </summary>
	public float ParticleCullDistance { get { return _particleCullDistance; } }
	
	[Tooltip("Number of particle checks per frame")]
	[SerializeField]
	int _frameParticleChecks = 20;
	public int NumParticleChecksPerFrame { get { return _frameParticleChecks; } }

	// LOD threshold we will disable particles
	[Tooltip("At what LOD level to disable particle effects")]
	[SerializeField]
	FG.Common.LODs.LodLevel _disableParticlesLOD = FG.Common.LODs.LodLevel.Off;
	public FG.Common.LODs.LodLevel DisableParticlesLOD { get { return _disableParticlesLOD; } }

    public float GetSlideToleranceByLodLevel(LodLevel lodLevel)
    {
        return GetToleranceForSettings(_remoteSlideAnimationTolerance, LocalSlideAnimationTolerance, lodLevel);
    }

    public float GetRollingBallToleranceByLodLevel(LodLevel lodLevel)
    {
        return GetToleranceForSettings(_remoteRollingBallAnimationTolerance, LocalRollingBallAnimationTolerance, lodLevel);
    }

    /// <summary>
    /// Low maps to lowLOD and Medium to medLOD, while High and Off both map to highLOD. Any other
    /// level, such as LodLevel.Default returned by PlatformManager when no camera exists, falls
    /// through to defaultTolerance.
    /// </summary>
    private float GetToleranceForSettings(SlideToleranceParameters settings, float defaultTolerance, LodLevel lodLevel)
    {
        switch (lodLevel)
        {
            case LodLevel.Low: return settings.lowLOD;
            case LodLevel.Medium: return settings.medLOD;
            case LodLevel.High:
            case LodLevel.Off:
                return settings.highLOD;
            default:
                break;
        }

        return defaultTolerance;
    }
}

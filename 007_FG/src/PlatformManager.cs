using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using MIVAREX.Utility;
using FG.Common.LODs;
using Events;
using UnityEngine.Playables;
#if UNITY_EDITOR
using UnityEditor;
#endif

/// <summary>
/// Manages various aspects on applying optimisation settings to the game per platform.
/// Platforms are specified by platform settings assets.
/// Lod Managers are an important part of the optimisation pipeline, directing these optimisations
/// based on the (distance to) camera position.
/// </summary>
public partial class PlatformManager : Singleton<PlatformManager>
{
	[SerializeField]
	FG.Common.LODs.LodManager _lodManager = null;		// The platform manager picks up the LOD manager

	[SerializeField]
	private float _factorParticleSystem = 0.5f;
	[SerializeField]
	string[] _refactoredParticleSystems = null;

	[SerializeField]
	PlatformSettings[] _platformSettings = null;        // All available platform settings
	PlatformSettings _currentSettings = null;           // The currently selected platform settings

	const float _defaultSlideValue = 0.025f;
	const float _defaultRollingBallValue = 0.01f;

	private bool _isOnVictoryScreen = false;
	public bool IsOnVictoryScreen
	{
		get { return _isOnVictoryScreen; }
		set { _isOnVictoryScreen = value; }
	}

    //=============================================
    //  STATIC INTERFACE
    //=============================================
    public static float GetRemoteSlideTolerance(LodLevel lodLevel)
    {
		if(null != Instance && null != Instance._currentSettings)
			return Instance._currentSettings.GetSlideToleranceByLodLevel(lodLevel);

        return _defaultSlideValue;
    }

    public static float GetRemoteRollingBallTolerance(LodLevel lodLevel)
    {
		if(null != Instance && null != Instance._currentSettings)
			return Instance._currentSettings.GetRollingBallToleranceByLodLevel(lodLevel);

        return _defaultRollingBallValue;
    }

	public static float GetLocalSlideTolerance()
	{
		if(null != Instance && null != Instance._currentSettings)
			return Instance._currentSettings.LocalSlideAnimationTolerance;

        return _defaultSlideValue;
    }

    public static float GetLocalRollingBallTolerance()
    {
		if(null != Instance && null != Instance._currentSettings)
			return Instance._currentSettings.LocalRollingBallAnimationTolerance;

        return _defaultRollingBallValue;
    }


	public static bool LodCharacterUpdates()
	{
		if(null != Instance)
			return Instance.LodCharacterUpdatesInternal();

		return false;
	}

    public static LodLevel GetDisableCollisionLodThreshold()
    {
		if(null != Instance)
			return Instance.DisableCollisionLodThreshold();

        return LodLevel.Medium;
    }

    public static LodLevel GetDisableRigidBodyInterpolationLodThreshold()
    {
		if(null != Instance)
			return Instance.DisableRigidBodyInterpolationLodThreshold();
        return LodLevel.Off;
    }

	public static LodLevel GetDisableParticlesLodThreshold()
	{
		if(null != Instance)
			return Instance.DisableParticleLodThreshold();
		return LodLevel.Off;
	}

	public static bool LodCharacterAnimationUpdates()
	{
		if(null != Instance)
			return Instance.LodAnimationUpdates();

		return false;
	}

	public static bool OptimiseParticles()
	{
		if(null != Instance)
			return Instance.OptimiseParticlesInternal();

		return false;
	}

	public static void RegisterCharacterAnimator(Animator animator)
	{
		if(null != Instance)
		{
			if(Instance.LodAnimationUpdates())
				Instance.RegisterPlayableGraphAnimator(animator);
		}
	}

	public static void UnregisterCharacterAnimator(Animator animator)
	{
		if(null != Instance)
		{
			if(Instance.LodAnimationUpdates())
				Instance.UnregisterPlayableGraphAnimator(animator);
		}
	}

	/// <summary>
	/// Delete the animation object safely (we don't want to do active delete style cleanup at runtime in the graph.)
	/// </summary>
	/// <param name="animatorObject"></param>
	public static void SafeDeleteAnimationObject(GameObject animatorObject)
	{
		if(null != Instance)
			Instance.SafeDeleteAnimObject(animatorObject);
	}

	/// <summary>
	/// Apply the late character ticker overrides of the current platform settings to the given ticker
	/// </summary>
	/// <param name="ticker"></param>
	public void SetLateTickerOverrides(LodTicker ticker)
	{
		if(null != _currentSettings)
		{
			PlatformSettings.TickerOverrides overrides = _currentSettings.LateCharacterTicker;
			ticker.SetTickerValues(overrides._highTick, overrides._mediumTick, overrides._lowTick, overrides._offTick);
		}
	}

	// Retrieves the appropriate animator culling mode, the animator is never culled while on the victory screen
    public AnimatorCullingMode GetCharacterCullingMode()
    {
        Broadcaster.Instance.Broadcast(new OnGetCharacterCullingModeCalled());

		if(null != _currentSettings && !_isOnVictoryScreen)
		{
			return _currentSettings.CharacterCulling;
		}

		return AnimatorCullingMode.AlwaysAnimate;
	}

	//=============================================
	//  Internal Interface
	//=============================================
	LodLevel DisableCollisionLodThreshold()
	{
		if(null != _currentSettings)
			return _currentSettings.DisableCollisionLOD;

		return LodLevel.Medium;
	}

	LodLevel DisableRigidBodyInterpolationLodThreshold()
	{
		if(null != _currentSettings)
			return _currentSettings.DisableRigidBodyLOD;

		return LodLevel.Off;
	}

	LodLevel DisableParticleLodThreshold()
	{
		if(null != _currentSettings)
			return _currentSettings.DisableParticlesLOD;
	
		return LodLevel.Off;
	}

	PerLevelPlatformSettingsOverride GetPerLevelPlatformSettingsOverride()
	{
		// Check to see if there's some level specific overrides
		RuntimeOptimisationManager ropManager = FG.Common.ServiceLocator.Service<RuntimeOptimisationManager>.Get();
		if (null == ropManager)
		{
			return null;
		}

		return ropManager.PerLevelPlatformSettingsOverride;
	}

	public bool InnerShadowsOnly()
	{
		if(null != _currentSettings)
			return _currentSettings.InnerShadowsOnly;
		return false;
	}

	public bool LodCharacterUpdatesInternal()
	{
		if(null != _currentSettings)
			return _currentSettings.LodCharacterUpdates;

		return false;
	}

	public bool LodAnimationUpdates()
	{
		if(null != _currentSettings)
			return _currentSettings.LodAnimationUpdates;

		return false;
	}

	public bool OptimiseParticlesInternal()
	{
		if(null != _currentSettings)
			return _currentSettings.OptimiseParticles;

		return false;
	}

	public void RegisterPlayableGraphAnimator(Animator animator)
	{
		_animManager.RegisterAnimator(animator);
	}

	public void UnregisterPlayableGraphAnimator(Animator animator)
	{
		_animManager.UnregisterAnimator(animator, true);
	}

	public void SafeDeleteAnimObject(GameObject animObject)
	{
		if(LodCharacterAnimationUpdates())
		{
			_animManager.SafeDeleteAnimObject(animObject);
		}
		else
		{
			// Just destroy the object;
			GameObject.Destroy(animObject);
		}
	}

	public int NumAnimUpdatesPerFrame()
	{
		if(null != _currentSettings)
			return _currentSettings.NumAnimUpdatesPerFrame;

		return 0;
	}

	public UnityEngine.SkinQuality GetHighestSkinQuality()
	{
		if(null != _currentSettings)
			return _currentSettings.HighestSkinQuality;

		return UnityEngine.SkinQuality.Bone4;
	}

	public bool GetOptimiseAnimationHierarchy()
	{
		if(null != _currentSettings)
			return _currentSettings.OptimiseHierarchy;

		return false;
	}

	public bool GetOptimiseCharacterPolyCount()
	{
		if(null != _currentSettings)
			return _currentSettings.OptimiseCharacterPolyCount;

		return false;
	}

	/// <summary>
	/// Apply platform settings to the scene based on the LOD platform selected.
	/// This must occur every level load even if using the same platform, so level specific optimisations can be included.
	/// </summary>
	public void ApplyPlatformSettingsOnScene()
	{
		if(null != _currentSettings)
		{
			// Reset all light cookies if the setting was enabled
			if(_currentSettings.RemoveLightCookies)
			{
				GameObject[] rootGameObjects = SceneManager.GetActiveScene().GetRootGameObjects();
				foreach(GameObject rootObject in rootGameObjects)
				{
					Light[] lights = rootObject.transform.GetComponentsInChildren<Light>();
					foreach(Light light in lights)
					{
						if(null != light.cookie)
							light.cookie = null;
					}
				}
			}

			// Particles
			if(_currentSettings.OptimiseParticles)
			{
				_particleManager.SceneLoaded(_refactoredParticleSystems, _factorParticleSystem);
			}

			// Animation Graph
			PlayableGraphAnimationManager.AnimGraphInfo[] animGraphInfo = _currentSettings.PlayableGraphInfo;
			PlayableGraphAnimationManager.PlayableMode animPlayableMode = _currentSettings.PlayableGraphMode;
			PerLevelPlatformSettingsOverride perLevelPlatformSettings = GetPerLevelPlatformSettingsOverride();
			if(perLevelPlatformSettings != null 
			   && _currentSettings.PlatformName == perLevelPlatformSettings.TargetPlatform 
			   && perLevelPlatformSettings.ApplyOverrides)
			{
				animGraphInfo = perLevelPlatformSettings.PlayableAnimGraphInfo;
				animPlayableMode = perLevelPlatformSettings.PlayableAnimGraphMode;
				_lodManager.OverrideLodSettings(perLevelPlatformSettings.LodSettings);
			}
			if(_currentSettings.LodAnimationUpdates) _animManager.CreateAnimationGraphs(animGraphInfo, animPlayableMode);
			
			// Override Shared Character Asset references for platform specific optimisations
			if(_currentSettings.UseOPTGameCostumes)
				CustomisationManager.Instance.UseOPTCustomisations = true;
		}
	}

	/// <summary>
	/// Reset platform settings to none platform.
	/// </summary>
	public void ResetSettingsOnScene()
	{
		GDbg.DebugLog("Resetting platform manager settings");
		
		if(null != _currentSettings)
		{
			_animManager?.Clear();
			_particleManager?.Reset();
			
			if(_currentSettings.UseOPTGameCostumes)
				CustomisationManager.Instance.UseOPTCustomisations = false;

			// cleanup/Reset the DisableIfFar system in PerformanceManager
			if (PerformanceManager.Instance != null)
			{
				PerformanceManager.Instance.Reset();
			}
		}
	}

    /// <summary>
    /// Awake for the platform manager
    /// </summary>
    private void Awake()
	{
		if(!HasInstance)
		{
			RegisterInstance(this);
		}
		SubscribeToPlatformNotifications();
    }

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		// Find which platform we need from the defines 
		AssignPlatfromFromDefines();

		// Apply the platform 
		ApplyPlatformSettings();
	}

	/// <summary>
	/// Update this instance (update animations, particles)
	/// </summary>
	public void Update()
	{
		// Update particles
		if(OptimiseParticles()) _particleManager.Update(_lodManager.GetCurrentCameraTransform());

		// Update animations
		if(LodCharacterAnimationUpdates()) _animManager.Evaluate(_lodManager.GetCurrentCameraTransform());
	}

	/// <summary>
	/// Determine Lod based on a position
	/// </summary>
	/// <returns>The lod level from position.</returns>
	public LodLevel GetLODLevelFromPosition(Vector3 pos)
	{
		LodLevel level = LodLevel.Off;

		if(null == _currentSettings)
		{
			return LodLevel.Default;
		}

		FG.Common.LODs.LodManager.LodSettings lodManagerSettings = _currentSettings.LodSettings;
		Transform cameraTransform = _lodManager.GetCurrentCameraTransform();
		if(null == cameraTransform)
		{
			return LodLevel.Default;
		}

		float sqrDist = Vector3.Distance(pos, cameraTransform.position);

		if(sqrDist <= lodManagerSettings.mediumDistance) 		level = LodLevel.High;
		else if(sqrDist <= lodManagerSettings.lowDistance) 		level = LodLevel.Medium;
		else if(sqrDist <= lodManagerSettings.offDistance)		level = LodLevel.Low;
        return level;
	}

	protected override void OnDestroy()
	{
        base.OnDestroy();    
		_animManager?.Clear();
        UnsubscribeFromPlatformNotifications();
	}

	//=============================================
	//  Private Methods
	//=============================================
	PlayableGraphAnimationManager _animManager = new PlayableGraphAnimationManager();

	ParticleOptimisationManager _particleManager = new ParticleOptimisationManager();

	/// <summary>
	/// Assigns the default platform settings if none were assigned.
	/// </summary>
	void AssignPlatfromFromDefines()
	{
		// Don't override this if assigned via a prefab
		if(null == _currentSettings)
			SetCurrentPlatform("Medium");
	}

	/// <summary>
	/// Sets the current platform settings.
	/// </summary>
	void SetCurrentPlatform(string name)
	{
		foreach(PlatformSettings settings in _platformSettings)
		{
			if(settings.PlatformName == name)
			{
				_currentSettings = settings;
				break;
			}
		}
	}

	/// <summary>
	/// Apply platform settings
	/// </summary>
	void ApplyPlatformSettings()
    {  
		if(_currentSettings)
        {
			Debug.Log("Applying platform settings");

			// Initialise LODManager
			if(_currentSettings.OverrideLodSettings) _lodManager.OverrideLodSettings(_currentSettings.LodSettings);

			// Initialise animation manager
			if(_currentSettings.LodAnimationUpdates) _animManager.Initialise();

			// Initialise particle manager
			if(_currentSettings.OptimiseParticles) _particleManager.Initialise(_currentSettings.ParticleCullDistance, _currentSettings.NumParticleChecksPerFrame);

        }
    }

	public void SubscribeToPlatformNotifications()
	{
	}

	public void UnsubscribeFromPlatformNotifications()
	{
	}
}

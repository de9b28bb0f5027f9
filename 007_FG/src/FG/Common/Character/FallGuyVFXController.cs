/*
 * Plays one character's visual effects and some of its sounds, mostly in answer to VFX events
 * raised on the character's own event system. Awake caches the character and its data. OnEnable
 * registers the handlers only where VFX are allowed. Start reads the pools from the CharacterVfxSO
 * asset and takes the impact instances that are reused for every hit. For a locally controlled
 * character, Start also creates two tracker objects, then sets up the trails, the speed boost
 * object and the slide pools. Handlers choose a pool by surface, collider, tag and strength, and
 * either play a pooled one-shot or replay a held instance. Held instances live in fields and
 * dictionaries until OnDestroy hands them back. Invincibility blinking runs as a coroutine timed
 * against simulation time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Events;
using FG.Common;
using FG.Common.VFX;
using FG.Common.Audio;
using Levels.Obstacles;
using MIVAREX.Utility;
using Rennelor.Tools.Utils;
using SRF;
using UnityEngine;
using UnityEngine.Serialization;

namespace FG.Common.Character
{
/// <summary>
/// Awake fetches the controller with GetComponent, and this attribute makes sure one sits on the
/// same GameObject.
/// </summary>
[RequireComponent(typeof(FallGuysCharacterController))]
public sealed class FallGuyVFXController : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance. When true, IsVfxAllowed holds on a game server too, so events get
    /// registered and pools get cached there. OnEnable, OnDisable and Start each read it, so keep
    /// it fixed while characters are enabled; otherwise registration and deregistration can stop
    /// matching.
    /// </summary>
    public static bool AllowServerVfx;
    
    /// <summary>
    /// Supplies every pool data and prefab read here, except the pools that come in with events or
    /// from surface modifiers.
    /// </summary>
    [FormerlySerializedAs("_vfxPrefabs")] [SerializeField]
    private CharacterVfxSO _characterVfx;

    /// <summary>
    /// Plays the character-attached sounds for dive, jump, despawn, teleport and the mantle grab
    /// break.
    /// </summary>
    [SerializeField]
    private FallGuysCharacterFxController _fxController;

    /// <summary>
    /// IsBouncyObject checks a collider's shared physic material against this list to pick the
    /// bouncy impact effect.
    /// </summary>
    [Space, SerializeField]
    private List<PhysicMaterial> _bouncyPhysicMaterials;
    /// <summary>
    /// The infected effect is parented here, and the object is switched on the first time an
    /// infected event arrives.
    /// </summary>
    [SerializeField]
    private Transform _characterChestInfectedTransform;

    /// <summary>
    /// Effects placed at a contact point are pushed this far along the surface normal. For example,
    /// contact (0,0,0) with normal (0,1,0) gives an anchor of (0,0.01,0).
    /// </summary>
    private const float ContactPointSurfaceNormalOffset = 0.01f;
    /// <summary>
    /// Set in Awake. IsVfxAllowed is false while this is null.
    /// </summary>
    private FallGuysCharacterController _character;

    /// <summary>
    /// CacheObjectPoolInstances fills most of these pools in Start. The body trail and score zone
    /// pools come from InitLocalCharacterTrailVFX, and the infected and rolling ball momentum pools
    /// are set the first time their event arrives. Any pool stays null where Start skipped caching.
    /// </summary>
    private ParticleSystemPool _jumpVFXPool;
    private ParticleSystemPool _grabBreakEndVFXPool;
    private ParticleSystemPool _carriedObjectDropVFXPool;
    private ParticleSystemPool _grabBreakBuildupVFXPool;
    private ParticleSystemPool _grabLockVFXPool;
    private ParticleSystemPool _mantleGrabBreakBuildupVFXPool;
    private ParticleSystemPool _mantleGrabBreakVFXPool;
    private ParticleSystemPool _impactSmallVFXPool;
    private ParticleSystemPool _impactMediumVFXPool;
    private ParticleSystemPool _impactLargeVFXPool;
    private ParticleSystemPool _impactBouncyVFXPool;
    private ParticleSystemPool _tinyImpactBounceSurfaceVFXPool;
    private ParticleSystemPool _smallImpactBounceSurfaceVFXPool;
    private ParticleSystemPool _largeImpactBounceSurfaceVFXPool;
    private ParticleSystemPool _impactInvisibleWallVFXPool;
    private ParticleSystemPool _bodyTrailVFXPool;
    private ParticleSystemPool _scoreZoneTrailVFXPool;

    private ParticleSystemPool _infectedVFXPool;
    private ParticleSystemPool _rollingBallMomentumVFXPool;
    private ParticleSystemPool _rollingBallSpawnVFXPool;
    private ParticleSystemPool _checkpointVFXPool;
    private ParticleSystemPool _despawnVFXPool;
    private ParticleSystemPool _teleportVFXPool;
    private ParticleSystemPool _localQualifiedVFXPool;

    /// <summary>
    /// Instances held across plays rather than returned after each one. The impact ones are taken
    /// once in CacheObjectPoolInstances and replayed through PlayOneShotWithInstance.
    /// ReturnVFXInstances hands them back in OnDestroy.
    /// </summary>
    private ParticleSystem _grabBreakBuildupVFX;
    private ParticleSystem _mantleGrabBreakBuildupVFXInstance;
    private ParticleSystem _impactSmallVFXInstance;
    private ParticleSystem _impactMediumVFXInstance;
    private ParticleSystem _impactLargeVFXInstance;
    private ParticleSystem _impactBouncyVFXInstance;
    private ParticleSystem _impactInvisibleWallVFXInstance;
    private ParticleSystem _bodyTrailVFXInstance;
    private ParticleSystem _scoreZoneTrailVFXInstance;
    private ParticleSystem _rollingBallMomentumVFXInstance;
    /// <summary>
    /// Built only for locally controlled characters and left null otherwise. The pools map is
    /// filled up front, one entry per sliding surface. An instance is added the first time its
    /// surface starts sliding. The sub-particle array comes from GetComponentsInChildren, so it
    /// includes the root system as well as its children.
    /// </summary>
    private Dictionary<SurfaceModifier, ParticleSystem> _diveSlideVFXInstances;
    private Dictionary<ParticleSystem, ParticleSystem[]> _diveSlideVFXSubParticles;
    private Dictionary<SurfaceModifier, VfxPoolData> _diveSlideVFXPools;

    private ParticleSystem _infectedVFXInstance;
    /// <summary>
    /// Created as a child of the body tracker only when the asset has a speed boost prefab, and
    /// kept inactive until ActivateSpeedBoostVFX.
    /// </summary>
    private GameObject _speedBoostVFXGO;
    
    private bool _invincibilityBlinkActive = false;
    /// <summary>
    /// Non-null while the blink coroutine runs. A new invincibility event starts a coroutine only
    /// when this is null, and the coroutine clears it when it finishes.
    /// </summary>
    private Coroutine _invincibilityBlinkRoutine;
    private float _invincibilityBlinkRate;
    /// <summary>
    /// An absolute simulation time. A later invincibility event moves it, and the running loop
    /// reads it fresh on each pass, so the blinking is extended rather than restarted.
    /// </summary>
    private float _invincibilityBlinkEndTime;
    /// <summary>
    /// Both trackers are instantiated as separate objects in Start, for locally controlled
    /// characters only. The first is given the character transform and the second the upper body
    /// ragdoll joint. ReturnVFXInstances destroys both.
    /// </summary>
    private VFXCharacterTracker _vfxCharacterTracker;
    private VFXCharacterTracker _vfxCharacterHeadTracker;
    /// <summary>
    /// Comes only from InjectCameraScreenController and may stay null, so every use checks it
    /// first.
    /// </summary>
    private CameraScreenVFXController _cameraScreenVFXController;
    private CharacterControllerData _characterControllerData;
    
    /// <summary>
    /// Shows the screen overlay for the given duration, then restarts the in-world object. When the
    /// object is already active it is switched off before being switched on, so its components get
    /// OnDisable and OnEnable again and the effect restarts even in the middle of a boost.
    /// </summary>
    public void ActivateSpeedBoostVFX(float duration)
    {
        if (_cameraScreenVFXController != null)
        {
            _cameraScreenVFXController.ShowScreenVFX(CameraScreenVFXController.ScreenVFXTypes.SpeedBoost, duration);
        }

        if (_speedBoostVFXGO != null)
        {
            if (_speedBoostVFXGO.activeInHierarchy)
            {
                _speedBoostVFXGO.SetActive(false);
            }
            _speedBoostVFXGO.SetActive(true);
        }
    }

    /// <summary>
    /// The result of the last threshold check. UpdateVFXSecondThreshold reports only its edges, and
    /// DeactivateSpeedBoostVFX resets it.
    /// </summary>
    private bool _previouslyOnSecondSpeedBoostThreshold = false;
    /// <summary>
    /// Acts only on a crossing, and returns true only when a camera controller exists to act on it.
    /// With a threshold of 1.5 and the flag false, passing 1.8 toggles on and returns true, 1.8
    /// again returns false, and 1.2 toggles off and returns true. The flag is updated even without
    /// a controller, so a crossing missed then is not replayed. A value equal to the threshold
    /// counts as below it.
    /// </summary>
    public bool UpdateVFXSecondThreshold(float speedBoostMultiplier, float? duration = null)
    {
        var changedState = false;
        var onSecondSpeedBoostThreshold = speedBoostMultiplier > _characterControllerData.speedBoostMultiplierSecondSpeedThreshold;
        if(!_previouslyOnSecondSpeedBoostThreshold && onSecondSpeedBoostThreshold)
        {
            if (_cameraScreenVFXController != null)
            {
                _cameraScreenVFXController.ToggleSpeedBoostSecondThreshold(true, duration);
                changedState = true;
            }
        }
        else if(_previouslyOnSecondSpeedBoostThreshold && !onSecondSpeedBoostThreshold)
        {
            if (_cameraScreenVFXController != null)
            {
                _cameraScreenVFXController.ToggleSpeedBoostSecondThreshold(false, duration);
                changedState = true;
            }
        }
        _previouslyOnSecondSpeedBoostThreshold = onSecondSpeedBoostThreshold;
        return changedState;
    }

    public void SpeedBoostRefreshIfOnSameThreshold(float duration)
    {
        if (_cameraScreenVFXController != null)
        {
            _cameraScreenVFXController.OnSpeedBoostSameThresholdRefreshed(duration);
        }
    }
    
    /// <summary>
    /// Clearing the flag means the next multiplier above the second threshold is seen as a fresh
    /// rising edge.
    /// </summary>
    public void DeactivateSpeedBoostVFX(bool instantlyWithReset)
    {
        if (_cameraScreenVFXController)
        {
            _cameraScreenVFXController.HideScreenVFX(instantlyWithReset);
        }
        if (_speedBoostVFXGO != null)
        {
            _speedBoostVFXGO.SetActive(false);
        }
        _previouslyOnSecondSpeedBoostThreshold = false;
    }

    #region Character Accessor Properties
    /// <summary>
    /// True once Awake has set the character, and then on clients always; on a game server only
    /// while AllowServerVfx is set.
    /// </summary>
    private bool IsVfxAllowed => _character != null && (AllowServerVfx || !_character.GameState.IsGameServer);
    /// <summary>
    /// The body trail instance is nulled by StopBodyTrailVFX, so this reads false again after the
    /// character leaves a trail volume.
    /// </summary>
    public bool IsPlayingGravityVFX => _bodyTrailVFXInstance != null && _bodyTrailVFXInstance.gameObject.activeSelf;
    private Quaternion JumpVFXRotation
    {
        get
        {
            // Projects the facing direction onto the ground plane and uses the surface normal as
            // up, so the jump burst lies flat on slopes. On flat ground with normal (0,1,0), a
            // forward of (0,0,1) stays unchanged.
            var forward = Vector3.ProjectOnPlane(transform.forward, _character.SurfaceNormal);
            return Quaternion.LookRotation(forward, _character.SurfaceNormal);
        }
    }
    #endregion

    /// <summary>
    /// Skips only on a game server and ignores AllowServerVfx. surfaceDef must not be null, because
    /// it is dereferenced before anything else. The burst faces along the surface normal, raised
    /// off the surface by the contact offset.
    /// </summary>
    public void TriggerFootstepVFX(Vector3 point, Vector3 surfaceNormal, SurfaceModifier surfaceDef)
    {
        if (_character != null && !_character.GameState.IsGameServer)
        {
            if(surfaceDef.FootstepVFXPoolData == null) return;
            ParticleSystemPool particleSystemPool = surfaceDef.FootstepVFXPoolData.Pool;
            Vector3 anchorPoint = point + ContactPointSurfaceNormalOffset * surfaceNormal;
            particleSystemPool.PlayBurstAndReturn(anchorPoint, Quaternion.LookRotation(surfaceNormal, Vector3.up), _character.Lod_ReadOnly);
        }
    }

    public void InjectCameraScreenController(CameraScreenVFXController screenVFXController)
    {
        _cameraScreenVFXController = screenVFXController;
    }
    
    /// <summary>
    /// Returns null where VFX are not allowed. Otherwise the instance is also stored so that
    /// TriggerGrabBreakVFX can stop and clear it. The caller still owns the instance and gives it
    /// back through ReturnGrabBreakBuildupVFX.
    /// </summary>
    public ParticleSystem GetGrabBreakBuildupVFX()
    {
        if (!IsVfxAllowed) return null;
        _grabBreakBuildupVFX = _grabBreakBuildupVFXPool.Get();
        return _grabBreakBuildupVFX;
    }

    /// <summary>
    /// The stored reference is not cleared here, so TriggerGrabBreakVFX may still stop the returned
    /// instance later.
    /// </summary>
    public void ReturnGrabBreakBuildupVFX(ParticleSystem vfx)
    {
        _grabBreakBuildupVFXPool.Return(vfx);
    }
    
    /* this VFX is not in the character so it doesn't stop on the character being released into ragdoll and can
     * be played in the character's components' OnDisable()  */
    public void OnLocalPlayerQualified(Vector3 point)
    {
        // Played at the given world point with no rotation. The pool is only set by
        // CacheObjectPoolInstances in Start, so this needs Start to have run with VFX allowed.
        _localQualifiedVFXPool.PlayOneShotAndReturn(point, Quaternion.identity, _character.Lod_ReadOnly, true, _character.IsLocalPlayer);
    }

    #region MonoBehaviour Functions
    /// <summary>
    /// Awake runs before OnEnable, so the character is already set when OnEnable tests
    /// IsVfxAllowed.
    /// </summary>
    private void Awake()
    {
        if (_character == null)
        {
            _character = GetComponent<FallGuysCharacterController>();
        }
        _characterControllerData = _character.Data;
    }

    /// <summary>
    /// Registration is paired with OnDisable, and both sides test the same condition.
    /// </summary>
    private void OnEnable()
    {
        if (IsVfxAllowed)
        {
            RegisterCharacterEvents();
        }
    }

    private void OnDisable()
    {
        if (IsVfxAllowed)
        {
            DeregisterCharacterEvents();
        }
    }

    /// <summary>
    /// The pools are cached first. The trackers must exist before InitLocalCharacterVFX, because it
    /// parents the score zone trail and the speed boost object to the body tracker. The null checks
    /// keep trackers that already exist.
    /// </summary>
    private void Start()
    {
        if (IsVfxAllowed)
        {
            CacheObjectPoolInstances();
            if (_character.IsControlledLocally)
            {
                if (_vfxCharacterTracker == null)
                {
                     _vfxCharacterTracker = Instantiate(_characterVfx.VFXCharacterTrackerPrefab).GetComponent<VFXCharacterTracker>();
                    _vfxCharacterTracker.CharacterTransform = _character.transform;
                }

                if (_vfxCharacterHeadTracker == null)
                {
                    _vfxCharacterHeadTracker = Instantiate(_characterVfx.VFXCharacterTrackerPrefab).GetComponent<VFXCharacterTracker>();
                    _vfxCharacterHeadTracker.CharacterTransform = _character.RagdollController.GetJoint(RagdollJoint.ID.UpperBody).CachedTransform;
                }
                
                InitLocalCharacterVFX();
            }
        }
    }

    /// <summary>
    /// Runs whether or not VFX were allowed. Pools never cached stay null, and TryReturnParticle
    /// skips them.
    /// </summary>
    public void OnDestroy()
    {
        ReturnVFXInstances();
    }
    
    /// <summary>
    /// A null pool means caching never ran or StopBodyTrailVFX already gave the instance back, so
    /// the return is skipped.
    /// </summary>
    private void TryReturnParticle(ParticleSystem particle, ParticleSystemPool pool)
    {
        if (pool != null)
        {
            pool.Return(particle);
        }
    }

    /// <summary>
    /// Gives back every held instance. Slide and rolling ball instances are first moved under their
    /// pool's transform, because they are parented to the trackers or the rolling ball head
    /// tracker. The trackers are destroyed at the end of this method.
    /// </summary>
    private void ReturnVFXInstances()
    {
        TryReturnParticle(_impactSmallVFXInstance, _impactSmallVFXPool);
        TryReturnParticle(_impactMediumVFXInstance, _impactMediumVFXPool);
        TryReturnParticle(_impactLargeVFXInstance, _impactLargeVFXPool);
        TryReturnParticle(_impactBouncyVFXInstance, _impactBouncyVFXPool);
        TryReturnParticle(_impactInvisibleWallVFXInstance, _impactInvisibleWallVFXPool);
        TryReturnParticle(_bodyTrailVFXInstance, _bodyTrailVFXPool);
        TryReturnParticle(_scoreZoneTrailVFXInstance, _scoreZoneTrailVFXPool);
        TryReturnParticle(_infectedVFXInstance, _infectedVFXPool);
        if (_rollingBallMomentumVFXInstance != null)
        {
            /* the instance is parented to the character, so move it back under its pool before returning it */
            _rollingBallMomentumVFXInstance.transform.parent = _rollingBallMomentumVFXPool.transform;
            TryReturnParticle(_rollingBallMomentumVFXInstance, _rollingBallMomentumVFXPool);
        }

        // Null for characters that never ran InitLocalCharacterVFX, and empty until a slide has
        // started.
        if (!_diveSlideVFXInstances.IsNullOrEmpty())
        {
            foreach (var keyValue in _diveSlideVFXInstances)
            {
                // Instances are only ever created from an entry in the pools map, so every stored
                // instance should find its pool here.
                if (!_diveSlideVFXPools.TryGetValue(keyValue.Key, out var poolData))
                {
                    continue;
                }

                var particle = keyValue.Value;
                if(particle == null)
                    continue;
                var pool = poolData.Pool;
                particle.transform.parent = pool.transform;
                TryReturnParticle(particle, pool);
            }
        }

        // The arrays describe instances that were just given back, so they are dropped with them.
        _diveSlideVFXSubParticles?.Clear();

        if (_speedBoostVFXGO != null)
        {
            // The speed boost object is not pooled and is destroyed outright. It is a child of the
            // body tracker destroyed just below.
            Destroy(_speedBoostVFXGO);
        }
        if (_vfxCharacterTracker != null && _vfxCharacterTracker.gameObject != null)
        {
            Destroy(_vfxCharacterTracker.gameObject);
        }
        if (_vfxCharacterHeadTracker != null && _vfxCharacterHeadTracker.gameObject != null)
        {
            Destroy(_vfxCharacterHeadTracker.gameObject);
        }
    }
    #endregion

    #region EventHandling

    /// <summary>
    /// Every handler registered here has a matching Deregister call in DeregisterCharacterEvents.
    /// Add or remove entries in both lists together, or a handler will stay bound after the
    /// character is disabled.
    /// </summary>
    private void RegisterCharacterEvents()
    {
        EventSystem eventSystem = _character.CharacterEventSystem;
        eventSystem.Register<VfxDiveEvent>(HandleOnDive);
        eventSystem.Register<VfxJumpEvent>(HandleOnJump);
        eventSystem.Register<VfxLandEvent>(HandleOnLand);
        eventSystem.Register<VfxImpactEvent>(HandleOnImpact);
        eventSystem.Register<VfxEliminationEvent>(HandleOnElimination);
        eventSystem.Register<VfxGrabBreakEvent>(HandleOnGrabBreak);
        eventSystem.Register<VfxDropCarryObjectEvent>(HandleOnDropCarryObject);
        eventSystem.Register<VfxCheckpointEvent>(HandleCheckpointEvent);
        eventSystem.Register<VfxDespawnEvent>(HandleDespawn);
        eventSystem.Register<VfxTeleportEvent>(HandleTeleport);
        eventSystem.Register<VfxBodyTrailEvent>(HandleBodyTrailEvent);
        eventSystem.Register<VfxScoreZoneTransitionEvent>(HandleScoreZoneTransitionEvent);
        eventSystem.Register<VfxInfectedEvent>(HandleInfectedEvent);
        eventSystem.Register<VfxMantleGrabBreakEvent>(HandleMantleGrabBreakEvent);
        eventSystem.Register<VfxContinuousSurfaceEvent>(HandleContinuousSurfaceEvent);
        eventSystem.Register<VfxUpdateContinuousSurfaceSpeedEvent>(UpdateContinuousSurfaceSpeed);
        eventSystem.Register<VfxSplashSurfaceEvent>(HandleSplashSurfaceEvent);
        eventSystem.Register<VfxLifeLossInvincibilityEvent>(HandleLifeLossInvincibilityEvent);
        eventSystem.Register<VfxRollingBallMomentumEvent>(HandleRollingBallMomentumEvent);
        eventSystem.Register<VfxRollingBallSpawnEvent>(TriggerRollingBallSpawnEvent);
    }

    private void DeregisterCharacterEvents()
    {
        EventSystem eventSystem = _character.CharacterEventSystem;
        eventSystem.Deregister<VfxDiveEvent>(HandleOnDive);
        eventSystem.Deregister<VfxJumpEvent>(HandleOnJump);
        eventSystem.Deregister<VfxLandEvent>(HandleOnLand);
        eventSystem.Deregister<VfxImpactEvent>(HandleOnImpact);
        eventSystem.Deregister<VfxEliminationEvent>(HandleOnElimination);
        eventSystem.Deregister<VfxGrabBreakEvent>(HandleOnGrabBreak);
        eventSystem.Deregister<VfxDropCarryObjectEvent>(HandleOnDropCarryObject);
        eventSystem.Deregister<VfxCheckpointEvent>(HandleCheckpointEvent);
        eventSystem.Deregister<VfxDespawnEvent>(HandleDespawn);
        eventSystem.Deregister<VfxTeleportEvent>(HandleTeleport);
        eventSystem.Deregister<VfxBodyTrailEvent>(HandleBodyTrailEvent);
        eventSystem.Deregister<VfxScoreZoneTransitionEvent>(HandleScoreZoneTransitionEvent);
        eventSystem.Deregister<VfxInfectedEvent>(HandleInfectedEvent);
        eventSystem.Deregister<VfxMantleGrabBreakEvent>(HandleMantleGrabBreakEvent);
        eventSystem.Deregister<VfxContinuousSurfaceEvent>(HandleContinuousSurfaceEvent);
        eventSystem.Deregister<VfxUpdateContinuousSurfaceSpeedEvent>(UpdateContinuousSurfaceSpeed);
        eventSystem.Deregister<VfxSplashSurfaceEvent>(HandleSplashSurfaceEvent);
        eventSystem.Deregister<VfxLifeLossInvincibilityEvent>(HandleLifeLossInvincibilityEvent);
        eventSystem.Deregister<VfxRollingBallMomentumEvent>(HandleRollingBallMomentumEvent);
        eventSystem.Deregister<VfxRollingBallSpawnEvent>(TriggerRollingBallSpawnEvent);
    }
    #endregion

    #region Init
    /// <summary>
    /// Pools must be read before any instance is taken from them. The five impact instances are
    /// held for the character's whole life and replayed for each hit. The carried object drop pool
    /// reads the tail grabbed pool data from the asset.
    /// </summary>
    private void CacheObjectPoolInstances()
    {
        _jumpVFXPool = _characterVfx.JumpVFXPoolData.Pool;
        _grabBreakBuildupVFXPool = _characterVfx.GrabBreakBuildUpVFXPoolData.Pool;
        _grabBreakEndVFXPool = _characterVfx.GrabBreakEndVFXPoolData.Pool;
        _grabLockVFXPool = _characterVfx.GrabLockVFXPoolData.Pool;
        _rollingBallSpawnVFXPool = _characterVfx.RollingBallSpawnVFXPoolData.Pool;
        _mantleGrabBreakBuildupVFXPool = _characterVfx.MantleGrabBreakBuildupVFXPoolData.Pool;
        _mantleGrabBreakVFXPool = _characterVfx.MantleGrabBreakVFXPoolData.Pool;
        _checkpointVFXPool = _characterVfx.CheckpointVFXPoolData.Pool;
        _despawnVFXPool = _characterVfx.DespawnVFXPoolData.Pool;
        _teleportVFXPool = _characterVfx.TeleportVFXPoolData.Pool;
        _localQualifiedVFXPool = _characterVfx.LocalPlayerQualifiedVFXPoolData.Pool;
        _impactSmallVFXPool = _characterVfx.ImpactSmallVFXPoolData.Pool;
        _impactMediumVFXPool = _characterVfx.ImpactMediumVFXPoolData.Pool;
        _impactLargeVFXPool = _characterVfx.ImpactLargeVFXPoolData.Pool;
        _impactBouncyVFXPool = _characterVfx.ImpactBouncyVFXPoolData.Pool;
        _tinyImpactBounceSurfaceVFXPool = _characterVfx.TinyImpactBounceSurfaceVFXData.Pool;
        _smallImpactBounceSurfaceVFXPool = _characterVfx.SmallImpactBounceSurfaceVFXPoolData.Pool;
        _largeImpactBounceSurfaceVFXPool = _characterVfx.LargeImpactBounceSurfaceVFXPoolData.Pool;
        _impactInvisibleWallVFXPool = _characterVfx.ImpactInvisibleWallVFXPoolData.Pool;

        _impactSmallVFXInstance = _impactSmallVFXPool.Get();
        _impactMediumVFXInstance = _impactMediumVFXPool.Get();
        _impactLargeVFXInstance = _impactLargeVFXPool.Get();
        _impactBouncyVFXInstance = _impactBouncyVFXPool.Get();
        _impactInvisibleWallVFXInstance = _impactInvisibleWallVFXPool.Get();
        
        _carriedObjectDropVFXPool = _characterVfx.TailGrabbedVFXPoolData.Pool;
    }

    private void InitLocalCharacterVFX()
    {
        // The score zone trail instance is parented under the body tracker at the data's offset.
        // ToggleScoreZoneTrailVFX then switches it on and off.
        InitLocalCharacterTrailVFX(ref _scoreZoneTrailVFXPool, _characterVfx.ScoreZoneTrailVFXPoolData.PoolPrefab, ref _scoreZoneTrailVFXInstance, _characterControllerData.ScoreZoneTrailVFXOffset);

        if (_characterVfx.SpeedBoostVFXPrefab != null)
        {
            Transform characterTransform = _vfxCharacterTracker.transform;
            // Placed at the tracker position plus the data offset, as the tracker's child, and
            // left inactive until a boost.
            _speedBoostVFXGO = Instantiate(_characterVfx.SpeedBoostVFXPrefab, characterTransform.position +  _characterControllerData.SpeedBoostVFXOffset, characterTransform.rotation, characterTransform);
            _speedBoostVFXGO.SetActive(false);
            _previouslyOnSecondSpeedBoostThreshold = false;
        }

        // Only surfaces that play sliding VFX and have a continuous slide pool get an entry. The
        // instances themselves are created by HandleContinuousSurfaceEvent.
        List<SurfaceModifier> surfaceModifiers = PhysicsManager.Instance.SurfaceModifiers;
        _diveSlideVFXInstances = new Dictionary<SurfaceModifier, ParticleSystem>();
        _diveSlideVFXPools = new Dictionary<SurfaceModifier, VfxPoolData>();
        _diveSlideVFXSubParticles = new Dictionary<ParticleSystem, ParticleSystem[]>();
        foreach (var surfaceMod in surfaceModifiers)
        {
            if (!surfaceMod.PlaySlidingVFX || surfaceMod.ContinuousSlideVFXPoolData == null)
            {
                continue;
            }
            
            if (surfaceMod.PlaySlidingVFX && surfaceMod.ContinuousSlideVFXPoolData != null)
            {
                _diveSlideVFXPools.Add(surfaceMod, surfaceMod.ContinuousSlideVFXPoolData);
            }
        }
    }
    
    // pool needs to persist between character lives, so can't be obtained from serialised reference in inspector
    private void InitLocalCharacterTrailVFX(ref ParticleSystemPool pool, ParticleSystemPool poolPrefab, ref ParticleSystem instance, Vector3 offset)
    {
        // The pool is resolved from the prefab through the ObjectPoolManager singleton. The ref
        // parameters let one helper fill both the trail pool and instance pairs. When a lookup
        // fails, a warning is logged and the instance is left as it was passed in.
        pool = Singleton<ObjectPoolManager>.Instance.GetPool(poolPrefab);
        if (pool != null)
        {
            instance = pool.Get();
            if (instance != null)
            {
                // Positioned by local offset and identity local rotation under the body tracker.
                instance.transform.Reparent(_vfxCharacterTracker.transform, offset, Quaternion.identity, isPositionLocal: true, isRotationLocal: true);
            }
            else
            {
                GDbg.DebugLogWarning($"[{nameof(FallGuyVFXController)}] Failed to get vfx instance [{instance}] from pool [{pool}].");
            }
        }
        else
        {
            GDbg.DebugLogWarning($"[{nameof(FallGuyVFXController)}] Failed to get pool [{pool}] from pool prefab [{poolPrefab}].");
        }
    }
    #endregion

    #region EventDataUnpacking
    /// <summary>
    /// The dive sound always plays. The jump burst is added only when the dive starts from the
    /// ground.
    /// </summary>
    private void HandleOnDive(VfxDiveEvent eventData)
    {
        _fxController.PlaySoundOnCharacter(AudioManager.EventMasterData.Dive);
        
        if (_character.IsTouchingGround)
        {
            TriggerJumpVFX();
        }
    }

    /// <summary>
    /// The jump sounds are optional per event, but the jump burst always plays.
    /// </summary>
    private void HandleOnJump(VfxJumpEvent eventData)
    {
        if (eventData.PlaySFX)
        {
            _fxController.PlaySoundOnCharacter(AudioManager.EventMasterData.VO_Jump);
            _fxController.PlaySurfaceSound(AudioManager.EventMasterData.Jump);
        }
        TriggerJumpVFX();
    }

    private void HandleOnLand(VfxLandEvent eventData)
    {
        TriggerLandingVFX(eventData.CollisionSqrMagnitude, eventData.CollisionContactPoint, eventData.SurfaceDef, eventData.SurfaceNormal);
    }

    private void HandleOnImpact(VfxImpactEvent eventData)
    {
        TriggerImpactVFX(eventData);
    }

    /// <summary>
    /// The event carries a pool prefab, which is resolved through the ObjectPoolManager. The
    /// one-shot faces along the surface normal and sits just above the contact point.
    /// </summary>
    private void HandleOnElimination(VfxEliminationEvent eventData)
    {
        if (eventData.ParticleSystemPool == null)
        {
            return;
        }

        ParticleSystemPool pool = Singleton<ObjectPoolManager>.Instance.GetPool(eventData.ParticleSystemPool);
        Quaternion rotation = Quaternion.LookRotation(eventData.SurfaceNormal, Vector3.up);
        Vector3 anchorPoint = eventData.ContactPoint + (ContactPointSurfaceNormalOffset * eventData.SurfaceNormal);
        pool.PlayOneShotAndReturn(anchorPoint, rotation, _character.Lod_ReadOnly, true, true);
    }

    /// <summary>
    /// Plays only when this character or the grabbed one is locally controlled. The end effect is
    /// parented to the grabbed character.
    /// </summary>
    private void HandleOnGrabBreak(VfxGrabBreakEvent eventData)
    {
        if (_character.IsControlledLocally || eventData.GrabbedCharacter.IsControlledLocally)
        {
            TriggerGrabBreakVFX(eventData.GrabPoint, eventData.GrabbedCharacter.transform);
        }
    }

    /// <summary>
    /// Plays only when the carry ended because the carrier was grabbed or the object was stolen.
    /// </summary>
    private void HandleOnDropCarryObject(VfxDropCarryObjectEvent eventData)
    {
        if (eventData.CarryEndedByBeingGrabbed || eventData.Reason == FallGuysCharacterController.StopCarryingReason.Stolen)
        {
            TriggerCarryObjectDroppedVFX(eventData.CarryObjectPosition);
        }
    }

    /// <summary>
    /// Local player only. The effect faces opposite the horizontal velocity, so it trails behind a
    /// moving character.
    /// </summary>
    private void HandleCheckpointEvent(VfxCheckpointEvent eventData)
    {
        if (_character.IsLocalPlayer)
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.Checkpoint);
            Quaternion rotation = Quaternion.LookRotation(-_character.XZVelocity, Vector3.up);
            _checkpointVFXPool.PlayOneShotAndReturn(_character.CachedTransform.position, rotation,
                _character.Lod_ReadOnly, true, _character.IsLocalPlayer);
        }
    }

    /// <summary>
    /// Despawn and teleport play the same respawn sound and differ only in the pool used.
    /// </summary>
    private void HandleDespawn(VfxDespawnEvent eventData)
    {
        _fxController.PlaySoundOnCharacter(AudioManager.EventMasterData.Respawn);
        TriggerDespawnVFX(eventData.Point);
    }

    private void HandleTeleport(VfxTeleportEvent eventData)
    {
        _fxController.PlaySoundOnCharacter(AudioManager.EventMasterData.Respawn);
        TriggerTeleportVFX(eventData.Point);
    }

    /// <summary>
    /// Each event first resets the gravity sign. Entering a volume creates the trail from that
    /// event's pool if none is held and plays it, inverted if asked. Leaving gives the instance
    /// back and drops the pool, so the next volume can bring a different pool.
    /// </summary>
    private void HandleBodyTrailEvent(VfxBodyTrailEvent eventData)
    {
        if (_character == null || !_character.IsControlledLocally || _character.GameState.IsGameServer)
            return;

        ResetBodyTrailVFX();

        if (eventData.Inside)
        {
            if (_bodyTrailVFXInstance == null)
            {
                InitLocalCharacterTrailVFX(ref _bodyTrailVFXPool, eventData.Pool, ref _bodyTrailVFXInstance, _characterControllerData.BodyTrailVFXOffset);
            }
            PlayBodyTrailVFX(eventData.InvertGravity);
        }
        else
        {
            StopBodyTrailVFX();
        }
    }

    /// <summary>
    /// Switches the GameObject instead of calling play or stop, so the trail keeps its own
    /// play-on-enable behaviour.
    /// </summary>
    private void ToggleScoreZoneTrailVFX(bool active)
    {
        _scoreZoneTrailVFXInstance.gameObject.SetActive(active);
    }

    /// <summary>
    /// The score zone trail exists only for locally controlled characters, so others return here.
    /// </summary>
    private void HandleScoreZoneTransitionEvent(VfxScoreZoneTransitionEvent eventData)
    {
        if(!_character.IsControlledLocally)
            return;
        
        ToggleScoreZoneTrailVFX(eventData.Inside);
    }

    /// <summary>
    /// Runs before PlayBodyTrailVFX on every body trail event, so any flip starts from the positive
    /// value.
    /// </summary>
    private void ResetBodyTrailVFX()
    {
        if (_bodyTrailVFXInstance == null)
        {
            return;
        }
        
        ParticleSystem.MainModule main = _bodyTrailVFXInstance.main;
        // This forces the multiplier to be non-negative before each play, so repeated invert
        // toggles cannot accumulate. The sign after a reset depends only on the sign of the value
        // stored in the asset.
        if (main.gravityModifierMultiplier < 0)
        {
            main.gravityModifierMultiplier *= -1;
        }
    }

    /// <summary>
    /// Simulate with time 0 and restart set resets the system and its children, so no particles
    /// from the previous play remain. For example, an asset multiplier of 2 stays 2 after reset and
    /// becomes -2 when inverted.
    /// </summary>
    private void PlayBodyTrailVFX(bool invertGravity)
    {
        if (_bodyTrailVFXInstance == null)
        {
            return;
        }

        if (invertGravity)
        {
            ParticleSystem.MainModule main = _bodyTrailVFXInstance.main;
            main.gravityModifierMultiplier *= -1; // flip gravity direction to move up
        }

        _bodyTrailVFXInstance.gameObject.SetActive(true);
        _bodyTrailVFXInstance.Simulate(0, true, true);
        _bodyTrailVFXInstance.Play(true);
    }

    /// <summary>
    /// Gives the instance back and clears both fields, so IsPlayingGravityVFX turns false and the
    /// next entry rebuilds the trail from that event's pool.
    /// </summary>
    private void StopBodyTrailVFX()
    {
        if (_bodyTrailVFXInstance == null)
        {
            return;
        }

        _bodyTrailVFXInstance.Stop(true);
        _bodyTrailVFXInstance.Clear(true);
        _bodyTrailVFXInstance.gameObject.SetActive(false);
        TryReturnParticle(_bodyTrailVFXInstance, _bodyTrailVFXPool);
        _bodyTrailVFXInstance = null;
        _bodyTrailVFXPool = null;
    }

    private void TriggerDespawnVFX(Vector3 point)
    {
        // Removes the teleport position offset and adds the VFX offset. For a point of (0,2,0), a
        // position offset of (0,1,0) and a VFX offset of (0,0.5,0), the result is (0,1.5,0).
        // TriggerTeleportVFX uses the same formula.
        Vector3 vfxPosition = point - _characterControllerData.TeleportPositionOffset + _characterControllerData.TeleportVFXOffset;
        _despawnVFXPool.PlayOneShotAndReturn(vfxPosition, Quaternion.identity, _character.Lod_ReadOnly, true, true);
    }

    private void TriggerTeleportVFX(Vector3 point)
    {
        Vector3 vfxPosition = point - _characterControllerData.TeleportPositionOffset + _characterControllerData.TeleportVFXOffset;
        _teleportVFXPool.PlayOneShotAndReturn(vfxPosition, Quaternion.identity, _character.Lod_ReadOnly, true, true);
    }

    private void TriggerLandingVFX(float sqrMagnitude, Vector3 contactPoint, SurfaceModifier surfaceDef, Vector3 surfaceNormal)
    {
        float velocitySqrMag = sqrMagnitude;
        // Squares the minimum force so it can be compared with the squared magnitude without a
        // square root. With a minimum of 5 the limit is 25: a squared magnitude of 16 is skipped
        // and 36 plays.
        float velocityReqToSpawnVFX = Mathf.Pow(_characterControllerData.LandingFXMinForce, 2);
        if (velocitySqrMag < velocityReqToSpawnVFX)
        {
            return;
        }

        // A surface collision pool is used unless the character is sliding. Otherwise the held
        // small impact instance is replayed at the raw contact point, with no normal offset.
        if (SurfaceDefHasCollisionVFXPool(surfaceDef))
        {
            Quaternion rotation = surfaceDef.AlignCollisionVFXWithSurfaceNormal
                ? Quaternion.LookRotation(surfaceNormal, Vector3.up)
                : Quaternion.identity;
            Vector3 anchorPoint = contactPoint + (ContactPointSurfaceNormalOffset * surfaceNormal);
            ParticleSystemPool particleSystemPool = surfaceDef.CollisionVFXPoolData.Pool;
            particleSystemPool.PlayOneShotAndReturn(anchorPoint, rotation, _character.Lod_ReadOnly, true, _character.IsLocalPlayer);
        }
        else
        {
            _impactSmallVFXPool.PlayOneShotWithInstance(_impactSmallVFXInstance, _character.IsControlledLocally, false, contactPoint, Quaternion.identity, !_character.IsControlledLocally, _character.Lod_ReadOnly, _character.IsLocalPlayer);
        }
    }

    /// <summary>
    /// Returns a handle that keeps playing until the caller gives it back, parented to the given
    /// transform. surfaceDef and its collision pool must be non-null, because neither is checked
    /// here. Unlike the event handlers, this does not test IsVfxAllowed or sliding.
    /// </summary>
    public ParticleSystemPool.ParticleHandle TriggerContinuousVFX(Vector3 point, Vector3 surfaceNormal, Transform parentTransform, SurfaceModifier surfaceDef)
    {
        Vector3 position = point + (ContactPointSurfaceNormalOffset * surfaceNormal);
        ParticleSystemPool.ParticleHandle result = surfaceDef.CollisionVFXPoolData.Pool.PlayUntilReturned(position, Quaternion.LookRotation(surfaceNormal, Vector3.up), parentTransform, true, false, false, 
            _character.Lod_ReadOnly);

        return result;
    }

    private void TriggerImpactVFX(VfxImpactEvent eventData)
    {
        float impactStrength = eventData.ImpactStrength;
        // Skipped only when all three hold: below the small threshold, a normal impact, and no
        // registered bounce surface. Stun impacts and bounce surfaces therefore play at any
        // strength.
        if (impactStrength < _characterControllerData.SmallImpactMinForceThreshold && eventData.Type == VfxImpactEvent.ImpactType.Normal && !IsBounceSurface(eventData.ImpactCollider))
        {
            return;  // impact just not strong enough to spawn small impact VFX
        }

        GetParticleValuesForImpact(eventData, out var poolData, out var useInstance, out bool useNormalRotation);

        Quaternion rotation = useNormalRotation ? Quaternion.LookRotation(eventData.SurfaceNormal, Vector3.up) : Quaternion.identity;
        Vector3 anchorPoint = eventData.ContactPoint + (ContactPointSurfaceNormalOffset * eventData.SurfaceNormal);
        
        // Draws the contact normal in the Scene view for one second. It has no effect on gameplay.
        Debug.DrawRay(eventData.ContactPoint, eventData.SurfaceNormal, Color.magenta, 1f);
        // Tiers with a held instance replay it. Surface and bounce surface tiers have none and
        // play a pooled one-shot instead.
        if (useInstance != null)
        {
            poolData.Pool.PlayOneShotWithInstance(useInstance, false, false, anchorPoint, rotation, !_character.IsControlledLocally, _character.Lod_ReadOnly, _character.IsLocalPlayer);
        }
        else
        {
            poolData.Pool.PlayOneShotAndReturn(anchorPoint, rotation, _character.Lod_ReadOnly, true, _character.IsLocalPlayer);
        }
    }

    /// <summary>
    /// Checks in order: a surface collision pool when not sliding, an invisible wall tag on normal
    /// impacts, a bouncy object, a registered bounce surface, and then a generic tier by strength.
    /// With small, medium and large thresholds of 2, 5 and 10, a strength of 12 gives large, 7
    /// gives medium and 3 gives small. A stun at 1 also gives large.
    /// </summary>
    private void GetParticleValuesForImpact(VfxImpactEvent impactData, out VfxPoolData poolData, out ParticleSystem useInstance, out bool useNormalRotation)
    {
        useInstance = null;
        
        if (SurfaceDefHasCollisionVFXPool(impactData.SurfaceDef))
        {
            poolData = impactData.SurfaceDef.CollisionVFXPoolData;
            useNormalRotation = impactData.SurfaceDef.AlignCollisionVFXWithSurfaceNormal;
        }
        else if (IsInvisibleWall(impactData.ImpactObject) && impactData.Type == VfxImpactEvent.ImpactType.Normal)
        {
            poolData = _characterVfx.ImpactInvisibleWallVFXPoolData;
            useInstance = _impactInvisibleWallVFXInstance;
            useNormalRotation = true;
        }
        else if (IsBouncyObject(impactData.ImpactObject))
        {
            poolData = _characterVfx.ImpactBouncyVFXPoolData;
            useInstance = _impactBouncyVFXInstance;
            useNormalRotation = true;
        }
        else if (IsBounceSurface(impactData.ImpactCollider))
        {
            // Uses strict comparisons. With a small threshold of 2 and a large bounce threshold of
            // 8, a strength of 1 gives tiny, 2 gives small, and 8 gives large.
            if (impactData.ImpactStrength < _characterControllerData.SmallImpactMinForceThreshold)
            {
                poolData = _characterVfx.TinyImpactBounceSurfaceVFXData;
            }
            else if (impactData.ImpactStrength < _characterControllerData.BounceSurfaceLargeImpactThreshold)
            {
                poolData = _characterVfx.SmallImpactBounceSurfaceVFXPoolData;
            }
            else
            {
                poolData = _characterVfx.LargeImpactBounceSurfaceVFXPoolData;
            }
            useNormalRotation = true;
        }
        else
        {
            // Strict greater-than, so a strength exactly at the large threshold drops to the
            // medium test.
            if (impactData.Type == VfxImpactEvent.ImpactType.Stun || impactData.ImpactStrength > _characterControllerData.LargeImpactMinForceThreshold)
            {
                poolData = _characterVfx.ImpactLargeVFXPoolData;
                useInstance = _impactLargeVFXInstance;
                useNormalRotation = true;
            }
            else if (impactData.ImpactStrength > _characterControllerData.MediumImpactMinForceThreshold)
            {
                poolData = _characterVfx.ImpactMediumVFXPoolData;
                useInstance = _impactMediumVFXInstance;
                useNormalRotation = false;
            }
            else
            {
                poolData = _characterVfx.ImpactSmallVFXPoolData;
                useInstance = _impactSmallVFXInstance;
                useNormalRotation = false;
            }
        }
    }

    private bool SurfaceDefHasCollisionVFXPool(SurfaceModifier surfaceDef)
    {
        // Returns false while sliding, so landings and impacts during a slide use the generic
        // effects instead of the surface's own.
        return surfaceDef != null && surfaceDef.CollisionVFXPoolData != null && !_character.IsSliding;
    }

    /// <summary>
    /// An IBumper component on the object is enough. Otherwise only the first Collider on that same
    /// GameObject is checked; colliders on child objects are not.
    /// </summary>
    private bool IsBouncyObject(GameObject target)
    {
        if (target != null)
        {
            if (target.TryGetComponent<IBumper>(out _))
            {
                return true;
            }
            
            if (target.TryGetComponent(out Collider collider))
            {
                return collider.sharedMaterial != null && _bouncyPhysicMaterials.Contains(collider.sharedMaterial);
            }
        }
        return false;
    }

    private bool IsBounceSurface(Collider collider)
    {
        // True when the collider is registered as a bounce surface with the PhysicsManager.
        return collider != null && PhysicsManager.Instance.TryGetBounceSurface(collider, out _);
    }

    private bool IsInvisibleWall(GameObject target)
    {
        return target != null && target.CompareTag("InvisibleWall");
    }

    private void TriggerJumpVFX()
    {
        // Played at the character's origin rather than at a contact point, oriented by
        // JumpVFXRotation.
        _jumpVFXPool.PlayBurstAndReturn(transform.position, JumpVFXRotation, _character.Lod_ReadOnly);
    }

    /// <summary>
    /// Stops and clears the buildup taken through GetGrabBreakBuildupVFX and forgets it. It is not
    /// returned here; its owner still returns it. The end burst is parented to the given transform.
    /// </summary>
    private void TriggerGrabBreakVFX(Vector3 grabPoint, Transform reparent)
    {
        if (_grabBreakBuildupVFX != null)
        {
            _grabBreakBuildupVFX.Stop();
            _grabBreakBuildupVFX.Clear();
            _grabBreakBuildupVFX = null;
        }
        _grabBreakEndVFXPool.PlayOneShotAndReturn(grabPoint, Quaternion.identity, reparent, true, false, true, 
            _character.Lod_ReadOnly, _character.IsLocalPlayer);
    }

    private void TriggerCarryObjectDroppedVFX(Vector3 carryObjectPosition)
    {
        // Played at the carried object's position, using the character's rotation.
        _carriedObjectDropVFXPool.PlayOneShotAndReturn(carryObjectPosition, transform.rotation, _character.Lod_ReadOnly,
            true, _character.IsLocalPlayer);
    }
    #endregion

    #region Get / Return Functions

    /// <summary>
    /// Null when the pool was never cached, for example where VFX are not allowed.
    /// </summary>
    public ParticleSystem GetGrabStartVFX()
    {
        if(_grabLockVFXPool != null)
            return _grabLockVFXPool.Get();

        return null;
    }

    /// <summary>
    /// The pool is not null-checked, so only call this with an instance that GetGrabStartVFX
    /// actually returned.
    /// </summary>
    public void ReturnGrabStartVFX(ParticleSystem vfx)
    {
        _grabLockVFXPool.Return(vfx);
    }
    
    public void StartMantleGrabBuildupVFX()
    {
        // A fixed point 1.75 units up, passed along with this transform as the parent.
        Vector3 position = new Vector3(0f, 1.75f, 0);
        // Overwrites the stored instance, so pair each start with StopMantleGrabBuildupVFX before
        // starting again.
        _mantleGrabBreakBuildupVFXInstance = _mantleGrabBreakBuildupVFXPool.Get();
        _mantleGrabBreakBuildupVFXPool.PlayOneShotWithInstance(_mantleGrabBreakBuildupVFXInstance, false, true, position,
            Quaternion.identity, transform, !_character.IsControlledLocally, true, true,
            _character.Lod_ReadOnly, _character.IsLocalPlayer);
    }

    public bool IsPlayMantleGrabBuildupVFX()
    {
        return _mantleGrabBreakBuildupVFXInstance != null && _mantleGrabBreakBuildupVFXInstance.isPlaying;
    }
    
    /// <summary>
    /// Stop with no arguments ends emission and lets live particles finish. The reference is
    /// dropped, so IsPlayMantleGrabBuildupVFX returns false straight away.
    /// </summary>
    public void StopMantleGrabBuildupVFX()
    {
        if (_mantleGrabBreakBuildupVFXInstance != null)
        {
            _mantleGrabBreakBuildupVFXInstance.Stop();
            _mantleGrabBreakBuildupVFXInstance = null;
        }
    }
    #endregion

    private void HandleMantleGrabBreakEvent(VfxMantleGrabBreakEvent eventData)
    {
        // TransformPoint turns the negated local offset into a world point. An offset of (0,1,0.5)
        // puts the effect at local (0,-1,-0.5). The one-shot has no parent.
        var position =  _character.CachedTransform.TransformPoint(-_characterControllerData.mantleGrabOffset);
        Quaternion rotation = Quaternion.LookRotation(transform.forward);
        _mantleGrabBreakVFXPool.PlayOneShotAndReturn(position, rotation, null, true, false, false,
            _character.Lod_ReadOnly,_character.IsLocalPlayer);
        _fxController.PlaySoundOnCharacter(AudioManager.EventMasterData.GrabEnd);
    }

    private void HandleInfectedEvent(VfxInfectedEvent eventData)
    {
        // A null pool marks the first infected event. Only then is the chest object enabled and an
        // instance taken and pinned to its origin. Later events just toggle that instance.
        if (_infectedVFXPool == null)
        {
            _characterChestInfectedTransform.gameObject.SetActive(true);
            _infectedVFXPool = _characterVfx.InfectedVFXPoolData.Pool;
            _infectedVFXInstance = _infectedVFXPool.Get();
            _infectedVFXInstance.transform.SetParent(_characterChestInfectedTransform, false);
            _infectedVFXInstance.transform.localPosition = Vector3.zero;
        }

        _infectedVFXInstance.gameObject.SetActive(eventData.Active);
        
        // The sound plays only when the effect turns on, with separate events for the local player
        // and for others.
        if (eventData.Active)
        {
            AudioManager.PlayOneShot(_character.IsLocalPlayer
                    ? AudioManager.EventMasterData.InfectedLocal
                    : AudioManager.EventMasterData.InfectedRemote,
                _infectedVFXInstance.transform.position);
        }
    }
    
    /// <summary>
    /// The first event for a surface takes an instance from its pool, parents it for rolling or
    /// sliding, and caches its sub-particles. A false state on a playing instance stops, clears and
    /// hides it. A true state reparents it if the movement mode changed, shows and plays it, and
    /// resets its speed to 1.
    /// </summary>
    private void HandleContinuousSurfaceEvent(VfxContinuousSurfaceEvent eventData)
    {
        if (_diveSlideVFXInstances == null)
        {
            return;
        }
        var surfaceModifier = eventData.SurfaceModifier;
        // Also stops characters without slide maps, and surfaces that were never eligible, from
        // creating instances.
        if (surfaceModifier == null || !surfaceModifier.PlaySlidingVFX || surfaceModifier.ContinuousSlideVFXPoolData == null)
        {
            return;
        }

        ParticleSystem surfaceInstance;
        
        if (_diveSlideVFXInstances.TryGetValue(surfaceModifier, out surfaceInstance))
        {
            //this surface modifier already has a sliding vfx instance
            if (!eventData.State && surfaceInstance.isPlaying)
            {
                surfaceInstance.Stop(true);
                surfaceInstance.Clear(true);
                surfaceInstance.gameObject.SetActive(false);
                return;
            }
        }
        else
        {
            //first time activating this surface modifier, create instance from pool
            if (_diveSlideVFXPools.TryGetValue(surfaceModifier, out var vfxPoolData))
            {
                surfaceInstance = vfxPoolData.Pool.Get();
                if (surfaceInstance != null)
                {
                    var isRollingBall = _character.IsRollingBall;
                    // The rolling ball head tracker and the ragdoll head tracker each have their
                    // own offsets on the surface modifier.
                    var parent = isRollingBall ? _character.RollingBallHeadTracker : _vfxCharacterHeadTracker.transform;
                    var vfxPositionOffset = isRollingBall ? surfaceModifier.RollingBallData.VFXPositionOffset : surfaceModifier.SlidingVfxPositionOffset;
                    var vfxRotationOffset = isRollingBall ? surfaceModifier.RollingBallData.VFXRotationOffset : surfaceModifier.SlidingVfxRotationOffset;
                    ReparentSurfaceInstance(surfaceInstance, surfaceModifier, parent, vfxPositionOffset, vfxRotationOffset);

                    _diveSlideVFXInstances.Add(surfaceModifier, surfaceInstance);
                    if (!_diveSlideVFXSubParticles.ContainsKey(surfaceInstance))
                    {
                        var subParticles = surfaceInstance.GetComponentsInChildren<ParticleSystem>();
                        _diveSlideVFXSubParticles.Add(surfaceInstance, subParticles);
                    }
                }
                else
                {
                    var particleName = surfaceModifier.PhysicMaterial?.name;
                    GDbg.DebugLogWarning($"[{nameof(FallGuyVFXController)}] Can't start VFX for surface " +
                        $"{particleName}. Pool didn't return a ParticleSystem.");
                }
            }
            else
            {
                var particleName = surfaceModifier.PhysicMaterial?.name;
                GDbg.DebugLogWarning($"[{nameof(FallGuyVFXController)}] Can't start VFX for surface " +
                    $"{particleName}. Pool for surface cannot be found.");
            }
        }

        if (surfaceInstance != null && eventData.State)
        {
            ReparentSurfaceInstanceIfNecessary(surfaceInstance, surfaceModifier);
            surfaceInstance.gameObject.SetActive(true);
            surfaceInstance.Play();
            UpdateSurfaceSpeedsForInstanceAndChildren(surfaceInstance, 1f);
        }
    }

    /// <summary>
    /// Ignored until the surface has an instance, which is only after its first continuous surface
    /// event.
    /// </summary>
    private void UpdateContinuousSurfaceSpeed(VfxUpdateContinuousSurfaceSpeedEvent eventData)
    {
        if (_diveSlideVFXInstances == null)
        {
            return;
        }
        if (_diveSlideVFXInstances.TryGetValue(eventData.SurfaceModifier, out var surfaceInstance))
        {
            UpdateSurfaceSpeedsForInstanceAndChildren(surfaceInstance, eventData.SpeedModifier);
        }
    }

    /// <summary>
    /// The root is updated first. The cached array then updates every system in the hierarchy,
    /// which includes the root again.
    /// </summary>
    private void UpdateSurfaceSpeedsForInstanceAndChildren(ParticleSystem instance, float speedModifier)
    {
        UpdateSurfaceSpeedsForInstance(instance, speedModifier);

        if(_diveSlideVFXSubParticles.TryGetValue(instance, out var subParticles) && subParticles != null)
        {
            foreach (var sub in subParticles)
            {
                UpdateSurfaceSpeedsForInstance(sub, speedModifier);
            }
        }
    }

    /// <summary>
    /// Sets the velocity-over-lifetime speed modifier. A value near zero stops emission if the
    /// system is playing, and a positive value restarts it if stopped. So 0 stops it, 0.5 resumes
    /// it, and a negative value changes only the modifier.
    /// </summary>
    private void UpdateSurfaceSpeedsForInstance(ParticleSystem instance, float speedModifier)
    {
        var main = instance.velocityOverLifetime;
        main.speedModifier = speedModifier;

        if (speedModifier.ApproxZero() && instance.isPlaying)
        {
            instance.Stop(); // speed not large enough to keep playing, stop
        }
        else if (speedModifier > 0 && !instance.isPlaying)
        {
            instance.Play();
        }
    }

    /// <summary>
    /// Moves an instance when the mode differs from its current parent. Rolling while under the
    /// head tracker moves it to the rolling ball tracker with rolling offsets; sliding while under
    /// the rolling tracker moves it back. Any other case leaves it alone.
    /// </summary>
    private void ReparentSurfaceInstanceIfNecessary(ParticleSystem instance, SurfaceModifier surfaceModifier)
    {
        if (_character.IsRollingBall && instance.transform.parent == _vfxCharacterHeadTracker.transform)
        {
            var rollingBallData = surfaceModifier.RollingBallData;
            ReparentSurfaceInstance(instance, surfaceModifier, _character.RollingBallHeadTracker,
                rollingBallData.VFXPositionOffset, rollingBallData.VFXRotationOffset);
        }
        else if (_character.IsSliding && instance.transform.parent == _character.RollingBallHeadTracker) 
        {
            ReparentSurfaceInstance(instance, surfaceModifier, _vfxCharacterHeadTracker.transform,
                surfaceModifier.SlidingVfxPositionOffset, surfaceModifier.SlidingVfxRotationOffset);
        }
    }

    private void ReparentSurfaceInstance(ParticleSystem instance, SurfaceModifier surfaceModifier, Transform newParent,
        Vector3 positionOffset, Vector3 rotationOffset)
    {
        // The offsets are applied locally, with the rotation offset read as Euler angles in
        // degrees.
        instance.transform.Reparent(newParent, positionOffset, Quaternion.Euler(rotationOffset), true, true);
    }

    private void HandleSplashSurfaceEvent(VfxSplashSurfaceEvent surfaceEventData)
    {
        SurfaceModifier surfaceModifier = surfaceEventData.SurfaceModifier;
        // The surface modifier is dereferenced without a null check. Only surfaces with sliding
        // VFX and a splash pool play anything.
        if (!surfaceModifier.PlaySlidingVFX || surfaceModifier.SplashSlideVFXPoolData == null)
        {
            return;
        }

        Vector3 surfaceNormal = surfaceEventData.SurfaceNormal;
        Vector3 surfacePoint = surfaceEventData.SurfacePoint;
        // Uses the same alignment rule as the landing and impact effects, lifted off the surface
        // by the contact offset.
        Quaternion rotation = surfaceModifier.AlignCollisionVFXWithSurfaceNormal
            ? Quaternion.LookRotation(surfaceNormal, Vector3.up)
            : Quaternion.identity;
        Vector3 anchorPoint = surfacePoint + (ContactPointSurfaceNormalOffset * surfaceNormal);
        ParticleSystemPool particleSystemPool = surfaceModifier.SplashSlideVFXPoolData.Pool;
        particleSystemPool.PlayOneShotAndReturn(anchorPoint, rotation, _character.Lod_ReadOnly, true, _character.IsLocalPlayer);
    }

    /// <summary>
    /// The pool and instance are set up lazily on the first true state. The instance is pinned to
    /// the rolling ball head tracker's origin and stays parented there while hidden.
    /// ReturnVFXInstances moves it back under its pool.
    /// </summary>
    private void HandleRollingBallMomentumEvent(VfxRollingBallMomentumEvent evt)
    {
        if (evt.State)
        {
            if (_rollingBallMomentumVFXPool == null)
            {
                _rollingBallMomentumVFXPool = _characterVfx.RollingBallMomentumVFXPoolData.Pool;
            }

            if (_rollingBallMomentumVFXInstance == null)
            {
                _rollingBallMomentumVFXInstance = _rollingBallMomentumVFXPool.Get();
                Transform vfxTransform = _rollingBallMomentumVFXInstance.transform;
                vfxTransform.SetParent(_character.RollingBallHeadTracker, false);
                vfxTransform.localPosition = Vector3.zero;
                vfxTransform.localRotation = Quaternion.identity;
            }

            _rollingBallMomentumVFXInstance.gameObject.SetActive(true);
            _rollingBallMomentumVFXInstance.Play();
        }
        else if (_rollingBallMomentumVFXInstance != null)
        {
            _rollingBallMomentumVFXInstance.Stop(true);
            _rollingBallMomentumVFXInstance.Clear(true);
            _rollingBallMomentumVFXInstance.gameObject.SetActive(false);
        }
    }

    private void TriggerRollingBallSpawnEvent(VfxRollingBallSpawnEvent evt)
    {
        // Spawned at the character's position and parented to the character's transform.
        _rollingBallSpawnVFXPool.PlayOneShotAndReturn(_character.CachedTransform.position, Quaternion.identity,
            _character.CachedTransform, true, false, false, _character.Lod_ReadOnly, _character.IsLocalPlayer);
    }

    #region LifeLossInvincibility
    /// <summary>
    /// Every event rewrites the rate and end time. A coroutine starts only when none is running. A
    /// running one sees the new end time but keeps the blink rate it read when it started.
    /// </summary>
    private void HandleLifeLossInvincibilityEvent(VfxLifeLossInvincibilityEvent eventData)
    {
        _invincibilityBlinkActive = true;
        _invincibilityBlinkRate = eventData.BlinkRate;
        _invincibilityBlinkEndTime = GameStateView.Instance.SimulationTime + eventData.Duration;
        
        if (_invincibilityBlinkRoutine == null)
        {
            _invincibilityBlinkRoutine = StartCoroutine(InvincibilityBlinkRoutine());
        }
    }

    private void SetBlinkInvisibility(bool isInvisible)
    {
        // Enables or disables every skinned mesh renderer together, so the whole body blinks at
        // once.
        foreach (var skinnedMeshRenderer in _character.SkinnedMeshRenderers)
        {
            skinnedMeshRenderer.enabled = !isInvisible;
        }
    }

    private IEnumerator InvincibilityBlinkRoutine()
    {
        bool isInvisible = false;
        // Each toggle lasts half a cycle. A rate of 4 gives 0.125 seconds, so a duration of 1
        // second makes about 8 toggles. A rate of 0 makes this infinite, so the single wait
        // becomes the whole remaining time.
        float blinkDuration = 0.5f / _invincibilityBlinkRate;
            
        while (GameStateView.Instance.SimulationTime < _invincibilityBlinkEndTime)
        {
            // The first pass hides the body, and passes then alternate.
            isInvisible = !isInvisible;
            SetBlinkInvisibility(isInvisible);
            
            // The last wait is clamped to the remaining time, so blinking never runs past the end
            // time.
            var nextBlinkDelay = Mathf.Min(blinkDuration, _invincibilityBlinkEndTime - GameStateView.Instance.SimulationTime);
            yield return CoroutineUtils.WaitForSeconds.Get(nextBlinkDelay);
        }

        // Makes sure the body ends visible when the loop stops on a hidden toggle.
        if (isInvisible)
        {
            SetBlinkInvisibility(false);
        }

        _invincibilityBlinkActive = false;
        _invincibilityBlinkRoutine = null;
    }
    #endregion
}
}

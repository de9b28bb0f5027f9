/*
 * Pools ParticleSystem instances and plays them as one-shots, bursts or handle-owned loops. A play
 * is skipped on a standalone server, when the requested LOD level exceeds _lodLevel, or when the
 * active limit is reached, unless forcePlay is set on the paths that take it. One-shots and
 * released handles go into _activeParticles, and LateUpdate returns or stores each one once it is
 * no longer alive. Theme overrides swap the prefab and rebuild the pool.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using FG.Common.Fraggle;
using FG.Common.LODs;
using UnityEngine;
using MIVAREX.Utility;

namespace FG.Common
{
	[Serializable]
	public class ParticleSystemPool : UnityObjectPool<ParticleSystem>
	{
		private static IGameStateView GameState => GameStateView.Instance;

		/// <summary>
		/// Tracks a played system until it dies. With ReturnOnComplete it goes back to the pool
		/// after OnReturnToPool is called; otherwise it is only prepared for storage and stays with
		/// the caller.
		/// </summary>
		private struct ParticleReturnData
		{
			public ParticleSystem ParticleSystem;
			public bool ReturnOnComplete;
			public Action<ParticleSystem> OnReturnToPool;

			public ParticleReturnData(ParticleSystem pSystem, bool returnOnComplete, Action<ParticleSystem> onReturnToPool = null)
			{
				ParticleSystem = pSystem;
				ReturnOnComplete = returnOnComplete;
				OnReturnToPool = onReturnToPool;
			}
		}
		
		/// <summary>
		/// Owns a pooled looping system from PlayUntilReturned; the system only goes back to the
		/// pool through Return or, once the handle is collected, through the finalizer queue.
		/// </summary>
		public class ParticleHandle
		{
			public ParticleSystem ParticleSystem;
			private ParticleSystemPool _owningPool;

			public ParticleHandle(ParticleSystemPool owningPool)
			{
				_owningPool = owningPool;
				// Get can give null when the pool cannot grow.
				ParticleSystem = _owningPool.Get();
			}


			/// <summary>
			/// Stops playing and resets ParticleHandle components to null.
			/// </summary>
			public void Return()
			{
				Release();
				// Clearing both fields makes later Return calls and the finalizer do nothing.
				ParticleSystem = null;
				_owningPool = null;
			}


			/// <summary>
			/// Stops playing and returns particle on complete.
			/// </summary>
			private void Release()
			{
				if (_owningPool == null || ParticleSystem == null)
				{
					return;
				}

				ParticleSystem.Stop(true, ParticleSystemStopBehavior.StopEmitting);
				// Queued as return-on-complete, so LateUpdate puts it back only after the
				// remaining particles die out.
				_owningPool._activeParticles.Add(new ParticleReturnData(ParticleSystem, true));
				_owningPool._activeParticlesAmount++;
			}

			
			/// <summary>
			/// The finalizer runs on the garbage collector thread, so it only queues the effect for
			/// LateUpdate to release on Unity's main thread.
			/// </summary>
			~ParticleHandle()
			{
				// ReferenceEquals skips UnityEngine.Object's overloaded equality, which queries
				// the engine.
				if (!ReferenceEquals(_owningPool, null) && !ReferenceEquals(ParticleSystem, null))
				{
					_owningPool._finalizedParticles.Enqueue(ParticleSystem);
				}
			}
		}

		[Serializable]
		private struct ThemeOverride
		{
			[CreativeTheme]
			public string ThemeID;
			public ParticleSystem Object;
		}


		/// <summary>
		/// Every Add and RemoveAt on this list is paired with a change to _activeParticlesAmount,
		/// which LateUpdate uses as its loop bound.
		/// </summary>
		private readonly List<ParticleReturnData> _activeParticles = new List<ParticleReturnData>();
		/// <summary>
		/// Concurrent because the finalizer thread writes to it while LateUpdate drains it.
		/// </summary>
		private readonly ConcurrentQueue<ParticleSystem> _finalizedParticles = new ConcurrentQueue<ParticleSystem>();
		private int _activeParticlesAmount = 0;

		[SerializeField]
		private LodLevel _lodLevel = LodLevel.Off;

		[Tooltip("VFX that is activated specifically via PlayBurstAndReturn (e.g. footsteps & jump VFX).")]
		[SerializeField]
		private bool _isBurstActivated = false;

		[SerializeField] 
		private bool _useActiveParticleLimit = false;

		[SerializeField, ShowIf("_useActiveParticleLimit")]
		private int _activeParticleLimit = -1;

		[Tooltip("Overrides the spawned VFX objects when loading into a level with the given theme")]
		[SerializeField]
		private ThemeOverride[] _themeOverrides = default;
		
		[SerializeField]
		private bool _autoGrowOnFakeClients = false;
		
		private int            _minBurstCount;
		private int            _maxBurstCount;
		private ParticleSystem _defaultObject;

		public int ActiveParticlesCount => _activeParticlesAmount;

		/// <summary>
		/// Unity's editor Reset callback marks footstep pools as burst-activated by name.
		/// </summary>
		private void Reset()
		{
			if (name.Contains("Footstep"))
			{
				_isBurstActivated = true;
			}
		}
		
		protected override void Start()
		{
			// Remembered before any override so that a later theme with no match can revert to it.
			_defaultObject = _object;
			
			if (Singleton<FraggleCommonManager>.HasInstance)
			{
				// Runs before base.Start: with nothing allocated yet, ClearAndRepopulatePool
				// builds nothing, and base.Start then preallocates from the overridden prefab.
				ApplyThemeOverrides(Singleton<FraggleCommonManager>.Instance.LevelTheme.ThemeTypeID);
			}

			if (GameState.IsStandaloneServer)
			{
				// A standalone server never preallocates or reads burst counts.
				return;
			}

			if (GameState.IsUsingInstancedAutomatedClients)
			{
				SetAutoGrow(_autoGrowOnFakeClients);
			}
			
			GetBurstCounts();
			base.Start();
		}

		private void OnEnable()
		{
			Events.Broadcaster.Instance.Register<LevelThemeChangedEvent>(OnLevelThemeChanged);
		}

		private void OnDisable()
		{
			Events.Broadcaster.Instance.Deregister<LevelThemeChangedEvent>(OnLevelThemeChanged);
		}

		private void OnLevelThemeChanged(LevelThemeChangedEvent evt)
		{
			ApplyThemeOverrides(evt.levelThemeInfo.ThemeTypeID);
		}

		private void ApplyThemeOverrides(string themeId)
		{
			if (_themeOverrides == null)
			{
				return;
			}
			
			ParticleSystem particleObj = _defaultObject;
			// The last matching entry wins. A matching entry with no object logs an error and
			// keeps the earlier choice, and no match means the default prefab.
			foreach (var t in _themeOverrides)
			{
				if (t.ThemeID == themeId)
				{
					if (t.Object != null)
					{
						particleObj = t.Object;
					}
					else
					{
						GDbg.CriticalError($"ThemeOverride for {themeId} was null", gameObject);
					}
				}
			}

			if (particleObj != _object)
			{
				_object = particleObj;
				ClearAndRepopulatePool();
			}
		}
		
		private void GetBurstCounts()
		{
			if (_object == null)
				return;
			
			if(_object.emission.burstCount == 0)
				return;
		
			// Only the first burst is read; a zero minimum is replaced by the maximum, e.g. 0..6
			// becomes 6..6.
			var burst = _object.emission.GetBurst(0);
			_minBurstCount = burst.minCount;
			_maxBurstCount = burst.maxCount;
			if (_minBurstCount == 0)
				_minBurstCount = _maxBurstCount;
		}
		
		private static readonly List<ParticleSystem> _tempParticleSystemChildCache = new List<ParticleSystem>(8);
		protected override void PrepareObjectOnFirstInstantiation(ParticleSystem system)
		{
			// The list overload clears and refills the shared static buffer, so no list is
			// allocated per instance.
			system.GetComponentsInChildren(true, _tempParticleSystemChildCache);
			foreach (var childSys in _tempParticleSystemChildCache)
			{
				// Inactive child particle systems are removed from the clone; the root and active
				// children stay.
				if (!childSys || childSys == system || childSys.gameObject.activeSelf) 
					continue;
				
				Destroy(childSys.gameObject);
			}
		}

		protected override void PrepareObjectForUse(ParticleSystem system)
		{
			if (system != null)
			{
				if (!_isBurstActivated) //	We don't clear burst activated particles
				{
					system.Clear(true);
				}

				system.enableEmission = true;
			}
		}

		protected override void PrepareObjectForStorage(ParticleSystem system)
		{
			// Stop with default arguments only stops emitting, so a burst-activated system, left
			// active, lets particles already emitted finish after it is returned.
			system.Stop();
			system.enableEmission = false;

			if (!_isBurstActivated) //	We don't deactivate the burst activated particles
			{
				system.gameObject.SetActive(false);
			}

			var systemTransform = system.transform;
			// Played systems may have been reparented elsewhere, so storage moves them back under
			// the pool.
			if (systemTransform.parent != transform)
			{
				systemTransform.SetParent(transform);
			}
		}

		public void PlayOneShotWithInstance(ParticleSystem particle, bool interrupt, bool returnOnComplete, Vector3 position, 
			Quaternion rotation = default, bool useLimit = true, LodLevel lodLevel = LodLevel.High, bool forcePlay = false, Action<ParticleSystem> onReturnToPool = null)
		{
			PlayOneShotWithInstance(particle, interrupt, returnOnComplete, position, rotation, null, useLimit, false, false, lodLevel, forcePlay, onReturnToPool);
		}

		public void PlayOneShotWithInstance(ParticleSystem particle, bool interrupt, bool returnOnComplete, Vector3 position, 
			Quaternion rotation, Transform parentForParticleLifetime, bool useLimit = true, bool isPositionLocal = false, 
			bool isRotationLocal = false, LodLevel lodLevel = LodLevel.High, bool forcePlay = false, Action<ParticleSystem> onReturnToPool = null)
		{
			if (!forcePlay)
			{
				bool limitReached = useLimit && LimitReached();
				// Rejected plays with returnOnComplete send the passed particle straight back to
				// the pool; with interrupt false, a system that is still alive is not restarted.
				if (GameState.IsStandaloneServer || particle == null || lodLevel > _lodLevel || limitReached || !interrupt && particle.IsAlive())
				{
					if (particle != null && returnOnComplete) Return(particle);
					return;
				}

				if (!OptimiseParticleCheck(particle, parentForParticleLifetime, returnOnComplete, position, isPositionLocal))
				{
					return;
				}
			}

			Transform particleTransform = particle.transform;

			particleTransform.Reparent(parentForParticleLifetime, position, rotation, isPositionLocal, isRotationLocal);

			if (!returnOnComplete) //_ If we're returning on complete PlayOneShotAndReturn handles it
			{
				PrepareObjectForUse(particle);
			}
				
			// Toggling the GameObject and simulating with restart set put the system back at its
			// start before Play.
			particle.gameObject.SetActive(false);
			particle.gameObject.SetActive(true);
			particle.Simulate(0.0f, true, true);
			particle.Play(true);

			// Added even when returnOnComplete is false, so that LateUpdate can run
			// PrepareObjectForStorage once the system dies.
			_activeParticles.Add(new ParticleReturnData(particle, returnOnComplete, onReturnToPool));
			_activeParticlesAmount++;
		}

		public void PlayOneShotAndReturn(Vector3 position, Quaternion rotation, LodLevel lodLevel = LodLevel.High, bool useLimit = true, bool forcePlay = false)
		{
			PlayOneShotAndReturn(position, rotation, null, useLimit, false, false, lodLevel, forcePlay);
		}

		private bool OptimiseParticleCheck(ParticleSystem particle, Transform parentForParticleLifetime, bool returnOnComplete, Vector3 position, bool isPositionLocal)
		{
			var platformManager = Singleton<PlatformManager>.Instance;
			// Without a PlatformManager instance, or with particle optimisation off, the play is
			// allowed.
			if (null != platformManager)
			{
				if (PlatformManager.OptimiseParticles())
				{
					var pos = position;
					// Local positions are turned into world space through the parent, which must
					// then be non-null.
					if (isPositionLocal)
						pos = parentForParticleLifetime.TransformPoint(position);

					var lodLevel = platformManager.GetLODLevelFromPosition(pos);
					var lodThreshold = PlatformManager.GetDisableParticlesLodThreshold();

					// A position whose LOD level is above the disable threshold rejects the play,
					// and the particle is returned if it was meant to be.
					if (lodLevel > lodThreshold)
					{
						if (particle != null && returnOnComplete) Return(particle);
						return false;
					}
				}
			}

			return true;
		}

		private  bool LimitReached()
		{
			// Uses a strict comparison: with a limit of 10, plays pass while 10 or fewer are
			// tracked, so up to 11 can be active.
			return _useActiveParticleLimit && _activeParticleLimit>0 && _activeParticlesAmount > _activeParticleLimit ;
		}
		
		public void PlayOneShotAndReturn(Vector3 position, Quaternion rotation, Transform parentForParticleLifetime, 
			bool useLimit = true, bool isPositionLocal = false, bool isRotationLocal = false, LodLevel lodLevel = LodLevel.High, bool forcePlay = false)
		{
			bool limitReached = useLimit && LimitReached();
			if (!forcePlay && (GameState.IsStandaloneServer || lodLevel > _lodLevel || limitReached))
			{
				return;
			}
			
			// Null when the pool is empty and cannot grow; Get has already prepared the instance
			// for use.
			var particle = Get();
			if (particle)
			{
				PlayOneShotWithInstance(particle, true, true, position, rotation, parentForParticleLifetime, useLimit, 
					isPositionLocal, isRotationLocal, lodLevel, forcePlay);
			}
		}

		/// <summary>
		/// Burst plays check the limit without a useLimit switch and are never added to
		/// _activeParticles, so they do not count toward it.
		/// </summary>
		public void PlayBurstAndReturn(Vector3 position, Quaternion rotation, LodLevel lodLevel = LodLevel.Off)
		{
			var limitReached = LimitReached();
			if (GameState.IsStandaloneServer || lodLevel > _lodLevel || limitReached)
			{
				return;
			}
			
			var particle = Get();

			if (particle != null)
			{
				particle.transform.SetPositionAndRotation(position, rotation);

				// Raised so the emit below is not capped by maxParticles.
				if (particle.maxParticles < _maxBurstCount)
				{
					particle.maxParticles = _maxBurstCount;
				}

				// The int overload of Random.Range excludes the maximum, so bursts of 3..6 emit 3
				// to 5 particles, while equal bounds emit exactly that count.
				particle.Emit(UnityEngine.Random.Range(_minBurstCount, _maxBurstCount));
				// Returned immediately; burst-activated systems stay active in storage, so the
				// emitted particles keep playing.
				Return(particle);
			}
		}

		public ParticleHandle PlayUntilReturned(Vector3 position, Quaternion rotation, Transform parentForParticleLifetime, 
			bool useLimit = true, bool isPositionLocal = false, bool isRotationLocal = false, LodLevel lodLevel = LodLevel.High)
		{
			var limitReached = useLimit && LimitReached();
			if (GameState.IsStandaloneServer || lodLevel > _lodLevel || limitReached)
			{
				return null;
			}
			
			if (!_object.main.loop)
			{
				GDbg.DebugLogError($"[{nameof(ParticleSystemPool)}] ParticleHandle taken for non-looping particle stream. Should use oneshot play instead");
			}

			// The handle takes its instance through Get, so it is already prepared for use; it is
			// not tracked until the handle is released.
			var particleHandle = new ParticleHandle(this);
			ParticleSystem particle = particleHandle.ParticleSystem;

			if (particle == null)
			{
				return null;
			}
			
			var particleTransform = particle.transform;
			particleTransform.Reparent(parentForParticleLifetime, position, rotation, isPositionLocal, isRotationLocal);

			particle.gameObject.SetActive(false);
			particle.gameObject.SetActive(true);
			particle.Simulate(0.0f, true, true);
			particle.Play();

			return particleHandle;
		}

		private void LateUpdate()
		{
			// Finalized handles are drained here on the main thread and then treated like a
			// released handle.
			while (_finalizedParticles.TryDequeue(out var finalized))
			{
				if (finalized == null)
				{
					continue;
				}

				finalized.Stop(true, ParticleSystemStopBehavior.StopEmitting);
				_activeParticles.Add(new ParticleReturnData(finalized, true));
				_activeParticlesAmount++;
			}
			// Iterates backwards so RemoveAt never shifts an entry that has not yet been visited.
			for (int i = _activeParticlesAmount - 1; i >= 0; i--)
			{
				var activeParticle = _activeParticles[i];
				ParticleReturnData returnData = activeParticle;

				if (returnData.ParticleSystem == null)
				{
					_activeParticles.RemoveAt(i);
					_activeParticlesAmount--;
					Debug.LogWarning("[ParticleSystemPool] could not return ParticleSystem to pool as it has been destroyed.");
				}
				else if (!activeParticle.ParticleSystem.IsAlive())
				{
					_activeParticles.RemoveAt(i);
					_activeParticlesAmount--;

					if(returnData.ReturnOnComplete)
					{
						// The callback runs before Return, so it sees the system before storage
						// preparation.
						returnData.OnReturnToPool?.Invoke(returnData.ParticleSystem);
						Return(returnData.ParticleSystem);
					}
					else
					{
						// Not pushed back onto the stack: the caller keeps the instance, and only
						// emission and activity are reset.
						PrepareObjectForStorage(returnData.ParticleSystem);
					}
				}
			}
		}

	}

	/// <summary>
	/// Its empty Start skips preallocation, theme overrides and burst counts. The new play methods
	/// only hide the base ones when called through a ServerParticleSystemPool reference; through a
	/// ParticleSystemPool reference the base methods run.
	/// </summary>
	public class ServerParticleSystemPool : ParticleSystemPool
	{ 
		protected override void Start()
		{
		}

		protected override void PrepareObjectOnFirstInstantiation(ParticleSystem system)
		{
		}

		protected override void PrepareObjectForUse(ParticleSystem system)
		{
		}

		protected override void PrepareObjectForStorage(ParticleSystem system)
		{
		}

		public new void PlayOneShotWithInstance(ParticleSystem particle, bool interrupt, bool returnOnComplete, Vector3 position,
			Quaternion rotation, bool useLimit, LodLevel lodLevel = LodLevel.High, bool forcePlay = false, Action<ParticleSystem> onReturnToPool = null)
		{

		}

		public new void PlayOneShotWithInstance(ParticleSystem particle, bool interrupt, bool returnOnComplete, Vector3 position, Quaternion rotation,
			Transform parentForParticleLifetime, bool useLimit, bool isPositionLocal = false, bool isRotationLocal = false,
			LodLevel lodLevel = LodLevel.High, bool forcePlay = false, Action<ParticleSystem> onReturnToPool = null)
		{

		}

		public new void PlayOneShotAndReturn(Vector3 position, Quaternion rotation, LodLevel lodLevel = LodLevel.High, bool useLimit = true, bool forcePlay = false)
		{

		}
	}
}

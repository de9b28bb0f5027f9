/*
 * Makes one floor tile sink, bounce and vanish once it is stepped on, in step with every peer. On
 * the server, trigger hits go to the owning FloorFall_FloorController, which relays the tile index
 * to all peers. A client reacts only to its local player. Both routes end in OnPlatformSteppedOn,
 * which runs the fall once the game is playing. The fall swaps in a fadeable material and tweens
 * the visuals before deactivating the tile. Reset restores the saved material, property block and
 * position, then reactivates the tile.
 */
using System.Collections;
using System.Diagnostics;
using DG.Tweening;
using FG.Common;
using FG.Common.LODs;
using MIVAREX.Utility;
using UnityEngine;
using CoroutineUtils = Rennelor.Tools.Utils.CoroutineUtils;
using Debug = UnityEngine.Debug;

namespace Levels.FloorFall
{
	public class FloorFall_FallingPlatform : FGBehaviour
	{
		[SerializeField]
		private float _delay = 1f;

		private bool _hasTriggerStarted;

		[SerializeField]
		private MeshRenderer _meshRenderer;
		[SerializeField]
		private GameObject _visuals;
		[SerializeField]
		private Material _fadeableMat;
		private Color _fadeableMatColor;

		/// <summary>
		/// Local positions for the visuals: the first dip on landing, and the final drop before the
		/// fade.
		/// </summary>
		private readonly Vector3 _targetEntryPosition = new Vector3(0f, -0.35f, 0f);
		private readonly Vector3 _targetExitPosition = new Vector3(0f, -0.3f, 0f);

		[SerializeField]
		private OnTriggerEnterEvent[] _triggerEvents;

		[SerializeField]
		private Mesh[] _randomMesh;

		private Vector3 _originalLocation;
		private MaterialPropertyBlock _startingBlock = null;
		private Material _startingMaterial = null;

		[SerializeField]
		private ParticleSystemPool _tileBreakVfxPool;
		private ParticleSystemPool _tileBreakVfxPoolInstance;
		[SerializeField]
		private ParticleSystemPool _tileBurstVfxPool;
		private ParticleSystemPool _tileBurstVfxPoolInstance;
		/// <summary>
		/// Holds only the BounceAndDisable run, so that Reset can stop it.
		/// </summary>
		private Coroutine _coroutine = null;
		
		private int _tileIndex;
		private FloorFall_FloorController _floorController;

		private MaterialPropertyBlock _block;

		protected void Start()
		{
			_tileBreakVfxPoolInstance = Singleton<ObjectPoolManager>.Instance.GetPool<ParticleSystemPool>(_tileBreakVfxPool);
			_tileBurstVfxPoolInstance = Singleton<ObjectPoolManager>.Instance.GetPool<ParticleSystemPool>(_tileBurstVfxPool);

			// The controller is expected to have called SetData from its Awake by now. Without it,
			// server hits and explosions cannot reach the controller.
			GDbg.assert(_floorController != null, "[FloorFall_FallingPlatform] Ensure FallFloor Platform is properly serialized into a FloorController", this);

			if (_randomMesh != null && _randomMesh.Length != 0 && _visuals != null)
			{
				// Random.Range with ints excludes the upper bound, so any mesh can be picked: with
				// 3 meshes the index is 0, 1 or 2.
				_visuals.GetComponent<MeshFilter>().mesh = _randomMesh[UnityEngine.Random.Range(0, _randomMesh.Length)];
			}
			_block = new MaterialPropertyBlock();
			if (_visuals != null)
			{
				_originalLocation = _visuals.transform.localPosition;
			}
			else
			{
				GDbg.DebugLogError("[FloorFall_FallingPlatform] There is no _visual object defined on this object and it will not work!");
			}
		}

		public void SetData(FloorFall_FloorController floorController, int tileIndex)
		{
			_floorController = floorController;
			_tileIndex = tileIndex;
		}

		private void OnEnable()
		{
			if (_triggerEvents != null)
			{
				foreach(var triggerEnterEvent in _triggerEvents)
				{
					// Handlers are subscribed here and removed in OnDisable. A tile deactivated at
					// the end of its fall therefore ignores triggers until Reset turns it back on.
					triggerEnterEvent.OnTriggerEnterAction += OnTriggerEnter;
				}
			}
		}

		private void OnDisable()
		{
			if (_triggerEvents != null)
			{
				foreach(var triggerEnterEvent in _triggerEvents)
				{
					triggerEnterEvent.OnTriggerEnterAction -= OnTriggerEnter;
				}
			}
		}

		private void OnTriggerEnter(Collider collider)
		{
			if(GameState.IsGameServer)
			{
				HandleTriggerEnterServer(collider);
			}
			else
			{
				HandleTriggerEnterClient(collider);
			}
		}

		private void HandleTriggerEnterServer(Collider collider)
		{
			
			ObstacleInteraction interaction;
			// Objects whose ObstacleInteraction disables tile interaction never start a fall.
			if (ObstacleInteraction.TryGetObstacleInteraction(collider.gameObject, out interaction) && interaction.DisableFloorFallTileInteraction)
			{
				return;
			}

			if (GameState.IsPlayerOrRagdollCollider(collider) || collider.IsCarryObjectCollider(out _))
			{
				// We need to let the other clients know that this platform has been stepped on
				_floorController.ServerTriggerTileSteppedOn(_tileIndex);
			}
		}

		private void HandleTriggerEnterClient(Collider collider)
		{
			// de-duped by the platform tile
			FallGuysCharacterController character;
			// Only the local player's own hits start the fall directly on a client. Other hits
			// arrive through the controller's relayed call.
			if (GameState.IsPlayerOrRagdollCollider(collider, out character) && character.IsLocalPlayer)
			{
				OnPlatformSteppedOn();
			}
		}

		public void HandleExplosionDetected()
		{
			// Explosions take the same route as a step but skip the collider filters.
			if(GameState.IsGameServer)
			{
				_floorController.ServerTriggerTileSteppedOn(_tileIndex);
			}
			else
			{
				OnPlatformSteppedOn();
			}
		}

		public void OnPlatformSteppedOn()
		{
			// Once a fall has started, further steps are ignored until Reset clears the flag.
			if(!_hasTriggerStarted)
			{
				_hasTriggerStarted = true;
				StartCoroutine(TriggerPlatformWhenGameHasStarted());
			}
		}

		private IEnumerator TriggerPlatformWhenGameHasStarted()
		{
			// A tile stepped on before play begins waits, then falls as soon as the game is
			// playing.
			if(!GameState.IsGamePlaying)
			{
				var waitTillGameStarted = Rennelor.Tools.Utils.CoroutineUtils.WaitUntil(() => GameState.IsGamePlaying);
				yield return waitTillGameStarted;
			}

			_coroutine = StartCoroutine(BounceAndDisable());
			yield return _coroutine;
		}

		private IEnumerator BounceAndDisable()
		{
			Transform visualsTransform = _visuals.transform;

			AudioManager.PlayOneShot(AudioManager.EventMasterData.FloorFall, transform.position);

			_tileBreakVfxPoolInstance.PlayOneShotAndReturn(transform.position, transform.rotation, LodLevel.High);
			
			// Saves the current property block into _startingBlock for Reset. An empty block is
			// then applied so the fadeable material shows without overrides.
			_meshRenderer.GetPropertyBlock(_block);
			_startingBlock = new MaterialPropertyBlock();
			_meshRenderer.GetPropertyBlock(_startingBlock);
			_block.Clear();

			_meshRenderer.SetPropertyBlock(_block);

			_startingMaterial = _meshRenderer.sharedMaterial;
			_meshRenderer.sharedMaterial = _fadeableMat;
			_fadeableMatColor = _meshRenderer.sharedMaterial.GetColor("_TintColor");
			_meshRenderer.sharedMaterial.color = Color.white;

			try
			{
				// The shared fadeable material is set to white and blends back to its own tint
				// over twice the delay.
				_meshRenderer.sharedMaterial.DOBlendableColor(_fadeableMatColor, 2f * _delay);
			}
			catch (System.Exception e)
			{
				Debug.LogError($"[FloorFall_FallingPlatform] Tween DOBlendableColor Exception: {e}");
			}

			_originalLocation = visualsTransform.localPosition;
			try
			{
				visualsTransform.DOLocalMove(_targetEntryPosition, 0.2f * _delay);
			}
			catch (System.Exception e)
			{
				Debug.LogError($"[FloorFall_FallingPlatform] Tween DOLocalMove Exception: {e}");
			}

			// With _delay 1 the sequence is a 0.2 s dip, a 0.2 s bounce, a 0.2 s drop and a 0.1 s
			// fade, so the tile is gone 0.7 s after the fall starts.
			yield return CoroutineUtils.WaitForSeconds.Get(0.2f * _delay);

			// bounce back up
			try
			{
				visualsTransform.DOLocalMove(_originalLocation, 0.2f * _delay).SetEase(Ease.OutQuad);
			}
			catch (System.Exception e)
			{
				Debug.LogError($"[FloorFall_FallingPlatform] Tween DOLocalMove Exception: {e}");
			}

			yield return CoroutineUtils.WaitForSeconds.Get(0.2f * _delay);

			_tileBurstVfxPoolInstance.PlayOneShotAndReturn(CachedTransform.position, CachedTransform.rotation);

			try
			{
				_visuals.transform.DOLocalMove(_targetExitPosition, 0.2f * _delay).SetEase(Ease.InBounce);
			}
			catch (System.Exception e)
			{
				Debug.LogError($"[FloorFall_FallingPlatform] Tween DOLocalMove Exception: {e}");
			}

			yield return CoroutineUtils.WaitForSeconds.Get(0.2f * _delay);

#pragma warning disable UNT0007
			try
			{
				// Reading material gives this renderer its own copy, so the transparency fade
				// affects only this tile.
				_meshRenderer.material.DOFloat( 0, "_Transparency", 0.1f * _delay);
			}
			catch (System.Exception e)
			{
				Debug.LogError($"[FloorFall_FallingPlatform] Tween DOFade Exception:  {e}");
			}

			yield return CoroutineUtils.WaitForSeconds.Get(0.1f * _delay);
			CachedGameObject.SetActive(false);
		}

		public void Reset()
		{
			if(_coroutine != null)
			{
				StopCoroutine(_coroutine);
			}

			if(_meshRenderer != null)
			{
				if(_startingMaterial != null)
				{
					_meshRenderer.sharedMaterial = _startingMaterial;
				}

				if(_startingBlock != null)
				{
					_meshRenderer.SetPropertyBlock(_startingBlock);
				}
			}

			// _originalLocation was refreshed when the fall began, so the visuals return to where
			// that fall started.
			_visuals.transform.localPosition = _originalLocation;
			_hasTriggerStarted = false;
			CachedGameObject.SetActive(true);
		}
	}
}

/*
 * Keeps a basket's carryable items in step with a wanted count, placing item i at spawn point i of
 * the active spawn-point set. On the game server, items are spawned as network prefabs, and a
 * coroutine waits for the spawn callbacks or a time cap before setting up each item's
 * self-respawner. In the level editor, items come from a static per-carry-type pool or are
 * instantiated, and removed items go back into that pool. On the server, FixedUpdate also watches
 * a transform and, once it falls below a fixed height, destroys the spawned network objects and
 * the basket on every peer. On any other client, Awake disables the component.
 */
using FG.Common;
using FG.Common.Fraggle;
using FG.Common.LODs;
using FG.Common.Network;
using LiveOps.Challenges;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



namespace Levels.Obstacles
{
	/// <summary>
	/// Spawns a series of objects at designated SpawnPoints.
	/// Depends on COMMON_SelfRespawners below the parenting transforms.
	/// </summary>
	public class COMMON_SpawnBasket : RMIBehaviour
	{


		[SerializeField] private GameObject _prefabToSpawn = null;

		[SerializeField] private Transform _transformToMonitor = null;
		[Range(0, 3f)] [SerializeField] private int _itemCount = 0;
		[SerializeField] private SpawnPointsSet[] _spawnPointsSets = null;
		[SerializeField] private bool _useRespawnRelativePosition = true;

		[ReadOnly] [Space]
		[Header("Debug view only, do not change!")]
		[SerializeField] private List<GameObject> _spawnedItemGOs = null;

		/// <summary>
		/// Shared by every basket: one stack of inactive pooled items per carry type. Awake creates
		/// it only in the level editor, and the pool methods read it without a null check, so they
		/// depend on that. ClearPools empties it but leaves it allocated.
		/// </summary>
		private static Dictionary<CarryType, Stack<GameObject>> _carryObjectPool = null;
		private const float MaxServerSpawningTime = 3f;
		private const int MaxPoolSize = 6;
		/// <summary>
		/// Rigidbody of each spawned item. OnItemSpawned fills it, and DestroyItem_LevelEditor
		/// removes the entry before the item is pooled, so a reused pooled item can be added again
		/// without a duplicate-key exception.
		/// </summary>
		private Dictionary<GameObject, Rigidbody> _spawnedItemsRigidbodies = new Dictionary<GameObject, Rigidbody>();

		private Transform[] SpawnPointTransforms => _currentSpawnPointsSet.SpawnPointTransforms;

		private int _destroySelf;
		private float _destroyTriggerY = 0f;
		/// <summary>
		/// Number of spawn callbacks still expected from the current server spawn. OnItemSpawned
		/// counts it down and clears _serverSpawningItems when it reaches zero.
		/// </summary>
		private int _serverSpawningItemCount = 0;
		private bool _serverSpawningItems = false;
		private float _serverSpawningTime = 0f;
		private CarryType _currentCarryType;

		private SpawnPointsSet _currentSpawnPointsSet = null;
		private bool ShouldCheckOutOfBounds => GameState.IsGameServer && !Singleton<FraggleCommonManager>.Instance.IsUGCSceneActive();
		private MIVAREXNetObject _currentPrefabMIVAREXNetObject = null;

		public System.Action<Rigidbody> OnCarryObjectWithRigidbodySpawned;
		public System.Action<Rigidbody> OnCarryObjectWithRigidbodyDestroyed;

		#region MonoBehaviour

		protected override void RegisterRemoteMethods()
		{
			// InvokeMethodEverywhere uses the returned id to run DestroySelf on every peer once
			// the monitored transform falls out of bounds.
			_destroySelf = RegisterRemoteMethod("DestroySelf", typeof(Action));
		}

		protected override void Awake()
		{
			base.Awake();

			// Only the server and the level editor manage items. Anywhere else the component is
			// disabled, so FixedUpdate never runs.
			if (GameState.IsGameServer || Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
			{

				if (_transformToMonitor == null)
				{
					_transformToMonitor = this.transform; //stick basket to monitor if there's no manual input
				}

				if (_spawnPointsSets.Length == 0)
				{
					GDbg.DebugLogWarning("[COMMON_SpawnBasket] No SpawnPointsSets found. Spawned items from basket " + this.transform.name + " won't be able to respawn!");
				}
				else
				{
					// The first set is the default, and UpdateSpawnPointsSet may later switch to
					// the set matching a carry type. With no sets, _currentSpawnPointsSet stays
					// null and SpawnPointTransforms cannot be read.
					_currentSpawnPointsSet = _spawnPointsSets[0];
				}

				// Fixed height that DestroySelfAndItemsIfOutOfBounds compares with the monitored
				// transform's world Y.
				_destroyTriggerY = -37.5f;

				if(_prefabToSpawn != null)
                {
					// Cached because server spawning goes through this component, and
					// SpawnItemsToMatchItemCount refuses to spawn without it.
					_currentPrefabMIVAREXNetObject = _prefabToSpawn.GetComponent<MIVAREXNetObject>();
				}
				


				if (Singleton<FraggleCommonManager>.Instance.IsInLevelEditor && _carryObjectPool == null)
				{
					_carryObjectPool = new Dictionary<CarryType, Stack<GameObject>>();
				}
				
				// Re-applies respawn settings to any items already listed in the serialized
				// _spawnedItemGOs.
				UpdateAllItemRespawners();
			}
			else
			{
				this.enabled = false;
			}
		}

		/// <summary>
		/// Item i respawns at spawn point i of the current set, or at the basket itself when there
		/// are more items than points, and every other spawn point is registered as a fallback.
		/// With _useRespawnRelativePosition the offset is the parent's localPosition, otherwise
		/// zero. Items without a COMMON_SelfRespawner are skipped.
		/// </summary>
		private void UpdateAllItemRespawners()
        {
			for (int i = 0; i < _spawnedItemGOs.Count; i++)
            {
				Transform parentTransform = this.transform;

				if (i < SpawnPointTransforms.Length)
				{
					parentTransform = SpawnPointTransforms[i];
				}

				COMMON_SelfRespawner itemRespawner = _spawnedItemGOs[i].GetComponent<COMMON_SelfRespawner>();
				if (itemRespawner != null)
				{
					itemRespawner.SetRespawnTransformAndOffset(parentTransform,
						_useRespawnRelativePosition ? parentTransform.localPosition : Vector3.zero);
					// setup each transform as the respawn fallback so cyclical migrations are possible
					// setup the respawn offset
					itemRespawner.ClearFallbackTransforms();
					foreach (var transform in SpawnPointTransforms)
					{
						if (transform != parentTransform)
						{
							itemRespawner.AddRespawnFallbackTransform(transform);
						}
					}
				}
			}
        }

		/// <summary>
		/// Spawns or removes items until _spawnedItemGOs.Count equals _itemCount. Equal counts do
		/// nothing.
		/// </summary>
		private void AdjustSpawnObjectCountOnChange()
        {
			if (_itemCount > _spawnedItemGOs.Count)
			{
				SpawnItemsToMatchItemCount();
			}
			else if (_spawnedItemGOs.Count > _itemCount)
			{
				DestroyItemsToMatchItemCount();
			}
		}

		#endregion

		#region Spawning

		private void SpawnItemsToMatchItemCount()
		{
			if (_prefabToSpawn == null)
            {
				GDbg.DebugLogWarning("[COMMON_SpawnBasket][SpawnItems_Server] Can't spawn items on the Server, _prefabToSpawn is null.");
				return;
			}

			// Outside play mode nothing is spawned, and a server spawn already in progress is not
			// started a second time.
			if (!Application.isPlaying)
            {
				return;
            }

			if (GameState.IsGameServer)
            {
				if(_serverSpawningItems)
                {
					return;
                }
				if (_currentPrefabMIVAREXNetObject == null)
				{
					GDbg.DebugLogWarning("[COMMON_SpawnBasket][SpawnItems_Server] Can't spawn items on the Server, _currentPrefabMIVAREXNetObject is null.");
					return;
				}
				// let the server handle the spawning of the items
				StartCoroutine(SpawnItems_Server());
            }
			else if (Singleton<FraggleCommonManager>.Instance != null && Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
            {
				SpawnItems_LevelEditor();
			}
		}

		/// <summary>
		/// Requests one network spawn for each missing index that has a spawn point, then waits
		/// until OnItemSpawned has seen the expected number of callbacks or MaxServerSpawningTime
		/// has passed. Indices past the last spawn point are counted in _serverSpawningItemCount
		/// but not spawned, so in that case only the time cap ends the wait. Example: _itemCount 3,
		/// one item present and three points give a count of 2, and indices 1 and 2 are spawned.
		/// </summary>
		private IEnumerator SpawnItems_Server()
		{
			_serverSpawningItemCount = _itemCount - _spawnedItemGOs.Count;
			_serverSpawningTime = Time.time;
			_serverSpawningItems = true;
			for (int i = _spawnedItemGOs.Count; i < _itemCount; i++)
			{
				Transform itemParent = this.transform;

				if (i < SpawnPointTransforms.Length)
				{
					itemParent = SpawnPointTransforms[i];
					_currentPrefabMIVAREXNetObject.SpawnPrefab(itemParent.position, itemParent.rotation, Vector3.one, OnItemSpawned);
				}
			}

			//validated spawning on server
			yield return CoroutineUtils.WaitUntil(IsServerSpawningFinished);
			_serverSpawningItems = false;
			UpdateAllItemRespawners();
		}

		/// <summary>
		/// True once 3 seconds have passed since spawning began, or as soon as the last expected
		/// callback has cleared _serverSpawningItems.
		/// </summary>
		private bool IsServerSpawningFinished()
		{
			if (Time.time > _serverSpawningTime + MaxServerSpawningTime)
			{
				return true;
			}

			return !_serverSpawningItems;
		}

		/// <summary>
		/// Called both by the server spawn callback and by the level-editor path. The counter only
		/// changes while a server spawn is in progress. Items with a Rigidbody are announced
		/// through OnCarryObjectWithRigidbodySpawned and recorded for the matching destroyed event.
		/// </summary>
		private void OnItemSpawned(GameObject spawnedItemGO)
		{
			_spawnedItemGOs.Add(spawnedItemGO);
			if (_serverSpawningItems)
			{
				_serverSpawningItemCount--;

				_serverSpawningItems = _serverSpawningItemCount != 0;
			}

			var rb = spawnedItemGO.GetComponent<Rigidbody>();
			if (rb != null)
			{
				OnCarryObjectWithRigidbodySpawned?.Invoke(rb);
				_spawnedItemsRigidbodies.Add(spawnedItemGO, rb);
			}
		}

		/// <summary>
		/// Walks from the end so that removals from _spawnedItemGOs do not shift indices still to
		/// visit. Items at index _itemCount and above are pooled or destroyed, and nothing happens
		/// outside play mode.
		/// </summary>
		private void DestroyItemsToMatchItemCount()
		{
			for (int i = _spawnedItemGOs.Count - 1; i >= _itemCount; i--)
			{
				if (Application.isPlaying)
				{
					DestroyItem_LevelEditor(_spawnedItemGOs[i]);
				}
			}
		}

		// because SelfRespawners are based on SelfTidiers being disabled in LevelEditor, and that takes a frame to process
		private IEnumerator DestroyItemOnNextFrame(GameObject go)
		{
			yield return null;

			_spawnedItemGOs.Remove(go);
			DestroyImmediate(go);
		}
		#endregion

		#region Server Management 

		/// <summary>
		/// ShouldCheckOutOfBounds already requires the server, and it skips the check while
		/// IsUGCSceneActive reports true.
		/// </summary>
		private void FixedUpdate()
		{
			if (GameState.IsGameServer && ShouldCheckOutOfBounds)
			{
				DestroySelfAndItemsIfOutOfBounds();
			}
		}

		private void DestroySelfAndItemsIfOutOfBounds()
		{
			// Runs every physics step. Once the monitored Y drops below _destroyTriggerY, the
			// network objects are destroyed on the server first, then DestroySelf runs on every
			// peer.
			if (_transformToMonitor.position.y < _destroyTriggerY)
			{
				DestroyNetObjects();

				InvokeMethodEverywhere(_destroySelf);
			}
		}

		private void DestroySelf()
		{
			Destroy(this.gameObject);
		}

		private void DestroyNetObjects()
		{
			// Requests destruction of every MIVAREXNetObject under each spawn point of the current
			// set, which covers items still parented there. It then does the same for the
			// monitored transform's own net object, if it has one.
			for (int i = 0; i < _currentSpawnPointsSet.SpawnPointTransforms.Length; i++)
			{
				MIVAREXNetObject[] nodes = _currentSpawnPointsSet.SpawnPointTransforms[i].GetComponentsInChildren<MIVAREXNetObject>();
				foreach (MIVAREXNetObject node in nodes)
				{
					GameStateServerActioner.RequestDestroy(node);
				}
			}

			MIVAREXNetObject baskyObj = _transformToMonitor.GetComponent<MIVAREXNetObject>();
			if (baskyObj != null)
			{
				GameStateServerActioner.RequestDestroy(baskyObj);
			}
		}

		#endregion

		#region [Level Editor] Carry type control

		/// <summary>
		/// Switches to the first set whose CarryType matches. Items already spawned are reparented
		/// to the same index in the new set and snapped onto its points, so the new set needs at
		/// least as many points as there are items. With no match, the first set becomes current
		/// and no item is moved.
		/// </summary>
		private void UpdateSpawnPointsSet(CarryType carryType)
        {
			foreach(var spawnPointsSet in _spawnPointsSets)
			{
				if (spawnPointsSet.CarryType == carryType)
				{
					if (_currentSpawnPointsSet != spawnPointsSet && _spawnedItemGOs.Count > 0)
					{
						for (var i = 0; i < _spawnedItemGOs.Count; i++)
						{
							var spawnedItemTransform = _spawnedItemGOs[i].transform;
							var newSpawnPoint = spawnPointsSet.SpawnPointTransforms[i];
							spawnedItemTransform.parent = newSpawnPoint;
							spawnedItemTransform.localPosition = Vector3.zero;
							spawnedItemTransform.rotation = newSpawnPoint.rotation;
						}
                    }
					_currentSpawnPointsSet = spawnPointsSet;
					return;
				}
			}
			_currentSpawnPointsSet = _spawnPointsSets[0];
        }

		/// <summary>
		/// The same prefab does nothing. Existing items are cleared before _currentCarryType
		/// changes, so they go back to the old type's pool. The set is then switched and the count
		/// refilled from the new type's pool or with fresh instances, and finally every item is
		/// snapped onto its parent's origin.
		/// </summary>
		public void ChangeSpawningCarryType(GameObject carryObject, CarryType carryType)
        {
			if (_prefabToSpawn == carryObject)
			{
				return;
			}

			DestroyAllItems_LevelEditor();
			_prefabToSpawn = carryObject;
			_currentCarryType = carryType;
			_currentPrefabMIVAREXNetObject = _prefabToSpawn.GetComponent<MIVAREXNetObject>();
			UpdateSpawnPointsSet(carryType);
			AdjustSpawnObjectCountOnChange();
			foreach (GameObject go in _spawnedItemGOs)
			{
				go.transform.localPosition = Vector3.zero;
			}			
		}

		/// <summary>
		/// The early return compares against the spawned count, not _itemCount, so a request
		/// matching what already exists leaves _itemCount unchanged.
		/// </summary>
		public void ChangeCarrySpawnQuantity(int carryNumber)
		{
			if (_spawnedItemGOs.Count == carryNumber)
			{
				return;
			}
			
			_itemCount = carryNumber;
			AdjustSpawnObjectCountOnChange();
		}

		#endregion

		#region [Level Editor] Carry object pooling
		/// <summary>
		/// Fills indices from the current count up to _itemCount and stops at the last spawn point,
		/// so at most SpawnPointTransforms.Length items exist. Pooled objects are reactivated and
		/// reset onto the spawn point; otherwise the prefab is instantiated as its child.
		/// </summary>
		private void SpawnItems_LevelEditor()
		{
			for (int i = _spawnedItemGOs.Count; i < _itemCount; i++)
			{
				GameObject go;
				if (i >= SpawnPointTransforms.Length)
				{
					// no more transform available to spawn this item on
					break;
				}

				var spawnTransform = SpawnPointTransforms[i];
				if (TryGetCarryObjectFromPool(_currentCarryType, out go))
				{
					go.SetActive(true);
					var goT = go.transform;
					goT.parent = spawnTransform;
					goT.localPosition = Vector3.zero;
					goT.localRotation = Quaternion.identity;
					// Restores the prefab's local scale, since the pooled object was detached to
					// the root and may still carry the world scale of an earlier spawn point.
					goT.localScale = _prefabToSpawn.transform.localScale;
				}
				else
				{
					go = Instantiate(_prefabToSpawn, spawnTransform);
				}

				OnItemSpawned(go);
			}

			UpdateAllItemRespawners();
		}

		private bool TryGetCarryObjectFromPool(CarryType type, out GameObject carryObjectGO)
		{
			carryObjectGO = null;
            Stack<GameObject> pool;
			// False when the carry type has no stack yet, when its entry is null, or when the
			// stack is empty. Otherwise it pops the most recently returned object.
			if (!_carryObjectPool.TryGetValue(type, out pool) || pool == null)
			{
				return false;
			}

			if(pool.Count == 0)
            {
				return false;
            }

			carryObjectGO = pool.Pop();
			return true;
		}

		/// <summary>
		/// Pools under the current carry type, whichever prefab the item came from. A full stack of
		/// MaxPoolSize (6) rejects the item, and the caller then destroys it. A missing stack is
		/// created with the item in it.
		/// </summary>
		private bool TryReturnCarryObjectToPool(GameObject carryObject)
		{
			Stack<GameObject> pool;
			if (_carryObjectPool.TryGetValue(_currentCarryType, out pool))
			{
				if (pool.Count < MaxPoolSize)
				{
					DoReturnCarryObjectToPool(carryObject, pool);

					return true;
				}
				else
				{
					return false;
				}
			}

			pool = new Stack<GameObject>(MaxPoolSize);
			DoReturnCarryObjectToPool(carryObject, pool);
			_carryObjectPool.Add(_currentCarryType, pool);

			return true;
		}

		/// <summary>
		/// Deactivates the item, detaches it to the scene root and drops it from _spawnedItemGOs,
		/// so it no longer counts as spawned.
		/// </summary>
		private void DoReturnCarryObjectToPool(GameObject carryObject, Stack<GameObject> pool)
		{
			carryObject.SetActive(false);

			carryObject.transform.parent = null;
			pool.Push(carryObject);
			_spawnedItemGOs.Remove(carryObject);
		}

		public void DestroyAllItems_LevelEditor()
		{
			// Iterates backwards because each call removes its item from _spawnedItemGOs.
			for (var i = _spawnedItemGOs.Count - 1; i >= 0; i--)
			{
				DestroyItem_LevelEditor(_spawnedItemGOs[i]);
			}
		}

		/// <summary>
		/// Unregisters the Rigidbody, then pools the item or destroys it immediately, then raises
		/// OnCarryObjectWithRigidbodyDestroyed. The event argument is null when no Rigidbody was
		/// recorded for the item.
		/// </summary>
		private void DestroyItem_LevelEditor(GameObject go)
		{
			Rigidbody rigidbody;
			if (_spawnedItemsRigidbodies.TryGetValue(go, out rigidbody))
			{
				_spawnedItemsRigidbodies.Remove(go);
			}

			if (!TryReturnCarryObjectToPool(go))
			{
				_spawnedItemGOs.Remove(go);
				DestroyImmediate(go);
			}

			OnCarryObjectWithRigidbodyDestroyed?.Invoke(rigidbody);
		}
		#endregion

		#region [Level Editor] Carry object pooling static

		/// <summary>
		/// Destroys every pooled object across all carry types and empties the shared dictionary,
		/// which stays allocated for later use.
		/// </summary>
		public static void ClearPools()
        {
			if(_carryObjectPool != null)
            {
				var poolsCollection = _carryObjectPool.Values;
				foreach (var pool in poolsCollection)
                {
					foreach (var item in pool)
                    {
						Destroy(item);
                    }
				}
				_carryObjectPool.Clear();
            }
        }
        #endregion
    }
}

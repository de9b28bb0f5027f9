/*
 * Holds serialized lists of objects and components to strip from a hierarchy, and holds back the
 * LOD controllers under it until the stripping is done. Awake gathers the level editor objects and
 * LOD controllers below it, switches those controllers to delayed setup, subscribes to the
 * obstacle-converted event and registers itself with the component destroyer. When DestroyAll runs
 * as a coroutine, it destroys the listed components at once and queues the listed game objects for
 * destruction. It then waits for the end of the frame, lets the LOD controllers set up again and
 * finally removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using Events;
using FG.Common.LODs;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Integration;

public class FraggleDestroyables : MonoBehaviour
{
	[Header("Do not modify manually. Use Albenia/Update And Verify Destroyables.")]
	[ReadOnly]
	[SerializeField]
	private List<GameObject> _gameObjectsToDestroy;
	[ReadOnly]
	[SerializeField]
	private List<Component> _componentsToDestroy;

	/// <summary>
	/// A set, so controllers found again on later rescans are added only once.
	/// </summary>
	private HashSet<LodController> _lodControllers = null;
	private LevelEditorActiveObjectCommonBase[] _levelEditorObjects = null;

	private EventSystem.Handle? _handleObstacleConvertedEvent = null;

	private void Awake()
	{
		_levelEditorObjects = GetComponentsInChildren<LevelEditorActiveObjectCommonBase>(true);
		_lodControllers = new HashSet<LodController>(GetComponentsInChildren<LodController>(true));

		PauseSetupLodControllers(true);

		_handleObstacleConvertedEvent = Broadcaster.Instance.Register<FraggleToGameObstacleConvertor.FraggleObstacleConvertedEvent>(HandleObstacleConvertedEvent);
		ComponentDestroyer.Instance.AddFraggleDestroyable(this);
	}

	private void OnDestroy()
	{
		Broadcaster.Instance.Deregister(_handleObstacleConvertedEvent);
	}

	/// <summary>
	/// Reacts only when the converted obstacle is one of the level editor objects found in Awake,
	/// matched by instance ID. It then rescans the children for LOD controllers not seen before,
	/// adds them and pauses them, so controllers on respawned objects also wait for DestroyAll.
	/// </summary>
	private void HandleObstacleConvertedEvent(FraggleToGameObstacleConvertor.FraggleObstacleConvertedEvent evt)
	{
		// Do we care about this obstacle instance?
		if( _levelEditorObjects != null)
		{
			int instanceID = evt.Obstacle.GetInstanceID();
			for( int i = 0; i < _levelEditorObjects.Length; ++i)
			{
				if (_levelEditorObjects[i].GetInstanceID() == instanceID)
				{
					// Did we respawn an object with LODs?
					LodController[] lodControllers = GetComponentsInChildren<LodController>(true);
					for( int li = 0; li < lodControllers.Length; ++li)
					{
						LodController lodController = lodControllers[li];
						if (_lodControllers.Contains(lodController) == false)
						{
							_lodControllers.Add(lodController);
							PauseSetupLodController(lodController, true);
						}
					}
					// One match is enough, because the rescan already covers the whole hierarchy.
					break;
				}
			}
		}
	}

	public IEnumerator DestroyAll()
	{
		DestroyComponents();
		DestroyGameObjects();

		// Unpausing waits for the end of the frame, so the deferred Destroy calls on game objects
		// have run before LOD setup rearranges the hierarchy.
		yield return new WaitForEndOfFrame();

		PauseSetupLodControllers(false);

		Destroy(this);
	}

	private void DestroyComponents()
	{
		if (_componentsToDestroy != null)
		{
			for (int i = 0, count = _componentsToDestroy.Count; i < count; ++i)
			{
				Component component = _componentsToDestroy[i];
				// Entries that are missing or already destroyed are skipped.
				if (component != null && component.Equals(null) == false)
				{
					// With allowDestroyingAssets set to true, the component is removed at once,
					// before the game objects are queued for deferred destruction.
					DestroyImmediate(component, true);
				}
			}
		}
	}

	private void DestroyGameObjects()
	{
		if (_gameObjectsToDestroy == null || _gameObjectsToDestroy.Count == 0)
		{
			return;
		}

		DestroyObjects(_gameObjectsToDestroy);
	}

	private void DestroyObjects<T>(List<T> objectsToDestroy) where T : Object
	{
		// Walks backwards and then clears the list, so a second call to DestroyGameObjects returns
		// early.
		for (int i = objectsToDestroy.Count - 1; i >= 0; i--)
		{
			T objectToDestroy = objectsToDestroy[i];
			if (objectToDestroy != null)
			{
				Destroy(objectToDestroy);
			}
		}
		objectsToDestroy.Clear();
		objectsToDestroy = null;
	}

	private void PauseSetupLodControllers(bool pause)
	{
		if (_lodControllers != null)
		{
			foreach (LodController lodController in _lodControllers)
			{
				PauseSetupLodController(lodController, pause);
			}
		}
	}

	private void PauseSetupLodController(LodController lodController, bool pause)
	{
		// Pause LOD setup when this component exists so we are able to safely modify the hierarchy when setting up the destroyables, 
		// because as soon as the LOD setup is called the hierarchy is rearranged and possibly the root object order messing with the
		// parsing.
		lodController.UseDelayedSetup = pause;
	}
}

/*
 * Switches the sibling PrecipitationManager and GridHandler on while a winter skybox exists, and
 * off after it is destroyed, by listening for the skybox spawn and destroy broadcasts.
 */
using UnityEngine;
using Albenia.Framework;
using FG.Common;

/// <summary>
/// RequireComponent keeps both components on this object, so the GetComponent calls in Start can
/// find them.
/// </summary>
[RequireComponent(typeof(PrecipitationManager), typeof(GridHandler))]
public class PrecipitationManagerPlayer : MonoBehaviour
{
	private PrecipitationManager _precipitationManager;
	private GridHandler _gridHandler;

	private void Start()
	{
		_precipitationManager = GetComponent<PrecipitationManager>();
		_gridHandler = GetComponent<GridHandler>();

		// Registration comes after caching, because the handlers use both fields.
		Events.Broadcaster.Instance.Register<WinterSkyboxSpawnDestroyBroadcast.WinterSkyboxSpawnedEvent>(OnWinterBackgroundSpawned);
		Events.Broadcaster.Instance.Register<WinterSkyboxSpawnDestroyBroadcast.WinterSkyboxDestroyedEvent>(OnWinterBackgroundDestroyed);
	}

	private void OnWinterBackgroundSpawned(WinterSkyboxSpawnDestroyBroadcast.WinterSkyboxSpawnedEvent evt)
	{
		// When Winter background is spawned, enable the additional Winter things
		_gridHandler.enabled = true;
		_precipitationManager.enabled = true;
	}

	private void OnWinterBackgroundDestroyed(WinterSkyboxSpawnDestroyBroadcast.WinterSkyboxDestroyedEvent evt)
	{
		// When Winter background is destroyed, disable the additional Winter things
		_gridHandler.enabled = false;
		_precipitationManager.enabled = false;
	}

	private void OnDestroy()
	{
		// Removes both handlers, so later skybox events do not reach this destroyed component.
		Events.Broadcaster.Instance.Deregister<WinterSkyboxSpawnDestroyBroadcast.WinterSkyboxSpawnedEvent>(OnWinterBackgroundSpawned);
		Events.Broadcaster.Instance.Deregister<WinterSkyboxSpawnDestroyBroadcast.WinterSkyboxDestroyedEvent>(OnWinterBackgroundDestroyed);
	}
}

/*
 * Coroutine that swaps network prefabs for a scene. It unloads every prefab set except the shared
 * one, loads the scene's set and then the shared set, and hands all loaded prefabs to the net
 * object manager.
 */
using System.Collections;
using UnityEngine;

namespace FG.Common
{
	public class SceneUtils : MonoBehaviour
	{
		public static IEnumerator RefreshNetworkPrefabs(string sceneToLoad, CommonConfig commonConfig, MIVAREXNetObjectManager netObjectManager)
		{
			commonConfig.UnloadAllNetworkPrefabs(new System.Collections.Generic.HashSet<string>(){ "FallGuy_Shared" });
			yield return commonConfig.LoadNetworkPrefabs(sceneToLoad);
			yield return commonConfig.LoadNetworkPrefabs("FallGuy_Shared");
			netObjectManager.SetNetworkedObjectPrefabs(commonConfig.GetAllLoadedNetworkPrefabs());
		}
	}
}

/*
 * Builds a list of scene names from a base scene plus numbered variant scenes, and loads them
 * together. The first scene is loaded on its own and the rest are added to it, and the optional
 * callback runs once every load has finished. Pending operations are kept in a shared list that is
 * cleared after each wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class MultipleSceneLoader
{
    private List<UnityEngine.AsyncOperation> _sceneLoadOps = new List<UnityEngine.AsyncOperation>(255);

    public static string[] GetScenesToLoad(string baseScene, byte[] variants)
    { 
        // NB - Base scene first, then one "{baseScene}{index}-{variant}" scene per variant, e.g. "exitmarkers" -> "exitmarkers0-2"
        // Load base, then load variants additively

        string[] sceneNames = new string[variants.Length + 1];
        sceneNames[0] = baseScene;
        for (int i = 0; i < variants.Length; ++i)
        {
            // For example, base "arena" with variants {2, 0} gives "arena", "arena0-2" and
            // "arena1-0": the position comes before the dash and the variant value after it.
            sceneNames[i + 1] = $"{baseScene}{i}-{variants[i]}";
        }

        return sceneNames;
    }

    public IEnumerator LoadScenesAsync(string[] sceneNames, System.Action onScenesLoaded = null)
    {
        // The first name loads in single mode and replaces the loaded scenes. All loads are
        // started before any wait, so they run at the same time. sceneNames must hold at least one
        // entry.
        _sceneLoadOps.Add(SceneManager.LoadSceneAsync(sceneNames[0]));
        for (int i = 1; i < sceneNames.Length; ++i)
        {
            _sceneLoadOps.Add(SceneManager.LoadSceneAsync(sceneNames[i], LoadSceneMode.Additive));
        }

        yield return WaitForScenesToLoad(onScenesLoaded);
    }

    private IEnumerator WaitForScenesToLoad(System.Action onScenesLoaded)
    {
        for (int i = 0; i < _sceneLoadOps.Count; ++i)
        {
            // Yielding an AsyncOperation inside a coroutine waits until it completes. The ops are
            // awaited in the order they started.
            yield return _sceneLoadOps[i];
        }

        _sceneLoadOps.Clear();
        onScenesLoaded?.Invoke();
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using FG.Common.Loadables;
using UnityEngine;
using UnityEngine.Assertions;

[CreateAssetMenu]
public class LoadingScreenAssetsSO : ScriptableObject
{
    [SerializeField]
    private List<string> _loadingScreenAssetNames = new();

    public List<string> LoadingScreenAssetNames => _loadingScreenAssetNames;

    public int Count => _loadingScreenAssetNames.Count;

    /// <summary>
    /// Out-of-range indices do nothing, and assignment is then never called.
    /// </summary>
    public void GetLoadingScreenSpriteSafe(int index, UnityEngine.Object owner, Action<Sprite> assignment = null)
    {
        if (index < 0 || index >= Count) return; //not a valid index

        var assetName = _loadingScreenAssetNames[index];
        CoroutineRunner.Instance.StartCoroutine(LoadSprite(assetName, sprite =>
        {
            // If the owner was destroyed during loading, the asset is released instead of
            // assigned.
            if (owner != null)
                assignment?.Invoke(sprite);
            else
                AddressableAssetManager.Instance.Release(assetName);
        }));
    }

    private IEnumerator LoadSprite(string spriteName, Action<Sprite> assignment)
    {
        yield return AddressableAssetManager.Instance.LoadAssetAsync(spriteName, assignment);
    }
    
    /// <summary>
    /// Gets a loading screen sprite, compares based on file name without extension specifically
    /// </summary>
    /// <param name="loadingScreenName">The name of the loading screen file name without the extension name</param>
    /// <param name="owner">The object that owns the loading screen sprite</param>
    /// <param name="assignment">The delegate to assign the sprite to</param>
    /// <param name="fallback">The fallback sprite if the name isn't found in the SO</param>
    public void GetLoadingScreenSpriteSafe(string loadingScreenName, UnityEngine.Object owner, Action<Sprite> assignment = null, Sprite fallback = null)
    {
        // Only an exact, case-sensitive match counts. Blank entries are skipped.
        string spriteName = null;
        foreach (var s in _loadingScreenAssetNames)
        {
            if(string.IsNullOrWhiteSpace(s)) continue;
            if (s == loadingScreenName)
            {
                spriteName = s;
                break;
            }
        }

        // A destroyed or null owner gets nothing, not even the fallback.
        if (owner == null) return;
        if (spriteName == null)
        {
            assignment?.Invoke(fallback);
            return;
        }

        CoroutineRunner.Instance.StartCoroutine(LoadSprite(spriteName, sprite =>
        {
            if (owner != null)
                assignment?.Invoke(sprite);
            else
                AddressableAssetManager.Instance.Release(spriteName);
        }));
    }
}

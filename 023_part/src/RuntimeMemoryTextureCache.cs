/*
 * Keeps textures in memory by id, along with a list of ids no requester uses, ordered from the
 * earliest marked. Saving, removing and marking all call CheckToUnloadUnusedTextures. It evicts
 * from the front of that list while the total exceeds MaxCachedTextureCount, then while the list
 * itself exceeds MaxUnusedTextureCount. Only listed textures are evicted, so textures in use can
 * keep the total above its limit. Reading a texture takes its id off the list, and every texture
 * that is removed, replaced or disposed is destroyed with DestroyImmediate.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;

public class RuntimeMemoryTextureCache :
    ITextureCache
{
    private readonly Dictionary<string, UnityEngine.Texture2D> _textureCache;
    private readonly List<string> _notUsedTextures;

    public int CachedTextureCount => _textureCache.Count;

    IDictionary<string, UnityEngine.Texture2D> ITextureCache.
        TextureCacheData =>
        _textureCache;

    public IReadOnlyList<string> NotUsedTextures => _notUsedTextures;

    /// <summary>
    /// Settable at run time, as the debug window does; new limits take effect at the next eviction
    /// check.
    /// </summary>
    public TextureCacheSettings Settings { get; set; }

    public RuntimeMemoryTextureCache([NotNull] TextureCacheSettings settings)
    {
        if (settings == null)
        {
            throw new ArgumentNullException(nameof(settings));
        }

        _textureCache = new Dictionary<string, UnityEngine.Texture2D>();
        _notUsedTextures = new List<string>();
        Settings = settings;
    }

    public void SaveToCache(
        [NotNull] string textureId,
        [NotNull] UnityEngine.Texture2D texture)
    {
        // Replacing an id with a different texture destroys the old one, while saving the same
        // texture again keeps it. An id already on the unused list stays there.
        if (_textureCache.TryGetValue(textureId,
            out var cachedTexture) &&
            cachedTexture != texture)
        {
            UnityEngine.Object.
                DestroyImmediate(cachedTexture);
            _textureCache.Remove(textureId);
        }

        _textureCache[textureId] =
            texture;

        LogCacheDetails();
        CheckToUnloadUnusedTextures();
    }

    public void RemoveFromCache([NotNull] string textureId)
    {
        if (_textureCache.TryGetValue(textureId,
            out var cachedTexture))
        {
            UnityEngine.Object.DestroyImmediate(
                cachedTexture);
            _textureCache.Remove(textureId);
        }

        // Also runs for ids missing from the dictionary, clearing them from the list.
        _notUsedTextures.Remove(textureId);

        LogCacheDetails();
        CheckToUnloadUnusedTextures();
    }

    public void MarkTextureAsUnused(string textureId)
    {
        if (!_textureCache.ContainsKey(textureId))
        {
            return;
        }

        if (_notUsedTextures.Contains(textureId))
        {
            return;
        }

        // Appended at the end, so the earliest marked texture is evicted first.
        _notUsedTextures.Add(textureId);
        LogCacheDetails();
        CheckToUnloadUnusedTextures();
    }

    /// <summary>
    /// Unload unused textures based on settings
    /// </summary>
    private void CheckToUnloadUnusedTextures()
    {
        // The loop also stops when the list empties, even if the total is still over the limit.
        // Example: with a limit of 2, textures A, B and C cached and list [A], A is evicted and
        // the loop ends at a total of 2.
        while (_notUsedTextures.Count > 0 &&
            CachedTextureCount >
            Settings.MaxCachedTextureCount)
        {
            var target =
                _notUsedTextures[0];
            _notUsedTextures.
                Remove(target);
            // The target is taken off the list before RemoveFromCache, which runs this check again
            // recursively.
            RemoveFromCache(target);
        }

        // Example: MaxUnusedTextureCount 1 with list [A, B] evicts A.
        while (_notUsedTextures.Count > 0 &&
            _notUsedTextures.Count >
            Settings.MaxUnusedTextureCount)
        {
            var target =
                _notUsedTextures[0];
            _notUsedTextures.
                Remove(target);
            RemoveFromCache(target);
        }

        LogCacheDetails();
    }

    public void PurgeUnusedTextures()
    {
        // RemoveFromCache re-enters CheckToUnloadUnusedTextures, which can remove items from this
        // list, so a copy of it is enumerated.
        foreach (var target
            in _notUsedTextures.ToArray())
        {
            RemoveFromCache(target);
        }

        _notUsedTextures.Clear();

        LogCacheDetails();
    }

    public bool TryGetFromCache(
        [NotNull] string textureId,
        out UnityEngine.Texture2D result)
    {
        var resultFound =
            _textureCache.TryGetValue(textureId, out result);

        // A hit takes the id off the unused list, which protects a texture that is being used
        // again from eviction.
        if (resultFound &&
            _notUsedTextures.Contains(textureId))
        {
            _notUsedTextures.Remove(textureId);
        }

        return resultFound;
    }

    public void Dispose()
    {
        foreach (var cachedTexture
            in _textureCache)
        {
            UnityEngine.Object.DestroyImmediate(
                cachedTexture.Value);
        }

        _textureCache.Clear();

        LogCacheDetails();
    }

    private void LogCacheDetails(
        [CallerMemberName] string methodName = "")
    {
        // Logs only when the global flag is on; CallerMemberName fills methodName with the calling
        // member's name.
        if (!FGDebug.GlobalDebug.
            DebugEnableTextureCacheLogs)
        {
            return;
        }

        var cacheDetails = string.Empty;
        cacheDetails +=
            $"{nameof(RuntimeMemoryTextureCache)} details from {methodName}:";
        cacheDetails +=
            $" {nameof(Settings.MaxCachedTextureCount)} {Settings.MaxCachedTextureCount}";
        cacheDetails +=
            $", {nameof(Settings.MaxUnusedTextureCount)} {Settings.MaxUnusedTextureCount}";
        cacheDetails +=
            $", {nameof(_textureCache)} {_textureCache.Count}";
        cacheDetails +=
            $", {nameof(_notUsedTextures)} {_notUsedTextures.Count}";
        cacheDetails +=
            $"\n {UnityEngine.StackTraceUtility.ExtractStackTrace()}";
        UnityEngine.Debug.Log(cacheDetails);
    }
}

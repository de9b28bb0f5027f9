using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

/// <summary>
/// Cache for non heavy textures like UI etc.
/// </summary>
public interface ITextureCache :
    IDisposable
{
    int CachedTextureCount { get; }
    IReadOnlyList<string> NotUsedTextures { get; }

    /// <summary>
    /// Exposes the live dictionary for debug display, keyed by id; not for use from outside.
    /// </summary>
    internal IDictionary<string, Texture2D>
        TextureCacheData { get; }

    /// <summary>
    /// Save the texture to cache
    /// </summary>
    /// <param name="textureId">Texture identifier to use, most likely the fetch url</param>

    /// <param name="texture">Texture to save into cache</param>
    void SaveToCache([NotNull] string textureId,
        [NotNull] Texture2D texture);

    /// <summary>
    /// Mark the cached texture as unused to be considered for unloading
    /// </summary>

    /// <param name="textureId">Id of the texture</param>
    void MarkTextureAsUnused(
        [NotNull] string textureId);

    /// <summary>
    /// Purge all textures which are marked as unused
    /// </summary>
    void PurgeUnusedTextures();

    /// <summary>
    /// Try to get texture from cache
    /// </summary>
    /// <param name="textureId">Texture identifier, most likely the fetch url</param>
    /// <param name="result">Result from cache, null if not found</param>
    bool TryGetFromCache(
        [NotNull] string textureId,
        out Texture2D result);
}

/*
 * Draws an IMGUI window for inspecting a RemoteImagesManager, toggled with F9. The manager
 * forwards its Update to HandleInput and its OnGUI to DrawDebugWindow. The window shows the cache
 * limits with sliders that write straight into the cache's Settings. It also lists URLs being
 * downloaded and cached textures, each with its handle count, followed by the list of unused
 * textures.
 */
using System;
using UnityEngine;

public class RemoteImagesManagerOnGUIDebug
{
    private readonly RemoteImagesManager _manager;
    private bool _enabled;

    private Rect _windowRect =
        new(20f,
            20f,
            700f,
            700f);
    private readonly int _windowId;

    public RemoteImagesManagerOnGUIDebug(RemoteImagesManager manager)
    {
        _manager = manager;
        // A random id makes a clash with other GUI.Window ids unlikely.
        _windowId = Guid.NewGuid().GetHashCode();
    }

    public void HandleInput()
    {
        if (Input.GetKeyDown(KeyCode.F9))
        {
            _enabled = !_enabled;
        }
    }

    public void DrawDebugWindow()
    {
        if (!_enabled)
        {
            return;
        }

        // GUI.Window returns the rect after any dragging, so storing it keeps the window's
        // position between frames.
        _windowRect =
            GUI.Window(
                _windowId,
                _windowRect,
                DrawWindow,
                $"Remote Images Manager");
    }

    private void DrawWindow(int id)
    {
        DebugCacheSettings();
        GUILayout.Label($"Downloads In Progress ({_manager.DownloadsInProgressCount})");
        foreach (var url in _manager.DownloadsInProgress)
        {
            _manager.Handles.TryGetValue(url,
                out var urlHandles);

            // A download whose URL has no handle entry shows zero references.
            var handlesCount = urlHandles?.Count ?? 0;
            GUILayout.Label($"> {url} - References: {handlesCount}");
        }
        DebugCache();
        // A rect far larger than the window makes the whole window a drag area.
        GUI.DragWindow(new Rect(0, 0, 10000, 10000));
    }

    private void DebugCacheSettings()
    {
        if (_manager.TextureCache is
            RuntimeMemoryTextureCache
            runtimeCache)
        {
            GUILayout.Label(
$"{nameof(TextureCacheSettings.MaxCachedTextureCount)}: {runtimeCache.Settings.MaxCachedTextureCount}");
            // The float slider value is truncated to int, so 12.7 becomes 12; the sliders range
            // from 0 to 64.
            runtimeCache.Settings.MaxCachedTextureCount =
                (int)GUILayout.HorizontalSlider(
                    runtimeCache.Settings.MaxCachedTextureCount,
                    0,
                    64);

            GUILayout.Label(
$"{nameof(TextureCacheSettings.MaxUnusedTextureCount)}: {runtimeCache.Settings.MaxUnusedTextureCount}");
            runtimeCache.Settings.MaxUnusedTextureCount =
                (int)GUILayout.HorizontalSlider(
                    runtimeCache.Settings.MaxUnusedTextureCount,
                    0,
                    64);
        }
    }

    private void DebugCache()
    {
        var textureCache = _manager.TextureCache;
        GUILayout.Label($"Cached Textures ({textureCache.CachedTextureCount})");
        // TextureCacheData is the internal interface member, read here to list the cached ids.
        foreach (var cachedTexture
            in textureCache.TextureCacheData)
        {
            var textureUrl = cachedTexture.Key;

            var referencesCount = 0;

            // Get how many references that uses
            if (_manager.Handles.TryGetValue(textureUrl,
                out var urlReferences))
            {
                referencesCount = urlReferences.Count;
            }

            GUILayout.Label($"> {textureUrl} ({referencesCount})");
        }

        GUILayout.Label($"Not used textures ({textureCache.NotUsedTextures.Count})");
        foreach (var notUsedTexture
            in textureCache.NotUsedTextures)
        {
            GUILayout.Label($"> {notUsedTexture}");
        }
    }
}

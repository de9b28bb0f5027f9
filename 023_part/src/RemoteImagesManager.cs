/*
 * Serves textures by URL to many requesters, with at most one download per URL running at a time,
 * and keeps the results in a RuntimeMemoryTextureCache. GetTexture records a Handle per request in
 * _handles. It then answers from the cache at once, or starts a DownloadTexture coroutine unless
 * one for that URL is already running. When the download ends, every handle still registered for
 * the URL gets the texture or null. DeregisterHandle drops a handle, and when a URL has none left
 * the cache marks its texture unused so the cache limits can evict it. One instance is kept across
 * scenes, found or created on first access.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Loads remote images with browser-like cache enabled for loaded images, with few times used
/// images
/// </summary>
public class RemoteImagesManager :
    MonoBehaviour
{
    private static RemoteImagesManager _instance;

    private RemoteImagesManagerOnGUIDebug _debug;

    /// <summary>
    /// Handles related to download or download is pending
    /// </summary>
    private readonly Dictionary<string, HashSet<Handle>>
        _handles =
            new();

    /// <summary>
    /// Containes url that is currently downloading
    /// </summary>
    private readonly HashSet<string> _downloadsInProgress =
        new();

    internal IReadOnlyDictionary<string, HashSet<Handle>
    >
        Handles =>
        _handles;

    public IReadOnlyCollection<string> DownloadsInProgress =>
        _downloadsInProgress;

    public ITextureCache TextureCache =>
        _textureCache;

    /// <summary>
    /// Cache for texture resources
    /// </summary>
    private readonly ITextureCache _textureCache =
        new RuntimeMemoryTextureCache(
            new CMSTextureCacheSettings());

    public bool IsDownloading =>
        _downloadsInProgress.Count > 0;

    public int DownloadsInProgressCount =>
        _downloadsInProgress.Count;

    /// <summary>
    /// After quit, returns whatever instance exists, possibly null, instead of searching for or
    /// creating one.
    /// </summary>
    public static RemoteImagesManager Instance
    {
        get
        {
            if (_applicationQuit)
            {
                return _instance;
            }

            if (_instance == null)
            {
                _instance =
                    FindObjectOfType<RemoteImagesManager>();
            }

            if (_instance == null)
            {
                var remoteImagesManagerGameObject =
                    new GameObject(
                        nameof(RemoteImagesManager));
                // AddComponent runs Awake, which also assigns _instance and creates the debug
                // helper.
                _instance =
                    remoteImagesManagerGameObject.
                        AddComponent<RemoteImagesManager>();
            }

            return _instance;
        }
    }

    public static bool HasInstance =>
        _instance != null;

    public static void TryInit()
    {
        _ = Instance;
    }

    public void Awake()
    {
        if (_instance != null &&
            _instance != this)
        {
            // A second manager removes only its own component, leaving its GameObject in place.
            Destroy(this);
        }
        else
        {
            _debug =
                new RemoteImagesManagerOnGUIDebug(this);

            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    private void Update()
    {
        _debug?.HandleInput();
    }

    private void OnGUI()
    {
        _debug?.DrawDebugWindow();
    }

    public Handle GetTexture(
        [NotNull] string url,
        [NotNull] Action<Texture2D> onComplete)
    {
        // Register requested texture to references
        var resultHandle = new Handle(url,
            onComplete);
        // Registered before the cache lookup, so the handle already counts as a user when
        // onComplete runs synchronously.
        RegisterHandle(resultHandle);

        // A cache hit also takes the URL off the cache's unused list. If a download for the URL is
        // already running, the handle is only registered and gets its callback when that download
        // ends.
        if (_textureCache.TryGetFromCache(
            url,
            out var texture))
        {
            onComplete.Invoke(texture);
        }
        else if (!_downloadsInProgress.Contains(
            url))
        {
            // We are not downloading this texture and not found from cache
            StartCoroutine(
                DownloadTexture(url));
        }

        return resultHandle;
    }

    private IEnumerator DownloadTexture(
        string url)
    {
        // Added before the request, so GetTexture calls for the same URL during the download
        // register a handle without starting another download.
        _downloadsInProgress.Add(url);

        var request =
            UnityWebRequestTexture.GetTexture(
                url);
        yield return request.SendWebRequest();

        Texture2D result = null;

        if (request.result !=
            UnityWebRequest.
                Result.
                Success)
        {
            Debug.LogError(
                $"[{nameof(RemoteImagesManager)}] Error in request: {request.error}");
        }
        else
        {
            // The 1 by 1 size is a placeholder that LoadImage resizes to the decoded image.
            // Apply(false, true) skips mipmap updates and makes the texture no longer readable,
            // dropping its CPU-side copy.
            result =
                new Texture2D(1,
                    1);
            result.LoadImage(
                request.downloadHandler.data);
            result.Apply(false,
                true);
            // HideAndDontSave keeps the texture out of the hierarchy and out of scene unloading;
            // the cache's DestroyImmediate is what frees it.
            result.hideFlags =
                HideFlags.HideAndDontSave;
            result.name =
                $"{nameof(RemoteImagesManager)}-{url}";

            // Save to cache for possible future use
            _textureCache.SaveToCache(url,
                result);
        }

        // On failure, result stays null, so every callback receives null and a RemoteImage then
        // shows NoImage.
        if (_handles.TryGetValue(
            url,
            out var targetHandles) &&
            targetHandles.Count > 0)
        {
            // Iterates a copy because a callback can register or deregister handles for this URL
            // and change the set.
            foreach (var handle in new List<Handle>(targetHandles))
            {
                handle.OnComplete?.
                    Invoke(result);
            }
        }
        else
        {
            // Every requester left during the download, so the fresh texture is marked unused at
            // once; after a failure nothing was cached and this call does nothing.
            _textureCache.
                MarkTextureAsUnused(
                    url);
        }

        request.Dispose();
        _downloadsInProgress.Remove(url);
    }

    public void PurgeUnusedTextures()
    {
        if (_textureCache != null)
        {
            _textureCache.PurgeUnusedTextures();
        }
    }

    private void RegisterHandle(Handle handle)
    {
        var url = handle.Url;

        if (string.IsNullOrEmpty(url))
        {
            throw new ArgumentException();
        }

        // The set for a URL is created once and stays in _handles even after it empties.
        _handles.
            TryAdd(url,
                new HashSet<Handle>());

        // Handle equality compares all of its fields, including _id, so two requests with the same
        // URL and callback stay distinct entries.
        _handles[url].Add(handle);
    }

    public void DeregisterHandle(
        Handle handle)
    {
        var url = handle.Url;

        if (string.IsNullOrEmpty(url))
        {
            throw new ArgumentException();
        }

        // Throws KeyNotFoundException for a URL that was never registered.
        var handles = _handles[url];
        handles.Remove(handle);

        // Reaching zero marks the texture unused; MarkTextureAsUnused ignores URLs that are
        // already listed or not cached.
        if (handles.Count == 0)
        {
            _textureCache.
                MarkTextureAsUnused(
                    url);
        }
    }

    public void DeregisterHandle(
        ref Nullable<Handle>
            handle)
    {
        if (handle.HasValue)
        {
            DeregisterHandle(handle.Value);
            // Clearing the caller's field makes repeated calls, such as from OnDisable and then
            // OnDestroy, do nothing.
            handle = null;
        }
    }

    public struct Handle
    {
        public readonly string Url { get; }
        public readonly Action<Texture2D>
            OnComplete { get; }

        private readonly int _id;

        private static int _nextId;

        internal Handle(string url,
            Action<Texture2D> onComplete)
        {
            Url = url;
            OnComplete = onComplete;
            // A static counter shared by all handles gives each one a distinct id.
            _id = _nextId++;
        }
    }

    /// <summary>
    /// Set on quit and checked by Instance, so shutdown code does not create a new manager.
    /// </summary>
    private static bool _applicationQuit;

    private void OnApplicationQuit()
    {
        _applicationQuit = true;
    }
}

/*
 * Shows a texture downloaded from a URL on a sibling RawImage. It requests the texture from
 * RemoteImagesManager when enabled or when SetUrl is called, and releases the request when
 * disabled or destroyed. The manager returns a handle and later calls
 * SetRawImageTextureAndUpdateState, either at once on a cache hit or when a download ends. Keeping
 * the handle tells the manager the texture is still in use. State moves from NotInitialized to
 * Loading, then to Ready or NoImage, and each change toggles the RawImage, the loading object and
 * the default object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
public class RemoteImage :
    MonoBehaviour
{
    public enum ImageState
    {
        /// <summary>
        /// Not initialized yet
        /// </summary>
        NotInitialized = 0,

        /// <summary>
        /// No image
        /// </summary>
        NoImage,

        /// <summary>
        /// Loading
        /// </summary>
        Loading,

        /// <summary>
        /// Image loaded
        /// </summary>
        Ready
    }

    /// <summary>
    /// Serialized so the current state shows in the inspector; it changes only through SetState.
    /// </summary>
    [field: SerializeField]
    public ImageState State { get; private set; } =
        ImageState.
            NotInitialized;

    [Header("References")]
    [SerializeField]
    private RawImage _targetImage;

    [Space]
    [SerializeField]
    private GameObject _loadingRoot;

    [SerializeField]
    private GameObject _defaultImage;

    [SerializeField]
    private bool _setNativeSize;

    [SerializeField]
    private RectTransform _rectTransform;

    [SerializeField]
    private string _imageUrl =
        string.Empty;

    /// <summary>
    /// URL of the last request made by TryRefreshImage, compared with _imageUrl to skip repeat
    /// requests.
    /// </summary>
    private string _currentUrl = null;

    /// <summary>
    /// Null while nothing is registered with the manager; the ref DeregisterHandle overload sets it
    /// back to null.
    /// </summary>
    private Nullable<RemoteImagesManager.Handle> _imageHandle;

    public string ImageUrl => _imageUrl;
    public bool IsLoading => State == ImageState.Loading;
    public bool HasValidTextureHandle => _imageHandle.HasValue;

    private void Awake()
    {
        if (_targetImage == null)
        {
            _targetImage = GetComponent<RawImage>();
        }

        if (_rectTransform == null)
        {
            _rectTransform =
                GetComponent<RectTransform>();
        }
    }

    private void OnEnable()
    {
        TryRefreshImage();
    }

    /// <summary>
    /// HasInstance is checked instead of calling Instance, so teardown never makes the getter
    /// search for or create a manager.
    /// </summary>
    private void OnDisable()
    {
        if (RemoteImagesManager.HasInstance)
        {
            RemoteImagesManager.Instance.DeregisterHandle(
                ref _imageHandle);
        }
    }

    /// <summary>
    /// If OnDisable has already cleared the handle, this call does nothing, because the ref
    /// overload ignores a null handle.
    /// </summary>
    private void OnDestroy()
    {
        if (RemoteImagesManager.HasInstance)
        {
            RemoteImagesManager.Instance.DeregisterHandle(
                ref _imageHandle);
        }
    }

    private void Reset()
    {
        _targetImage = GetComponent<RawImage>();
    }

    public void SetUrl(
        string url)
        => SetUrl(url,
            false);

    public void SetUrl(
        string url,
        bool forceRefresh)
    {
        _imageUrl = url;
        TryRefreshImage(forceRefresh);
    }

    private void TryRefreshImage(
        bool forceRefresh = false)
    {
        // Skipped outside play mode, so no request is made while editing.
        if (!Application.isPlaying)
        {
            return;
        }

        // Ignore if we've already have a texture handle that is valid
        // and current URL is same as we have requested
        if (_imageHandle.HasValue &&
            _currentUrl == _imageUrl &&
            !forceRefresh)
        {
            return;
        }

        _currentUrl = _imageUrl;

        // An empty URL shows no image: passing null sets the NoImage state, and the old handle is
        // released.
        if (string.IsNullOrEmpty(_imageUrl))
        {
            SetRawImageTextureAndUpdateState(
                null);

            RemoteImagesManager.Instance.
                DeregisterHandle(
                    ref _imageHandle);
        }
        else
        {
            // The previous handle is released first; if it was the last one for its URL, the
            // manager marks that texture unused.
            RemoteImagesManager.Instance.
                DeregisterHandle(
                    ref _imageHandle);

            // Loading is set before GetTexture because on a cache hit the callback runs inside
            // GetTexture and sets Ready; setting Loading afterwards would overwrite Ready.
            SetState(ImageState.Loading);

            _imageHandle =
                RemoteImagesManager.Instance.
                    GetTexture(_imageUrl,
                        SetRawImageTextureAndUpdateState);
        }
    }

    /// <summary>
    /// Returns early when nothing changes, so OnImageStateChanged runs only on transitions.
    /// </summary>
    private void SetState(
        ImageState targetState)
    {
        if (State == targetState)
        {
            return;
        }

        State = targetState;
        OnImageStateChanged(targetState);
    }

    private void SetRawImageTextureAndUpdateState(
        Texture texture)
    {
        _targetImage.texture =
            texture;

        bool isValidTexture =
            texture != null;

        SetState(isValidTexture
            ? ImageState.Ready
            : ImageState.NoImage);

        // Keeps the rect's height and scales its width to the texture's aspect ratio: a 100-high
        // rect with a 400 by 200 texture gives a ratio of 0.5 and a width of 200.
        if (isValidTexture &&
            _setNativeSize &&
            _rectTransform != null)
        {
            var originalRectTransformHeight =
                _rectTransform.rect.height;

            float textureHeightPercentage =
                originalRectTransformHeight /
                texture.height;

            _rectTransform.
                SetSizeWithCurrentAnchors(
                    RectTransform.Axis.Horizontal,
                    texture.width *
                    textureHeightPercentage);
            _rectTransform.
                SetSizeWithCurrentAnchors(
                    RectTransform.Axis.Vertical,
                    originalRectTransformHeight);
        }
    }

    private void OnImageStateChanged(
        ImageState newState)
    {
        // The RawImage stays visible only in the Ready and NotInitialized states.
        _targetImage.enabled =
            newState is not (ImageState.Loading or ImageState.NoImage);

        if (_loadingRoot != null)
        {
            _loadingRoot.SetActive(
                newState == ImageState.Loading);
        }

        if (_defaultImage != null)
        {
            _defaultImage.SetActive(
                newState == ImageState.NoImage ||
                newState == ImageState.NotInitialized);
        }
    }
}

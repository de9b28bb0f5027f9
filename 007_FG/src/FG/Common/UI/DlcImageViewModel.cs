/*
 * Exposes a DLC-delivered texture to bound views. SetImage requests a texture by id from _dlc and
 * raises IsDownloading; HandleTextureDownloaded then publishes the texture, or _fallbackImage, or
 * null, applies the wrap mode and can compute a UV rect or size the RectTransform to the texture.
 * _currentImage holds the id in use so it can be released when the id changes, an empty id is
 * given, or the component is disabled. OnEnable re-requests _staticImageId whenever it is set, and
 * EnableImage lets views hide the image during a load.
 */
using Rennelor.Tools.MVVM;
using UnityEngine;

using GDbg = MIVAREX.Utility.GDbg;

namespace FG.Common.UI
{
    public class DlcImageViewModel : ViewModel
    {
        [SerializeField] RectTransform _dlcRectTransform = null;

        [SerializeField] private string              _staticImageId;
        [SerializeField] private TextureWrapMode     _wrapmode;
        [SerializeField] [DefaultToFirstInstance(typeof(Definition.Dlc))] private Definition.Dlc _dlc;
        [SerializeField] private Texture2D          _fallbackImage;
        [SerializeField] private bool _enableImageWhileLoading = true;
        [SerializeField] private bool _calculateUVRect = false;

        [SerializeField] private bool _setNativeSize = false;

        public Texture2D Image { get; private set; } = null;
        public Rect      UVRect { get; private set; }
        public bool IsDownloading { get; private set; } = false;
        public bool EnableImage { get; private set; } = true;

        /// <summary>
        /// Set by the first completed download and reset only in Start; once true, SetImage stops
        /// overriding EnableImage.
        /// </summary>
        private bool _wasDownloaded = false;

        /// <summary>
        /// Empty means nothing is held that needs releasing, which OnDisable checks before calling
        /// ReleaseImage.
        /// </summary>
        private string _currentImage = string.Empty;

        void Start()
        {
            _wasDownloaded = false;
            
            if (_calculateUVRect && _dlcRectTransform == null)
            {
                _dlcRectTransform = GetComponent<RectTransform>();
            }
        }

        void OnEnable()
        {
            if (!string.IsNullOrEmpty(_staticImageId))
            {
                SetImage(_staticImageId);
            }
        }

        void OnDisable()
        {
            if (!string.IsNullOrEmpty(_currentImage))
            {
                ReleaseImage();
            }
        }

        public void SetImage(string imageId)
        {
            // If the id isn't empty, download the image
            if (!string.IsNullOrEmpty(imageId))
            {
                if (_dlc != null)
                {
                    // Skips a new request while one is in flight, and any re-request of an id
                    // whose image is already loaded.
                    if (!IsDownloading && (Image == null || imageId != _currentImage))
                    {
                        // The previous id is released before switching so its texture is not left
                        // held.
                        if (!string.IsNullOrEmpty(_currentImage) && imageId != _currentImage)
                        {
                            ReleaseImage();
                        }
                        IsDownloading = true;
                        RaisePropertyChanged(nameof(IsDownloading));
                        _dlc.GetTexture(imageId, HandleTextureDownloaded);
                        _currentImage = imageId;
                    }
                }
                else
                {
                    Debug.LogWarning("[DlcImageViewModel] _dlc reference is null");
                }
            }
            // Else if we have an empty id, release the image
            else
            {
                ReleaseImage();
            }

            // Before the first download, a false _enableImageWhileLoading hides the image until
            // HandleTextureDownloaded turns it back on.
            if (!_wasDownloaded)
            {
                EnableImage = _enableImageWhileLoading;
                RaisePropertyChanged(nameof(EnableImage));
            }
        }

        private void HandleTextureDownloaded(Texture2D texture)
        {
            _wasDownloaded = true;
            IsDownloading = false;
            RaisePropertyChanged(nameof(IsDownloading));
            if (texture != null)
            {
                Image = texture;
            }
            else if (_fallbackImage != null)
            {
                Image = _fallbackImage;
                // The fallback does not come from the DLC, so the id is cleared and OnDisable will
                // not release it.
                _currentImage = string.Empty;
            }
            else
            {
                Image = null;
                _currentImage = string.Empty;
            }

            if (Image != null)
            {
                Image.wrapMode = _wrapmode;
            }

            RaisePropertyChanged(nameof(Image));


            // Re-enables the image hidden during loading, even when the result is null.
            if (!_enableImageWhileLoading)
            {
                EnableImage = true;
                RaisePropertyChanged(nameof(EnableImage));
            }
            
            if(_calculateUVRect && Image != null)
            {
                // Ratio of rect to texture size: a 200x100 rect on a 400x400 texture gives a UV
                // rect of (0, 0, 0.5, 0.25).
                UVRect = new Rect(0f, 0f,  _dlcRectTransform.rect.width / Image.width, _dlcRectTransform.rect.height / Image.height);
                RaisePropertiesChanged(nameof(UVRect));
            }

            if (_setNativeSize && Image != null)
            {
                if (_dlcRectTransform != null)
                {
                    // Sizes the rect to the texture's pixel dimensions.
                    _dlcRectTransform.sizeDelta = new Vector2(Image.width, Image.height);
                }
                else
                {
                    GDbg.DebugLogError("[DlcImageViewModel] _dlcRectTransform is null and required for setting native size.", this);
                }
            }
        }

        private void ReleaseImage()
        {
            // Releases the texture, then detaches this handler for the id so a later download
            // result for it does not reach this model.
            _dlc.ReleaseTexture(_currentImage);
            _dlc.DeregisterTextureDownloadedHandler(_currentImage, HandleTextureDownloaded);
            _currentImage = string.Empty;
            Image = null;
            RaisePropertyChanged(nameof(Image));
            RaisePropertyChanged("Sprite");

            IsDownloading = false;
            RaisePropertyChanged(nameof(IsDownloading));
        }
    }
}

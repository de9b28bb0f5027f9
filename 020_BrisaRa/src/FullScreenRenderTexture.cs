using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script will construct a RenderTexture that matches the Pixel Resolution 
/// of the hardware device, and then scale that texture onto a RawImage so that
/// a separate (Higher Priority) Overlay Camera can have it's output included in 
/// later post processing.
/// 
/// By checking the resolution or running this during the initialisation of the 
/// actual game we can ensure that the texture is always the correct size. 
/// However, if we know the target resolution on a platform, we can hardcode it 
/// to whatever we want/need.
/// 
/// Make sure to selec the RawImage elements Mask to be generated from its Alpha
/// channel to make sure the Vignette Texture is correctly displayed.
/// 
/// </summary>

public class FullScreenRenderTexture : MonoBehaviour
{
    [SerializeField] RawImage _screenOverlayTexture = null;
    [SerializeField] Camera _overlayCamera = null;

    private RenderTexture _renderTexture = null;

    private void Awake()
    {
        // Sized from Screen at Awake, so a 1920x1080 screen gives a 1920x1080 texture. Call
        // SetRenderTexture again for another resolution.
        SetRenderTexture(Screen.width, Screen.height);
    }

    public void SetRenderTexture(int pixelWidth, int pixelHeight)
    {
        // 24 requests a depth buffer for the overlay camera's rendering.
        _renderTexture = new RenderTexture(pixelWidth, pixelHeight, 24);
        _overlayCamera.targetTexture = _renderTexture;
        _screenOverlayTexture.texture = _renderTexture;
    }

    public void ReleaseRenderTexture()
    {
        _renderTexture.Release();
    }
}

/*
 * Renders a camera into a screen-sized RenderTexture shown by the RawImage. The texture is rebuilt
 * whenever the screen size changes, and the old one is released and destroyed on each rebuild and
 * on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
public class UIRenderTextureFromCamera : MonoBehaviour
{
    [SerializeField] private Camera _renderCamera;

    private RenderTexture _renderTex;
    private RawImage _image;

    // Start is called before the first frame update
    private void Start()
    {
        _image = GetComponent<RawImage>();
        // With no camera the component disables itself, which stops Update's resize checks, but a
        // texture is still created and shown.
        enabled = _renderCamera != null;
        _image.enabled = true;
        CreateNewRenderTexture();
    }

    public void SetCamera(Camera camera)
    {
        // This only stores the camera; its targetTexture is set the next time a texture is
        // created.
        _renderCamera = camera;
    }

    private void OnDestroy()
    {
        TryCleanUpCurrentTexture();
    }

    private void TryCleanUpCurrentTexture()
    {
        if (_renderTex != null)
        {
            _renderTex.DiscardContents();
            _renderTex.Release();
            Destroy(_renderTex);
            _renderTex = null;
        }
    }

    private void CreateNewRenderTexture()
    {
        // Releasing first keeps a single live texture; when the screen reports a zero dimension,
        // no new texture is made.
        TryCleanUpCurrentTexture();

        if (Screen.width > 0 && Screen.height > 0)
        {
            _renderTex = new RenderTexture(Screen.width, Screen.height, 24);
            _renderTex.isPowerOfTwo = false;
            _renderTex.antiAliasing = 1;
            _renderTex.anisoLevel = 0;
            _renderTex.name = "UIRenderTextureFromCamera";

            if (!_renderTex.Create())
            {
                Debug.LogErrorFormat("Hardware does not support RenderTextures", GetType());
                enabled = false;
            }

            if (_renderCamera != null) _renderCamera.targetTexture = _renderTex;
            _image.texture = _renderTex;
        }
    }

    void Update()
    {
        if (_renderTex != null &&
            (Screen.width != _renderTex.width || Screen.height != _renderTex.height))
        {
            CreateNewRenderTexture();
        }
    }
}

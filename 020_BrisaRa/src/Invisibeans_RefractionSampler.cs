/*
 * Copies each rendered camera image into a reduced-size texture that all shaders can read as
 * _RefractionTexture, and passes the image on to the destination unchanged.
 */
using UnityEngine;

public class Invisibeans_RefractionSampler : MonoBehaviour
{
	[SerializeField] private int _resolutionDivider = 32;
	int _oldResolution = -1;
    private RenderTexture _renderTexture;

    private void Start()
	{
		CreateRenderTexture();
	}

	private void CreateRenderTexture()
	{
		// The texture is rebuilt only when the divider has changed since the last build. For
		// example, a 1920x1080 screen with a divider of 32 gives 60x33, because the division is
		// integer.
		if (_resolutionDivider == _oldResolution) return;
		_renderTexture = new RenderTexture(Mathf.FloorToInt(Screen.width / _resolutionDivider), Mathf.FloorToInt(Screen.height / _resolutionDivider), 16, RenderTextureFormat.ARGB32);
		_renderTexture.name = $"FakeRefractionGlobal_{_renderTexture.width}x{_renderTexture.height}";
		_renderTexture.Create();
		Shader.SetGlobalTexture(@"_RefractionTexture", _renderTexture);
		_oldResolution = _resolutionDivider;
	}

	private void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
        CreateRenderTexture();
		Graphics.Blit(source, _renderTexture);
		Graphics.Blit(source, destination);
	}
}

using UnityEngine;

/// <summary>
/// Full-screen pass on a camera: the camera's image is drawn through the material. Screen effects
/// swap the material and turn the component on and off.
/// </summary>
[RequireComponent(typeof(Camera))]
public class PostprocessCustom : MonoBehaviour
{
    public Material material;

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (material != null)
        {
            Graphics.Blit(source, destination, material);
        }
        else
        {
            Graphics.Blit(source, destination);
        }
    }
}

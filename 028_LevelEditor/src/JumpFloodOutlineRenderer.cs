using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws one outline colour around the renderers it holds (jump-flood outline pass); the outline
/// manager keeps one per colour and moves objects' renderers between them.
/// </summary>
public class JumpFloodOutlineRenderer : MonoBehaviour
{
    public Color outlineColor = Color.white;
    public float outlinePixelWidth = 1f;

    private readonly List<Renderer> _renderers = new List<Renderer>();

    /// <summary>The pass draws mesh and skinned-mesh renderers only.</summary>
    public static bool IsSupportedRenderer(Renderer renderer)
    {
        return renderer is MeshRenderer || renderer is SkinnedMeshRenderer;
    }

    public void AddRange(IEnumerable<Renderer> renderers)
    {
        foreach (Renderer renderer in renderers)
        {
            if (IsSupportedRenderer(renderer) && !_renderers.Contains(renderer))
            {
                _renderers.Add(renderer);
            }
        }
    }

    public void RemoveAll(IEnumerable<Renderer> renderers)
    {
        foreach (Renderer renderer in renderers)
        {
            _renderers.Remove(renderer);
        }
    }

    public void Clear()
    {
        _renderers.Clear();
    }
}

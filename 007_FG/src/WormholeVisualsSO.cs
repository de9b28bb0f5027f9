/*
 * Holds a wormhole's particle color and icon, an audio parameter value and a wormhole material.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "WormholeVisualsSO", menuName = "Scriptable Objects/Wormhole Visuals")]
public class WormholeVisualsSO : ScriptableObject
{
    [Header("Particles")]
    public Color ParticleColor;
    public Texture2D ParticleIcon;

    [Header("Audio")]
    public float AudioParameterValue;

    public Material WormholeMaterial;
}

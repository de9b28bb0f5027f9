/*
 * Pushes a theme's skybox, sun light, trilight ambient colours and fog into Unity's global
 * RenderSettings, either on Awake or from the inspector context menu. Clear resets them to a white
 * ambient with no skybox, no sun and no fog. Environment lighting is recomputed only when the
 * skybox reference actually changes.
 */
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Serialization;
using Albenia.Framework;

/// <summary>
/// Component intended for application to scene colour meta-data. Will apply render settings
/// to the current scene on <see cref="UnityEngine.MonoBehaviour.Awake"/>. This component will
/// not self destruct after applying render settings.
/// </summary>
public class LevelEditorThemeLighting : MonoBehaviour
{
    [SerializeField]
    private Material _skyboxMaterial;

    [SerializeField]
    private Light _sunSource;

    [SerializeField]
    [ColorUsage(true, true)]
    private Color _skyColour;

    [SerializeField]
    [ColorUsage(true, true)]
    private Color _equatorColour;

    [SerializeField]
    [ColorUsage(true, true)]
    private Color _groundColour;

    [SerializeField]
    [ColorUsage(true, true)]
    private Color _fogColour;

    [SerializeField]
    [FormerlySerializedAs("_fogDesity")] // Fix Typo
    private float _fogDensity;

    /// <summary>
    /// Shown read-only in the inspector because Apply overwrites it from the editor options every
    /// time it runs.
    /// </summary>
    [SerializeField]
    [ReadOnly]
    private bool _fogActive = true;

    private void Awake()
    {
        Apply();
    }

    [ContextMenu("Apply RenderSettings to the current scene")]
    public void Apply()
    {
        // Compared before the assignment below; after it the two would always match and the
        // environment would never be refreshed.
        bool updateEnvironment = RenderSettings.skybox != _skyboxMaterial;

        RenderSettings.skybox = _skyboxMaterial;

        RenderSettings.sun = _sunSource;

        RenderSettings.ambientMode = AmbientMode.Trilight;
        RenderSettings.ambientSkyColor = _skyColour;
        RenderSettings.ambientEquatorColor = _equatorColour;
        RenderSettings.ambientGroundColor = _groundColour;

        // The fog switch comes from the editor options, not from a serialized value, so a theme
        // cannot turn fog on while the option is off.
        _fogActive = LevelEditorOptionsSingleton.Instance.FogPresent;

        RenderSettings.fog = _fogActive;
        RenderSettings.fogColor = _fogColour;
        RenderSettings.fogDensity = _fogDensity;

        if (updateEnvironment)
        {
            DynamicGI.UpdateEnvironment();
        }
    }

    public static void Clear()
    {
        // Refreshes the environment only if a skybox was set, since clearing an empty skybox
        // changes nothing. Fog colour and density are left as they were; only the fog flag is
        // reset.
        bool updateEnvironment = RenderSettings.skybox.IsNotNull();
        RenderSettings.skybox = null;
        RenderSettings.sun = null;
        RenderSettings.ambientMode = AmbientMode.Trilight;
        RenderSettings.ambientSkyColor = Color.white;
        RenderSettings.ambientEquatorColor = Color.white;
        RenderSettings.ambientGroundColor = Color.white;
        RenderSettings.fog = false;
        if (updateEnvironment)
        {
            DynamicGI.UpdateEnvironment();
        }
    }
}

/*
 * Swaps a scene's lightmaps, light probes, skybox, ambient colours, named lights and listed
 * objects for an alternative set, and can restore the captured defaults. Awake records the current
 * scene settings as defaults, always in edit mode and in play mode only when
 * _applyLightingOverride is set. In play mode, Start then finds the objects to hide and applies
 * the override. In the editor, OnValidate previews or reverts the override from the _preview
 * toggle and recaptures defaults on request. SetSceneLighting is the one routine that writes the
 * settings, and its flag chooses between defaults and overrides.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;
using MIVAREX.Utility;

[ExecuteInEditMode]
public class VictoryLightingOverride : MonoBehaviour
{
    /// <summary>
    /// Serializable mirror of UnityEngine.LightmapData so that lightmap sets can be stored in the
    /// inspector. Because its name hides the engine type, the engine type is written fully
    /// qualified below.
    /// </summary>
    [Serializable]
    private struct LightmapData
    {
        public Texture2D LightmapLight;
        public Texture2D LightmapDir;
        public Texture2D LightmapShadowmask;
    }

    /// <summary>
    /// Guards OnValidate, which the editor can call before Start. It is set only at the end of
    /// Start.
    /// </summary>
    private bool _isInitialized = false;

    [SerializeField] private bool _applyLightingOverride = false;

    [Header("Preview In Editor")]
    [SerializeField] private bool _preview = false;
    [SerializeField] private bool _refreshSceneDefaultAssets = false;
    
    [Header("Lightmap Settings")]
    [SerializeField] private bool _useDefaultLightmapSettings = false;
    /// <summary>
    /// An empty array is applied as a single lightmap entry with no textures; see
    /// SetSceneLightmaps.
    /// </summary>
    [SerializeField] private LightmapData[] _lightmapData;
    [SerializeField] private LightProbes _lightProbes;

    private LightmapData[] _defaultLightmapData;
    private LightProbes _defaultLightProbes;

    [Header("Skybox")]
    [SerializeField] private bool _useDefaultSkyboxMaterial = false;
    [SerializeField] private Material _skyboxMaterial;

    private Material _defaultSkyboxMaterial;

    [Header("Environment Lighting")]
    [SerializeField] private bool _useDefaultEnvironmentLighting = false;
    [SerializeField] private Color _skyColor;
    [SerializeField] private Color _equatorColor;
    [SerializeField] private Color _groundColor;

    private Color _defaultSkyColor;
    private Color _defaultEquatorColor;
    private Color _defaultGroundColor;

    [Header("Toggle Scene Lights")]
    [SerializeField] private bool _sunLight = true;
    private const string SUN_LIGHT_GO_NAME = "SUN Light";
    private GameObject _sunLightGo;

    [SerializeField] private bool _bounceLight = true;
    private const string BOUNCE_LIGHT_GO_NAME = "bounceLight";
    private GameObject _bounceLightGo;

    [SerializeField] private bool _lightProbe = true;
    private const string LIGHT_PROBE_GO_NAME = "LP_VictoryScene";
    private GameObject _lightProbeGo;

    [SerializeField] private bool _reflectionProbe = true;
    private const string REFLECTION_PROBE_GO_NAME = "Reflection Probe";
    private GameObject _reflectionProbeGo;

    [SerializeField] private bool _pointLight = true;
    private const string POINT_LIGHT_GO_NAME = "PL_Counter";
    private GameObject _pointLightGo;

    [Space]
    [SerializeField] private List<string> _otherObjectsToHideInScene;
    private List<GameObject> _objectsToHide;
    /// <summary>
    /// Collects every object ever found for hiding and is never cleared, so restoring reactivates
    /// objects even after they are removed from the name list.
    /// </summary>
    private List<GameObject> _objectsToShow = new List<GameObject>();

    private void Awake()
    {
        // Clearing _preview on load makes OnDestroy and OnValidate treat the override as not
        // previewed until the toggle is set again.
        _preview = false;
        // Defaults are captured in edit mode every time, and in play mode only when the override
        // will be applied.
        if (!Application.isPlaying || (Application.isPlaying && _applyLightingOverride))
        {
            GetSceneLightingAssets();
        }
    }

    private void Start()
    {
        // Hidden objects are looked up only here and in OnValidate, and GameObject.Find skips
        // inactive objects, so listed objects must be active when Start runs.
        if(Application.isPlaying && _applyLightingOverride)
        {
            UpdateObjectsToHide();
            SetSceneLighting(false);
        }
        _isInitialized = true;
    }

    private void GetSceneLightingAssets()
    {
        GetSceneLightmaps();

        _defaultLightProbes = LightmapSettings.lightProbes;

        _defaultSkyboxMaterial = RenderSettings.skybox;

        _defaultSkyColor = RenderSettings.ambientSkyColor;
        _defaultEquatorColor = RenderSettings.ambientEquatorColor;
        _defaultGroundColor = RenderSettings.ambientGroundColor;

        // GameObject.Find returns only active objects, so a light that is already inactive here
        // stays null and SetSceneLighting skips it.
        _sunLightGo = GameObject.Find(SUN_LIGHT_GO_NAME);
        _bounceLightGo = GameObject.Find(BOUNCE_LIGHT_GO_NAME);
        _lightProbeGo = GameObject.Find(LIGHT_PROBE_GO_NAME);
        _reflectionProbeGo = GameObject.Find(REFLECTION_PROBE_GO_NAME);
        _pointLightGo = GameObject.Find(POINT_LIGHT_GO_NAME);
    }

    private void GetSceneLightmaps()
    {
        // The textures are copied into the serializable struct so that SetSceneLightmaps can
        // restore defaults and overrides the same way.
        UnityEngine.LightmapData[] defaultLightmapData = LightmapSettings.lightmaps;
        _defaultLightmapData = new LightmapData[defaultLightmapData.Length];
        for (int i = 0; i < defaultLightmapData.Length; i++)
        {
            _defaultLightmapData[i].LightmapLight = defaultLightmapData[i].lightmapColor;
            _defaultLightmapData[i].LightmapDir = defaultLightmapData[i].lightmapDir;
            _defaultLightmapData[i].LightmapShadowmask = defaultLightmapData[i].shadowMask;
        }
    }

    private void UpdateObjectsToHide()
    {
        _objectsToHide = new List<GameObject>();

        if (_otherObjectsToHideInScene != null && _otherObjectsToHideInScene.Count > 0)
        {
            for (int i = 0; i < _otherObjectsToHideInScene.Count; i++)
            {
                GameObject go = GameObject.Find(_otherObjectsToHideInScene[i]);
                if (go != null)
                {
                    _objectsToHide.Add(go);
                    // The Contains check keeps duplicates out, because this list is added to each
                    // time the hide list is rebuilt.
                    if (!_objectsToShow.Contains(go))
                    {
                        _objectsToShow.Add(go);
                    }
                }
            }
        }
    }

    private void ResetHiddenObjectsToDefault()
    {
        if (_objectsToShow != null && _objectsToShow.Count > 0)
        {
            for (int i = 0; i < _objectsToShow.Count; i++)
            {
                if (_objectsToShow[i] != null)
                {
                    _objectsToShow[i].SetActive(true);
                }
            }
        }
    }

    // only update this object when something is changed in the editor
    private void OnValidate()
    {
        // Limited to edit mode after Start, because OnValidate also fires during loading and in
        // play mode.
        if (!Application.isPlaying && _isInitialized)
        {
            //Handle toggle here so that we don't have to keep track of when the editor is in play mode internally
            if (_preview)
            {
                //Reset the previously hidden objects and update the list of new objects to hide.
                ResetHiddenObjectsToDefault();
                UpdateObjectsToHide();
                // Applies the override value for each group whose use-default toggle is off.
                SetSceneLighting();
            }
            else
            {
                // With preview off, every inspector edit reverts to defaults, reactivating the
                // found lights and every object ever hidden.
                SetSceneLighting(true);
            }

            if(_refreshSceneDefaultAssets)
            {
                // Cleared at once so the inspector checkbox works as a one-shot button.
                _refreshSceneDefaultAssets = false;
                if (_preview)
                {
                    // Preview is turned off and defaults restored first, so the override values
                    // are not captured as the new defaults.
                    _preview = false;
                    SetSceneLighting(true);
                }

                UpdateObjectsToHide();
                GetSceneLightingAssets();

                GDbg.DebugLog("Default asset references refreshed");
            }
        }
    }

    private void SetSceneLighting(bool ResetSceneLightingToDefault = false)
    {
        // Each group uses its defaults when its own use-default toggle is set or when resetting.
        // Lightmaps and light probes share one toggle.
        SetSceneLightmaps((_useDefaultLightmapSettings || ResetSceneLightingToDefault) ? _defaultLightmapData : _lightmapData);

        LightmapSettings.lightProbes = (_useDefaultLightmapSettings || ResetSceneLightingToDefault) ? _defaultLightProbes : _lightProbes;

        RenderSettings.skybox = (_useDefaultSkyboxMaterial || ResetSceneLightingToDefault) ? _defaultSkyboxMaterial : _skyboxMaterial;

        RenderSettings.ambientSkyColor = (_useDefaultEnvironmentLighting || ResetSceneLightingToDefault) ? _defaultSkyColor : _skyColor;
        RenderSettings.ambientEquatorColor = (_useDefaultEnvironmentLighting || ResetSceneLightingToDefault) ? _defaultEquatorColor : _equatorColor;
        RenderSettings.ambientGroundColor = (_useDefaultEnvironmentLighting || ResetSceneLightingToDefault) ? _defaultGroundColor : _groundColor;

        // On reset, every found light and probe object is activated whatever its toggle says.
        if (_sunLightGo != null) _sunLightGo.SetActive(ResetSceneLightingToDefault || _sunLight);
        if (_bounceLightGo != null) _bounceLightGo.SetActive(ResetSceneLightingToDefault || _bounceLight);
        if (_lightProbeGo != null) _lightProbeGo.SetActive(ResetSceneLightingToDefault || _lightProbe);
        if (_reflectionProbeGo != null) _reflectionProbeGo.SetActive(ResetSceneLightingToDefault || _reflectionProbe);
        if (_pointLightGo != null) _pointLightGo.SetActive(ResetSceneLightingToDefault || _pointLight);

        if (ResetSceneLightingToDefault)
        {
            ResetHiddenObjectsToDefault();
        }
        else
        {
            if (_objectsToHide != null && _objectsToHide.Count > 0)
            {
                for (int i = 0; i < _objectsToHide.Count; i++)
                {
                    if (_objectsToHide[i] != null)
                    {
                        _objectsToHide[i].SetActive(false);
                    }
                }
            }
        }
    }

    private void SetSceneLightmaps(LightmapData[] lightmapData)
    {
        UnityEngine.LightmapData[] newLightmapData;

        // An empty set is applied as a one-element array whose three textures are all null, not as
        // an empty array.
        if (lightmapData.Length < 1)
        {
            newLightmapData = new UnityEngine.LightmapData[1];
            newLightmapData[0] = new UnityEngine.LightmapData();
            newLightmapData[0].lightmapColor = null;
            newLightmapData[0].lightmapDir = null;
            newLightmapData[0].shadowMask = null;
        }
        else
        {
            newLightmapData = new UnityEngine.LightmapData[lightmapData.Length];
            for (int i = 0; i < lightmapData.Length; i++)
            {
                newLightmapData[i] = new UnityEngine.LightmapData();
                newLightmapData[i].lightmapColor = lightmapData[i].LightmapLight;
                newLightmapData[i].lightmapDir = lightmapData[i].LightmapDir;
                newLightmapData[i].shadowMask = lightmapData[i].LightmapShadowmask;
            }
        }

        LightmapSettings.lightmaps = newLightmapData;
    }

    private void OnDestroy()
    {
        if (Application.isPlaying && _applyLightingOverride)
        {
            // In play mode, defaults are restored on destruction only when the active scene is
            // named MainMenu. Otherwise the override stays in RenderSettings and LightmapSettings.
            if (SceneManager.GetActiveScene().name == "MainMenu")
                SetSceneLighting(true);
        }

        // Keeps an editor preview from staying applied after this component is destroyed or its
        // scene is closed.
        if (!Application.isPlaying && _preview)
        {
            SetSceneLighting(true);
        }
    }
}

/*
 * Scales Unity's global LOD bias while this component lives, and appends a stored process-date
 * note to a build watermark text. Awake registers it with the service locator. Start saves
 * lodBias, multiplies it by _lodFactor and edits the watermark. OnDestroy unregisters it and
 * restores both the bias and the original text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro; 
using FG.Common;
using FG.Common.LODs;
using MIVAREX.Utility;
using UnityEngine.SceneManagement;

public class RuntimeOptimisationManager : MonoBehaviour
{
    [SerializeField]
    private float _lodFactor;

    [SerializeField]
    private PerLevelPlatformSettingsOverride _perLevelPlatformSettingsOverride;

    [SerializeField]
    private string _processDateData;

    public PerLevelPlatformSettingsOverride PerLevelPlatformSettingsOverride
    {
        get => _perLevelPlatformSettingsOverride;
        set => _perLevelPlatformSettingsOverride = value;
    }

    public float LODFactor
    {
        get => _lodFactor;
        set => _lodFactor = value;
    }

    private float _lodDefaultValue;
    private string _cacheBuildDebuggerMessage;
    private GameObject _buildCanvas;
    private const int _contextErasedSpaces = 23;

    private void Awake()
    {
        ServiceLocator.Service<RuntimeOptimisationManager>.Register(this, false);
    }

    private void Start()
    {
        // Saving the unscaled bias lets OnDestroy undo the scaling; with a bias of 2 and
        // _lodFactor 0.5, the bias becomes 1 and goes back to 2.
        _lodDefaultValue = QualitySettings.lodBias;
        QualitySettings.lodBias *= _lodFactor;

        OutputProcessTime();
        _buildCanvas = GameObject.Find("BuildWatermarkText");

        if ( _buildCanvas != null  )
        {
            TMP_Text tmptText = _buildCanvas.GetComponentInChildren<TMP_Text>();

            _cacheBuildDebuggerMessage = tmptText.text;
            // Cuts the last 23 characters from the original text and adds a new line with the
            // process date in a color tag; the text must be at least 23 characters long, or Remove
            // throws.
            tmptText.text = tmptText.text.Remove ( _cacheBuildDebuggerMessage.Length - _contextErasedSpaces ) + "\r\n" + $"<color #6C0000B2>{_processDateData}</color>";                
        }
    }

    private void OnDestroy()
    {
        ServiceLocator.Service<RuntimeOptimisationManager>.Unregister(this, false);

        QualitySettings.lodBias = _lodDefaultValue;

        if ( _buildCanvas != null )
        {
            _buildCanvas.GetComponentInChildren<TMP_Text>().text = _cacheBuildDebuggerMessage;
        }
    }

    public void SetProcessTime()
    {
        _processDateData = $"Optimised {SceneManager.GetActiveScene().name} process date: {System.DateTime.UtcNow.ToString("dd/MM/yyyy")}";
        OutputProcessTime();
    }
        
    public void OutputProcessTime()
    {
        GDbg.DebugLog(_processDateData);
    }
}

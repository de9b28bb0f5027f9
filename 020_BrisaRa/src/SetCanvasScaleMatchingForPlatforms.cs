using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Enforces the destination platform canvas scaler matching to the target by setting the scale matching value for the specified platforms and screen ratios.
/// </summary>
/// <remarks>
/// Canvases are scaled even without this class being used, with the scale being linearly interpolated between 1 and matching value, however this wasn't enough to get desired results.
/// This class only exists to override the default behaviour so please don't use the same canvas for multiple platforms, create a separate canvas for each platform instead.
/// </remarks>
public class SetCanvasScaleMatchingForPlatforms : MonoBehaviour
{
    [SerializeField]
    private ScaleMatchingCondition[] _scaleMatchingConditions;
    [SerializeField]
    private CanvasScaler _canvasScaler;

    private Resolution _screenResolution;

    /// <summary>
    /// The values are bit flags so a condition can target several platforms at once; new platforms
    /// need the next power of two.
    /// </summary>
    [Flags]
    public enum Platform
    {
        PC = 1, // power of 2
        Mobile = 2,
        PS4 = 4,
        PS5 = 8,
        Switch = 16,
        XB1 = 32,
        XSX = 64,

        // Aliases
        Playstation = PS4 | PS5,
        XBox = XB1 | XSX
    }

    public enum Comparison
    {
        WiderThan,
        TallerThan,
    }

    [Serializable]
    public struct ScaleMatchingCondition
    {
        public Platform TargetPlatforms;
        public Comparison Comparison;
        public Vector2 AspectRatio;
        [Range(0f, 1f)]
        public float ScaleMatching;
        [Range(0f, 0.2f)]
        public float Tolerance;
    }

    /// <summary>
    /// The resolution is cached here so that Update only rescales when the screen size actually
    /// changes.
    /// </summary>
    private void OnEnable()
    {
        _screenResolution = Screen.currentResolution;
        TrySetCanvasScaling();
    }

    private void Update()
    {
        // this check would only be valid for mobile platforms, however as it's rare this class would be used for PC we can not worry about them running this update 
        if (Screen.currentResolution.width != _screenResolution.width || Screen.currentResolution.height != _screenResolution.height)
        {
            _screenResolution = Screen.currentResolution;
            TrySetCanvasScaling();
        }
    }

    private void TrySetCanvasScaling()
    {
        if (_canvasScaler == null)
        {
            return;
        }

        // Every matching condition is applied in array order, so the last match wins; with no
        // match, the scaler's value stays as it was.
        for (var i = 0; i < _scaleMatchingConditions.Length; i++)
        {
            ScaleMatchingCondition condition = _scaleMatchingConditions[i];
            if (CurrentPlatformIsATarget(condition.TargetPlatforms) && CurrentScreenRatioMeetsCondition(condition))
            {
                _canvasScaler.matchWidthOrHeight = condition.ScaleMatching;
            }
        }
    }

    /// <summary>
    /// The running platform is tested against the flags; platforms not listed here count as PC.
    /// </summary>
    private bool CurrentPlatformIsATarget(Platform targetPlatforms)
    {
        Platform currentPlatform = GetCurrentPlatform();
        if ((targetPlatforms & currentPlatform) == currentPlatform)
        {
            return true;
        }

        return false;
    }

    private static Platform GetCurrentPlatform()
    {
#if UNITY_ANDROID || UNITY_IOS
        return Platform.Mobile;
#elif UNITY_PS4
        return Platform.PS4;
#elif UNITY_PS5
        return Platform.PS5;
#elif UNITY_SWITCH
        return Platform.Switch;
#elif UNITY_GAMECORE_SCARLETT
        return Platform.XSX;
#elif UNITY_XBOXONE || UNITY_GAMECORE_XBOXONE
        return Platform.XB1;
#else
        return Platform.PC;
#endif
    }

    private bool CurrentScreenRatioMeetsCondition(ScaleMatchingCondition condition)
    {
        // For example, 1920 by 1080 gives 1.78 and a 16:9 condition gives 1.78. With a Tolerance
        // of 0.05, WiderThan needs above 1.83 and TallerThan needs below 1.73.
        var currentScreenAspectRatio = (float)_screenResolution.width / _screenResolution.height;
        // An AspectRatio with y equal to zero gives an infinite or NaN ratio, which makes both
        // comparisons false, or a plain unmatched condition.
        var conditionAspectRatio = condition.AspectRatio.x / condition.AspectRatio.y;
        switch (condition.Comparison)
        {
            case Comparison.WiderThan:
                return currentScreenAspectRatio > conditionAspectRatio + condition.Tolerance;
            case Comparison.TallerThan:
                return currentScreenAspectRatio < conditionAspectRatio - condition.Tolerance;
            default:
                return false;
        }
    }
}

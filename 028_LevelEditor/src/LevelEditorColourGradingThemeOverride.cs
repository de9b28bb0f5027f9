/*
 * Swaps the current theme's colour grading lookup texture into a post-process volume each time a
 * profile-applied event is broadcast. On destroy it puts back the first lookup texture it saw and
 * deregisters the listener.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class LevelEditorColourGradingThemeOverride : MonoBehaviour
{
    [SerializeField] private PostProcessVolume _postProcessVolume;
    private ColorGrading _colorGrading;
    private Texture _initialLut;
    private bool _initialLutSaved;

    private Events.EventSystem.Handle _onProfileAppliedHandle;

    private void Awake()
    {
        // The handle is kept so OnDestroy can deregister this listener.
        _onProfileAppliedHandle = Events.Broadcaster.Instance.Register<PostProcessingProfileAppliedEvent>(
            evt => TryApplyColourGradingOverride());
    }

    private void TryApplyColourGradingOverride()
    {
        _colorGrading = _postProcessVolume.profile.GetSetting<ColorGrading>();
        
        if (_colorGrading != null && ThemeManager.CurrentThemeData != null)
        {
            // Saved only once, so later reapplications cannot overwrite the original with a theme
            // texture.
            if (!_initialLutSaved)
            {
                _initialLut = _colorGrading.externalLut.value;
                _initialLutSaved = true;
            }

            Texture themeLut = ThemeManager.CurrentThemeData.ColourGradingLut;

            // A theme without a lookup texture leaves the current one in place.
            if (themeLut != null)
            {
                _colorGrading.externalLut.value = themeLut;
            }
        }
    }

    private void OnDestroy()
    {
        if (_colorGrading != null)
        {
            _colorGrading.externalLut.value = _initialLut;
        }

        Events.Broadcaster.Instance.Deregister(_onProfileAppliedHandle);
    }
}

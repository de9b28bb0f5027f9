/*
 * At Start, sets up post-processing once. It puts the volume at full weight and gives it the PC
 * profile when one is assigned. It then maps the graphics antialiasing setting onto the layer's
 * mode and quality, and keeps the layer enabled only if the volume's profile has an active effect
 * or antialiasing is on. Last, it broadcasts PostProcessingProfileAppliedEvent, even when the
 * volume or layer is missing, so listeners can react once setup is done.
 */
using Events;
using UnityEngine;

using UnityEngine.Rendering.PostProcessing;

public class PostProcessSettingsApplier : MonoBehaviour
{
    [SerializeField]
    private PostProcessProfile _PCProfile = null;

    [SerializeField]
    private PostProcessProfile _PS4Profile = null;

    [SerializeField]
    private PostProcessProfile _PS4ProProfile = null;

    [SerializeField]
    private PostProcessProfile _PS5Profile = null;

    [SerializeField]
    private PostProcessProfile _XB1Profile = null;

    [SerializeField]
    private PostProcessProfile _XB1XProfile = null;

    [SerializeField]
    private PostProcessProfile _XSXProfile = null;

    [SerializeField]
    private PostProcessProfile _SwitchProfile = null;

    [SerializeField]
    private PostProcessProfile _mobileProfile = null;

    [SerializeField]
    private PostProcessVolume _postProcessVolume = null;

    [SerializeField]
    private PostProcessLayer _postProcessLayer = null;

    /// <summary>
    ///     Checks if the profile has at least one enabled post-processing effect
    /// </summary>
    /// <param name="profile">Post-processing profile</param>
    /// <returns>True if the profile has at least one enabled post-processing effect</returns>
    public bool DoesProfileHaveAnyEnabledEffects(PostProcessProfile profile)
    {
        // A null profile counts as having no effects and returns false.
        if( profile != null )
        {
            // Returns on the first active setting, so one enabled effect is enough for true.
            foreach( var effect in profile.settings )
            {
                if( effect.active )
                {
                    return true;
                }
            }
        }

        return false;
    }

    private void Start()
    {
        if (_postProcessVolume != null)
        {
            // Full weight means the volume's profile applies completely rather than being blended.
            _postProcessVolume.weight = 1f;

            // With no PC profile assigned, the volume keeps whatever profile it already had, and
            // that profile is the one checked for effects below.
            if (_PCProfile != null)
            {
                _postProcessVolume.profile = _PCProfile;
            }
        }

        if( _postProcessLayer != null)
        {
            // An antialiasing level not handled by these cases leaves the layer's current mode and
            // quality unchanged.
            switch (BrisaRa.GraphicsSettings.AntialiasingSetting)
            {
                case BrisaRa.GraphicsSettings.AntialiasingLevels.None:
                    _postProcessLayer.antialiasingMode = PostProcessLayer.Antialiasing.None;
                    break;
                case BrisaRa.GraphicsSettings.AntialiasingLevels.FXAA:
                    _postProcessLayer.antialiasingMode = PostProcessLayer.Antialiasing.FastApproximateAntialiasing;
                    // FXAA always runs in fast mode here; the SMAA levels set only the quality
                    // tier.
                    _postProcessLayer.fastApproximateAntialiasing.fastMode = true;
                    break;
                case BrisaRa.GraphicsSettings.AntialiasingLevels.LowSMAA:
                    _postProcessLayer.antialiasingMode = PostProcessLayer.Antialiasing.SubpixelMorphologicalAntialiasing;
                    _postProcessLayer.subpixelMorphologicalAntialiasing.quality = SubpixelMorphologicalAntialiasing.Quality.Low;
                    break;
                case BrisaRa.GraphicsSettings.AntialiasingLevels.MedSMAA:
                    _postProcessLayer.antialiasingMode = PostProcessLayer.Antialiasing.SubpixelMorphologicalAntialiasing;
                    _postProcessLayer.subpixelMorphologicalAntialiasing.quality = SubpixelMorphologicalAntialiasing.Quality.Medium;
                    break;
                case BrisaRa.GraphicsSettings.AntialiasingLevels.HighSMAA:
                    _postProcessLayer.antialiasingMode = PostProcessLayer.Antialiasing.SubpixelMorphologicalAntialiasing;
                    _postProcessLayer.subpixelMorphologicalAntialiasing.quality = SubpixelMorphologicalAntialiasing.Quality.High;
                    break;
            }
        }

        // Must run after the profile and antialiasing steps above, because it reads their results.
        // Example: a profile with no active effects and AA set to None disables the layer, while
        // the same profile with FXAA keeps it on.
        if( _postProcessVolume != null && _postProcessLayer != null )
        {
            _postProcessLayer.enabled = DoesProfileHaveAnyEnabledEffects(_postProcessVolume.profile) ||
                                        _postProcessLayer.antialiasingMode != PostProcessLayer.Antialiasing.None;
        }

        Broadcaster.Instance.Broadcast(new PostProcessingProfileAppliedEvent());
    }
}

/// <summary>
/// Payload-free marker event that announces post-processing has been configured.
/// </summary>
public class PostProcessingProfileAppliedEvent : IEvent
{

}

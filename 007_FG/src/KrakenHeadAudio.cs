/*
 * Plays the Kraken head's sounds from the events in a KrakenHeadAudioSO, at the override transform
 * or at the object's own. Update plays Bounce once each time IsBouncing turns true. It plays
 * Surveying once each time _playSurveying turns true, and checks that only while the head is not
 * bouncing.
 */
using FG.Common;
using System.Diagnostics;
using UnityEngine;

public class KrakenHeadAudio : FGBehaviour
{
    [SerializeField][HideInInspector] private bool _playSurveying;
    // Transform to override the objects own position
    [SerializeField]
    Transform _transformOverride = null;

    [SerializeField]
    KrakenHeadAudioSO _data;

    bool _hasPlayedBounce;
    bool _hasPlayedSurvey;

    public bool IsBouncing { private get; set; }

    private void Update()
    {
        // While level audio is blocked the flags are not updated, so a state that is still set
        // when audio returns plays at that point.
        if (AudioManager.CanLevelElementPlayAudio())
        {
            if (IsBouncing)
            {
                if (!_hasPlayedBounce)
                {
                    AudioManager.PlayOneShot(_data.Bounce, AudioTransform.position);
                    _hasPlayedBounce = true;
                }
            }
            else
            {
                if (_hasPlayedBounce)
                {
                    _hasPlayedBounce = false;
                }

                if (_hasPlayedSurvey != _playSurveying)
                {
                    if (_playSurveying)
                    {
                        AudioManager.PlayOneShot(_data.Surveying, AudioTransform.position);
                    }
                    _hasPlayedSurvey = _playSurveying;
                }
            }
        }
    }

    // The sounds play at _transformOverride's position when it is assigned, otherwise at the object's own.
    private Transform AudioTransform => _transformOverride != null ? _transformOverride : transform;

    /// <summary>
    /// Calls to this method are removed at compile time unless FMOD_ENABLED is defined.
    /// </summary>
    [Conditional("FMOD_ENABLED")]
    public void PlayAppearingAudio()
    {
        AudioManager.PlayOneShot(_data.Appearing, AudioTransform.position);
    }
}

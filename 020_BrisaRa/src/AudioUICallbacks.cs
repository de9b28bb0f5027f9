/*
 * Plays the single configured audio event as a one-shot, or does nothing when no event is set.
 */
using FG.Common;
using UnityEngine;

public class AudioUICallbacks : MonoBehaviour
{
    [SerializeField]
    [AudioEvent]
    private string _audioEvent = null;

    public void PlayOneShot()
    {
        if (!string.IsNullOrEmpty(_audioEvent))
        {
            AudioManager.PlayOneShot(_audioEvent, default);
        }
    }
}

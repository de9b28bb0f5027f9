/*
 * Plays a cannon's shot sound when Shoot is called, after the level gate allows it. The event and
 * an optional distance limit can come from a string Payload set by the networked event system.
 */
using FG.Common;
using FMODUnity;
using System;
using System.Diagnostics;
using UnityEngine;

public class CannonAudio : MonoBehaviour, ISimpleNetworkedEventTarget
{
    [SerializeField]
    [AudioEvent]
    private string _audioOnShoot;

    public object Payload { get; set; }

    [Conditional("FMOD_ENABLED")]
    public void Shoot()
    {
        if (!AudioManager.CanLevelElementPlayAudio(true))
        {
            return;
        }
        string eventId;
        
        bool playSound = false;
        float maxDistanceToListenerToPlaySound = -1;
        if (Payload != null)
        {
            // The payload format is "event,distance". An empty first field keeps _audioOnShoot, so
            // ",30" plays the default sound within 30 units.
            string[] payloadStrings = ((string)Payload).Split(',');
            eventId = string.IsNullOrEmpty(payloadStrings[0]) ? _audioOnShoot : payloadStrings[0];
            maxDistanceToListenerToPlaySound = payloadStrings.Length > 1 ? (float)Convert.ToDouble(payloadStrings[1]) : -1f;
            // A missing or negative distance means no limit, so the sound plays without a range
            // check.
            playSound = (maxDistanceToListenerToPlaySound < 0.0f);
        }
        else
        {
            eventId = _audioOnShoot;
            playSound = maxDistanceToListenerToPlaySound < 0.0f;
        }
        
        if (!playSound)
        {
            float sqrDistance = (AudioManager.Instance.Listener.transform.position - transform.position).sqrMagnitude;
            // The distances are compared squared: a limit of 30 accepts a squared distance up to
            // 900.
            playSound = sqrDistance <= maxDistanceToListenerToPlaySound * maxDistanceToListenerToPlaySound;
        }
        
        if (playSound)
        {
            var evt = AudioManager.CreateAudioEvent(eventId, transform);

            if (evt != null)
            {
                evt.Value.start();
                evt.Value.release();
            }
        }
    }
}

/*
 * Contract for audio that is limited by its distance to an FMOD StudioListener. Implementers
 * expose their transform, a maximum play distance, and a settable squared copy of that distance
 * that can be compared with squared distances without taking a square root.
 */
using FMODUnity;
using UnityEngine;

namespace FG.Common.Audio
{
    public interface IDistanceLimitAudio
    {
        StudioListener Listener {get; set; }
        Transform      ObjectTransform { get; }
        float          MaxDistanceToListenerToPlaySound    { get; }
        float          MaxDistanceToListenerToPlaySoundSqr { get; set; }
    }
}

/*
 * Asset holding the audio event name that ParticleSystemAudio plays when particles appear.
 */
using UnityEngine;

public class ParticleSystemAudioSO : ScriptableObject
{
	[AudioEvent]
	public string AudioEvent;
}

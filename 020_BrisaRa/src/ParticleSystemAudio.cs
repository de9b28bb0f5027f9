/*
 * Replays an attached audio event whenever its particle system gains particles. Awake records the
 * starting particle count, and Update compares each frame's count with the previous one. Any rise
 * stops the current attached sound and plays the event from the assigned audio data. Disabling the
 * component stops the sound, and the properties supply the attached-audio interface.
 */
using FG.Common.Audio;
using MIVAREX.Utility;
using UnityEngine;

public class ParticleSystemAudio : MonoBehaviour, ISingleAttachedAudio
{
	public Transform TransformOverride { get => _transformOverride; }
	public Rigidbody ObjectRigidbody { get => _objectRigidbody; }

	public FMOD.Studio.EventInstance EventInstance { get; set; } = new FMOD.Studio.EventInstance();

	private void Awake()
	{
		if (_particleSystem == null)
		{
			GDbg.DebugLogError("Particle System Audio on " + name + " has no target Particle System!");
		}
		if (_data == null)
		{
			GDbg.DebugLogError("Particle System Audio on " + name + " has no target Audio Data assigned!");
		}
		_previousParticleCount = _particleSystem.particleCount;
	}

	private void Update()
	{
		// Only a rise since the last frame triggers the sound. For example, going from 3 to 5
		// particles restarts it, and going from 5 to 4 does not.
		if (_particleSystem.particleCount > _previousParticleCount)
		{
			// Stopping first means each new burst restarts the sound instead of layering a second
			// one.
			this.StopAttachedAudio();
			this.PlayAttachedAudio(_data.AudioEvent);
		}
		_previousParticleCount = _particleSystem.particleCount;
	}

	public void OnDisable()
	{
		this.StopAttachedAudio();
	}

	[SerializeField]
	private ParticleSystem _particleSystem;

	[SerializeField]
	private Transform _transformOverride;

	[SerializeField]
	private Rigidbody _objectRigidbody;

	[SerializeField]
	private ParticleSystemAudioSO _data;

	private int _previousParticleCount;
}

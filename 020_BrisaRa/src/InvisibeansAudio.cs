/*
 * Drives the Invisibeans jail and scoring sounds. The jail event is created at the door and
 * started when the jail opens. Its parameter follows the opening proportion, and it is keyed off
 * on close. It is stopped outright if level audio becomes disallowed or the object is destroyed.
 * For scoring, the server calls OnObjectScoredServer, which sends the scored object's position to
 * every peer through a registered remote method, and each peer plays the candy sound there.
 */
using System;
using FG.Common.Network;
using Levels.Invisibeans;
using FMOD.Studio;
using UnityEngine;

public class InvisibeansAudio : RMIBehaviour
{
	protected override void RegisterRemoteMethods()
	{
		// The returned index is what InvokeMethodEverywhere uses. The name and the three float
		// arguments must match OnObjectScored.
		_onObjectScoredIndex = RegisterRemoteMethod("OnObjectScored", typeof(Action<float, float, float>));

	}

	public void OnInvisibeansJailOpen()
	{
		if (!string.IsNullOrEmpty(_jailOpenAudio))
		{
			EventInstance? value = AudioManager.CreateAudioEvent(_jailOpenAudio, _jailDoorTransform.position);
			if (value.HasValue)
			{
				_evtJailOpen = value.Value;
				_evtJailOpen.start();
			}
		}
		// This flag is set even when no event was created. Update therefore also checks that the
		// instance is valid.
		_jailOpening = true;

		if (!string.IsNullOrEmpty(_jailOpenAlarmAudio))
		{
			// The alarm is given a default vector rather than the door position.
			AudioManager.PlayOneShot(_jailOpenAlarmAudio, default(UnityEngine.Vector3));
		}
	}

	void Update()
	{
		if (_jailOpening)
		{
			if (_evtJailOpen.isValid())
			{
				// Checked every frame while the jail is opening, so the sound is cut as soon as
				// level audio is disallowed.
				if (!AudioManager.CanLevelElementPlayAudio())
				{
					AudioManager.StopAudioEvent(ref _evtJailOpen);
				}
			}
		}
	}

	void OnDestroy()
	{
		AudioManager.StopAudioEvent(ref _evtJailOpen);
	}

	public void OnInvisibeansJailOpening(float proportion)
	{
		if (_evtJailOpen.isValid())
		{
			// The proportion is forwarded unchanged, so its range is whatever the caller sends.
			_evtJailOpen.setParameterByName(AudioManager.EventMasterData.InvisibeansVisibilityJailParam, proportion, false);
		}
	}

	public void OnInvisibeansJailClose()
	{
		// Closing keys the event off, whereas Update and OnDestroy stop it.
		AudioManager.KeyOffAudioEvent(ref _evtJailOpen);
		_jailOpening = false;
	}

	public void OnObjectScoredServer(GameObject scoredObject)
	{
		var pos = scoredObject.transform.position;
		// The position is split into three floats to match the signature registered for the remote
		// method.
		InvokeMethodEverywhere(_onObjectScoredIndex, new object[] { pos.x, pos.y, pos.z });
	}

	public void OnObjectScored(float posX, float posY, float posZ)
	{
		var position = new UnityEngine.Vector3(posX, posY, posZ);
		AudioManager.PlayOneShot(AudioManager.EventMasterData.InvisibeansCandyOnTarget, position);
	}

	public void OnThiefEscaped(GameObject obj)
	{
		var fgcc = obj.GetComponent<FallGuysCharacterController>();
		// Objects without a character controller and players outside the hider team are ignored.
		// The local player hears the 2D variant and everyone else the 3D one.
		if (fgcc != null && InvisibeansManager.IsHider(fgcc.TeamID))
		{
			var isLocalPlayer = fgcc.IsLocalPlayer;
			AudioManager.PlayOneShot(isLocalPlayer ? AudioManager.EventMasterData.InvisibeansImFree2D : AudioManager.EventMasterData.InvisibeansImFree3D, fgcc.CachedTransform.position);
		}
	}

	[SerializeField, AudioEvent]
	private string _jailOpenAudio = null;

	[SerializeField, AudioEvent]
	private string _jailOpenAlarmAudio = null;

	[SerializeField]
	private Transform _jailDoorTransform = null;

	// non-serialized fields
	private int _onObjectScoredIndex = -1;
	private bool _jailOpening = false;
	private EventInstance _evtJailOpen = new EventInstance();
}

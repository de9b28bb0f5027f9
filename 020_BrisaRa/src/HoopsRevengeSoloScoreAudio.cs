/*
 * Plays a hoop sound and raises a global audio parameter whenever the local or spectated player's
 * solo score goes up. Init reads the score target from the game rules, Start subscribes to solo
 * score events and finds the camera director, and OnDestroy unsubscribes. Each event that passes
 * the filters is compared with the last score stored for that character controller, so only
 * increases play a sound or move the parameter.
 */
using System.Collections.Generic;

using FG.Common;
using FMOD.Studio;

using UnityEngine;

public class HoopsRevengeSoloScoreAudio : GameSystem
{
	public override void Init(MIVAREXNetObjectManager netObjectManager, EntityVsGroupManager entityVsGroupManager, GameRules gameRules, CommonConfig commonConfig)
	{
		base.Init(netObjectManager, entityVsGroupManager, gameRules, commonConfig);

		// Read once here and used later as the divisor for the parameter ratio.
		_scoreTarget = gameRules.GetScoreTarget(0);
	}

	private void Start()
	{
		Events.Broadcaster.Instance.Register<SoloScoreManager.SetSoloScoreEvent>(OnScoreUpdated);
		_cameraDirector = FindObjectOfType<CameraDirector>();
	}

	private void OnDestroy()
	{
		Events.Broadcaster.Instance.Deregister<SoloScoreManager.SetSoloScoreEvent>(OnScoreUpdated);
	}

	private void OnScoreUpdated(SoloScoreManager.SetSoloScoreEvent evt)
	{
		if (string.IsNullOrEmpty(_audioGlobalParamName))
		{
			return;
		}

		var getterNetObject = GameState.GetNetObjectByID(evt.netId);
		if (getterNetObject == null || _cameraDirector == null || !getterNetObject.IsFallGuy)
		{
			return;
		}

		var isSpectatedOrLocalPlayer = getterNetObject.FGCharacterController.IsLocalPlayer || getterNetObject.FGCharacterController == _cameraDirector.SpectatedPlayerController;
		if (!isSpectatedOrLocalPlayer)
		{
			return;
		}

		// A character seen for the first time starts from zero, so its first positive score counts
		// as an increase.
		if (!_prevScore.ContainsKey(getterNetObject.FGCharacterController))
		{
			_prevScore.Add(getterNetObject.FGCharacterController, 0);
		}
		var prevScore = _prevScore[getterNetObject.FGCharacterController];

		// A jump of more than one point picks the gold hoop sound. For example, going from 3 to 6
		// plays gold, and going from 3 to 4 plays regular.
		if (evt.score > prevScore)
		{
			// Play
			AudioManager.PlayOneShot(evt.score - prevScore > 1 ? _goldHoopAudioEvent : _regularHoopAudioEvent, getterNetObject.FGCharacterController.transform.position);

			// Param
			float ratio = Mathf.Clamp01((float)evt.score / _scoreTarget);
			// The parameter is interpolated from base to max by score over target. With base 40,
			// max 100, target 10 and score 5, the ratio is 0.5 and the value is 70.
			AudioManager.SetGlobalParam(_audioGlobalParamName, _baseParamValue + ((_maxParamValue - _baseParamValue) * ratio));

			// The score is stored only on an increase, so an equal or lower score leaves the
			// baseline unchanged and plays nothing.
			_prevScore[getterNetObject.FGCharacterController] = evt.score;
		}
	}

	[SerializeField, AudioEvent]
	private string _regularHoopAudioEvent = null;

	[SerializeField, AudioEvent]
	private string _goldHoopAudioEvent = null;

	[SerializeField, AudioParam]
	private string _audioGlobalParamName = null;

	[SerializeField]
	private float _baseParamValue = 40;

	[SerializeField]
	private float _maxParamValue = 100;

	private Dictionary<FallGuysCharacterController, int> _prevScore = new Dictionary<FallGuysCharacterController, int>();

	private int _scoreTarget = 0;

	protected CameraDirector _cameraDirector = null;
}

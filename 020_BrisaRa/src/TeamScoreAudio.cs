/*
 * Plays sounds when a team score changes, either for the local player's team or, with
 * _playForYourTeam off, for the other teams. Init subscribes to team score events and starts a
 * coroutine that waits for player objects and then records the local team. Every event is ignored
 * until that team is known. Events that arrive before the game is playing only update the
 * remembered score, so later changes are measured from it.
 */
using System.Collections;
using System.Linq;

using FG.Common;

using UnityEngine;
using Rennelor.Tools.Utils;

public class TeamScoreAudio : GameSystem
{
	public override void Init(MIVAREXNetObjectManager netObjectManager, EntityVsGroupManager entityVsGroupManager, GameRules gameRules, CommonConfig commonConfig)
	{
		base.Init(netObjectManager, entityVsGroupManager, gameRules, commonConfig);

		Events.Broadcaster.Instance.Register<PlayerTeamManager.SetTeamScoreEvent>(OnScoreUpdated);
		StartCoroutine(GetLocalTeamID());
	}

	private void OnDestroy()
	{
		Events.Broadcaster.Instance.Deregister<PlayerTeamManager.SetTeamScoreEvent>(OnScoreUpdated);
	}

	private void OnScoreUpdated(PlayerTeamManager.SetTeamScoreEvent evt)
	{
		// Nobody is here? No team, no problem
		if (_localTeamID == null || (_playForYourTeam && evt.teamId != _localTeamID) || (!_playForYourTeam && evt.teamId == _localTeamID))
		{
			// Noop
		}
		else
		{
			// Scores received before play starts set the baseline without any sound.
			if (!GameState.IsGamePlaying)
			{
				_prevLocalTeamScore = evt.score;
				return;
			}

			// A null previous score counts as both a rise and a fall. The first event therefore
			// plays the increase sound if increases are counted, and otherwise the decrease sound
			// if decreases are.
			bool isScoreIncreasing = _countWhenIncreasing && (_prevLocalTeamScore == null || evt.score > _prevLocalTeamScore);
			bool isScoreDecreasing = _countWhenDecreasing && (_prevLocalTeamScore == null || evt.score < _prevLocalTeamScore);

			if (isScoreIncreasing)
			{
				if (!string.IsNullOrEmpty(_onScoreIncreasedAudioEvent))
				{
					AudioManager.PlayOneShot(_onScoreIncreasedAudioEvent);
				}
				_prevLocalTeamScore = evt.score;
			}

			else if (isScoreDecreasing)
			{
				if (!string.IsNullOrEmpty(_onScoreDecreasedAudioEvent))
				{
					AudioManager.PlayOneShot(_onScoreDecreasedAudioEvent);
				}
				_prevLocalTeamScore = evt.score;
			}

			// The score is stored for every event that passes the filter, including one that
			// played nothing, such as a drop while _countWhenDecreasing is off.
			_prevLocalTeamScore = evt.score;
		}
	}

	private IEnumerator GetLocalTeamID()
	{
		// The coroutine runs once. If none of the first player objects is local, _localTeamID
		// stays null and every event is ignored.
		yield return CoroutineUtils.WaitUntil(() => NetObjectManager.PlayerNetObjects.Any());

		foreach (var netObject in NetObjectManager.PlayerNetObjects)
		{
			if (netObject.FGCharacterController.IsLocalPlayer)
			{
				_localTeamID = netObject.FGCharacterController.TeamID;
				break;
			}
		}
	}

	[SerializeField]
	private bool _countWhenIncreasing = true;
	[SerializeField]
	private bool _countWhenDecreasing = false;

	[SerializeField, AudioEvent]
	private string _onScoreIncreasedAudioEvent = null;

	[SerializeField, AudioEvent]
	private string _onScoreDecreasedAudioEvent = null;

	[SerializeField]
	private bool _playForYourTeam = true;

	/// <summary>
	/// With _playForYourTeam off, every other team shares this single previous score.
	/// </summary>
	private int? _prevLocalTeamScore = null;
	private int? _localTeamID = null;
}

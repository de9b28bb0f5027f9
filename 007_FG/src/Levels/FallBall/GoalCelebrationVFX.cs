/*
 * Plays a goal sound and a pooled celebration effect each time the configured team's score rises.
 * It listens for team score events from Awake until OnDestroy.
 */
using FG.Common.LODs;
using UnityEngine;
using FG.Common;
using Events;
using MIVAREX.Utility;

namespace Levels.FallBall
{
#pragma warning disable UNT0006
	public class GoalCelebrationVFX : MonoBehaviour
	{
		[SerializeField]
		private ParticleSystemPool _goalCelebrationVFXPoolPrefab;

		[SerializeField]
		private int _teamIDScoredToTrigger;
		private int _lastUpdateScore = 0;

		private void Awake()
		{
			Broadcaster.Instance.Register<PlayerTeamManager.SetTeamScoreEvent>(HandleUpdateTeamScore);
		}

		public void HandleUpdateTeamScore(PlayerTeamManager.SetTeamScoreEvent evt)
		{
			// Only a score above the last one that triggered counts. After a rise from 0 to 1,
			// another event with a score of 1 plays nothing.
			if (evt.score > _lastUpdateScore && evt.teamId == _teamIDScoredToTrigger)
			{
				AudioManager.PlayOneShot(AudioManager. EventMasterData.BallScore, default);
				Singleton<ObjectPoolManager>.Instance.PlayOneShotAndReturn(_goalCelebrationVFXPoolPrefab, transform.position,
					transform.rotation, LodLevel.Low);
				_lastUpdateScore = evt.score;
			}
		}

		private void OnDestroy()
		{
			Broadcaster.Instance.Deregister<PlayerTeamManager.SetTeamScoreEvent>(HandleUpdateTeamScore);
		}
	}
}

using Catapult.Network.RemoteServices;
using FallGuys.Player.Protocol.Client.Episodes;
using System.Linq;
using UnityEngine;
using Events;

namespace BrisaRa
{
	/// <summary>
	/// Used to get the final results from the EndScreenViewModel. It also determines qualification status and shows the correct badge type if is qualified
	/// </summary>
	public class EndRoundBadgeProcessor : MonoBehaviour
    {
        [Header("References")]
        [SerializeField] BadgeDataViewModel _badgeViewModel = null;

		private EventSystem.Handle? _roundReportHandle;
		private EventSystem.Handle? _episodeCompleteHandle;

		private void Awake()
		{
			if (_badgeViewModel != null)
			{
				// Hidden until a report arrives, so nothing shows before there is data.
				_badgeViewModel.gameObject.SetActive(false);
			}

			_roundReportHandle = Broadcaster.Instance.Register<RoundReportReceivedEvent>(OnRoundReportReceived);
			_episodeCompleteHandle = Broadcaster.Instance.Register<CompleteEpisodeReceivedEvent>(OnEpisodeCompletedReceived);
		}

		private void OnDestroy()
		{
			Broadcaster.Instance.Deregister(_roundReportHandle);
			Broadcaster.Instance.Deregister(_episodeCompleteHandle);
		}

		private void OnRoundReportReceived(RoundReportReceivedEvent evt)
		{
			BadgeData badgeData = evt.RoundReportDto.GetBadgeData();
			SetBadgeData(badgeData);
		}

		/// <summary>
		/// Called when we receive confirmation that the episode is complete. Check if the completed round is the final round and if so, update to the correct final badge.
		/// </summary>
		private void OnEpisodeCompletedReceived(CompleteEpisodeReceivedEvent evt)
		{
			// Rounds may be null or empty; LastOrDefault then yields null and the badge from the
			// round report stays.
			CompletedRoundDto roundReport = evt.CompleteEpisodeDto.Rounds?.LastOrDefault();

			if (roundReport != null && roundReport.Qualified)
			{
				BadgeData badgeData = roundReport.GetBadgeData();
				SetBadgeData(badgeData);
			}
		}

		private void SetBadgeData(BadgeData badgeData)
		{
			if (_badgeViewModel == null)
			{
				return;
			}

			_badgeViewModel.gameObject.SetActive(true);
			_badgeViewModel.SetBadgeData(badgeData);
		}
	}
}

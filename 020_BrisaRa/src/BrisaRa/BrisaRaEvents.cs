/*
 * Payload types implementing IEvent: a rewards-sequence flag struct, a top-bar visibility request
 * with an optional completion callback, and a pause or resume request for menu music.
 */
using Events;

namespace BrisaRa
{
	#region Host/Client Events

	#region Match Events

	public struct OnRewardsSequence : IEvent
	{
		public bool ShowAllPremiumRewards;
		public OnRewardsSequence(bool showAllPremiumRewards)
		{
			ShowAllPremiumRewards = showAllPremiumRewards;
		}
	}

	public class SetTopBarVisibilityEvent : IEvent
	{
		public bool ShouldBeVisible;
		public System.Action OnOperationFinished;

		public SetTopBarVisibilityEvent(bool shouldBeVisible, System.Action onOperationFinished = null)
		{
			ShouldBeVisible = shouldBeVisible;
			OnOperationFinished = onOperationFinished;
		}
	}

	public class SetMenuMusicState : IEvent
	{
		public enum SetState
		{
			Pause,
			Resume
		}

		public SetState Set { get; set; }
	}

	#endregion
	#endregion
}

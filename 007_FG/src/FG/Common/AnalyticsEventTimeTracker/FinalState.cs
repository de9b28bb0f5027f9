namespace FG.Common.AnalyticsEventTimeTracker
{
	/// <summary>
	/// How a tracked analytics flow ended.
	/// </summary>
	public enum FinalState
	{
		Success,
		Cancelled,
		Error,

		// The names the client's states report errors under.
		Failure = Error,
		Aborted = Cancelled,
		NETWORK_ERROR = Error,
		GAME_CLIENT_RESTART_REQUIRED = Error,
	}
	
	public static class FlowsTracked
	{
		public const string ShowStartFlowId = "show_start_flow";
	}
}

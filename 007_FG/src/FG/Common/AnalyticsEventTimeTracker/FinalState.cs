namespace FG.Common.AnalyticsEventTimeTracker
{
	/// <summary>
	/// How a tracked analytics flow ended.
	/// </summary>
	public enum FinalState
	{
		Success,
		Cancelled,
		Error
	}
	
	public static class FlowsTracked
	{
		public const string ShowStartFlowId = "show_start_flow";
	}
}

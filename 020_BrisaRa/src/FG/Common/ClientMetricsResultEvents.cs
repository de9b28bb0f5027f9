namespace FG.Common 
{
    /// <summary>
    /// Carries no data; receiving it is the whole signal.
    /// </summary>
    public class ClientMetricsInitializeCollectionsEvent : Events.IEvent { }

	public class ClientMetricsPlayerHuggedEvent : Events.IEvent { }

	/// <summary>
	/// Reports the metrics result. A failed request still raises this event, so listeners must
	/// check RequestSucceeded.
	/// </summary>
	public class ClientMetricsProcessedEvent : Events.IEvent
	{
		public bool RequestSucceeded { get; private set; }
		public bool CompletedEpisodeReceived { get; private set; }

		/// <summary>
		/// The event constructor.
		/// </summary>
		/// <param name="requestSucceeded">If the metrics update succeeded.</param>
		/// <param name="completedEpisodeReceived">If a completed episode was received.</param>
		public ClientMetricsProcessedEvent(bool requestSucceeded, bool completedEpisodeReceived)
		{
			RequestSucceeded = requestSucceeded;
			CompletedEpisodeReceived = completedEpisodeReceived;
		}
	}
}

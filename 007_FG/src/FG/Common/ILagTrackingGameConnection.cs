namespace FG.Common
{
	/// <summary>
	/// Tracks round-trip lag spikes on a connection and decides when it is bad enough to
	/// disconnect.
	/// </summary>
	public interface ILagTrackingGameConnection
	{
		bool IsTrackingLag();

		/// <summary>
		/// Sampling must be started before TrackLag, because the thresholds come from
		/// disconnectValues.
		/// </summary>
		void StartTrackingLag(int samplesPerSecond, FGDisconnectValues disconnectValues);

		void TrackLag(float lag, float secondsSinceStart);

		// Returns whether spike and duration is greater than threshold
		bool IsThereALongSpike();

        // Returns whether spike and frequency is greater than threshold
        bool AreThereTooManyShortSpikes();

        // If there is not a long spike, this method returns negative infinity
        float GetCurrentLongSpikeLag();
	}
}

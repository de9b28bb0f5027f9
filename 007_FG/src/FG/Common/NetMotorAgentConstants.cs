namespace FG.Common
{
	/// <summary>
	/// Thresholds for when a net motor's change is big enough to replicate, plus send limits.
	/// </summary>
	public static class NetMotorAgentConstants
	{
		/// <summary>
		/// Distances are in metres, for example 0.025 is 2.5 cm of displacement.
		/// </summary>
		public const float MaxDisplacementBeforeNotification = 0.025f;
		public const float MaxRotationDegreesBeforeNotification = 0.089f;
		public const float MaxVelocityChangeBeforeNotification = 0.04f;
		public const float MaxAngularVelocityChangeBeforeNotification = 0.0075f;

		/// <summary>
		/// Squared versions let the code compare against squared lengths without a square root, for
		/// example 0.025 squared is 0.000625.
		/// </summary>
		public const float MaxDisplacementBeforeNotificationSquared = MaxDisplacementBeforeNotification * MaxDisplacementBeforeNotification;
		public const float MaxRotationDegreesBeforeNotificationSquared = MaxRotationDegreesBeforeNotification * MaxRotationDegreesBeforeNotification;
		public const float MaxVelocityChangeBeforeNotificationSquared = MaxVelocityChangeBeforeNotification * MaxVelocityChangeBeforeNotification;
		public const float MaxAngularVelocityChangeBeforeNotificationSquared = MaxAngularVelocityChangeBeforeNotification * MaxAngularVelocityChangeBeforeNotification;

		/// <summary>
		/// Time limits in seconds; state is sent at least every 0.1 s, about 10 times a second.
		/// </summary>
		public const float MaxTimeBetweenTaskSends = 0.2f;
		public const float MaxTimeBetweenStateSends = 0.1f;
		public const int MaxTasksSnapshotsPerSend = 2;
		public const int MaxTasksImportantSnapshotsPerSend = 1;
		public const int MaxStateSnapshotsPerSend = 5;
		public const int MaxStateImportantSnapshotsPerSend = 5;

		/// <summary>
		/// At most 10 snapshots are buffered.
		/// </summary>
		public const int MaxSnapshots = 10;

		// Interpolation reliability
		public const float InterpolationSnapDistanceSqr = 2.25f; // As soon as the path reaches 1.5m, start interpolating
		public const float SingleStateSnapDistanceSqr = 36f; // If, upon Receive, there is only a single state in our internal list, only interpolate to it if it's within 6m ahead
		/// <summary>
		/// That is 1.5625, which is 1.25 m squared.
		/// </summary>
		public const float SingleStateStuckSnapDistanceSqr = 1.25f * 1.25f;
	}
}

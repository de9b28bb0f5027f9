using Events;

/// <summary>
/// User has created a new level from empty.
/// </summary>
public class LevelEditorNewLevelCreatedEvent : IEvent
{
}

/// <summary>
/// User has opened up the the level editor with an existing level.
/// </summary>
public class LevelEditorLevelLoadedEvent : IEvent
{
}

/// <summary>
/// User has failed to upload their level for publishing.
/// </summary>
public class LevelEditorPublishUploadFailedEvent : IEvent
{
	/// <summary>
	/// Carries the upload failure through to the publish error analytic unchanged.
	/// </summary>
	public int ErrorCode { get; private set; }
	public string ErrorDescription { get; private set; }

	public LevelEditorPublishUploadFailedEvent(int errorCode, string errorDescription)
	{
		ErrorCode = errorCode;
		ErrorDescription = errorDescription;
	}
}

/// <summary>
/// User has successfully uploaded their level for publishing.
/// </summary>
public class LevelEditorPublishUploadSuccessEvent : IEvent
{
}

/// <summary>
/// Raised when the player tries to publish; ReadyToPublish records whether the level met the
/// publish conditions at that moment.
/// </summary>
public class LevelEditorPublishAttemptEvent : IEvent
{
	/// <summary>
	/// The publish attempt id is passed through as given and is not checked here.
	/// </summary>
	public LevelEditorPublishAttemptEvent(string publishAttemptId, bool readyToPublish)
	{
		PublishAttemptId = publishAttemptId;
		ReadyToPublish = readyToPublish;
	}

	public string PublishAttemptId { get; private set; }
	public bool ReadyToPublish { get; private set; }
}

/*
 * Contract for a voice chat permission flag with an asynchronous check and an optional callback.
 */
using System;

public interface IVoiceChatPlatformPermission
{
	bool HasPermission { get; }

	void CheckPermission(Action<bool> onComplete = null);
}

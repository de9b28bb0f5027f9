/*
 * Reports voice chat permission as always granted, and passes true to the completion callback when
 * one is given.
 */
using System;

public class DefaultVoiceChatPermission : IVoiceChatPlatformPermission
{
    public bool HasPermission => true;

    public void CheckPermission(Action<bool> onComplete = null)
    {
        if (onComplete == null)
            return;

        onComplete(HasPermission);
    }
}

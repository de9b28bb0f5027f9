/*
 * Checks a permission asynchronously, passing a bool to an optional callback, and can display a
 * system message.
 */
using System;

namespace BrisaRa.Fraggle.Permissions
{
    public interface IUGCPlatformPermission
    {
        void CheckPermissionAsync(Action<bool> onComplete = null);
        void DisplaySystemMessage();
    }
}

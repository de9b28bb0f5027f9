/*
 * Default permission implementation: the check completes at once with true, and the system-message
 * call only logs a warning.
 */
using System;
using MIVAREX.Utility;

namespace BrisaRa.Fraggle.Permissions
{
    public class DefaultUGCPermission : IUGCPlatformPermission
    {
        public void CheckPermissionAsync(Action<bool> onComplete = null)
        {
            onComplete?.Invoke(true);
        }

        public void DisplaySystemMessage()
        {
            GDbg.DebugLogWarning("[DefaultUGCPermission] No system message to display on current platform");
        }
    }
}

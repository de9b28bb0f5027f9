/*
 * Grants every platform permission: the check returns true, and the resolve call invokes the
 * callback, if one is given, synchronously with Allowed.
 */
using MIVAREX.Utility;
using FG.Common;

namespace EvsaRa.Common {
    public class DefaultPlatformInterface : IPlatformInterface {

        public void Initialize() {
        }

        public bool CheckUserPermission(PlatformPermissions permission) => true;
        
        public void CheckAndResolveUserPermission(PlatformPermissions permission, OnResolvePermissionFinished finishedCallback) => finishedCallback?.Invoke(ResolvePermissionResult.Allowed);
    }
}

/*
 * Static gateway for user-generated-content permission. A platform handler is set, asynchronous
 * checks are forwarded to it, and the result is cached in HasPermission; regaining application
 * focus runs the check again. CheckPermission reads only the cache, so it returns false until some
 * asynchronous check has completed. Callbacks from overlapping asynchronous checks are queued on
 * one delegate, and all of them receive the next result.
 */
using System;
using MIVAREX.Utility;
using UniRx;
using BrisaRa.UI.Core;

namespace BrisaRa.Fraggle.Permissions
{
    public static class UGCPlatformPermissionsHandler
    {
        /// <summary>
        /// Null means no check has finished since startup.
        /// </summary>
        public static bool? HasPermission { get; private set; }

        private static IUGCPlatformPermission _platformPermissionHandler;
        private static Action<bool> _onGotPermissionResponse;

        public static void SetHandler(IUGCPlatformPermission handler)
        {
            _platformPermissionHandler = handler;

            //listen to application focus
            MainThreadDispatcher.OnApplicationFocusAsObservable()
                .Subscribe(OnApplicationFocusChanged);
        }

        public static void CheckPermissionAsync(Action<bool> onComplete = null, bool showSpinner = false)
        {
            if(_platformPermissionHandler == null)
            {
                GDbg.DebugLogWarning("[UGCPlatformPermissionsHandler] Tried to check permission without a handler assigned!");
                // With no handler, false is cached, so a later CheckPermission also returns false
                // without its "not previously ran" warning.
                HasPermission = false;
                onComplete?.Invoke(false);
                return;
            }

            if (showSpinner)
                UIManager.Instance.ShowSpinner();

            // Queued so that a check already in flight also delivers to this callback. Example:
            // two calls before any response both queue their callbacks. The first response runs
            // both once; the second response finds the queue empty.
            _onGotPermissionResponse += onComplete;

            _platformPermissionHandler.CheckPermissionAsync(
                (bool result) => 
                {
                    // The spinner is hidden only by the call that showed it.
                    if (showSpinner)
                        UIManager.Instance.HideSpinner();

                    HasPermission = result;
                    var callbacks = _onGotPermissionResponse;
                    // Cleared before the callbacks run, so each queued callback fires only once.
                    _onGotPermissionResponse = null;
                    callbacks?.Invoke(result);
                });
        }

        public static bool CheckPermission(bool showPermissionPopup = true)
        {
            if(HasPermission != null)
            {
                // The popup shows only for a cached false, and only when a handler is set.
                if(!HasPermission.Value && showPermissionPopup)
                {
                    _platformPermissionHandler?.DisplaySystemMessage();
                }

                return HasPermission.Value;
            }

            GDbg.DebugLogWarning("[UGCPlatformPermissionsHandler] Something went wrong, permission check has not previously ran!");
            return false;
        }

        private static void OnApplicationFocusChanged(bool focus)
        {
            // Losing focus does nothing; only regaining focus starts a new check, with no callback
            // and no spinner.
            if (focus)
            {
                CheckPermissionAsync();
            }
        }
    }
}

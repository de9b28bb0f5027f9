/*
 * Shows _loadingRoot while the customisation handler reports it is waiting for a costume. It
 * refreshes on each onRefreshVisibility callback and once on enable, and disabling unsubscribes
 * and hides the root.
 */
using UnityEngine;

namespace FG.Common
{
    [RequireComponent(typeof(FallguyCustomisationHandler))]
    public class FallGuyCustomisationHandler_LoadingCostume : MonoBehaviour
    {
        [SerializeField] GameObject _loadingRoot;
        [SerializeField] FallguyCustomisationHandler _customisationHandler;

        void OnEnable()
        {
            _customisationHandler.onRefreshVisibility += OnRefreshVisibility;
            // The immediate refresh picks up any state change that happened while this component
            // was disabled.
            OnRefreshVisibility();
        }

        void OnDisable()
        {
            _customisationHandler.onRefreshVisibility -= OnRefreshVisibility;
            if (_loadingRoot != null)
            {
                FG.Common.Utils.GameObjectUtils.ChangeActive(_loadingRoot, false);
            }
        }

        void OnRefreshVisibility()
        {
            if (_loadingRoot == null)
                return;

            FG.Common.Utils.GameObjectUtils.ChangeActive(_loadingRoot, _customisationHandler.IsWaitingForCostume());
        }
    }
}

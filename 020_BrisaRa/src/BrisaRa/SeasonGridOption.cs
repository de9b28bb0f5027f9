/*
 * Grid option that finds its parent reward grid on Awake. It subscribes the grid's SelectOption to
 * clicks while enabled and unsubscribes on disable, so handlers never pile up across enable
 * cycles.
 */
using UnityEngine;

namespace BrisaRa
{
    public class SeasonGridOption : GridOption
    {
        private SeasonScreenRewardGrid _rewardGrid;

        protected override void Awake()
        {
            base.Awake();
            _rewardGrid = GetComponentInParent<SeasonScreenRewardGrid>();
        }

        private void OnEnable()
        {
            if (_rewardGrid != null)
            {
                onClickOption += _rewardGrid.SelectOption;
            }
        }

        private void OnDisable()
        {
            if (_rewardGrid != null)
            {
                onClickOption -= _rewardGrid.SelectOption;
            }
        }
    }
}

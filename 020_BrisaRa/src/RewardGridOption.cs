/*
 * Connects a grid option to the nearest parent RewardGrid, forwarding enter and click events to it
 * while enabled.
 */
using BrisaRa;
using UnityEngine;

public class RewardGridOption : GridOption
{
    private RewardGrid _rewardGrid;

    protected override void Awake()
    {
        base.Awake();
        // Found once in Awake; without a parent grid, no handlers are attached.
        _rewardGrid = GetComponentInParent<RewardGrid>();
    }

    private void OnEnable()
    {
        if (_rewardGrid != null)
        {
            onEnterOption += _rewardGrid.EnterOption;
            onClickOption += _rewardGrid.SelectOption;
        }
    }

    private void OnDisable()
    {
        if (_rewardGrid != null)
        {
            onEnterOption -= _rewardGrid.EnterOption;
            onClickOption -= _rewardGrid.SelectOption;
        }
    }
}

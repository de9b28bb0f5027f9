/*
 * Milestone reward grid that keeps the base grid behaviour and also broadcasts the highlighted
 * option each time it is selected or the highlight moves. Other views can then react without
 * holding a reference to the grid.
 */
using Events;
using BrisaRa.LiveEvents;
using MIVAREX.Utility;
using Newtonsoft.Json;
using UnityEngine;

namespace BrisaRa
{
    public struct MilestoneRewardSelectedGridOptionEvent : IEvent
    {
        public GridOption SelectedOption;

        public MilestoneRewardSelectedGridOptionEvent(GridOption selectedOption)
        {
            SelectedOption = selectedOption;
        }
    }

    public struct MilestoneRewardHighlightedGridOptionEvent : IEvent
    {
        public GridOption HighlightedOption;

        public MilestoneRewardHighlightedGridOptionEvent(GridOption highlightedOption)
        {
            HighlightedOption = highlightedOption;
        }
    }

    public class LiveEventsMilestonesRewardGrid : RewardGrid
    {
        protected override void OnSelect()
        {
            base.OnSelect();
            // The base call runs first, so the event carries the option as the base grid left it.
            Broadcaster.Instance.Broadcast(new MilestoneRewardSelectedGridOptionEvent(_highlightedOption));
        }

        protected override void SetHighlightedOption(int childGridIndex)
        {
            base.SetHighlightedOption(childGridIndex);
            Broadcaster.Instance.Broadcast(new MilestoneRewardHighlightedGridOptionEvent(_highlightedOption));
        }
    }
}

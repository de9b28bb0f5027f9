/*
 * Declares a live-events grid option that adds nothing to RewardGridOption.
 */
using UnityEngine;
using UnityEngine.UI;

public class LiveEventsContainerGridOption : RewardGridOption
{
}

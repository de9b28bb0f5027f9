/*
 * Holds the CMS live events table set by Init and looks up milestone rewards by event id and
 * required XP.
 */
using FG.Common.CMS;
using System;
using UnityEngine;

namespace FG.Common.Definition
{
    [CreateAssetMenu(fileName = "LiveEventsData", menuName = "Fall Guys/LiveEventsData")]
    public class LiveEventsSO : ScriptableObject
    {
        public LiveEventsData LiveEvents { get; private set; }

        public void Init(LiveEventsData liveEventsData)
        {
            LiveEvents = liveEventsData;
        }

        [Obsolete("Several milestones can have the same amount of XP required, this method will return always the first one")]
        public Reward GetMilestoneReward(string liveEventId, int xpMilestone, int index)
        {
            Reward reward = null;
            if (LiveEvents != null && LiveEvents.TryGetValue(liveEventId, out LiveEvent liveEvent))
            {
                if(liveEvent.Milestones == null)
                {
                    return reward;
                }

                foreach (var milestone in liveEvent.Milestones)
                {
                    if (milestone.XpRequired == xpMilestone)
                    {
                        reward = milestone.Reward;
                        break;
                    }
                }
            }

            return reward;
        }
    }
}

/*
 * Defines pooled analytics events for live event progress. For a completed challenge, the static
 * TrackEvent takes an instance from the shared CatapultAnalytics pool. It copies into it the event
 * id, the start and end times, milestone and challenge totals and completions, and current and
 * required XP from a LiveEventData, then hands the instance to CatapultAnalytics.TrackEvent.
 * ToDictionary writes the same values out under camelCase keys. The milestone event carries a
 * similar set of read-only properties, plus the number of the milestone reached.
 */
using Catapult.Analytics;
using static FG.Common.CatapultAnalyticsService;
using BrisaRa.LiveEvents;
using System.Collections.Generic;

public partial class CatapultAnalyticsClient
{
    public partial class LiveEvent
    {
        public LiveEvent()
        {
            
        }
        
        
        /// <summary>
        /// Analytics event sent as "liveEvent:eventChallengeComplete" with normal priority; every
        /// settable property has a private setter, so values enter only through TrackEvent and are
        /// reset only through Clear.
        /// </summary>
        public class LiveEventChallengeCompletedEvent : IPooledAnalyticsEvent
        {
            public string EventType
            {
                get { return "liveEvent:eventChallengeComplete"; }
            }

            public EventPriority Priority
            {
                get { return EventPriority.Normal; }
            }

            public string LiveEventId { get; private set; }
            public string LiveEventChallengeId { get; private set; }
            public long LiveEventStartTime { get; private set; }
            public long LiveEventEndTime { get; private set; }
            public int LiveEventMilestonesTotal { get; private set; }
            public int LiveEventMilestonesComplete { get; private set; }
            public int LiveEventChallengesTotal { get; private set; }
            public int LiveEventChallengesComplete { get; private set; }
            public int LiveEventXpCurrent { get; private set; }
            public int LiveEventXpMax { get; private set; }

            /// <summary>
            /// Runs once, before the type is first used (for example by the first TrackEvent call),
            /// so the pool is asked to prepare 2 instances before any is requested.
            /// </summary>
            static LiveEventChallengeCompletedEvent()
            {
                const int cMaxPoolItems = 2;
                CatapultAnalytics.EventPools.Prepool<LiveEventChallengeCompletedEvent>(cMaxPoolItems);
            }
            
            /// <summary>
            /// Returns every property to its default, null for strings and zero for numbers, so a
            /// reused pooled instance holds nothing from an earlier send.
            /// </summary>
            public void Clear()
            {
                LiveEventId = null;
                LiveEventChallengeId = null;
                LiveEventStartTime = 0;
                LiveEventEndTime = 0;
                LiveEventMilestonesTotal = 0;
                LiveEventMilestonesComplete = 0;
                LiveEventChallengesTotal = 0;
                LiveEventChallengesComplete = 0;
                LiveEventXpCurrent = 0;
                LiveEventXpMax = 0;
            }
            
            /// <summary>
            /// The totals come from the counts of MilestoneDatas and ChallengeDatas. The completed
            /// counts and the XP figures come from the helper methods on liveEventData. challengeId
            /// is stored exactly as passed.
            /// </summary>
            public static void TrackEvent(LiveEventData liveEventData, string challengeId)
            {
                var eventData = CatapultAnalytics.EventPools.Get<LiveEventChallengeCompletedEvent>();
                eventData.LiveEventId = liveEventData.Id;
                eventData.LiveEventChallengeId = challengeId;
                // DataDto.StartsAt must hold a value, since Value on an empty nullable throws; the
                // end time comes from GetExpirationTime, and both go through the same conversion
                // helper so they share one unit.
                eventData.LiveEventStartTime = AnalyticsUtils.ConvertToUnixTimestamp(liveEventData.DataDto.StartsAt.Value);
                eventData.LiveEventEndTime = AnalyticsUtils.ConvertToUnixTimestamp(liveEventData.GetExpirationTime());
                eventData.LiveEventMilestonesTotal = liveEventData.MilestoneDatas.Count;
                eventData.LiveEventMilestonesComplete = liveEventData.GetMilestonesCompleted();
                eventData.LiveEventChallengesTotal = liveEventData.ChallengeDatas.Count;
                eventData.LiveEventChallengesComplete = liveEventData.GetChallengesCompleted();
                eventData.LiveEventXpCurrent = liveEventData.GetCurrentXp();
                eventData.LiveEventXpMax = liveEventData.GetXpRequiredToComplete();
                CatapultAnalytics.TrackEvent(eventData);
            }
            
            /// <summary>
            /// Dictionary.Add throws on a key that is already present, so dict must arrive without
            /// any of these ten keys.
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("liveEventId", LiveEventId);
                dict.Add("liveEventChallengeId", LiveEventChallengeId);
                dict.Add("liveEventStartTime", LiveEventStartTime);
                dict.Add("liveEventEndTime", LiveEventEndTime);
                dict.Add("liveEventMilestonesTotal", LiveEventMilestonesTotal);
                dict.Add("liveEventMilestonesComplete", LiveEventMilestonesComplete);
                dict.Add("liveEventChallengesTotal", LiveEventChallengesTotal);
                dict.Add("liveEventChallengesComplete", LiveEventChallengesComplete);
                dict.Add("liveEventXpCurrent", LiveEventXpCurrent);
                dict.Add("liveEventXpMax", LiveEventXpMax);
            }
        }

        public partial class LiveEventMilestoneReachedEvent : IPooledAnalyticsEvent
        {
            /// <summary>
            /// This type string is what separates this event from the challenge event, which shares
            /// most of the same properties.
            /// </summary>
            public string EventType { get { return "liveEvent:milestoneReached"; } }

            public EventPriority Priority
            {
                get { return EventPriority.Normal; }
            }

            public string LiveEventId { get; private set; }
            public long LiveEventStartTime { get; private set; }
            public long LiveEventEndTime { get; private set; }
            public int LiveEventMilestonesTotal { get; private set; }
            public int LiveEventMilestonesComplete { get; private set; }
            public int LiveEventMilestoneNumber { get; private set; }
            public int LiveEventChallengesTotal { get; private set; }
            public int LiveEventChallengesComplete { get; private set; }
            public int LiveEventXpCurrent { get; private set; }
            public int LiveEventXpMax { get; private set; }
            
        }
    }
}

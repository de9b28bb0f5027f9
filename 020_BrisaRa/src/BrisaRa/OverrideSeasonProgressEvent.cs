/*
 * Event payload carrying a fame value; each SeasonRewardViewModel redraws its progress bar from
 * it.
 */
namespace BrisaRa
{
    public class OverrideSeasonProgressEvent : Events.IEvent
    {
        public int OverridenFame;

        public OverrideSeasonProgressEvent(int overridenFame)
        {
            OverridenFame = overridenFame;
        }
    }
}

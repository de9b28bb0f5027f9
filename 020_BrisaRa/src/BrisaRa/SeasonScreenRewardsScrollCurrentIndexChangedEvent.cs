/*
 * Event payload holding one flag and two indices, all set once in the constructor; it has no
 * behavior of its own.
 */
namespace BrisaRa
{
    public class SeasonScreenRewardsScrollCurrentIndexChangedEvent : Events.IEvent
    {
        public bool IsInstantReward;
        public int CurrentInstantIndex;
        public int CurrentFameIndex;

        public SeasonScreenRewardsScrollCurrentIndexChangedEvent(bool isInstantReward, int currentInstantIndex, int currentFameIndex)
        {
            IsInstantReward = isInstantReward;
            CurrentInstantIndex = currentInstantIndex;
            CurrentFameIndex = currentFameIndex;
        }
    }
}

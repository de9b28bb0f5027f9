using Events;

namespace BrisaRa.Challenges
{
    /// <summary>
    /// The challenge screens' background images were picked again from the CMS schedules.
    /// </summary>
    public struct ChallengesBackgroundRefreshed : IEvent
    {
    }
}

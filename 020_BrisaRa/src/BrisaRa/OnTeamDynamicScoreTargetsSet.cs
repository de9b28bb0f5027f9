using Events;

namespace BrisaRa
{
    /// <summary>
    /// Raised when the teams' score targets for the round have been set.
    /// </summary>
    public struct OnTeamDynamicScoreTargetsSet : IEvent
    {
    }
}

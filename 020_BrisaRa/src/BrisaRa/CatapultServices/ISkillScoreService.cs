/*
 * Adds a debug setter for the skill score to the refresh contract.
 */
using Catapult.Network.RemoteServices;


namespace BrisaRa.CatapultServices
{
    public interface ISkillScoreService : IRemoteRefreshService
    {
        void DebugChangeSkillScore(int newSkillScore);
    }
}

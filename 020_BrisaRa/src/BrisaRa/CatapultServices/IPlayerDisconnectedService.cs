/*
 * Maps a forced disconnect reason to an error message string.
 */
using Catapult.Network.RemoteServices;
using FG.Common;

namespace BrisaRa.CatapultServices
{
    public interface IPlayerDisconnectedService : IConnectionRemoteService
    {
        string GetErrorMessage(EnumDisconnectReasonForced reason);
    }
}

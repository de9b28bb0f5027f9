/// <summary>
/// Returns true only for the EmailChange, UserDisconnect and Authentication leave reasons, and
/// false for any other reason.
/// </summary>
public static class LobbyUtils
{
    public static bool LeftLobbyDueToDisconnect(FG.Common.LeaveLobbyReason reason)
    {
        if (reason == FG.Common.LeaveLobbyReason.EmailChange ||
            reason == FG.Common.LeaveLobbyReason.UserDisconnect ||
            reason == FG.Common.LeaveLobbyReason.Authentication)
        {
            return true;
        }
        
        return false;
    }
}

/*
 * Looks up lobby members by id or by host role through linear scans of the member list. A null
 * lobby or a null member list gives false or -1. Each search stops at the first match, so list
 * order decides among duplicates.
 */
using FallGuys.Lobby.Protocol.Client.Lobbies;

public static class LobbyDtoExtensions
{
    /// <summary>
    /// Ids compare with ordinal, case-sensitive string equality, so a case difference means no
    /// match. memberDto stays null on failure.
    /// </summary>
    public static bool TryGetMemberDto(this LobbyDto lobbyDto, string memberId, out LobbyMemberDto memberDto)
    {
        memberDto = null;

        var lobbyMembers = lobbyDto?.Members;
        if (lobbyMembers == null)
        {
            return false;
        }

        for (int i = 0, count = lobbyMembers.Count; i < count; ++i)
        {
            LobbyMemberDto candidateMemberDto = lobbyMembers[i];
            if (candidateMemberDto.Id == memberId)
            {
                memberDto = candidateMemberDto;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the member's index, or -1 for no lobby, no members or no match.
    /// </summary>
    public static int GetMemberIndex(this LobbyDto lobbyDto, string memberId)
    {
        var lobbyMembers = lobbyDto?.Members;
        if (lobbyMembers == null)
        {
            return -1;
        }

        for (int i = 0, count = lobbyMembers.Count; i < count; ++i)
        {
            LobbyMemberDto candidateMemberDto = lobbyMembers[i];
            if (memberId == candidateMemberDto.Id)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Returns the first member holding the Host role; any later member with that role is ignored.
    /// </summary>
    public static bool TryGetHostMemberDto(this LobbyDto lobbyDto, out LobbyMemberDto memberDto)
    {
        memberDto = null;

        var lobbyMembers = lobbyDto?.Members;
        if (lobbyMembers == null)
        {
            return false;
        }

        for (int i = 0, count = lobbyMembers.Count; i < count; ++i)
        {
            LobbyMemberDto candidateMemberDto = lobbyMembers[i];
            if (candidateMemberDto.Role == LobbyMemberRole.Host)
            {
                memberDto = candidateMemberDto;
                return true;
            }
        }

        return false;
    }
}

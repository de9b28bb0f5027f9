/*
 * Minimal private lobby view model that hides the phase message and player count, and listens for
 * party member updates only while it is open. When a party member's reported game state shows they
 * have entered matchmaking or a match, it calls the base class's matchmaking-cancelled handler.
 */
using FG.Common;
using BrisaRa.UI.Core;
using BrisaRa.UI.PrivateLobby;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa
{
    internal class PrivateLobbyScreenMinimalViewModel : PrivateLobbyScreenBaseViewModel
    {
        protected override void OnOpened()
        {
            base.OnOpened();

            // Paired with the unsubscribe in OnClosed so the singleton does not keep calling into
            // a closed screen.
            PartyStateManager.Instance.OnMemberDetailsUpdated += OnMemberUpdated;
        }

        protected override void OnClosed()
        {
            base.OnClosed();

            PartyStateManager.Instance.OnMemberDetailsUpdated -= OnMemberUpdated;
        }

        private void OnMemberUpdated(IPartyMember remotePartyMember)
        {
            // States not listed here fall through the switch and are ignored.
            switch (remotePartyMember.GameState)
            {
                case FG.Common.PartyService.MemberGameState.Queued:
                case FG.Common.PartyService.MemberGameState.ReadyCheck:
                case FG.Common.PartyService.MemberGameState.InGameLobby:
                case FG.Common.PartyService.MemberGameState.Loading:
                case FG.Common.PartyService.MemberGameState.Playing:
                case FG.Common.PartyService.MemberGameState.Spectating:
                    OnMatchmakingCancelled();
                    break;
            }
        }

        protected override bool ShouldShowPhaseMessage()
        {
            return false;
        }

        protected override bool ShouldShowPlayerCount()
        {
            return false;
        }
    }
}

/*
 * Relays server round-progress events to one banner implementation chosen at Initialise. Squad
 * shows that are not scoring games get squad banners; every other case gets the default banners.
 * Player-progress and end-of-round events are forwarded with their fields unpacked. Cleanup
 * deregisters both events and then resets the banner.
 */
using FG.Common;
using Events;
using BrisaRa.UI;
using MIVAREX.Utility;

namespace BrisaRa
{
    /// <summary>
    /// let's players know when new phase or stage begins
    /// </summary>
    public class InGameBannersState : InGameUiState
    {
        private IBannerBase _banner;
        
        private EventSystem.Handle? _handleServerPlayerProgress = null;
        private EventSystem.Handle? _handleServerRoundEnd = null;

        public override void Initialise(ClientGameManager clientGameManager)
        {
            base.Initialise(clientGameManager);

            // The squad-show check comes from the global client state, and the scoring check from
            // the round's rules.
            if (Singleton<GlobalGameStateClient>.Instance.IsSquadShow && !clientGameManager.GameRules.IsScoringGame)
            {
                _banner = new BannersSquad(clientGameManager, this);
            }
            else
            {
                _banner = new BannersDefault(clientGameManager, this);
            }
            
            _handleServerPlayerProgress = Broadcaster.Instance.Register<ServerPlayerProgressedEvent>(HandleServerPlayerProgress);
            _handleServerRoundEnd = Broadcaster.Instance.Register<ServerEndRoundEvent>(HandleServerEndRound);
        }
        
        private void HandleServerPlayerProgress(ServerPlayerProgressedEvent evt)
        {
            _banner?.HandleServerPlayerProgress(evt.PlayerFinished, evt.Succeeded, evt.IsFinalRound, evt.IsLocalPlayer);
        }
        
        private void HandleServerEndRound(ServerEndRoundEvent evt)
        {
            _banner?.HandleServerEndRound(evt.LocalPlayerData);
        }

        public override void Cleanup()
        {
            base.Cleanup();
            
            if (_handleServerRoundEnd != null)
            {
                Broadcaster.Instance.Deregister(_handleServerRoundEnd);
                _handleServerRoundEnd = null;
            }
            
            if (_handleServerPlayerProgress != null)
            {
                Broadcaster.Instance.Deregister(_handleServerPlayerProgress);
                _handleServerPlayerProgress = null;
            }
            
            // Reset runs after both deregistrations, so no forwarded event reaches the banner
            // after it is reset.
            _banner?.Reset();
        }
    }
}

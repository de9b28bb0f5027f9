/*
 * Base behaviour that gives components the game-state view and the client and server singletons;
 * CanExecute lets logic run only during play or preview.
 */
using FG.Common.Network;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common
{
    public class FGBehaviour : MIVAREXMonoBehaviour
    {
        private IGameStateView _cachedGameStateView = null;
        
        /// <summary>
        /// A null Instance is not cached, so it is looked up again on the next call.
        /// </summary>
        public IGameStateView GameState => _cachedGameStateView ?? (_cachedGameStateView = GameStateView.Instance);
        
        public IGameStateClientRequests GameStateClientRequester => ClientGameStateRequests.Instance;
        
        public IGameStateServerActions GameStateServerActioner => ServerGameStateActions.Instance;

        public bool IsInPreview { get; set; }
        protected bool CanExecute => GameState.IsGamePlaying || IsInPreview;
    }
}

/*
 * Posts a feed message when a network object that belongs to a player is unspawned, treating that
 * as a disconnect. The dispatcher handlers are attached in Awake and detached in OnDestroy rather
 * than in the subscribe overrides. Messages are therefore gated by _isFallFeedEnabled, which
 * EnableFallFeedIfNeeded sets when a disconnect hook is present. Unspawns are ignored before the
 * grace period after round start has ended, while a game state view reports the game as not
 * playing, and for net ids already reported. Cleanup empties the reported set when the feed is
 * disabled.
 */
using System.Collections.Generic;
using FG.Common;
using FG.Common.CMS;
using MIVAREX.Utility;

namespace BrisaRa.FallFeed
{
    public class FallFeedPlayerDisconnectHandler : FallFeedHandlerBase
    {
        #region Private properties

        /// <summary>
        /// Stays at MaxValue until a start-game message arrives, so no disconnect is shown before
        /// the round start is known.
        /// </summary>
        private float _timeToEnableDisconnectEvents = float.MaxValue;
        /// <summary>
        /// Net ids already reported, so repeated unspawns of the same id post only once.
        /// </summary>
        private readonly HashSet<MIVAREXNetID> _disconnectedPlayers = new HashSet<MIVAREXNetID>();

        #endregion

        #region Unity Methods
        
        private void Awake()
        {
            CGMDespatcher.OnGameServerUnspawnNetObject += OnGameServerUnspawnObject;
            CGMDespatcher.m_onGameServerStartGame += OnGameServerStartGame;
        }

        /// <summary>
        /// base.OnDestroy runs DisableFallFeed first, clearing the reported set and the enabled
        /// flag before the handlers are detached.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            CGMDespatcher.OnGameServerUnspawnNetObject -= OnGameServerUnspawnObject;
            CGMDespatcher.m_onGameServerStartGame -= OnGameServerStartGame;
        }

        #endregion
        
        #region Inherited methods

        public override void EnableFallFeedIfNeeded(FG.Common.CMS.FallFeed fallFeedData)
        {
            // Only the presence of a disconnect hook matters, so the loop stops at the first one.
            // With no such hook, the flag is left unchanged.
            foreach (FallFeedHook fallFeedHook in fallFeedData.Hooks)
            {
                if (fallFeedHook.HookType == FallFeedHook.Hook.disconnect)
                {
                    _isFallFeedEnabled = true;
                    SubscribeToEvents();
                    break;
                }
            }
        }

        protected override void Cleanup()
        {
            _disconnectedPlayers.Clear();
        }

        protected override void SubscribeToEvents()
        {
        }

        protected override void UnsubscribeFromEvents()
        {
        }

        #endregion
        
        #region Private methods

        private void OnGameServerStartGame(GameMessageServerStartGame msg)
        {
            // For example, a start time of 10.0 and an ignoreDisconnectEventsDuration of 5 give
            // 15.0. ShouldShowFallFeed ignores unspawns while GameState.SimulationTime is at or
            // below that value.
            _timeToEnableDisconnectEvents = msg.StartRoundTime + _fallFeedData.ignoreDisconnectEventsDuration;
        }

        private void OnGameServerUnspawnObject(GameMessageServerUnspawnObject unspawnedObject)
        {
            MIVAREXNetID playerNetId = unspawnedObject.m_netID;
            if (!ShouldShowFallFeed(playerNetId))
            {
                return;
            }

            // An object with no player key is dropped here and never enters the reported set.
            string playerKey = GetPlayerKeyFromNetId(playerNetId);
            if (!string.IsNullOrEmpty(playerKey))
            {
                _disconnectedPlayers.Add(playerNetId);
                
                // Index 0 matches the single key placed in PlayerKeys below.
                var playerFormat = GetFormatForPlayerNameFromNetId(playerNetId, 0);
                var message = _localisedStrings.GetString(_fallFeedData.disconnectedPattern);
                // The localised pattern receives the coloured {0} placeholder, and the
                // notification view later replaces it with the player's name.
                var disconnectMessage = string.Format(message, playerFormat);
            
                FallFeedManager.FallFeedMessageData data = new FallFeedManager.FallFeedMessageData()
                {
                    PlayerKeys = new[] {playerKey},
                    Message = disconnectMessage,
                };
                
                Events.Broadcaster.Instance.Broadcast(new FallFeedManager.FallFeedMessageEvent(data, FallFeedManager.FallFeedAudio.None));  
            }
        }

        private bool ShouldShowFallFeed(MIVAREXNetID netId)
        {
            // && binds tighter than ||, so the last clause means "a view exists and the game is
            // not playing". When there is no view, that clause does not block the message.
            if (!_isFallFeedEnabled || _timeToEnableDisconnectEvents >= GameState.SimulationTime
                || GlobalGameStateClient.Instance.GameStateView != null
                && !GlobalGameStateClient.Instance.GameStateView.IsGamePlaying)
            {
                return false;
            }
            
            if (_disconnectedPlayers.Contains(netId))
            {
                return false;
            }
            
            return true;
        }

        #endregion
    }
}

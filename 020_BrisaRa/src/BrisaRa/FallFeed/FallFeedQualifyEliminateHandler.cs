/*
 * Turns server player-progress messages into feed entries, treating a succeeded message as a
 * qualification and a failed one as an elimination. EnableFallFeedIfNeeded reads the hook list
 * into three flags and subscribes to progress events when any flag is set. UnsubscribeFromEvents
 * resets those flags together with the first-qualifier flag. The first qualification processed
 * gets its own icon and audio. Later ones appear only when the qualification hook is on and
 * first-only is off. BroadCastMessage builds each entry, either as plain text for a team or as a
 * colour placeholder plus the player key for a single player.
 */
using FG.Common;
using FG.Common.CMS;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa.FallFeed
{
    public class FallFeedQualifyEliminateHandler : FallFeedHandlerBase
    {

        #region Private Properties

        /// <summary>
        /// True until the first qualification is handled. It is also cleared when a squad show
        /// hides the first qualifier, so a later qualifier never receives the "first" icon.
        /// </summary>
        private bool _isFirstQualified = true;
        /// <summary>
        /// Set by the qualification_first hook. When it is set, only the first qualification is
        /// announced, even if the qualification hook is also present.
        /// </summary>
        private bool _onlyFirstQualification;
        private bool _roundQualificationEnabled;
        private bool _eliminationEnabled;

        #endregion
        
        #region Public methods

        public override void EnableFallFeedIfNeeded(FG.Common.CMS.FallFeed fallFeedData)
        {
            foreach (FallFeedHook fallFeedHook in fallFeedData.Hooks)
            {
                if (fallFeedHook.HookType == FallFeedHook.Hook.qualification_first)
                {
                    _onlyFirstQualification = true;
                }
                else if (fallFeedHook.HookType == FallFeedHook.Hook.qualification)
                {
                    _roundQualificationEnabled = true;
                }
                else if (fallFeedHook.HookType == FallFeedHook.Hook.elimination)
                {
                    _eliminationEnabled = true;
                }
            }
            
            // No handler is attached unless at least one relevant hook was found.
            if (_onlyFirstQualification || _roundQualificationEnabled || _eliminationEnabled)
            {
                _isFallFeedEnabled = true;
                SubscribeToEvents();
            }
        }

        #endregion
        
        #region Protected methods

        protected override void SubscribeToEvents()
        {
            CGMDespatcher.m_onGameServerPlayerProgress += OnGameServerPlayerProgress;
        }

        protected override void UnsubscribeFromEvents()
        {
            // Resetting here lets a later EnableFallFeedIfNeeded reread every hook and restart
            // first-qualifier tracking.
            _isFirstQualified = true;
            _onlyFirstQualification = false;
            _roundQualificationEnabled = false;
            _eliminationEnabled = false;

            CGMDespatcher.m_onGameServerPlayerProgress -= OnGameServerPlayerProgress;
        }
        
        #endregion
        
        #region Private methods

        private void OnGameServerPlayerProgress(GameMessageServerPlayerProgress progressMessage)
        {
            if (progressMessage != null)
            {
                if (progressMessage.succeeded)
                {
                    HandleQualification(progressMessage);
                }
                else
                {
                    HandleElimination(progressMessage);
                }
            }
        }

        private void HandleQualification(GameMessageServerPlayerProgress progressMessage)
        {
            if (!_onlyFirstQualification && !_roundQualificationEnabled)
            {
                return;
            }

            NetworkPlayerDataClient playerData =
                GlobalGameStateClient.Instance.GetClientPlayerDataForPlayerId(progressMessage.playerId);
            if (playerData == null)
            {
                return;
            }

            bool isTeamPlayer = playerData.TeamID != -1;
            bool isSquadShow = GlobalGameStateClient.Instance.IsSquadShow;
            int scoredPoints = 0;
            if (isSquadShow)
            {
                // In squad shows with hiding enabled, qualifiers outside the local party or squad
                // are skipped, but they still use up the first-qualifier slot.
                if (_fallFeedData.hideOtherPlayerEventsInSquadShows && !IsSamePartyOrSquad(playerData))
                {
                    _isFirstQualified = false;
                    return;
                }
                // Squad shows append this player's squad score to the entry. Outside squad shows
                // it stays 0 and is not displayed.
                scoredPoints = ClientSquadManager.Instance.GetSquadPlayerScore(playerData);
            }
            
            if (_isFirstQualified)
            {
                _isFirstQualified = false;
                FallFeedManager.FallFeedAudio audio = FallFeedManager.FallFeedAudio.Qualification_1st;
                // Team players are named by their coloured team name as finished text, with an
                // empty placeholder so that no player keys are sent. Solo players are named by
                // player key and use a coloured {0} placeholder.
                string name = isTeamPlayer ? GetFormattedTeamName(playerData.TeamID) : GetPlayerKeyForPlayerId(playerData.remotePlayerID);
                string formatForPlayerName = isTeamPlayer ? string.Empty : GetFormatForPlayerName(playerData, 0);
                BroadCastMessage(name, formatForPlayerName, _fallFeedData.playerQualifiedFirstIcon,
                    audio, GetColour(playerData), isSquadShow, scoredPoints);
            }
            else if (!_onlyFirstQualification && _roundQualificationEnabled)
            {
                FallFeedManager.FallFeedAudio audio = FallFeedManager.FallFeedAudio.None;
                // Only the audio cue differs for party or squad mates. The icon and text are the
                // same.
                if (IsSamePartyOrSquad(playerData))
                {
                    audio = FallFeedManager.FallFeedAudio.Qualification_squad_member;
                }
                
                string name = isTeamPlayer ? GetFormattedTeamName(playerData.TeamID)  : GetPlayerKeyForPlayerId(playerData.remotePlayerID);
                string formatForPlayerName = isTeamPlayer ? string.Empty : GetFormatForPlayerName(playerData, 0);
                BroadCastMessage(name, formatForPlayerName, _fallFeedData.playerQualifiedIcon,
                    audio, GetColour(playerData), isSquadShow, scoredPoints);
            }
        }

        private void HandleElimination(GameMessageServerPlayerProgress progressMessage)
        {
            if (_eliminationEnabled)
            {
                NetworkPlayerDataClient playerData =
                    GlobalGameStateClient.Instance.GetClientPlayerDataForPlayerId(progressMessage.playerId);
                if (playerData == null)
                {
                    return;
                }

                if (GlobalGameStateClient.Instance.IsSquadShow &&
                    _fallFeedData.hideOtherPlayerEventsInSquadShows &&
                    !IsSamePartyOrSquad(playerData))
                {
                    return;
                }

                FallFeedManager.FallFeedAudio audio = FallFeedManager.FallFeedAudio.None;
                // Uses the elimination cue for party or squad mates and no audio for everyone
                // else.
                if (IsSamePartyOrSquad(playerData))
                {
                    audio = FallFeedManager.FallFeedAudio.Elimination_squad_member;
                }

                // There is no current way to support team eliminated in this context
                string name = GetPlayerKeyForPlayerId(playerData.remotePlayerID);
                string formatForPlayerName = GetFormatForPlayerName(playerData, 0);
                // No squad flag or score is passed, so eliminations never carry score text, even
                // in squad shows.
                BroadCastMessage(name, formatForPlayerName,
                    _fallFeedData.playerEliminatedIcon, audio, GetColour(playerData));
            }
        }

        private void BroadCastMessage(string name, string formatForPlayerName, string spriteName, FallFeedManager.FallFeedAudio audio, string colour, bool isSquadShow = false, int scorePoints = 0)
        {
            // An empty name broadcasts nothing. For example, a team id outside 0 to 3 makes
            // GetFormattedTeamName return null.
            if (!string.IsNullOrEmpty(name))
            {
                string iconSprite = GetFormattedEventIcon(spriteName);
                
                string finalColouredScoredIcon;
                // Here the text are displayed according to team 
                if (isSquadShow)
                {
                    var squadPointsLocalisedText = _localisedStrings.GetString(_fallFeedData.squadScorePattern);
                    var scoreText = GetFormattedScored(scorePoints, squadPointsLocalisedText, colour);
                    
                    finalColouredScoredIcon = iconSprite + " " + scoreText ;
                }
                else
                {
                    // A null icon becomes an empty string.
                    finalColouredScoredIcon = iconSprite ?? "";
                }

                FallFeedManager.FallFeedMessageData data;
                // An empty format means a team entry: name is already final text, so no keys are
                // needed. Otherwise the message holds the {0} placeholder, and name is the key
                // that fills it.
                if (string.IsNullOrEmpty(formatForPlayerName))
                {
                    data = new FallFeedManager.FallFeedMessageData()
                    {
                        PlayerKeys = null,
                        Message = name + " " + finalColouredScoredIcon,
                    };
                }
                else
                {
                    data = new FallFeedManager.FallFeedMessageData()
                    {
                        PlayerKeys = new[] {name},
                        Message = formatForPlayerName + " " + finalColouredScoredIcon,
                    };
                }
                
                Events.Broadcaster.Instance.Broadcast(new FallFeedManager.FallFeedMessageEvent(data, audio));   
            }
        }
        #endregion
    }
}

/*
 * Provides the shared base for fall feed handlers. Each subclass reads the CMS hook list to decide
 * whether to enable itself and subscribe to game events, then uses the protected helpers here to
 * turn player ids, net ids and team ids into rich-text fragments such as colour tags, sprite tags
 * and score text. Player names are never inserted here. GetFormatForPlayerName emits a numbered
 * placeholder such as {0} inside a colour tag, and the notification view fills it later with the
 * resolved display name. DisableFallFeed runs Cleanup, then UnsubscribeFromEvents, then clears the
 * enabled flag, and OnDestroy calls it so every handler tears down with its component.
 */
using FG.Common;
using FG.Common.CMS;
using FG.Common.Definition;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa.FallFeed
{
    public abstract class FallFeedHandlerBase : FGBehaviour
    {
        /// <summary>
        /// Argument {0} is a hex colour without the leading # and {1} is the text. The uppercase
        /// variant is used for the local player's name.
        /// </summary>
        public const string kDefaultUppercasePattern = "<color=#{0}><uppercase>{1}</uppercase></color>";
        public const string kDefaultPattern = "<color=#{0}>{1}</color>";
        /// <summary>
        /// Renders as, for example, colour FFAA00, score 3 and text "pts" giving
        /// &lt;color=#FFAA00&gt;+3 pts&lt;/color&gt;. It is used for squad-show scores.
        /// </summary>
        public const string kScorePattern = "<color=#{0}>+{1} {2}</color>";

        /// <summary>
        /// Wraps the event icon's sprite name so the text component draws it inline.
        /// </summary>
        public const string kSpritePattern = "<sprite name=\"{0}\">";

        [SerializeField]
        [DefaultToFirstInstance]
        protected FallFeedDataSO _fallFeedData;

        [SerializeField]
        [DefaultToFirstInstance]
        protected LocalisedStrings _localisedStrings;

        [SerializeField] private CommonConfig _commonConfig;

        /// <summary>
        /// Subclasses set this when a matching hook is found, and DisableFallFeed clears it. The
        /// disconnect handler checks it before reacting to events.
        /// </summary>
        protected bool _isFallFeedEnabled;

        #region Public

        public abstract void EnableFallFeedIfNeeded(FG.Common.CMS.FallFeed fallFeedData);

        /// <summary>
        /// Runs Cleanup first so subclass caches are cleared, then detaches handlers. It can run
        /// when the feed was never enabled, as OnDestroy does, because removing a delegate that was
        /// never added from a C# event has no effect.
        /// </summary>
        public void DisableFallFeed()
        {
            Cleanup();
            UnsubscribeFromEvents();
            _isFallFeedEnabled = false;
        }

        protected abstract void SubscribeToEvents();

        protected abstract void UnsubscribeFromEvents();

        #endregion

        #region MonoBehaviour

        /// <summary>
        /// Override point where subclasses drop per-round state such as reported players or cached
        /// scores. The base version does nothing.
        /// </summary>
        protected virtual void Cleanup()
        {
            
        }

        protected virtual void OnDestroy()
        {
            DisableFallFeed();
        }

        #endregion

        #region Protected

        protected string GetFormattedEventIcon(string spriteName)
        {
            // A null sprite name passes through as null, so callers can supply their own fallback.
            // An empty string still produces a tag with an empty name.
            return spriteName != null ? string.Format(kSpritePattern, spriteName) : spriteName;
        }
        protected string GetFormattedScored(int score, string pointsLocalisedText, string colour)
        {
            return string.Format(kScorePattern, colour,  score, pointsLocalisedText);
        }
        
        protected string GetPlayerKeyForPlayerId(uint playerId)
        {
            return GameState.PlayerKeyForPlayerId(playerId);
        }

        protected string GetPlayerKeyFromNetId(MIVAREXNetID playerNetId)
        {
            return GameState.PlayerKeyForNetId(playerNetId);
        }
        
        /// <summary>
        /// Resolves client data for the id first. An unknown player gives null data, so the result
        /// is null.
        /// </summary>
        protected string GetFormatForPlayerNameFromPlayerId(uint playerId, int playerIndex)
        {
            NetworkPlayerDataClient playerData = GlobalGameStateClient.Instance.GetClientPlayerDataForPlayerId(playerId);
            return GetFormatForPlayerName(playerData, playerIndex);
        }

        protected string GetFormatForPlayerNameFromNetId(MIVAREXNetID playerNetId, int playerIndex)
        {
            NetworkPlayerDataClient playerData = GlobalGameStateClient.Instance.GetClientPlayerDataForNetId(playerNetId);
            return GetFormatForPlayerName(playerData, playerIndex);
        }

        /// <summary>
        /// Produces a placeholder, not a name. For playerIndex 0 and colour 33CC33, a remote player
        /// gives &lt;color=#33CC33&gt;{0}&lt;/color&gt;, and the local player is also wrapped in
        /// &lt;uppercase&gt;. The notification view fills {n} from its list of player names, so
        /// playerIndex must match the position of that player's key in PlayerKeys. Returns null
        /// when playerData is null.
        /// </summary>
        protected string GetFormatForPlayerName(NetworkPlayerDataClient playerData, int playerIndex)
        {
            if (playerData != null)
            {
                string colour = GetColour(playerData);
                if (playerData.isLocalPlayer)
                {
                    return string.Format(kDefaultUppercasePattern, colour, "{" + playerIndex + "}");
                }
                else
                {
                    return string.Format(kDefaultPattern, colour, "{" + playerIndex + "}");
                }
            }

            return null;
        }

        /// <summary>
        /// Return fallback color if players input is null.
        /// (team player) will have its team color. (Local player or team is not set)  and (OtherPlayer)
        /// (Local player or team is not set) and (team player) sharing party(beta) and squad will have team color.
        /// Rest all will get the fallback color
        /// </summary>
        protected string GetColour(NetworkPlayerDataClient playerData)
        {
            // A missing player gets the configured default colour.
            if (playerData == null)
            {
                return _fallFeedData.defaultColor;
            }

            // Computed up front because both the local player and party or squad mates use it
            // whatever their TeamID. GetTeamColour falls back to the configured teamColor for
            // TeamID -1.
            string teamColour = GetTeamColour(playerData.TeamID);
            bool isTeamPlayer = playerData.TeamID != -1;

            if (playerData.isLocalPlayer)
            {
                return teamColour;
            }
            else if (IsSamePartyOrSquad(playerData))
            {
                return teamColour;
            }
            else
            {
                return isTeamPlayer ? teamColour : _fallFeedData.defaultColor;
            }
        }

        protected string GetTeamColour(int teamId)
        {
            // TeamID -1 means no team, so only real teams look up a colour. ToHtmlStringRGB gives
            // six hex digits without #, which suits the # already present in the patterns.
            string teamColour = _fallFeedData.teamColor;
            if (teamId != -1)
            {
                Color themeColor = CustomisationManager.Instance.GetTeamNameColor(teamId);
                teamColour = ColorUtility.ToHtmlStringRGB(themeColor);
            }
            return teamColour;
        }

        /// <summary>
        /// Returns true when the given player shares the current game-server party with the local
        /// client, or shares a non-zero squad id with the local player.
        /// </summary>
        protected bool IsSamePartyOrSquad(NetworkPlayerDataClient otherPlayer)
        {
            // squad mode must have a playerclient
            if (otherPlayer == null)
            {
                return false;
            }
            // If in a game within the same party or if in squad and with a valid squad id and squad members are same
            if (!string.IsNullOrEmpty(otherPlayer.partyId) && PartyStateManager.Instance != null
                                                           && PartyStateManager.Instance.CurrentGameServerPartyId ==
                                                           otherPlayer.partyId)
            {
                return true;
            }
            
            var clientPlayerManager = GlobalGameStateClient.Instance.ClientPlayerManager;
            NetworkPlayerDataClient localPlayer = clientPlayerManager.LocalPlayer_ReadOnly;
            // SquadID 0 counts as "no squad", so two unsquadded players never match. A missing
            // local player also returns false.
            return localPlayer != null && localPlayer.SquadID != 0 && localPlayer.SquadID == otherPlayer.SquadID;
        }

        /// <summary>
        /// Returns the team name colored wrapped into a color tag.
        /// Ex: On team green ---> <color=#9ec939>Green Team</color>
        /// </summary>
        protected string GetFormattedTeamName(int teamId)
        {
            // Both a colour option and a localised name are required. If either is missing, the
            // result is null, and callers treat null or empty as nothing to show.
            TeamColourOption teamColourOption = _commonConfig.GetTeamColourAssetWithId(teamId);
            string colour = null;
            if (teamColourOption != null)
            {
                colour = ColorUtility.ToHtmlStringRGB(teamColourOption.primaryColour);
            }

            string teamName = null;
            // Only team ids 0 to 3 map to localised names. Any other id logs a warning and ends up
            // returning null.
            switch (teamId)
            {
                case 0:
                    teamName = _localisedStrings.GetString("colour_yellow_team");
                    break;
                case 1:
                    teamName = _localisedStrings.GetString("colour_blue_team");
                    break;
                case 2:
                    teamName = _localisedStrings.GetString("colour_red_team");
                    break;
                case 3:
                    teamName = _localisedStrings.GetString("colour_green_team");
                    break;
                default:
                    Debug.LogWarning($"Localised team name not found for temaId {teamId}");
                    break;
            }
            
            if(string.IsNullOrEmpty(colour) || string.IsNullOrEmpty(teamName)){
                return null;
            }
            else
            {
                return string.Format(kDefaultPattern, colour, teamName);   
            }
        }

        #endregion
    }
}

/*
 * UI state for the intro cameras: plays the level banner and shows the start-of-game message.
 * Initialise registers for the local-player-initialised event and the start-text event, and
 * SetData can supply a TagManager. For an Intro trigger with Popup format, HandleIntroCamsStarted
 * runs a coroutine that waits 3.5 seconds and for the local player, then shows a 6-second popup.
 * For a Start trigger, the start-text event shows the message for 4 seconds in the configured
 * format. ShowStartGameText prefers the per-team message, then the shared message, then the
 * TagManager's tagged or untagged text, and broadcasts the result as an overlay message.
 */
using System.Collections;
using System.Collections.Generic;
using Events;
using BrisaRa.UI;
using FG.Common;
using FG.Common.CMS;
using FG.Common.Definition;
using Levels.Tag;
using Rennelor.Tools.ParsingUtils;
using MIVAREX.Utility;
using Rennelor.Tools.Utils;
using UnityEngine;

namespace BrisaRa
{
    /// <summary>
    /// displays the pov of the players while the intro cams are shown.
    /// </summary>
    public class InGameIntroCameraState : InGameUiState
    {
        [DefaultToFirstInstance(typeof(TeamUIColoursSO))]
        [SerializeField] private TeamUIColoursSO _teamUIColoursData;
        [SerializeField] private TweenLoadingScreenLevelTitle _introCamBannerUI;

        private TagManager _tagManager;
        /// <summary>
        /// Needs a team id other than -1 that indexes inside the array: with two team messages,
        /// team 1 qualifies and team 2 does not.
        /// </summary>
        private bool UseTeamStartGameMessages => !_clientGameManager.GameRules.TeamStartGameMessages.IsNullOrEmpty() && ClientGameManager.LocalPlayerTeamId != -1 && _clientGameManager.GameRules.TeamStartGameMessages.Length > ClientGameManager.LocalPlayerTeamId;
        /// <summary>
        /// The same bounds rule, applied to the team colour list.
        /// </summary>
        private bool UseTeamColours => !_teamUIColoursData.TeamColours.IsNullOrEmpty() && ClientGameManager.LocalPlayerTeamId != -1 && _teamUIColoursData.TeamColours.Count > ClientGameManager.LocalPlayerTeamId;
        /// <summary>
        /// Requires both title and body to be non-empty; a title alone is not enough.
        /// </summary>
        private bool UseStartGameMessage => !string.IsNullOrEmpty((string)_clientGameManager.GameRules.StartGameMessage.Title) && !string.IsNullOrEmpty((string)_clientGameManager.GameRules.StartGameMessage.Body);
        
        private EventSystem.Handle? _handleOnLocalPlayerInitialized = null;
        private EventSystem.Handle? _handleTryShowGameStart = null;

        private bool _localPlayerInitialised;

        public override void Initialise(ClientGameManager clientGameManager)
        {
            base.Initialise(clientGameManager);
            
            _handleOnLocalPlayerInitialized = Broadcaster.Instance.Register<OnLocalPlayerInitialized>(HandleOnLocalPlayerInitialized);
            _handleTryShowGameStart = Broadcaster.Instance.Register<TryShowStartGameTextEvent>(TryShowStartGameText);
        }

        public override void SetData(object data)
        {
            base.SetData(data);

            // The as-cast leaves null for any other data type, which disables the tag-text
            // fallback.
            _tagManager = data as TagManager;
        }
        
        private void HandleOnLocalPlayerInitialized(OnLocalPlayerInitialized obj)
        {
            _localPlayerInitialised = true;
        }
        
        public void HandleIntroCamsStarted()
        {
            if (_introCamBannerUI != null)
            {
                _introCamBannerUI.Play();
            }
            
            if (_clientGameManager.GameRules.StartGameMessageTrigger == StartGameMessageTrigger.Intro && 
                _clientGameManager.GameRules.StartGameMessageFormat == UIOverlayMessageFormat.Popup)
            {
                StartCoroutine(TryShowStartGameMessagePopup());
            }
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();
            
            QuitAnywhere.ShowQuitButton();
            Singleton<RewiredManager>.Instance.SetActiveMap(RewiredConsts.Map.InGameIntroCamera);
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
            Singleton<RewiredManager>.Instance.RestorePreviousMapState((int)RewiredConsts.Player.One);
        }

        private IEnumerator TryShowStartGameMessagePopup()
        {
            // A fixed delay first, then an open-ended wait on the flag set by
            // OnLocalPlayerInitialized.
            yield return CoroutineUtils.WaitForSeconds.Get(3.5f);
            yield return CoroutineUtils.WaitUntil(() => _localPlayerInitialised);
            ShowStartGameText(UIOverlayMessageFormat.Popup, 6f);
        }
        
        private void TryShowStartGameText(TryShowStartGameTextEvent evt)
        {
            // Messages with any other trigger are ignored here; Intro is handled by
            // HandleIntroCamsStarted.
            if (_clientGameManager.GameRules.StartGameMessageTrigger != StartGameMessageTrigger.Start)
                return;

            ShowStartGameText(_clientGameManager.GameRules.StartGameMessageFormat, 4f);
        }

        private void ShowStartGameText(UIOverlayMessageFormat format, float displayDuration)
        {
            // If no branch below applies, the event is still broadcast, with empty title and body
            // and no colour.
            var title = string.Empty;
            var body = string.Empty;
            Color? titleFillColour = null;

            if (UseTeamStartGameMessages)
            {
                SetupTeamStartGameMessagesProperties(out title, out body, out titleFillColour);
            }
            else if (UseStartGameMessage)
            {
                SetupStartGameMessageProperties(out title, out body, out titleFillColour);
            }
            else if (_tagManager != null && GlobalGameStateClient.HasInstance)
            {
                var localPlayer = GlobalGameStateClient.Instance.ClientPlayerManager.LocalPlayer_ReadOnly;
                var playerInControl = localPlayer?.fgcc;
                // Treated as untagged when there is no local player or controller.
                var isTagged = playerInControl != null && playerInControl.IsTagged;
                
                if (isTagged)
                {
                    title = _tagManager.startTaggedText;
                }
                else
                {
                    title = _tagManager.startUntaggedText;
                }
            }
            
            Broadcaster.Instance.Broadcast(new ShowLocalUIOverlayMessageEvent(title, titleFillColour, body, displayDuration, true, format));
        }

        private void SetupTeamStartGameMessagesProperties(out string title, out string body, out Color? titleFillColour)
        {
            // Title and body are passed on as their Id values.
            title = _clientGameManager.GameRules.TeamStartGameMessages[ClientGameManager.LocalPlayerTeamId].Title.Id;
            body = _clientGameManager.GameRules.TeamStartGameMessages[ClientGameManager.LocalPlayerTeamId].Body.Id;
            // The cast to Color? lets the conditional choose between a colour and null.
            titleFillColour = UseTeamColours ? (Color?)_teamUIColoursData.TeamColours[ClientGameManager.LocalPlayerTeamId] : null;
        }

        private void SetupStartGameMessageProperties(out string title, out string body, out Color? titleFillColour)
        {
            title = _clientGameManager.GameRules.StartGameMessage.Title.Id;
            body = _clientGameManager.GameRules.StartGameMessage.Body.Id;

            if (UseTeamColours)
            {
                titleFillColour = _teamUIColoursData.TeamColours[ClientGameManager.LocalPlayerTeamId];
            }
            else
            {
                // Without team colours, the title takes the current round's archetype tag colour
                // from CMS, parsed as an HTML colour string such as "#RRGGBB".
                var cmsDataCategoriesToUse = CMSLoader.Instance.CMSData as FallGuysCMSCommonData;
                
                cmsDataCategoriesToUse.Rounds.TryGetValue(NetworkGameData.currentGameOptions_._roundID, out var round);

                // No colour when the current round id is not in the CMS rounds.
                if (round == null)
                {
                    titleFillColour = null;
                    return;
                }

                if (ColorUtility.TryParseHtmlString(round.Archetype.TagColour, out var colour))
                {
                    titleFillColour = colour;
                }
                else
                {
                    titleFillColour = null;
                    Debug.LogWarning("Impossible to parse tag colour - check " + round.Archetype.Name + " in CMS archetype group");
                }
            }
        }

        public override void Cleanup()
        {
            base.Cleanup();

            // Each handle is nulled after deregistering, so repeated Cleanup calls are harmless.
            if (_handleOnLocalPlayerInitialized != null)
            {
                Broadcaster.Instance.Deregister(_handleOnLocalPlayerInitialized);
                _handleOnLocalPlayerInitialized = null;
            }
            
            if (_handleTryShowGameStart != null)
            {
                Broadcaster.Instance.Deregister(_handleTryShowGameStart);
                _handleTryShowGameStart = null;
            }
        }
    }
}

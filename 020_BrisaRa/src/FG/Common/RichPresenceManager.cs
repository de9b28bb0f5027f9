/*
 * Sets the platform rich presence when the main menu is shown or a game starts. It registers for
 * both broadcast events in Awake and deregisters the stored handles in OnDestroy. Both events send
 * the same message id through the platform service's presence interface.
 */
using BrisaRa;
using System.Collections.Generic;
using Events;
using static GameStateEvents;
using UnityEngine;
namespace FG.Common
{
    /// <summary>
    /// A class to handle updating a user's rich presence, allowing friends to know what you're playing.
    /// </summary>
    public class RichPresenceManager : MonoBehaviour
    {
        /// <summary>
        /// Keeps each registration handle so OnDestroy can deregister exactly what Awake
        /// registered.
        /// </summary>
        private List<EventSystem.Handle> _broadcastHandles = new List<EventSystem.Handle>();
        /// <summary>
        /// Reads through _services on every access, so the serialized PlatformServices must be
        /// assigned before either event fires.
        /// </summary>
        public IRichPresence RichPresence { get { return _services.RichPresence; }}
        [SerializeField] private PlatformServices _services;
        private const string IN_MAIN_MENU = "in_main_menu";
        private const string IN_GAME = "in_game";

        private void Awake()
        {
            _broadcastHandles.Add(Broadcaster.Instance.Register<OnMainMenuDisplayed>(OnMainMenuDisplayed));
            _broadcastHandles.Add(Broadcaster.Instance.Register<GameStartedEvent>(OnGameStarted));
        }

        private void OnDestroy()
        {
            for (int i = 0; i < _broadcastHandles.Count; i++)
            {
                Broadcaster.Instance.Deregister(_broadcastHandles[i]);
            }
            _broadcastHandles.Clear();
        }

        private void OnMainMenuDisplayed(OnMainMenuDisplayed eventData)
        {
            TrySetPresenceData("Fall Guys");
        }

        private void OnGameStarted(GameStartedEvent eventData)
        {
            TrySetPresenceData("Fall Guys");
        }

        private void TrySetPresenceData(string messageId)
        {
            RichPresence.SetPresenceData(messageId);
        }
    }
}

/*
 * Decides whether the fall feed runs and forwards incoming fall-feed messages to the container.
 * Login and option-change events, and OnEnable once CMS data is loaded, trigger a re-evaluation.
 * That re-evaluation resets all message subscriptions and handlers, then either subscribes and
 * configures the handlers for the current round's CMS definition or hides the container. Incoming
 * messages are dropped while _isFallFeedPaused is set. The flag starts true and is cleared by
 * EnableFallFeed or a spectating event. The delayed pause coroutine sets it again and clears the
 * shown notifications.
 */
#region

using System.Collections;
using FG.Common;
using FG.Common.CMS;
using MIVAREX.Utility;
using Events;
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Rennelor.Tools.Utils;

#endregion

namespace BrisaRa.FallFeed
{
    public partial class FallFeedManager : MonoBehaviour
    {
        [SerializeField, DefaultToFirstInstance] private PlayerProfile _playerProfile;
        [SerializeField] private FallFeedContainer _fallFeedContainer;
        [SerializeField] private FallFeedHandlerBase[] _fallFeedHandlers;

        /// <summary>
        /// Handles for message-related subscriptions only. They are released on every re-evaluation
        /// and in OnDisable.
        /// </summary>
        private readonly List<EventSystem.Handle> _notificationHandles = new();
        private EventSystem.Handle? _loginSuccessfulHandle;
        private EventSystem.Handle? _fallFeedOptionChanged;
        /// <summary>
        /// Starts paused, so messages are ignored until EnableFallFeed runs with at least one
        /// handler, or until a spectating event arrives.
        /// </summary>
        private bool _isFallFeedPaused = true;

        public struct FallFeedMessageData
        {
            public string[] PlayerKeys;
            public string Message;

            /// <summary>
            /// Only the message text is checked. PlayerKeys may be null and the data still counts
            /// as valid.
            /// </summary>
            public bool IsValid()
            {
                return !Message.IsNullOrEmpty();
            }
        }
        
        public enum FallFeedAudio
        {
            None,
            Qualification_1st,
            Qualification_squad_member,
            Elimination_squad_member,
        }

        public readonly struct FallFeedMessageEvent : IEvent
        {
            public FallFeedMessageData MessageData { get; }
            public FallFeedAudio Audio { get; }

            /// <summary>
            /// If no audio is given, the event uses None, so the container plays no sound for it.
            /// </summary>
            public FallFeedMessageEvent(FallFeedMessageData messageData, FallFeedAudio audio = FallFeedAudio.None)
            {
                MessageData = messageData;
                Audio = audio;
            }
        }
        
        private void Awake()
        {
            // These two registrations last for the whole lifetime of the object and are released
            // in OnDestroy, not OnDisable. A disabled manager can therefore still be re-evaluated
            // and enabled by login or option changes.
            _loginSuccessfulHandle = Broadcaster.Instance.Register<LoginSuccessfulEvent>(_ =>
                EnableFallFeedIfNeeded());
            _fallFeedOptionChanged = Broadcaster.Instance.Register<FallFeedOptionChangeEvent>(_ =>
                EnableFallFeedIfNeeded());
            // The font size is read once from the profile here. Later setting changes are not
            // picked up by this code.
            _fallFeedContainer.SetFallFeedFontSize(_playerProfile.GraphicsSettings.FallFeedFontSizeSetting);
        }

        private void OnDestroy()
        {
            Broadcaster.Instance.Deregister(_loginSuccessfulHandle);
            Broadcaster.Instance.Deregister(_fallFeedOptionChanged);
        }

        [SuppressMessage("ReSharper", "UnusedMember.Local")]
        public void OnDisable()
        {
            UnSubscribeFromEvents();
        }

        private void OnEnable()
        {
            // EnableFallFeed reads CMSLoader.Instance.CMSData.Rounds, so enabling waits until CMS
            // data exists. Otherwise it is left to the login or option events.
            if (CMSLoader.Instance != null && CMSLoader.Instance.CMSData != null)
            {
                EnableFallFeedIfNeeded();
            }
        }

        private void EnableFallFeedIfNeeded()
        {
            // Releasing the existing subscriptions first keeps repeated calls from registering
            // duplicate message handlers.
            UnSubscribeFromEvents();
            for (var i = 0; i < _fallFeedHandlers.Length; i++)
            {
                _fallFeedHandlers[i].DisableFallFeed();
            }

            if (IsFallFeedEnabled())
            {
                SubscribeToEvents();
                EnableFallFeed();
                _fallFeedContainer.gameObject.SetActive(true);
            }
            else
            {
                _fallFeedContainer.gameObject.SetActive(false);
            }
        }
        
        public bool IsFallFeedEnabled()
        {
            // Both the platform-wide flag and the player's graphics setting must be on.
            return PlayerTargetSettings.FallFeedEnabled && _playerProfile.GraphicsSettings.FallFeed;
        }

        private void EnableFallFeed()
        {
            // With no handlers, the feed stays paused, so messages keep being dropped.
            if (_fallFeedHandlers is null || _fallFeedHandlers.Length == 0)
            {
                return;
            }

            _isFallFeedPaused = false;

            var currentRoundName = Singleton<GlobalGameStateClient>.Instance.GameStateView.CurrentGameLevelName;
            // If the level name is missing or not in the CMS rounds, the pause is still lifted but
            // every handler stays disabled.
            if (currentRoundName != null &&
                CMSLoader.Instance.CMSData.Rounds.TryGetValue(currentRoundName, out var roundDefinition))
            {
                for (int i = 0; i < _fallFeedHandlers.Length; i++)
                {
                    _fallFeedHandlers[i].DisableFallFeed();
                    if (roundDefinition.FallFeed != null)
                    {
                        // A handler is re-enabled only when the round definition has a fall-feed
                        // section. Otherwise it stays disabled from the line above.
                        _fallFeedHandlers[i].EnableFallFeedIfNeeded(roundDefinition.FallFeed);
                    }
                }
            }
        }

        private void SubscribeToEvents()
        {
            _notificationHandles.Add(Broadcaster.Instance.Register<FallFeedMessageEvent>(OnFallFeedMessageEvent));
            _notificationHandles.Add(Broadcaster.Instance.Register<OnSpectatingPlayer>(_ =>
                SetPauseFallFeedMessages(false)));
        }

        private void UnSubscribeFromEvents()
        {
            foreach (var handle in _notificationHandles)
            {
                Broadcaster.Instance.Deregister(handle);
            }

            _notificationHandles.Clear();
        }

        /// <summary>
        /// Messages that arrive while paused, or that have an empty text, are discarded rather than
        /// queued for later.
        /// </summary>
        private void OnFallFeedMessageEvent(FallFeedMessageEvent fallFeedEvent)
        {
            if (_isFallFeedPaused)
            {
                return;
            }

            if (fallFeedEvent.MessageData.IsValid())
            {
                _fallFeedContainer.EnqueueMessage(fallFeedEvent);
            }
        }

        private void SetPauseFallFeedMessages(bool value)
        {
            if (value)
            {
                StartCoroutine(PauseFallFeedAfterASmallDelay());
            }
            else
            {
                _isFallFeedPaused = false;
            }
        }

        private IEnumerator PauseFallFeedAfterASmallDelay()
        {
            // Pausing happens first, then the shown notifications stay on screen for two more
            // seconds before they are cleared. Messages arriving in that window are dropped.
            yield return null; // Wait for a frame so other events can execute first. This allows us to not show a lot of notifications on the other modes.

            _isFallFeedPaused = true;
            yield return CoroutineUtils.WaitForSeconds.Get(2f);
            _fallFeedContainer.ClearAllNotifications();
        }
    }
}

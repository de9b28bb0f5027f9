/*
 * Displays a single fall feed entry. ShowMessage stores the container and message, fills the text
 * and sizes the layout, records the start time and plays a grow-in tween. When the message carries
 * player keys, its text is a format string, and each {n} placeholder is filled with a display name
 * looked up per key. Names that can change stay subscribed until the object is disabled, and each
 * change rebuilds the text and layout. Update disposes the entry once the container's
 * NotificationDuration has passed, and DisposeNotification plays a slide-and-fade tween before
 * handing the entry back to the container through ClearNotification.
 */
using System;
using DG.Tweening;
using FG.Common;
using MIVAREX.Utility;
using Rennelor.Tools.MVVM;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa.FallFeed
{
    [RequireComponent(typeof(Image), typeof(LayoutElement))]
    public class FallFeedNotificationViewModel : ViewModel
    {
        /// <summary>
        /// Private
        /// </summary>

        [Header("TextUI component")] [SerializeField]
        private TextMeshProUGUI _text;

        /// <summary>
        /// Tween durations are in seconds, as DOTween expects.
        /// </summary>
        [Header("Tween")] [SerializeField] private float _appearDuration = .25f;
        /// <summary>
        /// An offset added to the current anchored position during dispose, because the tween is
        /// marked SetRelative.
        /// </summary>
        [SerializeField] private Vector2 _disposeDirection = 10 * Vector2.up;
        [SerializeField] private float _disposeDuration = .25f;

        private FallFeedContainer _container;

        private Image _bgImage;
        /// <summary>
        /// Captured in Awake so the appear fade returns to the prefab's own alpha rather than full
        /// opacity.
        /// </summary>
        private float _bgImageInitialAlpha = 1f;
        private RectTransform _rectTransform;
        private LayoutElement _layoutElement;

        /// <summary>
        /// Time.time when ShowMessage ran. Update compares it with the container's
        /// NotificationDuration.
        /// </summary>
        private float _enableTime;

        /// <summary>
        /// Update keeps firing every frame while the disappear tween runs. This flag makes
        /// DisposeNotification start the tween and the ClearNotification callback once. ShowMessage
        /// resets it when the entry is shown again.
        /// </summary>
        private bool _disposed;

        private FallFeedManager.FallFeedMessageData _messageData;
        /// <summary>
        /// Holds one display name per entry in PlayerKeys, in the same order as the {n}
        /// placeholders in Message.
        /// </summary>
        private string[] _playerNames;

        /// <summary>
        /// Divided by the preferred text height in SetTextLayout to get the background's
        /// pixelsPerUnitMultiplier.
        /// </summary>
        private const float kHeigthRelation = 70f;

        /// <summary>
        /// Bounds for that multiplier. For example, height 20 gives 70 / 20 = 3.5, which is kept.
        /// Height 10 gives 7, which is clamped to 5. Height 50 gives 1.4, which is raised to 2.
        /// </summary>
        private const float kBgMinPixelMultiplier = 2f;
        private const float kBgMaxPixelMultiplier = 5f;

        #region Unity Methods

        /// <summary>
        /// Image and LayoutElement are guaranteed by RequireComponent, and a UI object always has a
        /// RectTransform.
        /// </summary>
        private void Awake()
        {
            _bgImage = GetComponent<Image>();
            _bgImageInitialAlpha = _bgImage.color.a;
            _rectTransform = GetComponent<RectTransform>();
            _layoutElement = GetComponent<LayoutElement>();
        }

        private void Update()
        {
            // Automatically dispose the notification after the delay
            if (_container != null && Time.time > (_enableTime + _container.NotificationDuration))
            {
                DisposeNotification();
            }
        }
        #endregion

        /// <summary>
        /// Public
        /// </summary>
        public void ShowMessage(FallFeedContainer container, FallFeedManager.FallFeedMessageData message
            , float fontSize)
        {
            _disposed = false;
            _container = container;

            _text.fontSize = fontSize;
            // Lets the text box grow to fit the message so the preferred values measured in
            // SetTextLayout match what is drawn.
            _text.autoSizeTextContainer = true;
            _messageData = message;
            // Must run before PlayAppearTween, because that tween reads the preferredHeight that
            // SetTextLayout sets.
            SetMessage();
            _enableTime = Time.time;
            PlayAppearTween();
        }

        /// <summary>
        /// Starts the disappear tween and tell the container to clear the notification from its list
        /// and to call this to be disable and destroyed
        /// </summary>
        public void DisposeNotification()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            // The callback is attached to the text fade, so the container is told only after the
            // text has fully faded.
            PlayDisappearTween(() => _container.ClearNotification(this));
        }

        /// <summary>
        /// Private
        /// </summary>
        private void SetMessage()
        {
            // Without keys, Message is shown verbatim and never passed through string.Format, so
            // any braces in it appear as typed.
            if (_messageData.PlayerKeys.IsNullOrEmpty())
            {
                _text.text = _messageData.Message;
                SetTextLayout(_messageData.Message);
            }
            else
            {
                // Entries stay null until resolved. string.Format renders a null argument as
                // empty, so unresolved names show as blanks until filled.
                _playerNames = new string[_messageData.PlayerKeys.Length];
                if (PlatformServices.Current != null && PlatformServices.Current.PlayerDetailsService != null)
                {
                    for (int i = 0; i < _messageData.PlayerKeys.Length; i++)
                    {
                        PlayerDetailsService.PlayerDetails details;
                        if (PlatformServices.Current.PlayerDetailsService.TryGetPlayerDetails(_messageData.PlayerKeys[i], out details, true))
                        {
                            var isCrossplayEnabled = GlobalGameStateClient.Instance.IsCrossplayMatchmakingEnabled();
                            if (details.ShouldSubscribeToName())
                            {
                                // Copies i for the closure. A captured for-loop variable would
                                // hold its final value by the time a name change arrives.
                                int playerIndex = i;
                                // Listen for changes on the player name and set it
                                details.Name.TakeUntilDisable(this).Subscribe(newName => {
                                    _playerNames[playerIndex] = PlatformUtils.PrependPlatformSpriteToPlayerNameIfNecessary(newName,
                                        details.PlatformId, isCrossplayEnabled);
                                    // Rebuilds the whole message on every name change, using
                                    // whatever names are resolved at that moment.
                                    BuildMessageWithPlayerNames();
                                });
                            }
                            else
                            {
                                _playerNames[i] = PlatformUtils.PrependPlatformSpriteToPlayerNameIfNecessary(details.Name.Value, details.PlatformId, isCrossplayEnabled);
                                BuildMessageWithPlayerNames();
                            }
                        }
                        else
                        {
                            // A key with no player details is shown as "..." rather than left
                            // blank.
                            _playerNames[i] = "...";
                            BuildMessageWithPlayerNames();
                        }
                    }
                }
                else // if we're on local builds there is no playerDetails service to use
                {
                    // Without a player details service, the raw player keys are used as the names.
                    for (int i = 0; i < _playerNames.Length; i++)
                    {
                        _playerNames[i] = _messageData.PlayerKeys[i];
                    }
                    BuildMessageWithPlayerNames();
                }
            }
        }

        private void BuildMessageWithPlayerNames()
        {
            string message = _messageData.Message;
            // Message is a format string such as <color=#..>{0}</color>. _playerNames must contain
            // an entry for the highest placeholder index, or string.Format throws FormatException.
            string newMessage = string.Format(message, _playerNames);
            _text.text = newMessage;
            SetTextLayout(newMessage);
        }

        private void SetTextLayout(string message)
        {
            Vector2 preferredValues = _text.GetPreferredValues(message);
            _layoutElement.preferredWidth = preferredValues.x;
            // The background multiplier is recomputed only when the measured height changes. For
            // example, a height of 35 gives 70 / 35 = 2.
            if (_layoutElement.preferredHeight != preferredValues.y)
            {
                _layoutElement.preferredHeight = preferredValues.y;
                float imageMultiplier = kHeigthRelation / preferredValues.y;
                _bgImage.pixelsPerUnitMultiplier = Mathf.Clamp(imageMultiplier, kBgMinPixelMultiplier, kBgMaxPixelMultiplier);
            }
        }
        
        #region Tweens

        private void PlayAppearTween()
        {
            _bgImage.DOFade(_bgImageInitialAlpha, _appearDuration);
            // The measured height is stored before zeroing, then the height and the vertical scale
            // both animate from 0 up to full size. Ease.OutBack briefly overshoots past 1.
            float preferredHeight = _layoutElement.preferredHeight;
            _layoutElement.preferredHeight = 0;
            var transform = this.transform;
            DOVirtual.Float(0, 1, _appearDuration, t => {
                _layoutElement.preferredHeight = t * preferredHeight;
                Vector3 scale = transform.localScale;
                transform.localScale = new Vector3(scale.x, t, scale.z);
            })
                .SetEase(Ease.OutBack);
        }

        private void PlayDisappearTween(TweenCallback onComplete = null)
        {
            // Moves the entry by _disposeDirection while the background and text fade to zero over
            // the same duration.
            _rectTransform.DOAnchorPos(_disposeDirection, _disposeDuration).SetRelative();
            _bgImage.DOFade(0, _disposeDuration);
            _text.DOFade(0, _disposeDuration).OnComplete(onComplete);
        }

        #endregion
    }
}

/*
 * Shows a four-slot emote overlay (top, right, bottom, left) that mirrors the player's equipped
 * emotes onto paired touch and mouse images. Showing the overlay activates it, enables an input
 * map and refreshes every slot; closing it deactivates it and disables that map. Each slot
 * requests its emote's menu sprite, and the callback swaps in the sprite while keeping the
 * loadable reference behind it. References still held are released when the component is
 * destroyed.
 */
using System;

using FG.Common.Loadables;
using FG.Common.Loadables.Utils;

using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa.Customiser
{
    [Obsolete("Replaced by CustomiserEmoteWheelScreenViewModel.")]
    public class EmoteOverlayController : MonoBehaviour
    {
        [Header("Touch Input")]
        [SerializeField] private Image _emoteTop;
        [SerializeField] private Image _emoteRight;
        [SerializeField] private Image _emoteBottom;
        [SerializeField] private Image _emoteLeft;

        [Header("Mouse Input")]
        [SerializeField] private Image _emoteTopMouseInput;
        [SerializeField] private Image _emoteRightMouseInput;
        [SerializeField] private Image _emoteBottomMouseInput;
        [SerializeField] private Image _emoteLeftMouseInput;

        /// <summary>
        /// One held reference per slot. Each is released before it is replaced and again on
        /// destroy, so a slot keeps at most one sprite reference alive.
        /// </summary>
        private LoadableReference? _emoteTopReference;
        private LoadableReference? _emoteRightReference;
        private LoadableReference? _emoteBottomReference;
        private LoadableReference? _emoteLeftReference;

        /// <summary>
        /// Option last recorded for each slot, indexed 0 top, 1 right, 2 bottom, 3 left.
        /// ResetOldIcon uses it to find slots showing the same emote.
        /// </summary>
        private EmotesOption[] _currentEmoteOptions = new EmotesOption[4];

        /// <summary>
        /// Placeholder sprite put on a slot whose emote is cleared by ResetOldIcon.
        /// </summary>
        [SerializeField] private Sprite _unassignedEmote = null;

        [Header("References")]
        [DefaultToFirstInstance(typeof(PlayerProfile)), SerializeField] private PlayerProfile _playerProfile = null;

        /// <summary>
        /// Releases the held sprite references for all four slots.
        /// </summary>
        private void OnDestroy()
        {
            LoadableUtils.ReleaseReference(ref _emoteTopReference);
            LoadableUtils.ReleaseReference(ref _emoteRightReference);
            LoadableUtils.ReleaseReference(ref _emoteBottomReference);
            LoadableUtils.ReleaseReference(ref _emoteLeftReference);
        }

        public void ShowOverlay()
        {
            gameObject.SetActive(true);
            MIVAREX.Utility.Singleton<RewiredManager>.Instance.EnableMap(0, 0, false);
            RefreshEquippedEmotes();
        }

        public void CloseOverlay()
        {
            gameObject.SetActive(false);
            MIVAREX.Utility.Singleton<RewiredManager>.Instance.DisableMap(0, 0);
        }

        /// <summary>
        /// True only while the GameObject is active in the hierarchy and this component is enabled.
        /// </summary>
        public bool IsOverlayActive()
        {
            return isActiveAndEnabled;
        }

        public void RefreshEquippedEmotes()
        {
            SetEmoteTopSprite(_playerProfile.CustomisationSelections.EmoteTopOption);
            SetEmoteBottomSprite(_playerProfile.CustomisationSelections.EmoteBottomOption);
            SetEmoteLeftSprite(_playerProfile.CustomisationSelections.EmoteLeftOption);
            SetEmoteRightSprite(_playerProfile.CustomisationSelections.EmoteRightOption);
        }

        /// <summary>
        /// A null option leaves the slot's previous option and sprite unchanged. Otherwise the
        /// option is recorded in slot 0 before the sprite request. The callback then releases the
        /// old reference, keeps the new one, clears matching slots and sets both images.
        /// </summary>
        private void SetEmoteTopSprite(EmotesOption emotesOption)
        {
            if (emotesOption == null)
            {
                return;
            }
            _currentEmoteOptions[0] = emotesOption;
            emotesOption.GetMenuDisplaySpriteWhenReady(this, (sprite, reference) =>
            {
                LoadableUtils.ReleaseReference(ref _emoteTopReference);
                _emoteTopReference = reference;

                ResetOldIcon(emotesOption);

                _emoteTop.sprite = sprite;
                _emoteTopMouseInput.sprite = sprite;
            });
        }

        /// <summary>
        /// Same flow as the top slot, using index 1 and the right-hand images.
        /// </summary>
        private void SetEmoteRightSprite(EmotesOption emotesOption)
        {
            if (emotesOption == null)
            {
                return;
            }
            _currentEmoteOptions[1] = emotesOption;
            emotesOption.GetMenuDisplaySpriteWhenReady(this, (sprite, reference) =>
            {
                LoadableUtils.ReleaseReference(ref _emoteRightReference);
                _emoteRightReference = reference;

                ResetOldIcon(emotesOption);

                _emoteRight.sprite = sprite;
                _emoteRightMouseInput.sprite = sprite;
            });
        }

        /// <summary>
        /// Same flow, using index 2 and the bottom images.
        /// </summary>
        private void SetEmoteBottomSprite(EmotesOption emotesOption)
        {
            if (emotesOption == null)
            {
                return;
            }
            _currentEmoteOptions[2] = emotesOption;
            emotesOption.GetMenuDisplaySpriteWhenReady(this, (sprite, reference) =>
            {
                LoadableUtils.ReleaseReference(ref _emoteBottomReference);
                _emoteBottomReference = reference;

                ResetOldIcon(emotesOption);

                _emoteBottom.sprite = sprite;
                _emoteBottomMouseInput.sprite = sprite;
            });
        }

        /// <summary>
        /// Same flow, using index 3 and the left images.
        /// </summary>
        private void SetEmoteLeftSprite(EmotesOption emotesOption)
        {
            if (emotesOption == null)
            {
                return;
            }
            _currentEmoteOptions[3] = emotesOption;
            emotesOption.GetMenuDisplaySpriteWhenReady(this, (sprite, reference) =>
            {
                LoadableUtils.ReleaseReference(ref _emoteLeftReference);
                _emoteLeftReference = reference;

                ResetOldIcon(emotesOption);

                _emoteLeft.sprite = sprite;
                _emoteLeftMouseInput.sprite = sprite;
            });
        }

        /// <summary>
        /// Compares names against every recorded slot, including the caller's own slot, because it
        /// was recorded before the request. Each match gets the placeholder on both images, and its
        /// entry is set to null; the caller then puts its sprite back on its own slot. Example: one
        /// emote is recorded in both top and left. When top's sprite arrives, left shows the
        /// placeholder, both entries become null, and top shows the new sprite.
        /// </summary>
        private void ResetOldIcon(EmotesOption emotesOption)
        {
            for (int i = 0; i < _currentEmoteOptions.Length; i++)
            {
                EmotesOption emo = _currentEmoteOptions[i];
                if (emo != null && emo.name == emotesOption.name)
                {
                    switch (i)
                    {
                        case 0:
                            _emoteTop.sprite = _unassignedEmote;
                            _emoteTopMouseInput.sprite = _unassignedEmote;
                            break;
                        case 1:
                            _emoteRight.sprite = _unassignedEmote;
                            _emoteRightMouseInput.sprite = _unassignedEmote;
                            break;
                        case 2:
                            _emoteBottom.sprite = _unassignedEmote;
                            _emoteBottomMouseInput.sprite = _unassignedEmote;
                            break;
                        case 3:
                            _emoteLeft.sprite = _unassignedEmote;
                            _emoteLeftMouseInput.sprite = _unassignedEmote;
                            break;
                    }
                    _currentEmoteOptions[i] = null;
                }
            }
        }
    }
}

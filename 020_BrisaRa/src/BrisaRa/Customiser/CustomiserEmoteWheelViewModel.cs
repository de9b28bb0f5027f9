/*
 * Drives a four-slot emote wheel in the customiser, exposing one sprite per direction for binding
 * and reassigning the highlighted emote when a slot is pressed. SetData must run first: it stores
 * the emotes section and the selected emote that every later call reads, then fills all four
 * slots. Pressing a slot binds the selected emote to that direction in the player profile through
 * the section, refreshes the wheel and the section's D-pad icons, previews the emote and
 * broadcasts a selection event. Each slot keeps the loadable reference behind its sprite, so the
 * sprite stays loaded while shown and is released on replacement or destruction.
 */
using DG.Tweening;
using FG.Common.Loadables;
using FG.Common.Loadables.Utils;
using Rennelor.Tools.MVVM;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa.Customiser
{
    /// <summary>
    /// Each direction has the same three parts: a sprite property, a reference field and a setter.
    /// Adding a fifth slot means extending all three, plus RefreshEquippedEmotes and OnDestroy.
    /// </summary>
    public class CustomiserEmoteWheelViewModel : ViewModel
    {
        /// <summary>
        /// Shown in any slot whose section option is null, meaning no emote is bound to that
        /// direction.
        /// </summary>
        [SerializeField] private Sprite _unassignedEmoteSprite;

        public Sprite EmoteTopSprite
        {
            get;
            private set;
        }
        public Sprite EmoteRightSprite
        {
            get;
            private set;
        }
        public Sprite EmoteBottomSprite
        {
            get;
            private set;
        }
        public Sprite EmoteLeftSprite
        {
            get;
            private set;
        }

        /// <summary>
        /// Both fields are only set by SetData, and every other public method reads them without a
        /// null check.
        /// </summary>
        private CustomiserEmotesSection _customiserEmotesSection;
        private EmotesOption _selectedEmote;

        /// <summary>
        /// Nullable handles to the loaded assets behind the four sprites; each is released before
        /// being overwritten and again in OnDestroy.
        /// </summary>
        private LoadableReference? _emoteTopReference;
        private LoadableReference? _emoteRightReference;
        private LoadableReference? _emoteBottomReference;
        private LoadableReference? _emoteLeftReference;

        /// <summary>
        /// Releases all four slot references so their sprites can unload once the wheel is gone.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            LoadableUtils.ReleaseReference(ref _emoteTopReference);
            LoadableUtils.ReleaseReference(ref _emoteRightReference);
            LoadableUtils.ReleaseReference(ref _emoteBottomReference);
            LoadableUtils.ReleaseReference(ref _emoteLeftReference);
        }

        public void SetData(CustomiserEmoteWheelData emoteWheelData)
        {
            _customiserEmotesSection = emoteWheelData.CustomiserEmotesSection;
            _selectedEmote = emoteWheelData.SelectedEmote;

            RefreshEquippedEmotes();
        }

        /// <summary>
        /// Reads the section's current bindings, so it must be called again after any binding
        /// change; AssignEmoteToDirectionInPlayerProfile does this itself.
        /// </summary>
        public void RefreshEquippedEmotes()
        {
            SetEmoteTopSprite(_customiserEmotesSection.SelectedOptionUp);
            SetEmoteBottomSprite(_customiserEmotesSection.SelectedOptionBottom);
            SetEmoteLeftSprite(_customiserEmotesSection.SelectedOptionLeft);
            SetEmoteRightSprite(_customiserEmotesSection.SelectedOptionRight);
        }

        /// <summary>
        /// The numbered handlers go clockwise from the top: 1 is Top, 2 Right, 3 Bottom and 4 Left.
        /// </summary>
        public void OnEmote1()
        {
            OnEmote(DPadIconDirection.Top);
        }
        public void OnEmote2()
        {
            OnEmote(DPadIconDirection.Right);
        }
        public void OnEmote3()
        {
            OnEmote(DPadIconDirection.Bottom);
        }
        public void OnEmote4()
        {
            OnEmote(DPadIconDirection.Left);
        }

        /// <summary>
        /// Binding comes before both refreshes so the wheel and the section's icons show the new
        /// assignment. The preview and the broadcast come last.
        /// </summary>
        public void OnEmote(DPadIconDirection direction)
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.CustomiserAccept);
            AssignEmoteToDirectionInPlayerProfile(direction, _selectedEmote);
            RefreshAllEmoteDPadIcons();
            _customiserEmotesSection.PlayEmote(_selectedEmote);

            Events.Broadcaster.Instance.Broadcast(new OnEmoteSpinnerOptionSelected());
        }

        private void RefreshAllEmoteDPadIcons()
        {
            _customiserEmotesSection.RefreshAllEmoteDPadIcons();
        }

        private void AssignEmoteToDirectionInPlayerProfile(DPadIconDirection direction, EmotesOption emotesOption)
        {
            _customiserEmotesSection.BindEmoteToDirectionInPlayerProfile(direction, emotesOption);
            RefreshEquippedEmotes();
        }

        /// <summary>
        /// A null option sets the placeholder at once. Otherwise the sprite arrives through a
        /// callback when ready, and the property changes only then. Before the new handle is
        /// stored, the old handle is released, so each slot holds at most one reference at a time.
        /// </summary>
        private void SetEmoteTopSprite(EmotesOption emotesOption)
        {
            if (emotesOption == null)
            {
                EmoteTopSprite = _unassignedEmoteSprite;
                RaisePropertyChanged(nameof(EmoteTopSprite));
                return;
            }

            emotesOption.GetMenuDisplaySpriteWhenReady(this, delegate(Sprite loadedSprite, LoadableReference? loadableReference)
            {
                LoadableUtils.ReleaseReference(ref _emoteTopReference);
                _emoteTopReference = loadableReference;
                EmoteTopSprite = loadedSprite;
                RaisePropertyChanged(nameof(EmoteTopSprite));
            });
        }
        private void SetEmoteRightSprite(EmotesOption emotesOption)
        {
            if (emotesOption == null)
            {
                EmoteRightSprite = _unassignedEmoteSprite;
                RaisePropertyChanged(nameof(EmoteRightSprite));
                return;
            }
            emotesOption.GetMenuDisplaySpriteWhenReady(this, delegate(Sprite loadedSprite, LoadableReference? loadableReference)
            {
                LoadableUtils.ReleaseReference(ref _emoteRightReference);
                _emoteRightReference = loadableReference;
                EmoteRightSprite = loadedSprite;
                RaisePropertyChanged(nameof(EmoteRightSprite));
            });
        }
        private void SetEmoteBottomSprite(EmotesOption emotesOption)
        {
            if (emotesOption == null)
            {
                EmoteBottomSprite = _unassignedEmoteSprite;
                RaisePropertyChanged(nameof(EmoteBottomSprite));
                return;
            }

            emotesOption.GetMenuDisplaySpriteWhenReady(this, delegate(Sprite loadedSprite, LoadableReference? loadableReference)
            {
                LoadableUtils.ReleaseReference(ref _emoteBottomReference);
                _emoteBottomReference = loadableReference;
                EmoteBottomSprite = loadedSprite;
                RaisePropertyChanged(nameof(EmoteBottomSprite));
            });
        }
        private void SetEmoteLeftSprite(EmotesOption emotesOption)
        {
            if (emotesOption == null)
            {
                EmoteLeftSprite = _unassignedEmoteSprite;
                RaisePropertyChanged(nameof(EmoteLeftSprite));
                return;
            }
            emotesOption.GetMenuDisplaySpriteWhenReady(this, delegate(Sprite loadedSprite, LoadableReference? loadableReference)
            {
                LoadableUtils.ReleaseReference(ref _emoteLeftReference);
                _emoteLeftReference = loadableReference;
                EmoteLeftSprite = loadedSprite;
                RaisePropertyChanged(nameof(EmoteLeftSprite));
            });
        }
    }
}

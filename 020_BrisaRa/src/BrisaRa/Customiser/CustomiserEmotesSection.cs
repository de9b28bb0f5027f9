/*
 * Customiser section for emotes, where choosing an emote plays it on the preview character and
 * opens a wheel that binds it to one of four D-pad directions. Bindings are held in four pending
 * fields that read through to the player's stored emotes while unset. They are copied into
 * CustomisationSelections only when HandleExitScreen is called with keepChanges; otherwise they
 * are dropped and the equipped emote is previewed again. SetData must supply
 * CustomiserEmotesSectionData before the section is enabled, because playback goes through the
 * FallGuyPreviewEmoteHandler found on its Animator. While enabled, the section listens for
 * EmotesDPadRefreshIconsEvent and redraws the direction icons on every emote option.
 */
using System.Collections.Generic;
using FG.Common;
using FallGuys.Player.Protocol.Client.Cosmetics;
using Events;
using Rennelor.Logging;
using BrisaRa.UI.Core;
using System.Linq;
using UnityEngine;
using BrisaRa;

namespace BrisaRa.Customiser
{
    /// <summary>
    /// Setup data passed to SetData; the animator's GameObject must carry a
    /// FallGuyPreviewEmoteHandler.
    /// </summary>
    public struct CustomiserEmotesSectionData
    {
        public Animator CharacterAnimator;

        public CustomiserEmotesSectionData(Animator characterAnimator)
        {
            CharacterAnimator = characterAnimator;
        }
    }

    public class CustomiserEmotesSection : CustomiserSectionBase<EmotesOption, EmoteDto>
    {
        /// <summary>
        /// Each direction returns the pending binding if one was made this session, and otherwise
        /// the emote stored in the profile, so unchanged directions keep their value when written
        /// back.
        /// </summary>
        public EmotesOption SelectedOptionUp { get => _selectedOptionUp ?? _playerProfile.CustomisationSelections.EmoteTopOption; private set => _selectedOptionUp = value; }
        public EmotesOption SelectedOptionBottom { get => _selectedOptionBottom ?? _playerProfile.CustomisationSelections.EmoteBottomOption; private set => _selectedOptionBottom = value; }
        public EmotesOption SelectedOptionLeft { get => _selectedOptionLeft ?? _playerProfile.CustomisationSelections.EmoteLeftOption; private set => _selectedOptionLeft = value; }
        public EmotesOption SelectedOptionRight { get => _selectedOptionRight ?? _playerProfile.CustomisationSelections.EmoteRightOption; private set => _selectedOptionRight = value; }

        private static readonly HashedAnimatorString AnimatorTriggerCostume = new HashedAnimatorString("TriggerCostume");
        const string EmoteNamePrefix = "FG_Emote_";
        const string EmoteParamKey = "Emotes";
        const float EmoteChangingDelay = 0.1f;
        /// <summary>
        /// The emote last previewed or selected; it is replayed on enable and also seeds the grid
        /// highlight, the item info and the emote wheel.
        /// </summary>
        private EmotesOption _previewedEmote = null;

        [SerializeField]
        CustomiserEmoteWheelViewModel _customiserEmoteWheelViewModel;

        private CustomiserEmoteWheelScreenViewModel _emoteWheelPopup;
        private FallGuyPreviewEmoteHandler _emoteAnimationHandler;
        private EventSystem.Handle? _emotesDPadRefreshIconsHandle = null;
        private EmotesOption _selectedOptionUp = null;
        private EmotesOption _selectedOptionBottom = null;
        private EmotesOption _selectedOptionLeft = null;
        private EmotesOption _selectedOptionRight = null;

        /// <summary>
        /// Replays the last previewed emote, or the first option when nothing was previewed. The
        /// inline wheel view receives the previewed emote and no input handler.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            _emotesDPadRefreshIconsHandle = Broadcaster.Instance.Register<EmotesDPadRefreshIconsEvent>(OnEmotesDPadRefreshIconsEvent);

            if (_previewedEmote != null)
            {
                PlayEmote(_previewedEmote);
            }
            else if (Options[0] != null)
            {
                PlayEmote(Options[0]);
            }

            RefreshAllEmoteDPadIcons();

            if(_customiserEmoteWheelViewModel != null)
            {
                _customiserEmoteWheelViewModel.SetData(new CustomiserEmoteWheelData(this, _previewedEmote, null));
                _customiserEmoteWheelViewModel.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Stops the preview animation, hides any open wheel popup and the inline wheel, and
        /// releases the event registration made in OnEnable.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();
            CancelEmote();
            if (_emoteWheelPopup != null)
            {
                _emoteWheelPopup.HideScreen();
            }

            if (_customiserEmoteWheelViewModel != null)
            {
                _customiserEmoteWheelViewModel.gameObject.SetActive(false);
            }

            Broadcaster.Instance.Deregister(_emotesDPadRefreshIconsHandle);
        }

        public override void SetData(object data)
        {
            base.SetData(data);

            if (data is CustomiserEmotesSectionData customiserEmotesSectionData)
            {
                _emoteAnimationHandler = customiserEmotesSectionData.CharacterAnimator.GetComponent<FallGuyPreviewEmoteHandler>();
            }
            else
            {
                MTLog.Debug.LogError(Category.UI, "Data was not CustomiserEmotesSectionData");
            }
        }

        /// <summary>
        /// Uses a fixed order of top, right, bottom, left: the first equipped direction stands for
        /// the whole section, and the result is null if all four are empty.
        /// </summary>
        public override EmotesOption GetEquippedItem(CustomisationSelections customisationSelections) =>
            customisationSelections.EmoteTopOption ??
            customisationSelections.EmoteRightOption ??
            customisationSelections.EmoteBottomOption ??
            customisationSelections.EmoteLeftOption;

        /// <summary>
        /// Uses the same direction order as GetEquippedItem, but looks only at pending bindings.
        /// </summary>
        public override EmotesOption GetSelectedItem() =>
            _selectedOptionUp ?? _selectedOptionRight ?? _selectedOptionBottom ?? _selectedOptionLeft;

        /// <summary>
        /// When an emote is previewed, the grid starts on its index. IndexOf gives -1 when the
        /// emote is not listed, so an emote at index 3 yields InitGrid(3) and a missing emote
        /// yields InitGrid(-1).
        /// </summary>
        protected override void RefreshGridOptionSelectionState()
        {
            if (_previewedEmote)
            {
                var itemIndex = Mathf.Clamp(Options.IndexOf(_previewedEmote), -1, Options.Count);
                _gridOptionSelection.InitGrid(itemIndex);
            }
            else
            {
                base.RefreshGridOptionSelectionState();
            }
        }

        /// <summary>
        /// The item info panel shows the previewed emote whenever one exists and ignores the item
        /// passed in.
        /// </summary>
        protected override void UpdateItemInfo(IItemDefinition item)
        {
            var previewEmote = _previewedEmote as IItemDefinition;
            item = previewEmote ?? item;

            base.UpdateItemInfo(item);
        }

        protected override void PreviewOptionImplementation(EmotesOption emotesOption)
        {
            _previewedEmote = emotesOption;
            PlayEmote(_previewedEmote);
        }

        public void OnEmotesDPadRefreshIconsEvent(EmotesDPadRefreshIconsEvent evt)
        {
            RefreshAllEmoteDPadIcons();
        }

        public void PlayEmote(EmotesOption option)
        {
            _emoteAnimationHandler.PlayEmoteAnimation(option);
        }

        public void CancelEmote()
        {
            _emoteAnimationHandler.CancelPreviewingEmote();
        }

        /// <summary>
        /// Selecting an emote plays it just as a preview does, then opens the binding wheel.
        /// </summary>
        protected override void SelectOptionImplementation(EmotesOption emotesOption)
        {
            _previewedEmote = emotesOption;
            PlayEmote(_previewedEmote);

            OpenEmoteWheel();
        }

        /// <summary>
        /// The wheel receives this section, the previewed emote and the parent input handler. It is
        /// shown with a FadeOut transition lasting EmoteChangingDelay (0.1) and uses a scrim.
        /// </summary>
        public void OpenEmoteWheel()
        {
            if (_emoteWheelPopup != null)
            {
                // We don't have to do anything if the emote wheel has already been opened.
                return;
            }

            AudioManager.PlayOneShot(AudioManager.EventMasterData.CustomiserEmoteWheel, Vector3.zero);
            var inputHandler = GetComponentInParent<CharacterCustomiserInputHandler>();
            var data = new CustomiserEmoteWheelData(this, _previewedEmote, inputHandler);

            var screenData = new ScreenMetaData() { Transition = ScreenTransitionType.FadeOut, TransitionTime = CustomiserEmotesSection.EmoteChangingDelay, UseScrim = true, Data = data };
            _emoteWheelPopup = UIManager.Instance.ShowScreen<CustomiserEmoteWheelScreenViewModel>(screenData);
        }

        public override bool IsAnOptionSelected => _selectedOptionUp != null || _selectedOptionBottom != null || _selectedOptionLeft != null || _selectedOptionRight != null;

        /// <summary>
        /// With keepChanges, all four directions are written (pending or already stored), pending
        /// bindings are cleared, the icons are redrawn and the emotes are marked as edited.
        /// Otherwise the equipped emote is previewed again, the grid highlight is reset and the
        /// pending bindings are discarded.
        /// </summary>
        public override void HandleExitScreen(bool keepChanges)
        {
            if (keepChanges)
            {
                var proxySelections = _playerProfile.CustomisationSelections;
                proxySelections.EmoteTopOption = SelectedOptionUp;
                proxySelections.EmoteRightOption = SelectedOptionRight;
                proxySelections.EmoteBottomOption = SelectedOptionBottom;
                proxySelections.EmoteLeftOption = SelectedOptionLeft;

                SelectedOptionUp = null;
                SelectedOptionRight = null;
                SelectedOptionBottom = null;
                SelectedOptionLeft = null;

                RefreshAllEmoteDPadIcons();
                _customiserMenu.MarkEmotesAsEdited();
            }
            else
            {
                var equippedItem = GetEquippedItem(_playerProfile.CustomisationSelections);
                PreviewOption(equippedItem, false);

                RefreshGridOptionSelectionState();

                SelectedOptionUp = null;
                SelectedOptionRight = null;
                SelectedOptionBottom = null;
                SelectedOptionLeft = null;
            }
        }

        /// <summary>
        /// Nothing is written here; emote bindings reach the profile only through HandleExitScreen.
        /// </summary>
        protected override void EquipOptionImplementation(EmotesOption emotesOption)
        {
            
        }

        protected override List<EmoteDto> GetOwnedList(CosmeticsCollectionDto cosmeticsCollection) => cosmeticsCollection?.Emotes;

        protected override EmotesOption GetItemFromDto(EmoteDto itemDto) =>
           CustomisationManager.Instance.GetEmoteOptionWithId(itemDto.Item.ContentId);

        public void StopEmotePreview()
        {
            CancelEmote();
        }
        /// <summary>
        /// Options may hold null entries, so only the non-null emotes are passed to the audio cache
        /// after the base refresh.
        /// </summary>
        protected override void RefreshOptions(CosmeticsCollectionDto cosmeticsCollection)
        {
            base.RefreshOptions(cosmeticsCollection);

            //Cache the emote audio events added in the refresh
            var validOptions = new List<EmotesOption>();
            foreach (var emote in Options)
            {
                // Need to check for null, as Options may hold empty entries
                if(emote != null)
                {
                    validOptions.Add(emote);
                }
            }
            AudioManager.CacheEmoteIndexAudioEvents(validOptions);
        }

        /// <summary>
        /// Records a pending binding only; the profile does not change until HandleExitScreen keeps
        /// the changes. Directions outside the four cases are ignored, but the inline wheel is
        /// refreshed anyway.
        /// </summary>
        public void BindEmoteToDirectionInPlayerProfile(DPadIconDirection direction, EmotesOption emote)
        {
            Debug.Assert(emote != null);

            switch (direction)
            {
                case DPadIconDirection.Top:
                    SelectedOptionUp = emote;
                    break;
                case DPadIconDirection.Right:
                    SelectedOptionRight = emote;
                    break;
                case DPadIconDirection.Bottom:
                    SelectedOptionBottom = emote;
                    break;
                case DPadIconDirection.Left:
                    SelectedOptionLeft = emote;
                    break;
            }

            _customiserEmoteWheelViewModel.RefreshEquippedEmotes();
        }

        /// <summary>
        /// Inactive children are included so that hidden emote options also show the current
        /// direction icons.
        /// </summary>
        public void RefreshAllEmoteDPadIcons()
        {
            var emoteOptionViewModels = GetComponentsInChildren<CustomiserEmoteOptionViewModel>(includeInactive: true);
            foreach (var emoteOption in emoteOptionViewModels)
            {
                emoteOption.RefreshDPadIcons(this);
            }
        }
    }

}

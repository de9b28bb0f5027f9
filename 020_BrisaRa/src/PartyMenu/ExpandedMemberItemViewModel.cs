/*
 * Drives one party-menu slot in its expanded form, which shows either an invite button or a member
 * nameplate and passes clicks, hover and selection on to the PartyMenuMemberItem given to
 * Initialize. Initialize must run before any click, hover or selection arrives, because those
 * paths use that item without checking it. UpdateGraphics refreshes the nameplate from a
 * MemberInfoProvider and records ShowAudioStatus, which SetSelected later reads to decide on the
 * secondary glyph. Most visual flags are sent out as property-change notifications rather than set
 * on objects directly.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using FG.Common;
using Rennelor.Tools.MVVM;
using MIVAREX.Utility;
using FG.Common.Loadables.Utils;

namespace PartyMenu
{
    public class ExpandedMemberItemViewModel : MemberItemViewModel
    {
        #region Editor fields

        /// <summary>
        /// Serialized group of the invite button's objects: SetInviteEnabled swaps Enabled and
        /// Disabled, and DisabledTextAlpha is the text opacity used while the invite is disabled.
        /// </summary>
        [Serializable]
        private class Invite
        {
            public GameObject Container;
            public GameObject Enabled;
            public GameObject Disabled;
            public CanvasGroup TextCanvasGroup;
            public float DisabledTextAlpha;
            public Toggle Toggle;
            public TweenOnToggleSubMenu TweenOnToggle;
        }

        [Serializable]
        private class Nameplate
        {
            public GameObject Container;
            public CanvasGroup CanvasGroup;
            public TextMeshProUGUI Username;
            public TextMeshProUGUI Nickname;
            public GameObject PartyLeader;
            public GameObject Speaking;
            public AudioStatus AudioStatus;
            public Button MuteButton;
            public Toggle Toggle;
            /// <summary>
            /// Uniform scale for the audio status icon of remote members; local members and empty
            /// slots use 1.
            /// </summary>
            public float RemoteMemberAudioStatusSize = 0.9f;
            public TweenOnToggleSubMenu TweenOnToggle;
            public Image UnselectedAvatarImage;
            public Image SelectedAvatarImage;
        }

        [SerializeField] private Invite _invite;

        [SerializeField] private Nameplate _nameplate;

        [Range(0.0f, 1.0f), SerializeField] private float _defaultAlpha = 1.0f;
        /// <summary>
        /// Nameplate opacity used when the member has left voice chat and the CMS flag passed to
        /// UpdateGraphics is on; in every other case _defaultAlpha applies.
        /// </summary>
        [Range(0.0f, 1.0f), SerializeField] private float _leftVoiceChatAlpha = 0.5f;

        [SerializeField] private GameObject _primaryControllerGlyph;
        [SerializeField] private GameObject _secondaryControllerGlyph;

        #endregion

        #region Private fields

        private bool _showAudioStatus = false;
        private PartyMenuMemberItem _item;

        #endregion

        #region Public properties

        /// <summary>
        /// Unlike the write-only flags below, this one keeps its value, because
        /// UpdateButtonGlyphVisiblity reads it back.
        /// </summary>
        public bool ShowAudioStatus
        {
            get => _showAudioStatus;
            set
            {
                _showAudioStatus = value;
                RaisePropertyChanged(nameof(ShowAudioStatus), _showAudioStatus);
            }
        }

        /// <summary>
        /// Write-only: it holds no state and only forwards the value as a property-change
        /// notification.
        /// </summary>
        public bool ShowPartyLeader
        {
            set => RaisePropertyChanged(nameof(ShowPartyLeader), value);
        }

        public bool ShowPrimaryControllerGlyph
        {
            set => RaisePropertyChanged(nameof(ShowPrimaryControllerGlyph), value);
        }

        public bool ShowSecondaryControllerGlyph
        {
            set => RaisePropertyChanged(nameof(ShowSecondaryControllerGlyph), value);
        }

        public Sprite NameplateSprite { get; private set; }

        public bool IsMuteInteractable => _nameplate.MuteButton.interactable;

        #endregion

        #region Public methods

        public void Initialize(PartyMenuMemberItem item)
        {
            _item = item;

            // Mute clicks go straight to the item; OnDestroy removes this listener.
            _nameplate.MuteButton.onClick.AddListener(_item.MuteMember);

            // Both tweens start deselected and stop selecting themselves on hover. Hover is
            // instead forwarded to OnMouseHover, so the panel decides which item is selected.
            _invite.TweenOnToggle.OnDeselect(null);
            _nameplate.TweenOnToggle.OnDeselect(null);

            _invite.TweenOnToggle.EnableSelectOnMouseHover(false);
            _nameplate.TweenOnToggle.EnableSelectOnMouseHover(false);

            _invite.TweenOnToggle.OnMouseHover += OnMouseHover;
            _nameplate.TweenOnToggle.OnMouseHover += OnMouseHover;
        }

        protected override void OnDestroy()
        {
            // The item passed to Initialize is destroyed along with this view, and the button and
            // toggle listeners are cleared before the base teardown.
            Destroy(_item);
            _nameplate.MuteButton.onClick.RemoveAllListeners();
            _invite.Toggle.onValueChanged.RemoveAllListeners();
            _nameplate.Toggle.onValueChanged.RemoveAllListeners();

            _invite.TweenOnToggle.OnMouseHover -= OnMouseHover;
            _nameplate.TweenOnToggle.OnMouseHover -= OnMouseHover;

            NameplateSprite = null;
            base.OnDestroy();
        }

        public void OnClick()
        {
            _item.TriggerPrimaryAction();
        }

        private void OnMouseHover(bool isHovering)
        {
            if (isHovering)
            {
                _item.PanelSelectItem(_item);
            }
            else if(_item.IsSelected) // Only deselect if our tween is the user controlled one
            {
                _item.PanelDeselectItem(_item);
            }
        }

        public void SetUsername(string name)
        {
            _nameplate.Username.text = name;
        }

        public void SetNickname(string name)
        {
            _nameplate.Nickname.text = name;
        }

        public void SetInviteEnabled(bool value)
        {
            _invite.Toggle.interactable = value;
            // Turning off raycasts on the toggle graphic, as well as making the toggle
            // non-interactable, keeps the disabled invite from catching pointer events.
            _invite.Toggle.graphic.raycastTarget = value;

            _invite.Enabled.SetActive(value);
            _invite.Disabled.SetActive(!value);
            // For example, with DisabledTextAlpha at 0.4, disabling dims the text to 0.4 and
            // enabling restores it to 1.
            _invite.TextCanvasGroup.alpha = value ? 1.0f : _invite.DisabledTextAlpha;
        }

        /// <summary>
        /// Tweens are driven only on containers that are active in the hierarchy, but both toggles'
        /// isOn are set either way, and the controller glyphs follow the new value.
        /// </summary>
        public void SetSelected(bool value)
        {
            if (value)
            {
                if(_invite != null && _invite.Container.activeInHierarchy)
                {
                    _invite.TweenOnToggle?.OnSelect(null);
                }

                if(_nameplate != null && _nameplate.Container.activeInHierarchy)
                {
                    _nameplate.TweenOnToggle?.OnSelect(null);
                }
            }
            else if(_item.IsSelected) // Only deselect if our tween is the user controlled one
            {

                if(_invite != null && _invite.Container.activeInHierarchy)
                {
                    _invite.TweenOnToggle?.OnDeselect(null);
                }

                if(_nameplate != null && _nameplate.Container.activeInHierarchy)
                {
                    _nameplate.TweenOnToggle?.OnDeselect(null);
                }
            }

            if (_invite != null)
            {
                _invite.Toggle.isOn = value;
            }

            if (_nameplate != null)
            {
                _nameplate.Toggle.isOn = value;
            }

            UpdateButtonGlyphVisiblity(value);
        }

        /// <summary>
        /// The primary glyph follows selection. The secondary glyph also needs either an empty slot
        /// or a member whose audio status is shown and who is still in voice chat. The ||
        /// short-circuit stops Member from being dereferenced for an empty slot. For example, a
        /// selected member with voice chat on who has not left gets both glyphs; the same member
        /// after leaving voice chat gets only the primary one.
        /// </summary>
        private void UpdateButtonGlyphVisiblity(bool show)
        {
            bool isEmptySlot = _item.Member is null;
            bool showSecondaryGlyph = isEmptySlot || (ShowAudioStatus && !_item.Member.HasLeftVoiceChat);

            ShowPrimaryControllerGlyph = show;
            ShowSecondaryControllerGlyph = show && showSecondaryGlyph;
        }

        /// <summary>
        /// The two containers are mutually exclusive: true shows the nameplate and false shows the
        /// invite.
        /// </summary>
        public void SetState(bool showMemberGraphics)
        {
            _invite.Container.SetActive(!showMemberGraphics);
            _nameplate.Container.SetActive(showMemberGraphics);
        }

        /// <summary>
        /// Putting both toggles in the shared group lets the group switch off other toggles when
        /// one turns on.
        /// </summary>
        public void SetToggleGroup(ToggleGroup group)
        {
            _invite.Toggle.group = group;
            _nameplate.Toggle.group = group;
        }

        /// <summary>
        /// Empty slots have a null member, which leaves the leader, audio status and speaking flags
        /// false and leaves the audio icon unchanged.
        /// </summary>
        public void UpdateGraphics(MemberInfoProvider memberProvider, bool voiceChatEnabled,
            bool voiceChatCMSEnabled, VoiceChatTalkMode talkMode)
        {
            IPartyMember member = memberProvider.Member;

            bool hasMember = member is not null;
            ShowPartyLeader = hasMember && member.IsLeader;

            ShowAudioStatus = voiceChatEnabled && hasMember;
            ShowSpeaking = voiceChatEnabled && hasMember && member.IsSpeaking;

            // For example, a member who left voice chat while the CMS flag is on gets
            // _leftVoiceChatAlpha (0.5 by default); if either condition is false, the nameplate
            // gets _defaultAlpha.
            _nameplate.CanvasGroup.alpha = ShouldFadeNameplate(member) && voiceChatCMSEnabled ? _leftVoiceChatAlpha : _defaultAlpha;

            bool isRemote = hasMember && !member.IsLocal;
            float scale = isRemote ? _nameplate.RemoteMemberAudioStatusSize : 1.0f;
            _nameplate.AudioStatus.ResizeableTransform.localScale = new Vector3(scale, scale, scale);

            UpdateAudioStatusIcon(_nameplate.AudioStatus, member);

            // Mute interactivity is only updated for the local member or an empty slot, where
            // push-to-talk disables it; remote members keep whatever state the button already had.
            if (!isRemote)
            {
                _nameplate.MuteButton.interactable = talkMode != VoiceChatTalkMode.PushToTalk;
            }

            // The sprite may arrive later. Both avatar images and NameplateSprite get the same
            // sprite, which can be null when no nameplate option is available.
            memberProvider.RequestPlayerCustomisationSprite((sprite) =>
            {
                NameplateSprite = sprite;
                _nameplate.UnselectedAvatarImage.sprite = NameplateSprite;
                _nameplate.SelectedAvatarImage.sprite = NameplateSprite;   
            });
        }

        private bool ShouldFadeNameplate(IPartyMember member)
        {
            return member is not null && member.HasLeftVoiceChat;
        }

        /// <summary>
        /// Only tweens whose container is active in the hierarchy are advanced.
        /// </summary>
        public void HandleTweenAnimation()
        {
            if(_invite != null && _invite.Container.activeInHierarchy)
            {
                _invite.TweenOnToggle?.HandleTweenAnimation();
            }

            if(_nameplate != null && _nameplate.Container.activeInHierarchy)
            {
                _nameplate.TweenOnToggle?.HandleTweenAnimation();
            }
        }

        #endregion
    }
}

/*
 * Compact party-menu slot that shows a member's username, audio status icon, speaking flag and
 * avatar sprite. UpdateGraphics pulls all of these from a MemberInfoProvider, and SetState hides
 * the whole object when no member graphics should show.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using FG.Common;
using Rennelor.Tools.MVVM;
using System;
using MIVAREX.Utility;
using FG.Common.Loadables.Utils;
using Object = UnityEngine.Object;

namespace PartyMenu
{
    public class CollapsedMemberItemViewModel : MemberItemViewModel
    {
        [SerializeField] private TextMeshProUGUI _username;
        [SerializeField] private AudioStatus _audioStatus;
        [SerializeField] private GameObject _speakingIndicator;
        [SerializeField] private Image _avatarImage;

        protected override void OnDestroy()
        {
            // The image drops its sprite here, before the base teardown runs.
            _avatarImage.sprite = null;
            base.OnDestroy();
        }

        public void SetUsername(string name)
        {
            _username.text = name;
        }

        public void SetState(bool showMemberGraphics)
        {
            gameObject.SetActive(showMemberGraphics);
        }

        public void UpdateGraphics(MemberInfoProvider memberProvider)
        {
            IPartyMember member = memberProvider.Member;
            bool hasMember = member is not null;
            ShowSpeaking = hasMember && member.IsSpeaking;

            UpdateAudioStatusIcon(_audioStatus, member);

            // The callback may run later, once the sprite has loaded, and may receive null when
            // there is no nameplate option to load from.
            memberProvider.RequestPlayerCustomisationSprite((sprite) =>
            {
                _avatarImage.sprite = sprite;
            });
        }
    }
}

/*
 * Base for the party-menu member views. It provides the speaking-flag notification and the
 * mute-icon logic used by the collapsed and expanded items.
 */
using System;
using UnityEngine;
using FG.Common;
using Rennelor.Tools.MVVM;

namespace PartyMenu
{
    public class MemberItemViewModel : ViewModel
    {
        [Serializable]
        protected class AudioStatus
        {
            public GameObject Container;
            public GameObject MuteSelf;
            public GameObject MuteOther;
            public GameObject Cross;
            public Transform ResizeableTransform;
        }

        public bool ShowSpeaking
        {
            set => RaisePropertyChanged(nameof(ShowSpeaking), value);
        }

        protected void UpdateAudioStatusIcon(AudioStatus status, IPartyMember member)
        {
            if (member is null)
            {
                return;
            }

            // The self-mute icon shows for the local member, or for a remote member who muted
            // themselves and is not muted locally; for example, a remote member muted both ways
            // gets MuteOther. A null member leaves the icons untouched.
            bool muteSelf = member.IsLocal || (member.IsMutedSelf && !member.IsMutedLocally);
            status.MuteSelf.SetActive(muteSelf);
            status.MuteOther.SetActive(!muteSelf);
            status.Cross.SetActive(member.DisplayAsMuted);
        }
    }
}

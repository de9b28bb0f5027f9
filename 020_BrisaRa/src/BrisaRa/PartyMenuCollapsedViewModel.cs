/*
 * Exposes the collapsed party menu to bound UI: member item view models by index, write-only
 * ShowMembers and ShowPrompt flags that only raise change notifications with the value, and the
 * prompt button's click wiring. InitPromptButton adds a listener, and DisposePromptButton removes
 * every listener from that button.
 */
using System.Collections.Generic;
using BrisaRa.UI.Core;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using PartyMenu;

namespace BrisaRa
{
    public class PartyMenuCollapsedViewModel : ScreenViewModel
    {
        [SerializeField] private List<PartyMenu.CollapsedMemberItemViewModel> _members = new List<CollapsedMemberItemViewModel>();

        public bool ShowMembers { set => RaisePropertyChanged(nameof(ShowMembers), value); }
        public bool ShowPrompt { set => RaisePropertyChanged(nameof(ShowPrompt), value); }

        [SerializeField]
        private Button _promptButton;

        public void InitPromptButton(UnityAction onClicked)
        {
            _promptButton.onClick.AddListener(onClicked);
        }

        public void DisposePromptButton()
        {
            _promptButton.onClick.RemoveAllListeners();
        }

        public CollapsedMemberItemViewModel GetMember(int index)
        {
            // An index outside the serialized list throws ArgumentOutOfRangeException.
            return _members[index];
        }
    }
}

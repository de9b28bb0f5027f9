using FG.Common;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa
{
    /// <summary>
    /// Basic interface for the party menu.
    /// Exposes methods to open menu, select items, navigate to it, and basic property to check if open.
    /// </summary>
    public interface IPartyMenuPanel
    {
        void ShowInvitePanel(bool value);
        void OnPartyPromptPressed();
        void OnMuteSelf(bool shouldMute);
        void OnMuteMemberLocally(IPartyMember member, bool shouldMute);
        void SelectItem(ISelectableItem item);
        void DeselectItem(ISelectableItem item);
        /// <summary>
        /// The provider supplies navigation while the in-game menu is open.
        /// </summary>
        void OnInGameMenuToggled(bool opened, INavigationProvider provider);
        void UpdateNavigationPrompts();
        void NavigateToPartyMenu();
        /// <summary>
        /// True while the party panel is expanded.
        /// </summary>
        bool IsExpanded { get; }
    }
}

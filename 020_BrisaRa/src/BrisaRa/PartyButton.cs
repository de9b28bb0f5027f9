/*
 * Forwards a button press to the party menu's prompt handler, and does nothing when the party
 * state manager or its menu is missing.
 */
using UnityEngine;

namespace BrisaRa
{
    public class PartyButton : MonoBehaviour
    {
        public void OpenPartyMenu()
        {
            if (PartyStateManager.Instance != null && PartyStateManager.Instance.PartyMenu != null)
            {
                PartyStateManager.Instance.PartyMenu.OnPartyPromptPressed();
            }
        }
    }
}

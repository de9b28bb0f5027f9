using Events;
using UnityEngine;

namespace BrisaRa.UI
{
    /// <summary>
    /// Spectator overlay; carries the event raised when every member of the local party is out of the round.
    /// </summary>
    public partial class Prefab_UI_Spectator_Game_Overlay : MonoBehaviour
    {
        public struct AllPartyMembersEliminatedEvent : IEvent
        {
        }
    }
}

/*
 * Event payload of round results; WinnerID reads the first entry, so the list must not be empty.
 */
using System.Collections.ObjectModel;
using Events;
using FG.Common;

namespace BrisaRa
{
    public struct OnTransitionToVictoryScreen : IEvent
    {
        public ReadOnlyCollection<RoundResult> RoundResults;
        
        public string WinnerID => RoundResults[0].accountID;
    }
}

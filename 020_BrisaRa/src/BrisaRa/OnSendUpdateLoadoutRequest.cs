/*
 * Event requesting a loadout update. It carries the selections from before the change and a
 * callback that receives the resulting LoadoutDto, both stored as passed.
 */
using System;
using Catapult.Events;
using FallGuys.Player.Protocol.Client.Cosmetics;
using FG.Common;
using BrisaRa.Customiser;
using Events;

namespace BrisaRa
{
    public readonly struct OnSendUpdateLoadoutRequest : IEvent
    {
        public CustomisationSelections PreviousSelections { get; }
        public Action<LoadoutDto> OnSuccess { get; }

        public OnSendUpdateLoadoutRequest(CustomisationSelections previousSelections, Action<LoadoutDto> onSuccess)
        {
            PreviousSelections = previousSelections;
            OnSuccess = onSuccess;
        }
    }
}

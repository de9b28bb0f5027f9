/*
 * Event that carries the data of a modal message that was shown.
 */
using Catapult.Modules.Items.Protocol;
using Events;
using FG.Common;
using BrisaRa.UI.Core;
using MIVAREX.Utility;

namespace BrisaRa.UI
{
    public class ModalMessageShowedEvent : IEvent
    {
        public ModalMessageBaseData Data { get; set; }
    }
}

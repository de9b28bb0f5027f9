namespace FG.Common
{
    public abstract partial class FG_NetworkManager
    {
        /// <summary>Callers that name no delivery type send reliably, as the other senders do.</summary>
        public void SendMessageToServer(GameMessageBase msg) => SendMessageToServer(msg, DeliveryType.Reliable);
    }
}

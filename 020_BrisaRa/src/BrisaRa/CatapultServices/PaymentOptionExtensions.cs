using FallGuys.Store.Protocol.Client.Commands.Purchase;

namespace BrisaRa.CatapultServices
{
    public static class PaymentOptionExtensions
    {
        /// <summary>
        /// The bundle option a payment was made for, or -1 when the payment carries none (only
        /// season-pass item payments name an option).
        /// </summary>
        public static int GetOptionOrDefault(this PaymentOption paymentOption)
        {
            return paymentOption is SymphonySeasonPassItemPaymentOption seasonPassPayment ? seasonPassPayment.Option : -1;
        }
    }
}

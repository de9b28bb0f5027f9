/*
 * Reads kudos or crowns costs from a payment made of several lines.
 */
using FallGuys.Store.Protocol.Client.Dtos;

public static class PaymentDtoExtensions
{
    public static int? GetKudosCost(this ItemPaymentDto itemPayment)
    {
        return itemPayment.GetRequiredQuantity("currencies", "kudos");
    }

    public static int? GetCrownsCost(this ItemPaymentDto itemPayment)
    {
        return itemPayment.GetRequiredQuantity("currencies", "crowns");
    }

    /// <summary>
    /// Returns the quantity of the first line matching both type and id; later matching lines are
    /// ignored. A null payment, a null line list or no match all give null.
    /// </summary>
    private static int? GetRequiredQuantity(this ItemPaymentDto itemPayment, string contentType, string contentId)
    {
        if (itemPayment == null || itemPayment.Items == null)
        {
            return null;
        }

        foreach (ItemPaymentLineDto itemPaymentLine in itemPayment.Items)
        {
            if (itemPaymentLine.Type == contentType && itemPaymentLine.Id == contentId)
            {
                return itemPaymentLine.Quantity;
            }
        }

        return null;
    }
}

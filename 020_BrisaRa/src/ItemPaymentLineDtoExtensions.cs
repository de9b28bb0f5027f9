/*
 * Reads kudos or gems costs from a single payment line and copies lines into new instances.
 */
using FallGuys.Store.Protocol.Client.Dtos;

public static class ItemPaymentLineDtoExtensions
{
    public static int? GetKudosCost(this ItemPaymentLineDto itemPayment)
    {
        return itemPayment.GetRequiredQuantity("currencies", "kudos");
    }

    public static int? GetGemsCost(this ItemPaymentLineDto itemPayment)
    {
        return itemPayment.GetRequiredQuantity("currencies", "gems");
    }

    /// <summary>
    /// Returns the line's quantity only when both type and id match. A line in any other currency
    /// gives null, not 0.
    /// </summary>
    private static int? GetRequiredQuantity(this ItemPaymentLineDto itemPayment, string contentType, string contentId)
    {
        if (itemPayment.Type == contentType && itemPayment.Id == contentId)
        {
            return itemPayment.Quantity;
        }

        return null;
    }

    /// <summary>
    /// Copies type, id and quantity into a new instance, so setting properties on the copy leaves
    /// the source line unchanged.
    /// </summary>
    public static ItemPaymentLineDto Clone(this ItemPaymentLineDto originalItemPayment)
    {
        return new ItemPaymentLineDto
        {
            Type = originalItemPayment.Type,
            Id = originalItemPayment.Id,
            Quantity = originalItemPayment.Quantity
        };
    }
}

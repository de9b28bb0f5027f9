using System.Collections.Generic;
using Catapult.Modules.Items.Protocol.Dtos;

public static class ItemDtoUtils
{
    /// <summary>
    /// Builds the removal record for spending an item locally: one change whose GivenQty is the
    /// amount spent (as the wallet subtracts it) and whose QtyAfterChange is what is left.
    /// </summary>
    public static ItemRemovedDto CreateItemRemovedDto(string contentType, string contentId, int oldQuantity, int removedQuantity)
    {
        return new ItemRemovedDto
        {
            ContentType = contentType,
            ContentId = contentId,
            Changes = new List<ItemChangedDto>
            {
                new ItemChangedDto
                {
                    Item = new ItemDto { ContentType = contentType, ContentId = contentId },
                    DesiredQty = removedQuantity,
                    GivenQty = removedQuantity,
                    QtyAfterChange = oldQuantity - removedQuantity
                }
            }
        };
    }
}

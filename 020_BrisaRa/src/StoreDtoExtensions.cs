/*
 * Joins content type and content id with a dot into one full item id.
 */
using FallGuys.Store.Protocol.Client.Dtos;

public static class StoreDtoExtensions
{
    public static string GetFullItemId(this StoreBundleItemDto item)
    {
        return item.ContentType + "." + item.ContentId;
    }
}

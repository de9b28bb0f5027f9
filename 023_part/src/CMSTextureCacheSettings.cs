/// <summary>
/// Supplies cache limits by reading both counts from CMSGlobalSettings on every access.
/// </summary>
public class CMSTextureCacheSettings :
    TextureCacheSettings
{
    public override int MaxCachedTextureCount => CMSGlobalSettings.MaxCachedTextureCount;

    public override int MaxUnusedTextureCount => CMSGlobalSettings.MaxUnusedTextureCount;
}

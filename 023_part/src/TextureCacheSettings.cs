/// <summary>
/// Settings class for <see cref="ITextureCache"/>
/// </summary>
public class TextureCacheSettings
{
    /// <summary>
    /// Max number of textures in cache
    /// </summary>
    public virtual int MaxCachedTextureCount { get; set; }

    /// <summary>
    /// Max number of unused textures in cache
    /// </summary>
    public virtual int MaxUnusedTextureCount { get; set; }
}

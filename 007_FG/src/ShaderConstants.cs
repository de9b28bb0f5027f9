/*
 * Shader property names paired with their integer IDs. Each ID is computed once by
 * Shader.PropertyToID when the class is first used, so material calls can pass the int instead of
 * hashing the name each time. Names and IDs must stay in step with the properties the shaders
 * declare.
 */
using UnityEngine;

public static class ShaderConstants
{
    public const string PrimaryColourProperty = "_PrimaryColour";
    /// <summary>
    /// Static readonly rather than const, because PropertyToID only runs at runtime.
    /// </summary>
    public static readonly int PrimaryColourID = Shader.PropertyToID(PrimaryColourProperty);

    public const string SecondaryColourProperty = "_SecondaryColour";
    public static readonly int SecondaryColourID = Shader.PropertyToID(SecondaryColourProperty);

    public const string PrimarySmoothnessProperty = "_PrimarySmoothness";
    public static readonly int PrimarySmoothnessID = Shader.PropertyToID(PrimarySmoothnessProperty);

    public const string SecondarySmoothnessProperty = "_SecondarySmoothness";
    public static readonly int SecondarySmoothnessID = Shader.PropertyToID(SecondarySmoothnessProperty);

    public const string PrimaryMetallicProperty = "_PrimaryMetallic";
    public static readonly int PrimaryMetallicID = Shader.PropertyToID(PrimaryMetallicProperty);

    public const string SecondaryMetallicProperty = "_SecondaryMetallic";
    public static readonly int SecondaryMetallicID = Shader.PropertyToID(SecondaryMetallicProperty);

    public const string RadiusProperty = "_Radius";
    public static readonly int RadiusID = Shader.PropertyToID(RadiusProperty);

    public const string AtlasPositionProperty = "_AtlasPosition";
    public static readonly int AtlasPositionID = Shader.PropertyToID(AtlasPositionProperty);
}

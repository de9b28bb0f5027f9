using UnityEngine;

/// <summary>
/// A shader property name with its property id worked out once; converts to the id where the
/// material takes one.
/// </summary>
public readonly struct HashedShaderString
{
    public readonly string Name;
    public readonly int Id;

    public HashedShaderString(string name)
    {
        Name = name;
        Id = Shader.PropertyToID(name);
    }

    public static implicit operator int(HashedShaderString hashed) => hashed.Id;

    public override string ToString() => Name;
}

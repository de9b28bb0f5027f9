using UnityEngine;

/// <summary>
/// An animator parameter or state name with its hash worked out once; converts to the hash where
/// the animator takes one.
/// </summary>
public readonly struct HashedAnimatorString
{
    public readonly string Name;
    public readonly int Hash;

    public HashedAnimatorString(string name)
    {
        Name = name;
        Hash = Animator.StringToHash(name);
    }

    public static implicit operator int(HashedAnimatorString hashed) => hashed.Hash;

    public static implicit operator HashedAnimatorString(string name) => new HashedAnimatorString(name);

    public override string ToString() => Name;
}

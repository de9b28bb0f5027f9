namespace FG.Common
{
    /// <summary>
    /// The physics layers the character's colliders sit on (the same numbers the impact effects test directly).
    /// </summary>
    public enum Layers
    {
        PlayerCharacter = 9,
        Ragdoll = 11,
        PlayerRagdoll = 14,
    }
}

/*
 * Two modifier application kinds: Timed (0) and Perpetual (1).
 */
namespace FG.Common.Character
{
    public enum CharacterModifierType
    {
        Timed,
        Perpetual,
    }
}

/*
 * Settings and state for idle audio played at random times. The period, chance, cooldown and FMOD
 * event name are read-only, while the two remaining-time values are settable and held by each
 * implementer.
 */
namespace FG.Common.Audio
{
    public interface IRandomIdleAudio
    {
        float  MinCheckPeriod       { get; }
        float  CheckPeriod          { get; }
        float  CheckChance          { get; }
        float  CheckCooldown        { get; }
        string AudioEvent           { get; }
        float  CheckTimeRemaining    { get; set; }
        float  CheckCooldownRemaining { get; set; }
    }
}

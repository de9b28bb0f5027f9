/*
 * Powerup contract with IsEnabled and IsValid, CanUse and Use, End and OnCancel, and
 * ShouldAutoCancelPowerupUse. Every member except IsEnabled takes the character controller. Every
 * member except IsEnabled and IsValid also takes the simulation time. Use, End and OnCancel
 * additionally receive the PowerupInstance.
 */
namespace FG.Common.Character
{
    public interface IPowerup
    {
        bool IsEnabled();
        bool IsValid(FallGuysCharacterController fgcc);
        bool CanUse(FallGuysCharacterController fgcc, float simulationTime);
        bool Use(FallGuysCharacterController fgcc, float simulationTime, PowerupInstance powerupInstance);
        void End(FallGuysCharacterController fgcc, float simulationTime, PowerupInstance powerupInstance);
        void OnCancel(FallGuysCharacterController fgcc, float simulationTime, PowerupInstance powerupInstance);
        bool ShouldAutoCancelPowerupUse(FallGuysCharacterController fgcc, float simulationTime);
    }
}

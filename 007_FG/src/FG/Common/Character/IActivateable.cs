/*
 * Activation contract: a check and an action, each given the character controller and the
 * trigger's simulation time.
 */
namespace FG.Common.Character
{
    public interface IActivateable
    {
        bool CanPlayerActivate(FallGuysCharacterController fgcc, float triggerSimTime);
        void Activate(FallGuysCharacterController fgcc, float triggerSimTime);
    }
}

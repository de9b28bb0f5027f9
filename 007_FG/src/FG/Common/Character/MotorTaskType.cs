/*
 * Motor task kinds; NumTasks sits last, so its value, 11, equals the number of task kinds before
 * it.
 */
namespace FG.Common.Character
{
    public enum MotorTaskType
    {
        Dive,
        Jump,
        Move,
        Grab,
        Carry,
        Emote,
        Ragdoll,
        NoClip,
        Portal,
        EquipPowerup,
        ActivatePowerup,
        NumTasks,
    }
}

/*
 * Gives MachineType a display string: "(unknown)" for Unknown, otherwise the enum name.
 */
namespace FG.Common
{
    public static class MachineTypeExtensions
    {
        public static string ToCustomString(this MachineType machineType)
        {
            if (machineType == MachineType.Unknown)
            {
                return "(unknown)";
            }

            return machineType.ToString();
        }
    }
}

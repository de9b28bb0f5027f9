// Stand-in for the engine's system information (continued): the processor count is the machine's.
namespace UnityEngine
{
    public static partial class SystemInfo
    {
        public static int processorCount => System.Environment.ProcessorCount;
    }
}

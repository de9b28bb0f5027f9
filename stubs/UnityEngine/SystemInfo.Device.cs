// Stand-in for the engine's system information (continued): processor, memory and operating system come from the
// machine; the device is a desktop with no graphics device (the engine's null device) and no battery.
using System;
using System.Runtime.InteropServices;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }
    public enum BatteryStatus { Unknown = 0, Charging = 1, Discharging = 2, NotCharging = 3, Full = 4 }
    public enum OperatingSystemFamily { Other = 0, MacOSX = 1, Windows = 2, Linux = 3 }

    public static partial class SystemInfo
    {
        public static int processorCount => Environment.ProcessorCount;
        public static string processorType => RuntimeInformation.ProcessArchitecture.ToString();
        /// <summary>
        /// Always 0 here; Unity reports the processor frequency in MHz.
        /// </summary>
        public static int processorFrequency => 0;
        /// <summary>
        /// Uses the GC's available-memory figure, which can be below physical memory; Unity reports
        /// the system's memory.
        /// </summary>
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        public static string operatingSystem => RuntimeInformation.OSDescription;
        public static OperatingSystemFamily operatingSystemFamily =>
            RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? OperatingSystemFamily.Windows
            : RuntimeInformation.IsOSPlatform(OSPlatform.Linux) ? OperatingSystemFamily.Linux
            : RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? OperatingSystemFamily.MacOSX : OperatingSystemFamily.Other;
        public static DeviceType deviceType => DeviceType.Desktop;
        public static float batteryLevel => -1f;
        public static BatteryStatus batteryStatus => BatteryStatus.Unknown;
        public static bool supportsAudio => true;

        public static GraphicsDeviceType graphicsDeviceType => GraphicsDeviceType.Null;
        public static string graphicsDeviceName => "Null Device";
        public static string graphicsDeviceVendor => string.Empty;
        public static int graphicsDeviceVendorID => 0;
        public static int graphicsDeviceID => 0;
        public static string graphicsDeviceVersion => "NULL 1.0 [1.0]";
        public static int graphicsMemorySize => 0;
        public static int graphicsShaderLevel => 0;
        public static bool graphicsMultiThreaded => false;
        public static bool graphicsUVStartsAtTop => false;
    }
}

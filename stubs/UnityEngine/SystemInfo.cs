// Stand-in for the engine's SystemInfo: this machine's name and a device id kept beside PlayerPrefs.
using System;
using System.IO;

namespace UnityEngine
{
    public static partial class SystemInfo
    {
        private static string s_DeviceId;

        public static string deviceName => Environment.MachineName;
        public static string deviceModel => Environment.OSVersion.ToString();

        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_DeviceId != null) return s_DeviceId;
                // A random id saved in a file, not derived from the hardware as in Unity.
                string path = Path.Combine(Application.persistentDataPath, "device-id");
                try
                {
                    if (File.Exists(path)) return s_DeviceId = File.ReadAllText(path).Trim();
                    Directory.CreateDirectory(Application.persistentDataPath);
                    s_DeviceId = Guid.NewGuid().ToString("N");
                    File.WriteAllText(path, s_DeviceId);
                }
                catch (IOException) { s_DeviceId ??= Guid.NewGuid().ToString("N"); }
                return s_DeviceId;
            }
        }
    }
}

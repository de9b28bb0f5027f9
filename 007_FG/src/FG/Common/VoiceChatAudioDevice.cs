namespace FG.Common
{
    public class VoiceChatAudioDevice
    {
        /// The unique (to this client) identifier of this device
        public string DeviceId { get; set; }

        // The name of the audio device as presented to the client
        private string _deviceName;
        public string DeviceName
        {
            get { return _deviceName; }
            // Every assigned name goes through ProcessDeviceName, which currently returns it
            // unchanged.
            set { _deviceName = ProcessDeviceName(value); }
        }

        // Is this a catch-all OS default device. If it is, the DeviceId should be empty, as the client
        // should not register for a specific device and instead operate on the default.
        public bool IsDefaultDevice { get; set; }

        private string ProcessDeviceName(string deviceName)
        {
            return deviceName;
        }
    }
}

// Stand-in for Epic Online Services' voice rooms (RTC, RTCAudio): no room is ever connected and no audio device exists; settings asked for are answered at once.
using System.Collections.Generic;

namespace Epic.OnlineServices.RTC
{
    public enum RTCParticipantStatus
    {
        Joined,
        Left,
    }

    public struct AddNotifyParticipantStatusChangedOptions
    {
        public ProductUserId LocalUserId { get; set; }
        public Utf8String RoomName { get; set; }
    }

    public struct ParticipantStatusChangedCallbackInfo
    {
        public object ClientData { get; set; }
        public ProductUserId LocalUserId { get; set; }
        public Utf8String RoomName { get; set; }
        public ProductUserId ParticipantId { get; set; }
        public RTCParticipantStatus ParticipantStatus { get; set; }
        public bool ParticipantInBlocklist { get; set; }
    }

    public delegate void OnParticipantStatusChangedCallback(ref ParticipantStatusChangedCallbackInfo data);

    public sealed class RTCInterface
    {
        private readonly RTCAudio.RTCAudioInterface _audio = new RTCAudio.RTCAudioInterface();
        private readonly HashSet<ulong> _listeners = new HashSet<ulong>();
        private ulong _nextId = 1;

        public RTCAudio.RTCAudioInterface GetAudioInterface() => _audio;

        /// <summary>No participant ever joins a room here, so the listener is never called.</summary>
        public ulong AddNotifyParticipantStatusChanged(ref AddNotifyParticipantStatusChangedOptions options, object clientData, OnParticipantStatusChangedCallback completionDelegate)
        {
            ulong id = _nextId++;
            _listeners.Add(id);
            return id;
        }

        public void RemoveNotifyParticipantStatusChanged(ulong notificationId) => _listeners.Remove(notificationId);
    }
}

namespace Epic.OnlineServices.RTCAudio
{
    public enum RTCAudioStatus
    {
        Unsupported,
        Enabled,
        Disabled,
        AdminDisabled,
        NotListeningDisabled,
    }

    public struct AudioInputDeviceInfo
    {
        public bool DefaultDevice { get; set; }
        public Utf8String DeviceId { get; set; }
        public Utf8String DeviceName { get; set; }
    }

    public struct AudioOutputDeviceInfo
    {
        public bool DefaultDevice { get; set; }
        public Utf8String DeviceId { get; set; }
        public Utf8String DeviceName { get; set; }
    }

    public struct GetAudioInputDevicesCountOptions { }
    public struct GetAudioOutputDevicesCountOptions { }

    public struct GetAudioInputDeviceByIndexOptions
    {
        public uint DeviceInfoIndex { get; set; }
    }

    public struct GetAudioOutputDeviceByIndexOptions
    {
        public uint DeviceInfoIndex { get; set; }
    }

    public struct SetAudioInputSettingsOptions
    {
        public ProductUserId LocalUserId { get; set; }
        public Utf8String DeviceId { get; set; }
        public float Volume { get; set; }
        public bool PlatformAEC { get; set; }
    }

    public struct SetAudioOutputSettingsOptions
    {
        public ProductUserId LocalUserId { get; set; }
        public Utf8String DeviceId { get; set; }
        public float Volume { get; set; }
    }

    public struct UpdateSendingOptions
    {
        public ProductUserId LocalUserId { get; set; }
        public Utf8String RoomName { get; set; }
        public RTCAudioStatus AudioStatus { get; set; }
    }

    public struct UpdateSendingCallbackInfo
    {
        public Result ResultCode { get; set; }
        public object ClientData { get; set; }
        public ProductUserId LocalUserId { get; set; }
        public Utf8String RoomName { get; set; }
        public RTCAudioStatus AudioStatus { get; set; }
    }

    public struct UpdateReceivingOptions
    {
        public ProductUserId LocalUserId { get; set; }
        public Utf8String RoomName { get; set; }
        public ProductUserId ParticipantId { get; set; }
        public bool AudioEnabled { get; set; }
    }

    public struct UpdateReceivingCallbackInfo
    {
        public Result ResultCode { get; set; }
        public object ClientData { get; set; }
        public ProductUserId LocalUserId { get; set; }
        public Utf8String RoomName { get; set; }
        public ProductUserId ParticipantId { get; set; }
        public bool AudioEnabled { get; set; }
    }

    public struct AddNotifyParticipantUpdatedOptions
    {
        public ProductUserId LocalUserId { get; set; }
        public Utf8String RoomName { get; set; }
    }

    public struct ParticipantUpdatedCallbackInfo
    {
        public object ClientData { get; set; }
        public ProductUserId LocalUserId { get; set; }
        public Utf8String RoomName { get; set; }
        public ProductUserId ParticipantId { get; set; }
        public bool Speaking { get; set; }
        public RTCAudioStatus AudioStatus { get; set; }
    }

    public struct AddNotifyAudioDevicesChangedOptions { }

    public struct AudioDevicesChangedCallbackInfo
    {
        public object ClientData { get; set; }
    }

    public struct RegisterPlatformAudioUserOptions
    {
        public Utf8String UserId { get; set; }
    }

    public struct UnregisterPlatformAudioUserOptions
    {
        public Utf8String UserId { get; set; }
    }

    public delegate void OnUpdateSendingCallback(ref UpdateSendingCallbackInfo data);
    public delegate void OnUpdateReceivingCallback(ref UpdateReceivingCallbackInfo data);
    public delegate void OnParticipantUpdatedCallback(ref ParticipantUpdatedCallbackInfo data);
    public delegate void OnAudioDevicesChangedCallback(ref AudioDevicesChangedCallbackInfo data);

    public sealed class RTCAudioInterface
    {
        private readonly HashSet<ulong> _listeners = new HashSet<ulong>();
        private ulong _nextId = 1;

        /// <summary>
        /// No audio device is ever listed: both counts are 0 and every index gives null, whatever
        /// devices the machine has.
        /// </summary>
        public uint GetAudioInputDevicesCount(ref GetAudioInputDevicesCountOptions options) => 0;
        public uint GetAudioOutputDevicesCount(ref GetAudioOutputDevicesCountOptions options) => 0;
        public AudioInputDeviceInfo? GetAudioInputDeviceByIndex(ref GetAudioInputDeviceByIndexOptions options) => null;
        public AudioOutputDeviceInfo? GetAudioOutputDeviceByIndex(ref GetAudioOutputDeviceByIndexOptions options) => null;

        /// <summary>With no device present, a device id other than the default (null) is not found.</summary>
        public Result SetAudioInputSettings(ref SetAudioInputSettingsOptions options) => string.IsNullOrEmpty(options.DeviceId) ? Result.Success : Result.NotFound;
        public Result SetAudioOutputSettings(ref SetAudioOutputSettingsOptions options) => string.IsNullOrEmpty(options.DeviceId) ? Result.Success : Result.NotFound;

        /// <summary>There is no room to send to: the answer is NotFound and the status asked for.</summary>
        public void UpdateSending(ref UpdateSendingOptions options, object clientData, OnUpdateSendingCallback completionDelegate)
        {
            // The callback runs before UpdateSending returns, unlike the SDK, which calls back
            // during the platform's tick.
            var info = new UpdateSendingCallbackInfo { ResultCode = Result.NotFound, ClientData = clientData, LocalUserId = options.LocalUserId, RoomName = options.RoomName, AudioStatus = options.AudioStatus };
            completionDelegate?.Invoke(ref info);
        }

        public void UpdateReceiving(ref UpdateReceivingOptions options, object clientData, OnUpdateReceivingCallback completionDelegate)
        {
            // The answer is always NotFound, as no room is ever joined, and it comes before
            // UpdateReceiving returns rather than during the platform's tick as in the SDK.
            var info = new UpdateReceivingCallbackInfo { ResultCode = Result.NotFound, ClientData = clientData, LocalUserId = options.LocalUserId, RoomName = options.RoomName, ParticipantId = options.ParticipantId, AudioEnabled = options.AudioEnabled };
            completionDelegate?.Invoke(ref info);
        }

        /// <summary>
        /// Only an id is kept and the handlers given are dropped, so neither participant updates
        /// nor device changes are ever reported.
        /// </summary>
        public ulong AddNotifyParticipantUpdated(ref AddNotifyParticipantUpdatedOptions options, object clientData, OnParticipantUpdatedCallback completionDelegate) => Add();
        public ulong AddNotifyAudioDevicesChanged(ref AddNotifyAudioDevicesChangedOptions options, object clientData, OnAudioDevicesChangedCallback completionDelegate) => Add();
        public void RemoveNotifyParticipantUpdated(ulong notificationId) => _listeners.Remove(notificationId);
        public void RemoveNotifyAudioDevicesChanged(ulong notificationId) => _listeners.Remove(notificationId);

        /// <summary>
        /// Both register or unregister nothing and always return Success.
        /// </summary>
        public Result RegisterPlatformAudioUser(ref RegisterPlatformAudioUserOptions options) => Result.Success;
        public Result UnregisterPlatformAudioUser(ref UnregisterPlatformAudioUserOptions options) => Result.Success;

        private ulong Add()
        {
            ulong id = _nextId++;
            _listeners.Add(id);
            return id;
        }
    }
}

// Stand-in for the anti-cheat client runtime: never active, never initialised, no messages to pass on.
using System;

namespace EasyAntiCheat.Client
{
    public enum LoadResult
    {
        Success,
        Failure,
    }

    public enum StateChangeType
    {
        ClientShutdown,
    }

    public class LoadProgressEventArgs : EventArgs
    {
        public float Progress { get; }

        public LoadProgressEventArgs(float progress) { Progress = progress; }
    }

    public class LoadCompletedEventArgs : EventArgs
    {
        public LoadResult Status { get; }
        public string Message { get; }

        public LoadCompletedEventArgs(LoadResult status, string message)
        {
            Status = status;
            Message = message;
        }
    }

    public class StateChangedEventArgs : EventArgs
    {
        public StateChangeType Type { get; }
        public string Message { get; }

        public StateChangedEventArgs(StateChangeType type, string message)
        {
            Type = type;
            Message = message;
        }
    }
}

namespace EasyAntiCheat.Client.Hydra
{
    public static class Runtime
    {
        /// <summary>The game was not started through the anti-cheat bootstrapper, so the runtime is not active.</summary>
        public static bool IsActive() => false;

        public static bool Initialized => false;

        /// <summary>Without an active runtime nothing loads: the load completes as a failure.</summary>
        public static void Initialize(EventHandler<StateChangedEventArgs> stateChanged, EventHandler<LoadCompletedEventArgs> loadCompleted, EventHandler<LoadProgressEventArgs> loadProgress)
        {
            loadCompleted?.Invoke(null, new LoadCompletedEventArgs(LoadResult.Failure, "anticheat_runtime_not_active"));
        }

        public static void Release() { }

        public static void PollStatus() { }

        public static void ConnectionReset() { }

        public static void PushNetworkMessage(byte[] buffer, int length) { }

        public static bool PopNetworkMessage(out byte[] buffer, out int length)
        {
            buffer = null;
            length = 0;
            return false;
        }
    }
}

using System;

namespace Catapult.Network.Time
{
    /// <summary>
    /// Keeps the last server time it was given and moves it on by the real time passed since.
    /// </summary>
    public class RealtimeSinceStartupServerTimeProvider : IServerTimeProvider
    {
        private DateTime _serverTimeUtc;
        private float _realtimeSinceStartupAtRegister;

        public bool HasRegisteredTime { get; private set; }

        public void RegisterServerTime(DateTime serverTimeUtc)
        {
            _serverTimeUtc = serverTimeUtc;
            _realtimeSinceStartupAtRegister = UnityEngine.Time.realtimeSinceStartup;
            HasRegisteredTime = true;
        }

        public DateTime CalculateCurrentServerTime()
        {
            if (!HasRegisteredTime) return DateTime.UtcNow;
            return _serverTimeUtc.AddSeconds(UnityEngine.Time.realtimeSinceStartup - _realtimeSinceStartupAtRegister);
        }
    }
}

/*
 * Tracker that never limits on its own: only the debug toggle changes IsRateLimitActive, and sent
 * requests are not counted.
 */
namespace FG.Common
{
    public class NullRateLimitingTracker : IRateLimitingTracker
    {
        public bool IsRateLimitActive { get; private set; }

        public void OnRequestSent()
        {}

        public void Debug_ForceSetRateLimitingActive(bool active)
        {
            IsRateLimitActive = active;
        }
    }
}

/*
 * Exposes rate-limit state, a per-request notification and a debug override.
 */
namespace FG.Common
{
    public interface IRateLimitingTracker
    {
        bool IsRateLimitActive { get; }

        void OnRequestSent();
        void Debug_ForceSetRateLimitingActive(bool active);
    }
}

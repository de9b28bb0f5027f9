// Stand-in for Sentry's engine integration: its options type, the runtime configuration asset and the start-up call.
using UnityEngine;

namespace Sentry.Unity
{
    public class SentryUnityOptions : SentryOptions
    {
    }

    /// <summary>A configuration asset the integration calls at start-up to adjust the options.</summary>
    public abstract class SentryRuntimeOptionsConfiguration : ScriptableObject
    {
        public abstract void Configure(SentryUnityOptions options);
    }

    public static class SentryInitialization
    {
        /// <summary>
        /// The integration starts the SDK from the options asset built into the player; there is none
        /// here, so the SDK stays disabled (SentrySdk.IsEnabled is false) and nothing is sent.
        /// </summary>
        public static void Init()
        {
        }
    }
}

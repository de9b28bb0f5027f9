/*
 * Sentry runtime options hook: when the SDK calls Configure, it logs a line and hands the options
 * to the SentryManager instance, skipping the hand-off when that instance is null.
 */
using UnityEngine;
using Sentry;
using Sentry.Unity;

[CreateAssetMenu(
    fileName = "Assets/Resources/Sentry/FGSentryRuntimeConfiguration.asset",
    menuName = "Sentry/FGSentryRuntimeConfiguration",
    order = 999)]
public class FGSentryRuntimeConfiguration : SentryRuntimeOptionsConfiguration
{
    public override void Configure(SentryUnityOptions options)
    {
        Debug.Log("[Sentry] Configure FGSentryRuntimeConfiguration");
        SentryManager.SentryInstance?.SetSentryOptions(options);
    }
}

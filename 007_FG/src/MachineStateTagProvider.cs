using System.Globalization;
using Sentry;
using UnityEngine;

/// <summary>
/// This tag provider returns information on the machine state.
/// </summary>
internal sealed class MachineStateTagProvider : IFGDynamicTagProvider
{
    /// <summary>
    /// Gets the tags for the given event.
    /// Note: The event can be null.
    /// </summary>
    public void GetTags(SentryEvent sentryEvent)
    {
        if (sentryEvent == null) return;

        // Unity reports -1 when the level is unknown, and that is kept as -1 rather than scaled.
        // Otherwise the value becomes a percentage, so 0.42 becomes 42.
        float batteryPercentage = SystemInfo.batteryLevel == -1 ? -1 : SystemInfo.batteryLevel * 100;
        // Invariant culture keeps the decimal point the same on any device locale, giving "42.5"
        // and not "42,5".
        sentryEvent.SetTag("battery.level", batteryPercentage.ToString(CultureInfo.InvariantCulture));
        sentryEvent.SetTag("battery.status", SystemInfo.batteryStatus.ToString());
    }

    /// <summary>
    /// Sets the tags on the ongoing scope. Unlike the event this is a copy on write scope which affects the event created
    /// after it and stays for the lifetime of the scope. You don't want to remove the tags so instead this should be used for
    /// timed availability tags such as being in the lobby, being in a level, having an ongoing transaction. Doing this at the
    /// incorrect time (after an exception) can make events appear to have data which is not applicable. The current scope is
    /// promoted on a fatal crash and removing the tags later is also not advised.
    /// Note: Scope can be null.
    /// </summary>
    public void SetTags(Scope scope)
    {
        if (scope == null) return;
        // These are placeholders only. Live battery values are read per event because they change
        // during play.
        scope.SetTag("battery.level", "");
        scope.SetTag("battery.status", "");
    }

    /// <summary>
    /// Removes the tags on the ongoing scope. Unlike the event this is a copy on write scope which affects the event created
    /// after it and stays for the lifetime of the scope. You don't want to remove the tags so instead this should be used for
    /// timed availability tags such as being in the lobby, being in a level, having an ongoing transaction. Doing this at the
    /// incorrect time (after an exception) can make events appear to have data which is not applicable. The current scope is
    /// promoted on a fatal crash and removing the tags later is also not advised.
    /// Note: Scope can be null.
    /// </summary>
    public void RemoveTags(Scope scope)
    {
        if (scope == null) return;
        scope.UnsetTag("battery.level");
        scope.UnsetTag("battery.status");
    }
}

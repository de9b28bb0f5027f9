/*
 * Adds four process tags to Sentry data. GetTags writes the id, working-set bytes, thread count
 * and uptime onto each event. SetTags puts the same keys on a scope with empty values, and
 * RemoveTags unsets them.
 */
using System.Diagnostics;
using System.Globalization;
using Sentry;

/// <summary>
/// This tag provider returns information on the running process: its id, memory in use and
/// running time, read per event because they change during play.
/// </summary>
internal sealed class ProcccessTagProvider : IFGDynamicTagProvider
{
    public void GetTags(SentryEvent sentryEvent)
    {
        if (sentryEvent == null) return;

        // Disposing releases the process handle taken for this one event.
        using (Process process = Process.GetCurrentProcess())
        {
            sentryEvent.SetTag("process.id", process.Id.ToString(CultureInfo.InvariantCulture));
            sentryEvent.SetTag("process.memory.working_set", process.WorkingSet64.ToString(CultureInfo.InvariantCulture));
            sentryEvent.SetTag("process.threads", process.Threads.Count.ToString(CultureInfo.InvariantCulture));
            // Local now minus local start time, cut to whole seconds: 90.7 s gives "90".
            sentryEvent.SetTag("process.uptime", ((long)(System.DateTime.Now - process.StartTime).TotalSeconds).ToString(CultureInfo.InvariantCulture));
        }
    }

    public void SetTags(Scope scope)
    {
        if (scope == null) return;
        // Only the keys are set here; GetTags writes the measured values.
        scope.SetTag("process.id", "");
        scope.SetTag("process.memory.working_set", "");
        scope.SetTag("process.threads", "");
        scope.SetTag("process.uptime", "");
    }

    public void RemoveTags(Scope scope)
    {
        if (scope == null) return;
        scope.UnsetTag("process.id");
        scope.UnsetTag("process.memory.working_set");
        scope.UnsetTag("process.threads");
        scope.UnsetTag("process.uptime");
    }
}

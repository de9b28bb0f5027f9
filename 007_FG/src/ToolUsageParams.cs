using System;
using System.Collections.Generic;

/// <summary>
/// Parameters associated with Tool Usage. 
/// Used to tune usage of tools.
/// Gathered from Tooling with combination of SyncEvents.
/// </summary>
[Serializable]
public struct ToolUsageParams
{
    public bool EnabledOnEntry
    {
        get;
        set;
    }

    public bool EnabledOnExit
    {
        get;
        set;
    }

    public int EnabledCount
    {
        get;
        set;
    }

    public int EnabledSeconds
    {
        get;
        set;
    }

    public int DisabledCount
    {
        get;
        set;
    }

    /// <summary>
    /// The keys come from nameof, so renaming a property changes the key that is sent.
    /// </summary>
    public Dictionary<string, object> ToDictionary()
    {
        return new Dictionary<string, object>()
        {
            {nameof(EnabledOnEntry), EnabledOnEntry},
            {nameof(EnabledOnExit), EnabledOnExit},
            {nameof(EnabledCount), EnabledCount},
            {nameof(EnabledSeconds), EnabledSeconds},
            {nameof(DisabledCount), DisabledCount},
        };
    }    
}

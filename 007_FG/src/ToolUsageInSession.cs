using System;
using System.Collections.Generic;

/// <summary>
/// Tool Usage uiSession Dictionary
/// 
/// {
///   objectOverlapping:
///   {
///       EnabledOnEntry: boolean
///       EnabledOnExit: boolean
///       EnabledCount: int
///       EnabledSeconds: int
///       DisabledCount: int
///   }
///   
///   etc...   
/// }
/// 
/// </summary>
[Serializable]
public struct ToolUsageInSession
{
    public ToolUsageParams ToolUsageParamsObjectOverlapping
    {
        get;
        set;
    }
    
    /// <summary>
    /// The key name is fixed here and must match what the analytics backend expects for this tool.
    /// </summary>
    public Dictionary<string, object> ToDictionary()
    {
        return new Dictionary<string, object>
        {
            {"objectOverlapping", ToolUsageParamsObjectOverlapping.ToDictionary()}
        };
    }
}

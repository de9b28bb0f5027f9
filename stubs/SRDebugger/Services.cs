// Stand-in for SRDebugger's services: the debug, panel, console and system-information services and the registry that hands them out.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SRDebugger.Services
{
    public interface IDebugService
    {
        bool IsDebugPanelVisible { get; }
        event Action<bool> PanelVisibilityChanged;
        void ShowDebugPanel(bool requireEntryCode = true);
        void HideDebugPanel();
        void AddOptionContainer(object container);
        void RemoveOptionContainer(object container);
        void PinAllOptions(string category);
        void UnpinAllOptions(string category);
    }

    public interface IDebugPanelService { }

    public class ConsoleEntry
    {
        public LogType LogType { get; set; }
        public string Message { get; set; }
        public string StackTrace { get; set; }
    }

    public interface IConsoleService
    {
        IReadOnlyList<ConsoleEntry> AllEntries { get; }
    }

    public interface ISystemInformationService
    {
        Dictionary<string, Dictionary<string, object>> CreateReport(bool includePrivate);
    }
}

namespace SRDebugger.UI
{
    public class DebugPanelRoot : MonoBehaviour
    {
        public CanvasGroup CanvasGroup;
    }
}

namespace SRDebugger.Services.Implementation
{
    using SRDebugger.UI;

    public class DebugPanelServiceImpl : IDebugPanelService
    {
        public DebugPanelRoot RootObject { get; internal set; }
    }

    /// <summary>Reports what the runtime knows of this machine.</summary>
    public class StandardSystemInformationService : ISystemInformationService
    {
        public Dictionary<string, Dictionary<string, object>> CreateReport(bool includePrivate)
        {
            return new Dictionary<string, Dictionary<string, object>>
            {
                ["System"] = new Dictionary<string, object>
                {
                    ["Operating System"] = Environment.OSVersion.ToString(),
                    ["Processor Count"] = Environment.ProcessorCount,
                    ["Runtime"] = Environment.Version.ToString(),
                },
            };
        }
    }

    /// <summary>No log capture runs here, so the console holds no entries.</summary>
    public class StandardConsoleService : IConsoleService
    {
        public IReadOnlyList<ConsoleEntry> AllEntries { get; } = new List<ConsoleEntry>();
    }
}

namespace SRDebugger.Internal
{
    using SRDebugger.Services;

    public static class Service
    {
        public static IConsoleService Console => SRF.Service.SRServiceManager.GetService<IConsoleService>();
    }

    /// <summary>Holds the last screenshot taken; nothing is rendered here, so a capture gives no bytes.</summary>
    public static class BugReportScreenshotUtil
    {
        public static byte[] ScreenshotData;

        public static IEnumerator ScreenshotCaptureCo()
        {
            yield return null;
            ScreenshotData = new byte[0];
        }
    }
}

namespace SRF.Service
{
    using SRDebugger.Services;
    using SRDebugger.Services.Implementation;

    public static class SRServiceManager
    {
        private static readonly Dictionary<Type, object> _services = new Dictionary<Type, object>
        {
            [typeof(ISystemInformationService)] = new StandardSystemInformationService(),
            [typeof(IConsoleService)] = new StandardConsoleService(),
        };

        /// <summary>The service of that type, or null when there is none (no debug panel or debug service here).</summary>
        public static T GetService<T>() where T : class
        {
            return _services.TryGetValue(typeof(T), out object service) ? (T)service : null;
        }
    }
}

using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using System;
using System.Linq;
using Debug = UnityEngine.Debug;
using System.Threading;
using System.Runtime.CompilerServices;
using Rennelor.Strings;

namespace FG.Benchmarking
{
  // A simple profiler that gathers time spent, frames rendered, and system properties.
  public static class RuntimeProfiler
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    static RuntimeProfilerReportArray profilerReport;

    // For automation pipelines
    static public RuntimeProfilerReportArray LastReportForAutomation { get { return profilerReport; } }

    public static void Init(bool forceRunForAutomation = false)
    {
    }

    public static void StopRecordingAndProcessReport(string profileType)
    {
    }

    public static void StartRecording()
    {
    }

    public static void Begin<T>(string exType = null) where T : IRuntimeProfilerSection
    {
    }

    /// <summary>
    /// Ends the TLast section before starting TNew so the two timed sections sit back to back;
    /// swapping the calls would overlap them.
    /// </summary>
    public static void BeginNext<TLast, TNew>(string lastExType = null, string newExType = null)
      where TLast : IRuntimeProfilerSection
      where TNew : IRuntimeProfilerSection
    {
      End<TLast>(lastExType);
      Begin<TNew>(newExType);
    }

    public static long GetCurrentTimeTicks()
    {
      // Recording is disabled in this build, so every timestamp reads as zero.
      return 0;
    }

    public static void LogEndCustom<T>(long startTimeTicks, string exType = null)
    {
    }

    public static void End<T>(string exType = null, string remapExType = null) where T : IRuntimeProfilerSection
    {
    }

    public static void EndDiscard<T>(string exType = null) where T : IRuntimeProfilerSection
    {
    }

    public static class LoadablesHelper
    {
      static Dictionary<Type, int> _perfCounter = new Dictionary<Type, int>();

      public static void BeginAsyncLoadingTimeTracking(UnityEngine.Object owner)
      {
      }

      public static void EndAsyncLoadingTimeTracking(UnityEngine.Object owner)
      {
      }
    }
  }

  class FrameMonitor : MonoBehaviour
  {
    public Action OnFrameListener;

    void Update()
    {
      // Runs the listener once per rendered frame, and does nothing while none is set.
      OnFrameListener?.Invoke();
    }
  }

  [Serializable]
  public class RuntimeProfilerReportArray
  {
  }

  [Serializable]
  public class RuntimeProfilerReport
  {
    /// <summary>
    /// Fixed tag that identifies this kind of report.
    /// </summary>
    public static string kSignature = "MT-RTP-Report";

    public string TimeStamp;
    public string Platform;
    public string GameVer;
    public string ProfileType;
    public MachineReport Machine;
    public ThreadReport[] ThreadReports;

    [Serializable]
    public class ThreadReport
    {
      public string ThreadName;
      public Section[] Sections;

      public void ToStringBuilder(MTStringBuilder sb)
      {
        sb.Append("Thread: ");
        sb.Append(ThreadName);
        sb.Append("\n");

        for (var i = 0; i < Sections.Length; ++i)
        {
          Sections[i].ToStringBuilder(sb);
        }
      }
    }

    [Serializable]
    public class Section
    {
      public string Type;
      public float Start;
      public float Length;
      public List<Section> SubSections;

      public bool HasSubSections => SubSections != null && SubSections.Count > 0;

      public void ToStringBuilder(MTStringBuilder sb, int indent = 0)
      {
        // Each nesting level adds one tab, so a section's depth in the tree shows as its indent.
        sb.Append('\t', indent);
        sb.Append(" * ");
        sb.Append(Type);
        sb.Append(" (");
        sb.Append(Start, 2);
        sb.Append(" -> ");
        // The end time is derived, not stored: Start 1.5 and Length 0.25 print as "1.50 -> 1.75".
        sb.Append(Start + Length, 2);
        sb.Append(", Time = ");
        sb.Append(Length, 2);
        sb.Append(" seconds)\n");

        // SubSections may be null or empty on a leaf section, so both cases are checked before
        // recursing.
        if (HasSubSections)
        {
          for (var i = 0; i < SubSections.Count; ++i)
          {
            SubSections[i].ToStringBuilder(sb, indent + 1);
          }
        }
      }
    }

    public override string ToString()
    {
      var sb = MTString.GetBuilderFromPool();
      sb.Append(Platform);
      sb.AppendFormat(" ({0})", GameVer);
      sb.Append(" : ");
      // A null ProfileType is written as empty text; the other header fields are appended as they
      // are.
      sb.Append(ProfileType ?? string.Empty);
      sb.Append(" @ ");
      sb.Append(TimeStamp);
      sb.Append('\n');
      sb.Append(Machine.ToString());
      sb.Append('\n');

      for (var i = 0; i < ThreadReports.Length; ++i)
      {
        ThreadReports[i].ToStringBuilder(sb);
      }

      // The builder came from a pool, so it goes back to the pool once its text has been taken.
      return sb.ToStringAndReturnToPool(ref sb);
    }

    [Serializable]
    public struct MachineReport
    {
      public string OS;
      public int Processors;
      public int CPUFreq;
      public int TargetFPS;
      public int SysMem;
      public int GPUMem;

      public override string ToString()
      {
        // A TargetFPS of zero or below prints as "Inf" rather than as a number.
        var targetFPS = TargetFPS > 0 ? TargetFPS.ToString() : "Inf";
        return $"OS: {OS}, Processors: {Processors}, CPUFreq: {CPUFreq} MHz, TargetFPS: {targetFPS}, " +
               $"SysMem: {SysMem} MB, GPUMem: {GPUMem} MB";
      }
    }
  }
}

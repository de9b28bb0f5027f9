/*
 * Records nested, timed sections for each managed thread between StartRecording and
 * StopRecordingAndProcessReport, then builds a report with machine facts, logs it and appends it
 * to a running list. All recording state is held in static fields guarded by one lock, and a null
 * _threads means no recording, so Begin, End, LogEndCustom and EndDiscard do nothing then. Add
 * places a new section under the thread's innermost open section or at its top level, and Close
 * finds the innermost open section whose type string matches. Times are float seconds from the
 * recording's start, taken from Stopwatch timestamps. The report classes write themselves out as
 * indented text, one line per section.
 */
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
    /// <summary>
    /// Created on the first processed report and only appended to here, so it holds every report
    /// since startup.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    static RuntimeProfilerReportArray profilerReport;

    // For automation pipelines
    static public RuntimeProfilerReportArray LastReportForAutomation { get { return profilerReport; } }

    // The recording under way (null when none): when it began, and each thread's sections.
    static readonly object _lock = new object();
    /// <summary>
    /// Stopwatch timestamp taken when the recording began; every Section.Start and Length is
    /// measured from it by Seconds.
    /// </summary>
    static long _recordingStartTicks;
    /// <summary>
    /// Keyed by ManagedThreadId; null between recordings, which is how every entry point tells that
    /// nothing should be recorded.
    /// </summary>
    static Dictionary<int, ThreadRecording> _threads;

    /// <summary>
    /// Per-thread state; a nested section lives in its parent's SubSections, so Sections holds only
    /// the top-level ones, in begin order.
    /// </summary>
    class ThreadRecording
    {
      public string Name;
      public readonly List<RuntimeProfilerReport.Section> Sections = new List<RuntimeProfilerReport.Section>();
      // Sections begun and not yet ended, innermost last, each with the list that holds it.
      public readonly List<(RuntimeProfilerReport.Section Section, List<RuntimeProfilerReport.Section> Holder)> Open =
        new List<(RuntimeProfilerReport.Section, List<RuntimeProfilerReport.Section>)>();
    }

    public static void Init(bool forceRunForAutomation = false)
    {
    }

    /// <summary>
    /// Sections still open run until now. The report's text is logged after its signature, and the
    /// report is kept with those made before.
    /// </summary>
    public static void StopRecordingAndProcessReport(string profileType)
    {
      RuntimeProfilerReport report;
      lock (_lock)
      {
        if (_threads == null)
          return;
        // Read once, so every section still open ends at the same instant.
        float now = Seconds(GetCurrentTimeTicks());
        report = new RuntimeProfilerReport
        {
          TimeStamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
          Platform = Application.platform.ToString(),
          GameVer = Application.version,
          ProfileType = profileType,
          Machine = new RuntimeProfilerReport.MachineReport
          {
            OS = SystemInfo.operatingSystem,
            Processors = SystemInfo.processorCount,
            CPUFreq = SystemInfo.processorFrequency,
            TargetFPS = Application.targetFrameRate,
            SysMem = SystemInfo.systemMemorySize,
            GPUMem = SystemInfo.graphicsMemorySize
          },
          ThreadReports = _threads.Values.Select(thread =>
          {
            // A section begun at 1.5 s and still open when the report is made at 4.0 s gets Length
            // 2.5; closed sections keep the Length they were given.
            foreach (var open in thread.Open)
              open.Section.Length = now - open.Section.Start;
            // Only the top-level list is copied into an array; nested sections stay in their
            // SubSections lists.
            return new RuntimeProfilerReport.ThreadReport { ThreadName = thread.Name, Sections = thread.Sections.ToArray() };
          }).ToArray()
        };
        // Ends the recording, so later Begin and End calls record nothing until StartRecording
        // runs again.
        _threads = null;
      }
      if (profilerReport == null)
        profilerReport = new RuntimeProfilerReportArray();
      profilerReport.Reports.Add(report);
      // The signature line comes first so the report can be picked out of the log.
      Debug.Log(RuntimeProfilerReport.kSignature + "\n" + report);
    }

    /// <summary>
    /// A recording already under way goes on, so the boot's recording runs on through the title
    /// screen to the main menu's report.
    /// </summary>
    public static void StartRecording()
    {
      lock (_lock)
      {
        if (_threads != null)
          return;
        _threads = new Dictionary<int, ThreadRecording>();
        // The start is set only when a new recording begins, which is why a second StartRecording
        // leaves the times unchanged.
        _recordingStartTicks = GetCurrentTimeTicks();
      }
    }

    /// <summary>
    /// The section goes inside the section this thread has open innermost, or at the thread's top.
    /// Nothing is recorded while no recording is under way.
    /// </summary>
    public static void Begin<T>(string exType = null) where T : IRuntimeProfilerSection
    {
      lock (_lock)
      {
        // The holder is kept with the open entry so EndDiscard can later remove the section from
        // the same list.
        var section = Add<T>(exType, GetCurrentTimeTicks(), out var holder);
        if (section != null)
          CurrentThread().Open.Add((section, holder));
      }
    }

    /// <summary>
    /// End runs first, so when the TLast section was innermost, the TNew section is placed at the
    /// same level instead of inside it.
    /// </summary>
    public static void BeginNext<TLast, TNew>(string lastExType = null, string newExType = null)
      where TLast : IRuntimeProfilerSection
      where TNew : IRuntimeProfilerSection
    {
      End<TLast>(lastExType);
      Begin<TNew>(newExType);
    }

    /// <summary>
    /// These are Stopwatch ticks, not TimeSpan ticks; Seconds converts them with
    /// Stopwatch.Frequency.
    /// </summary>
    public static long GetCurrentTimeTicks()
    {
      return Stopwatch.GetTimestamp();
    }

    /// <summary>
    /// Records a section of type T that began at startTimeTicks (from GetCurrentTimeTicks) and ends
    /// now, where Begin would put it.
    /// </summary>
    public static void LogEndCustom<T>(long startTimeTicks, string exType = null)
    {
      lock (_lock)
      {
        // The section never enters the open list, so nothing later nests inside it and End cannot
        // find it.
        var section = Add<T>(exType, startTimeTicks, out _);
        if (section != null)
          section.Length = Seconds(GetCurrentTimeTicks()) - section.Start;
      }
    }

    /// <summary>
    /// Ends the innermost open section of type T and exType on this thread; remapExType, if given,
    /// then names it in place of exType.
    /// </summary>
    public static void End<T>(string exType = null, string remapExType = null) where T : IRuntimeProfilerSection
    {
      lock (_lock)
      {
        // Close already removed the entry from the open list; null means not recording or no open
        // section with this type.
        var section = Close<T>(exType).Section;
        if (section == null)
          return;
        section.Length = Seconds(GetCurrentTimeTicks()) - section.Start;
        // The rename happens after matching, so only the report's text changes.
        if (remapExType != null)
          section.Type = SectionType<T>(remapExType);
      }
    }

    /// <summary>
    /// Ends the section as End does, and leaves it, with what was begun inside it, out of the report.
    /// </summary>
    public static void EndDiscard<T>(string exType = null) where T : IRuntimeProfilerSection
    {
      lock (_lock)
      {
        var open = Close<T>(exType);
        // Removing the section from its holder also drops all its SubSections; Holder is null when
        // nothing matched, so the call is skipped.
        open.Holder?.Remove(open.Section);
      }
    }

    static RuntimeProfilerReport.Section Add<T>(string exType, long startTicks, out List<RuntimeProfilerReport.Section> holder)
    {
      holder = null;
      if (_threads == null)
        return null;
      var thread = CurrentThread();
      // The innermost open section becomes the parent; with nothing open, the section goes at the
      // thread's top level.
      holder = thread.Open.Count > 0 ? thread.Open[thread.Open.Count - 1].Section.SubSections : thread.Sections;
      var section = new RuntimeProfilerReport.Section
      {
        Type = SectionType<T>(exType),
        Start = Seconds(startTicks),
        SubSections = new List<RuntimeProfilerReport.Section>()
      };
      holder.Add(section);
      return section;
    }

    static (RuntimeProfilerReport.Section Section, List<RuntimeProfilerReport.Section> Holder) Close<T>(string exType)
    {
      if (_threads == null)
        return default;
      var open = CurrentThread().Open;
      var type = SectionType<T>(exType);
      // The last match is taken, even when sections begun after it are still open; for Begin A,
      // Begin B, End A, B stays open inside A and later sections go into B.
      int index = open.FindLastIndex(o => o.Section.Type == type);
      if (index < 0)
        return default;
      var found = open[index];
      open.RemoveAt(index);
      return found;
    }

    /// <summary>
    /// Callers hold the lock and have checked that _threads is not null; a thread gets its entry on
    /// first use, named "Thread " plus its id when it has no name.
    /// </summary>
    static ThreadRecording CurrentThread()
    {
      var thread = Thread.CurrentThread;
      if (!_threads.TryGetValue(thread.ManagedThreadId, out var recording))
      {
        recording = new ThreadRecording { Name = thread.Name ?? "Thread " + thread.ManagedThreadId };
        _threads.Add(thread.ManagedThreadId, recording);
      }
      return recording;
    }

    static string SectionType<T>(string exType)
    {
      // FullName writes nested types with '+', so Ns.Outer+Inner becomes "Ns.Outer.Inner", and
      // with exType "Load" the result is "Ns.Outer.Inner: Load"; End and Close compare these
      // strings.
      string type = typeof(T).FullName.Replace('+', '.');
      return exType == null ? type : type + ": " + exType;
    }

    // Seconds from the recording's start.
    static float Seconds(long ticks)
    {
      // The difference is taken in long before dividing in double; at a frequency of 10,000,000,
      // 25,000,000 ticks after the start gives 2.5 seconds.
      return (float)((ticks - _recordingStartTicks) / (double)Stopwatch.Frequency);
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

    /// <summary>
    /// Runs the listener once for each frame while the component is enabled.
    /// </summary>
    void Update()
    {
      OnFrameListener?.Invoke();
    }
  }

  [Serializable]
  public class RuntimeProfilerReportArray
  {
    public List<RuntimeProfilerReport> Reports = new List<RuntimeProfilerReport>();
  }

  [Serializable]
  public class RuntimeProfilerReport
  {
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

      /// <summary>
      /// Writes the header line, then each top-level section, which writes its own subsections.
      /// </summary>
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

      /// <summary>
      /// Each nesting level adds one tab; the end shown is Start + Length, so Start 1.5 with Length
      /// 0.25 shows an end of 1.75.
      /// </summary>
      public void ToStringBuilder(MTStringBuilder sb, int indent = 0)
      {
        sb.Append('\t', indent);
        sb.Append(" * ");
        sb.Append(Type);
        sb.Append(" (");
        sb.Append(Start, 2);
        sb.Append(" -> ");
        sb.Append(Start + Length, 2);
        sb.Append(", Time = ");
        sb.Append(Length, 2);
        sb.Append(" seconds)\n");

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
      // The builder comes from a pool and is handed back by the final call while the string is
      // produced.
      var sb = MTString.GetBuilderFromPool();
      sb.Append(Platform);
      sb.AppendFormat(" ({0})", GameVer);
      sb.Append(" : ");
      // A null ProfileType is written as empty text.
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
        // A target of zero or below prints "Inf" in place of the number.
        var targetFPS = TargetFPS > 0 ? TargetFPS.ToString() : "Inf";
        return $"OS: {OS}, Processors: {Processors}, CPUFreq: {CPUFreq} MHz, TargetFPS: {targetFPS}, " +
               $"SysMem: {SysMem} MB, GPUMem: {GPUMem} MB";
      }
    }
  }
}

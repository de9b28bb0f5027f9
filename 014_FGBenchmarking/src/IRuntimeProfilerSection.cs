namespace FG.Benchmarking
{
  /// <summary>
  /// Marks a type that names a timed section for RuntimeProfiler.Begin and End; the type itself is
  /// the section's name.
  /// </summary>
  public interface IRuntimeProfilerSection
  {
  }
}

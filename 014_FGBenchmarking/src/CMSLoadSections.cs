/*
 * Marker classes naming the profiled spans of content loading.
 */
namespace FG.Benchmarking
{
  // Timed sections of loading the content data and the localised strings.

  public class LoadResourceAsset : IRuntimeProfilerSection { }
  public class LoadLocalisation : IRuntimeProfilerSection { }
  public class DecodeLocalisation : IRuntimeProfilerSection { }
  public class LoadPreLoginData : IRuntimeProfilerSection { }
  public class DownloadCMS : IRuntimeProfilerSection { }
  public class Deserialize : IRuntimeProfilerSection { }
  public class Parse : IRuntimeProfilerSection { }

  public class CMSLoading : IRuntimeProfilerSection
  {
    /// <summary>
    /// Distinct from the top-level Parse; refer to it as CMSLoading.Parse to get this span.
    /// </summary>
    public class Parse : IRuntimeProfilerSection { }
    public class CrossReference : IRuntimeProfilerSection { }
  }
}

namespace FG.Benchmarking
{
  // Timed sections of loading the cosmetics configs and indexing each cosmetic in them.

  public class LoadCosmetics : IRuntimeProfilerSection
  {
    public class IndexCosmetic : IRuntimeProfilerSection { }
  }
}

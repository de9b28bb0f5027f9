namespace FG.Benchmarking
{
  // Timed sections of asset work, shared by the boot's load step and each addressable load or instantiation.

  public class Load : IRuntimeProfilerSection { }

  public class Instantiate : IRuntimeProfilerSection { }
}

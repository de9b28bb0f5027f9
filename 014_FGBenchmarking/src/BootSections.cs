/*
 * Empty marker classes that only name profiled spans; nesting gives names such as
 * PostLoad.InitCommonConfig.InitCosmetics, which place each step under its phase.
 */
namespace FG.Benchmarking.Boot
{
  // Timed sections of the client's boot sequence (GlobalInitialisation), in the order they run.

  public class StartUp : IRuntimeProfilerSection { }

  public class PreLoad : IRuntimeProfilerSection
  {
    /// <summary>
    /// Steps of PreLoad, reached as PreLoad.LoadLoadingScreen and so on.
    /// </summary>
    public class LoadLoadingScreen : IRuntimeProfilerSection { }
    public class PlatformSpecific : IRuntimeProfilerSection { }
    public class LoadCMSAsset : IRuntimeProfilerSection { }
    public class InstantiatePreInitAssets : IRuntimeProfilerSection { }
  }

  public class PostLoad : IRuntimeProfilerSection
  {
    public class LoadPlayerProfileAsset : IRuntimeProfilerSection { }

    /// <summary>
    /// InitCosmetics is nested one level deeper, naming a span inside InitCommonConfig.
    /// </summary>
    public class InitCommonConfig : IRuntimeProfilerSection
    {
      public class InitCosmetics : IRuntimeProfilerSection { }
    }

    public class InitConfiguration : IRuntimeProfilerSection { }
    public class InitGameState : IRuntimeProfilerSection { }
    public class LoadPlayerSettings : IRuntimeProfilerSection { }
    public class InitAddressables : IRuntimeProfilerSection { }
    public class InitDLCCache : IRuntimeProfilerSection { }
  }

  public class StartTitleScreen : IRuntimeProfilerSection { }
}

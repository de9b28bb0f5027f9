/*
 * Empty classes that serve only as names for profiled spans of level loading, grouped by namespace
 * and nesting.
 */
namespace FG.Benchmarking.LoadLevel
{
  // Timed sections of loading a round's level, from the scene load to the intro cameras.

  public class LoadScene : IRuntimeProfilerSection { }
  public class LoadGameLevelScene : IRuntimeProfilerSection { }
  public class UGCBootstrapSceneLoad : IRuntimeProfilerSection { }
  public class ActivateScene : IRuntimeProfilerSection { }
  public class LoadVFX : IRuntimeProfilerSection { }
  public class LoadNetworkPrefab : IRuntimeProfilerSection { }
  public class WaitGameObjectsInit : IRuntimeProfilerSection { }
  public class OnLoadedEvent : IRuntimeProfilerSection { }
  public class IntroCameras : IRuntimeProfilerSection { }
}

namespace FG.Benchmarking.LoadLevel.UGC
{
  // Timed sections of loading a player-made level.

  public class DownloadLevelMetadata : IRuntimeProfilerSection { }
  /// <summary>
  /// The UGC spans live in their own namespace, so names like LoadLevel.UGC.DeserialiseJson do not
  /// clash with the general ones.
  /// </summary>
  public class DownloadJsonLevel : IRuntimeProfilerSection { }
  public class DeserialiseJson : IRuntimeProfilerSection { }
  public class SynchronizeNetworkObjects : IRuntimeProfilerSection { }

  public class LevelLoader : IRuntimeProfilerSection
  {
    /// <summary>
    /// LevelLoader.InitialiseMap holds three sub-spans; it is a different type from
    /// LevelLoaderProfiler.InitialiseMap below, so both need their outer class to be named.
    /// </summary>
    public class InitialiseMap : IRuntimeProfilerSection
    {
      public class GameMode : IRuntimeProfilerSection { }
      public class InstantiateLevel : IRuntimeProfilerSection { }
      public class PreCacheObjects : IRuntimeProfilerSection { }
    }
  }

  public class LevelLoaderProfiler : IRuntimeProfilerSection
  {
    public class LevelPreparation : IRuntimeProfilerSection { }
    /// <summary>
    /// Has no sub-spans, unlike LevelLoader.InitialiseMap.
    /// </summary>
    public class InitialiseMap : IRuntimeProfilerSection { }
    public class CacheInstances : IRuntimeProfilerSection { }
    public class Destroyables : IRuntimeProfilerSection { }
    public class Cleanup : IRuntimeProfilerSection { }
  }
}

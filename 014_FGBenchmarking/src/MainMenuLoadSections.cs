namespace FG.Benchmarking.MainMenuLoad
{
  // Timed sections from the title screen to the main menu: game-services login, then the menu's
  // own loading.

  public class Login : IRuntimeProfilerSection
  {
    public class CreateConnection : IRuntimeProfilerSection { }
    public class HandleConnected : IRuntimeProfilerSection { }
    public class OnLoginFailed : IRuntimeProfilerSection { }
    /// <summary>Timed once per login state; the state's name is passed as the section's extra type.</summary>
    public class LoginState : IRuntimeProfilerSection { }
    public class InitAnalytics : IRuntimeProfilerSection { }

    public class Convenience : IRuntimeProfilerSection
    {
      public class LoadStoreService : IRuntimeProfilerSection { }
      public class LoadCmsAndStore : IRuntimeProfilerSection { }
      public class LoadCustomisationSelections : IRuntimeProfilerSection { }
    }
  }

  public class LoadMenuUIAssets : IRuntimeProfilerSection { }
  public class LoadSoundBanks : IRuntimeProfilerSection { }
  public class CheckForPartyInvites : IRuntimeProfilerSection { }
  public class GenerateStoreFronts : IRuntimeProfilerSection { }
  public class UpdateStoreCache : IRuntimeProfilerSection { }
}

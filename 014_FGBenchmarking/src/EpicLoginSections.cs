namespace FG.Benchmarking
{
  // Timed sections of the Epic account login: the platform's own credentials, the Epic login, then
  // finding (or linking) the game-services account that goes with them.

  public class GetNativeCredentials : IRuntimeProfilerSection { }
  public class Login : IRuntimeProfilerSection { }
  public class LinkExternalAccountToEpicIdentity : IRuntimeProfilerSection { }
  public class GetCredentials : IRuntimeProfilerSection { }
  public class LookupAccountWithPlatformCredential : IRuntimeProfilerSection { }
  public class AddEpicIdentityToCatapultAccount : IRuntimeProfilerSection { }
}

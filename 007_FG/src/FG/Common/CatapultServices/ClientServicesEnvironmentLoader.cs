/*
 * Client loader that reads ServicesEnvironment assets from the "ServicesEnvironments/" resources
 * folder for a given matchmaking environment.
 */
namespace FG.Common.CatapultServices
{
    public class ClientServicesEnvironmentLoader : ServicesEnvironmentLoader<ServicesEnvironment>
    {
        public const string FolderName = "ServicesEnvironments/";
        public ClientServicesEnvironmentLoader(MatchmakingEnvironment environment) : base(FolderName, environment) { }
    }
}

using UnityEngine;

namespace FG.Common.CatapultServices
{
    public abstract class ServicesEnvironmentLoader<TServicesEnvironment> where TServicesEnvironment : ScriptableObject
    {
        private readonly string _path;

        /// <summary>
        /// Path is resolved once here; Load returns null if no asset exists at that path.
        /// </summary>
        public ServicesEnvironmentLoader(string folder, MatchmakingEnvironment environment)
        {
            _path = ServicesEnvironmentLoader.GetPathForEnvironment(folder, environment);
        }

        // Loads the services environment asynchronously from the resources.
        public ResourceRequest LoadAsync()
        {
            // The request's asset is null when nothing is found at the path.
            return Resources.LoadAsync<TServicesEnvironment>(_path);
        }

        // Loads the services environment from the resources synchronuosly.
        public TServicesEnvironment Load()
        {
            return Resources.Load<TServicesEnvironment>(_path);
        }
    }
}

// Stand-in for the addressables resource locations and scene instances.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine.ResourceManagement.ResourceLocations
{
    public interface IResourceLocation
    {
        string InternalId { get; }
        string ProviderId { get; }
        IList<IResourceLocation> Dependencies { get; }
        bool HasDependencies { get; }
        object Data { get; }
        string PrimaryKey { get; }
        Type ResourceType { get; }
    }
}

namespace UnityEngine.ResourceManagement.ResourceProviders
{
    /// <summary>A scene loaded through addressables; activating it lets the scene load finish.</summary>
    public struct SceneInstance
    {
        internal string m_Name;
        internal AsyncOperation m_Operation;

        public Scene Scene => m_Name == null ? default : SceneManager.GetSceneByName(m_Name);
        public AsyncOperation ActivateAsync()
        {
            if (m_Operation != null) m_Operation.allowSceneActivation = true;
            return m_Operation;
        }
    }
}

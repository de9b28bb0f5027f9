using System.Collections.Generic;
using UnityEngine;

namespace FG.Common
{
    public class RendererInfo
    {
        public MeshFilter meshFilter;
        public Renderer renderer;
    }

    public class CombinableMeshRegistrationMsg
    {
        public string ID;
        public RendererInfo rendererInfo;
    }

    public class CombinableMeshReadyMsg
    {
        /// <summary>
        /// ID essential for linking this message to a bigger object upon registration as it's otherwise not guaranteed
        /// that we will have received the registration message before this ready message is processed.
        /// </summary>
        public string ID;
        public int NumReadyMeshes;
    }

    // Small package of data that we'll store in a dictionary accessible from anywhere as long as the ID is known
    public class CombinableMeshCollection
    {
        public string ID;
        /// <summary>
        /// Must stay in step with the renderers. Removing renderers before they are ready also
        /// lowers this count.
        /// </summary>
        public int ReadyCount;

        public List<RendererInfo> RendererInfos;

        public Mesh CombinedMesh;

        /// <summary>
        /// Reports 0 when no renderer list exists.
        /// </summary>
        public int Count => RendererInfos != null ? RendererInfos.Count : 0;

        public CombinableMeshCollection(CombinableMeshRegistrationMsg subscriptionMsg)
        {
            ID = subscriptionMsg.ID;
            RendererInfos = new List<RendererInfo> { subscriptionMsg.rendererInfo };
            CombinedMesh = null;
        }

        public CombinableMeshCollection(string id, MeshFilter meshFilter, Renderer renderer)
        {
            ID = id;
            RendererInfos = new List<RendererInfo>
            {
                new RendererInfo()
                {
                    meshFilter = meshFilter,
                    renderer = renderer
                }
            };
            CombinedMesh = null;
        }

        public void RemoveRendererInfos(List<RendererInfo> rendererInfos)
        {
            foreach (RendererInfo rendererInfo in rendererInfos)
            {
                RendererInfos.Remove(rendererInfo);
            }

            // We're unregistering these renderers without having reached their expected ready amount
            ReadyCount -= rendererInfos.Count;
        }
    }
}

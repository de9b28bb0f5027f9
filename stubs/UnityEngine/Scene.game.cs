// Stand-in: the engine's list-filling overload of Scene.GetRootGameObjects.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public partial struct Scene
    {
        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            rootGameObjects.AddRange(GetRootGameObjects());
        }
    }
}

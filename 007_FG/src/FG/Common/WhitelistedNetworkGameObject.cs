using UnityEngine;

namespace FG.Common
{
    // A quick little class that Servers + Clients will whitelist to instantiate
    // (See FG_NetworkManager::RegisterWhitelistedNetworkGameObjects)
    
    public class WhitelistedNetworkGameObject : MonoBehaviour
    {
        public WhitelistedNetworkGameObject() { }
    }
}

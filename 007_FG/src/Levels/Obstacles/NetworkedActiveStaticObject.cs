/*
 * Lets a game object's active state be toggled remotely: SetActive(bool) is registered as a remote
 * method and its index is exposed via IndexSetActive.
 */
using System;
using FG.Common.Network;

namespace Levels.Obstacles
{
    public class NetworkedActiveStaticObject : RMIBehaviour
    {
        private int _indexSetActive;
        public int IndexSetActive => _indexSetActive;
        protected override void RegisterRemoteMethods()
        {
            _indexSetActive = RegisterRemoteMethod(nameof(SetActive), typeof(Action<bool>));
        }
        
        public void SetActive(bool enable)
        {
            CachedGameObject.SetActive(enable);
        }
    }
}

/*
 * Reports online play as allowed, no module loading and no error. Init logs and raises the change
 * event once with true, and the other methods do nothing.
 */
using System;
using UnityEngine;
using FG.Common;

namespace EvsaRa.Common
{
    public class DefaultAntiCheatClientService : IAntiCheatClientService
    {
        public event Action<bool> OnAllowOnlinePlayChanged;
        public bool AllowOnlinePlay => true;
        public bool LoadingModule => false;
        public AntiCheatError ErrorMessage { get; } = AntiCheatError.None;

        public void Init()
        {
            
            Debug.Log("DefaultAntiCheatClientService initialized");
            // Subscribers attached after Init miss this, the only place the event is raised.
            OnAllowOnlinePlayChanged?.Invoke(AllowOnlinePlay);
        }

        public void Shutdown()
        {
        }

        public void OnConnectToGameServer()
        {

        }

        public void OnDisconnectFromGameServer()
        {

        }
    }
}

using static FG.Common.PlatformServices;
using System;

namespace FG.Common
{
    /// <summary>
    /// AllowOnlinePlay can change at run time, and OnAllowOnlinePlayChanged reports the new value.
    /// </summary>
    public interface IAntiCheatClientService : IService
    {
        event Action<bool> OnAllowOnlinePlayChanged;

        //Even for LocalSession this member /should/ return True to reflect that everything went fine even if there is no backend.
        //If you need to know if the provider (anticheat) was actuall loaded use @LoadingModule
        bool AllowOnlinePlay { get; }

        bool LoadingModule { get; }
        AntiCheatError ErrorMessage { get; }

        /// <summary>
        /// Call Init before relying on AllowOnlinePlay or ErrorMessage.
        /// </summary>
        void Init();

        /// <summary>
        /// Meant to be called in pairs, once for each connection to a game server and once for each
        /// disconnection.
        /// </summary>
        void OnConnectToGameServer();
        void OnDisconnectFromGameServer();
    }
}

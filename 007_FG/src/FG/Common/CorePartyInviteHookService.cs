/*
 * Declares the error-area codes used in reporting, plus the types that route party invites to the
 * platform: a result enum, a delegate carrying a UI event id, a target native user id and a party
 * id, and a disposable service interface that raises OnSendNativeInvite and takes the outcome back
 * through HandleSendNativeInviteResult under the same uiEventId.
 */
using System;
using UnityEngine;
using Events = Events;

namespace FG.Common
{
    public enum ErrorArea
    {
        /// <summary>
        /// Areas are grouped by hundreds: internal areas are 1 to 4, platform 100, EOS 200 to 203,
        /// and the alias members reuse those values.
        /// </summary>
        Unknown = 0,

        Internal_WaitingForGameToStart = 1,
        Internal_Party = 2,
        Internal_Lobby = 3,
        Internal_Login = 4,

        Platform_Party = 100,

        Eos_Login = 200,
        Eos_Party = 201,
        Eos_ReportPlayer = 202,
        Eos_Logout = 203,

        // The areas the client's login and server-connection errors are reported under.
        ServerConnection = Internal_WaitingForGameToStart,
        CatapultGeneric = Internal_Login,
        CatapultEOS = Eos_Login,
        Client = Unknown,
    }

    public static class CorePartyInviteHookService
    {
        public enum Result
        {
            Success,
            Failure,
        }

        public delegate void SendNativeInvite(ulong uiEventId, string targetNativeUserId, string corePartyId);
    }

    public interface ICorePartyInviteHookService : IDisposable
    {
        event CorePartyInviteHookService.SendNativeInvite OnSendNativeInvite;

        void Init();

        void HandleSendNativeInviteResult(ulong uiEventId, CorePartyInviteHookService.Result result);
    }
}

/*
 * Abstracts the native platform for the EOS flow: it supplies EOS login credentials, receives
 * login failures and creates the native credential provider.
 */
using System;
using Catapult.Network.Credentials;
using Epic.OnlineServices;
using UnityEngine;

namespace FG.Common
{
    public interface IIdentityProvider
    {
        IObservable<Epic.OnlineServices.Auth.Credentials> GetNativeCredentials();
        void OnEOSLoginError(Result epicLoginResult);
        LoginCredential.ICredentialProvider CreateCredentialProvider();
    }
}

/*
 * Supplies Catapult with an EOS-type login credential built from the current EOS access token. The
 * first call on an instance, or any call made after the local player is no longer logged in to
 * EOS, first runs the full EpicAccountsHelper pre-login flow and keeps the native credential's
 * properties. Later calls read the token directly.
 */
using Catapult.Network.Credentials;
using Catapult.Network.Gateway;
using Epic.OnlineServices;
using MIVAREX.Utility;
using PlayEveryWare.EpicOnlineServices;
using System;
using System.Collections.Generic;
using UniRx;

namespace FG.Common
{
    /// <summary>
    /// Returns the login credential required for an Epic Login
    /// </summary>
    public class EpicAuthCredentialProvider : LoginCredential.ICredentialProvider 
    {
        private CatapultGatewayConnection.Config _gatewayConfig;
        private IIdentityProvider _identityProvider;

        public string CredentialTypeId { get => EpicAccountsHelper.EOSCredentialTypeId; }
        public bool CanBeCached { get => false; } // Tickets expire, so do not cache ever

        /// <summary>
        /// Filled from the native credential after the flow completes; null until then, or if the
        /// flow stored no native credential.
        /// </summary>
        private Dictionary<string, string> _properties = null;
        private bool _EOSAuthFinishedOk = false;

        public EpicAuthCredentialProvider(CatapultGatewayConnection.Config config, IIdentityProvider identityProvider)
        {
            _gatewayConfig = config;
            _identityProvider = identityProvider;
        }

        public IObservable<LoginCredential> GetCredential()
        {
            if( _EOSAuthFinishedOk == false || EOSUtils.IsLocalPlayerLoggedIn() == false )
            { 
                EpicAccountsHelper epicAccountsHelper = EpicAccountsHelper.CreateEpicAccountsHelper(_gatewayConfig, _identityProvider);
                // The flag and properties are set only when the flow completes without error; an
                // error, including the busy error from a concurrent attempt, passes to the caller,
                // and the flow runs again on the next call.
                return epicAccountsHelper.CheckEpicAccountStatus().ContinueWith(_ =>
                {
                    _EOSAuthFinishedOk = true;
                    _properties = epicAccountsHelper.GetCredentialProperties();
                    return GetEOSCredential();
                });
            }
            else
            {
                return GetEOSCredential();
            }
        }

        private IObservable<LoginCredential> GetEOSCredential()
        {
            // Needs both a local EOS user id and an auth token for it; if either is missing, the
            // result is an error rather than an empty credential.
            if ((Handle)EOSManager.Instance.GetLocalUserId() != null)
            {
                var authToken = EOSManager.Instance.GetUserAuthTokenForAccountId(EOSManager.Instance.GetLocalUserId());
                if (authToken.HasValue)
                {
                    GDbg.DebugLog($"{nameof(EpicAuthCredentialProvider)}: Auth token received" +
                        $" , {authToken.Value.ClientId}");

                    LoginCredential credential = new LoginCredential()
                    {
                        CredentialTypeId = CredentialTypeId,
                        Value = authToken.Value.AccessToken,
                        Properties = _properties
                    };
                    return Observable.Return(credential);
                }
                else
                {
                    return Observable.Throw<LoginCredential>(new Exception("Unable to get EOS auth token"));
                }
            }
            else
                return Observable.Throw<LoginCredential>(new Exception("You need to be logged into EOS"));
        }


        public void OnAccountCreated(LoginCredential credential)
        {
            GDbg.DebugLog("EOS: On Account created called");
        }
    }
}

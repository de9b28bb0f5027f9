/*
 * Builds a login credential from the signed-in EOS user's access token, tagged with a fixed type
 * id and the properties given at construction. GetCredential first checks that a local player is
 * logged in, then looks up the token for the local user id. It returns an observable that either
 * emits that one credential or errors, so failures reach subscribers instead of being thrown.
 */
using System;
using System.Collections.Generic;
using Catapult.Network.Credentials;
using PlayEveryWare.EpicOnlineServices;
using UniRx;
using MIVAREX.Utility;

namespace EvsaRa.FGCommon
{
    public class EOSBasicCredentialProvider : LoginCredential.ICredentialProvider
    {
        public string CredentialTypeId => "EosSignIn";
        public bool CanBeCached => true;

        /// <summary>
        /// Set once in the constructor and attached as the Properties of each credential this
        /// provider returns.
        /// </summary>
        Dictionary<string, string> _properties = null;

        public EOSBasicCredentialProvider(Dictionary<string, string> loginCredentialProperties)
        {
            _properties = loginCredentialProperties;
        }

        public IObservable<LoginCredential> GetCredential()
        {
            if (EOSUtils.IsLocalPlayerLoggedIn())
            {
                var auth = EOSManager.Instance.GetUserAuthTokenForAccountId(
                    EOSManager.Instance.GetLocalUserId());
                if(auth != null)
                {
                    GDbg.DebugLog("EOSBasicCredentialProvider: Auth token received for client " + auth.Value.ClientId );

                    LoginCredential eosCredential = new LoginCredential()
                    {
                        CredentialTypeId = CredentialTypeId,
                        Value = (string)auth.Value.AccessToken,
                        Properties = _properties
                    };
                    return Observable.Return(eosCredential);
                }
                else
                {
                    // Reached when a player is logged in but no token is found for that account
                    // id.
                    return Observable.Throw<LoginCredential>( new Exception( "Unable to get EOS auth token"));
                }
            }
            else
                return Observable.Throw<LoginCredential>( new Exception("You need to be logged into EOS")); 
        }

        public void OnAccountCreated(LoginCredential credential)
        {
            GDbg.DebugLog( "EOS: On Account created called" );
        }
    }
}

/*
 * Hands back the credential given at construction: each GetCredential call emits that same
 * instance once and then completes, and account creation needs no follow-up.
 */
using System;
using UniRx;

namespace Catapult.Network.Credentials
{
    public class BasicCredentialProvider : LoginCredential.ICredentialProvider
    {
        private LoginCredential _loginCredential;
        
        public BasicCredentialProvider(LoginCredential loginCredential)
        {
            _loginCredential = loginCredential;
        }
        
        public IObservable<LoginCredential> GetCredential()
        {
            return Observable.Return(_loginCredential);
        }
        
        public void OnAccountCreated(LoginCredential credential)
        {
            // No action required, user has provided the token they want 
        }
    }
}

/*
 * Holds a login credential: its type id, its token value and optional extra properties. It also
 * defines the provider contract, which supplies credentials as observables and is told when an
 * account has been created with one.
 */
using System;
using System.Collections.Generic;

namespace Catapult.Network.Credentials
{
    public class LoginCredential
    {
        public interface ICredentialProvider
        {
            IObservable<LoginCredential> GetCredential();
            
            void OnAccountCreated(LoginCredential credential);
        }

        public const string DeviceIdCredentialTypeId = "DeviceId";
            
        public string CredentialTypeId { get; set; }
        
        public string Value { get; set; }
            
        public Dictionary<string, string> Properties { get; set; }
    }
}

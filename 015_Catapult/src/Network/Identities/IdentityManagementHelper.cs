using System;
using Catapult.Network.Credentials;
using Catapult.Network.Http;
using Catapult.Network.RemoteServices;
using Catapult.Network.RemoteServices.HttpRequests;
using Catapult.Network.RemoteServices.Registries;
using UniRx;

namespace Catapult.Network.Identities
{
    /// <summary>
    /// Holds what identity management needs: the HTTP remote services and the credential provider.
    /// </summary>
    public class IdentityManagementHelper
    {
        private readonly HttpRemoteServiceRegistry _httpRemoteServices;
        private readonly LoginCredential.ICredentialProvider _credentialProvider;

        public IdentityManagementHelper(HttpRemoteServiceRegistry httpRemoteServices, LoginCredential.ICredentialProvider credentialProvider)
        {
            _httpRemoteServices = httpRemoteServices;
            _credentialProvider = credentialProvider;
        }

        /// <summary>
        /// Looks up the account the credential belongs to; an unknown credential fails with the
        /// service's 404.
        /// </summary>
        public IObservable<HttpResponse<HttpLookupAccountResponse>> SendLookupIdentityRequest(LoginCredential credential)
        {
            var request = new HttpLookupAccountRequest
            {
                Type = credential.CredentialTypeId,
                Token = credential.Value,
                Properties = credential.Properties
            };
            return _httpRemoteServices.GetService<IAccountRemoteService>().LookUpAccount(request);
        }

        /// <summary>
        /// Adds the Epic identity to the account of the credential the provider gives.
        /// </summary>
        public IObservable<Unit> AddEpicIdentity(LoginCredential epicCredential)
        {
            return _credentialProvider.GetCredential()
                .ContinueWith(credential => _httpRemoteServices.GetService<IIdentityRemoteService>().AddEpicIdentity(new HttpAddEpicIdentityRequest
                {
                    Type = credential.CredentialTypeId,
                    Token = credential.Value,
                    Properties = credential.Properties,
                    EpicToken = epicCredential.Value,
                    EpicProperties = epicCredential.Properties
                }))
                .AsUnitObservable();
        }
    }
}

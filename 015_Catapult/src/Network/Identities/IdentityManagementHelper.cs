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
    public partial class IdentityManagementHelper
    {
        private readonly HttpRemoteServiceRegistry _httpRemoteServices;
        private readonly LoginCredential.ICredentialProvider _credentialProvider;

        public IdentityManagementHelper(HttpRemoteServiceRegistry httpRemoteServices, LoginCredential.ICredentialProvider credentialProvider)
        {
            _httpRemoteServices = httpRemoteServices;
            _credentialProvider = credentialProvider;
        }

        /// <summary>
        /// Asks which account, if any, the credential's identity belongs to.
        /// </summary>
        public IObservable<HttpResponse<HttpLookupAccountResponse>> SendLookupIdentityRequest(LoginCredential credential)
        {
            return _httpRemoteServices.GetService<IAccountRemoteService>().LookUpAccount(new HttpLookupAccountRequest
            {
                Type = credential.CredentialTypeId,
                Token = credential.Value,
                Properties = credential.Properties
            });
        }

        /// <summary>
        /// Links the Epic identity to the account of this helper's (native) credential; the native
        /// credential is fetched from the provider and both go in the one request.
        /// </summary>
        public IObservable<Unit> AddEpicIdentity(LoginCredential epicCredential)
        {
            return _credentialProvider.GetCredential()
                .ContinueWith(nativeCredential => _httpRemoteServices.GetService<IIdentityRemoteService>().AddEpicIdentity(new HttpAddEpicIdentityRequest
                {
                    Type = nativeCredential.CredentialTypeId,
                    Token = nativeCredential.Value,
                    Properties = nativeCredential.Properties,
                    EpicToken = epicCredential.Value,
                    EpicProperties = epicCredential.Properties
                }))
                .AsUnitObservable();
        }
    }
}

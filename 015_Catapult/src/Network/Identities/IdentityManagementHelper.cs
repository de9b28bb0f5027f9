using Catapult.Network.Credentials;
using Catapult.Network.RemoteServices.Registries;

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
    }
}

using System;
using System.Collections.Generic;
using Catapult.Network.RemoteServices;
using Catapult.Network.RemoteServices.HttpRequests;
using UniRx;

namespace Catapult.Network.Identities
{
    public partial class IdentityManagementHelper
    {
        /// <summary>
        /// Links an identity of the given type (its id as the token, with its properties) to the
        /// current account.
        /// </summary>
        public IObservable<Unit> AddIdentity(string id, string type, Dictionary<string, string> properties)
        {
            return _httpRemoteServices.GetService<IIdentityRemoteService>().AddIdentity(new HttpAddIdentityRequest
            {
                Type = type,
                Token = id,
                Properties = properties
            }).AsUnitObservable();
        }

        /// <summary>
        /// Unlinks the identity of the given type and id from the current account.
        /// </summary>
        public IObservable<Unit> RemoveIdentity(string id, string type)
        {
            return _httpRemoteServices.GetService<IIdentityRemoteService>().RemoveIdentity(new HttpRemoveIdentityRequest(type, id)).AsUnitObservable();
        }
    }
}

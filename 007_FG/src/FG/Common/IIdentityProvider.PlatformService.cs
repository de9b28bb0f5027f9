/*
 * Declares login identity: a settable display name, a credential provider factory, an observable
 * of native credentials and an EOS login error hook.
 */
using System;
using Epic.OnlineServices.Auth;
using static FG.Common.PlatformServices;
using Catapult.Network.Credentials;

namespace FG.Common
{
	public interface IIdentityProvider : IService
	{
		string DisplayName { get; set; }
		LoginCredential.ICredentialProvider CreateCredentialProvider();

		IObservable<Credentials> GetNativeCredentials();
		void OnEOSLoginError(Epic.OnlineServices.Result result);
	}
}

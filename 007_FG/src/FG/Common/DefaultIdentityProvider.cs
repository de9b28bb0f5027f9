/*
 * Supplies a development-only identity: a display name taken from the operating system user name,
 * a GUID-based credential provider whose state is kept in player prefs, and EOS login credentials
 * chosen from command-line flags. The constructor sets the name once. The other methods read the
 * command line again on each call.
 */
using System;
using UnityEngine;
using UniRx;
using Epic.OnlineServices;
using Epic.OnlineServices.Auth;
using FG.Common.CatapultServices;

namespace FG.Common
{
    public class DefaultIdentityProvider : IIdentityProvider, PlatformServices.IService
    {
        private string _displayName;

        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public DefaultIdentityProvider()
        {
            Debug.LogWarning("Using DefaultIdentityProvider. This should only be used during development.");

            var username = System.Environment.UserName;
            if (!string.IsNullOrEmpty(username))
            {
                // Names are cut to at most six characters, so the user name "devmachine" becomes
                // "devmac". Shorter names are kept whole.
                const int MaxNameLength = 6;
                // Explicit Namespace call in order to avoid conflict with FG.Common
                var smallestLength = UnityEngine.Mathf.Min(MaxNameLength, username.Length);
                DisplayName = System.Environment.UserName.Substring(0, smallestLength);
            }
            else
            {
                // Fallback when the environment reports no user name.
                DisplayName = "UKNWN";
            }
        }

        public void Shutdown()
        {
            PlayerPrefsWrapper.Save();
        }

        public Catapult.Network.Credentials.LoginCredential.ICredentialProvider CreateCredentialProvider()
        {
            var stateStore = new PlayerPrefsWrapperSaveStateStore();
            // The provider receives this flag's value together with a state store backed by the
            // player prefs wrapper.
            string index = CommandLineUtils.GetCommandLineValue("-catapultprefsindex");
            return new Catapult.Network.Credentials.Debug_GuidCredentialProvider(stateStore, index);
        }

        public IObservable<Credentials> GetNativeCredentials()
        {
            var credentials = new Credentials()
            {
                Type = LoginCredentialType.AccountPortal,
                Id = null,
                Token = null
            };

            string devIP;
            string devUser;

            // Developer login is used only when both flags are present, with the IP in Id and the
            // user in Token. Otherwise the account portal type is returned with null Id and Token.
            if (CommandLineUtils.TryGetCommandLineValue("-eos_dev_ip", out devIP)
                && CommandLineUtils.TryGetCommandLineValue("-eos_dev_user", out devUser))
            {
                credentials.Id = devIP;
                credentials.Token = devUser;
                credentials.Type = LoginCredentialType.Developer;
            }

            return Observable.Return(credentials);
        }

        public void OnEOSLoginError( Result result )
        {

        }
    }
}

/*
 * Supplies a DeviceId credential whose value is a GUID kept in the save-state store. The
 * constructor builds the store key, then loads the stored GUID or creates a fresh one.
 * GetCredential always emits that same credential. The GUID is written to the store only when
 * OnAccountCreated reports that an account exists for it, so a fresh GUID is not persisted before
 * then.
 */
using System;
using Catapult.Logging;
using Catapult.SaveState;
using UniRx;

namespace Catapult.Network.Credentials
{
    public class Debug_GuidCredentialProvider : LoginCredential.ICredentialProvider
    {
        private readonly ISaveStateStore _saveStateStore;
        private readonly string _prefsKey;

        private readonly LoginCredential _loginCredential;
        
        public string  CredentialTypeId => LoginCredential.DeviceIdCredentialTypeId;
        
        public Debug_GuidCredentialProvider(ISaveStateStore saveStateStore, string prefsKeyPrefix = "")
        {
            NetworkLogger.Warning("Debug_GuidCredentialProvider is being used outside of Unity, this is considered specifically for Debug use and typically only in Unity. Do NOT use this in a shipped game, if someone uninstalls your game their account will be lost");
            _saveStateStore = saveStateStore;
            // For example, prefix "Dev" gives the key "LoginCredentialDev:DeviceId", and the
            // default empty prefix gives "LoginCredential:DeviceId".
            _prefsKey = $"LoginCredential{prefsKeyPrefix}:{CredentialTypeId}";       
            // Must come after the key assignment, because loading reads _prefsKey.
            _loginCredential = LoadOrCreateLoginCredential();
        }

        public IObservable<LoginCredential> GetCredential()
        {
            return Observable.Return(_loginCredential);
        }

        private LoginCredential LoadOrCreateLoginCredential()
        {
            var toke = _saveStateStore.GetValue(_prefsKey, null);
            // Blank or whitespace-only stored values are replaced, just like a missing one.
            if (string.IsNullOrWhiteSpace(toke))
            {
                toke = Guid.NewGuid().ToString();
            }   
            
            return new LoginCredential {
                CredentialTypeId = CredentialTypeId,
                Value = toke
            };
        }
        
        void LoginCredential.ICredentialProvider.OnAccountCreated(LoginCredential credential)
        {
            // Save the value as we found this to be unique and can use it in future
            _saveStateStore.SetValue(_prefsKey, credential.Value, save: true);
        }
    }
}

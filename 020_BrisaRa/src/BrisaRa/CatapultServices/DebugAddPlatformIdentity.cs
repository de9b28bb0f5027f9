/*
 * Runs as a Unity coroutine in two steps. It waits for the platform credential, then asks the
 * gateway's identity-management helper to add that credential's value, type and properties to the
 * account. Both observables become yield instructions that do not throw. Each failure is therefore
 * read from HasError, logged as a warning, and ends the routine; success logs the credential type.
 */
using System.Collections;
using Catapult.Network.Credentials;
using Catapult.Network.Gateway;
using UniRx;
using UnityEngine;

namespace BrisaRa.CatapultServices
{
    /// <summary>
    /// Debug cheat: links the platform's identity to the signed-in account through the login
    /// service.
    /// </summary>
    public static class DebugAddPlatformIdentity
    {
        public static IEnumerator AddPlatformIdentityRoutine(LoginCredential.ICredentialProvider credentialProvider)
        {
            var credential = credentialProvider.GetCredential().ToYieldInstruction(false);
            yield return credential;
            if (credential.HasError)
            {
                Debug.LogWarning("[DebugAddPlatformIdentity] No platform credential: " + credential.Error.Message);
                yield break;
            }

            var request = CatapultGatewayConnection.Instance.CreateIdentityManagementHelper()
                .AddIdentity(credential.Result.Value, credential.Result.CredentialTypeId, credential.Result.Properties)
                .ToYieldInstruction(false);
            yield return request;
            if (request.HasError)
            {
                Debug.LogWarning("[DebugAddPlatformIdentity] Adding the identity failed: " + request.Error.Message);
            }
            else
            {
                Debug.Log($"[DebugAddPlatformIdentity] Added a {credential.Result.CredentialTypeId} identity to the account");
            }
        }
    }
}

/*
 * Debug coroutines that delete the current player's server account. DeleteAccountRoutine settles
 * the guid-credential case locally. Otherwise it opens the gateway connection, logs in through
 * LoginRoutine when the HTTP auth provider has no token yet, and then runs
 * SendDeleteRequestRoutine. LoginRoutine reports back through a RefParam holding either a session
 * token or an error, which the caller checks before deleting. Every outcome, success or failure,
 * ends in a popup from ShowPopup.
 */
using System;
using System.Collections;
using Catapult.Logging;
using Catapult.Network.Credentials;
using Catapult.Network.Exceptions;
using Catapult.Network.Gateway;
using Catapult.Network.Http;
using Catapult.Network.Http.ErrorHandling.Exceptions;
using Catapult.Network.RemoteServices;
using Catapult.Network.RemoteServices.HttpRequests;
using Catapult.Network.RemoteServices.Registries;
using Catapult.Protocol;
using Catapult.Utils;
using BrisaRa.UI;
using MIVAREX.Utility;
using UniRx;
using UnityEngine;

namespace BrisaRa.CatapultServices
{
    public static class DebugDeleteAccountLogic
    {
        public static IEnumerator DeleteAccountRoutine(LoginCredential.ICredentialProvider credentialProvider, CatapultGatewayConnection.Config config)
        {
            // With a Debug_GuidCredentialProvider nothing is sent to the server; success is
            // reported at once and the routine ends.
            if (credentialProvider is Debug_GuidCredentialProvider)
            {
                NetworkLogger.Information("DebugAccountUnlinking: Account unlinked successfully");
                ShowPopup("Account unlinked successfully, please relaunch the game", false);
                yield break;
            }
            NetworkLogger.Information("DebugDeleteAccountLogic: Attempting to get Credential");
            // The gateway connection is set up first, because both login and delete take their
            // remote services from CatapultGatewayConnection.Instance.
            yield return Singleton<CatapultServicesManager>.Instance.InitialiseCatapultGatewayConnectionRoutine();

            // Stays without result or error when a token already exists, so HasError is false
            // below and the delete goes ahead with the existing token.
            RefParam<string> sessionTokenResult = new RefParam<string>();

            if (!((IHttpAuthProvider)config.HttpConfig.AuthProvider).HasToken)
            {
                yield return LoginRoutine(config, credentialProvider, sessionTokenResult);

                // A blank token after login leaves the auth provider unchanged; only a recorded
                // login error stops the delete.
                if (!string.IsNullOrWhiteSpace(sessionTokenResult.Value))
                {
                    config.HttpConfig.AuthProvider.SetToken(sessionTokenResult.Value);
                }
            }

            if (!sessionTokenResult.HasError)
            {
                yield return SendDeleteRequestRoutine();
            }
        }

        private static IEnumerator LoginRoutine(CatapultGatewayConnection.Config config, LoginCredential.ICredentialProvider credentialProvider, RefParam<string> refSessionToken)
        {
            // The credential observable becomes a yield instruction so the coroutine waits for it
            // across frames.
            ObservableYieldInstruction<LoginCredential> credentialPromise = credentialProvider.GetCredential().ToYieldInstruction();

            yield return credentialPromise;

            // A null credential is treated as a failure even when no error was raised.
            if (credentialPromise.HasError || credentialPromise.Result == null)
            {
                NetworkLogger.Error("DebugDeleteAccountLogic: Unable to get credentialProvider! Value: {Value}, Error: {Error}", credentialPromise.Result?.ToString(), credentialPromise.Error?.ToString());
                ShowPopup("Failed to get credentialProvider, please try again!", isError: true);
                refSessionToken.SetError(credentialPromise.Error);
                yield break;
            }

            NetworkLogger.Information("DebugDeleteAccountLogic: Obtained credentialProvider. Type: " + credentialPromise.Result.CredentialTypeId);

            LoginCredential credential = credentialPromise.Result;

            NetworkLogger.Information("DebugDeleteAccountLogic: Sending login request");

            ILoginRemoteService loginRemoteService = CatapultGatewayConnection.Instance.HttpRemoteServices.GetService<ILoginRemoteService>();

            // Client version, signature, platform, content parameters and branch come from the
            // gateway config; type, token and properties come from the credential.
            HttpLoginRequest loginRequest = new HttpLoginRequest
            {
                ClientVersion = config.ClientVersion,
                ClientVersionSignature = config.ClientVersionSignature,
                Platform = config.Platform,
                Type = credential.CredentialTypeId,
                Token = credential.Value,
                UserParameters = config.ContentUserParameters,
                Properties = credential.Properties,
                ContentBranch = config.ContentBranchOverride
            };

            ObservableYieldInstruction<HttpResponse<HttpLoginResponse>> loginPromise = loginRemoteService.Login(loginRequest).ToYieldInstruction();

            yield return loginPromise;

            if (loginPromise.HasError)
            {
                Exception exception = loginPromise.Error;

                // Set by the specific status-code cases so that the generic failure popup below is
                // not shown as well.
                bool popupShown = false;

                if (exception is HttpErrorResponseException httpErrorResponseException)
                {
                    switch (httpErrorResponseException.StatusCode)
                    {
                        // A 404 is reported as no account matching these credentials.
                        case 404:
                            NetworkLogger.Error("DebugDeleteAccountLogic: Failed to login, does an account exist? " + loginPromise.Error?.ToString());
                            ShowPopup("Failed to send request, no account with these credentials exists! ", isError: true);
                            popupShown = true;
                            break;

                        // A 401 is reported as a banned account only when the response body
                        // carries this error code; any other 401 falls through to the generic
                        // popup.
                        case 401 when httpErrorResponseException.ErrorResponseBody?.ErrorCode == 201000017:
                            NetworkLogger.Error("DebugDeleteAccountLogic: Failed to login, account is banned: " + loginPromise.Error?.ToString());
                            ShowPopup("Failed to send request, your account is banned!\nEither unlink it with the support tool or unban it there and run the cheat again", isError: true);
                            popupShown = true;
                            break;
                    }
                }

                if (!popupShown)
                {
                    NetworkLogger.Error("DebugDeleteAccountLogic: Failed to login: " + loginPromise.Error?.ToString());
                    ShowPopup("Failed to login!", isError: true);
                }

                // Recording the error makes DeleteAccountRoutine skip the delete request.
                refSessionToken.SetError(loginPromise.Error);
            }
            else
            {
                // The token from the response body goes back to the caller, which installs it on
                // the auth provider.
                refSessionToken.SetResult(loginPromise.Result.Body.Token);
            }
        }

        /// <summary>
        /// Sends the debug delete request through the gateway's account service. A 404 is reported
        /// as no matching account; any other error asks the user to try again.
        /// </summary>
        private static IEnumerator SendDeleteRequestRoutine()
        {
            IAccountRemoteService accountRemoteService = CatapultGatewayConnection.Instance.HttpRemoteServices.GetService<IAccountRemoteService>();

            NetworkLogger.Information("DebugDeleteAccountLogic: Sending delete request");

            HttpDebugDeleteAccountRequest deleteRequest = new HttpDebugDeleteAccountRequest();

            ObservableYieldInstruction<HttpResponse<HttpEmptyResponseBody>> deleteAccountPromise = accountRemoteService.Debug_DeleteAccount(deleteRequest).ToYieldInstruction();

            yield return deleteAccountPromise;

            if (deleteAccountPromise.HasError)
            {
                Exception e = deleteAccountPromise.Error;

                if (e is HttpErrorResponseException httpErrorResponseException && httpErrorResponseException.StatusCode == 404)
                {
                    NetworkLogger.Error("DebugDeleteAccountLogic: Failed to send request, no account with these credentials exists! " + deleteAccountPromise.Error?.ToString());
                    ShowPopup("Failed to send request, no account with these credentials exists!", isError: true);
                }
                else
                {
                    NetworkLogger.Error("DebugDeleteAccountLogic: Failed to send request! " + deleteAccountPromise.Error?.ToString());
                    ShowPopup("Failed to send request, please try again!", isError: true);
                }
            }
            else
            {
                NetworkLogger.Information("DebugDeleteAccountLogic: Account deleted successfully");
                ShowPopup("Account deleted successfully, please relaunch the game", isError: false);
            }
        }

        /// <summary>
        /// Errors use a one-button interaction with a two-button modal titled as a failure, while
        /// success shows a toast with no interaction. Both use high priority.
        /// </summary>
        private static void ShowPopup(string message, bool isError)
        {
            Singleton<PopupManager>.Instance.Show(isError ? PopupInteractionType.OneButton : PopupInteractionType.None, new ModalMessageData
            {
                Title = isError ? "Failed to delete account" : "Success",
                Message = message,
                ModalType = isError ? UIModalMessage.ModalType.TwoButton : UIModalMessage.ModalType.ToastMessage,
                Priority = PopupMessagePriority.High,
            }, null);
        }
    }
}

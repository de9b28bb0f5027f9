/*
 * Runs a pre-login flow in two stages. First it logs in to EOS with the native platform's
 * credentials, linking the external account when EOS reports an unknown user. Then it attaches the
 * Epic identity to an existing Catapult account found through the native credential. Each stage is
 * a UniRx chain joined with ContinueWith, so a failure at any step ends the chain with an error.
 * The fields _nativeCredential, _eosCredential and _catapultIdentityHelper are filled in that
 * order during the second stage and read by later steps, so those steps must run in sequence. A
 * static busy flag allows one attempt at a time across all instances.
 */
using System;
using System.Collections.Generic;
using Catapult.Network.Credentials;
using Catapult.Network.Gateway;
using Catapult.Network.Http.ErrorHandling.Exceptions;
using Catapult.Network.Identities;
using Catapult.Network.RemoteServices.HttpRequests;
using Epic.OnlineServices;
using Epic.OnlineServices.Auth;
using EvsaRa.FGCommon;
using FG.Benchmarking;
using MIVAREX.Utility;
using PlayEveryWare.EpicOnlineServices;
using UniRx;
using UnityEngine;
using Credentials = Epic.OnlineServices.Auth.Credentials;

namespace FG.Common
{
    /// <summary>
    /// Utility class to facilitate the EOS login process, handles the login process step by step, separated into:
    /// - Try to login with Epic
    /// - Create new Catapult account if it doesn't exist or proceed with existing one
    /// </summary>
    public class EpicAccountsHelper
    {
        /// <summary>
        /// Credential type id for EOS credentials; a native credential with this id means the user
        /// already signed in through Epic, and both Catapult steps then skip their work.
        /// </summary>
        public const string EOSCredentialTypeId = "EosSignIn";

        /// <summary>
        /// Only the basic profile scope is requested for every EOS login made here.
        /// </summary>
        protected const AuthScopeFlags EOSAuthScopeFlags = AuthScopeFlags.BasicProfile;

        /// <summary>
        /// Outcome of the EOS step: Success on success, the result carried by an EOSException on
        /// EOS failure, or UnexpectedError for any other exception.
        /// </summary>
        public Result EpicLoginResult
        {
            get;
            private set;
        }

        private CatapultGatewayConnection.Config _catapultConfig;
        private IIdentityProvider _identityProvider;
        private LoginCredential.ICredentialProvider _nativeCredentialProvider;
        private LoginCredential.ICredentialProvider _eosCredentialProvider;

        private LoginCredential _nativeCredential;
        private LoginCredential _eosCredential;
        private IdentityManagementHelper _catapultIdentityHelper;
        
        /// <summary>
        /// Protected, so instances come from CreateEpicAccountsHelper or a subclass; the native
        /// credential provider is created once here and reused later for the Catapult identity
        /// helper.
        /// </summary>
        protected EpicAccountsHelper(CatapultGatewayConnection.Config config, IIdentityProvider identityProvider)
        {
            _catapultConfig = config;
            _identityProvider = identityProvider;
            _nativeCredentialProvider = _identityProvider.CreateCredentialProvider();
        }

        public static EpicAccountsHelper CreateEpicAccountsHelper(CatapultGatewayConnection.Config config, IIdentityProvider identityProvider)
        {
            return new EpicAccountsHelper(config, identityProvider);
        }

        /// <summary>
        /// Static, so it is shared by every instance; it is set when CheckEpicAccountStatus is
        /// called rather than when its result is subscribed, and cleared in the completion or error
        /// handler.
        /// </summary>
        private static bool _isBusy = false;

        /// <summary>
        /// Performs the prelogin account check process
        /// </summary>
        public IObservable<Unit> CheckEpicAccountStatus()
        {
            // A second call while an attempt is pending gets an error observable at once instead
            // of starting another flow.
            if(_isBusy)
            {
                return Observable.Throw<Unit>(new Exception("[EpicAccountsHelper] There's a login attempt already in process."));
            }

            _isBusy = true;
            // One GUID per attempt ties the start, complete and error analytics events together.
            string loginAnalyticsToken = System.Guid.NewGuid().ToString();

            CatapultAnalytics.EpicLogin.EpicLoginStartEvent.TrackEvent(loginAnalyticsToken, DateTime.UtcNow);

            // Runs the EOS login, then the Catapult account check, and moves the completion and
            // error handlers onto the main thread.
            return EOSLogin()
                .ContinueWith(CheckToAddEpicIdentityToAccount)
                .ObserveOnMainThread()
                .DoOnCompleted (() => {
                    _isBusy = false;
                    Debug.Log("[EpicAccountsHelper] EOS Login Completed");
                    // The completion analytics event carries the local Epic user id only when an
                    // EOSManager instance exists; the broadcast below happens either way.
                    if (EOSManager.Instance != null)
                    {
                        var localEpicUserHandle = EOSManager.Instance.GetLocalUserId();
                        CatapultAnalytics.EpicLogin.EpicLoginCompleteEvent.TrackEvent(localEpicUserHandle, loginAnalyticsToken, DateTime.UtcNow);
                    }
                    Events.Broadcaster.Instance.Broadcast(new OnEOSLoginCompleted());
                })
                .DoOnError(error => {
                    // Errors from the Catapult stage also land here, so EpicLoginResult becomes
                    // UnexpectedError for a non-EOS exception even after the EOS login itself set
                    // it to Success.
                    EpicLoginResult = (error is EOSException e) ? e.EOSResult : Result.UnexpectedError;
                    CatapultAnalytics.EpicLogin.EpicLoginErrorEvent.TrackEvent(loginAnalyticsToken, (error as EOSException)?.EOSResult, error.Message, DateTime.UtcNow);
                    
                    Debug.LogError($"[EpicAccountsHelper] CheckEpicAccountStatus: Pre-login account management finished with error {error.Message}");
                    Debug.LogException(error);
                    _isBusy = false;
                });
        }

        /// <summary>
        /// Returns the properties of the native credential stored during the Catapult stage, or
        /// null before that stage has stored one.
        /// </summary>
        public Dictionary<string, string> GetCredentialProperties()
        {
            return _nativeCredential?.Properties;
        }

        IObservable<Epic.OnlineServices.Result> EOSLogin()
        {
            Debug.Log("[EpicAccountsHelper] Starting EOS Login");

            // When already logged in to EOS, no native credentials are requested, no link is
            // attempted and EpicLoginResult is left unchanged.
            if (EOSUtils.IsLocalPlayerLoggedIn())
            {
                Debug.Log($"[EpicAccountsHelper] Already authenticated with EOS - Skipping this step.");
                return Observable.Return(Result.Success);
            }

            RuntimeProfiler.Begin<GetNativeCredentials>();
            // Native credentials feed the EOS login, whose callback info goes to the link step;
            // the profiler span covers only the native credential fetch.
            return _identityProvider.GetNativeCredentials()
                .DoOnTerminate(() => RuntimeProfiler.End<GetNativeCredentials>())
                .ContinueWith(EpicLoginWithCredentials)
                .ContinueWith((LoginCallbackInfo loginInfo) => LinkEpicUserIfNeeded(loginInfo))
                .ContinueWith(result =>
                {
                    // Any non-Success code, from the login or the link, becomes an EOSException so
                    // error handlers see it; for example, a link that returns a failure code ends
                    // the chain with that code.
                    if (result != Result.Success)
                    {
                        // Translate to C#Ex from a normal EOS code result
                        return Observable.Throw<Result>(new EOSException(result, "No more information"));
                    }

                    Debug.Log($"[EpicAccountsHelper] EOS Login finished with {result}");
                    EpicLoginResult = result;
                    return Observable.Return(result);
                })
                .ObserveOnMainThread()
                .DoOnError(error => {
                    // The identity provider is told the failing result; exceptions that are not
                    // EOSException are reported as UnexpectedError.
                    EpicLoginResult = (error is EOSException e) ? e.EOSResult : Result.UnexpectedError;
                    _identityProvider.OnEOSLoginError(EpicLoginResult);
                
                    Debug.LogError($"[EpicAccountsHelper] Login Finished with error {error.Message}");
                });
        }
        
        /// <summary>
        /// Converts the traditional OverlaySDK login into an observable
        /// </summary>
        protected IObservable<LoginCallbackInfo> EpicLoginWithCredentials(Credentials eosCredentials)
        {
            var loginOptions = new LoginOptions
            {
                Credentials = eosCredentials,
                ScopeFlags = EOSAuthScopeFlags
            };

            return EpicStartLoginWithOptions(loginOptions);
        }

        /// <summary>
        /// Converts a traditional Epic Overlay callback based function into an observable.
        /// </summary>
        protected IObservable<LoginCallbackInfo> EpicStartLoginWithOptions(LoginOptions loginOptions)
        {
            Debug.Log($"[EpicAccountsHelper] Logging into EOS with {loginOptions.Credentials?.ExternalType} credentials");

            RuntimeProfiler.Begin<Login>();

            // An exchange-code credential with an empty or whitespace token fails immediately
            // without calling EOS, closing the profiler span opened just above.
            if (loginOptions.Credentials?.Type == LoginCredentialType.ExchangeCode &&
                string.IsNullOrWhiteSpace(loginOptions.Credentials?.Token))
            {
                RuntimeProfiler.End<Login>();
                return Observable.Throw<LoginCallbackInfo>(new EOSNoExchangeCodeException());
            }
            
            // The EOS login starts once per subscription, not when this method is called, while
            // the profiler span opens at call time.
            return Observable.Create<LoginCallbackInfo>(observer =>
            {
                EOSManager.Instance.StartLoginWithLoginOptions(loginOptions, loginCallbackInfo =>
                {
                    // The callback can fire more than once: results that are not
                    // operation-complete are only logged, and the observer receives only the final
                    // result.
                    if (!loginCallbackInfo.ResultCode.IsOperationComplete())
                    {
                        // Don't tell the observer that we completed yet - the EOS SDK
                        // has said this particular result code means they'll retry something, and try again for success.
                        Debug.Log($"[EpicAccountsHelper] Ignoring result {loginCallbackInfo.ResultCode} that will be retried");
                    }
                    else
                    {
                        RuntimeProfiler.End<Login>();
                        loginCallbackInfo.ClientData = loginOptions.Credentials;
                        observer.OnNext(loginCallbackInfo);
                        observer.OnCompleted();
                    }
                });

                // Unsubscribing does not cancel the pending EOS login.
                return Disposable.Empty;
            });
        }

        /// <summary>
        /// Processes both the continuance token (if necessary) from the login callback to
        /// link an account to EOS, if needed.
        /// </summary>
        /// <param name="loginCallbackInfo">LoginCallbackInfo from login (must contain continuance token)</param>
        /// <param name="linkFlags">Determines how to link an account, if needed.</param>
        protected virtual IObservable<Result> LinkEpicUserIfNeeded(
            LoginCallbackInfo loginCallbackInfo,
            LinkAccountFlags linkFlags = LinkAccountFlags.NoFlags)
        {
            // Check if the account already exists
            if (loginCallbackInfo.ResultCode != Result.InvalidUser)
            {
                // Any code other than InvalidUser, success or failure, passes through unchanged;
                // only InvalidUser leads to linking with the continuance token.
                return Observable.Return<Result>(loginCallbackInfo.ResultCode);
            }

            // This GUID is shared by the attempt and linked broadcasts so they can be matched; the
            // linked event is sent only when the link succeeds.
            var accountLinkProcessId = System.Guid.NewGuid().ToString();
            Events.Broadcaster.Instance.Broadcast(new EOSAccountAttemptLinkEvent (accountLinkProcessId, DateTime.UtcNow));


            RuntimeProfiler.Begin<LinkExternalAccountToEpicIdentity>();
            return EpicLinkExternalAccountWithContinuanceToken(loginCallbackInfo.ContinuanceToken, linkFlags ).ContinueWith(linkCallbackInfo =>
            {
                RuntimeProfiler.End<LinkExternalAccountToEpicIdentity>();

                if (linkCallbackInfo.ResultCode == Result.Success)
                {
                    Events.Broadcaster.Instance.Broadcast(new EOSAccountLinkedEvent (accountLinkProcessId, DateTime.UtcNow));
                }

                // The link's result code becomes this step's result, so a failed link surfaces as
                // an EOSException in EOSLogin.
                return Observable.Return(linkCallbackInfo.ResultCode);
            });
        }

        /// <summary>
        /// Converts the traditional Epic Online Services Overlay callback based function into an observable.
        /// </summary>
        protected IObservable<LinkAccountCallbackInfo> EpicLinkExternalAccountWithContinuanceToken(
            ContinuanceToken continuanceToken,
            LinkAccountFlags linkFlags)
        {
            // Each subscription issues one link request; the first callback emits its info and
            // completes the sequence.
            return Observable.Create<LinkAccountCallbackInfo>(observer =>
            {
                Debug.Log($"[EpicAccountsHelper] Linking external account with EOS account.");

                EOSManager.Instance.AuthLinkExternalAccountWithContinuanceToken(continuanceToken, linkFlags,
                    linkCallbackInfo =>
                    {
                        observer.OnNext(linkCallbackInfo);
                        observer.OnCompleted();
                    });

                return Disposable.Empty;
            });
        }

        IObservable<Unit> CheckToAddEpicIdentityToAccount(Result eosLoginResult)
        {
            if (eosLoginResult != Result.Success)
            {
                // Abort: We need to be logged in for the next steps
                return Observable.ReturnUnit();
            }

            Debug.Log("[EpicAccountsHelper] Start Catapult Account Check");

            RuntimeProfiler.Begin<GetCredentials>();
            // Credentials are fetched and stored first; then the EOS token lookup yields an
            // account id, empty or null, which decides whether the Epic identity is added.
            return GetCredentialsForAccountLookup()
                .DoOnTerminate(() => RuntimeProfiler.End<GetCredentials>())
                .ContinueWith(_ => TryLookupAccountIdUsingEosToken())
                .ContinueWith(AddEosIdentityIfNeeded)
                .DoOnError(error =>
                {
                    Debug.LogError($"[EpicAccountsHelper] There was an error checking Catapult accounts : {error.Message}");
                });
        }

        private IObservable<LoginCredential> GetCredentialsForAccountLookup()
        {
            // Order matters: the EOS credential provider is built from the native credential's
            // properties, and both credentials are kept in fields read by the lookup and add
            // steps.
            return _nativeCredentialProvider.GetCredential()
                // Store credential locally for validations
                .Do(nativeCredentials  => _nativeCredential = nativeCredentials)
                //Get the EOS credentials to later retrieve the account id
                .ContinueWith(nativeCredentials =>
                {
                    _eosCredentialProvider = new EOSBasicCredentialProvider(nativeCredentials.Properties);
                    return _eosCredentialProvider.GetCredential();
                })
                // Store EOS Credentials for later stages
                .Do(eosCredentials => _eosCredential = eosCredentials);
        }

        /// <summary>
        /// If a native user signed in into the game like Steam or Epic Store, it returns its associated Catapult Account Id
        /// Otherwise, returns an empty string
        /// </summary>
        private IObservable<string> TryLookupAccountIdUsingEosToken()
        {
            // Returns an empty id when there is no native credential or it is already an EOS
            // credential; AddEosIdentityIfNeeded returns early under the same conditions, so it
            // never needs the helper that is then left uncreated.
            if (_nativeCredential == null || _nativeCredential.CredentialTypeId == EOSCredentialTypeId)
            {
                return Observable.Return(string.Empty);
            }
            
            // The helper is created once per flow and reused by AddEosIdentityIfNeeded.
            GDbg.assert(_catapultIdentityHelper == null, "[EpicAccountsHelper] TryLookupAccountIdUsingEosToken can't be called several times during the login flow.");
            _catapultIdentityHelper = new IdentityManagementHelper (CatapultGatewayConnection.Instance.HttpRemoteServices, _nativeCredentialProvider);
            // Looks up the Catapult account that owns the EOS credential; a 404 on this lookup
            // yields null instead of an error.
            return _catapultIdentityHelper.SendLookupIdentityRequest(_eosCredential)
                .ContinueWith(result =>
                {
                    return Observable.Return(result.Body.AccountId);
                })
                .Catch<string, HttpErrorResponseException>(this.CheckForFailedLookupRequest<string>);
        }


        /// <summary>
        /// Work happens only when no account id came back and a native credential exists that is
        /// not an EOS credential; for example, an id of "abc" returns at once, while a null id with
        /// a non-EOS native credential continues.
        /// </summary>
        private IObservable<Unit> AddEosIdentityIfNeeded(string catapultAccountId)
        {
            // We already have a Catapult account Id associated to the native Epic Id or this is already an Epic User
            if (!(string.IsNullOrEmpty(catapultAccountId) && _nativeCredential != null) || _nativeCredential.CredentialTypeId == EOSCredentialTypeId)
            {
                return Observable.ReturnUnit();
            }
            
            // If there's a native platform signed in, we must check if a Catapult Account ID is associated to the native id and if not, associate the new Epic Account
            RuntimeProfiler.Begin<LookupAccountWithPlatformCredential>();
            // Looks up the account of the native credential; if it exists, the Epic identity is
            // added to it, while a 404 here means no account and the step ends without adding
            // anything.
            return _catapultIdentityHelper.SendLookupIdentityRequest(_nativeCredential)
                .DoOnTerminate(() => RuntimeProfiler.End<LookupAccountWithPlatformCredential>())
                .ContinueWith(_ =>
                {
                    RuntimeProfiler.Begin<AddEpicIdentityToCatapultAccount>();
                    Debug.Log("[EpicAccountsHelper] Trying to add the new Epic identity to the existing Catapult account");
                    return _catapultIdentityHelper.AddEpicIdentity(_eosCredential)
                        .Do(__ => Debug.Log("[EpicAccountsHelper] Epic identity successfully added"))
                        .Catch<Unit, HttpErrorResponseException> (e =>
                        {
                            // This one error code is logged and treated as success; any other HTTP
                            // error from the add request is rethrown.
                            if (e.ErrorResponseBody?.ErrorCode == 201000027)
                            {
                                Debug.Log($"[EpicAccountsHelper] Could not add the Epic identity: " + e.Message);
                                return Observable.ReturnUnit();
                            }
                            
                            return Observable.Throw<Unit>(e);
                        })
                        .DoOnTerminate(() => RuntimeProfiler.End<AddEpicIdentityToCatapultAccount>());
                })
                .Catch<Unit, HttpErrorResponseException>(this.CheckForFailedLookupRequest<Unit>);
        }

        /// <summary>
        /// Turns a 404 from a lookup request into the type's default, null for a string id or the
        /// Unit value; any other error, including a failed add request, is rethrown.
        /// </summary>
        private IObservable<TReturnType> CheckForFailedLookupRequest<TReturnType>(HttpErrorResponseException error)
        {
            if (error.Request is HttpLookupAccountRequest && error.StatusCode == 404)
            {
                return Observable.Return(default(TReturnType));
            }
            
            return Observable.Throw<TReturnType>(error);
        }
    }
}

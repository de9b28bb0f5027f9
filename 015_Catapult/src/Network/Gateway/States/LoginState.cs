/*
 * Drives the HTTP login for the gateway: it chooses a session refresh or a full login, then makes
 * sure local content matches the server's content ETag. Login starts LoginFlow, which takes one of
 * two routes. It either refreshes the session with a pending content version, or it fetches a
 * credential, logs in and stores the returned token. On a first 404 it creates an account and
 * retries the login once. Both routes end in CheckForGamefuelContentUpdate. HTTP errors are mapped
 * to specific exceptions by the two Handle methods, and the action type is fixed at construction.
 */
using Catapult.Logging;
using Catapult.Network.Content;
using Catapult.Network.Credentials;
using Catapult.Network.Gateway.Sessions;
using Catapult.Network.Http;
using Catapult.Network.Http.ErrorHandling.Exceptions;
using Catapult.Network.Http.Serialization;
using Catapult.Network.Requests.ErrorHandling.Exceptions;
using Catapult.Network.RemoteServices;
using Catapult.Network.RemoteServices.HttpRequests;
using JetBrains.Annotations;
using System;
using UniRx;
using UnityEngine.Assertions;

namespace Catapult.Network.Gateway.States
{
    public class LoginState : IDisposable
    {
        /// <summary>
        /// Raised with the credential once CreateAccount succeeds, before the retried login;
        /// Dispose drops all handlers.
        /// </summary>
        public event Action<LoginCredential> OnAccountCreated;

        private enum ActionTypes
        {
            Login,
            RefreshSessionToken
        }

        private readonly CatapultGatewayConnection.Config _config;
        private readonly IAccountRemoteService _accountRemoteService;
        private readonly ILoginRemoteService _loginRemoteService;
        private readonly ContentServiceWrapper _contentServiceWrapper;

        private readonly IContentDetailsStore _contentDetailsStore;
        private readonly LoginCredential.ICredentialProvider _credentialProvider;

        private readonly IHttpAuthProviderInternal _authProvider;
        private readonly IJsonSerializer _serializer;

        /// <summary>
        /// RefreshSessionToken only when refresh details were supplied; RefreshSessionFlow asserts
        /// it.
        /// </summary>
        private readonly ActionTypes _actionType;
        private readonly RefreshSessionTokenDetails _refreshSessionDetails;

        
        [UsedImplicitly]
        public LoginState(
            CatapultGatewayConnection.Config config,
            IAccountRemoteService accountRemoteService,
            ILoginRemoteService loginRemoteService,
            ContentServiceWrapper contentServiceWrapper,
            IContentDetailsStore contentDetailsStore,
            LoginCredential.ICredentialProvider credentialProvider,
            RefreshSessionTokenDetails refreshSessionDetails)
        {
            _config = config;
            _accountRemoteService = accountRemoteService;
            _loginRemoteService = loginRemoteService;
            _contentServiceWrapper = contentServiceWrapper;
            _contentDetailsStore = contentDetailsStore;
            _credentialProvider = credentialProvider;
            // Reading these dereferences config.HttpConfig, so a null config or HttpConfig fails
            // construction.
            _authProvider = _config.HttpConfig.AuthProvider;
            _serializer = _config.HttpConfig.Serializer;
            _refreshSessionDetails = refreshSessionDetails;

            // If we have some cached session details this is definitely a session refresh
            _actionType = _refreshSessionDetails != null ? ActionTypes.RefreshSessionToken : ActionTypes.Login;
        }
        
        public void Dispose()
        {
            // Removes every subscriber so that a disposed state holds no handler references.
            OnAccountCreated = null;
        }
        
        public IObservable<HttpResponse<HttpLoginResponse>> Login()
        {
            // Starts with no account creation attempted. ObserveOnMainThread delivers results on
            // the main thread, whatever thread the HTTP calls finish on.
            return LoginFlow(
                        createAccount: false, 
                        hasTriedToCreateAccount: false)
                    .ObserveOnMainThread();
        }

        
        private IObservable<HttpResponse<HttpLoginResponse>> LoginFlow(bool createAccount, bool hasTriedToCreateAccount)
        {
            // All four checks must hold for a refresh. Otherwise the code falls through to a full
            // credential login, even when refresh details exist, for example when the pending
            // content URL equals the existing one or no token is held.
            if (_actionType == ActionTypes.RefreshSessionToken &&
                _refreshSessionDetails != null &&
                _refreshSessionDetails.IsDifferentContentUrl() &&
                _authProvider.HasToken)
            {
                // The user logout before the previous login flow finished and we were unable to refresh our session
                // probably due to the client not being up to date with the latest content version (e.g GameFuel patch required)
                // Now that we have a revised CDN url, we can attempt to refresh my session
                // whilst downloading this new game content file
                return RefreshSessionFlow(_refreshSessionDetails.PendingContentUpdate.ContentVersion, isFirstRequest: true);
            }
            if (!createAccount)
            {
                // The token is stored before the content check, so a failed download still leaves
                // the auth provider holding the new token.
                return _credentialProvider.GetCredential()
                    .ContinueWith(cred => _loginRemoteService.Login(BuildLoginRequest(cred)))
                    .Catch((HttpErrorResponseException error) => HandleLoginHttpError(hasTriedToCreateAccount, error))
                    .Do(response => _authProvider.SetToken(response.Body.Token))
                    .ContinueWith(CheckForGamefuelContentUpdate);
            }

            // Reached only from the first 404 handler. After the account is created, the event
            // fires and LoginFlow reruns with hasTriedToCreateAccount true, so a second 404 is
            // thrown instead of looping.
            return _credentialProvider.GetCredential()
                .ContinueWith(
                    cred => _accountRemoteService.CreateAccount(BuildCreateAccountRequest(cred))
                        .Do(_ => OnAccountCreated?.Invoke(cred))
                )
                .ContinueWith(_ => LoginFlow(createAccount: false, hasTriedToCreateAccount: true)); // Create account then retry login
        }

        private IObservable<HttpResponse<HttpLoginResponse>> HandleLoginHttpError(bool hasTriedToCreateAccount, HttpErrorResponseException httpError)
        {
            // HTTP errors reported for any other endpoint pass through unchanged.
            if (httpError.Request.Endpoint != "login")
            {
                return Observable.Throw<HttpResponse<HttpLoginResponse>>(httpError);
            }

            // Status codes that match no case below rethrow this original exception.
            Exception exceptionOut = httpError;
            switch (httpError.StatusCode)
            {
                // Setup account again
                case 404 when !hasTriedToCreateAccount: // NotFound
                    // hasTriedToCreateAccount is false here because of the guard; the create path
                    // sets it true for the retry.
                    return LoginFlow(createAccount: true, hasTriedToCreateAccount: hasTriedToCreateAccount); 

                // Client needs upgraded
                case 470: // ForceClientUpgrade
                    exceptionOut = new ForceClientUpgradeException();
                    break;
                
                // Content version not synced arrived here, client should wait for new anchor and retry
                case 502 when httpError.ErrorResponseBody?.ErrorCode == 104100004:
                    // Only a 502 whose body carries this exact error code is mapped. A 502 with no
                    // body or with another code rethrows the original.
                    exceptionOut = new ContentVersionsNotSyncedException();
                    break;
            }
            return Observable.Throw<HttpResponse<HttpLoginResponse>>(exceptionOut);
        }


        private IObservable<HttpResponse<HttpLoginResponse>> RefreshSessionFlow(string contentVersion, bool isFirstRequest)
        {
            // Reachable only from LoginFlow, which requires refresh details to be present.
            Assert.IsTrue(_actionType == ActionTypes.RefreshSessionToken);
            
            var request = BuildRefreshTokenRequest(contentVersion);
            // DoOnError sits last, so any failure clears the gateway session through the shared
            // instance. That includes a mapped HTTP error and a failed content download.
            return _loginRemoteService.RefreshSessionToken(request)
                .Catch((HttpErrorResponseException error) => HandleRefreshSessionHttpError(error, isFirstRequest))
                .ContinueWith(CheckForGamefuelContentUpdate)
                .DoOnError(_ => CatapultGatewayConnection.Instance.ClearSession("RefreshSessionFailed"));
        }

        private IObservable<HttpResponse<HttpLoginResponse>> HandleRefreshSessionHttpError(HttpErrorResponseException error, bool isFirstRequest)
        {
            Exception exceptionOut = error;
            switch (error.StatusCode)
            {
                case 470: // ForceClientUpgrade
                    exceptionOut = new ForceClientUpgradeException();
                    break;
                
                case 471: // RefreshResultContentUpdating
                    // A 471 on the retry means the version moved again, so the code logs a warning
                    // and rethrows the original error rather than retrying without limit.
                    if (isFirstRequest == false)
                    {
                        NetworkLogger.Warning("[LoginState] Aborting refresh session attempt because we received two 471 responses in a row");
                    }
                    else
                    {
                        // Rare race condition hit, send the request again
                        try
                        {
                            NetworkLogger.Debug("[LoginState] The content version has changed since our notification, sending another refresh request with the new content version");
                            // The 471 body carries the newer content version. For example, a
                            // refresh sent with the notified version gets a 471, and the retry
                            // uses the body's version with isFirstRequest false.
                            var response = _serializer.Deserialize<HttpContentUpdateRequiredResponse>(error.ResponseBodyJson);
                            return RefreshSessionFlow(response.ContentVersion, false);
                        }
                        catch (Exception)
                        {
                            // Fall through to produce this original error
                        }
                    }

                    // Reached on a second 471 or when the body could not be deserialized; both end
                    // with the original error.
                    break;
            }
            
            return Observable.Throw<HttpResponse<HttpLoginResponse>>(exceptionOut);
        }
        
        private IObservable<HttpResponse<HttpLoginResponse>> CheckForGamefuelContentUpdate(HttpResponse<HttpLoginResponse> loginResponse)
        {
            // A missing ETag reads as null, so a response with a null ContentETag also counts as a
            // match and skips the download.
            var latestKnownETag = GetCachedETag(_contentDetailsStore);
            var returnResponse = Observable.Return(loginResponse);
            
            // If content already exists, continue without downloading any content
            if(latestKnownETag == loginResponse.Body.ContentETag)
                return returnResponse;

            // Download / update latest content
            return _contentServiceWrapper.DownloadContent(loginResponse.Body)
                .ContinueWith(returnResponse)
                .DoOnError(error =>
                {
                    // The error is not swallowed: after clearing, it still reaches the subscriber,
                    // and the login response is not emitted.
                    NetworkLogger.Warning("LoginState: Downloading or saving content file failed, content details will be cleared: {Error}", error.Message);

                    // Remove all content details so ContentState knows the full sync has not been completed successfully
                    _contentDetailsStore.ClearAllDetails();
                });
        }

        /// <summary>
        /// Sends only the credential's type, value and properties; client version and platform go
        /// only in the login request.
        /// </summary>
        private HttpCreateAccountRequest BuildCreateAccountRequest(LoginCredential credential)
        {
            return new HttpCreateAccountRequest
            {
                Type = credential.CredentialTypeId,
                Token = credential.Value,
                Properties = credential.Properties
            };
        }

        /// <summary>
        /// Combines client identity from config with the credential. ContentBranchOverride is
        /// passed through unchanged, including when it is unset.
        /// </summary>
        private HttpLoginRequest BuildLoginRequest(LoginCredential credential)
        {
            return new HttpLoginRequest
            {
                // Client version
                ClientVersion = _config.ClientVersion,
                ClientVersionSignature = _config.ClientVersionSignature,
                Platform = _config.Platform,

                Type = credential.CredentialTypeId,
                Token = credential.Value,
                UserParameters = _config.ContentUserParameters,
                Properties = credential.Properties,
                ContentBranch = _config.ContentBranchOverride
            };
        }

        private HttpRefreshSessionRequest BuildRefreshTokenRequest(string contentVersion)
        {
            // Unlike the login request, this carries no credential or platform fields, only the
            // content version and the version signature.
            return new HttpRefreshSessionRequest
            {
                ContentVersion = contentVersion,
                ClientVersionSignature = _config.ClientVersionSignature
            };
        }
        
        private static string GetCachedETag(IContentDetailsStore store)
        {
            // Passing null as the default makes a missing ETag come back as null.
            return TryGetContentDetailValue(store, DetailType.ETag, null, out var etag) ? etag : null;
        }

        /// <summary>
        /// Returns true with the stored value, or false with defaultValue placed in value.
        /// </summary>
        private static bool TryGetContentDetailValue(IContentDetailsStore store, DetailType type, string defaultValue, out string value)
        {
            if (store.TryGetValue(type, out var detail))
            {
                value = detail.Value;
                return true;
            }

            value = defaultValue;
            return false;
        }
    }
}

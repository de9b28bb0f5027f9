/*
 * Links the player's account to an external account through a device-code sign-in, and unlinks it
 * again. After a LoginSuccessfulEvent, Init reads the enabled flag and app client id, checks
 * entitlements if an identity is already linked, and then listens for the debug login event.
 * LoginWithAmazon runs LinkAmazonAccount, which chains a code-pair request, token polling and a
 * profile request, and stops at the first step that sets _errorFound. PrimeGamingHandler holds
 * each response for the next step. Dispose resets it and the pending flag after success or
 * failure, and outcomes are reported through the public Action callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Amazon.PrimeGaming;
using Catapult;
using Catapult.Network.Gateway;
using Catapult.Network.Http;
using Catapult.Network.Identities;
using Catapult.Network.RemoteServices.HttpRequests;
using Catapult.Protocol;
using static CatapultAnalyticsClient.Account;
using Events;
using FGDebug;
using BrisaRa;
using BrisaRa.CatapultServices;
using FG.Common.CatapultServices;
using MIVAREX.Utility;
using Rennelor.Tools.Utils;
using FallGuys.Store.Protocol.Client.Dtos;
using Newtonsoft.Json;
using FG.Common;
using UniRx;
using UnityEngine;
using UnityEngine.Networking;

public class LWAManager : Singleton<LWAManager>
{
    /// <summary>
    /// Passed to OnErrorReceived so listeners know whether linking or unlinking failed.
    /// </summary>
    public enum Method
    {
        Link,
        Unlink,
    }
    private const string DEVICE_AUTH_URL = "https://api.amazon.com/auth/o2/create/codepair";
    private const string DEVICE_TOKEN_URL = "https://api.amazon.com/auth/o2/token";
    private const string USER_PROFILE_URL = "https://api.amazon.com/user/profile";

    private const string kAmazonIdentityTypeId = "amazon";
    private const string kAmazonAccessToken = "AmazonAccessToken";
    private const string kAmazonRefreshToken = "AmazonRefreshToken";
    private const string kAmazonAccessTokenExpiry = "AmazonAccessTokenExpiry";
    private const string kDeviceCode = "device_code";
    private const string kScope = "profile:user_id games::prime";

    private const string kAuthorization = "Authorization";
    private const string kContentType = "Content-Type";
    private const string kContentTypeJson = "application/json";

    [SerializeField, DefaultToFirstInstance] private PlayerProfile _playerProfile;

    /// <summary>
    /// Every callback is invoked with ?.Invoke, so unassigned ones are skipped.
    /// </summary>
    public Action OnDeviceAuthorizationRequestSuccess;
    public Action OnAmazonAccountLinked;
    public Action OnAmazonAccountUnlinked;
    public Action OnWaitingForAuthorization;
    public Action<Method, string> OnErrorReceived;
    public Action OnCodeExpired;

    private bool _enabled = false;

    /// <summary>
    /// Set by any failing step and checked by LinkAmazonAccount after each one. It is reset at the
    /// start of each link attempt.
    /// </summary>
    private bool _errorFound = false;
    /// <summary>
    /// Makes LoginWithAmazon reject a second attempt while the code-pair request is in flight. It
    /// is cleared when that request ends or by Dispose.
    /// </summary>
    private bool _isDeviceAuthPending = false;
    /// <summary>
    /// Ends the polling loop. It is set on success and also on errors after which further polling
    /// is pointless.
    /// </summary>
    private bool _accessTokenRequestCompleted = false;

    private string _appClientId;
    private string _amazonUserId;
    private string _processId;
    private IdentityManagementHelper _identityHelper;
    private EventSystem.Handle? _loginHandle;
    private EventSystem.Handle? _loginSuccessfulHandle;

    /// <summary>
    /// Seconds to wait between token polls, taken from the code-pair response.
    /// </summary>
    private int _authInterval;

    public bool Enabled => _enabled;

    private void Awake()
    {
        // Init is started only when a LoginSuccessfulEvent arrives.
        _loginSuccessfulHandle = EventSystem.Instance.Register<LoginSuccessfulEvent>(_ =>
        {
            StartCoroutine(Init());
        });
    }

    IEnumerator Init()
    {
        _enabled = PlayerTargetSettings.LWAEnabled;

        if (!_enabled)
            yield break;

        // The services environment loads asynchronously and is polled once per frame until done.
        var loader = new ClientServicesEnvironmentLoader(_playerProfile.serverSettings.MatchmakingEnv);
        var request = loader.LoadAsync();

        while (!request.isDone)
            yield return null;

        // If the asset is not a ServicesEnvironment, _appClientId stays unset and Init stops at
        // the next check.
        if (request.asset is ServicesEnvironment servicesEnvironment)
        {
            _appClientId = servicesEnvironment.AmazonClientId;
        }

        if (string.IsNullOrEmpty(_appClientId))
        {
            LogError("[LWA] Unable to load app client id from Server settings");
            yield break;
        }

        if (IsLinkedToAmazon())
        {
            CheckEntitlements(kAmazonIdentityTypeId);
        }

        // Set only once a client id loaded. After this, IsLinkedToAmazon stops reading the gateway
        // and relies on _amazonUserId, which OnIdentityAdded and OnIdentityRemoved keep current.
        _isInititialised = true;

        _loginHandle = EventSystem.Instance.Register<GlobalDebug.LoginWithAmazonEvent>(_ => LoginWithAmazon());
    }

    public void OnDestroy()
    {
        base.OnDestroy();

        if (_loginSuccessfulHandle.HasValue)
            EventSystem.Instance.Deregister(_loginSuccessfulHandle);

        Dispose();

        EventSystem.Instance.Deregister(_loginHandle);
    }

    private bool _isInititialised = false;

    public bool IsLinkedToAmazon()
    {
        // Before initialisation the id comes from the gateway's extra identities. If none is
        // found, the cached value is kept.
        if(!_isInititialised)
            if (CatapultGatewayConnection.Instance.TryGetExtraIdentity(kAmazonIdentityTypeId, out var extraIdentity))
            {
                _amazonUserId = extraIdentity.Value;
            }

        return !string.IsNullOrEmpty(_amazonUserId);
    }

    private bool _isCheckEntitlementsRunning = false;

    public void CheckEntitlements(string accountType)
    {
        // Only one entitlement check runs at a time. The flag clears on either the result or the
        // error, so a later call can run again.
        if (_isCheckEntitlementsRunning)
            return;
        
        _isCheckEntitlementsRunning = true;
        
        CatapultServices.Instance.IdentityService
            .CheckEntitlements(accountType)
            .Subscribe(
                (Result<ProcessedDlcsDto> result) =>
                {
                    _isCheckEntitlementsRunning = false;
                },
                delegate(Exception error)
                {
                    Debug.LogWarningFormat("CheckEntitlements error", Array.Empty<object>());
                    _isCheckEntitlementsRunning = false;
                }
            );
    }

    public void LoginWithAmazon()
    {
        // _appClientId is assigned only in Init, so this also rejects calls made before Init
        // loaded it.
        if (_appClientId == null)
        {
            LogError("[LWA] No App ClientId to use");
            return;
        }

        if (_isDeviceAuthPending)
        {
            LogWarning("[LWA] There's already a Login With Amazon request pending...");
            return;
        }

        // Stops any earlier link coroutine and clears handler state so the new attempt starts from
        // nothing.
        StopAllCoroutines();
        PrimeGamingHandler.Instance.Reset();

        StartCoroutine(LinkAmazonAccount());
    }

    /// <summary>
    /// Steps run one after another. After any failure Dispose resets state, and AddIdentity is
    /// reached only when all three steps succeed.
    /// </summary>
    IEnumerator LinkAmazonAccount()
    {
        _errorFound = false;

        yield return MakeDeviceAuthorizationRequest();

        if (_errorFound)
        {
            Dispose();
            yield break;
        }

        yield return StartPollingAccessTokenRequest();

        if (_errorFound)
        {
            Dispose();
            yield break;
        }

        yield return MakeProfileRequest();

        if (_errorFound)
        {
            Dispose();
            yield break;
        }

        AddIdentity();
    }

    IEnumerator MakeDeviceAuthorizationRequest()
    {
        // Covers this whole step, so overlapping LoginWithAmazon calls are refused until the
        // response has been handled.
        _isDeviceAuthPending = true;

        // A fresh process id ties this attempt's link-attempt event to the link event sent in
        // OnIdentityAdded.
        _processId = Guid.NewGuid().ToString();
        AccountAttemptLinkEvent.TrackEvent(kAmazonIdentityTypeId, _processId);

        var requestData = new DeviceAuthorizationRequest()
        {
            ClientId = _appClientId,
            ResponseType = kDeviceCode,
            Scope = kScope
        };

        var content = JsonConvert.SerializeObject(requestData);

        // The JSON body is sent as raw UTF-8 bytes with a JSON content type through an explicit
        // upload handler.
        using (UnityWebRequest request = UnityWebRequest.Post(DEVICE_AUTH_URL, content))
        {
            request.SetRequestHeader(kContentType, kContentTypeJson);

            byte[] data = Encoding.UTF8.GetBytes(content);
            UploadHandlerRaw uh = new UploadHandlerRaw(data);
            request.uploadHandler = uh;

            yield return request.SendWebRequest();

            // The body is parsed and stored before the status check because error responses also
            // carry an Error field in JSON. A failed connection leaves no body and an error page is
            // not JSON; both give a null response, so the request's own error is reported.
            DeviceAuthorizationResponse resp = null;
            try
            {
                resp = JsonConvert.DeserializeObject<DeviceAuthorizationResponse>(request.downloadHandler.text ?? string.Empty);
            }
            catch (JsonException)
            {
            }

            // Stored even on failure, possibly as null. The handler supplies the device code, user
            // code and expiry used by the polling step.
            PrimeGamingHandler.Instance.SetDeviceAuthorizationResponse(resp);

            if (request.responseCode == 200)
            {
                LogDebug($"[LWA] Device Authorization completed successfully");
                LogDebug($"[LWA] Code - {resp.UserCode}");
                LogDebug($"[LWA] URI - {resp.VerificationURI}");
                LogDebug($"[LWA] Expires in - {resp.ExpiresIn}");

                // The server's polling interval is kept for StartPollingAccessTokenRequest, which
                // waits that long between attempts.
                _authInterval = resp.Interval;

                OnDeviceAuthorizationRequestSuccess?.Invoke();
            }
            else
            {
                LogError($"[LWA] Error {request.responseCode} {request.error}");
                // Prefers the server's error field and falls back to the transport error when no
                // body parsed.
                HandleError(Method.Link, resp?.Error ?? request.error);
            }
        }

        _isDeviceAuthPending = false;
    }

    /// <summary>
    /// Time method we use to make sure our time difference checking is done in real time when the game
    /// machine time is unreliable and shifted or throttled
    /// </summary>
    IEnumerator StartPollingAccessTokenRequest()
    {
        _accessTokenRequestCompleted = false;

        // Real-time waits keep polling going even when game time scale is changed. For example, an
        // interval of 5 gives waits of 5 s.
        var interval = CoroutineUtils.WaitForSecondsRealtime.Get(_authInterval);

        // Expiry is measured on server time, not the local clock. A code valid for 600 s read at
        // server time T stops polling once server time passes T+600 s.
        var currentTime = CatapultServices.Instance.TimeService.GetCurrentServerTime();
        var deviceCodeExpirIn = currentTime.AddSeconds(PrimeGamingHandler.Instance.DeviceCodeExpireIn);

        // The loop also ends early when a token request sets _accessTokenRequestCompleted,
        // including after the errors that set it.
        while (!_accessTokenRequestCompleted && deviceCodeExpirIn > currentTime)
        {
            yield return MakeAccessTokenRequest();

            // No wait follows a completed request, so success or a final error moves straight on.
            if (!_accessTokenRequestCompleted)
                yield return interval;

            currentTime = CatapultServices.Instance.TimeService.GetCurrentServerTime();
        }

        // Running out of time without completion counts as a failure. Only a warning is logged,
        // and no error callback fires here.
        if (!_accessTokenRequestCompleted && deviceCodeExpirIn <= currentTime)
        {
            LogWarning($"[LWA] The Device Authorization has expired. A new one is needed.");
            _errorFound = true;
        }
    }

    IEnumerator MakeAccessTokenRequest()
    {
        var requestData = new DeviceTokenRequest()
        {
            GrantType = kDeviceCode,
            DeviceCode = PrimeGamingHandler.Instance.DeviceCode,
            UserCode = PrimeGamingHandler.Instance.UserCode
        };

        var content = JsonConvert.SerializeObject(requestData);

        using (UnityWebRequest request = UnityWebRequest.Post(DEVICE_TOKEN_URL, content))
        {
            request.SetRequestHeader(kContentType, kContentTypeJson);

            byte[] data = Encoding.UTF8.GetBytes(content);
            var uh = new UploadHandlerRaw(data);
            request.uploadHandler = uh;

            yield return request.SendWebRequest();

            // The body is decoded from raw bytes and stored in the handler before the status is
            // checked.
            string rep = Encoding.UTF8.GetString(request.downloadHandler.data);
            var resp = JsonConvert.DeserializeObject<DeviceTokenResponse>(rep);

            PrimeGamingHandler.Instance.SetDeviceTokenResponse(resp);

            // Codes from 201 to 399 match neither branch, so the request is treated as still
            // pending and polling continues.
            if (request.responseCode == 200)
            {
                LogDebug($"[LWA] Access Token Request completed successfully");
                _accessTokenRequestCompleted = true;
            }
            else if (request.responseCode >= 400)
            {
                // This error means the user has not approved yet. Polling continues without
                // marking completion.
                if (resp.Error == "authorization_pending")
                {
                    OnWaitingForAuthorization?.Invoke();
                }
                else if (resp.Error == "invalid_code_pair")
                {
                    LogWarning($"[LWA] The Device Authorization has expired. A new one is needed.");
                    _accessTokenRequestCompleted = true;
                    _errorFound = true;
                    OnCodeExpired?.Invoke();
                }
                else
                {
                    LogError($"[LWA] Error {request.responseCode} {request.error}");
                    _accessTokenRequestCompleted = true;
                    // HandleError sets _errorFound and resets the handler, which ends the attempt
                    // after polling stops.
                    HandleError(Method.Link, resp.Error);
                }
            }
        }
    }

    IEnumerator MakeProfileRequest()
    {
        using (UnityWebRequest request = UnityWebRequest.Get(USER_PROFILE_URL))
        {
            request.SetRequestHeader(kContentType, kContentTypeJson);
            // Authorises with the access token stored by the token step.
            request.SetRequestHeader(kAuthorization, $"Bearer {PrimeGamingHandler.Instance.AccessToken}");

            yield return request.SendWebRequest();

            string rep = Encoding.UTF8.GetString(request.downloadHandler.data);
            var resp = JsonConvert.DeserializeObject<UserProfileResponse>(rep);

            PrimeGamingHandler.Instance.SetUserProfileResponse(resp);

            if (request.responseCode == 200)
            {
                LogDebug($"[LWA] User Profile Request completed successfully");
            }
            else
            {
                LogError($"[LWA] Error {request.responseCode} {request.error}");
                // Only the transport error is reported here, not any error field in the body.
                HandleError(Method.Link, request.error);
            }
        }
    }

    /// <summary>
    /// Registers the external user id on the gateway, with the access token, its expiry (as a
    /// string) and the refresh token as raw data. An error reports a Link failure; otherwise
    /// OnIdentityAdded runs.
    /// </summary>
    private void AddIdentity()
    {
        _identityHelper = CatapultGatewayConnection.Instance.CreateIdentityManagementHelper();

        var rawData = new Dictionary<string, string>()
        {
            { kAmazonAccessToken, PrimeGamingHandler.Instance.AccessToken },
            { kAmazonAccessTokenExpiry, $"{PrimeGamingHandler.Instance.AccessTokenExpiresIn}" },
            { kAmazonRefreshToken, PrimeGamingHandler.Instance.RefreshToken }
        };
        
        _identityHelper
            .AddIdentity(PrimeGamingHandler.Instance.UserId, kAmazonIdentityTypeId, rawData)
            .SubscribeWithOnTerminate(
                (Exception error) => HandleError(Method.Link, error.Message),
                OnIdentityAdded
            );
    }

    /// <summary>
    /// Removes Amazon Id from the player's identities
    /// </summary>
    public void LogoutFromAmazon()
    {
        // Does nothing when no id is known. The helper is created here when no link has happened
        // in this session to create it.
        if (!string.IsNullOrEmpty(_amazonUserId))
        {
            if (_identityHelper == null)
                _identityHelper = CatapultGatewayConnection.Instance.CreateIdentityManagementHelper();

            _identityHelper
                .RemoveIdentity(_amazonUserId, kAmazonIdentityTypeId)
                .SubscribeWithOnTerminate(
                    (Exception error) => HandleError(Method.Unlink, error.Message),
                    OnIdentityRemoved
                );
        }
    }

    private void OnIdentityAdded()
    {
        // Caching the id keeps IsLinkedToAmazon true after initialisation, since it no longer
        // reads the gateway.
        _amazonUserId = PrimeGamingHandler.Instance.UserId;
        AccountLinkEvent.TrackEvent(kAmazonIdentityTypeId, _processId);
        Dispose();

        OnAmazonAccountLinked?.Invoke();
    }

    private void OnIdentityRemoved()
    {
        // Clearing the id makes IsLinkedToAmazon return false once initialised.
        _amazonUserId = null;
        AccountUnlinkEvent.TrackEvent(kAmazonIdentityTypeId);
        Dispose();

        OnAmazonAccountUnlinked?.Invoke();
    }

    /// <summary>
    /// The callback runs before Dispose resets the handler. _errorFound is set so LinkAmazonAccount
    /// stops once the current step returns.
    /// </summary>
    private void HandleError(Method method, string errorMessage)
    {
        OnErrorReceived?.Invoke(method, errorMessage);
        Dispose();
        _errorFound = true;
    }

    /// <summary>
    /// Leaves _errorFound and the cached user id untouched. It only clears handler data and the
    /// pending flag.
    /// </summary>
    private void Dispose()
    {
        PrimeGamingHandler.Instance.Reset();
        _isDeviceAuthPending = false;
    }
}

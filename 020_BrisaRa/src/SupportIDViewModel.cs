using System;
using System.Collections;
using BrisaRa;
using BrisaRa.CatapultServices;
using static Catapult.Network.Credentials.LoginCredential;
using Catapult.Network.Credentials;
using Catapult.Network.Gateway;
using Catapult.Network.Http;
using Catapult.Network.Http.ErrorHandling;
using Catapult.Network.Http.ErrorHandling.Exceptions;
using Catapult.Network.RemoteServices;
using Catapult.Network.RemoteServices.HttpRequests;
using Catapult.Network.Requests;
using Catapult.Network.Requests.ErrorHandling;
using FG.Common;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using Rennelor.Tools.MVVM;
using MIVAREX.Utility;
using UniRx;
using UnityEngine;

/// <summary>
/// Shows the player's support ID in a two-step popup, looking it up from the account service when
/// it is not yet known locally.
/// </summary>
public class SupportIDViewModel : ViewModel
{
    private const string SupportIDLabelLocalisationKey = "support_id_settings";

    // InitialiseCatapultGatewayConnectionRoutine will freeze forever (re-trying with exponential backoff, never resolving)
    // we need to manually wait for this to have configured gateway config and be ready to make account requests or we don't reach that first attempt to send our lookup request to gateway
    private const int WaitForGatewayConfigSecs = 5;

    private class NoSupportIdFoundException : Exception
    {
        public NoSupportIdFoundException() : base("Received a null/whitespace SupportID (this is expected if the user wasn't created before EOS login)") {}
    }

    public const string DisableSupportIdPromptPrefsKey = "DisableSupportIdPrompt";

    [DefaultToFirstInstance(typeof(LocalisedStrings))]
    [SerializeField]
    private LocalisedStrings _localisedStrings = null;

    [SerializeField]
    private PlatformServices _platformServices = null;

    private ErrorHandlingPolicy _errorPolicy;

    private ICredentialProvider _credentialProvider = null;

    private IAccountRemoteService _accountRemoteService = null;

    public bool IsShowing { get; private set; }

    private string _supportID = null;

    public string SupportID
    {
        get => _supportID;
        set
        {
            _supportID = value;
            RaisePropertyChanged("SupportID", _supportID);
        }
    }

    private string _supportIDWithLabel = null;

    public string SupportIDWithLabel
    {
        get => _supportIDWithLabel;
        set
        {
            _supportIDWithLabel = value;
            RaisePropertyChanged("SupportIDWithLabel", _supportIDWithLabel);
        }
    }

    private void OnEnable()
    {
        if (Singleton<GlobalGameStateClient>.HasInstance)
        {
            SupportID = Singleton<GlobalGameStateClient>.Instance.GetLocalClientSupportId();
        }

        // Built even when SupportID is null, so the label may show with nothing after it.
        SupportIDWithLabel = $"{_localisedStrings.GetString(SupportIDLabelLocalisationKey)} {SupportID}";
    }
    
    public void ToggleSupportID(bool requestSupportIdIfNecessary = false)
    {
        IObservable<Unit> acceptWaitObservable = null;

        // The lookup observable is handed to the popup so its accept button waits on the request.
        if (requestSupportIdIfNecessary && string.IsNullOrWhiteSpace(_supportID))
        {
            acceptWaitObservable = RequestSupportId();
        }
        
        Singleton<PopupManager>.Instance.Show(PopupInteractionType.Info, new ModalMessageData()
        {
            Title = "support_id_popup_header",
            Message = "support_id_popup_body",
            OkTextOverrideId = "support_id_popup_reveal",
            ModalType = UIModalMessage.ModalType.MT_WAIT_FOR_EVENT,
            AcceptWaitObservable = acceptWaitObservable,
            OnCloseButtonPressed = OnRevealSupportID,
            OnClosed = OnClosed,
            OnFocusGained = OnFirstPopupFocusGained,
            OnFocusLost = OnFirstPopupFocusLost
        });
        
        AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept);
    }

    private void OnRevealSupportID(bool wasOk)
    {
        if (!wasOk)
        {
            return;
        }

        // Input maps are restored before the second popup opens, as the first popup's close leaves
        // them changed.
        Singleton<RewiredManager>.Instance.RestorePreviousMapState();
        Singleton<PopupManager>.Instance.Show(PopupInteractionType.Info, new ModalMessageData()
        {
            Title = "support_id_popup_header",
            Message = SupportIDWithLabel,
            LocaliseMessage = UIModalMessage.LocaliseOption.NotLocalised,
            ModalType = UIModalMessage.ModalType.MT_OK,
            OnClosed = OnClosed,
        });

        // Do not record this on every enable/disable cycle
        // Player has had to manually expand this panel to get here, so counts as a manual/voluntary grey area player behaviors action, not just passively exploring menus 
        CatapultAnalytics.NavigationEvent.TrackEvent("settings/profile/reveal-support-id");
    }

    private void OnFirstPopupFocusLost()
    {
        IsShowing = false;
    }

    private void OnFirstPopupFocusGained()
    {
        IsShowing = true;
    }

    private void OnClosed(bool wasOk)
    {
        Singleton<RewiredManager>.Instance.RestorePreviousMapState();
    }

    private IObservable<Unit> RequestSupportId()
    {
        return SetupToSendRequestRoutine()
            .ToObservable()
            .ContinueWith(GetCredential)
            .ContinueWith(SendLookupRequest)
            .ContinueWith(RetrieveSupportId)
            .DoOnError(HandleErrorRequestingSupportId);
    }

    private IEnumerator SetupToSendRequestRoutine()
    {
        // Setup runs once; a cached credential provider means the service is already set.
        if (_credentialProvider != null)
        {
            yield break;
        }

        StartCoroutine(Singleton<CatapultServicesManager>.Instance.InitialiseCatapultGatewayConnectionRoutine());
        // Waits for the gateway instance, but no longer than WaitForGatewayConfigSecs.
        float giveUpTime = Time.realtimeSinceStartup + WaitForGatewayConfigSecs;
        while (CatapultGatewayConnection.Instance == null && Time.realtimeSinceStartup < giveUpTime)
        {
            yield return null;
        }

        _credentialProvider = _platformServices.IdentityProvider.CreateCredentialProvider();

        // Both fields are assigned only after the gateway wait ends; GetCredential and
        // SendLookupRequest depend on them.
        _accountRemoteService = CatapultGatewayConnection.Instance.HttpRemoteServices.GetService<IAccountRemoteService>();
    }

    private IObservable<LoginCredential> GetCredential(Unit _)
    {
        return _credentialProvider.GetCredential();
    }

    private IObservable<HttpResponse<HttpLookupAccountResponse>> SendLookupRequest(LoginCredential credential)
    {
        var lookupAccountRequest = new HttpLookupAccountRequest()
        {
            Type = credential.CredentialTypeId,
            Token = credential.Value,
            Properties = credential.Properties
        };
        
        return _accountRemoteService.LookUpAccount(lookupAccountRequest);
    }

    private IObservable<Unit> RetrieveSupportId(HttpResponse<HttpLookupAccountResponse> response)
    {
        // A blank ID is turned into an error so it goes to the same handler as failed requests.
        if (string.IsNullOrWhiteSpace(response.Body.SupportId))
        {
            return Observable.Throw<Unit>(new NoSupportIdFoundException());
        }

        SupportID = response.Body.SupportId;
        SupportIDWithLabel = $"{_localisedStrings.GetString(SupportIDLabelLocalisationKey)} {SupportID}";

        return Observable.ReturnUnit();
    }

    private void HandleErrorRequestingSupportId(Exception error)
    {
        Debug.LogWarning($"[SupportIDViewModel] Failed to get support id: {error.GetType()}");

        // Technically right now fake accounts, even those created before the EOS migration, don't have support ids
        // Gateway actually hasn't been updated to return a 404 status in this scenario back to us, so this doesn't currently trigger, but we'll leave in prepared now, while it's fresh
        var notCompatibleWithEosAccount = error switch
        {
            NoSupportIdFoundException _ => true,
            HttpErrorResponseException httpError when httpError.StatusCode == 404 => true,
            _ => false
        };

        var failMessage = "support_id_lookup_failed_unknown";
        if (notCompatibleWithEosAccount)
        {
            failMessage = "support_id_lookup_failed_incompatible_account";
            // An incompatible account is remembered in player prefs so the prompt can be turned
            // off for later runs; other errors are reported instead.
            PlayerPrefsUtils.SetBool(DisableSupportIdPromptPrefsKey, true);
            PlayerPrefsWrapper.Save();
        }
        else
        {
            // Report if this wasn't relating to that known missing 404 for eos account messages
            FGReporting.SendReportForFailedRequest(nameof(RequestSupportId), error);
        }

        Singleton<PopupManager>.Instance.Show(PopupInteractionType.Info, new ModalMessageData()
        {
            Title = "support_id_popup_header",
            Message = failMessage,
            ModalType = UIModalMessage.ModalType.MT_OK
        });
    }

    private IRequestSender CreateRequestSender()
    {
        return new RequestSenderWithErrorHandling(_errorPolicy);
    }
}

/*
 * Decides whether the user is in cabin mode and shows the modal used when a feature is blocked for
 * such users. IsUserInCabinMode prefers the debug override options; otherwise it reads a flag from
 * the gateway connection once and caches it. Each Show method passes a header and a body text id
 * to ShowErrorMessage. That method builds a two-button modal whose close callback may open a
 * browser page and then runs the caller's optional callback.
 */
using System;
using Catapult.Network.Gateway;
using BrisaRa;
using BrisaRa.UI;
using MIVAREX.Utility;

public static class CabinModeStatusHelper
{
    private const string IAP_DISABLED_HEADER = "iap_permission_disabled_header";
    private const string IAP_DISABLED_MSG = "iap_permission_disabled_body";
    private const string VOICE_CHAT_DISABLED_HEADER = "voice_permission_disabled_header";
    private const string VOICE_CHAT_DISABLED_MSG = "voice_permission_disabled_body";
    private const string AMAZON_LINK_DISABLED_HEADER = "cabinmode_iap_disabled_header_new";
    private const string AMAZON_LINK_DISABLED_MSG = "cabinmode_iap_disabled_body_new";

    /// <summary>
    /// Defaults to cabined, so callers treat the user as restricted until the gateway supplies a
    /// value that parses.
    /// </summary>
    private static bool _isUserCabined = true;
    /// <summary>
    /// Set only after a successful parse, so a missing or unparseable property is read again on the
    /// next call.
    /// </summary>
    private static bool _hasValueBeenRead = false;
    
    public static bool IsUserInCabinMode()
    {
        // While the override toggle is on, the simulator toggle decides, and the cached gateway
        // value is neither read nor changed.
        if (SROptions.Current.ToggleOverrideCabinMode)
        {
            return SROptions.Current.ToggleActivateCabinModeSimulator;
        }
        
        if (!_hasValueBeenRead)
        {
            TryReadCabinModeValueFromCatapult();
        }
        return _isUserCabined;
    }

    public static void ShowDisabledUGCRoundNameChangeMessage()
    {
        ShowErrorMessage("cabin_mode_ugc_warning_popup_edit_text_head",
            "cabin_mode_ugc_warning_popup_edit_text_desc", null, "cancel");
    }

    public static void ShowDisabledUGCRoundDescriptionChangeMessage()
    {
        ShowErrorMessage("cabin_mode_ugc_warning_popup_edit_text_head",
            "cabin_mode_ugc_warning_popup_edit_text_desc", null, "cancel");
    }

    public static void ShowDisabledUGCPublishMessage()
    {
        ShowErrorMessage("cabin_mode_ugc_warning_popup_no_publish_head",
            "cabin_mode_ugc_warning_popup_no_publish_desc", null, "cancel");
    }

    public static void ShowDisabledJoinShowMessage()
    {
        ShowErrorMessage("cabin_mode_ugc_warning_popup_no_cust_lobbies_head",
            "cabin_mode_ugc_warning_popup_no_cust_lobbies_desc", null, "cancel");
    }

    public static void ShowDisabledShareCodeInputMessage()
    {
        ShowErrorMessage("cabin_mode_ugc_warning_popup_no_play_ugc_head",
            "cabin_mode_ugc_warning_popup_no_play_ugc_desc", null, "cancel");
    }
    
    /// <summary>
    /// Unlike the other messages, the cancel button uses the "continue" text id, and the caller's
    /// callback runs when the popup closes.
    /// </summary>
    public static void ShowCreateNewLevelWarningMessage(Action OnPopUpCloses = null)
    {
        ShowErrorMessage("cabin_mode_ugc_warning_popup_no_publish_head",
            "cabin_mode_ugc_warning_popup_save_no_publish_desc", OnPopUpCloses, "continue");
    }

    public static void ShowCabinedAccountDisabledCreativeMessage()
    {
        ShowErrorMessage("cabin_mode_ugc_warning_popup_no_fgc_head",
            "cabin_mode_ugc_warning_popup_no_fgc_desc", null, "cancel");
    }
    
    public static void ShowDisabledIAPMessage()
    {
        ShowErrorMessage(IAP_DISABLED_HEADER, IAP_DISABLED_MSG, null, "cancel");
    }
    
    public static void ShowDisabledVoiceChatMessage()
    {
        ShowErrorMessage(VOICE_CHAT_DISABLED_HEADER, VOICE_CHAT_DISABLED_MSG, null, "cancel");
    }

    public static void ShowDisabledAmazonLinkMessage()
    {
        ShowErrorMessage(AMAZON_LINK_DISABLED_HEADER, AMAZON_LINK_DISABLED_MSG, null, "cancel");
    }
    
    private static void TryReadCabinModeValueFromCatapult()
    {
        // With no gateway connection nothing is cached, so the next call tries again.
        if (CatapultGatewayConnection.Instance == null)
        {
            return;
        }

        if (CatapultGatewayConnection.Instance.TryGetAdditionalProperty("cbnmd", out string cabinModeString) &&
            bool.TryParse(cabinModeString, out bool cabinModeBool))
        {
            _hasValueBeenRead = true;
            _isUserCabined = cabinModeBool;
        }
    }

    private static void ShowErrorMessage(string title, string message, Action OnPopUpCloses = null, string cancelTextOverrideId = "cancel")
    {
        ModalMessageData data = null;

        // The OK button is relabelled as a more-info call to action with an external link icon;
        // the caller supplies the cancel label.
        data = new ModalMessageData
        {
            Title = title,
            Message = message,
            ModalType = UIModalMessage.ModalType.MT_OK_CANCEL,
            OkButtonType = UIModalMessage.OKButtonType.CallToAction,
            OnCloseButtonPressed = (bool shouldOpenBrowser) =>
            {
                // The close flag decides whether a browser opens; the caller's callback runs
                // afterwards in both cases.
                ClosePopup(shouldOpenBrowser);
                OnPopUpCloses?.Invoke();
            },
            OkTextOverrideId = "button_more_info",
            CancelTextOverrideId = cancelTextOverrideId,
            ShowExternalLinkIcon = true
        };

         PopupManager.Instance.Show(PopupInteractionType.Query, data);
    }

    private static void ClosePopup(bool shouldOpenBrowser)
    {
        if (!shouldOpenBrowser)
        {
            return;
        }

        WebUtils.OpenURL("https://link.example/parental-controls");
    }
}

/*
 * Makes sure the signed-in player has a generated name. On each login event it reads the profile
 * name. If that name is empty, it requests a random name, stores it, sends it to the server for
 * confirmation and broadcasts a name-change event. If either request fails, it shows an error
 * popup, and for this first name closing the popup reloads the game. A stored preference flag
 * records whether the new-name info popup still has to be shown.
 */
using Rennelor.Tools.MVVM;
using System;
using UniRx;
using UnityEngine;
using Catapult;
using Catapult.Protocol;
using Events;
using BrisaRa;
using Rennelor.Tools.Utils;
using BrisaRa.UI;
using MIVAREX.Utility;
using FallGuys.Player.Protocol.Client.Profile;
using BrisaRa.CatapultServices;

public class PlayerGeneratedNameManager : Singleton<PlayerGeneratedNameManager>
{
    public const string PrefsIdHasToShowNewNamePopup = "PrefsIdHasToShowNewNamePopup";
    public string GeneratedName { get; set; }
    /// <summary>
    /// This handle is kept so that OnDestroy can deregister the login listener.
    /// </summary>
    EventSystem.Handle? _loginSuccessfulHandle;

    void Awake()
    {
        _loginSuccessfulHandle = Broadcaster.Instance.Register<LoginSuccessfulEvent>(OnLoginSuccessfulEvent);
    }

    public IObservable<Result<RandomNameDto>> GenerateNewName()
    {
        return CatapultServices.Instance.PlayerProfileService.GetRandomName();
    }

    public void ConfirmGeneratedName(RandomNameDto randomNameDto, bool firstGeneratedName)
    {
        // A name without a token is rejected before any request is made. The caller gets no
        // signal, and only a warning is logged.
        if (string.IsNullOrEmpty(randomNameDto.TokenisedName))
        {
            Debug.LogWarning("Error calling to confirmGenerated name with a invalid token");
            return;
        }

        // Only failures are handled here. The firstGeneratedName flag is passed on to the error
        // popup, so a failed first confirmation also leads to a reload.
        CatapultServices.Instance.PlayerProfileService.UpdatePlayerName(randomNameDto).SubscribeWithOnError(e => OnConfirmNewNameError(e, firstGeneratedName));
    }

    public bool HasToShowNewNameInfo()
    {
        // The default is true, so a device that has never stored the flag shows the popup.
        return PlayerPrefsUtils.GetBool(PrefsIdHasToShowNewNamePopup, true);
    }

    public void SetNewNamePopupShowed()
    {
        PlayerPrefsUtils.SetBool(PrefsIdHasToShowNewNamePopup, false);
        PlayerPrefsWrapper.Save();
    }

    void OnLoginSuccessfulEvent(LoginSuccessfulEvent evt)
    {
        GeneratedName = CatapultServices.Instance.PlayerProfileService.Profile.InternalAccountName.PlayerName;

        if (string.IsNullOrEmpty(GeneratedName))
        {
            // The true flag marks this as the first name, so a failure here makes the error popup
            // reload the game.
            GenerateNewName().Subscribe(OnReceiveFirstGenerateName, e => OnGenerateNewNameError(e, true));
        }
        else
        {
            Broadcaster.Instance.Broadcast<PlayerNameOrVisibilityChanged>();
        }
    }

    private void ShowGenerateNameErrorPopup(bool firstGeneratedName)
    {
        ModalMessageData modalMessage = new ModalMessageData
        {
            Title = LocalisedStrings.ErrorTitleGenerateName,
            Message = LocalisedStrings.ErrorMessageGenerateName,
            ModalType = UIModalMessage.ModalType.MT_OK,
        };

        if (firstGeneratedName)
        {
            // For a first name, the popup gets ReturnToSplash priority, and closing it broadcasts
            // ReloadGameEvent with false.
            modalMessage.Priority = PopupMessagePriority.ReturnToSplash;
            modalMessage.OnCloseButtonPressed = (bool value) =>
            {
                Broadcaster.Instance.Broadcast(new ReloadGameEvent(false));
            };
        }

        PopupManager.Instance.Show(PopupInteractionType.Error, modalMessage);
    }

    void OnReceiveFirstGenerateName(Result<RandomNameDto> result)
    {
        if (result.IsSuccess)
        {
            GeneratedName = result.Body.PlayerNameDto.PlayerName;
            // The name-change broadcast follows as soon as the confirm request is issued; it does
            // not wait for the request to succeed.
            ConfirmGeneratedName(result.Body, true);
            Broadcaster.Instance.Broadcast<PlayerNameOrVisibilityChanged>();
        }
        else
        {
            ShowGenerateNameErrorPopup(true);
        }
    }

    public void OnGenerateNewNameError(Exception e, bool firstGeneratedName)
    {
        Debug.Log("GetRandomName request error");
        ShowGenerateNameErrorPopup(firstGeneratedName);
    }

    void OnConfirmNewNameError(Exception e, bool firstGeneratedName)
    {
        Debug.Log("UpdatePlayerName request error");
        ShowGenerateNameErrorPopup(firstGeneratedName);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Broadcaster.Instance.Deregister(_loginSuccessfulHandle);
    }
}

/*
 * Fetches a player's unclaimed rewards from the reward service, or builds a fixed local list, then
 * walks the player through a chain of popups and claims each server reward as its popup closes.
 * Initialisation waits until both the CMS has loaded and login has succeeded; those two events
 * each call TryInit, so whichever arrives second starts it. StartFlow then runs a coroutine that
 * shows one popup at a time and waits for it to close before moving on. A game reload resets the
 * init state and stops the remaining popups and claims. When the chain ends, the caller's callback
 * waits until the main menu switches to the lobby panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using static CatapultAnalyticsClient;
using Catapult.Protocol;
using Events;
using static Events.EventSystem;
using FallGuys.Player.Protocol.Client;
using FallGuys.Player.Protocol.Client.Rewards;
using FallGuys.Player.Protocol.Client.Wallet;
using FG.Common;
using FG.Common.CMS;
using FG.Common.Definition;
using FG.Common.UI;
using BrisaRa;
using BrisaRa.CatapultServices;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using Rennelor.Tools.Utils;
using UnityEngine;

public class SymphonyRewardsManager : Singleton<SymphonyRewardsManager>
{
    /// <summary>
    /// Screen name sent with every claimed-reward analytics event.
    /// </summary>
    private const string ScreenWherePopupsRaisedForAnalytics = "main-menu/lobby";
    private const string SymphonyRewardsFeatureName = "Symphony Rewards";
    /// <summary>
    /// Crowns-to-kudos multiplier used by the conversion popup and by analytics: a wallet with 4
    /// crowns is reported as 4 * 3000 = 12000 kudos.
    /// </summary>
    private const int SymphonyConversionRatio = 3000;
    
    /// <summary>
    /// Selects where rewards come from: the reward service, which claims them for real, or the
    /// locally built list, which only shows popups and claims nothing.
    /// </summary>
    public enum MethodToReceiveData
    {
        Server,
        ClientFakeData
    }
    
    [Header("References")]
    [SerializeField, DefaultToFirstInstance(typeof(RewardsSO))]
    private RewardsSO _rewardsSO;

    /// <summary>
    /// Latest wallet carried by a WalletUpdateEvent; its Crowns value drives the conversion popup
    /// and the kudos figures in analytics.
    /// </summary>
    private WalletDto _wallet;

    /// <summary>
    /// Not serialized, so it defaults to Server, the enum's first member.
    /// </summary>
    private MethodToReceiveData _methodToReceiveData;

    private UnclaimedRewardsDto _unclaimedRewardsDto;

    /// <summary>
    /// Callback passed to StartFlow; it runs only once the main menu reaches the lobby panel after
    /// the chain.
    /// </summary>
    private Action _onFinishedFlow;
    
    private MainMenuManager _mainMenuManager;

    private SymphonyRewardsPopupViewModel _symphonyRewardsPopupViewModel;

    /// <summary>
    /// Set by a reload so that running coroutines stop showing popups and closing popups stop
    /// claiming; Init clears it.
    /// </summary>
    private bool _wasGameReloaded;

    /// <summary>
    /// True while the server request is pending, so TryInit and Init don't start a second request.
    /// </summary>
    private bool _initialising;

    private bool _isLoggedIn;

    /// <summary>
    /// Handles returned by Broadcaster.Register, kept so each registration can be removed again.
    /// </summary>
    private Handle? _symphonyRewardsInitFlowEventHandler;
    private Handle? _onWalletUpdateHandler;
    private Handle? _reloadGameEventHandler;
    private Handle? _cmsDataParsedEventHandler;
    private Handle? _loginSuccessfulEventHandler;
    
    private FakeSymphonyRewards _fakeSymphonyRewards;

    /// <summary>
    /// Registration follows the component's enabled state, so re-enabling it registers fresh
    /// handles.
    /// </summary>
    private void OnEnable()
    {
        RegisterEvents();
    }
    
    private void OnDisable()
    {
        UnregisterEvents();
    }
    
    /// <summary>
    /// OnDisable normally runs before this, so the second UnregisterEvents finds every handle
    /// already null and does nothing.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        UnregisterEvents();
    }
    
    private void RegisterEvents()
    {
        _symphonyRewardsInitFlowEventHandler = Broadcaster.Instance.Register<SROptions.SymphonyRewardsInitFlowEvent>(SymphonyRewardsInitFlowEventHandler);
        _onWalletUpdateHandler = Broadcaster.Instance.Register<WalletUpdateEvent>(OnWalletUpdate);
        _reloadGameEventHandler = Broadcaster.Instance.Register<ReloadGameEvent>(OnReloadGameEvent);
        _cmsDataParsedEventHandler = Broadcaster.Instance.Register<CMSDataParsedEvent>(OnCMSDataParsedEvent);
        _loginSuccessfulEventHandler = Broadcaster.Instance.Register<LoginSuccessfulEvent>(OnLoginSuccessfulEvent);
    }
    
    private void UnregisterEvents()
    {
        // Each handle is nulled after deregistration so a repeated call skips it.
        if (_symphonyRewardsInitFlowEventHandler != null)
        {
            Broadcaster.Instance.Deregister(_symphonyRewardsInitFlowEventHandler);
            _symphonyRewardsInitFlowEventHandler = null;
        }
        
        if (_onWalletUpdateHandler != null)
        {
            Broadcaster.Instance.Deregister(_onWalletUpdateHandler);
            _onWalletUpdateHandler = null;
        }
        
        if (_reloadGameEventHandler != null)
        {
            Broadcaster.Instance.Deregister(_reloadGameEventHandler);
            _reloadGameEventHandler = null;
        }

        if (_cmsDataParsedEventHandler != null)
        {
            Broadcaster.Instance.Deregister(_cmsDataParsedEventHandler);
            _cmsDataParsedEventHandler = null;
        }
        
        if (_loginSuccessfulEventHandler != null)
        {
            Broadcaster.Instance.Deregister(_loginSuccessfulEventHandler);
            _loginSuccessfulEventHandler = null;
        }
    }

    /// <summary>
    /// Example: CMS parsed arrives before login, so IsCmsLoaded is true but _isLoggedIn is false
    /// and nothing happens; the later login event passes every check and runs Init once.
    /// </summary>
    private void TryInit()
    {
        if (IsCmsLoaded && _isLoggedIn && !_initialising && !WasInit) Init();
    }
    
    private void Init()
    {
        // In server mode WasInit stays false until the response arrives; the fake mode completes
        // right here.
        if (!_initialising)
        {
            _wasGameReloaded = false;
            _initialising = true;

            if (_methodToReceiveData == MethodToReceiveData.Server)
            {
                // The response lands in SetUnclaimedRewards, which finishes the init.
                CatapultServices.Instance.RewardService.GetUnclaimedRewards()
                    .SubscribeAndLogAnyErrors(SetUnclaimedRewards, "[SymphonyRewardsManager] Failed to get unclaimed rewards");
            }
            else if (_methodToReceiveData == MethodToReceiveData.ClientFakeData)
            {
                _fakeSymphonyRewards = AddFakeRewards();
                WasInit = true;
                _initialising = false;
                Broadcaster.Instance.Broadcast(new OnSymphonyRewardsInitializedEvent());
            }
        }
    }
    
    /// <summary>
    /// Stores the server payload that ShouldShowSymphonyRewardsFlow and the server-flow coroutines
    /// read.
    /// </summary>
    private void SetUnclaimedRewards(Result<UnclaimedRewardsDto> unclaimedRewards)
    {
        _unclaimedRewardsDto = unclaimedRewards.Body;
        // Body is used as is; if it or its Rewards are null, analytics are skipped and the
        // initialized event is still sent.
        WasInit = true;
        _initialising = false;
        if (_unclaimedRewardsDto?.Rewards != null) TrackGetUnclaimedRewardsAnalyticsEvent();
        Broadcaster.Instance.Broadcast(new OnSymphonyRewardsInitializedEvent());
    }
    
    private void OnWalletUpdate(WalletUpdateEvent evt)
    {
        _wallet = evt.Wallet;
    }
    
    /// <summary>
    /// The reset does not re-run TryInit; init starts again only when a later CMS-parsed or login
    /// event arrives.
    /// </summary>
    private void OnReloadGameEvent(ReloadGameEvent evt)
    {
        _wasGameReloaded = true;
        _initialising = false;
        IsShowingSymphonyRewardFlow = false;
        WasInit = false;
        // Closing the open popup this way still runs its close callback, but the callback sees
        // _wasGameReloaded and skips the claim.
        _symphonyRewardsPopupViewModel?.HideScreen();
    }
    
    private void OnCMSDataParsedEvent(CMSDataParsedEvent evt)
    {
        TryInit();
    }
    
    private void OnLoginSuccessfulEvent(LoginSuccessfulEvent evt)
    {
        // Kept for OnFinishedSymphonyRewardFlow, which hooks the main menu's view switches.
        _mainMenuManager = ServiceLocator.Service<MainMenuManager>.Get();
        _isLoggedIn = true;
        TryInit();
    }

    /// <summary>
    /// The returned view model is kept so a reload can hide it. onClosedAction is the only signal
    /// the coroutines get that the player has dismissed the popup.
    /// </summary>
    private void ShowPopup(SymphonyRewardsPopupViewModel.SymphonyRewardsPopupData data, Action onClosedAction = null)
    {
        _symphonyRewardsPopupViewModel = UIManager.Instance.ShowScreen<SymphonyRewardsPopupViewModel>(new ScreenMetaData
        {
            ScreenStack = ScreenStackType.Popup,
            RewiredMap = (int)UIMap.FrontEndUICore,
            Transition = ScreenTransitionType.None,
            Data = data,
            OnClosedAction = onClosedAction
        });
    }
    
    /// <summary>
    /// Callers use this after init to decide whether to call StartFlow.
    /// </summary>
    public bool ShouldShowSymphonyRewardsFlow()
    {
        if (_methodToReceiveData == MethodToReceiveData.Server)
        {
            // IsItemRewardDto accepts whatever the other two checks reject, so every entry
            // matches. With a non-null list, this amounts to the list having at least one entry.
            return _unclaimedRewardsDto?.Rewards != null && _unclaimedRewardsDto.Rewards.Find(reward => IsCrownSymphonyRewardDto(reward) || IsItemRewardDto(reward) || IsSeasonPassRewardDto(reward)) != null;
        }
        else if (_methodToReceiveData == MethodToReceiveData.ClientFakeData)
        {
            return _fakeSymphonyRewards?.FakeRewards != null && _fakeSymphonyRewards.FakeRewards.Count > 0;
        }

        return false;
    }
    
    /// <summary>
    /// Runs only from SetUnclaimedRewards and only when Rewards is non-null; it reports every
    /// fetched reward in one event.
    /// </summary>
    private void TrackGetUnclaimedRewardsAnalyticsEvent()
    {
        List<RewardAnalyticsData.UnclaimedReward> unclaimedRewards = new List<RewardAnalyticsData.UnclaimedReward>();

        foreach (RewardDto reward in _unclaimedRewardsDto.Rewards)
        {
            unclaimedRewards.Add(GetAnalyticsUnclaimedReward(reward));
        }
        
        GetUnclaimedRewardsAnalyticsEvent.TrackEvent(unclaimedRewards);
    }
    
    /// <summary>
    /// Both currency sets begin as the same snapshot of the player's current currencies. For a
    /// crown conversion the "new" set is predicted rather than read, because this runs as soon as
    /// the claim is sent. Example: snapshot crowns 4 and kudos 100 with wallet crowns 4 gives new
    /// crowns 0 and kudos 100 + 4 * 3000 = 12100.
    /// </summary>
    private void TrackClaimedRewardAnalyticsEvent(RewardDto rewardDto)
    {
        RewardAnalyticsData.RewardCurrencies previousCurrencies =
            AnalyticsUtilsClient.GetCurrenciesOfPlayer();
        RewardAnalyticsData.RewardCurrencies newCurrencies =
            AnalyticsUtilsClient.GetCurrenciesOfPlayer();
        
        if (IsCrownSymphonyRewardDto(rewardDto))
        {
            newCurrencies.Crown = 0;
            newCurrencies.Kudos += _wallet.Crowns * SymphonyConversionRatio;
        }

        RewardAnalyticsData.UnclaimedReward analyticsUnclaimedReward = GetAnalyticsUnclaimedReward(rewardDto);

        ClaimedRewardAnalyticsEvent.TrackEvent(analyticsUnclaimedReward, previousCurrencies, newCurrencies,ScreenWherePopupsRaisedForAnalytics);
    }

    /// <summary>
    /// Id and Source are always set. The remaining fields depend on the reward kind, and the checks
    /// run in the same order as the three kind predicates. An item reward with no matching contents
    /// in RewardsSO keeps only Id and Source.
    /// </summary>
    private RewardAnalyticsData.UnclaimedReward GetAnalyticsUnclaimedReward(RewardDto rewardDto)
    {
        RewardAnalyticsData.UnclaimedReward analyticsUnclaimedReward = new RewardAnalyticsData.UnclaimedReward
        {
            Id = rewardDto.ContentReference, 
            Source = SymphonyRewardsFeatureName,
        };
        
        if (IsCrownSymphonyRewardDto(rewardDto))
        {
            analyticsUnclaimedReward.Currency = "kudos";
            analyticsUnclaimedReward.Quantity = _wallet.Crowns * SymphonyConversionRatio;
            analyticsUnclaimedReward.Value = analyticsUnclaimedReward.Quantity;
        }
        else if (IsSeasonPassRewardDto(rewardDto))
        {
            analyticsUnclaimedReward.Quantity = 1;
            analyticsUnclaimedReward.Value = 1;
            analyticsUnclaimedReward.Type = CMSConstants.RewardGroupIds.SeasonPass;
        }
        else if (IsItemRewardDto(rewardDto))
        {
            // TryGetReward's return value is ignored; a missed lookup is detected through
            // rewardData instead.
            _rewardsSO.TryGetReward(GetItemId(rewardDto), out RewardContents rewardData);
            
            if (rewardData != null && rewardData.Items.Length > 0)
            {
                RewardItem item = rewardData.Items[0];
                // Only the first item of the reward contents is reported, and its rarity comes
                // from the CMS definition when one exists.
                IItemDefinition itemDefinition = CMSDatabaseSO.GetAssetWithId(item.GroupIdString, item.ItemId, false);
                analyticsUnclaimedReward.Quantity = item.Quantity;
                analyticsUnclaimedReward.Value = item.Quantity;
                analyticsUnclaimedReward.Type = item.GroupIdString;
                analyticsUnclaimedReward.Rarity = itemDefinition?.CMSData?.ItemRarity?.Id;
            }
        }

        return analyticsUnclaimedReward;
    }

    #region ServerFlow

    /// <summary>
    /// The server order is item popups, then the conversion, then the season pass. Each step yields
    /// until its popups have closed. IsShowingSymphonyRewardFlow is set here and cleared either in
    /// the season-pass step or when the main menu reaches the nav bar.
    /// </summary>
    private IEnumerator StartServerFlow()
    {
        IsShowingSymphonyRewardFlow = true;
        yield return TryShowSymphonyItemPopup();
        yield return TryShowSymphonyConversionPopup();
        yield return TryShowSymphonySeasonPassPopup();
    }

    private IEnumerator TryShowSymphonyConversionPopup()
    {
        // Starts true so the final WaitUntil passes at once when no popup is shown.
        bool symphonyConversionShown = true;
        List<RewardDto> rewards = ListUtils.ExtractAll(_unclaimedRewardsDto.Rewards, IsCrownSymphonyRewardDto);
        // Only the first conversion reward is used; extra ones are only logged.
        if (rewards != null && rewards.Count > 0 && !_wasGameReloaded)
        {
            if (rewards.Count > 1)
            {
                GDbg.DebugLogWarning(
                    "[SymphonyRewardsManager][Conversion] We have more than 1 symphony conversion.");
            }

            RewardDto symphonyConversionRewardDto = rewards[0];
            
            // With zero crowns there is nothing to show, so the reward is claimed silently and the
            // wallet isn't refreshed afterwards.
            if (_wallet.Crowns > 0)
            {
                symphonyConversionShown = false;
                ShowSymphonyConversionPopup(_wallet.Crowns, SymphonyConversionRatio, () =>
                {
                    symphonyConversionShown = true;
                    // The claim and the wallet refresh happen only after the player closes the
                    // popup, and not at all if a reload happened meanwhile.
                    if (!_wasGameReloaded) ClaimReward(symphonyConversionRewardDto, OnSymphonyConversionClaimed);
                });
            }
            else
            {
                ClaimReward(symphonyConversionRewardDto);
            }
        }

        yield return CoroutineUtils.WaitUntil(() => symphonyConversionShown);
    }

    /// <summary>
    /// Shows one popup per item reward, in list order. The flag is set false before each popup and
    /// the WaitUntil inside the loop blocks the next one until the current popup closes. Rewards
    /// without contents in RewardsSO are neither shown nor claimed.
    /// </summary>
    private IEnumerator TryShowSymphonyItemPopup()
    {
        bool symphonyItemShown = true;
        List<RewardDto> symphonyRewards = ListUtils.ExtractAll(_unclaimedRewardsDto.Rewards, IsItemRewardDto);
        if (symphonyRewards != null && symphonyRewards.Count > 0)
        {
            for (int i = 0; i < symphonyRewards.Count; i++)
            {
                // Checked on every iteration, so a reload stops the rest of the queue.
                if (_wasGameReloaded) break;
                
                RewardDto symphonyRewardDto = symphonyRewards[i];
                _rewardsSO.TryGetReward(GetItemId(symphonyRewardDto), out RewardContents rewardData);
                if (rewardData != null && rewardData.Items.Length > 0)
                {
                    symphonyItemShown = false;
                    RewardItem item = rewardData.Items[0];
                    ShowSymphonyItemPopup(item, () =>
                    {
                        symphonyItemShown = true;
                        if (!_wasGameReloaded) ClaimReward(symphonyRewardDto);
                    });
                }

                yield return CoroutineUtils.WaitUntil(() => symphonyItemShown);
            }
        }

        yield return CoroutineUtils.WaitUntil(() => symphonyItemShown);
    }

    /// <summary>
    /// Handles only the first season-pass reward. When it runs, it is the last step, so it calls
    /// OnFinishedSymphonyRewardFlow whether or not a popup was shown.
    /// </summary>
    private IEnumerator TryShowSymphonySeasonPassPopup()
    {
        bool symphonySeasonPassShown = true;
        List<RewardDto> symphonyRewards = ListUtils.ExtractAll(_unclaimedRewardsDto.Rewards, IsSeasonPassRewardDto);
        if (symphonyRewards != null && symphonyRewards.Count > 0 && !_wasGameReloaded)
        {
            if (symphonyRewards.Count > 1)
            {
                GDbg.DebugLogWarning(
                    "[SymphonyRewardsManager][Conversion] We have more than 1 passes.");
            }

            RewardDto seasonPassReward = symphonyRewards[0];

            if (seasonPassReward != null)
            {
                symphonySeasonPassShown = false;
                ShowSymphonySeasonPassPopup(GetItemId(seasonPassReward), () =>
                {
                    symphonySeasonPassShown = true;
                    // The chain is claim, then on success a season-pass refresh that doesn't
                    // request the server, then OnSeasonPassTransactionCompleted sets the
                    // purchase-flourish flag.
                    if (!_wasGameReloaded) ClaimReward(seasonPassReward, () => Singleton<SeasonPass>.Instance.UpdateSeasonPassWithoutRequesting(OnSeasonPassTransactionCompleted));
                });
            }
        }
        else
        {
            // With no season-pass popup, the flow flag is cleared at once instead of waiting for
            // the nav bar view.
            IsShowingSymphonyRewardFlow = false;
        }

        yield return CoroutineUtils.WaitUntil(() => symphonySeasonPassShown);
        OnFinishedSymphonyRewardFlow();
    }

    #endregion
        
    #region Common
        
    /// <summary>
    /// The stored callback is replaced on every call.
    /// </summary>
    public void StartFlow(Action onFinishedFlow = null)
    {
        _onFinishedFlow = onFinishedFlow;
        if (_methodToReceiveData == MethodToReceiveData.Server)
        {
            StartCoroutine(StartServerFlow());
        }
        else if (_methodToReceiveData == MethodToReceiveData.ClientFakeData)
        {
            StartCoroutine(StartFakeFlow());
        }
    }

    private void ShowSymphonyConversionPopup(int crowns, int rewardsRatio, Action onClosedAction)
    {
        ShowPopup(new SymphonyRewardsPopupViewModel.SymphonyRewardsPopupData
        {
            Crowns = crowns,
            SymphonyConversionRatio = rewardsRatio
        }, onClosedAction);
    }
    
    private void ShowSymphonyItemPopup(RewardItem item, Action onClosedAction)
    {
        ShowPopup(new SymphonyRewardsPopupViewModel.SymphonyRewardsPopupData
        {
            RewardItem = item
        }, onClosedAction);
    }
    
    private void ShowSymphonySeasonPassPopup(string rewardId, Action onClosedAction)
    {
        ShowPopup(new SymphonyRewardsPopupViewModel.SymphonyRewardsPopupData
        {
            SeasonPassId = rewardId
        }, onClosedAction);
    }
    
    private void OnSeasonPassTransactionCompleted()
    {
        Singleton<SeasonPass>.Instance.IsAbleToShowPurchaseFlourish = true;
    }
    
    /// <summary>
    /// In server mode the claim is sent by reward Id, and onRewardClaimed runs only if
    /// RewardClaimed sees no error. Analytics are tracked immediately in every mode, before any
    /// server answer.
    /// </summary>
    private void ClaimReward(RewardDto symphonyRewardDto, Action onRewardClaimed = null)
    {
        if (_methodToReceiveData == MethodToReceiveData.Server)
        {
            ClaimRewardCommand command = CommandFactory.CreateClaimRewardCommand(symphonyRewardDto.Id);
            CatapultServices.Instance.RewardService.ClaimReward(command)
                .SubscribeAndLogAnyErrors(result => RewardClaimed(result, onRewardClaimed), "[SymphonyRewardsManager] Failed to claim reward");
        }

        TrackClaimedRewardAnalyticsEvent(symphonyRewardDto);
    }

    private void RewardClaimed(Result<RewardClaimedDto> result, Action onRewardClaimed)
    {
        // On error the warning is the only outcome; the follow-up action such as the wallet
        // refresh or season-pass update is skipped.
        if (result.Error != null)
        {
            GDbg.DebugLogWarning("[SymphonyRewardsManager][RewardClaimed] Error claiming rewards " + result.Error.Message);
        }
        else onRewardClaimed?.NullSafeInvoke();
    }
    
    /// <summary>
    /// Requests the wallet again after a conversion claim; the result is not used here.
    /// </summary>
    private void OnSymphonyConversionClaimed()
    {
        CatapultServices.Instance.PlayerWalletService.GetWallet()
            .SubscribeAndLogAnyErrors("[SymphonyRewardsManager] Failed to get wallet");
    }
    
    /// <summary>
    /// The subscription stays in place across view switches until OnSwitchedView sees the lobby
    /// panel.
    /// </summary>
    private void OnFinishedSymphonyRewardFlow()
    {
        _mainMenuManager.MainMenuBuilder.SwitchableView.onSwitchedView += OnSwitchedView;
    }

    /// <summary>
    /// Reaching the nav bar ends the "showing" state. Reaching the lobby panel removes this handler
    /// and runs the StartFlow callback. Other views are ignored.
    /// </summary>
    private void OnSwitchedView(int view)
    {
        if (view == (int)MainMenuBuilder.PanelName.NavBar)
        {
            IsShowingSymphonyRewardFlow = false;
        }
        else if (view == (int)MainMenuBuilder.PanelName.LobbyPanel)
        {
            _mainMenuManager.MainMenuBuilder.SwitchableView.onSwitchedView -= OnSwitchedView;
            _onFinishedFlow?.NullSafeInvoke();
        }
    }
    
    /// <summary>
    /// Debug-options entry point; it starts the flow without a finish callback.
    /// </summary>
    private void SymphonyRewardsInitFlowEventHandler(SROptions.SymphonyRewardsInitFlowEvent symphonyRewardsInitFlowEvent)
    {
        StartFlow();
    }
    
    #endregion
    
    #region FakeFlow
    
    /// <summary>
    /// The fake order differs from the server order: conversion first, then items, then season
    /// pass. It never sets IsShowingSymphonyRewardFlow and never calls ClaimReward.
    /// </summary>
    private IEnumerator StartFakeFlow()
    {
        yield return TryShowFakeSymphonyConversionPopup();
        yield return TryShowFakeSymphonyItemPopup();
        yield return TryShowFakeSymphonySeasonPassPopup();
    }
    
    /// <summary>
    /// Uses the crowns and ratio stored in the fake reward rather than the wallet and
    /// SymphonyConversionRatio.
    /// </summary>
    private IEnumerator TryShowFakeSymphonyConversionPopup()
    {
        bool symphonyConversionShown = true;
        if (ShouldShowFakeSymphonyConversionPopup)
        {
            symphonyConversionShown = false;
            FakeSymphonyConversionReward fakeSymphonyConversionReward = GetFakeSymphonyConversionReward;
            ShowSymphonyConversionPopup(fakeSymphonyConversionReward.Crowns, fakeSymphonyConversionReward.SymphonyConversionRatio, () =>
            {
                symphonyConversionShown = true;
            });
        }

        yield return CoroutineUtils.WaitUntil(() => symphonyConversionShown);
    }
    
    /// <summary>
    /// Same one-at-a-time pattern as the server item step, without claims or reload checks.
    /// Season-pass ids are filtered out by GetFakeSymphonyRewards, and every entry it returns is a
    /// FakeSymphonyReward, so the cast below yields a value.
    /// </summary>
    private IEnumerator TryShowFakeSymphonyItemPopup()
    {
        bool symphonyItemShown = true;
    
        if (ShouldShowFakeSymphonyRewards)
        {
            List<IFakeReward> symphonyRewards = GetFakeSymphonyRewards;
            
            for (int i = 0; i < symphonyRewards.Count; i++)
            {
                FakeSymphonyReward fakeSymphonyReward = symphonyRewards[i] as FakeSymphonyReward;
                
                _rewardsSO.TryGetReward(fakeSymphonyReward.RewardId, out RewardContents rewardData);
                if (rewardData != null && rewardData.Items.Length > 0)
                {
                    symphonyItemShown = false;
                    RewardItem item = rewardData.Items[0];
                    ShowSymphonyItemPopup(item, () =>
                    {
                        symphonyItemShown = true;
                    });
                }

                yield return CoroutineUtils.WaitUntil(() => symphonyItemShown);
            }
        }

        yield return CoroutineUtils.WaitUntil(() => symphonyItemShown);
    }
    
    /// <summary>
    /// On close, this only refreshes the season pass locally and sets the flourish flag, with no
    /// claim. It then hands off to the same main-menu wait as the server flow.
    /// </summary>
    private IEnumerator TryShowFakeSymphonySeasonPassPopup()
    {
        bool symphonySeasonPassShown = true;
        
        if (ShouldShowFakeSeasonPassReward)
        {
            FakeSymphonyReward seasonPassReward = GetFakeSeasonPassReward;

            if (seasonPassReward != null)
            {
                symphonySeasonPassShown = false;
                ShowSymphonySeasonPassPopup(seasonPassReward.RewardId, () =>
                {
                    symphonySeasonPassShown = true;
                    Singleton<SeasonPass>.Instance.UpdateSeasonPassWithoutRequesting(OnSeasonPassTransactionCompleted);
                });
            }
        }

        yield return CoroutineUtils.WaitUntil(() => symphonySeasonPassShown);
        OnFinishedSymphonyRewardFlow();
    }
    
    #endregion
        
    /// <summary>
    /// A conversion is recognised only by this exact content reference.
    /// </summary>
    private bool IsCrownSymphonyRewardDto(RewardDto reward) => reward.ContentReference == "rewards.symphony_conversion";
    /// <summary>
    /// Season-pass status is decided by SymphonyDtoUtils against RewardsSO, using the id derived
    /// from the content reference.
    /// </summary>
    private bool IsSeasonPassRewardDto(RewardDto reward) => SymphonyDtoUtils.IsSeasonPass(_rewardsSO, GetItemId(reward));
    private bool IsItemRewardDto(RewardDto reward) => !IsCrownSymphonyRewardDto(reward) && !IsSeasonPassRewardDto(reward);

    /// <summary>
    /// Returns the text after "rewards" plus one character, because the unescaped dot matches any
    /// character. For example, "rewards.nameplate_s5_001" gives "nameplate_s5_001". The reference
    /// must contain such a match, or indexing the empty match collection throws.
    /// </summary>
    private string GetItemId(RewardDto reward) => Regex.Matches(reward.ContentReference, "rewards.(.*)")[0].Groups[1].Value;

    public static bool IsFeatureEnabled => PlayerTargetSettings.SymphonyRewardsEnabled;

    /// <summary>
    /// Becomes true once reward data is ready and goes back to false on a game reload.
    /// </summary>
    public bool WasInit { get; private set; }
    
    #region FakeSymphonyRewardsStuff
    
    /// <summary>
    /// The Exists helpers check that the fake list exists, but the Get helpers don't, so the fake
    /// coroutines call a Get helper only after its ShouldShow check passes.
    /// </summary>
    private bool ShouldShowFakeSymphonyConversionPopup => ExistsFakeSymphonyReward<FakeSymphonyConversionReward>();
    private bool ShouldShowFakeSymphonyRewards => ExistsFakeSymphonyReward<FakeSymphonyReward>();
    private bool ShouldShowFakeSeasonPassReward => ExistsFakeSymphonyReward<FakeSymphonyReward>(reward => SymphonyDtoUtils.IsSeasonPass(_rewardsSO, reward.RewardId));
    
    private FakeSymphonyConversionReward GetFakeSymphonyConversionReward => GetFakeSymphonyReward<FakeSymphonyConversionReward>();
    private List<IFakeReward> GetFakeSymphonyRewards => GetAllFakeSymphonyReward<FakeSymphonyReward>(reward => !SymphonyDtoUtils.IsSeasonPass(_rewardsSO, reward.RewardId));
    private FakeSymphonyReward GetFakeSeasonPassReward => GetFakeSymphonyReward<FakeSymphonyReward>(reward => SymphonyDtoUtils.IsSeasonPass(_rewardsSO, reward.RewardId));
    
    private bool ExistsFakeSymphonyReward<T>() => _fakeSymphonyRewards != null && _fakeSymphonyRewards.FakeRewards.Exists(reward => reward is T);
    /// <summary>
    /// The extra predicate narrows matches of type T, for example splitting season passes from
    /// other item rewards.
    /// </summary>
    private bool ExistsFakeSymphonyReward<T>(Predicate<IFakeReward> predicate) => _fakeSymphonyRewards != null && _fakeSymphonyRewards.FakeRewards.Exists(reward => reward is T && predicate.NullSafeInvoke(reward));
    
    private T GetFakeSymphonyReward<T>() where T : class => _fakeSymphonyRewards.FakeRewards.Find(reward => reward is T) as T;
    private T GetFakeSymphonyReward<T>(Predicate<IFakeReward> predicate) where T : class => _fakeSymphonyRewards.FakeRewards.Find(reward => reward is T && predicate.NullSafeInvoke(reward)) as T;
    private List<IFakeReward> GetAllFakeSymphonyReward<T>(Predicate<IFakeReward> predicate) where T : IFakeReward => _fakeSymphonyRewards.FakeRewards.FindAll(reward => reward is T && predicate.NullSafeInvoke(reward));
    
    /// <summary>
    /// Builds one conversion entry and ten item entries. Which item entries count as season passes
    /// is left to SymphonyDtoUtils.IsSeasonPass against RewardsSO.
    /// </summary>
    private FakeSymphonyRewards AddFakeRewards()
    {
        FakeSymphonyRewards fakeSymphonyRewards = new FakeSymphonyRewards
        {
            FakeRewards = new List<IFakeReward>()
            {
                new FakeSymphonyConversionReward
                {
                    // Drives the fake conversion popup: 10 crowns shown at a ratio of 5000.
                    SymphonyConversionRatio = 5000,
                    Crowns = 10
                },
                new FakeSymphonyReward
                {
                    RewardId = "nameplate_s5_001",
                },
                new FakeSymphonyReward
                {
                    RewardId = "nickname_s5_001",
                },
                new FakeSymphonyReward
                {
                    RewardId = "celebration_s5_015",
                },
                new FakeSymphonyReward
                {
                    RewardId = "colour_s5_001",
                },
                new FakeSymphonyReward
                {
                    RewardId = "emote_s5_043",
                },
                new FakeSymphonyReward
                {
                    RewardId = "face_s5_001",
                },
                new FakeSymphonyReward
                {
                    RewardId = "bottom_astronaut_01",
                },
                new FakeSymphonyReward
                {
                    RewardId = "top_astronaut_01",
                },
                new FakeSymphonyReward
                {
                    RewardId = "pattern_s5_001",
                },
                new FakeSymphonyReward
                {
                    RewardId = "test_season_pass_s5",
                }
            }
        };

        return fakeSymphonyRewards;
    }
    
    #endregion
    
    #region Properties
    
    /// <summary>
    /// Null-checked because the CMS loader may not exist yet when TryInit runs.
    /// </summary>
    private bool IsCmsLoaded => CMSLoader.Instance != null && CMSLoader.Instance.State == CMSLoaderState.Loaded;
        
    /// <summary>
    /// In server mode it is true from the start of the chain until the nav bar view, or until the
    /// season-pass step finds nothing to show. A reload also resets it.
    /// </summary>
    public bool IsShowingSymphonyRewardFlow { get; private set; }
    
    #endregion
}

/*
 * Cycles an evolving costume between its normal and special variants on the customisation preview
 * while the player is in the main menu. Costume update events trigger EvaluateCostumeSwitching,
 * which caches the previewed and equipped top and bottom and looks up their evolving data. When
 * both parts belong to the same evolving set and no stop condition holds, the SwitchCostume
 * coroutine starts and re-launches itself after each timed swap. Update checks the stop conditions
 * every frame while cycling. AttemptStopSwitching restores the normal variants through
 * ResetCostume and cancels the coroutines. Screen events supply the customiser and season
 * references that the conditions read.
 */
using System.Collections;
using System.Collections.Generic;
using FG.Common;
using FG.Common.CMS;
using BrisaRa;
using Rennelor.Tools.ParsingUtils;
using Rennelor.Tools.Utils;
using UnityEngine;

[RequireComponent(typeof(FallguyCustomisationHandler))]
public class FallGuyCustomisationSpecialCasesHandler : MonoBehaviour
{
    MainMenuManager _mainMenuManager = null;

    FallguyCustomisationHandler _customisationHandler;

    /// <summary>
    /// Costumes shown on the preview, as cached by the last evaluation; ResetCostume falls back to
    /// the equipped selection when these are null.
    /// </summary>
    FallguyCustomisationHandler.CostumeReference _currentPreviewedCostumeTop = null;
    FallguyCustomisationHandler.CostumeReference _currentPreviewedCostumeBottom = null;

    /// <summary>
    /// Evolving data for the previewed parts; the stop path nulls these, which also makes the
    /// not-evolving stop condition hold.
    /// </summary>
    CustomiserCostumeEvolvingSchema _currentEvolvingCostumeTopData = null;
    CustomiserCostumeEvolvingSchema _currentEvolvingCostumeBottomData = null;

    /// <summary>
    /// Evolving data for the equipped top and bottom, read only by EvolvingCostumeCondition.
    /// </summary>
    CustomiserCostumeEvolvingSchema _currentEquippedCostumeTopData = null;
    CustomiserCostumeEvolvingSchema _currentEquippedCostumeBottomData = null;

    /// <summary>
    /// True from AttemptStartSwitching until AttemptStopSwitching; it guards both methods so that
    /// neither acts twice.
    /// </summary>
    bool _isEvolvingCycling = false;

    // Checks to do stop switch 
    BrisaRa.Customiser.CustomiserScreenViewModel _customiserScreenVM;
    /// <summary>
    /// Holds when both previewed parts share one evolving set Id, when the previewed bottom is the
    /// normal bottom of the top's set or of the equipped top's set, and when the previewed top
    /// matches the bottom's set or the equipped bottom's set in the same way. Ids compare through
    /// null-conditionals, so two missing values count as equal.
    /// </summary>
    public bool EvolvingCostumeCondition => _currentEvolvingCostumeTopData?.Id == _currentEvolvingCostumeBottomData?.Id 
        && (_currentEvolvingCostumeTopData?.bottomCostumeNormal?.FullItemId == _currentPreviewedCostumeBottom?.CostumeOption.FullItemId || _currentEquippedCostumeTopData?.bottomCostumeNormal?.FullItemId == _currentPreviewedCostumeBottom?.CostumeOption.FullItemId)
        && (_currentEvolvingCostumeBottomData?.topCostumeNormal?.FullItemId == _currentPreviewedCostumeTop?.CostumeOption.FullItemId || _currentEquippedCostumeBottomData?.topCostumeNormal?.FullItemId == _currentPreviewedCostumeTop?.CostumeOption.FullItemId);
    public bool NotEvolvingCostumeStopSwitchingCondition => _currentEvolvingCostumeTopData == null || _currentEvolvingCostumeBottomData == null || _currentEvolvingCostumeTopData?.Id != _currentEvolvingCostumeBottomData?.Id;
    /// <summary>
    /// Stops cycling while the season screen is active, unless the selected season reward is a
    /// costume part.
    /// </summary>
    public bool SeasonPassStopSwitchingCondition => _seasonScreenManager != null && _seasonScreenManager.gameObject.activeInHierarchy && !_isPreviewingSeasonPassCostumePart;
    /// <summary>
    /// True on the main-menu screen, or while the lobby service reports being in a lobby; a missing
    /// service makes its half false.
    /// </summary>
    public bool MainMenuStopSwitchingCondition => (_mainMenuManager != null && _mainMenuManager.IsOnMainMenuScreen) 
            || (BrisaRa.CatapultServices.CatapultServices.Instance != null && BrisaRa.CatapultServices.CatapultServices.Instance.LobbyService != null && BrisaRa.CatapultServices.CatapultServices.Instance.LobbyService.IsInLobby);
    /// <summary>
    /// The &amp;&amp; binds first: stop when the handler reports the costume hidden, or when the
    /// customiser screen is active on its SelectButtons screen.
    /// </summary>
    public bool CustomiserStopSwitchingCondition => _customisationHandler != null && _customisationHandler.IsCostumeHidden
        || (_customiserScreenVM != null && _customiserScreenVM.gameObject.activeInHierarchy && _customiserScreenVM.CurrentScreen == BrisaRa.Customiser.CustomiserScreens.SelectButtons);


    bool _isPreviewingSeasonPassCostumePart = false;
    SeasonScreenManager _seasonScreenManager;


    public CustomisationSelections CustomisationSelections => GlobalGameStateClient.Instance?.PlayerProfile?.CustomisationSelections;
    /// <summary>
    /// True when top and bottom are both on their normal variant or both not on it; a mismatch
    /// means only one half is on its normal variant.
    /// </summary>
    bool CostumesInSync => ShowingTopNormalCostumeVariant == ShowingBottomNormalCostumeVariant;
    bool ShowingTopNormalCostumeVariant => _currentEvolvingCostumeTopData?.topCostumeNormal?.FullItemId == _currentPreviewedCostumeTop?.CostumeOption.FullItemId;
    bool ShowingBottomNormalCostumeVariant => _currentEvolvingCostumeBottomData?.bottomCostumeNormal?.FullItemId == _currentPreviewedCostumeBottom?.CostumeOption.FullItemId;
    void Awake()
    {
        _customisationHandler = GetComponent<FallguyCustomisationHandler>();
    }

    void Start()
    {
        _mainMenuManager = ServiceLocator.Service<MainMenuManager>.Get();
    }



    void OnEnable()
    {
        Events.Broadcaster.Instance.Register<UpdateCostumeEvent>(OnCostumeUpdated);
        Events.Broadcaster.Instance.Register<BrisaRa.Customiser.CustomiserScreenEnabledEvent>(OnCustomiserScreenEnabled);
        Events.Broadcaster.Instance.Register<BrisaRa.NewSeasonRewardViewModelSelectedEvent>(OnNewSeasonRewardViewModelSelectedEvent);
        Events.Broadcaster.Instance.Register<BrisaRa.SeasonScreenEnabledEvent>(OnSeasonScreenEnabledEvent);

    }

    void OnDisable()
    {
        Events.Broadcaster.Instance.Deregister<UpdateCostumeEvent>(OnCostumeUpdated);
        Events.Broadcaster.Instance.Deregister<BrisaRa.Customiser.CustomiserScreenEnabledEvent>(OnCustomiserScreenEnabled);
        Events.Broadcaster.Instance.Deregister<BrisaRa.NewSeasonRewardViewModelSelectedEvent>(OnNewSeasonRewardViewModelSelectedEvent);
        Events.Broadcaster.Instance.Deregister<BrisaRa.SeasonScreenEnabledEvent>(OnSeasonScreenEnabledEvent);


        // Disabling ends any cycle, so the preview is reset to normal variants and the coroutine
        // chain is cancelled rather than left mid-swap.
        AttemptStopSwitching();
    }

    private void Update()
    {
        if (_isEvolvingCycling)
        {
            // When only one half is on its normal variant, the cycle is stopped, which resets both
            // halves to normal, and then started again.
            if (!CostumesInSync)
            {
                AttemptStopSwitching();
                AttemptStartSwitching();
            }

            // Stop conditions are polled each frame while cycling, so changing screen or entering
            // a lobby ends the cycle without needing an event.
            if (MainMenuStopSwitchingCondition || CustomiserStopSwitchingCondition || SeasonPassStopSwitchingCondition || NotEvolvingCostumeStopSwitchingCondition)
            {
                AttemptStopSwitching();
            }
        }
    }

    private void EvaluateCostumeSwitching()
    {

        if (_customisationHandler != null)
        {
            // Nothing is cached while the handler is still waiting for a costume or while the game
            // state reports being outside the main menu; a missing game state does not block.
            if (_customisationHandler.IsWaitingForCostume() || (GlobalGameStateClient.Instance != null && !GlobalGameStateClient.Instance.IsInMainMenu))
            {
                return;
            }
            else
            {

                // Cache data
                _currentPreviewedCostumeTop = _customisationHandler.CurrentTopCostume;
                _currentPreviewedCostumeBottom = _customisationHandler.CurrentBottomCostume;

                // Evolving data is looked up for the previewed parts and, separately, for the
                // equipped selection; EvolvingCostumeCondition uses the equipped data to accept a
                // preview that mixes in an equipped half.
                _currentEvolvingCostumeTopData = CustomisationManager.Instance.GetEvolvingCostumeData(_currentPreviewedCostumeTop?.CostumeOption.FullItemId);
                _currentEvolvingCostumeBottomData = CustomisationManager.Instance.GetEvolvingCostumeData(_currentPreviewedCostumeBottom?.CostumeOption.FullItemId);
            

                _currentEquippedCostumeTopData = CustomisationManager.Instance.GetEvolvingCostumeData(CustomisationSelections?.CostumeTopOption.FullItemId);
                _currentEquippedCostumeBottomData = CustomisationManager.Instance.GetEvolvingCostumeData(CustomisationSelections?.CostumeBottomOption.FullItemId);

                // Both previewed halves must be evolving before any condition is tested.
                if (_currentEvolvingCostumeTopData != null && _currentEvolvingCostumeBottomData != null)
                {
                    if (!MainMenuStopSwitchingCondition && !CustomiserStopSwitchingCondition && !SeasonPassStopSwitchingCondition && !NotEvolvingCostumeStopSwitchingCondition && EvolvingCostumeCondition)
                    {
                        AttemptStartSwitching();
                    }
                }
            }
                
        }
    }

    private void AttemptStartSwitching()
    {

        if (!_isEvolvingCycling)
        {
            // Only one cycle runs at a time; further evaluations while cycling do nothing.
            _isEvolvingCycling = true;
            StartCoroutine(SwitchCostume());
        }
    }

    private void AttemptStopSwitching()
    {
        if (_isEvolvingCycling)
        {
            // The costume is reset before the evolving data is cleared. The flag is cleared last,
            // and StopAllCoroutines ends the pending SwitchCostume pass.
            ResetCostume();
            _currentEvolvingCostumeTopData = null;
            _currentEvolvingCostumeBottomData = null;
            _isPreviewingSeasonPassCostumePart = false;
            _isEvolvingCycling = false;
           
            StopAllCoroutines();
        }

    }

    private IEnumerator SwitchCostume()
    {
        // The wait uses the top's timerToSwitch, or the bottom's when the top has no data; with
        // neither, the swap runs at once.
        if (_currentEvolvingCostumeTopData != null)
        {
            yield return CoroutineUtils.WaitForSeconds.Get(_currentEvolvingCostumeTopData.timerToSwitch);
        }
        else if (_currentEvolvingCostumeBottomData != null)
        {
            yield return CoroutineUtils.WaitForSeconds.Get(_currentEvolvingCostumeBottomData.timerToSwitch);
        }

        CostumeOption costume = null;
        bool switching = false;

        // A top on its normal variant flips to special, and a top on its special variant flips
        // back; any other top is left alone.
        if (_currentEvolvingCostumeTopData?.topCostumeNormal?.FullItemId == _currentPreviewedCostumeTop?.CostumeOption.FullItemId)
        {
            costume = GetCostumeSpecial(_currentEvolvingCostumeTopData, CostumeType.Top);
        }
        else if (_currentEvolvingCostumeTopData?.topCostumeSpecial?.FullItemId == _currentPreviewedCostumeTop?.CostumeOption.FullItemId)
        {
            costume = GetCostumeNormal(_currentEvolvingCostumeTopData, CostumeType.Top);
        }


        if (costume != null)
        {
            switching = true;
            _customisationHandler.UpdateCostumeOption(costume);
            // Cleared so the top's choice cannot be applied again in the bottom step when the
            // bottom matches neither variant.
            costume = null;
        }

        if (_currentEvolvingCostumeBottomData?.bottomCostumeNormal?.FullItemId == _currentPreviewedCostumeBottom?.CostumeOption.FullItemId)
        {
            costume = GetCostumeSpecial(_currentEvolvingCostumeBottomData, CostumeType.Bottom);
        }
        else if (_currentEvolvingCostumeBottomData?.bottomCostumeSpecial?.FullItemId == _currentPreviewedCostumeBottom?.CostumeOption.FullItemId)
        {
            costume = GetCostumeNormal(_currentEvolvingCostumeBottomData, CostumeType.Bottom);
        }

        if (costume != null)
        {
            switching = true;
            _customisationHandler.UpdateCostumeOption(costume);
        }

        // Each pass schedules the next, so the chain runs until a pass changes nothing or
        // AttemptStopSwitching cancels it. For example, a timerToSwitch of 2 gives a swap every 2
        // seconds.
        if (switching == true)
        {
            StartCoroutine(SwitchCostume()); 
        }
    }

    private CostumeOption GetCostumeNormal(CustomiserCostumeEvolvingSchema costumeData, CostumeType type)
    {
        if (type == CostumeType.Top)
        {
            // FullItemId must contain a dot: the second dot-separated segment is the lookup id, so
            // a.b.c looks up b.
            return CustomisationManager.Instance.GetUpperCostumeWithId(costumeData?.topCostumeNormal?.FullItemId.Split('.')[1]);
        }
        else if (type == CostumeType.Bottom)
        {
            return CustomisationManager.Instance.GetLowerCostumeWithId(costumeData?.bottomCostumeNormal?.FullItemId.Split('.')[1]);
        }

        // A type other than Top or Bottom yields null.
        return null;
    }

    private CostumeOption GetCostumeSpecial(CustomiserCostumeEvolvingSchema costumeData, CostumeType type)
    {
        if (type == CostumeType.Top)
        {
            return CustomisationManager.Instance.GetUpperCostumeWithId(costumeData?.topCostumeSpecial?.FullItemId.Split('.')[1]);
        }
        else if (type == CostumeType.Bottom)
        {
            return CustomisationManager.Instance.GetLowerCostumeWithId(costumeData?.bottomCostumeSpecial?.FullItemId.Split('.')[1]);
        }

        return null;
    }

    private void ResetCostume()
    {
        // Each half restores from the previewed costume when one is cached, otherwise from the
        // equipped selection. An evolving costume goes back to its normal variant, and any other
        // costume is reapplied unchanged.
        if (_currentPreviewedCostumeTop != null)
        {
             _currentEvolvingCostumeTopData = CustomisationManager.Instance.GetEvolvingCostumeData(_currentPreviewedCostumeTop.CostumeOption.FullItemId);

            if (_currentEvolvingCostumeTopData != null)
            {
                _customisationHandler.UpdateCostumeOption(GetCostumeNormal(_currentEvolvingCostumeTopData,CostumeType.Top));
                // Nulling the data again leaves no evolving data behind once the reset finishes,
                // so the not-evolving stop condition holds.
                _currentEvolvingCostumeTopData = null;
            }
            else
            {
                _customisationHandler.UpdateCostumeOption(_currentPreviewedCostumeTop.CostumeOption);
            }
        }

        else
        {

            // This branch reads CustomisationSelections without a null check, so a player profile
            // must be loaded when no top is cached.
            _currentEvolvingCostumeTopData = CustomisationManager.Instance.GetEvolvingCostumeData(CustomisationSelections.CostumeTopOption.FullItemId);

            if (_currentEvolvingCostumeTopData != null)
            {
                _customisationHandler.UpdateCostumeOption(GetCostumeNormal(_currentEvolvingCostumeTopData, CostumeType.Top));
                _currentEvolvingCostumeTopData = null;
            }
            else
            {
                _customisationHandler.UpdateCostumeOption(CustomisationSelections.CostumeTopOption);
            }
        }


        if (_currentPreviewedCostumeBottom != null)
        {
            _currentEvolvingCostumeBottomData = CustomisationManager.Instance.GetEvolvingCostumeData(_currentPreviewedCostumeBottom.CostumeOption.FullItemId);


            if (_currentEvolvingCostumeBottomData != null)
            {
                _customisationHandler.UpdateCostumeOption(GetCostumeNormal(_currentEvolvingCostumeBottomData,CostumeType.Bottom));
                _currentEvolvingCostumeBottomData = null;
            }
            else
            {
                _customisationHandler.UpdateCostumeOption(_currentPreviewedCostumeBottom.CostumeOption);
            }
        }
        else
        {

            _currentEvolvingCostumeBottomData = CustomisationManager.Instance.GetEvolvingCostumeData(CustomisationSelections.CostumeBottomOption.FullItemId);


            if (_currentEvolvingCostumeBottomData != null)
            {
                _customisationHandler.UpdateCostumeOption(GetCostumeNormal(_currentEvolvingCostumeBottomData, CostumeType.Bottom));
                _currentEvolvingCostumeBottomData = null;
            }
            else
            {
                _customisationHandler.UpdateCostumeOption(CustomisationSelections.CostumeBottomOption);
            }
        }
    }
    void OnCostumeUpdated(UpdateCostumeEvent evt)
    {
        EvaluateCostumeSwitching();
    }
    void OnCustomiserScreenEnabled(BrisaRa.Customiser.CustomiserScreenEnabledEvent evt)
    {
        // Only the first customiser view model is kept; later enable events are ignored.
        if (_customiserScreenVM == null)
        {
            _customiserScreenVM = evt.CustomiserScreenViewModel;
        }
    }
    void OnNewSeasonRewardViewModelSelectedEvent(BrisaRa.NewSeasonRewardViewModelSelectedEvent evt)
    {
        // Stopping first resets to normal so the newly selected reward starts from a clean state
        // before evaluation; the stop clears the previewing flag, so it is set after.
        AttemptStopSwitching();
        _isPreviewingSeasonPassCostumePart = evt.IsCostumePart;
        if (!SeasonPassStopSwitchingCondition)
        {
            EvaluateCostumeSwitching();
        }
    }
    void OnSeasonScreenEnabledEvent(BrisaRa.SeasonScreenEnabledEvent evt)
    {
        // Each season screen enable replaces the stored manager that
        // SeasonPassStopSwitchingCondition reads.
        _seasonScreenManager = evt.SeasonScreenManager;
    }
}

/*
 * Acts as the central point for finding, loading and applying cosmetic options. The Request
 * methods wrap an option in a BaseLoadAssetRequest subclass and queue it on LoadableAssetManager;
 * when the load completes, CompleteRequestImplementation hands the asset back to the owning
 * handler or callback. The Get*WithId methods hash string ids with CRC32 and look them up in
 * CMSDatabaseSO by group name; team colours come from CommonConfig instead. The Apply methods push
 * a CustomisationSelections onto a spawned character. A CMSDataParsedEvent subscription marks the
 * cached initial loadout stale so the default-nickname and default-nameplate getters reread it.
 */
using UnityEngine;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using FG.Common.Loadables;
using FG.Common.CMS;
using System;
using FG.Common;
using Events;

public class CustomisationManager : Singleton<CustomisationManager>
{
    /// <summary>
    /// Source of per-team colour options, indexed by team id.
    /// </summary>
    [SerializeField] CommonConfig _commonConfig;
    /// <summary>
    /// Fallback emotes in top, right, bottom, left order; ApplyEmoteOptionsToFallGuy reads indices
    /// 0 to 3, so this needs at least four entries.
    /// </summary>
    [SerializeField] EmotesOption[] _defaultEmoteOptions;

    public bool UseOPTCustomisations { get; set; } = false;
    
    /// <summary>
    /// Cached "singleton" loadout row, reloaded lazily by GetDefaultNickname and
    /// GetDefaultNameplate when it is null or _cmsDataChanged is set.
    /// </summary>
    PlayerInitialLoadoutSchema _initialLoadout;
    /// <summary>
    /// Set by OnCMSDataParsed and cleared by whichever default getter reloads first.
    /// </summary>
    private bool _cmsDataChanged = false;

    /// <summary>
    /// Kept so OnDestroy can deregister the CMS-parsed listener.
    /// </summary>
    private EventSystem.Handle? _cmsDataParsedEvent;

    private void Awake()
    {
        RegisterInstance(this);

        LoadableAssetManager.Instance.Init();

        _cmsDataParsedEvent = Broadcaster.Instance.Register<CMSDataParsedEvent>(OnCMSDataParsed);
    }

    protected override void OnDestroy()
    {
        // The null-conditional skips deregistration when no broadcaster instance exists.
        Broadcaster.Instance?.Deregister(_cmsDataParsedEvent);

        base.OnDestroy();
    }

    public void RequestCostume(FallguyCustomisationHandler owner, CostumeOption option, bool isTeamOutfit)
    {
        // The request is dropped silently when there is no asset manager or while quitting.
        if (LoadableAssetManager.Instance == null || isQuitting())
            return;

        // On completion the loaded CostumeOption and the team flag go back to the handler's
        // UpdateCustomisation.
        LoadCostumeAssetRequest request = new LoadCostumeAssetRequest(owner, option, isTeamOutfit);
        LoadableAssetManager.Instance.EnqueueRequest(request);
    }

    public void RequestPattern(FallguyCustomisationHandler owner, SkinPatternOption option)
    {
        if (LoadableAssetManager.Instance == null || isQuitting())
            return;

        LoadSkinPatternAssetRequest request = new LoadSkinPatternAssetRequest(owner, option);
        LoadableAssetManager.Instance.EnqueueRequest(request);
    }

    /// <summary>
    /// Unlike the other request methods, this returns the queued request so the caller can hold it;
    /// it returns null while quitting.
    /// </summary>
    public GenericLoadAssetRequest RequestVictory(UnityEngine.Object owner, VictoryOption option, System.Action<ILoadableAsset> onComplete)
    {
        if (isQuitting())
            return null;

        GenericLoadAssetRequest request = new GenericLoadAssetRequest(owner, option, onComplete);
        LoadableAssetManager.Instance.EnqueueRequest(request);

        return request;
    }

    public bool IsCostumeOptionEvolving(CostumeOption option)
    {
        return IsCostumeOptionEvolving(option.FullItemId);
    }

    public bool IsCostumeOptionEvolving(string fullItemID)
    {
        return GetEvolvingCostumeData(fullItemID) != null;
    }

    /// <summary>
    /// Scans every evolving schema linearly and returns the first one whose four costume slots
    /// include the id. It returns null for an empty id, a missing loader, missing CMS data or no
    /// evolving table.
    /// </summary>
    public CustomiserCostumeEvolvingSchema GetEvolvingCostumeData(string fullItemId)
    {
        if (string.IsNullOrEmpty(fullItemId))
            return null;

        var cmsLoader = CMSLoader.Instance;
        if (cmsLoader == null) {
            GDbg.DebugLogWarning("[CustomizationManager] GetEvolvingCostumeData is being called when CMSLoader.Instance is null. Return.");
            return null;
        }

        FallGuysCMSData data = cmsLoader.CMSData;
        if (data == null)
            return null;

        CustomiserEvolvingData evolvingCustomiserSchemas = data.CustomiserEvolving;

        if (evolvingCustomiserSchemas == null)
            return null;

        foreach (CustomiserCostumeEvolvingSchema evolvingCustomiserSchema in evolvingCustomiserSchemas.Values)
        {
            if (evolvingCustomiserSchema == null)
                continue;

            // Short-circuits: a match on bottomCostumeNormal returns without checking the other
            // three slots.
            if (   CheckCostume(evolvingCustomiserSchema.bottomCostumeNormal)
                || CheckCostume(evolvingCustomiserSchema.topCostumeNormal)
                || CheckCostume(evolvingCustomiserSchema.bottomCostumeSpecial)
                || CheckCostume(evolvingCustomiserSchema.topCostumeSpecial))
            {
                return evolvingCustomiserSchema;
            }            
        }

        return null;

        // Local function that captures fullItemId; null slots never match.
        bool CheckCostume(CMSItemDefinition item) => item != null && item.FullItemId == fullItemId;
    }

    /// <summary>
    /// Fills four slots (top, right, bottom, left), each falling back to the matching default when
    /// customisations is null or that slot is empty.
    /// </summary>
    public void ApplyEmoteOptionsToFallGuy(FallGuysCharacterController controller, CustomisationSelections customisations)
    {
        EmotesOption[] emoteOptions = new EmotesOption[4];

        if (customisations?.EmoteTopOption != null)
            emoteOptions[0] = customisations.EmoteTopOption;
        else
            emoteOptions[0] = _defaultEmoteOptions[0];

        if (customisations?.EmoteRightOption != null)
            emoteOptions[1] = customisations.EmoteRightOption;
        else
            emoteOptions[1] = _defaultEmoteOptions[1];

        if (customisations?.EmoteBottomOption != null)
            emoteOptions[2] = customisations.EmoteBottomOption;
        else
            emoteOptions[2] = _defaultEmoteOptions[2];

        if (customisations?.EmoteLeftOption != null)
            emoteOptions[3] = customisations.EmoteLeftOption;
        else
            emoteOptions[3] = _defaultEmoteOptions[3];

        controller.SetEmoteOptions(emoteOptions);
    }

    public void ApplyCustomisationsToFallGuy(GameObject fallGuyObject, CustomisationSelections customisations, int teamId = PlayerTeamManager.NoTeam)
    {
        // A null selection returns before anything on the object is touched.
        if (customisations == null)
            return;

        FallGuysCharacterController charController = fallGuyObject.GetComponentInChildren<FallGuysCharacterController>();

        if (charController != null)
            ApplyEmoteOptionsToFallGuy(charController, customisations);

        // Used without a null check, so the object must contain a FallguyCustomisationHandler
        // whenever customisations is non-null, because the faceplate call below always runs.
        FallguyCustomisationHandler customisationHandler = fallGuyObject.GetComponentInChildren<FallguyCustomisationHandler>();

        if (customisations.ColourOption != null)
            customisationHandler.UpdateColourOption(customisations.ColourOption);

        if (customisations.PatternOption != null)
            customisationHandler.UpdatePatternTexture(customisations.PatternOption);

        // With the default NoTeam, IsTeamOutfit decides the flag passed for all three costume
        // slots.
        if (customisations.CostumeTopOption != null)
            customisationHandler.UpdateCostumeOption(customisations.CostumeTopOption, PlayerTeamManager.IsTeamOutfit(teamId));

        if (customisations.CostumeBottomOption != null)
            customisationHandler.UpdateCostumeOption(customisations.CostumeBottomOption, PlayerTeamManager.IsTeamOutfit(teamId));

        if (customisations.CostumeFullOption != null)
            customisationHandler.UpdateCostumeOption(customisations.CostumeFullOption, PlayerTeamManager.IsTeamOutfit(teamId));

        // Costume tint is applied only when the colour option is a TeamColourOption.
        if (customisations.ColourOption != null && customisations.ColourOption is TeamColourOption colourOption)
            customisationHandler.SetCostumeTeamColours(colourOption.costumeTintColour);

        // Runs even when FaceplateOption is null.
        customisationHandler.UpdateFaceplateColours(customisations.FaceplateOption);
    }

    public ColourOption GetColourOptionWithId(string itemId, bool returnDefaultIfAssetNotFound = false)
    {
        // -1 means no team, so the lookup goes through the CMS database.
        return GetColourOptionWithId(itemId, -1, returnDefaultIfAssetNotFound);
    }

    public ColourOption GetColourOptionWithId(string itemId, int teamId, bool returnDefaultIfAssetNotFound = false)
    {
        // Needs more team colour entries than teamId; e.g. with 4 entries, team 3 passes and team
        // 4 fails. A null list makes the lifted comparison false, so the assert fails even for -1.
        GDbg.assert(_commonConfig.teamColourOptions?.Count > teamId, $"Please ensure there are enough team constumes configured for {teamId + 1} teams in the CommonConfig.");
        // Only a team-less call with an empty id returns null; with a team, the hashed id is
        // ignored by the uint overload.
        if (teamId == -1 && string.IsNullOrEmpty(itemId))
        {
            return null;
        }
        return GetColourOptionWithId(Crc32.Calc(itemId), returnDefaultIfAssetNotFound, teamId);
    }

    public ColourOption GetColourOptionWithId(uint itemId, bool returnDefaultIfAssetNotFound = false, int teamId = -1)
    {
        GDbg.assert(_commonConfig.teamColourOptions?.Count > teamId, $"Please ensure there are enough team costumes configured for {teamId + 1} teams in the CommonConfig.");
        // Any team id other than -1 takes the CommonConfig team colour, whatever itemId is.
        if (teamId != -1)
        {
            return _commonConfig.GetTeamColourAssetWithId(teamId);
        }

        // The group name selects the CMS table; the other uint overloads follow the same lookup
        // with their own group.
        return CMSDatabaseSO.GetAssetWithId<ColourOption>("costumes_colour_schemes", itemId, returnDefaultIfAssetNotFound);
    }

    public ColourOption GetDefaultColourOptionWithId(int teamID = -1)
    {
        GDbg.assert(_commonConfig.teamColourOptions?.Count > teamID, $"Please ensure there are enough team costumes configured for {teamID + 1} teams in the CommonConfig.");
        if (teamID != -1)
        {
            return _commonConfig.GetTeamColourAssetWithId(teamID);
        }

        return CMSDatabaseSO.GetDefaultItemForGroup<ColourOption>("costumes_colour_schemes");
    }

    public SkinPatternOption GetSkinPatternOptionWithId(string itemId, bool returnDefaultIfAssetNotFound = false)
    {
        // Like each string overload below, an empty id gives null; otherwise the CRC32 hash of the
        // id is passed to the uint overload.
        if (string.IsNullOrEmpty(itemId))
        {
            return null;
        }
        return GetSkinPatternOptionWithId(Crc32.Calc(itemId), returnDefaultIfAssetNotFound);
    }

    public SkinPatternOption GetSkinPatternOptionWithId(uint hashedItemId, bool returnDefaultIfAssetNotFound = false)
    {
        return CMSDatabaseSO.GetAssetWithId<SkinPatternOption>("costumes_patterns", hashedItemId, returnDefaultIfAssetNotFound);
    }

    public CostumeOption GetUpperCostumeWithId(string itemId, bool returnDefaultIfAssetNotFound = false)
    {
        if (string.IsNullOrEmpty(itemId))
        {
            return null;
        }
        return GetUpperCostumeWithId(Crc32.Calc(itemId), returnDefaultIfAssetNotFound);
    }

    public CostumeOption GetUpperCostumeWithId(uint itemId, bool returnDefaultIfAssetNotFound = false)
    {
        return CMSDatabaseSO.GetAssetWithId<CostumeOption>("costumes_upper", itemId, returnDefaultIfAssetNotFound);
    }

    public CostumeOption GetLowerCostumeWithId(string itemId, bool returnDefaultIfAssetNotFound = false)
    {
        if (string.IsNullOrEmpty(itemId))
        {
            return null;
        }
        return GetLowerCostumeWithId(Crc32.Calc(itemId), returnDefaultIfAssetNotFound);
    }

    public CostumeOption GetLowerCostumeWithId(uint itemId, bool returnDefaultIfAssetNotFound = false)
    {
        return CMSDatabaseSO.GetAssetWithId<CostumeOption>("costumes_lower", itemId, returnDefaultIfAssetNotFound);
    }

    public CostumeOption GetFullCostumeWithId(string itemId, bool returnDefaultIfAssetNotFound = false)
    {
        if (string.IsNullOrEmpty(itemId))
        {
            return null;
        }
        return GetFullCostumeWithId(Crc32.Calc(itemId), returnDefaultIfAssetNotFound);
    }

    public CostumeOption GetFullCostumeWithId(uint itemId, bool returnDefaultIfAssetNotFound = false)
    {
        return CMSDatabaseSO.GetAssetWithId<CostumeOption>("costumes_monolithic", itemId, returnDefaultIfAssetNotFound);
    }

    public EmotesOption GetEmoteOptionWithId(string itemId, bool returnDefaultIfAssetNotFound = false)
    {
        if (string.IsNullOrEmpty(itemId))
        {
            return null;
        }
        return GetEmoteOptionsWithId(Crc32.Calc(itemId), returnDefaultIfAssetNotFound);
    }

    public EmotesOption GetEmoteOptionsWithId(uint emoteId, bool returnDefaultIfAssetNotFound = false)
    {
        return CMSDatabaseSO.GetAssetWithId<EmotesOption>("cosmetics_emotes", emoteId, returnDefaultIfAssetNotFound);
    }

    public FaceplateOption GetFaceplateOptionWithId(string itemId, bool returnDefaultIfAssetNotFound = false)
    {
        if (string.IsNullOrEmpty(itemId))
        {
            return null;
        }
        return GetFaceplateOptionWithId(Crc32.Calc(itemId), returnDefaultIfAssetNotFound);
    }

    public FaceplateOption GetFaceplateOptionWithId(uint itemId, bool returnDefaultIfAssetNotFound = false)
    {
        return CMSDatabaseSO.GetAssetWithId<FaceplateOption>("costumes_faceplates", itemId, returnDefaultIfAssetNotFound);
    }

    public VictoryOption GetVictoryOptionWithId(string itemId, bool returnDefaultIfAssetNotFound = false)
    {
        if (string.IsNullOrEmpty(itemId))
        {
            return null;
        }
        return GetVictoryOptionWithId(Crc32.Calc(itemId), returnDefaultIfAssetNotFound);
    }

    public VictoryOption GetVictoryOptionWithId(uint itemId, bool returnDefaultIfAssetNotFound = false)
    {
        return CMSDatabaseSO.GetAssetWithId<VictoryOption>("cosmetics_punchlines", itemId, returnDefaultIfAssetNotFound);
    }

    public NicknameOption GetNicknameOptionWithId(string itemId, bool returnDefaultIfAssetNotFound = false)
    {
        if (string.IsNullOrEmpty(itemId))
        {
            return null;
        }
        return GetNicknameOptionWithId(Crc32.Calc(itemId), returnDefaultIfAssetNotFound);
    }

    public NicknameOption GetNicknameOptionWithId(uint itemId, bool returnDefaultIfAssetNotFound = false)
    {
        return CMSDatabaseSO.GetAssetWithId<NicknameOption>("cosmetics_nicknames", itemId, returnDefaultIfAssetNotFound);
    }

    public NicknameOption GetDefaultNickname()
    {
        // A failed TryGetValue leaves _initialLoadout null through the out parameter, so the next
        // call tries again even though the changed flag is already cleared.
        if (_initialLoadout == null || _cmsDataChanged)
        {
            _cmsDataChanged = false;
            if (!CMSLoader.Instance.CMSData.PlayerInitialLoadout.TryGetValue("singleton", out _initialLoadout))
            {
                return null;
            }
        }

        // Passing true asks for the group default when the configured nickname is not found.
        return CMSDatabaseSO.GetAssetWithId<NicknameOption>("cosmetics_nicknames", _initialLoadout.DefaultNickname.Id, true);
    }

    public NameplateOption GetNameplateOptionWithId(string itemId, bool returnDefaultIfAssetNotFound = false)
    {
        if (string.IsNullOrEmpty(itemId))
        {
            return null;
        }
        return GetNameplateOptionWithId(Crc32.Calc(itemId), returnDefaultIfAssetNotFound);
    }

    public NameplateOption GetNameplateOptionWithId(uint itemId, bool returnDefaultIfAssetNotFound = false)
    {
        return CMSDatabaseSO.GetAssetWithId<NameplateOption>("cosmetics_nameplates", itemId, returnDefaultIfAssetNotFound);
    }

    public NameplateOption GetDefaultNameplate()
    {
        // Shares the cache with GetDefaultNickname: after a parse, whichever runs first reloads,
        // and the other reuses that row.
        if (_initialLoadout == null || _cmsDataChanged)
        {
            _cmsDataChanged = false;
            if (!CMSLoader.Instance.CMSData.PlayerInitialLoadout.TryGetValue("singleton", out _initialLoadout))
            {
                return null;
            }
        }

        return CMSDatabaseSO.GetAssetWithId<NameplateOption>("cosmetics_nameplates", _initialLoadout.DefaultNameplate.Id, true);
    }

    public Color GetTeamNameColor(int teamId)
    {
        // Checks only the upper bound; a negative teamId reaches the indexer unchecked.
        GDbg.assert(teamId < _commonConfig.teamColourOptions.Count);
        return _commonConfig.teamColourOptions[teamId].primaryColour;
    }

    public string GetTeamNameMetricId(int teamId)
    {
        string metricId = string.Empty;

        bool isHidersAndSeekers = false;
        // Uses the current round id once the current options are initialised, otherwise the
        // previous round's.
        string roundId = FG.Common.NetworkGameData.currentGameOptions_.IsInitialised ? FG.Common.NetworkGameData.currentGameOptions_._roundID : FG.Common.NetworkGameData.previousGameOptions_._roundID;
        // A missing round leaves round null, which counts as not hiders-and-seekers.
        CMSLoader.Instance.CMSData.Rounds.TryGetValue(roundId, out Round round);
        isHidersAndSeekers = round != null && round.GameRules != null && round.GameRules.AsymmetricTeamGameRules != null;

        // Teams 0 and 1 become "seeker" and "hider" in a round with asymmetric team rules, and
        // "yellow" and "blue" otherwise; 2 and 3 are "red" and "green", and any other id returns
        // an empty string.
        switch (teamId)
        {
            case 0:
                metricId = isHidersAndSeekers ? "Seeker".ToLower() : "Yellow".ToLower();
                break;
            case 1:
                metricId = isHidersAndSeekers ? "Hider".ToLower() : "Blue".ToLower();
                break;
            case 2:
                metricId = "Red".ToLower();
                break;
            case 3:
                metricId = "Green".ToLower();
                break;
        }

        return metricId;
    }

    private void OnCMSDataParsed(CMSDataParsedEvent evt)
    {
        // Only flags the change; the loadout is reread on the next default-getter call.
        _cmsDataChanged = true;
    }

    /// <summary>
    /// Gives the loaded asset to a caller-supplied callback instead of a customisation handler.
    /// </summary>
    public class GenericLoadAssetRequest : BaseLoadAssetRequest
    {
        public System.Action<ILoadableAsset> onComplete;

        public GenericLoadAssetRequest(UnityEngine.Object owner, ILoadableAsset loadableAsset, System.Action<ILoadableAsset> onComplete)
            : base(owner, loadableAsset)
        {
            this.onComplete = onComplete;
        }

        protected override void CompleteRequestImplementation()
        {
            onComplete?.Invoke(LoadableAsset);
        }
    }

    public class LoadCostumeAssetRequest : BaseLoadAssetRequest
    {
        public bool IsTeam { get; }
        public CostumeOption Option { get; }
        public LoadCostumeAssetRequest(FallguyCustomisationHandler handler, CostumeOption option, bool isTeam) : base(handler, option)
        {
            IsTeam = isTeam;
            Option = option;
        }

        protected override void CompleteRequestImplementation()
        {
            var handler = Owner as FallguyCustomisationHandler;
            // Unity's bool conversion is false when Owner is not a handler or was destroyed before
            // completion, so late results are discarded.
            if (handler)
            {
                handler.UpdateCustomisation(LoadableAsset as CostumeOption, IsTeam);
            }
        }
    }

    public class LoadSkinPatternAssetRequest : BaseLoadAssetRequest
    {
        public SkinPatternOption Option { get; }
        public LoadSkinPatternAssetRequest(FallguyCustomisationHandler handler, SkinPatternOption option) : base(handler, option)
        {
            Option = option;
        }

        protected override void CompleteRequestImplementation()
        {
            var handler = Owner as FallguyCustomisationHandler;
            if (handler)
            {
                handler.UpdatePatternTexture(LoadableAsset as SkinPatternOption);
            }
        }
    }

    public class LoadVictoryAssetRequest : BaseLoadAssetRequest
    {
        private System.Action<ILoadableAsset> _onComplete;
        public VictoryOption Option { get; }
        public LoadVictoryAssetRequest(UnityEngine.Object owner, VictoryOption option, System.Action<ILoadableAsset> onComplete) : base(owner, option)
        {
            Option = option;
            _onComplete = onComplete;
        }

        protected override void CompleteRequestImplementation()
        {
            // Hands the callback the VictoryOption given at construction.
            _onComplete?.Invoke(Option);
        }
    }
}

/*
 * Builds outgoing protocol command objects from client-side selections and ids. The loadout and
 * emote commands read each chosen option's full item id from a CustomisationSelections. The
 * reward, targeting and favourites commands place the passed values straight into the command's
 * properties. Each method returns a new command and keeps no state between calls.
 */
using FallGuys.Player.Protocol.Client.Cosmetics;
using Catapult.Modules.Items.Protocol.Dtos;
using FallGuys.Player.Protocol.Client.Rewards;
using System.Collections.Generic;
using FallGuys.Common.Targeting.Protocol.Client;
using FG.Common;

public static class CommandFactory
{
    public static ConfigureLoadoutCommand CreateConfigureLoadoutCommandInstance(CustomisationSelections customisationSelections)
    {
        // Each unset option becomes a null id through the null-conditional access. The plinth id
        // is always sent as null, whatever the selections hold.
        ConfigureLoadoutCommand configureLoadoutCommand = new ConfigureLoadoutCommand
        {
            ColourSchemeId = customisationSelections.ColourOption?.FullItemId,
            PatternId = customisationSelections.PatternOption?.FullItemId,
            FaceplateId = customisationSelections.FaceplateOption?.FullItemId,
            UpperPieceId = customisationSelections.CostumeTopOption?.FullItemId,
            LowerPieceId = customisationSelections.CostumeBottomOption?.FullItemId,
            MonolithicCostumeId = customisationSelections.CostumeFullOption?.FullItemId,
            PunchlineId = customisationSelections.VictoryPoseOption?.FullItemId,
            NicknameId = customisationSelections.NicknameOption?.FullItemId,
            NameplateId = customisationSelections.NameplateOption?.FullItemId,
            PlinthId = null,
        };

        return configureLoadoutCommand;
    }

    public static ConfigureEmotesCommand CreateConfigureEmotesCommandInstance(CustomisationSelections customisationSelections)
    {
        // Slot keys run 0 to 3 as top, right, bottom and left. With only top and left chosen, the
        // dictionary holds keys 0 and 3, and slots 1 and 2 are absent rather than mapped to null.
        var slots = new Dictionary<int, string>(4);

        AddEmoteToDictIfNonNull(ref slots, 0, customisationSelections.EmoteTopOption?.FullItemId);
        AddEmoteToDictIfNonNull(ref slots, 1, customisationSelections.EmoteRightOption?.FullItemId);
        AddEmoteToDictIfNonNull(ref slots, 2, customisationSelections.EmoteBottomOption?.FullItemId);
        AddEmoteToDictIfNonNull(ref slots, 3, customisationSelections.EmoteLeftOption?.FullItemId);

        ConfigureEmotesCommand configureEmotesCommand = new ConfigureEmotesCommand
        {
            Slots = slots
        };
        return configureEmotesCommand;
    }

    /// <summary>
    /// Skipping null values keeps empty slots out of the dictionary. Add throws on a repeated key,
    /// but the four distinct keys passed above never repeat.
    /// </summary>
    private static void AddEmoteToDictIfNonNull(ref Dictionary<int, string> dict, int key, string value)
    {
        if (value != null)
        {
            dict.Add(key, value);
        }
    }

    public static ClaimRewardCommand CreateClaimRewardCommand(string rewardId)
    {
        var command = new ClaimRewardCommand
        {
            RewardId = rewardId,
        };

        return command;
    }

    /// <summary>
    /// Delegates to the string overload with the reward's Id.
    /// </summary>
    public static ClaimRewardCommand CreateClaimRewardCommand(RewardDto rewardDto)
    {
        return CreateClaimRewardCommand(rewardDto.Id);
    }

    public static ClaimRewardsCommand CreateClaimRewardsCommand()
    {
        // No properties are set, so this command carries no reward id, unlike the single-reward
        // command.
        var command = new ClaimRewardsCommand
        {
        };

        return command;
    }

    public static ResolveTargetedItemsCommand CreateResolveTargetedItemsCommand(List<string> contentIds)
    {
        var command = new ResolveTargetedItemsCommand
        {
            ContentIds = contentIds,
        };

        return command;
    }

    /// <summary>
    /// Both sets are placed on the command as given. Nothing here checks for overlap, so the same
    /// id may appear in both the added and removed sets.
    /// </summary>
    public static UpdateFavouriteCosmeticsCommand CreateUpdateFavouritesCommand(HashSet<string> favouriteIdsAdded, HashSet<string> favouriteIdsRemoved)
    {
        var command = new UpdateFavouriteCosmeticsCommand
        {
            FavouriteCosmeticsAdded = favouriteIdsAdded,
            FavouriteCosmeticsRemoved = favouriteIdsRemoved,
        };

        return command;
    }
}

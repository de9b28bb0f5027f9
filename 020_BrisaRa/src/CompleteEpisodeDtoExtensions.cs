/*
 * Reads a finished episode's results: whether the player won, how much kudos, fame, crowns and
 * crown shards were earned, the fame total afterwards, whether rewards await claiming, and a
 * readable text dump. Earned amounts add the per-round item changes to matching entries in
 * ItemsAwarded. Every quantity comes from the ItemAddedDto helpers, which either sum GivenQty or
 * read QtyAfterChange from changes whose item type and id match. The text dump calls the kudos and
 * fame sums, then one round formatter per round.
 */
using System.Linq;
using System.Text;
using Catapult.Modules.Items.Protocol.Dtos;
using FallGuys.Player.Protocol.Client.Episodes;

public static class CompleteEpisodeDtoExtensions
{
    /// <summary>
    /// Winning means the final round was qualified. A null episode, a null round list or an empty
    /// round list all give false.
    /// </summary>
    public static bool UserWonEpisode(this CompletedEpisodeDto completedEpisodeDto)
    {
        CompletedRoundDto lastRound = completedEpisodeDto?.Rounds?.LastOrDefault();
        return lastRound != null && lastRound.Qualified;
    }

    /// <summary>
    /// The total is round kudos plus round bonus kudos plus any awarded entry whose content id is
    /// kudos. For example, rounds giving 10 and 20 kudos, a bonus of 5 and an end award of 50 yield
    /// 85.
    /// </summary>
    public static int GetKudosEarnedQuantity(this CompletedEpisodeDto completedEpisodeDto)
    {
        int kudosFromRounds = 0;
        int bonusKudosFromRounds = 0;
        int bonusKudosFromEpisodeEnd = 0;

        foreach (CompletedRoundDto roundDto in completedEpisodeDto.Rounds)
        {
            // GetItemAddedQuantity returns 0 for a null entry, so a round without kudos data adds
            // nothing.
            kudosFromRounds += roundDto.KudosEarned.GetItemAddedQuantity();
            bonusKudosFromRounds += roundDto.BonusKudos.GetItemAddedQuantity();
        }

        if (completedEpisodeDto.ItemsAwarded != null)
        {
            const string KudosId = "kudos";
            foreach (ItemAddedDto itemAdded in completedEpisodeDto.ItemsAwarded)
            {
                if (itemAdded.ContentId == KudosId)
                {
                    bonusKudosFromEpisodeEnd += itemAdded.GetItemAddedQuantity(KudosId);
                }
            }
        }

        return kudosFromRounds + bonusKudosFromRounds + bonusKudosFromEpisodeEnd;
    }

    /// <summary>
    /// Round fame only counts when SeasonProgress is present. Without it, only fame listed in
    /// ItemsAwarded is summed.
    /// </summary>
    public static int GetFameEarnedQuantity(this CompletedEpisodeDto completedEpisodeDto)
    {
        int fameFromRounds = 0;
        int bonusFameFromRounds = 0;
        int bonusFameFromEpisodeEnd = 0;

        if (completedEpisodeDto.SeasonProgress != null && completedEpisodeDto.Rounds != null)
        {
            foreach (CompletedRoundDto roundDto in completedEpisodeDto.Rounds)
            {
                fameFromRounds += roundDto.FameEarned.GetItemAddedQuantity();
                bonusFameFromRounds += roundDto.BonusFameEarned.GetItemAddedQuantity();
            }
        }

        if (completedEpisodeDto.ItemsAwarded != null)
        {
            const string FameId = "fame";
            foreach (ItemAddedDto itemAdded in completedEpisodeDto.ItemsAwarded)
            {
                if (itemAdded.ContentId == FameId)
                {
                    bonusFameFromEpisodeEnd += itemAdded.GetItemAddedQuantity(FameId);
                }
            }
        }

        return fameFromRounds + bonusFameFromRounds + bonusFameFromEpisodeEnd;
    }

    /// <summary>
    /// Looks for a fame total in ItemsAwarded first, then in the rounds. The first value found
    /// wins, and defaultValue is returned only when neither source holds a matching change.
    /// </summary>
    public static int GetFameAfterEpisode(this CompletedEpisodeDto completedEpisodeDto, int defaultValue = 0)
    {
        if (completedEpisodeDto.ItemsAwarded != null && completedEpisodeDto.ItemsAwarded.Count > 0)
        {
            const string FameId = "fame";
            for (int i = completedEpisodeDto.ItemsAwarded.Count - 1; i >= 0; i--) // go in reverse order since fame is usually awarded last
            {
                ItemAddedDto itemAddedDto = completedEpisodeDto.ItemsAwarded[i];

                if (itemAddedDto.ContentId == FameId)
                {
                    // TryGetQuantityAfterChanges yields the last matching change's QtyAfterChange,
                    // so a fame entry whose changes end at 1200 returns 1200.
                    if (itemAddedDto.TryGetQuantityAfterChanges(out int finalAmount))
                    {
                        return finalAmount;
                    }
                }
            }
        }

        if (completedEpisodeDto.SeasonProgress != null && completedEpisodeDto.Rounds != null)
        {
            for (int r = completedEpisodeDto.Rounds.Count - 1; r >= 0; r--) // go in reverse order since the track completion reward is given last
            {
                CompletedRoundDto roundDto = completedEpisodeDto.Rounds[r];
                if (roundDto == null)
                {
                    continue;
                }

                // Within one round, the bonus fame total is checked before the regular fame total
                // and so takes precedence.
                if (roundDto.BonusFameEarned != null)
                {
                    if (roundDto.BonusFameEarned.TryGetQuantityAfterChanges(out int finalAmount))
                    {
                        return finalAmount;
                    }
                }

                if (roundDto.FameEarned != null)
                {
                    if (roundDto.FameEarned.TryGetQuantityAfterChanges(out int finalAmount))
                    {
                        return finalAmount;
                    }
                }
            }
        }

        return defaultValue;
    }

    /// <summary>
    /// Sums the crowns given by awarded entries whose content id is crowns. A null or empty
    /// ItemsAwarded returns 0.
    /// </summary>
    public static int GetCrownsEarnedFromEpisodeQuantity(this CompletedEpisodeDto completedEpisodeDto)
    {
        var ret = 0;

        const string CrownsId = "crowns";
        var itemsAwarded = completedEpisodeDto.ItemsAwarded;
        if (itemsAwarded == null || (itemsAwarded.Count == 0))
        {
            return ret;
        }

        foreach (ItemAddedDto itemAdded in itemsAwarded)
        {
            if (itemAdded.ContentId == CrownsId)
            {
                ret += itemAdded.GetItemAddedQuantity(CrownsId);
            }
        }

        return ret;
    }

    /// <summary>
    /// Looks at crown_shards entries but counts only the changes whose item id is crowns, so the
    /// result is the crowns recorded inside shard entries rather than a shard count.
    /// </summary>
    public static int GetCrownsEarnedFromCrownShardsQuantity(this CompletedEpisodeDto completedEpisodeDto)
    {
        var ret = 0;

        const string CrownsId = "crown_shards";
        var itemsAwarded = completedEpisodeDto.ItemsAwarded;
        if (itemsAwarded == null || (itemsAwarded.Count == 0))
        {
            return ret;
        }

        foreach (ItemAddedDto itemAdded in itemsAwarded)
        {
            if (itemAdded.ContentId == CrownsId)
            {
                ret += itemAdded.GetItemAddedQuantity("crowns");
            }
        }

        return ret;
    }

    /// <summary>
    /// Passes false for negative quantities, so changes with GivenQty at or below zero are not
    /// subtracted. Changes of 3 and -5 give 3.
    /// </summary>
    public static int GetCrownsShardsEarnedQuantity(this CompletedEpisodeDto completedEpisodeDto)
    {
        var ret = 0;

        const string CrownsShardsId = "crown_shards";
        var itemsAwarded = completedEpisodeDto.ItemsAwarded;
        if (itemsAwarded == null || (itemsAwarded.Count == 0))
        {
            return ret;
        }

        foreach (ItemAddedDto itemAdded in itemsAwarded)
        {
            if (itemAdded.ContentId == CrownsShardsId)
            {
                ret += itemAdded.GetItemAddedQuantity(CrownsShardsId, false);
            }
        }

        return ret;
    }

    public static bool HasRewardsThatNeedClaiming(this CompletedEpisodeDto completedEpisodeDto)
    {
        // Each null-conditional chain yields null when any link is null, and null > 0 is false.
        // Missing progress data therefore counts as nothing to claim.
        return (completedEpisodeDto.SeasonProgress?.FameTiersUnlocked?.Count > 0) || (completedEpisodeDto.PlayerLevelProgress?.LevelsUnlocked?.Count > 0);
    }

    /// <summary>
    /// Produces multi-line text with the episode totals, followed by one block per round separated
    /// by blank lines.
    /// </summary>
    public static string ToHumanFriendlyString(this CompletedEpisodeDto completedEpisodeDto)
    {
        var sb = new StringBuilder();

        sb.AppendLine("== [CompletedEpisodeDto] ==");
        sb.AppendLine($"> Kudos: {completedEpisodeDto.GetKudosEarnedQuantity()}");
        sb.AppendLine($"> Fame: {completedEpisodeDto.GetFameEarnedQuantity()}");
        sb.AppendLine($"> Crowns: {completedEpisodeDto.CrownsEarned.GetItemAddedQuantity()}");
        sb.AppendLine($"> CurrentCrownShards: {completedEpisodeDto.CurrentCrownShards}");

        foreach (var round in completedEpisodeDto.Rounds)
        {
            sb.AppendLine();
            sb.AppendLine(round.ToHumanFriendlyString());
        }

        return sb.ToString();
    }

    /// <summary>
    /// The position and team score lines appear only when those values are present. The other lines
    /// are always written.
    /// </summary>
    public static string ToHumanFriendlyString(this CompletedRoundDto round)
    {
        var sb = new StringBuilder();

        sb.AppendLine($"[Round {round.RoundIndex} | {round.LevelId}]");

        sb.AppendLine($"> Qualified: {round.Qualified}");
        if (round.Position != null)
        {
            sb.AppendLine($"> Position: {round.Position}");
        }
        if (round.TeamScore != null)
        {
            sb.AppendLine($"> Team Score: {round.TeamScore}");
        }

        sb.AppendLine($"> Kudos: {round.KudosEarned.GetItemAddedQuantity()}");
        sb.AppendLine($"> Fame: {round.FameEarned.GetItemAddedQuantity()}");

        sb.AppendLine($"> Bonus Tier: {round.BonusTierIndex}");
        sb.AppendLine($"> Bonus Kudos: {round.BonusKudos.GetItemAddedQuantity()}");
        sb.AppendLine($"> Bonus Fame: {round.BonusFameEarned.GetItemAddedQuantity()}");

        sb.AppendLine($"> BadgeId: {round.BadgeId}");

        return sb.ToString();
    }
}

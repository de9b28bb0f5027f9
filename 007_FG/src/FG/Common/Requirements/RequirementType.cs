/*
 * Requirement kinds with lower-case names, from player_lvl (0) to crowns_lifetime (9).
 */
namespace FG.Common.Requirements
{
    public enum RequirementType
    {
        player_lvl,
        region,
        country,
        requirement,
        platform,
        days_installed,
        matches_played,
        bought_smth,
        crowns,
        crowns_lifetime
    }
}

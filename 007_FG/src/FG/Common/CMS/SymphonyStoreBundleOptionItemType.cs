/*
 * Store bundle item categories that Newtonsoft converts to and from JSON strings. Each member with
 * an EnumMember attribute uses that snake_case value in JSON instead of its C# name, for example
 * CostumesLower as "costumes_lower". Renaming such a member leaves the JSON unchanged, but editing
 * its Value string changes what is read and written.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace FG.Common.CMS
{
    /// <summary>
    /// StringEnumConverter makes Json.NET write and parse names rather than the underlying
    /// integers, so reordering members does not change the stored JSON text.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum SymphonyStoreBundleOptionItemType
    {
        [EnumMember(Value = "none")]                               None,
        [EnumMember(Value = "costumes_lower")]                     CostumesLower,
        [EnumMember(Value = "costumes_upper")]                     CostumesUpper,
        [EnumMember(Value = "costumes_monolithic")]                CostumesMonolithic,
        [EnumMember(Value = "costumes_faceplates")]                CostumesFaceplates,
        [EnumMember(Value = "costumes_colour_schemes")]            CostumesColourSchemes,
        [EnumMember(Value = "costumes_patterns")]                  CostumesPatterns,
        [EnumMember(Value = "cosmetics_emotes")]                   CosmeticsEmotes,
        [EnumMember(Value = "cosmetics_punchlines")]               CosmeticsPunchlines,
        [EnumMember(Value = "cosmetics_nicknames")]                CosmeticsNicknames,
        [EnumMember(Value = "cosmetics_nameplates")]               CosmeticsNameplates,
        [EnumMember(Value = "cosmetics_plinths")]                  CosmeticsPlinths,
        [EnumMember(Value = "currencies")]                         Currencies,
        [EnumMember(Value = "season_passes")]                      SeasonPass,
        [EnumMember(Value = "fame_tier_skip")]                     TierSkip,
        /// <summary>
        /// Randomizer, BoostBundle and Conversion have no EnumMember value, so the converter uses
        /// their C# names directly (for example "BoostBundle"), and renaming them changes their
        /// JSON form.
        /// </summary>
        Randomizer,
        BoostBundle,
        Conversion
    }
}

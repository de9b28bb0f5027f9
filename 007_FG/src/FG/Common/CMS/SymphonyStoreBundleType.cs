/*
 * Bundle kinds that convert to and from JSON as the snake_case strings in their EnumMember values,
 * for example SeasonPass as "season_pass".
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace FG.Common.CMS
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum SymphonyStoreBundleType
    {
        [EnumMember(Value = "default")]     Default,
        [EnumMember(Value = "discount")]    Discount,
        [EnumMember(Value = "season_pass")] SeasonPass,
        [EnumMember(Value = "costume_set")] CostumeSet
    }
}

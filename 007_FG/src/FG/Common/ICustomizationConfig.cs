/*
 * Read-only view of customisation content: getter-only members giving one list per cosmetic
 * category, plus a nicknames asset and a list of nickname strings.
 */
using System.Collections.Generic;

namespace FG.Common
{
    public interface ICustomizationConfig
    {
        List<CostumeOption> BottomCostumes { get; }
        List<CostumeOption> TopCostumes { get; }
        List<ColourOption> ColourOptions { get; }
        List<SkinPatternOption> PatternOptions { get; }
        List<EmotesOption> EmoteOptions { get; }
        List<FaceplateOption> FaceplateOptions { get; }
        List<VictoryOption> VictoryOptions { get; }
        List<NameplateOption> NameplateOptions { get; }
        FG.Common.Definition.NicknamesSO NicknamesSO { get; }
        List<string> NicknameOptions { get; }
    }
}

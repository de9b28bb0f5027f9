/*
 * Declares the "levels_variation_difficulties" group with no fields of its own; weightings and
 * adjustments refer to its entries.
 */
using System;
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;

namespace FG.Common.CMS
{
    public class LevelVariationDifficultyData : Dictionary<string, LevelVariationDifficultySchema> { }
    
    [CMSGroup("levels_variation_difficulties", false)]
    [Serializable]
    public class LevelVariationDifficultySchema : CMSDataGroup{ }
}

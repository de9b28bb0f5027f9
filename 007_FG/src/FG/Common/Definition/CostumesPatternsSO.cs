/*
 * ScriptableObject holding the CustomiserPatternsData passed to Init; Patterns is null until Init
 * runs and can be assigned only here.
 */
using FG.Common.CMS;
using UnityEngine;

namespace FG.Common.Definition
{
    [CreateAssetMenu(menuName = "CMSSO/PatternSO")]
    public class CostumesPatternsSO : ScriptableObject
    {
        public CustomiserPatternsData Patterns { get; private set; }

        public void Init(CustomiserPatternsData patterns)
        {
            Patterns = patterns;
        }
    }
}

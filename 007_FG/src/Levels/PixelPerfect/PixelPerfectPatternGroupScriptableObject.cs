/*
 * Holds the pattern assets for one squad config and groups them by difficulty for the manager's
 * pattern picking.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Levels.PixelPerfect
{
    [CreateAssetMenu(fileName = "PixelPerfectPatternSO", menuName = "Scriptable Objects/Levels/Pixel Perfect/Pattern Group")]
    public class PixelPerfectPatternGroupScriptableObject : ScriptableObject
    {
        public List<PixelPerfectPatternScriptableObject> Patterns = new List<PixelPerfectPatternScriptableObject>();

        /// <summary>
        /// Builds a fresh dictionary on each call, adding patterns in list order. A difficulty gets
        /// a key only if at least one pattern has it, so unused difficulties are absent rather than
        /// mapped to an empty list.
        /// </summary>
        public Dictionary<Difficulty, List<PixelPerfectPatternScriptableObject>> GeneratePatternsByDifficultyDict()
        {
            Dictionary<Difficulty, List<PixelPerfectPatternScriptableObject>> dict = new Dictionary<Difficulty, List<PixelPerfectPatternScriptableObject>>();

            for (int i = 0; i < Patterns.Count; i++)
            {
                if (dict.TryGetValue(Patterns[i].Difficulty, out List<PixelPerfectPatternScriptableObject> list))
                {
                    list.Add(Patterns[i]);
                }
                else
                {
                    dict.Add(Patterns[i].Difficulty, new List<PixelPerfectPatternScriptableObject>() { Patterns[i] });
                }
            }

            return dict;
        }
    }
}

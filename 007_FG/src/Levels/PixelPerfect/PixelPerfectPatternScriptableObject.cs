/*
 * Describes one target pattern: its difficulty, its grid size and the bit string holding its
 * pixels, which the manager copies into the boards' pattern list.
 */
using FG.Common;
using UnityEngine;

namespace Levels.PixelPerfect
{
    [CreateAssetMenu(fileName = "PixelPerfectPatternSO", menuName = "Scriptable Objects/Levels/Pixel Perfect/Pattern")]
    public class PixelPerfectPatternScriptableObject : ScriptableObject, IPropertyChangedCallback
    {
        [HideInInspector] public BitString PatternID;

        public Difficulty Difficulty;
        [OnValueChanged, Min(0)]
        public int Width = 7;
        [OnValueChanged, Min(0)]
        public int Height = 7;

        public int NumPixels { get => Width * Height;  }

        #region IPropertyChangedCallback

        /// <summary>
        /// Replaces PatternID with a new bit string of NumPixels bits, 49 for the default 7 by 7
        /// grid.
        /// </summary>
        public void OnPropertyChanged()
        {
            PatternID = new BitString(NumPixels);
        }

        #endregion

        /// <summary>
        /// Rebuilds only when the stored size differs from what NumPixels needs, so a pattern whose
        /// storage still fits is kept.
        /// </summary>
        public void CheckDimensions()
        {
            if (PatternID.NumLongs != BitString.NumLongsRequiredForBits(NumPixels))
                PatternID = new BitString(NumPixels);
        }
    }
}

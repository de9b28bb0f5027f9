/*
 * Prices a wheel maze placeable from two independent choices, its size and its pattern. The
 * parameter responder interfaces deliver those choices through SetSize and SetPattern, which only
 * store the enum value. Nothing is cached, so each GetCost call picks the modifier for the current
 * size and the current pattern, applies each one to BaseCost and adds the two results.
 */
using System;
using UnityEngine;

namespace FG.Common {
    public class LevelEditorCostOverrideWheelMaze : LevelEditorCostOverride,
        IParameterWMSizeResponder, IParameterWMPatternResponder {
        [SerializeField] private WMSize _wmSize = WMSize.Small;
        [SerializeField] private WMPattern _wmPattern = WMPattern.Hexagon;

        [Header("Size Modifiers")]
        [SerializeField] private CostModifier _smallSizeModifier;
        [SerializeField] private CostModifier _mediumSizeModifier;
        [SerializeField] private CostModifier _largeSizeModifier;

        [Header("Pattern Modifiers")]
        [SerializeField] private CostModifier _hexagonPatternModifier;
        [SerializeField] private CostModifier _hourglassPatternModifier;
        [SerializeField] private CostModifier _trianglePatternModifier;
        [SerializeField] private CostModifier _rhomboidPatternModifier;
        [SerializeField] private CostModifier _chevronPatternModifier;
        [SerializeField] private CostModifier _diamondPatternModifier;

        public void SetSize(WMSize value) => _wmSize = value;
        public void SetPattern(WMPattern value) => _wmPattern = value;

        /// <summary>
        /// Any value without an arm throws ArgumentOutOfRangeException, which propagates out of
        /// GetCost. A new WMSize or WMPattern member needs its own arm and its own modifier field.
        /// </summary>
        private CostModifier SizeModifier => _wmSize switch {
            WMSize.Small => _smallSizeModifier,
            WMSize.Medium => _mediumSizeModifier,
            WMSize.Large => _largeSizeModifier,
            _ => throw new ArgumentOutOfRangeException()
        };

        private CostModifier PatternModifier => _wmPattern switch {
            WMPattern.Hexagon => _hexagonPatternModifier,
            WMPattern.Hourglass => _hourglassPatternModifier,
            WMPattern.Triangle => _trianglePatternModifier,
            WMPattern.Rhomboid => _rhomboidPatternModifier,
            WMPattern.Chevron => _chevronPatternModifier,
            WMPattern.Diamond => _diamondPatternModifier,
            _ => throw new ArgumentOutOfRangeException()
        };

        /// <summary>
        /// A modifier left unassigned adds 0 rather than failing. Both modifiers start from
        /// BaseCost and are not chained: if the size modifier turns BaseCost into 10 and the
        /// pattern modifier turns it into 5, GetCost returns 15.
        /// </summary>
        private int SizeCost => SizeModifier?.ApplyCostModifier(BaseCost) ?? 0;
        private int PatternCost => PatternModifier?.ApplyCostModifier(BaseCost) ?? 0;

        public override int GetCost(bool nextCost = false) {
            return SizeCost + PatternCost;
        }

        /// <summary>
        /// Both return true whatever the current size or pattern.
        /// </summary>
        public bool OverridePatternCost() { return true; }
        public bool OverrideSizeCost() { return true; }
    }
}

/*
 * Wraps the option sets held by LevelEditorOptionsSingleton in small adapters behind two
 * interfaces, choice and slider, so callers step, read and display any option without knowing the
 * set's type. GetParsedData fetches the singleton on each call and returns a new adapter that
 * holds a reference to the live set. Stepping or sliding through an adapter therefore changes the
 * singleton's data directly. Sliders found by key may be absent and then give null. The
 * qualifying-percentage slider also carries text overrides for its end values.
 */
using System;
using System.Collections.Generic;
using MIVAREX.Utility;

namespace LevelOptionsDataParsers
{
    /// <summary>
    /// Hands the rulebook UI and the level tags one parser per option set. Each parser reads and steps the matching
    /// set held by LevelEditorOptionsSingleton, and gives its current value as the string the UI and the tags show.
    /// </summary>
    public static class LevelEditorOptionsDataParserGatherer
    {
        public enum OptionSetParserType
        {
            /// <summary>
            /// None has no case of its own and falls to the default branch, which returns null.
            /// </summary>
            None,
            MaxCapacityData,
            NoOfWinnersData,
            EliminationPercentageData,
            TimeLimitData,
            QualifyingPercentageData,
        }

        public interface ILevelEditorOptionsChoiceSetParser
        {
            string GetCurrentValue { get; }
            bool IsAvailable { get; }
            void IncrementOptionIndex();
            void DecrementOptionIndex();
        }

        /// <summary>
        /// A slider parser is also a choice parser, so code that only steps and reads values
        /// accepts either kind.
        /// </summary>
        public interface ILevelEditorOptionsSliderSetParser : ILevelEditorOptionsChoiceSetParser
        {
            float SliderValue { get; set; }
            float SoftLockSliderPercent { get; }
            // Value -> (localise?, text) shown instead of the plain number.
            Dictionary<int, Tuple<bool, string>> OverrideUIValues { get; }
        }

        private class SliderSetParser : ILevelEditorOptionsSliderSetParser
        {
            private readonly LevelEditorOptionsSliderSet _set;

            public SliderSetParser(LevelEditorOptionsSliderSet set, Dictionary<int, Tuple<bool, string>> overrides = null)
            {
                _set = set;
                // A null overrides argument becomes an empty dictionary, so OverrideUIValues is
                // never null.
                OverrideUIValues = overrides ?? new Dictionary<int, Tuple<bool, string>>();
            }

            public string GetCurrentValue => _set.FormatCurrentValueAsString();
            public bool IsAvailable => _set.IsAvailable;
            public void IncrementOptionIndex() => _set.IncrementPosition();
            public void DecrementOptionIndex() => _set.DecrementPosition();

            public float SliderValue
            {
                // Reads and writes go through the set's position, so assigning SliderValue moves
                // the option itself.
                get => _set.GetValueForSliderFromPosition;
                set => _set.SetPositionFromSliderValue(value);
            }

            public float SoftLockSliderPercent => _set.SoftLockSliderPercent;
            public Dictionary<int, Tuple<bool, string>> OverrideUIValues { get; }
        }

        private class ArraySetParser<T> : ILevelEditorOptionsChoiceSetParser where T : struct
        {
            private readonly LevelEditorOptionsArraySet<T> _set;

            public ArraySetParser(LevelEditorOptionsArraySet<T> set)
            {
                _set = set;
            }

            public string GetCurrentValue => _set.FormatCurrentValueAsString();
            /// <summary>
            /// An array set counts as available only when it also holds values, while a slider set
            /// checks IsAvailable alone.
            /// </summary>
            public bool IsAvailable => _set.IsAvailable && _set.HasValues;
            public void IncrementOptionIndex() => _set.IncrementPosition();
            public void DecrementOptionIndex() => _set.DecrementPosition();
        }

        /// <summary>
        /// The parser for the option set, or null when the set is not there (a CMS slider that was not sent).
        /// </summary>
        public static ILevelEditorOptionsChoiceSetParser GetParsedData(OptionSetParserType type)
        {
            // The singleton is fetched on every call, so each adapter wraps whatever sets it holds
            // at that moment.
            LevelEditorOptionsSingleton options = Singleton<LevelEditorOptionsSingleton>.Instance;
            switch (type)
            {
                case OptionSetParserType.MaxCapacityData:
                    // Max capacity and winner count always give a parser; only the keyed sliders
                    // below can be missing.
                    return new SliderSetParser(options.maxCapacityNew);
                case OptionSetParserType.NoOfWinnersData:
                    return new SliderSetParser(options.noWinnersNew);
                case OptionSetParserType.EliminationPercentageData:
                    return new ArraySetParser<LevelEditorOptionsSingleton.PercentageValues>(options.eliminationPercentageNew);
                case OptionSetParserType.TimeLimitData:
                    // A missing key gives null instead of a parser.
                    return options.TryGetSlider("time_limit_seconds", out LevelEditorOptionsSliderSet timeSlider)
                        ? new SliderSetParser(timeSlider)
                        : null;
                case OptionSetParserType.QualifyingPercentageData:
                    if (!options.TryGetSlider("qualification_percentage", out LevelEditorOptionsSliderSet qualSlider))
                    {
                        return null;
                    }
                    // The lowest percentage lets one player through and the highest lets everyone through.
                    var overrides = new Dictionary<int, Tuple<bool, string>>();
                    // Each end gets an override only if that limit is set; limits of 10 and 100
                    // would show the one-winner key at 10 and the all-winners key at 100 instead
                    // of the numbers.
                    if (qualSlider.lowerLimit.HasValue)
                    {
                        // The true flag marks the text as a localisation key.
                        overrides[qualSlider.lowerLimit.Value] = Tuple.Create(true, LevelEditorOptionsSingleton.OneWinnerLocalisationKey);
                    }
                    if (qualSlider.upperLimit.HasValue)
                    {
                        overrides[qualSlider.upperLimit.Value] = Tuple.Create(true, LevelEditorOptionsSingleton.AllWinnersLocalisationKey);
                    }
                    return new SliderSetParser(qualSlider, overrides);
                default:
                    return null;
            }
        }
    }
}

/*
 * Holds the level editor's option state in one Unity singleton. LevelEditorBaseSet keeps a
 * nullable position into a set of values, plus optional upper, lower and default values.
 * LevelEditorOptionsArraySet backs that position with an array and wraps around when the position
 * is stepped. The singleton owns one such set per rulebook option and exposes int and float
 * properties that go through the legacy get and set methods, where the sentinel -1 (UnsetValue)
 * means no selection. Named sliders are built once from CMS creative editor values by
 * SetRulebookUIFieldsFromCMS, which must run before TryGetSlider, LoadOptionsFromMetadata or the
 * time-limit and qualification getters can find them.
 */
using System.Collections.Generic;
using System.Linq;
using FG.Common;
using FG.Common.CMS;
using JetBrains.Annotations;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;
using UnityEngine.Serialization;
using static FG.Common.CMS.CreativeEditorValuesTypeSwitch;

/// <summary>
/// Base for an option whose selection is a nullable index into an ordered set of struct values. A
/// null index means nothing is selected. Derived classes supply the lookup, validity check,
/// formatting and stepping; this class adds the legacy value-based API on top.
/// </summary>
public abstract class LevelEditorBaseSet<T> where T : struct
{
    /// <summary>
    /// Text returned by FormatCurrentValueAsString when no position is selected.
    /// </summary>
    private const string _UnsetString = "Unset";
    /// <summary>
    /// A null T? and a null int? serve as the "unset" markers for values and positions throughout
    /// the class.
    /// </summary>
    protected static readonly T? _unsetValue = null;
    protected static readonly int? _unsetPosition = null;

    protected const string _ObsoleteGetter =
        "Temporarily providing a get so as to maintain compatibility with the old method. There should be no new calls to this.";

    protected const string _ObsoleteSetter =
        "Temporarily providing a set so as to maintain compatibility with the old method. There should be no new calls to this.";

    private int? _currentPosition;

    /// <summary>
    /// Guards the abstract lookup, so an invalid position yields the unset value instead of
    /// reaching GetValueAtPosition.
    /// </summary>
    private T? BaseGetValueAtPosition(int position) => IsPositionValid(position) ? GetValueAtPosition(position) : _unsetValue;

    //  Works with the old naming of the function.
    public int GetCurrentValue()
    {
        // Returns the selected index, not the value at it. Reading Value on a null int? throws
        // InvalidOperationException, so callers must first know a position is set.
        return CurrentPosition.Value;
    }

    public void ResetValue()
    {
        // Clears the selection back to null. The limits and the default value are left as they
        // are.
        CurrentPosition = _unsetPosition;
    }

    // Works with the old naming of the function.
    protected T? CurrentValue => CurrentPosition.HasValue ? BaseGetValueAtPosition(CurrentPosition.Value) : _unsetValue;

    /// <summary>
    /// Implementations may return null even for a valid position. The array set does so when no
    /// position is currently selected.
    /// </summary>
    protected abstract T? GetValueAtPosition(int position);
    protected abstract bool IsPositionValid(int position);

    /// <summary>
    /// Null is always accepted and clears the selection; a non-null value is stored as given.
    /// </summary>
    protected int? CurrentPosition
    {
        get => _currentPosition;
        set
        {
            if (value != null && !IsPositionValid(value.Value))
            {
            }

            _currentPosition = value;
        }
    }

    /// <summary>
    /// Falls back to the "Unset" text when nothing is selected. Otherwise it formats the selected
    /// entry, using func when given.
    /// </summary>
    public string FormatCurrentValueAsString(System.Func<T, string> func = null)
        => CurrentPosition.HasValue ? FormatValueAtPositionAsString(CurrentPosition.Value, func) : _UnsetString;

    /// <summary>
    /// Unlike the current-value variant, an invalid position throws IndexOutOfRangeException
    /// instead of returning placeholder text.
    /// </summary>
    public string FormatValueAtPositionAsString(int position, System.Func<T, string> func = null) =>
        IsPositionValid(position) ? FormatValueAtPositionAsStringInternal(position, func) : throw new System.IndexOutOfRangeException();

    protected abstract string FormatValueAtPositionAsStringInternal(int position, System.Func<T, string> func = null);

    /// <summary>
    /// Increment and Decrement step by one through ShiftPosition; each subclass decides what
    /// happens at the ends.
    /// </summary>
    public abstract void IncrementPosition();

    public abstract void DecrementPosition();

    protected abstract void ShiftPosition(int i);

    //	Works with the old method of getting.
    [System.Obsolete(_ObsoleteGetter)]
    public T LegacyGetCurrentValue(T unsetValue) => CurrentValue ?? unsetValue;

    //	Works with the old method of setting.
    [System.Obsolete(_ObsoleteSetter)]
    public void LegacySetCurrentValue(T newValue, T unsetValue)
    {
        // Setting the value that is already selected is a no-op. Equals here compares the struct
        // with the boxed T?; when nothing is selected that box is null, so the check never
        // matches.
        if (newValue.Equals(CurrentValue))
        {
            return;
        }

        // The caller's sentinel clears the selection. For example, CurrentNoOfWinners = -1 with
        // UnsetValue -1 sets CurrentPosition to null.
        if (newValue.Equals(unsetValue))
        {
            CurrentPosition = null;
        }
        else
        {
            // Check position - might be null?
            var position = LegacyGetPositionFromValue(newValue);

            // A value that is neither the sentinel nor present in the set is rejected with an
            // exception, and the selection is left unchanged.
            if (position == null)
            {
                throw new System.ArgumentOutOfRangeException($"Data set does not have a value {newValue}");
            }

            // Stores the found index. For example, with options [{Slow,1},{Fast,2}] and a speed of
            // 2, LegacyGetPositionFromValue returns 1, so CurrentPosition becomes 1.
            CurrentPosition = position.Value;
        }
    }

    //  Works with the old method.
    [System.Obsolete(_ObsoleteSetter)]
    protected void LegacySetValue<TType>(ref TType? currentValue, TType newValue, TType unsetValue) where TType : struct
    {
        // Shared by the limit and default setters: the field is passed by ref, so the same rules
        // apply to each. An equal value returns early and the sentinel becomes null.
        if (newValue.Equals(currentValue))
        {
            return;
        }

        // Any value other than the sentinel is stored as is, with no check against the set or the
        // limits.
        currentValue = newValue.Equals(unsetValue) ? null : newValue;
    }

    [System.Obsolete(_ObsoleteSetter)]
    public void LegacySetUpperLimit(T newValue, T unsetValue)
    {
        LegacySetValue(ref upperLimit, newValue, unsetValue);
    }

    [System.Obsolete(_ObsoleteGetter)]
    public T LegacyGetLowerLimit(T unsetValue) => lowerLimit ?? unsetValue;

    [System.Obsolete(_ObsoleteSetter)]
    public void LegacySetLowerLimit(T newValue, T unsetValue)
    {
        LegacySetValue(ref lowerLimit, newValue, unsetValue);
    }

    [System.Obsolete(_ObsoleteSetter)]
    public void LegacySetDefaultValue(T newValue, T unsetValue)
    {
        LegacySetValue(ref defaultValue, newValue, unsetValue);
    }

    [System.Obsolete(_ObsoleteGetter)] public T LegacyGetUpperLimit(T unsetValue) => upperLimit ?? unsetValue;

    /// <summary>
    /// Maps a value back to its index for LegacySetCurrentValue. Null means the value is not in the
    /// set.
    /// </summary>
    protected abstract int? LegacyGetPositionFromValue(T newValue);

    /// <summary>
    /// Optional bounds and default. They start unset and are written only through the legacy
    /// setters or directly, since the fields are public.
    /// </summary>
    public T? upperLimit = _unsetValue;
    public T? lowerLimit = _unsetValue;
    public T? defaultValue = _unsetValue;

    public bool IsAvailable { get; set; } = true;
}

/// <summary>
/// Option set backed by an array assigned through Options. The position indexes that array and
/// wraps at both ends when stepped.
/// </summary>
public class LevelEditorOptionsArraySet<T> : LevelEditorBaseSet<T> where T : struct
{
    /// <summary>
    /// The array is write-only from outside. Reads go through LegacyGetOptions or through the
    /// indexed lookups below.
    /// </summary>
    public T[] Options { private get; set; }

    public bool HasValues => !Options.IsNullOrEmpty();

    private int LastIndex => Options.Length - 1;

    /// <summary>
    /// A valid position is non-negative and at most the last index of Options.
    /// </summary>
    protected override bool IsPositionValid(int position) => position >= 0 && (LastIndex == -1 || position <= LastIndex);

    protected override string FormatValueAtPositionAsStringInternal(int position, System.Func<T, string> func = null)
    {
        return func != null ? func(Options[position]) : Options[position].ToString();
    }

    public override void IncrementPosition() => ShiftPosition(1);
    public override void DecrementPosition() => ShiftPosition(-1);

    /// <summary>
    /// Stepping requires a selection: with no position set it throws instead of picking a start
    /// point.
    /// </summary>
    protected override void ShiftPosition(int i)
    {
        if (CurrentPosition == null)
        {
            throw new System.Exception("Cannot shift position as position is not currently set");
        }

        var newPosition = CurrentPosition.Value + i;

        // Stepping below zero wraps to the last entry. For example, with 3 options and position 0,
        // DecrementPosition moves to 2.
        if (newPosition < 0)
        {
            CurrentPosition = LastIndex;
        }
        else
        {
            // Stepping past the end wraps to the first entry. For example, with 3 options and
            // position 2, IncrementPosition gives 3, which is beyond LastIndex 2, so the position
            // becomes 0. The wrap resets to 0 instead of taking a modulo.
            CurrentPosition = newPosition <= LastIndex ? newPosition : 0;
        }
    }

    protected override T? GetValueAtPosition(int position)
    {
        // Returns the unset value whenever nothing is selected, even for an in-range position, and
        // also when the position is past the array.
        return CurrentPosition != null && position < Options.Length ? Options[position] : _unsetValue;
    }

    // Part of work to reduce using statics in the level editor.
    [JetBrains.Annotations.NotNull] public System.Func<T, T, bool> LegacyValueEqualityMethod { private get; set; }

    //	Handles the legacy case.
    protected override int? LegacyGetPositionFromValue(T newValue)
    {
        // Uses LegacyValueEqualityMethod when set, otherwise the element type's Equals, and a value
        // that is not found maps to null.
        var position = LegacyValueEqualityMethod != null
            ? System.Array.FindIndex(Options, option => LegacyValueEqualityMethod(option, newValue))
            : System.Array.IndexOf(Options, newValue);
        return position < 0 ? (int?) null : position;
    }

    /// <summary>
    /// Exposes the array itself, as the singleton's SlimeSpeedOptions-style getters do.
    /// </summary>
    [System.Obsolete(_ObsoleteGetter)] public T[] LegacyGetOptions => Options;
}

/// <summary>
/// Unity singleton holding every level editor option and session detail. The legacy int and float
/// properties convert to and from the option sets using UnsetValue as the sentinel.
/// </summary>
public class LevelEditorOptionsSingleton : Singleton<LevelEditorOptionsSingleton>
{
    /// <summary>
    /// Sentinel passed to every legacy getter and setter. A getter returns it when nothing is
    /// selected, and a setter given it clears the selection.
    /// </summary>
    public const int UnsetValue = -1;

    [FormerlySerializedAs("_gameMode")] [SerializeField]
    private string gameModeID;

    [SerializeField] [FormerlySerializedAs("_theme")]
    private string themeID;

    public const string OneWinnerLocalisationKey = "wle_qual_percent_one";
    public const string AllWinnersLocalisationKey = "wle_qual_percent_all";

    [CanBeNull] public GetLevelsResponse levelsResponse = null;

    private string _currentTodValue = null;

    protected override void OnDestroy()
    {
    }

    #region Useful Setting structs

    [System.Serializable]
    public struct SlimeSpeed
    {
        [FormerlySerializedAs("_label")] public string Label;
        [FormerlySerializedAs("_speedValue")] public float SpeedValue;

        /// <summary>
        /// Matches two speeds when their difference is below float.Epsilon, the smallest positive
        /// float, which in practice means equal values. Labels are ignored, so a bare
        /// (SlimeSpeed)2f still finds the labelled option with speed 2.
        /// </summary>
        public static bool CompareBySpeedValue(SlimeSpeed lhs, SlimeSpeed rhs)
        {
            return System.Math.Abs(lhs.SpeedValue - rhs.SpeedValue) <
                   float.Epsilon;
        }

        /// <summary>
        /// Builds a speed with a null Label. This lets float and int values, including UnsetValue,
        /// go through the struct-typed legacy API.
        /// </summary>
        public static explicit operator SlimeSpeed(float f) => new SlimeSpeed {SpeedValue = f};

        public static explicit operator SlimeSpeed(int i) => new SlimeSpeed {SpeedValue = i};

        public override string ToString()
        {
            return Label;
        }
    }

    [System.Serializable]
    public struct PercentageValues
    {
        [FormerlySerializedAs("_label")] public string Label;
        [FormerlySerializedAs("_value")] public float Value;
        [FormerlySerializedAs("_labelLocKey")] public string LabelLocKey;

        /// <summary>
        /// Compares only Value, the same way as the slime speed comparison, so the label and
        /// localisation key do not affect the lookup.
        /// </summary>
        public static bool CompareBySpeedValue(PercentageValues lhs, PercentageValues rhs)
        {
            return System.Math.Abs(lhs.Value - rhs.Value) <
                   float.Epsilon;
        }

        public static explicit operator PercentageValues(float f) => new PercentageValues {Value = f};

        public static explicit operator PercentageValues(int i) => new PercentageValues {Value = i};

        public override string ToString()
        {
            // Prefers the localisation key as the display text and falls back to the plain label
            // when the key is null or empty.
            return LabelLocKey.IsNullOrEmpty() ? Label : LabelLocKey;
        }
    }

    public enum Criteria
    {
        StartLine = 0,
        FinishLine = 1,
        PlacedObstacle = 2,
        HexSpawnPoints = 3
    }

    /// <summary>
    /// Sized from the highest Criteria member, so 3 + 1 = 4 entries, all false initially and
    /// indexed by casting a Criteria to int.
    /// </summary>
    public static bool[] CriteriaDefaults = new bool[(int) Criteria.HexSpawnPoints + 1];

    [System.Serializable]
    public struct SkyboxSetting
    {
        public string Label;
        public string SkyboxID;

        public SkyboxSetting(string name, string skyboxID)
        {
            Label = name;
            SkyboxID = skyboxID;
        }

        public override string ToString()
        {
            return Label;
        }

        public static bool CompareByID(SkyboxSetting lhs, SkyboxSetting rhs)
        {
            // Compares ids with string.CompareTo, which is culture-sensitive, and treats a result
            // of 0 as equal; the labels are ignored.
            return lhs.SkyboxID.CompareTo(rhs.SkyboxID) == 0; //0 is eq to
        }
    }

    #endregion

    #region CriteriaScaffolding

    [SerializeField] private StartModeType _startMode = StartModeType.NotSet;
    public readonly LevelEditorOptionsSliderSet noWinnersNew = new LevelEditorOptionsSliderSet();
    public readonly LevelEditorOptionsSliderSet maxCapacityNew = new LevelEditorOptionsSliderSet();
    public readonly LevelEditorOptionsSliderSet minCapacityNew = new LevelEditorOptionsSliderSet();

    /// <summary>
    /// Each array set is given the struct's own comparer, so value lookups match on the speed,
    /// percentage or skybox id rather than on every field.
    /// </summary>
    public readonly LevelEditorOptionsArraySet<SlimeSpeed> slimeSpeedOptionsNew = new LevelEditorOptionsArraySet<SlimeSpeed>
    {
        LegacyValueEqualityMethod = SlimeSpeed.CompareBySpeedValue
    };

    /// <summary>
    /// Has no equality method, so lookups fall back to Array.IndexOf with float equality.
    /// </summary>
    public readonly LevelEditorOptionsArraySet<float> slimeHeightPercentageOptionsNew = new LevelEditorOptionsArraySet<float>();

    private Criteria[] _completionCriteria = System.Array.Empty<Criteria>();

    public readonly LevelEditorOptionsArraySet<PercentageValues> eliminationPercentageNew = new LevelEditorOptionsArraySet<PercentageValues>
    {
        LegacyValueEqualityMethod = PercentageValues.CompareBySpeedValue
    };

    private string[] _todValues = System.Array.Empty<string>();
    public string[] TODOptions { get; set; } = System.Array.Empty<string>();

    public readonly LevelEditorOptionsArraySet<SkyboxSetting> skyboxOptionsNew = new LevelEditorOptionsArraySet<SkyboxSetting>
    {
        LegacyValueEqualityMethod = SkyboxSetting.CompareByID
    };

    public int CurrentNoOfWinners
    {
        // For example, with nothing selected this returns UnsetValue (-1). After
        // CurrentNoOfWinners = 5 it returns whatever value sits at the index found for 5.
        get => noWinnersNew.LegacyGetCurrentValue(UnsetValue);
        set => noWinnersNew.LegacySetCurrentValue(value, UnsetValue);
    }

    public int DefaultNoOfWinnerValue
    {
        get => noWinnersNew.defaultValue ?? UnsetValue;
        set => noWinnersNew.LegacySetDefaultValue(value, UnsetValue);
    }

    public int NoOfWinnersIncrementValue
    {
        get => noWinnersNew.IncrementAmount ?? UnsetValue;
        set => noWinnersNew.LegacySetIncreaseAmount(value, UnsetValue);
    }

    public int UpperNoOfWinnersValue
    {
        get => noWinnersNew.LegacyGetUpperLimit(UnsetValue);
        set => noWinnersNew.LegacySetUpperLimit(value, UnsetValue);
    }

    public int LowerNoOfWinnersValue
    {
        get => noWinnersNew.LegacyGetLowerLimit(UnsetValue);
        set => noWinnersNew.LegacySetLowerLimit(value, UnsetValue);
    }

    public int NoOfWinnersSoftLockValue
    {
        get => noWinnersNew.SoftLockSliderValue;
        set => noWinnersNew.SoftLockSliderValue = value;
    }

    public int CurrentMaxCapacityValue
    {
        get => maxCapacityNew.LegacyGetCurrentValue(UnsetValue);
        set => maxCapacityNew.LegacySetCurrentValue(value, UnsetValue);
    }

    public int DefaultMaxCapacityValue
    {
        get => maxCapacityNew.defaultValue ?? UnsetValue;
        set => maxCapacityNew.LegacySetDefaultValue(value, UnsetValue);
    }

    public int MaxCapacityIncrementValue
    {
        get => maxCapacityNew.IncrementAmount ?? UnsetValue;
        set => maxCapacityNew.LegacySetIncreaseAmount(value, UnsetValue);
    }

    public int UpperMaxCapacityValue
    {
        get => maxCapacityNew.LegacyGetUpperLimit(UnsetValue);
        set => maxCapacityNew.LegacySetUpperLimit(value, UnsetValue);
    }

    public int LowerMaxCapacityValue
    {
        get => maxCapacityNew.LegacyGetLowerLimit(UnsetValue);
        set => maxCapacityNew.LegacySetLowerLimit(value, UnsetValue);
    }

    public int MaxCapacitySoftLockValue
    {
        get => maxCapacityNew.SoftLockSliderValue;
        set => maxCapacityNew.SoftLockSliderValue = value;
    }

    public int CurrentMinCapacityValue
    {
        get => minCapacityNew.LegacyGetCurrentValue(UnsetValue);
        set => minCapacityNew.LegacySetCurrentValue(value, UnsetValue);
    }

    public int DefaultMinCapacityValue
    {
        get => minCapacityNew.defaultValue ?? UnsetValue;
        set => minCapacityNew.LegacySetDefaultValue(value, UnsetValue);
    }

    public int MinCapacityIncrementValue
    {
        get => minCapacityNew.IncrementAmount ?? UnsetValue;
        set => minCapacityNew.LegacySetIncreaseAmount(value, UnsetValue);
    }

    public int UpperMinCapacityValue
    {
        get => minCapacityNew.LegacyGetUpperLimit(UnsetValue);
        set => minCapacityNew.LegacySetUpperLimit(value, UnsetValue);
    }

    public int LowerMinCapacityValue
    {
        get => minCapacityNew.LegacyGetLowerLimit(UnsetValue);
        set => minCapacityNew.LegacySetLowerLimit(value, UnsetValue);
    }

    public float CurrentSlimeSpeedValue
    {
        // Casts the sentinel into a SlimeSpeed and reads SpeedValue back. With nothing selected,
        // the result is therefore -1f.
        get => slimeSpeedOptionsNew.LegacyGetCurrentValue((SlimeSpeed) UnsetValue).SpeedValue;
        set => slimeSpeedOptionsNew.LegacySetCurrentValue((SlimeSpeed) value, (SlimeSpeed) UnsetValue);
    }

    public float DefaultSlimeSpeedValue
    {
        set => slimeSpeedOptionsNew.LegacySetDefaultValue((SlimeSpeed) value, (SlimeSpeed) UnsetValue);
    }

    public SlimeSpeed[] SlimeSpeedOptions
    {
        get => slimeSpeedOptionsNew.LegacyGetOptions;
        set => slimeSpeedOptionsNew.Options = value;
    }

    public float CurrentSlimeHeightPercentage
    {
        get => slimeHeightPercentageOptionsNew.LegacyGetCurrentValue(UnsetValue);
        set => slimeHeightPercentageOptionsNew.LegacySetCurrentValue(value, UnsetValue);
    }

    public int SlimeHeightMAX
    {
        // The float upper limit is truncated to int when read, and an int written to it is widened
        // to float. An unset limit reads as -1.
        get => (int) slimeHeightPercentageOptionsNew.LegacyGetUpperLimit(UnsetValue);
        set => slimeHeightPercentageOptionsNew.LegacySetUpperLimit(value, UnsetValue);
    }

    public int SlimeHeightMIN
    {
        get => (int) slimeHeightPercentageOptionsNew.LegacyGetLowerLimit(UnsetValue);
        set => slimeHeightPercentageOptionsNew.LegacySetLowerLimit(value, UnsetValue);
    }

    public float DefaultSlimeHeightPercentage
    {
        set => slimeHeightPercentageOptionsNew.LegacySetDefaultValue(value, UnsetValue);
    }

    public float[] SlimeHeightPercentageOptions
    {
        get => slimeHeightPercentageOptionsNew.LegacyGetOptions;
        set => slimeHeightPercentageOptionsNew.Options = value;
    }

    public float CurrentEliminationValue
    {
        // Same pattern as slime speed: with no selection the result is -1f from the cast sentinel.
        get => eliminationPercentageNew.LegacyGetCurrentValue((PercentageValues) UnsetValue).Value;
        set => eliminationPercentageNew.LegacySetCurrentValue((PercentageValues) value, (PercentageValues) UnsetValue);
    }

    public float DefaultEliminationPercentage
    {
        set => eliminationPercentageNew.LegacySetDefaultValue((PercentageValues) value, (PercentageValues) UnsetValue);
    }

    public PercentageValues[] EliminationPercentageOptions
    {
        get => eliminationPercentageNew.LegacyGetOptions;
        set => eliminationPercentageNew.Options = value;
    }

    public string CurrentTODValue { get; set; }

    public int CurrentTotalRounds { get; set; } = UnsetValue;

    public int[] TotalRounds { get; set; } = System.Array.Empty<int>();

    public Criteria[] CompletionCriteria { get; set; } = System.Array.Empty<Criteria>();

    public SkyboxSetting CurrentSkyboxOption
    {
        // The sentinel here is default(SkyboxSetting), whose Label and SkyboxID are both null.
        // Setting that value clears the selection, and reading with no selection returns it.
        get => skyboxOptionsNew.LegacyGetCurrentValue(default);
        set => skyboxOptionsNew.LegacySetCurrentValue(value, default);
    }

    #endregion

    public bool ShowSplashScreenAtMainMenu { get; set; } = true;

    public float StartFloorSpawnHeight { get; set; }

    [System.Obsolete("No longer used, this needs removing. Slime height and Slime Speed replace it.")]
    public bool SlimeMovement { get; set; }

    public bool SlimePresent { get; set; }

    public bool FogPresent { get; set; }

    public string LevelDescription { get; set; } = string.Empty;

    public StartModeType StartMode
    {
        get => _startMode;
        set => _startMode = value;
    }

    public string GameModeID
    {
        get => gameModeID;
        set => gameModeID = value;
    }

    public string ThemeID
    {
        get => themeID;
        set => themeID = value;
    }

    public LevelEditorLaunchContext LaunchContext { get; set; } = LevelEditorLaunchContext.NotSet;

    public bool LevelPublished { get; set; }

    public bool TestModeCompleted { get; set; }

    public bool LevelHasStartLine { get; set; }
    public bool LevelHasFinishLine { get; set; }
    public bool LevelHasSpawnPoints { get; set; }

    public string BuildSessionId { get; set; }
    public string FirstBuildSessionId { get; set; }

    // Replicating a range of timestamps-related params of a level that was saved / published earlier (if any).
    public ulong LevelCreationTimestamp { get; set; }
    public ulong LevelSavedAtTimestamp { get; set; }
    public ulong LevelLastModifiedAtTimestamp { get; set; }
    public ulong LevelPublishedAtTimestamp { get; set; }

    public bool LevelNameIsCustom { get; set; }
    public bool LevelDescriptionIsCustom { get; set; }

    public enum StartModeType
    {
        NotSet = 0,
        Create,
        Load,
        Discover,
        MainMenu,
        LevelEditor,
        LevelEditorFromLevelSelect
    }

    public enum LevelEditorLaunchContext
    {
        NotSet = 0,
        StartCleanLevel,
        LoadLocalLevel,
        ReturnSuccess,
        ReturnLoadFailure,
        StartingLevelBrowser,
        RestoreAutosave,
        Unplayable,
        UnPublishable
    }

    /// <summary>
    /// Maps a CMS key to a boxed option object and its runtime type. TryGet hands an entry out only
    /// when the type asked for is exactly the stored type.
    /// </summary>
    private readonly Dictionary<string, System.Tuple<object, System.Type>> _options = new Dictionary<string, System.Tuple<object, System.Type>>();

    //The slider is not an explicited description name since many options may share the same low level UI element.
    public void ClearGameModeRulebookValues()
    {
        // Clears the per-rulebook selections, with elimination going through its legacy setter:
        // the cast -1 equals the cast sentinel, so its position becomes null. The total rounds
        // count is set back to UnsetValue.
        minCapacityNew.ResetValue();
        maxCapacityNew.ResetValue();
        CurrentEliminationValue = UnsetValue;
        slimeHeightPercentageOptionsNew.ResetValue();
        slimeSpeedOptionsNew.ResetValue();
        CurrentTotalRounds = UnsetValue;

        // Every entry is assumed to be a LevelEditorOptionsSliderSet, as
        // SetRulebookUIFieldsFromCMS stores. Null entries are logged and skipped rather than cast.
        foreach (var keyValuePair in _options)
        {
            if (keyValuePair.Value?.Item1 == null)
            {
                GDbg.DebugLogError("LevelEditorOptionsSingleton.ClearGameModeRulebookValues: Trying to clear a null value from _options variable?");
                continue;
            }

            var itemSlider = (LevelEditorOptionsSliderSet) keyValuePair.Value.Item1;
            itemSlider.ResetCurrentValue();
        }
    }


    public void GenerateBuildSessionID()
    {
        // Each call replaces the id with a new GUID string. FirstBuildSessionId is not touched
        // here.
        BuildSessionId = System.Guid.NewGuid().ToString();
        GDbg.DebugLog("Generated build session ID: " + BuildSessionId);
    }

    public void ClearSessionState()
    {
        // Resets timestamps to 0, session ids to null and the custom-name flags to false.
        // Selections, publish flags and mode fields are left unchanged.
        LevelSavedAtTimestamp = 0;
        LevelCreationTimestamp = 0;
        LevelPublishedAtTimestamp = 0;
        LevelLastModifiedAtTimestamp = 0;
        BuildSessionId = null;
        FirstBuildSessionId = null;
        LevelNameIsCustom = false;
        LevelDescriptionIsCustom = false;
    }

    public void SetRulebookUIFieldsFromCMS()
    {
        // Runs only while the map is empty, so later calls keep the existing sliders and their
        // current values instead of rebuilding them.
        if (_options.Count > 0)
            return;

        var editorValues = CMSLoader.Instance.CMSData.CreativeEditorValues;

        foreach (var creativeValue in editorValues)
        {
            // Only creative editor values of type Number become sliders; other types are skipped.
            if (creativeValue.Value.CreativeEditorValuesType.Type != CreativeEditorValuesType.Number)
            {
                continue;
            }

            var creativeEditorValues = editorValues[creativeValue.Key];
            // Each slider is created with UnsetValue and the CMS entry's values, then stored under
            // the same CMS key with its concrete type for TryGet.
            var betterslider = new LevelEditorOptionsSliderSet(UnsetValue, creativeEditorValues!);
            _options.Add(creativeValue.Key, new System.Tuple<object, System.Type>(betterslider, betterslider.GetType()));
        }
    }

    public bool TryGetSlider(string sliderKey, out LevelEditorOptionsSliderSet slider)
    {
        return TryGet(sliderKey, out slider);
    }

    public bool TryGet<T>(string key, out T value)
    {
        // On every failure path the out value stays default, which is null for reference types
        // such as the slider.
        value = default;

        System.Tuple<object, System.Type> tupleValue = null;

        if (_options.TryGetValue(key, out tupleValue))
        {
            // Exact type equality is required: asking for a base type or interface of the stored
            // object fails and logs an error.
            if (tupleValue.Item2 == typeof(T))
            {
                value = (T) tupleValue.Item1;
                return true;
            }

            GDbg.DebugLogError($"LevelEditorOptionsSingleton: You tried to get a {typeof(T)} that the UI class don't correspond {key}");
            return false;
        }

        // A key that is missing, for example before SetRulebookUIFieldsFromCMS has run, logs an
        // error and returns false.
        GDbg.DebugLogError($"LevelEditorOptionsSingleton: You cannot get a {typeof(T)} from this {key}");
        return false;
    }


    public void LoadOptionsFromMetadata(LevelVersionMetadataDto dto)
    {
        // Each value is applied only if its slider exists. A missing slider is skipped apart from
        // the error TryGet logs.
        if (TryGetSlider("time_limit_seconds", out var timeSlider))
        {
            timeSlider.Current = dto.TimeLimitSeconds;

            // A stored value below 1, such as 0 from metadata without a time limit, is reset on
            // the slider and a warning is logged.
            if (timeSlider.Current < 1)
            {
                timeSlider.ResetCurrentValue();
                GDbg.DebugLogWarning("Current has a <1 value.");
            }
        }

        if (TryGetSlider("qualification_percentage", out var qualSlider))
        {
            qualSlider.Current = dto.QualificationPercentage;

            if (qualSlider.Current < 1)
            {
                qualSlider.ResetCurrentValue();
                GDbg.DebugLogWarning("Current has a <1 value.");
            }
        }
    }

    //Time limit

    public float GetTimeLimitMinutes()
    {
        // Receives NaN when the slider is missing.
        float timeInSeconds = GetFloatCurrentValueFromSlider("time_limit_seconds");

        // float.Equals treats NaN as equal to NaN, so this check works where == would always be
        // false. A missing slider therefore yields NaN instead of a converted value.
        return timeInSeconds.Equals(float.NaN)
            ? float.NaN
            : UIUtils.ConvertSecondsToMinutes(timeInSeconds);
    }

    public float GetTimeLimitSeconds()
    {
        return GetFloatCurrentValueFromSlider("time_limit_seconds");
    }

    //QualificationPercentage

    public float GetQualificationPercentage()
    {
        return GetFloatCurrentValueFromSlider("qualification_percentage");
    }

    public string GetSkyboxId()
    {
        // With no skybox selected this reads the id of default(SkyboxSetting), which is null.
        return CurrentSkyboxOption.SkyboxID;
    }

    private float GetFloatCurrentValueFromSlider(string sliderKey)
    {
        // NaN, not 0 or UnsetValue, marks a missing slider, so callers can tell "no slider" apart
        // from a real value.
        if (TryGetSlider(sliderKey, out var slider))
        {
            return slider.Current;
        }

        return float.NaN;
    }
}

/*
 * Carries round settings between peers as two value types. Their Serialise and Deserialise methods
 * write and read the fields in one fixed order, with no tags or lengths, so both methods must
 * change together or every later field is misread. CreateDefault fills sentinel values such as -1,
 * int.MaxValue and the round ID "Default", and IsInitialised tests the round ID. Signed ints and
 * enums travel as packed uint casts. The three optional arrays are sent only behind a flag and a
 * positive TeamCount; on read their length comes from TeamCount and is checked against the bytes
 * left by EnsureRemaining.
 */
using DG.Tweening;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Networking;

namespace FG.Common
{
/// <summary>
/// Three floats, nested at the very start of the NetworkGameOptions wire data, so their order
/// affects everything read after them.
/// </summary>
public struct GameDurationSettings
{
    public float _initialGameDuration;
    public float _gameTimerVisibility;
    public float _lobbyTimeoutRemaining;

    public static GameDurationSettings CreateDefault()
    {
        return new GameDurationSettings
        {
            _initialGameDuration = 120.0f,
            _gameTimerVisibility = float.PositiveInfinity,
            _lobbyTimeoutRemaining = 0f,
        };
    }

    /// <summary>
    /// The write order here is the wire format: Deserialise reads the same three floats in the same
    /// order, twelve bytes in all.
    /// </summary>
    public void Serialise(NetworkWriter nw)
    {
        nw.Write(_initialGameDuration);
        nw.Write(_gameTimerVisibility);
        nw.Write(_lobbyTimeoutRemaining);
    }

    public void Deserialise(NetworkReader nr)
    {
        _initialGameDuration = nr.ReadSingle();
        _gameTimerVisibility = nr.ReadSingle();
        _lobbyTimeoutRemaining = nr.ReadSingle();
    }
}

public struct NetworkGameOptions
{
    public string _roundID;
    public string _matchmakingBucketId;
    public GameDurationSettings _gameDuration;
    public int _randomSeed;
    public bool _botsPresent;
    public bool _forceVariantsWithBots;
    public string _loadingScreenAssetName;
    public float _playerNameMaxDistance;
    public int _minParticipantsToStart;
    public int _maxParticipantsToStart;
    public int _currentParticipantCount;
    public LevelSwitchablesManager.SetSwitcherOverrides _debugSetSwitcherOverrides;
    public string _debugCreatorRoundOverride;
    public bool _debugBlockInstantQualifications;

    public TeamModes TeamMode;
    public int TeamCount;
    public bool UseTeamDistributionRatios;
    /// <summary>
    /// When sent, expected to hold one ratio per team, exactly TeamCount entries.
    /// </summary>
    public float[] TeamDistributionRatios;
    public TeamDistributionBackfilling TeamDistributionBackfilling;
    public int RequiredTeamEliminations;
    public bool IsScoringGame;
    public bool CheckSoloScoresAtSessionEnd;
    public int ScoreTarget;
    public bool IsScoreTargetDynamic;
    public bool UseTeamDynamicScoreTargetMultipliers;
    public float[] TeamDynamicScoreTargetMultipliers;
    public int ScoreTargetSquad2Players;
    public int ScoreTargetSquad3Players;
    public int ScoreTargetSquad4Players;
    public GameManagerSpawnTypes GameManagerSpawnType;

    public OvertimeModes OvertimeMode;
    public float OvertimeAmount;

    public RoundEndCondition RoundEndCondition;
    public int RoundEndLeniencyMs;

    public bool UseTeamIdxWinsOnTimeElapsed;
    public int TeamIdxWinsOnTimeElapsed;

    public int QualificationPercentage;
    public int SquadsQualificationPercentage;
    public bool EndRoundIfEnoughTeamsQuit;

    public bool IsFinalRound;

    public int RoundIndex;

    public bool UseShouldHideOpposingTeamNameTags;
    public int[] ShouldHideOpposingTeamNameTags;

    public bool ShowSoloLeaderboard;
    public bool ShowSoloScoringIcon;

    public uint InitialRoundPlayerCount;

    /// <summary>
    /// Unset counts and targets default to -1, and _minParticipantsToStart defaults to
    /// int.MaxValue. These still round-trip through the packed uint encoding because the casts
    /// reverse: -1 becomes 4294967295 on write and -1 again on read. Fields not listed keep their
    /// zero value, such as TeamMode, TeamIdxWinsOnTimeElapsed and InitialRoundPlayerCount.
    /// </summary>
    public static NetworkGameOptions CreateDefault()
    {
        return new NetworkGameOptions
        {
            _gameDuration = GameDurationSettings.CreateDefault(),
            _roundID = "Default",
            _matchmakingBucketId = null,
            _randomSeed = 0,
            _botsPresent = false,
            _loadingScreenAssetName = "",
            _playerNameMaxDistance = -1.0f,
            _minParticipantsToStart = int.MaxValue,
            _maxParticipantsToStart = -1,
            _currentParticipantCount = -1,
            _debugSetSwitcherOverrides = null,
            _debugCreatorRoundOverride = null,

            TeamCount = -1,
            UseTeamDistributionRatios = false,
            TeamDistributionRatios = null,
            TeamDistributionBackfilling = TeamDistributionBackfilling.Ascending,
            RequiredTeamEliminations = -1,
            IsScoringGame = false,
            ScoreTarget = -1,
            IsScoreTargetDynamic = false,
            UseTeamDynamicScoreTargetMultipliers = false,
            TeamDynamicScoreTargetMultipliers = null,
            ScoreTargetSquad2Players = -1,
            ScoreTargetSquad3Players = -1,
            ScoreTargetSquad4Players = -1,
            GameManagerSpawnType = GameManagerSpawnTypes.None,
            OvertimeMode = OvertimeModes.None,
            OvertimeAmount = -1,
            RoundEndCondition = RoundEndCondition.TimeElapsed,
            RoundEndLeniencyMs = 0,
            QualificationPercentage = -1,
            SquadsQualificationPercentage = -1,
            EndRoundIfEnoughTeamsQuit = false,
            IsFinalRound = false,

            RoundIndex = -1,
        };
    }

    /// <summary>
    /// False for default options, whose round ID is "Default", and for a null or empty round ID.
    /// Any other round ID counts as initialised.
    /// </summary>
    public bool IsInitialised => !string.IsNullOrEmpty(_roundID) && _roundID != "Default";

    /// <summary>
    /// Every write here has a matching read at the same position in Deserialise, so inserting,
    /// removing or reordering a field means editing both methods.
    /// </summary>
    public void Serialise(NetworkWriter nw)
    {
        _gameDuration.Serialise(nw);
        nw.Write(_roundID);
        nw.Write(_matchmakingBucketId);
        nw.Write(_randomSeed);
        nw.Write(_botsPresent);
        nw.Write(_forceVariantsWithBots);
        nw.Write(_loadingScreenAssetName);
        nw.Write(_playerNameMaxDistance);

        // The uint cast keeps the bit pattern, so negative sentinels go out as large unsigned
        // values and take a longer packed form.
        nw.WritePackedUInt32((uint)_minParticipantsToStart);
        nw.WritePackedUInt32((uint)_maxParticipantsToStart);
        nw.WritePackedUInt32((uint)_currentParticipantCount);

        // The override data has to exist and be non-empty. An empty override list goes out as a
        // single false, so the receiver builds no overrides object.
        bool set_switcher_overrides_valid = _debugSetSwitcherOverrides != null
                                            && !_debugSetSwitcherOverrides.SetSwitcherOverrideData.IsNullOrEmpty();
        nw.Write(set_switcher_overrides_valid);
        if (set_switcher_overrides_valid)
        {
            // Sent as an object array; Deserialise rebuilds it by passing that array to the
            // SetSwitcherOverrides constructor.
            nw.WriteObjectArray(_debugSetSwitcherOverrides.ConvertToObjectArray());
        }

        // A null value is sent as an empty string, so a receiver sees "" rather than null.
        nw.Write(_debugCreatorRoundOverride ?? "");
        nw.WritePackedUInt32((uint)TeamMode);
        nw.WritePackedUInt32((uint)TeamCount);
        nw.Write(UseTeamDistributionRatios);
        // This guard must match the one in Deserialise exactly, because no array length is sent.
        // When it holds, the array must be non-null and hold exactly TeamCount entries, or the
        // reader consumes the wrong number of floats.
        if (TeamCount > 0 && UseTeamDistributionRatios)
        {
            foreach (var ratio in TeamDistributionRatios)
            {
                nw.Write(ratio);
            }
        }

        nw.WritePackedUInt32((uint)TeamDistributionBackfilling);
        nw.Write(UseTeamDynamicScoreTargetMultipliers);
        // Same rule as the distribution ratios: the array is written only under TeamCount and its
        // flag, and TeamCount entries are expected.
        if (TeamCount > 0 && UseTeamDynamicScoreTargetMultipliers)
        {
            foreach (var ratio in TeamDynamicScoreTargetMultipliers)
            {
                nw.Write(ratio);
            }
        }

        nw.WritePackedUInt32((uint)RequiredTeamEliminations);
        nw.Write(IsScoringGame);
        nw.Write(CheckSoloScoresAtSessionEnd);
        nw.WritePackedUInt32((uint)ScoreTarget);
        nw.Write(IsScoreTargetDynamic);
        nw.WritePackedUInt32((uint)ScoreTargetSquad2Players);
        nw.WritePackedUInt32((uint)ScoreTargetSquad3Players);
        nw.WritePackedUInt32((uint)ScoreTargetSquad4Players);
        nw.WritePackedUInt32((uint)GameManagerSpawnType);
        nw.WritePackedUInt32((uint)OvertimeMode);
        nw.Write(OvertimeAmount);
        nw.WritePackedUInt32((uint)RoundEndCondition);
        nw.WritePackedUInt32((uint)RoundEndLeniencyMs);

        nw.Write(UseTeamIdxWinsOnTimeElapsed);
        nw.WritePackedUInt32((uint)TeamIdxWinsOnTimeElapsed);

        nw.WritePackedUInt32((uint)QualificationPercentage);
        nw.WritePackedUInt32((uint)SquadsQualificationPercentage);
        nw.Write(EndRoundIfEnoughTeamsQuit);
        nw.Write(IsFinalRound);

        nw.WritePackedUInt32((uint)RoundIndex);

        nw.Write(UseShouldHideOpposingTeamNameTags);
        // Entries are packed ints, each at least one byte, and the reader expects exactly
        // TeamCount of them.
        if (TeamCount > 0 && UseShouldHideOpposingTeamNameTags)
        {
            foreach (var ratio in ShouldHideOpposingTeamNameTags)
            {
                nw.WritePackedUInt32((uint)ratio);
            }
        }

        nw.Write(ShowSoloLeaderboard);
        nw.Write(ShowSoloScoringIcon);

        // The value is already unsigned, so it is packed without a cast.
        nw.WritePackedUInt32(InitialRoundPlayerCount);
    }

    public void Deserialise(NetworkReader nr)
    {
        // Nothing on the wire marks field boundaries, so a sender that writes fields in another
        // order, or fewer of them, shifts every following read onto the wrong bytes.
        _gameDuration.Deserialise(nr);
        _roundID = nr.ReadString();
        _matchmakingBucketId = nr.ReadString();
        _randomSeed = nr.ReadInt32();
        _botsPresent = nr.ReadBoolean();
        _forceVariantsWithBots = nr.ReadBoolean();
        _loadingScreenAssetName = nr.ReadString();
        _playerNameMaxDistance = nr.ReadSingle();

        // To reduce network utilisation of these easily packable types,
        // we use ReadPackedUInt32 Networking methods instead of ReadInt32/ReadUInt32 (which fixed size 4 bytes)
        // Note: we transmit the _minParticipantsToStart and _maxParticipantsToStart values directly
        // because transmitting them as an offset from the _currentParticipantCount incurs network load when
        // those values dip below zero.
        _minParticipantsToStart = (int)nr.ReadPackedUInt32();
        _maxParticipantsToStart = (int)nr.ReadPackedUInt32();
        _currentParticipantCount = (int)nr.ReadPackedUInt32();

        // When the flag is false, the existing _debugSetSwitcherOverrides value is left as it was
        // rather than cleared.
        bool set_switcher_overrides_valid = nr.ReadBoolean();
        if (set_switcher_overrides_valid)
        {
            _debugSetSwitcherOverrides = new LevelSwitchablesManager.SetSwitcherOverrides(nr.ReadObjectArray());
        }

        // This is "" rather than null whenever the sender held null.
        _debugCreatorRoundOverride = nr.ReadString();
        TeamMode = (TeamModes)nr.ReadPackedUInt32();
        // A packed value above int.MaxValue casts to a negative TeamCount, which fails the
        // TeamCount > 0 checks below, so no array data is read.
        TeamCount = (int)nr.ReadPackedUInt32();
        UseTeamDistributionRatios = nr.ReadBoolean();
        // If the flag is false or TeamCount is not positive, TeamDistributionRatios keeps whatever
        // it held before.
        if (TeamCount > 0 && UseTeamDistributionRatios)
        {
            // The check runs before allocating, so a TeamCount the remaining bytes cannot supply
            // throws at once instead of building a large array. For example, TeamCount 8 needs at
            // least 32 bytes left.
            EnsureRemaining(nr, TeamCount, sizeof(float));
            TeamDistributionRatios = new float[TeamCount];
            for (var i = 0; i < TeamCount; ++i)
            {
                TeamDistributionRatios[i] = nr.ReadSingle();
            }
        }
        TeamDistributionBackfilling = (TeamDistributionBackfilling)nr.ReadPackedUInt32();
        UseTeamDynamicScoreTargetMultipliers = nr.ReadBoolean();
        // As with the ratios, TeamDynamicScoreTargetMultipliers is left unchanged when this branch
        // is skipped.
        if (TeamCount > 0 && UseTeamDynamicScoreTargetMultipliers)
        {
            EnsureRemaining(nr, TeamCount, sizeof(float));
            TeamDynamicScoreTargetMultipliers = new float[TeamCount];
            for (var i = 0; i < TeamCount; ++i)
            {
                TeamDynamicScoreTargetMultipliers[i] = nr.ReadSingle();
            }
        }
        RequiredTeamEliminations = (int)nr.ReadPackedUInt32();
        IsScoringGame = nr.ReadBoolean();
        CheckSoloScoresAtSessionEnd = nr.ReadBoolean();
        ScoreTarget = (int)nr.ReadPackedUInt32();
        IsScoreTargetDynamic = nr.ReadBoolean();
        ScoreTargetSquad2Players = (int)nr.ReadPackedUInt32();
        ScoreTargetSquad3Players = (int)nr.ReadPackedUInt32();
        ScoreTargetSquad4Players = (int)nr.ReadPackedUInt32();
        GameManagerSpawnType = (GameManagerSpawnTypes)nr.ReadPackedUInt32();
        OvertimeMode = (OvertimeModes)nr.ReadPackedUInt32();
        OvertimeAmount = nr.ReadSingle();
        RoundEndCondition = (RoundEndCondition)nr.ReadPackedUInt32();
        RoundEndLeniencyMs = (int)nr.ReadPackedUInt32();

        UseTeamIdxWinsOnTimeElapsed = nr.ReadBoolean();
        TeamIdxWinsOnTimeElapsed = (int)nr.ReadPackedUInt32();

        QualificationPercentage = (int)nr.ReadPackedUInt32();
        SquadsQualificationPercentage = (int)nr.ReadPackedUInt32();
        EndRoundIfEnoughTeamsQuit = nr.ReadBoolean();
        IsFinalRound = nr.ReadBoolean();

        RoundIndex = (int)nr.ReadPackedUInt32();

        UseShouldHideOpposingTeamNameTags = nr.ReadBoolean();
        // ShouldHideOpposingTeamNameTags is likewise left unchanged when this branch is skipped.
        if (TeamCount > 0 && UseShouldHideOpposingTeamNameTags)
        {
            // Each packed value takes at least one byte.
            EnsureRemaining(nr, TeamCount, 1);
            ShouldHideOpposingTeamNameTags = new int[TeamCount];
            for (var i = 0; i < TeamCount; ++i)
            {
                ShouldHideOpposingTeamNameTags[i] = (int)nr.ReadPackedUInt32();
            }
        }

        ShowSoloLeaderboard = nr.ReadBoolean();
        ShowSoloScoringIcon = nr.ReadBoolean();

        // Last field on the wire, matching the final write in Serialise.
        InitialRoundPlayerCount = nr.ReadPackedUInt32();
    }

    /// <summary>
    /// Throws IndexOutOfRangeException when count elements of at least minBytesPerElement bytes
    /// each cannot fit in what the reader has left. Example: 10 floats need 40 bytes; with Position
    /// 90 of Length 120 only 30 remain, so it throws.
    /// </summary>
    private static void EnsureRemaining(NetworkReader nr, int count, int minBytesPerElement)
    {
        long remaining = (long)nr.Length - (long)nr.Position;
        // Multiplying in long avoids int overflow for large counts, such as 600,000,000 elements
        // of 4 bytes.
        if ((long)count * minBytesPerElement > remaining)
        {
            throw new System.IndexOutOfRangeException($"NetworkReader: {count} elements exceed remaining {remaining} bytes");
        }
    }

    public override string ToString()
    {
        // The set-switcher section is included only when overrides exist; otherwise an empty
        // string takes its place.
        string levelSwitcherOverrides = _debugSetSwitcherOverrides != null ? "setSwitcherOverrides=" + _debugSetSwitcherOverrides.ToString() : "";
        return $"NetworkGameOptions: durationInSeconds={_gameDuration._initialGameDuration} roundID={_roundID} matchmakingBucketID={_matchmakingBucketId} loadingScreen={_loadingScreenAssetName} " +
               $"playerNameMaxDistance={_playerNameMaxDistance} minParticipantsToStart={_minParticipantsToStart} maxParticipantsToStart={_maxParticipantsToStart} " +
               $"currentParticipantCount={_currentParticipantCount} randSeed={_randomSeed}, {levelSwitcherOverrides} botsPresent={_botsPresent}, forceVariantsWithBots={_forceVariantsWithBots}, teamCount={TeamCount}, UseTeamDistributionRatios={UseTeamDistributionRatios}" +
               $"qualificationPercentage={QualificationPercentage}, squadsQualificationPercentage={SquadsQualificationPercentage}, endRoundIfEnoughTeamsQuit={EndRoundIfEnoughTeamsQuit}, " +
               $"isFinalRound={IsFinalRound}, TeamMode={TeamMode}, RequiredTeamEliminations={RequiredTeamEliminations}, " +
               $"IsScoringGame={IsScoringGame}, ScoreTarget={ScoreTarget}, CheckSoloScoresAtSessionEnd={CheckSoloScoresAtSessionEnd}, IsScoreTargetDynamic={IsScoreTargetDynamic}, UseTeamDynamicScoreTargetMultipliers={UseTeamDynamicScoreTargetMultipliers}, ScoreTargetSquad2Players={ScoreTargetSquad2Players},  ScoreTargetSquad3Players={ScoreTargetSquad3Players},  ScoreTargetSquad4Players={ScoreTargetSquad4Players}, " +
               $"GameManagerSpawnType={GameManagerSpawnType}" +
               $"OvertimeMode={OvertimeMode}, OvertimeAmount={OvertimeAmount}, RoundEndCondition={RoundEndCondition}, RoundEndLeniencyMs={RoundEndLeniencyMs}, UseTeamIdxWinsOnTimeElapsed={UseTeamIdxWinsOnTimeElapsed}, TeamIdxWinsOnTimeElapsed={TeamIdxWinsOnTimeElapsed}" +
               $"RoundIndex={RoundIndex}, UseShouldHideOpposingTeamNameTags]{UseShouldHideOpposingTeamNameTags}, ShouldHideOpposingTeamNameTags={ShouldHideOpposingTeamNameTags}, ShowSoloLeaderboard={ShowSoloLeaderboard}, ShowSoloScoringIcon={ShowSoloScoringIcon}, InitialRoundPlayerCount={InitialRoundPlayerCount}, InitialRoundPlayerCount={InitialRoundPlayerCount}";
    }
}

}

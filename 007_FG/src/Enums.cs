/*
 * Collects shared global-namespace enums, small event structs and interfaces: the IParameter
 * responder interfaces through which a configurable object receives values such as power,
 * cooldown, direction or tilt, analytics event pooling contracts, Sentry tag providers, network
 * serialisation, item definitions, and round, team and scoring modes. Two enums carry alias
 * members that share an earlier member's value, so the alias and the original compare equal and
 * serialise to the same number.
 */
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// Serialisable, with implicit values: North is 0 through East at 3, and Random is 4, after the
/// four compass points.
/// </summary>
[System.Serializable]
public enum CardinalDirection
{
    North,
    West,
    South,
    East,
    Random
}

public enum CostumeType
{
    /// <summary>
    /// Invalid is 3, after the three real slot kinds.
    /// </summary>
    Top,
    Bottom,
    Full,
    Invalid,
}

public enum EliminationVolumeBehaviour
{
    EliminateImmediately,
    DepleteLives,
}

public static class EventPoolSettings
{
    /// <summary>
    /// Default size for Prepool in IEventPool and IEventPools; being const, it is copied into each
    /// caller's default argument at compile time, so changing it takes effect only where callers
    /// are rebuilt.
    /// </summary>
    public const int DefaultSize = 2;
}

public enum GameManagerSpawnTypes
{
    None,
    TailTag,
    Infected,
    Bubble,
    TimeAttack,

    /// <summary>
    /// Timed is an alias of TimeAttack (both 4), so a switch cannot list both as separate case
    /// labels.
    /// </summary>
    Timed = TimeAttack,
}

public interface IActionGlyphToSpriteKeyMap
{
    string FindGlyphSpriteForAction(string actionName);
}

public interface IButtonActivatable
{
    bool IsActivated { get; }
    bool AlwaysPulseCableOnButtonPress { get; }
}

public interface IEventPool
{
    /// <summary>
    /// Get and Return move an IPooledAnalyticsEvent out of and back into the pool; Prepool takes a
    /// size that defaults to EventPoolSettings.DefaultSize, which is 2.
    /// </summary>
    void Prepool(int size = EventPoolSettings.DefaultSize);
    IPooledAnalyticsEvent Get();
    void Return(IPooledAnalyticsEvent e);
}

public interface IEventPools
{
    /// <summary>
    /// Generic form keyed by event type; the class constraint rules out struct events, so pooled
    /// events are always references that can be handed back through Return.
    /// </summary>
    void Prepool<T>(int size = EventPoolSettings.DefaultSize) where T : class, IPooledAnalyticsEvent;
    T Get<T>() where T : class, IPooledAnalyticsEvent;
    void Return<T>(T e) where T : class, IPooledAnalyticsEvent;
}

public interface IFGDynamicAttributeProvider
{
    /// <summary>
    /// Fills a dictionary the caller passes in instead of returning one, so several providers can
    /// add to the same map.
    /// </summary>
    void GetAttributes(System.Collections.Generic.IDictionary<string, string> attributes);
}

public interface IFGDynamicTagProvider
{
    /// <summary>
    /// GetTags works on a single Sentry event, while SetTags and RemoveTags add and remove tags on
    /// a Sentry scope.
    /// </summary>
    void GetTags(Sentry.SentryEvent sentryEvent);
    void SetTags(Sentry.Scope scope);
    void RemoveTags(Sentry.Scope scope);
}

public interface IFGTagProvider
{
    void SetTags(Sentry.Scope scope);
}

public interface IGenericNetworkMessageData
{
    void PackageData(FG.Common.Messages.GameMessageServerEventGeneric message);
}

public interface IIgnoreBraceAction
{
    void Register(GameObject ownedBy);
    void Unregister(GameObject ownedBy);
}

/// <summary>
/// ItemId, FullItemId and CMSGroupID are separate identifiers; the display sprite is not returned
/// directly but delivered through the callback of GetMenuDisplaySpriteWhenReady together with an
/// optional LoadableReference.
/// </summary>
public interface IItemDefinition
{
    string CMSGroupID { get; }
    string ItemId { get; }
    string FullItemId { get; }
    FG.Common.CMS.CMSItemDefinition CMSData { get; }
    string DisplayName { get; }
    FG.Common.Loadables.SpriteAtlasLoadableAsset AtlasLoadableAsset { get; }
    bool HasLoadableDisplaySprite { get; }
    bool IsEquippable { get; }
    ItemType ItemType { get; }
    bool TryEquipItem(FG.Common.CustomisationSelections selections);
    void SetCMSData(FG.Common.CMS.CMSItemDefinition value);
    void GetMenuDisplaySpriteWhenReady(Object owner, System.Action<Sprite, FG.Common.Loadables.LoadableReference?> whenSpriteIsReady);
}

/// <summary>
/// None (also Null) is what the reward previews set when nothing is previewed; VictoryOption is
/// the celebration kind under the name the live event previews use.
/// </summary>
public enum ItemType
{
    Costume,
    Emote,
    Interface,
    Currency,
    Celebration,
    None,
    /// <summary>
    /// VictoryOption equals Celebration (4) and Null equals None (5); when two names share a value,
    /// ToString may return either one.
    /// </summary>
    VictoryOption = Celebration,
    Null = None,
}

public interface ILodChangedEventHandler
{
    void HandleLodChanged(FG.Common.LODs.LodLevel lodLevel);
    /// <summary>
    /// CanPermanentlyDisable is told whether a client exists, so a handler can answer differently
    /// with and without one.
    /// </summary>
    bool CanPermanentlyDisable(bool hasClient);
}

public interface ILogicalLodChangedEventHandler
{
    void HandleLogicalLodChanged(FG.Common.LODs.LodLevel lodLevel);
    bool CanPermanentlyDisable(bool hasClient);
}

public interface INetworkedSerialisable
{
    /// <summary>
    /// NetDeserialise must read the same fields in the same order NetSerialise wrote them, because
    /// the reader consumes the stream in sequence.
    /// </summary>
    void NetSerialise(UnityEngine.Networking.NetworkWriter writer);
    void NetDeserialise(UnityEngine.Networking.NetworkReader reader);
}

public interface INetworkedSerialisableComponent : INetworkedSerialisable
{
    FG.Common.NASType ComponentType { get; }
}

public interface IParameterAccuracyResponder
{
    void SetAccuracy(float accuracy);
}

public interface IParameterAmmoTypeResponder
{
    void SetAmmoType(GameObject type);
    void SetMultipleAmmoTypes(GameObject[] types);
}

public interface IParameterBiDirectionResponder
{
    void SetBiDirection(bool reversed, bool isInitialDirection);
}

public interface IParameterBigYeetusOccurrenceResponder
{
    void SetOccuranceValue(float percentageChance);
}

public interface IParameterBreakable
{
    void SetBreakable(bool value);
}

public interface IParameterCardinalDirectionResponder
{
    void SetCardinalDirection(CardinalDirection direction);
}

public interface IParameterCarryQuantityResponder
{
    void SetCarrySpawnQuantity(int carryNumber);
}

public interface IParameterCarryTypeResponder
{
    void SetCarryType(GameObject carryObject, LiveOps.Challenges.CarryType carryType);
}

public interface IParameterColourSwapResponder
{
    void SetColourSwapIndex(int index);
}

public interface IParameterCooldownResponder
{
    /// <summary>
    /// SetCooldown takes one fixed value, while SetRandomCooldown takes a minimum and maximum pair
    /// instead.
    /// </summary>
    void SetCooldown(float cooldown);
    void SetRandomCooldown(float minCooldown, float maxCooldown);
}

public interface IParameterDisableGroundObjectResponder
{
    void SetGroundObjectEnable(bool enabled);
}

public interface IParameterDistanceResponder
{
    void SetDistanceScale(float scale);
}

public interface IParameterMeshSwapResponder
{
    void SetMesh(MeshFilter meshFilter, Mesh mesh);
}

public interface IParameterOnOffResponder
{
    void SetOnOff(bool isOn);
}

public interface IParameterPowerResponder
{
    /// <summary>
    /// Besides the value, SetPower gets the ParameterVariable it stands for and an index, so a
    /// responder can tell separate power values apart.
    /// </summary>
    void SetPower(float power, ParameterVariable variable, int powerIndex);
}

public interface IParameterPowerupDurationResponder
{
    void SetPowerupDuration(float duration);
}

public interface IParameterPowerupSpawnQuantityResponder
{
    void SetPowerupSpawnQuantity(int spawnQuantity);
}

public interface IParameterPowerupTypeResponder
{
    void SetPowerupType(System.Collections.Generic.List<FG.Common.Character.PowerupSO> powerupSOs, bool isRandomPowerup);
}

public interface IParameterPowerupUsesResponder
{
    void SetPowerupUses(int uses);
}

public interface IParameterPremadeWallsResponder
{
    /// <summary>
    /// The fromRead flag lets an implementer treat a call that comes from a read differently from a
    /// direct change.
    /// </summary>
    void SetWallsEnabled(bool enabled, bool fromRead);
}

public interface IParameterPreviewResponder
{
    void Preview();
    void PreviewValueChanged();
    void EndPreview();
}

public interface IParameterRandomDirection
{
    void SetRandomDirectionBool(bool value);
}

public interface IParameterRangeResponder
{
    void SetRangeMultiplier(float rangeMultiplier, int index);
}

public interface IParameterRespawn
{
    void SetRespawn(bool value);
}

public interface IParameterRespawnDelay
{
    void SetRespawnDelay(int seconds);
}

public interface IParameterRotateSpeedResponder
{
    void SetRotationSpeed(float multiplier);
}

public interface IParameterStartActiveResponder
{
    void SetStartActive(bool isActive);
}

public interface IParameterStartDelayResponder
{
    void SetStartDelay(float startDelay);
}

public interface IParameterStringStruct
{
    string GetEditorName();
}

public interface IParameterSwapChildrenMatrixResponder
{
    /// <summary>
    /// fromRead defaults to false, so a call with no argument counts as a direct change.
    /// </summary>
    void OnChildSwapped(bool fromRead = false);
}

public interface IParameterTiltResponder
{
    void SetTilt(Vector3 tiltEuler);
}

public interface IParameterTriggerableResponder
{
    void SetTriggerable(bool triggerableOnce);
}

public interface IParameterWMPatternResponder
{
    void SetPattern(WMPattern value);
}

public interface IParameterWMSizeResponder
{
    void SetSize(WMSize value);
}

public interface IParameterWeightResponder
{
    void SetWeight(float weight);
}

public interface IParameterisableVariant
{
    string GetParameterName();
}

/// <summary>
/// Joins the two analytics event interfaces and adds Clear, which resets an event so the same
/// instance can be reused from a pool.
/// </summary>
public interface IPooledAnalyticsEvent : FG.Common.CatapultAnalyticsService.IEvent, Catapult.Analytics.IAnalyticsEvent
{
    void Clear();
}

public interface IPowerVisuals
{
    void UpdateMultiplier(float multiplier);
    void SetEnabled(bool enabled);
}

public interface IPowerupPickup
{
    FG.Common.JointTargetDescription PowerupPickupIdentifier { get; }
    Transform PickupBalloonAnchor { get; }
    Transform PickupTransform { get; }
    /// <summary>
    /// A pickup ends in either a confirmed or a failed local callback, and only the failed one also
    /// receives a simulation time.
    /// </summary>
    void OnPowerupPickedConfirmed_Local(FallGuysCharacterController fgcc);
    void OnPowerupPickedFailed_Local(FallGuysCharacterController fgcc, float simTime);
}

public interface IPropertyChangedCallback
{
    void OnPropertyChanged();
}

public interface ISeededRandomisable
{
    string HandleRandomisation(FG.Common.FGRandom rand);
}

public interface ITileBasedGameManager
{
    bool TilesVisible { get; }
    bool RevealInProgress { get; }
    System.Collections.Generic.List<Levels.MatchFall.MatchFallTile> Tiles { get; }
    /// <summary>
    /// CorrectTileIndices is a set, so each index is held once and membership checks are direct.
    /// </summary>
    System.Collections.Generic.HashSet<int> CorrectTileIndices { get; }
}

public enum LivesExhaustedBehaviour
{
    Respawn,
    Eliminate,
}

/// <summary>
/// Event struct that carries the local FallGuysCharacterController once it has been set up.
/// </summary>
public struct LocalCharacterControllerInitialised : Events.IEvent
{
    public FallGuysCharacterController characterController;
}

public enum LocalisedStaticLabelMode
{
    Value,
    Key,
    LongValue
}
/// <summary>
/// Counters for named logging metrics, with one int field per category.
/// </summary>
public struct LogToMetricSnapshot
{
    public int ServerLingering;
    public int ServerMMTooManyPlayersInLobby;
    public int DataGamefuelError;
    public int ConnectionGameServicesPlayerLoadout;
    public int ConnectionGameServicesEpisodeStart;
    public int ConnectionBadProtocol;
    public int ConnectionClockDrift;
    public int ConnectionUnknownMessage;
    public int CheatMonitor_Ingravity;
    public int CheatMonitor_UnreadablePlayerName;
    public int CheatMonitor_Invisibeans;
}

/// <summary>
/// Relates a GameObject to player counts through EnableAt and, together with the UseDisableAt flag,
/// DisableAt.
/// </summary>
[System.Serializable]
    public struct ObjectToPlayerCountRelation
    {
        public GameObject GameObject;
        public int EnableAt;
        public bool UseDisableAt;
        public int DisableAt;
    }

public enum OvertimeModes
{
    None,
    OvertimeOnly,
    OvertimeWithSuddenDeath,
}

[System.Serializable]
public enum ParameterVariable
{
    /// <summary>
    /// Legacy is 0, the value an unset serialised field of this type holds.
    /// </summary>
    Legacy,
    Power,
    Force,
    Speed,
    DoorSpeed,
    Duration
}
public enum RoundEndCondition
{
    TimeElapsed,
    SuccessQuota,
    EliminatedQuota
}

public delegate void SROptionsPropertyChanged(object sender, string propertyName);

public enum ScoreDisplayModes
{
    /// <summary>
    /// None is 0, the default for a field that is never assigned.
    /// </summary>
    None, 
    Number,
    Percentage,
    Fraction,
    Lap,
    // The analytics' default score type when a round names none.
    Solos,
}

public enum StartGameMessageTrigger
{
    Intro,
    Start
}
public struct SwipeData 
{
    public Vector2 StartPosition;
    public Vector2 EndPosition;
    public SwipeDirection Direction;
}

public enum SwipeDirection 
{
	Up, 
	Down, 
	Left, 
	Right
}

public enum TeamDistributionBackfilling
{
    Ascending,
    Descending,
}

public enum TeamModes
{
    Solo,
    Teams,
    Vs,
}

public enum UIOverlayMessageFormat
{
    Popup,
    Info,
    Alert
}
/// <summary>
/// Event struct carrying the CostumeOption to apply.
/// </summary>
public struct UpdateCostumeEvent : Events.IEvent
{
    public CostumeOption CostumeOption;
}

/// <summary>
/// WMPattern and WMSize values reach implementers through IParameterWMPatternResponder and
/// IParameterWMSizeResponder.
/// </summary>
[System.Serializable]
public enum WMPattern
{
    Hexagon,
    Hourglass,
    Triangle,
    Rhomboid,
    Chevron,
    Diamond
}

[System.Serializable]
public enum WMSize
{
    Small,
    Medium,
    Large
}

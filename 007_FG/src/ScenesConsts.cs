/// <summary>
/// String constants for scene names, so code refers to a scene by identifier instead of repeating
/// its literal name. Each value is the exact name text, and == on C# strings is case sensitive, so
/// spelling and casing must stay as written, including irregular forms such as
/// "Fallguy_Victory_Scene" and "FallGuy_SeeSaw_variant2". The identifiers are not a mechanical
/// upper-casing of the values: underscores are dropped or moved, as in FALL_GUYBLOCKPARTY for
/// "FallGuy_Block_Party", so a value cannot be derived from its identifier.
/// </summary>
public class ScenesConsts
{
    /// <summary>
    /// These six values lack the FallGuy_ prefix that most later names share, so code that filters
    /// scene names by that prefix will not match them. Being const, every value here is copied into
    /// callers at compile time, so changing one means rebuilding everything that uses it.
    /// </summary>
    public const string INIT = "Init";
    public const string START_UP = "StartUp";
    public const string ENV_SELECTION = "EnvSelection";
    public const string MAIN_MENU = "MainMenu";
    /// <summary>
    /// Same text as LayersConsts.DEFAULT, but the classes are separate, so each must be referenced
    /// through its own class.
    /// </summary>
    public const string DEFAULT = "Default";
    public const string LOADING_SCREEN = "LoadingScreen";
    public const string FALL_GUYBLOCKPARTY = "FallGuy_Block_Party";
    public const string FALL_GUYTAIL_TAG2 = "FallGuy_TailTag_2";
    public const string FALL_GUYEGG_GRAB = "FallGuy_EggGrab";
    public const string FALL_GUYQUALIFICATIONSCENE = "FallGuy_Qualification_Scene";
    /// <summary>
    /// Empty_Loading_Scene and Fallguy_Victory_Scene also break the FallGuy_ prefix pattern; the
    /// second differs from it only in a lower-case g.
    /// </summary>
    public const string EMPTYLOADINGSCENE = "Empty_Loading_Scene";
    public const string FALLGUYVICTORYSCENE = "Fallguy_Victory_Scene";
    public const string FALL_GUYDOOR_DASH = "FallGuy_DoorDash";
    public const string FALL_GUYFALL_MOUNTAINHUBCOMPLETE = "FallGuy_FallMountain_Hub_Complete";
    public const string FALL_GUYWALL_GUYS = "FallGuy_WallGuys";
    public const string FALL_GUYFLOOR_FALL = "FallGuy_FloorFall";
    public const string FALL_GUYTIP_TOE = "FallGuy_TipToe";
    public const string AUTOMATION_PLAYGROUND = "AutomationPlayground";
    /// <summary>
    /// Numbered variants keep their own suffix styles exactly: _variant2, _100, _01 and _02_01
    /// here, and bare digits elsewhere, as in FallGuy_SlimeClimb_2.
    /// </summary>
    public const string FALL_GUYSEE_SAWVARIANT2 = "FallGuy_SeeSaw_variant2";
    public const string FALL_GUYGAUNTLET01 = "FallGuy_Gauntlet_01";
    public const string FALL_GUYFALL_BALL5 = "FallGuy_FallBall_5";
    public const string FALL_GUYSEE_SAW100 = "FallGuy_SeeSaw_100";
    public const string FALL_GUYGAUNTLET0201 = "FallGuy_Gauntlet_02_01";
    /// <summary>
    /// Some values differ only by a suffix, such as FallGuy_DoorDash and
    /// FallGuy_DoorDash_100players, so a prefix match on the first also matches the second.
    /// </summary>
    public const string FALL_GUYDOOR_DASH100PLAYERS = "FallGuy_DoorDash_100players";
    public const string FALL_GUYCHICKEN_CHASE01 = "FallGuy_ChickenChase_01";
    public const string FALL_GUYDODGE_FALL = "FallGuy_DodgeFall";
    public const string FALL_GUYARENA01 = "FallGuy_Arena_01";
    public const string FALL_GUYJUMP_CLUB01 = "FallGuy_JumpClub_01";
    public const string FALL_GUYROCKN_ROLL = "FallGuy_RocknRoll";
    public const string FALL_GUYCONVEYOR_ARENA01 = "FallGuy_ConveyorArena_01";
    public const string FALL_GUYBALL_HOGS01 = "FallGuy_BallHogs_01";
    public const string FALL_GUYGAUNTLET03 = "FallGuy_Gauntlet_03";
    public const string FALL_GUYTEAM_INFECTED = "FallGuy_TeamInfected";
    public const string FALL_GUYLAVA01 = "FallGuy_Lava_01";
    public const string FALL_GUYLAVA02 = "FallGuy_Lava_02";
    public const string FALL_GUYREWARDSCREEN = "FallGuy_Reward_Screen";
    public const string FALL_GUYJUMP_SHOWDOWN01 = "FallGuy_JumpShowdown_01";
    public const string FALL_GUYCHOMP_CHOMP01 = "FallGuy_ChompChomp_01";
    public const string FALL_GUYHOOPS01 = "FallGuy_Hoops_01";
    public const string FALL_GUYMATCH_FALL = "FallGuy_MatchFall";
    public const string FALL_GUYTUNNEL01 = "FallGuy_Tunnel_01";
    public const string FALL_GUYSKYDIVE01 = "FallGuy_Skydive_01";
    public const string FALL_GUYJINXED = "FallGuy_Jinxed";
    public const string FALL_GUYMUSICALSQUARES = "FallGuy_Musical_Squares";
    public const string FALL_GUYHIGH_TIDE01 = "FallGuy_HighTide_01";
    public const string FALL_GUYTREASUREHUNT = "FallGuy_Treasure_Hunt";
    public const string FALL_GUYVARIATIONQA = "FallGuy_Variation_QA";
    public const string FALL_GUYGAUNTLET04 = "FallGuy_Gauntlet_04";
    public const string FALL_GUYHOOPSBLOCKADE = "FallGuy_Hoops_Blockade";
    public const string FALL_GUYEGG_GRAB02 = "FallGuy_EggGrab_02";
    public const string FALL_GUYSKEE_FALL = "FallGuy_SkeeFall";
    /// <summary>
    /// Several names repeat with a season number, from FallGuy_Obstacles_Season_3 to _6; each
    /// season value is its own distinct string.
    /// </summary>
    public const string FALL_GUYOBSTACLESSEASON3 = "FallGuy_Obstacles_Season_3";
    public const string FALL_GUYBIGGEST_FAN = "FallGuy_BiggestFan";
    public const string FALL_GUYHOOPSBLOCKADESOLO = "FallGuy_Hoops_Blockade_Solo";
    public const string FALL_GUYTUNNELFINAL = "FallGuy_Tunnel_Final";
    public const string FALL_GUYGAUNTLET05 = "FallGuy_Gauntlet_05";
    public const string FALL_GUYSNOWBALL_SURVIVAL = "FallGuy_SnowballSurvival";
    public const string FALL_GUYSNOWYSCRAP = "FallGuy_Snowy_Scrap";
    public const string FALL_GUYICE_CLIMB01 = "FallGuy_IceClimb_01";
    public const string FALL_GUYTHIN_ICEFLOOR_FALL = "FallGuy_ThinIce_FloorFall";
    public const string FALL_GUYTURNTABLES = "FallGuy_Turntables";
    public const string FALL_GUYICE_RINK = "FallGuy_IceRink";
    public const string FALL_GUYTHIN_ICE = "FallGuy_ThinIce";
    public const string FALL_GUYOBSTACLESSEASON4 = "FallGuy_Obstacles_Season_4";
    public const string FALL_GUYTERRITORY_CONTROL = "FallGuy_TerritoryControl";
    public const string FALL_GUYHOVERBOARD_SURVIVAL = "FallGuy_HoverboardSurvival";
    public const string FALL_GUYBASKETFALL01 = "FallGuy_Basketfall_01";
    public const string FALL_GUYTUNNELRACE01 = "FallGuy_Tunnel_Race_01";
    public const string FALL_GUYPROJECTILE_TEST_BED = "FallGuy_ProjectileTestBed";
    public const string FALL_GUYFRUIT_PUNCH = "FallGuy_FruitPunch";
    public const string FALL_GUYSHORT_CIRCUIT = "FallGuy_ShortCircuit";
    /// <summary>
    /// FallGuy_TerritoryControl and this _v2 value both exist, while FallGuy_KingOfTheHill2 appends
    /// a bare 2, so version suffixes follow no single pattern.
    /// </summary>
    public const string FALL_GUYTERRITORY_CONTROLV2 = "FallGuy_TerritoryControl_v2";
    public const string FALL_GUYSLIME_CLIMB2 = "FallGuy_SlimeClimb_2";
    public const string FALL_GUY1V1BUTTON_BASHER = "FallGuy_1v1_ButtonBasher";
    public const string FALL_GUYGAUNTLET06 = "FallGuy_Gauntlet_06";
    public const string FALL_GUYROBOT_RAMPAGE = "FallGuy_RobotRampage";
    public const string FALL_GUYCHICKEN_CHASESOLO = "FallGuy_ChickenChase_Solo";
    public const string FALL_GUYTEAM_INFECTEDSEASON4 = "FallGuy_TeamInfected_Season_4";
    public const string FALL_GUYKING_OF_THE_HILL = "FallGuy_KingOfTheHill";
    public const string FALL_GUYROBOT_RAMPAGEARENA2 = "FallGuy_RobotRampage_Arena2";
    public const string FALL_GUYGAUNTLET07 = "FallGuy_Gauntlet_07";
    public const string FALL_GUYOBSTACLESSEASON5 = "FallGuy_Obstacles_Season_5";
    public const string FALL_GUYBACKGROUNDGOOPSEASON5 = "FallGuy_Background_Goop_Season_5";
    public const string FALL_GUYBACKGROUNDRESPAWNSEASON5 = "FallGuy_Background_Respawn_Season_5";
    public const string FALL_GUYPENGUINSOLOS = "FallGuy_Penguin_Solos";
    public const string FALL_GUYSCORE_ZONES = "FallGuy_ScoreZones";
    public const string FALL_GUYSCORE_ZONES_TEAM_MODE = "FallGuy_ScoreZonesTeamMode";
    public const string FALL_GUYDRUM_TOP = "FallGuy_DrumTop";
    public const string FALL_GUYCROWN_MAZE = "FallGuy_CrownMaze";
    public const string FALL_GUYKING_OF_THE_HILL2 = "FallGuy_KingOfTheHill2";
    /// <summary>
    /// The TestBed values, like FallGuy_Variation_QA and AutomationPlayground above, sit among the
    /// other entries; nothing in this class sets them apart.
    /// </summary>
    public const string FALL_GUYARENATEST_BED = "FallGuy_Arena_TestBed";
    public const string FALL_GUYEMPTYTEST_BED = "FallGuy_Empty_TestBed";
    public const string FALL_GUYGAUNTLETTEST_BED = "FallGuy_Gauntlet_TestBed";
    public const string FALL_GUYBACKGROUNDGOOPSEASON6 = "FallGuy_Background_Goop_Season_6";
    public const string FALL_GUYBACKGROUNDRESPAWNSEASON6 = "FallGuy_Background_Respawn_Season_6";
    public const string FALL_GUYOBSTACLESSEASON6 = "FallGuy_Obstacles_Season_6";
    public const string FALL_GUYCROWNMAZETOPDOWN = "FallGuy_Crown_Maze_Topdown";
    public const string FALL_GUYAIRTIME = "FallGuy_Airtime";
    public const string FALL_GUYGAUNTLET08 = "FallGuy_Gauntlet_08";
    public const string FALL_GUYFOLLOW_THE_LEADER = "FallGuy_FollowTheLeader";
    public const string FALL_GUYSEE_SAW360 = "FallGuy_SeeSaw360";
    public const string FALL_GUYPIPED_UP = "FallGuy_PipedUp";
    /// <summary>
    /// FallGuy_Editor is a prefix of FallGuy_Editor_StandaloneFrontEnd, so StartsWith checks must
    /// account for both.
    /// </summary>
    public const string FALL_GUYEDITOR = "FallGuy_Editor";
    public const string FALL_GUYEDITORSTANDALONE_FRONT_END = "FallGuy_Editor_StandaloneFrontEnd";
}

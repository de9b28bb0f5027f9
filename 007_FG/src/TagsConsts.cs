/// <summary>
/// Unity tag names as constants; the first seven are Unity's built-in tags and the rest are project
/// tags. Tags are matched by exact string, for example through CompareTag, so values must keep
/// their spelling and casing, as in "BlueTABA". Being const, they are compiled into callers.
/// </summary>
public class TagsConsts
{
    public const string UNTAGGED = "Untagged";
    public const string RESPAWN = "Respawn";
    public const string FINISH = "Finish";
    public const string EDITOR_ONLY = "EditorOnly";
    public const string MAIN_CAMERA = "MainCamera";
    /// <summary>
    /// Same text as LayersConsts.PLAYER, but tags and layers are separate Unity settings, so
    /// setting one does not set the other.
    /// </summary>
    public const string PLAYER = "Player";
    public const string GAME_CONTROLLER = "GameController";
    public const string BOT_NAVIGATION_VOLUME = "BotNavigationVolume";
    public const string FIRST_WAYPOINT = "FirstWaypoint";
    public const string SECOND_WAYPOINT_A = "SecondWaypointA";
    public const string SECOND_WAYPOINT_B = "SecondWaypointB";
    public const string CROWN = "Crown";
    public const string BOT_END_ZONE = "BotEndZone";
    public const string IGNORE_ON_COLLISION = "IgnoreOnCollision";
    public const string DONT_DESTROY_SCREEN = "DontDestroyScreen";
    public const string DYNAMIC = "Dynamic";
    public const string SCORE_ZONE = "ScoreZone";
    public const string BOT_JUMP_ZONE = "BotJumpZone";
    public const string CARRY_OBJECT = "CarryObject";
    public const string EGG = "Egg";
    public const string BALL = "Ball";
    public const string MOVING = "Moving";
    public const string NO_RAGDOLL = "NoRagdoll";
    public const string CAN_GRAB_IN_AIR = "CanGrabInAir";
    public const string EMISSIVE_TO_BAKE = "EmissiveToBake";
    public const string INVISIBLE_WALL = "InvisibleWall";
    public const string MAX_BOUNDARY = "MaxBoundary";
    public const string BLUE_TABA = "BlueTABA";
    public const string RED_TABA = "RedTABA";
    public const string DYNAMIC_GEOMETRY = "DynamicGeometry";
    public const string USE_ANGLE_CHECK_ON_SURFACE = "UseAngleCheckOnSurface";
}

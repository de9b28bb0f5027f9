/// <summary>
/// Names and indices of the project's Unity layers, each name paired with an index constant.
/// Indices 0, 1, 2, 4 and 5 match Unity's built-in layers (Default, TransparentFX, Ignore Raycast,
/// Water, UI), and the rest are project layers up to 31, the highest index a Unity layer can have.
/// A layer mask is built by shifting 1 by the index: PLAYER_INT 9 gives 1 &lt;&lt; 9 = 512, and
/// adding REMOTE_PLAYER_INT 11 gives 512 | 2048 = 2560.
/// </summary>
public class LayersConsts
{
    public const string DEFAULT = "Default";
    public const string TRANSPARENT_FX = "TransparentFX";
    public const string IGNORE_RAYCAST = "Ignore Raycast";
    public const string WATER = "Water";
    public const string UI = "UI";
    public const string NOT_GRABBABLE = "NotGrabbable";
    public const string PLAYER = "Player";
    public const string CLIENT_PLAYER = "ClientPlayer";
    public const string REMOTE_PLAYER = "RemotePlayer";
    public const string DYNAMIC_OBJECT = "DynamicObject";
    public const string CAMERA_COLLIDER = "CameraCollider";
    public const string RAG_DOLL = "RagDoll";
    public const string RAG_DOLL_ARM = "RagDollArm";
    public const string VFXTRIGGER = "VFXTrigger";
    public const string BACKGROUND_UI = "BackgroundUI";
    public const string PLAYER_DETECT = "PlayerDetect";
    public const string PLAYER_IGNORE = "PlayerIgnore";
    public const string POST_PROCESS = "PostProcess";
    public const string GRAB_IGNORE = "GrabIgnore";
    public const string CARRY_OBJECT = "CarryObject";
    public const string CARRY_TRIGGER = "CarryTrigger";
    public const string NO_RAGDOLL_DEFAULT = "NoRagdollDefault";
    public const string PLAYER_UI = "PlayerUI";
    public const string AIDETECT = "AIDetect";
    public const string AIELEMENT = "AIElement";
    public const string AISURFACE = "AISurface";

    /// <summary>
    /// Each index must match the one assigned in the project's layer settings. Being const, the
    /// values are compiled into callers, so a changed index needs those callers rebuilt.
    /// </summary>
    public const int DEFAULT_INT = 0;
    public const int TRANSPARENT_FX_INT = 1;
    public const int IGNORE_RAYCAST_INT = 2;
    public const int WATER_INT = 4;
    public const int UI_INT = 5;
    public const int NOT_GRABBABLE_INT = 8;
    public const int PLAYER_INT = 9;
    public const int CLIENT_PLAYER_INT = 10;
    public const int REMOTE_PLAYER_INT = 11;
    public const int DYNAMIC_OBJECT_INT = 12;
    public const int CAMERA_COLLIDER_INT = 13;
    public const int RAG_DOLL_INT = 14;
    public const int RAG_DOLL_ARM_INT = 15;
    public const int VFXTRIGGER_INT = 16;
    public const int BACKGROUND_UI_INT = 17;
    public const int PLAYER_DETECT_INT = 18;
    public const int PLAYER_IGNORE_INT = 19;
    public const int POST_PROCESS_INT = 20;
    public const int GRAB_IGNORE_INT = 21;
    public const int CARRY_OBJECT_INT = 22;
    public const int CARRY_TRIGGER_INT = 23;
    public const int NO_RAGDOLL_DEFAULT_INT = 24;
    public const int PLAYER_UI_INT = 25;
    /// <summary>
    /// PROJECTABLE_INT has an index but no matching name constant in this class.
    /// </summary>
    public const int PROJECTABLE_INT = 26;
    public const int AIDETECT_INT = 29;
    public const int AIELEMENT_INT = 30;
    public const int AISURFACE_INT = 31;
}

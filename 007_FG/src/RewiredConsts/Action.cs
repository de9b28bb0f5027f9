/*
 * Gives each input action the game uses a named integer id, grouped under the category named in
 * its attribute. These ints are what gets passed to Rewired player queries, so each number must
 * match the id of the same action in the Rewired input data; otherwise the query reads a different
 * action. Every member is a compile-time constant, so calling code copies the value in when it is
 * built, and an edited value only takes effect in code that is rebuilt. The attribute on each
 * field only records metadata: a category and a friendly name. Three unattributed constants in the
 * Menu group give shorter names to ids already defined elsewhere in the class.
 */
namespace RewiredConsts {
public static partial class Action {
    
    // Default
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "move_vertical")]
    public const int Default_Move_Vertical = 1;
    
    /// <summary>
    /// Declaration order does not decide the value. Horizontal movement is id 0 even though it
    /// comes after vertical movement's 1, so code must use these names and never rely on field
    /// order or position. The named attribute arguments only set metadata that can be read through
    /// reflection; the compiler never checks them against the constant's name or value.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "move_horizontal")]
    public const int Default_Move_Horizontal = 0;
    
    /// <summary>
    /// Ids 0 through 6 are the core movement, jump, dive, grab and look actions. The alternate jump
    /// further down has its own id, 73, so a read of Default_Jump never reports input bound only to
    /// the alternate jump.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "controls_jump")]
    public const int Default_Jump = 2;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "controls_dive")]
    public const int Default_Dive = 3;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "controls_grab")]
    public const int Default_Grab = 4;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "look_horizontal")]
    public const int Default_Look_Horizontal = 5;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "look_vertical")]
    public const int Default_Look_Vertical = 6;
    
    /// <summary>
    /// The four emote ids are consecutive, 26 to 29, so Default_Emote1 + 3 equals Default_Emote4.
    /// Inserting a new id inside this run would break any arithmetic that depends on that offset.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "controls_emote01")]
    public const int Default_Emote1 = 26;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "controls_emote02")]
    public const int Default_Emote2 = 27;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "controls_emote03")]
    public const int Default_Emote3 = 28;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "controls_emote04")]
    public const int Default_Emote4 = 29;
    
    /// <summary>
    /// The friendly name here is plain words with a space, while most Default entries use
    /// lower-case underscore keys. Friendly names follow no enforced pattern; only the int
    /// identifies the action.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "Toggle Camera")]
    public const int Default_Toggle_Camera = 39;
    
    /// <summary>
    /// The DefaultTouch group reuses the friendly name "recenter_camera" with id 238. Matching
    /// friendly names do not merge actions: 40 and 238 stay two separate ids that are read
    /// independently.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "recenter_camera")]
    public const int Default_Recenter_Camera = 40;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "controls_open_in_game_menu")]
    public const int Default_OpenInGameMenu = 57;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "controls_show_names")]
    public const int Default_ShowNames = 69;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "controls_alt_jump")]
    public const int Default_AltJump = 73;
    
    /// <summary>
    /// The constant name and the friendly name differ here. Nothing links the two, so renaming one
    /// leaves the other unchanged, and callers compile against the constant name, not the attribute
    /// text.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "controls_hold_to_walk_invisibeans")]
    public const int Default_HoldToWalk = 187;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "controls_reset_timeattack_run")]
    public const int Default_ResetRun = 199;
    
    /// <summary>
    /// Its attribute puts it in the Default category with movement and jump, not in any of the
    /// LevelEditor groups, even though it concerns the level editor. Category follows the attribute
    /// alone.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "LevelEditorSkipLevelValidation")]
    public const int Default_LevelEditorSkipLevelValidation = 239;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "controls_use_powerup")]
    public const int Default_Use_Powerup = 240;
    
    // Menu
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "UIPreviousTab")]
    public const int Menu_UIPreviousTab = 9;
    
    /// <summary>
    /// The previous and next tab ids sit next to each other at 9 and 10. The quick-tab pair further
    /// down, 156 and 157, is separate, so reading one pair never reports presses bound to the
    /// other.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "UINextTab")]
    public const int Menu_UINextTab = 10;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Ready")]
    public const int Menu_Ready = 11;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Continue")]
    public const int Menu_Continue = 12;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "UIHorizontal")]
    public const int Menu_UIHorizontal = 13;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "UIVertical")]
    public const int Menu_UIVertical = 14;
    
    /// <summary>
    /// The value 15 is also reached through UISelect2. Any change here moves both names together,
    /// because UISelect2 is defined from this constant and not from its own literal.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "UISubmit")]
    public const int Menu_UISubmit = 15;
    
    /// <summary>
    /// Cancel is 16, directly after submit's 15. The PlayerReport, PrivateLobbies, Popup and level
    /// editor groups each have their own cancel id, so a read of this one does not report those.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "UICancel")]
    public const int Menu_UICancel = 16;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "PageColour")]
    public const int Menu_PageColour = 30;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "PagePattern")]
    public const int Menu_PagePattern = 31;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "PageCostumeTop")]
    public const int Menu_PageCostumeBottom = 32;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "PageCostumeTop")]
    public const int Menu_PageCostumeTop = 33;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "UIParty")]
    public const int Menu_UIParty = 67;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "SettingsReset")]
    public const int Menu_SettingsReset = 71;
    
    // The title screen's content-branch override combo (both face buttons held); no input
    // configuration ships, so they take the next free ids.
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Button_Left_Single_ContentBranchOverrideSquareSquare")]
    public const int Menu_Button_Left_Single_ContentBranchOverrideSquareSquare = 241;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Button_Bottom_ContentBranchOverrideCrossX")]
    public const int Menu_Button_Bottom_ContentBranchOverrideCrossX = 242;
    
    // The select reads of RewiredPlayerExtensions: the editor reticle's confirm, the menu submit
    // and the object menu's select.
    public const int UISelect = LevelEditorReticle_Confirm_Action;
    /// <summary>
    /// Resolves to 15. It adds a second name for the menu submit action rather than a new action,
    /// so any code comparing action ids sees it as equal to Menu_UISubmit.
    /// </summary>
    public const int UISelect2 = Menu_UISubmit;
    /// <summary>
    /// Takes 120 from a constant declared much further down. C# resolves const fields by
    /// dependency, not by text order, the same way UISelect above gets 212 from
    /// LevelEditorReticle_Confirm_Action. None of these three carries the attribute, so attribute
    /// metadata lists only the original names.
    /// </summary>
    public const int LevelSelected = LevelEditorObjectMenu_LevelEditorMenuSelectObject;
    
    /// <summary>
    /// The friendly name can be a full descriptive sentence. It is a string in attribute metadata
    /// and plays no part in which action the id selects.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Rotates the plinth and the fall guy in menu")]
    public const int Menu_RotatePlinth = 72;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "ShowSelector")]
    public const int Menu_ShowSelector = 75;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "LobbyHost")]
    public const int Menu_LobbyHost = 78;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "LobbyJoin")]
    public const int Menu_LobbyJoin = 79;
    
    /// <summary>
    /// Listed after LobbyJoin's 79 but holds 76. Ids inside a group are not kept in ascending
    /// order. A new id has to be checked against every value in the class, not made by adding one
    /// to the last entry of a group.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "ShowSupportID")]
    public const int Menu_ShowSupportID = 76;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Newsfeed")]
    public const int Menu_Newsfeed = 77;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "ToggleCode")]
    public const int Menu_ToggleCode = 84;
    
    /// <summary>
    /// Holds 96 although it comes before the player list's 95, another case where field order and
    /// id order differ inside the same group.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "PrivateLobbyShowSelector")]
    public const int Menu_PrivateLobbyShowSelector = 96;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "PrivateLobbyPlayerList")]
    public const int Menu_PrivateLobbyPlayerList = 95;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "UILink")]
    public const int Menu_UILink = 86;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Report")]
    public const int Menu_Report = 87;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Favourite")]
    public const int Menu_Favourite = 97;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "MobileEsc")]
    public const int Menu_MobileEsc = 98;
    
    /// <summary>
    /// The costume toggle is 155. Together with the quick tabs at 156 and 157, it sits in a
    /// different numeric range from the older menu ids in the 9 to 98 span.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Toggle Costume")]
    public const int Menu_ToggleCostume = 155;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "UIPreviousQuickTab")]
    public const int Menu_UIPreviousQuickTab = 156;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "UINextQuickTab")]
    public const int Menu_UINextQuickTab = 157;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Settings")]
    public const int Menu_Settings = 163;
    
    /// <summary>
    /// Settings is 163 and the season pass shortcut is 164. The season pass purchase flow itself
    /// uses a separate range in SeasonPassRewards, 158 to 162.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "ShowSeasonPass")]
    public const int Menu_ShowSeasonPass = 164;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Timers")]
    public const int Menu_Timers = 179;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "SeasonPassTierSkipBuy")]
    public const int Menu_SeasonPassTierSkipBuy = 180;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "ShowChallenges")]
    public const int Menu_ShowChallenges = 185;
    
    /// <summary>
    /// Next challenge is 182, previous challenge 183 and the challenge axis 184, yet all three come
    /// after ShowChallenges at 185. When searching for a free id, read the values, not the
    /// positions.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "UINextChallenge")]
    public const int Menu_UINextChallenge = 182;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "UIPreviousChallenge")]
    public const int Menu_UIPreviousChallenge = 183;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "UIChallengeHorizontal")]
    public const int Menu_UIChallengeHorizontal = 184;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "FullscreenPreview")]
    public const int Menu_FullscreenPreview = 198;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "SupportReturns")]
    public const int Menu_SupportReturns = 203;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "ReportLevel")]
    public const int Menu_ReportLevel = 223;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "EnterCode")]
    public const int Menu_EnterCode = 224;
    
    /// <summary>
    /// The four emote menu ids run consecutively from 233 to 236, so Menu_EmoteMenu1 + 3 equals
    /// Menu_EmoteMenu4. They are distinct from the in-play emote ids 26 to 29, so code reading one
    /// set never sees presses on the other.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "EmoteMenu1")]
    public const int Menu_EmoteMenu1 = 233;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "EmoteMenu2")]
    public const int Menu_EmoteMenu2 = 234;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "EmoteMenu3")]
    public const int Menu_EmoteMenu3 = 235;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Menu", friendlyName = "EmoteMenu4")]
    public const int Menu_EmoteMenu4 = 236;
    
    // Spectator
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Spectator", friendlyName = "Next Camera Mode")]
    public const int Spectator_Next_Camera_Mode = 21;
    
    /// <summary>
    /// Cycling left and right are adjacent ids, 24 and 25. Next camera mode above is 21 and exiting
    /// spectator mode is 34.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Spectator", friendlyName = "Cycle Camera Left")]
    public const int Spectator_Cycle_Camera_Left = 24;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Spectator", friendlyName = "Cycle Camera Right")]
    public const int Spectator_Cycle_Camera_Right = 25;
    
    /// <summary>
    /// Exiting spectator mode has its own id, apart from every menu cancel, so a generic cancel
    /// read does not report it.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Spectator", friendlyName = "ExitSpectatorMode")]
    public const int Spectator_ExitSpectatorMode = 34;
    
    // Qualification
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Qualification", friendlyName = "Exit Qualification")]
    public const int Qualification_ExitQualification = 36;
    
    /// <summary>
    /// Continue is 38 and exit is 36 above; the two qualification actions are not adjacent.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Qualification", friendlyName = "Continue Qualification")]
    public const int Qualification_ContinueQualification = 38;
    
    // Popup
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Popup", friendlyName = "Popup_Confirm")]
    public const int Popup_Popup_Confirm = 41;
    
    /// <summary>
    /// Holds 178, although it is listed between confirm at 41 and cancel at 42. Popup ids span two
    /// ranges: 41 to 43 and 178, 196 and 197.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Popup", friendlyName = "Popup_Action")]
    public const int Popup_Popup_Action = 178;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Popup", friendlyName = "Popup_Cancel")]
    public const int Popup_Popup_Cancel = 42;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Popup", friendlyName = "Popup_Horizontal")]
    public const int Popup_Popup_Horizontal = 43;
    
    /// <summary>
    /// Previous and next are 196 and 197, well away from the popup horizontal axis at 43. Code that
    /// pages a popup through buttons reads these ids, not that axis.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Popup", friendlyName = "Popup_Previous")]
    public const int Popup_Popup_Previous = 196;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Popup", friendlyName = "Popup_Next")]
    public const int Popup_Popup_Next = 197;
    
    // Rewards
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Rewards", friendlyName = "Rewards_Cancel")]
    public const int Rewards_Rewards_Cancel = 53;
    
    /// <summary>
    /// The reward screen's cancel, continue and equip take 53, 54 and 55. The equip id differs from
    /// SeasonPassRewards_Equip's 160.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Rewards", friendlyName = "Rewards_Continue")]
    public const int Rewards_Rewards_Continue = 54;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Rewards", friendlyName = "Rewards_Equip")]
    public const int Rewards_Rewards_Equip = 55;
    
    // Debug
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "L3")]
    public const int Debug_L3 = 63;
    
    /// <summary>
    /// The two stick-click debug ids are consecutive, 63 and 64, followed by the debug tab up and
    /// down pair, 65 and 66.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "R3")]
    public const int Debug_R3 = 64;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "DebugTabUp")]
    public const int Debug_DebugTabUp = 65;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "DebugTabDown")]
    public const int Debug_DebugTabDown = 66;
    
    /// <summary>
    /// No-clip toggle is 165 and its vertical movement axis is 166.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "NoClip")]
    public const int Debug_NoClip = 165;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "NoClipVerticalMove")]
    public const int Debug_NoClipVerticalMove = 166;
    
    /// <summary>
    /// Holds 168, the same value as PartyMenu_Party_Confirm, so a read through either name queries
    /// the same action whatever category the two attributes name. Changing one literal without the
    /// other splits them into different ids.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "Party_Confirm")]
    public const int Debug_Party_Confirm = 168;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "DebugSelectCharacterDataUI")]
    public const int Debug_DebugSelectCharacterDataUI = 177;
    
    /// <summary>
    /// The character ragdoll debug action is 189, between Default_HoldToWalk at 187 and
    /// PartyMenuPermanentShortcuts_Party_Close at 190.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "DebugCharacterRagdoll")]
    public const int Debug_DebugCharacterRagdoll = 189;
    
    // Reserved
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Reserved", friendlyName = "Reserved")]
    public const int Reserved_Reserved = 70;
    
    // Customiser
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Customiser", friendlyName = "Random")]
    public const int Customiser_Random = 74;
    
    // PrivateLobbies
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "PrivateLobbies", friendlyName = "Confirm")]
    public const int PrivateLobbies_Confirm = 82;
    
    /// <summary>
    /// Confirm and cancel are 82 and 83, but edit code is 85 because 84 already belongs to
    /// Menu_ToggleCode.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "PrivateLobbies", friendlyName = "Cancel")]
    public const int PrivateLobbies_Cancel = 83;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "PrivateLobbies", friendlyName = "EditCode")]
    public const int PrivateLobbies_EditCode = 85;
    
    /// <summary>
    /// Holds 226, far from the other lobby ids. It is a separate action from PrivateLobbies_Confirm
    /// at 82, so the two are read and bound independently.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "PrivateLobbies", friendlyName = "ConfirmNotSpace")]
    public const int PrivateLobbies_ConfirmNotSpace = 226;
    
    // PlayerReport
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "PlayerReport", friendlyName = "UIVerticalPlayerReport")]
    public const int PlayerReport_UIVerticalPlayerReport = 91;
    
    /// <summary>
    /// The player report screen has its own vertical, submit and cancel ids, 91 to 93. Reads of the
    /// general menu ids 14, 15 and 16 do not report these.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "PlayerReport", friendlyName = "UISubmitPlayerReport")]
    public const int PlayerReport_UISubmitPlayerReport = 92;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "PlayerReport", friendlyName = "UICancelPlayerReport")]
    public const int PlayerReport_UICancelPlayerReport = 93;
    
    // BottomNavBar
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "BottomNavBar", friendlyName = "NavBar_Exit")]
    public const int BottomNavBar_NavBar_Exit = 94;
    
    // LevelEditorReticle
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Move_Reticle_Vertical")]
    public const int LevelEditorReticle_Move_Reticle_Vertical = 99;
    
    /// <summary>
    /// Reticle movement takes 99 and 100, and camera movement 101 and 102, each split into separate
    /// vertical and horizontal ids.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Move_Reticle_Horizontal")]
    public const int LevelEditorReticle_Move_Reticle_Horizontal = 100;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Move_Camera_Vertical")]
    public const int LevelEditorReticle_Move_Camera_Vertical = 101;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Move_Camera_Horizontal")]
    public const int LevelEditorReticle_Move_Camera_Horizontal = 102;
    
    /// <summary>
    /// Zooming has two button ids and a separate axis id, 103 to 105. Code that wants zoom from
    /// both kinds of binding has to read each.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Zoom_Camera_In_Button")]
    public const int LevelEditorReticle_Zoom_Camera_In_Button = 103;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Zoom_Camera_Out_Button")]
    public const int LevelEditorReticle_Zoom_Camera_Out_Button = 104;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Zoom_Camera_Axis")]
    public const int LevelEditorReticle_Zoom_Camera_Axis = 105;
    
    /// <summary>
    /// Reticle up and down are 106 and 107, separate ids from the vertical movement id 99.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Reticle_Up")]
    public const int LevelEditorReticle_Reticle_Up = 106;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Reticle_Down")]
    public const int LevelEditorReticle_Reticle_Down = 107;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Open_Object_Menu")]
    public const int LevelEditorReticle_Open_Object_Menu = 108;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Cancel_Action")]
    public const int LevelEditorReticle_Cancel_Action = 109;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Clone_Object")]
    public const int LevelEditorReticle_Clone_Object = 110;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Enter_Test_Mode")]
    public const int LevelEditorReticle_Enter_Test_Mode = 111;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Rotate_Left")]
    public const int LevelEditorReticle_Rotate_Left = 112;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Rotate_Right")]
    public const int LevelEditorReticle_Rotate_Right = 113;
    
    /// <summary>
    /// The tilt group runs consecutively from 128 to 132: the tilt toggle first, then up, down,
    /// left and right.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Tilt_Object")]
    public const int LevelEditorReticle_Tilt_Object = 128;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Tilt_Up")]
    public const int LevelEditorReticle_Tilt_Up = 129;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Tilt_Down")]
    public const int LevelEditorReticle_Tilt_Down = 130;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Tilt_Left")]
    public const int LevelEditorReticle_Tilt_Left = 131;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Tilt_Right")]
    public const int LevelEditorReticle_Tilt_Right = 132;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Delete_Object")]
    public const int LevelEditorReticle_Delete_Object = 133;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Object_Parameters")]
    public const int LevelEditorReticle_Object_Parameters = 134;
    
    /// <summary>
    /// The four parameter directions are consecutive, 135 to 138, right after Object_Parameters at
    /// 134.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Parameters_Up")]
    public const int LevelEditorReticle_Parameters_Up = 135;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Parameters_Down")]
    public const int LevelEditorReticle_Parameters_Down = 136;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Parameters_Left")]
    public const int LevelEditorReticle_Parameters_Left = 137;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Parameters_Right")]
    public const int LevelEditorReticle_Parameters_Right = 138;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "ShowHideChecklist")]
    public const int LevelEditorReticle_ShowHideChecklist = 139;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "OpenAdvancedSettings")]
    public const int LevelEditorReticle_OpenAdvancedSettings = 140;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "ResetRotation")]
    public const int LevelEditorReticle_ResetRotation = 141;
    
    /// <summary>
    /// The library, parameters and radial openers begin a second reticle range, 204 to 213,
    /// separate from the 99 to 141 block above.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Open_Library")]
    public const int LevelEditorReticle_Open_Library = 204;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Open_Parameters")]
    public const int LevelEditorReticle_Open_Parameters = 205;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Open_Radial")]
    public const int LevelEditorReticle_Open_Radial = 206;
    
    /// <summary>
    /// Undo and redo are 207 and 208, while their shortcut versions are 209 and 210. They are four
    /// separate ids, so a read of Undo does not report the shortcut binding.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Undo")]
    public const int LevelEditorReticle_Undo = 207;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Redo")]
    public const int LevelEditorReticle_Redo = 208;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Undo_Shortcut")]
    public const int LevelEditorReticle_Undo_Shortcut = 209;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Redo_Shortcut")]
    public const int LevelEditorReticle_Redo_Shortcut = 210;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "MultiSelect_Toggle")]
    public const int LevelEditorReticle_MultiSelect_Toggle = 211;
    
    /// <summary>
    /// The value 212 is also reached through UISelect, so changing it changes that alias as well.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Confirm_Action")]
    public const int LevelEditorReticle_Confirm_Action = 212;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "MultiSelect_Paint_Selection")]
    public const int LevelEditorReticle_MultiSelect_Paint_Selection = 213;
    
    /// <summary>
    /// Closing the object menu has its own id, 231, apart from opening it at 108.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Close_Object_Menu")]
    public const int LevelEditorReticle_Close_Object_Menu = 231;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorReticle", friendlyName = "Open Settings")]
    public const int LevelEditorReticle_Open_Settings = 232;
    
    // LevelEditorObjectMenu
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorObjectMenu", friendlyName = "LevelEditorMenuNextObject")]
    public const int LevelEditorObjectMenu_LevelEditorMenuNextObject = 115;
    
    /// <summary>
    /// Next and previous object are 115 and 116, and the next and previous category pair follows at
    /// 117 and 118.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorObjectMenu", friendlyName = "LevelEditorMenuPrevObject")]
    public const int LevelEditorObjectMenu_LevelEditorMenuPrevObject = 116;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorObjectMenu", friendlyName = "LevelEditorMenuNextCategory")]
    public const int LevelEditorObjectMenu_LevelEditorMenuNextCategory = 117;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorObjectMenu", friendlyName = "LevelEditorMenuPrevCategory")]
    public const int LevelEditorObjectMenu_LevelEditorMenuPrevCategory = 118;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorObjectMenu", friendlyName = "LevelEditorMenuLeave")]
    public const int LevelEditorObjectMenu_LevelEditorMenuLeave = 119;
    
    /// <summary>
    /// The value 120 is also reached through LevelSelected, so changing it moves that alias too.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorObjectMenu", friendlyName = "LevelEditorMenuSelectObject")]
    public const int LevelEditorObjectMenu_LevelEditorMenuSelectObject = 120;
    
    /// <summary>
    /// The horizontal, open folder, close folder and vertical actions occupy 214 to 217, separate
    /// from the object menu's original 115 to 120 block.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorObjectMenu", friendlyName = "LevelEditorMenuObjectsHorizontal")]
    public const int LevelEditorObjectMenu_LevelEditorMenuObjectsHorizontal = 214;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorObjectMenu", friendlyName = "LevelEditorMenuObjectsOpenFolder")]
    public const int LevelEditorObjectMenu_LevelEditorMenuObjectsOpenFolder = 215;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorObjectMenu", friendlyName = "LevelEditorMenuObjectsCloseFolder")]
    public const int LevelEditorObjectMenu_LevelEditorMenuObjectsCloseFolder = 216;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorObjectMenu", friendlyName = "LevelEditorMenuObjectsVertical")]
    public const int LevelEditorObjectMenu_LevelEditorMenuObjectsVertical = 217;
    
    // LevelEditorUINavigation
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorUINavigation", friendlyName = "LevelEditorUINavHorizontal")]
    public const int LevelEditorUINavigation_LevelEditorUINavHorizontal = 121;
    
    /// <summary>
    /// The level editor navigation ids run from 121 to 127: horizontal, vertical, submit, cancel,
    /// settings close, delete and duplicate.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorUINavigation", friendlyName = "LevelEditorUINavVertical")]
    public const int LevelEditorUINavigation_LevelEditorUINavVertical = 122;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorUINavigation", friendlyName = "LevelEditorUINavSubmit")]
    public const int LevelEditorUINavigation_LevelEditorUINavSubmit = 123;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorUINavigation", friendlyName = "LevelEditorUINavCancel")]
    public const int LevelEditorUINavigation_LevelEditorUINavCancel = 124;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorUINavigation", friendlyName = "LevelEditorUINavSettingsClose")]
    public const int LevelEditorUINavigation_LevelEditorUINavSettingsClose = 125;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorUINavigation", friendlyName = "LevelEditorUINavDeleteLevel")]
    public const int LevelEditorUINavigation_LevelEditorUINavDeleteLevel = 126;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorUINavigation", friendlyName = "LevelEditorUINavDuplicateLevel")]
    public const int LevelEditorUINavigation_LevelEditorUINavDuplicateLevel = 127;
    
    /// <summary>
    /// The second and third horizontal axes are 218 and 219. Their positive and negative ids
    /// further down, 227 to 230, are separate actions and are read independently of these axes.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorUINavigation", friendlyName = "LevelEditorUINavHorizontal2")]
    public const int LevelEditorUINavigation_LevelEditorUINavHorizontal2 = 218;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorUINavigation", friendlyName = "LevelEditorUINavHorizontal3")]
    public const int LevelEditorUINavigation_LevelEditorUINavHorizontal3 = 219;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorUINavigation", friendlyName = "LevelEditorUINavRulebook")]
    public const int LevelEditorUINavigation_LevelEditorUINavRulebook = 220;
    
    /// <summary>
    /// Submit-enter is 221, a different id from LevelEditorUINavSubmit at 123, so reading one does
    /// not report the other.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorUINavigation", friendlyName = "LevelEditorUINavSubmitEnter")]
    public const int LevelEditorUINavigation_LevelEditorUINavSubmitEnter = 221;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorUINavigation", friendlyName = "LevelEditorUINavHorizontal2Positive")]
    public const int LevelEditorUINavigation_LevelEditorUINavHorizontal2Positive = 227;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorUINavigation", friendlyName = "LevelEditorUINavHorizontal2Negative")]
    public const int LevelEditorUINavigation_LevelEditorUINavHorizontal2Negative = 228;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorUINavigation", friendlyName = "LevelEditorUINavHorizontal3Positive")]
    public const int LevelEditorUINavigation_LevelEditorUINavHorizontal3Positive = 229;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LevelEditorUINavigation", friendlyName = "LevelEditorUINavHorizontal3Negative")]
    public const int LevelEditorUINavigation_LevelEditorUINavHorizontal3Negative = 230;
    
    // CaptureTools
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "CaptureTools", friendlyName = "Toggle Free Cam")]
    public const int CaptureTools_Toggle_Free_Cam = 142;
    
    /// <summary>
    /// The capture tools ids run consecutively from 142 to 152, starting with the free camera
    /// toggle.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "CaptureTools", friendlyName = "Increase Camera Speed")]
    public const int CaptureTools_Increase_Camera_Speed = 143;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "CaptureTools", friendlyName = "Decrease Camera Speed")]
    public const int CaptureTools_Decrease_Camera_Speed = 144;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "CaptureTools", friendlyName = "Camera Sprint")]
    public const int CaptureTools_Camera_Sprint = 145;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "CaptureTools", friendlyName = "Camera Tilt Left")]
    public const int CaptureTools_Camera_Tilt_Left = 146;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "CaptureTools", friendlyName = "Camera Tilt Right")]
    public const int CaptureTools_Camera_Tilt_Right = 147;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "CaptureTools", friendlyName = "Toggle UI")]
    public const int CaptureTools_Toggle_UI = 148;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "CaptureTools", friendlyName = "Take Screenshot")]
    public const int CaptureTools_Take_Screenshot = 149;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "CaptureTools", friendlyName = "Zoom")]
    public const int CaptureTools_Zoom = 150;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "CaptureTools", friendlyName = "Toggle Menu Background")]
    public const int CaptureTools_Toggle_Menu_Background = 151;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "CaptureTools", friendlyName = "Lock Spectator Camera Rotation")]
    public const int CaptureTools_Lock_Spectator_Camera_Rotation = 152;
    
    /// <summary>
    /// Depth is 186, outside the 142 to 152 capture block.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "CaptureTools", friendlyName = "Depth")]
    public const int CaptureTools_Depth = 186;
    
    /// <summary>
    /// Increasing camera rotation speed is 200, and decreasing it below is 202, not 201.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "CaptureTools", friendlyName = "Increase Camera Rot Speed")]
    public const int CaptureTools_Increase_Camera_Rot_Speed = 200;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "CaptureTools", friendlyName = "Decrease Camera Rot Speed")]
    public const int CaptureTools_Decrease_Camera_Rot_Speed = 202;
    
    // SeasonPassRewards
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "SeasonPassRewards", friendlyName = "NextReward")]
    public const int SeasonPassRewards_NextReward = 158;
    
    /// <summary>
    /// The season pass reward screen ids run consecutively from 158 to 162. Equip here, 160,
    /// differs from the Rewards group's equip at 55.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "SeasonPassRewards", friendlyName = "SkipSequence")]
    public const int SeasonPassRewards_SkipSequence = 159;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "SeasonPassRewards", friendlyName = "Equip")]
    public const int SeasonPassRewards_Equip = 160;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "SeasonPassRewards", friendlyName = "BuySeasonPass")]
    public const int SeasonPassRewards_BuySeasonPass = 161;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "SeasonPassRewards", friendlyName = "SkipTierButton")]
    public const int SeasonPassRewards_SkipTierButton = 162;
    
    // PartyMenuPermanentShortcuts
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "PartyMenuPermanentShortcuts", friendlyName = "ActivateMic")]
    public const int PartyMenuPermanentShortcuts_ActivateMic = 172;
    
    /// <summary>
    /// The party toggle is 173 and party close below is 190; the two are read as separate actions.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "PartyMenuPermanentShortcuts", friendlyName = "Party_Toggle")]
    public const int PartyMenuPermanentShortcuts_Party_Toggle = 173;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "PartyMenuPermanentShortcuts", friendlyName = "Party_Close")]
    public const int PartyMenuPermanentShortcuts_Party_Close = 190;
    
    // PartyMenu
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "PartyMenu", friendlyName = "Party_Confirm")]
    public const int PartyMenu_Party_Confirm = 168;
    
    /// <summary>
    /// The party navigation axes are 170 and 171, and the party cancel below is 181.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "PartyMenu", friendlyName = "Party_Horizontal")]
    public const int PartyMenu_Party_Horizontal = 170;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "PartyMenu", friendlyName = "Party_Vertical")]
    public const int PartyMenu_Party_Vertical = 171;
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "PartyMenu", friendlyName = "Party_Cancel")]
    public const int PartyMenu_Party_Cancel = 181;
    
    /// <summary>
    /// Mute is 195, just before Popup_Popup_Previous at 196.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "PartyMenu", friendlyName = "Mute")]
    public const int PartyMenu_Mute = 195;
    
    // EOSOverlay
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "EOSOverlay", friendlyName = "Overlay_Toggle")]
    public const int EOSOverlay_Overlay_Toggle = 174;
    
    /// <summary>
    /// The overlay toggle and close are 174 and 175. The keyboard modifier below takes 191, outside
    /// that pair.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "EOSOverlay", friendlyName = "Overlay_Close")]
    public const int EOSOverlay_Overlay_Close = 175;
    
    /// <summary>
    /// A separate id, 191, from the overlay toggle at 174, so the modifier is read as its own
    /// action rather than as part of the toggle.
    /// </summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "EOSOverlay", friendlyName = "Overlay_Toggle_Keyboard_Modifier")]
    public const int EOSOverlay_Overlay_Toggle_Keyboard_Modifier = 191;
    
    // ListeningToAllKeys
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "ListeningToAllKeys", friendlyName = "KeyPressed")]
    public const int ListeningToAllKeys_KeyPressed = 192;
    
    // DefaultTouch
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "DefaultTouch", friendlyName = "recenter_camera")]
    public const int DefaultTouch_Touch_Recenter_Camera = 238;
    
    // LEM
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "LEM", friendlyName = "ShowShareCodePopup")]
    public const int LEM_ShowShareCodePopup = 222;
    
    // ToastNotification
    
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "ToastNotification", friendlyName = "Send_Invite")]
    public const int ToastNotification_Send_Invite = 225;
}
}

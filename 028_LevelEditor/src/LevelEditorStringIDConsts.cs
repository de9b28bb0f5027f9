/*
 * Gathers the editor's string IDs as public constants, grouped into regions: HUD terms, sections,
 * HUD info messages, parameters, powerup and carry parameters, measurements, item names, undo
 * options and rulebook UI. Every value except NO_KEY_FOUND begins with "wle_". Most numbered ones
 * follow a "wle_param_N" or "wle_item_NNN" pattern. Being const, each value is copied into every
 * caller at compile time, so changing a value only reaches other assemblies once they are rebuilt.
 * The class has no state and no methods.
 */
using System;

/// <summary>
/// Constant names don't always match their values; for example, DisableGroundObject is "wle_floor"
/// and Up is "wle_camera_up". When tracing a string back to its use, search by the value rather
/// than the name.
/// </summary>
public static class LevelEditorStringIDConsts
{
	#region HUD Terms
	/// <summary>
	/// The keys in this first HUD terms block are words after the "wle_" prefix rather than
	/// numbers.
	/// </summary>
	public const string Art = "wle_art";
	public const string Speed = "wle_speed";
	public const string DoorSpeed = "wle_doorspeed";
	public const string Doors = "wle_doors";
	public const string NumberOfPlatforms = "wle_num_platforms";
	public const string MaxTilt = "wle_max_tilt";
	public const string CooldownPattern = "wle_cooldown_pattern";
	public const string SlopeDistance = "wle_slope_distance";
	public const string EdgeType = "wle_edge_type";
	/// <summary>
	/// The four colour keys use the colour word alone, with no shared colour prefix.
	/// </summary>
	public const string ColourYellow = "wle_yellow";
	public const string ColourBlue = "wle_blue";
	public const string ColourPink = "wle_pink";
	public const string ColourRed = "wle_red";
	public const string Beams = "wle_beams";
	public const string RaisedTime = "wle_raised_time";
	public const string LoweredTime = "wle_lowered_time";
	public const string Shape = "wle_shape";
	public const string Length = "wle_length";
	public const string Height = "wle_height";
	public const string Width = "wle_width";
	public const string Depth = "wle_depth";
	public const string Scale = "wle_scale";
	public const string Reset = "wle_reset";
	#endregion

	#region Sections
	/// <summary>
	/// Section keys are the plural object name run together in lower case, as in
	/// "wle_wreckingballs".
	/// </summary>
	public const string WreckingBalls = "wle_wreckingballs";
	public const string SpinningClubs = "wle_spinningclubs";
	public const string RotatingLogs = "wle_rotatinglogs";
	public const string PunchingBlocks = "wle_punchingblocks";
	public const string Flippers = "wle_flippers";
	#endregion

	#region HUDInfoMessages
	/// <summary>
	/// Up and Down resolve to camera keys, while PlayMode and BuildMode are "wle_play" and
	/// "wle_build".
	/// </summary>
	public const string Up = "wle_camera_up";
	public const string Down = "wle_camera_down";
	public const string Drift = "wle_drift";
	public const string Overhang = "wle_overhang";
	public const string Pile = "wle_pile";
	public const string ObjectsSelected = "wle_objectsselected";
	public const string PlayMode = "wle_play";
	public const string BuildMode = "wle_build";
	#endregion
	#region HUD Terms
	/// <summary>
	/// This is a second region named HUD Terms. #region names only control folding in the editor
	/// and are ignored by the compiler, so the repeated name has no effect.
	/// </summary>
	public const string Full = "wle_full";
	public const string Half = "wle_half";
	public const string DefaultName = "wle_default_name";
	public const string Walls = "wle_walls";
	public const string Slim = "wle_slim";
	public const string Wide = "wle_wide";
	public const string DisableGroundObject = "wle_floor";
	public const string Thickness = "wle_thickness";
	#endregion HUD Terms

	#region Parameters
	#region Level Size
	/// <summary>
	/// The five level sizes take wle_param_03 to wle_param_07 in size order, from ExtraSmall to
	/// ExtraLarge.
	/// </summary>
	public const string ExtraSmall = "wle_param_03";
	public const string Small = "wle_param_04";
	public const string Medium = "wle_param_05";
	public const string Large = "wle_param_06";
	public const string ExtraLarge = "wle_param_07";

	#endregion Level Size

	#region Common Params
	/// <summary>
	/// Parameter numbers are written with at least two digits (08, 09, then 10), while item numbers
	/// below use three. So a parameter key built from 8 reads wle_param_08, but an item key built
	/// from 8 reads wle_item_008.
	/// </summary>
	public const string Random = "wle_param_08";
	public const string VerySlow = "wle_param_09";
	public const string Slow = "wle_param_10";
	public const string Fast = "wle_param_11";
	public const string VeryFast = "wle_param_12";

	public const string Normal = "wle_param_13";
	public const string VeryWeak = "wle_param_14";
	/// <summary>
	/// Weakest and Strongest take 106 and 107, while their neighbours use 14 to 17. Key numbers
	/// therefore follow neither strength order nor declaration order.
	/// </summary>
	public const string Weakest = "wle_param_106";
	public const string Weak = "wle_param_15";
	public const string VeryStrong = "wle_param_16";
	public const string Strongest = "wle_param_107";
	public const string Strong = "wle_param_17";

	public const string Single = "wle_param_18";
	public const string Double = "wle_param_19";

	public const string Clockwise = "wle_param_20";
	public const string Anticlockwise = "wle_param_21";

	/// <summary>
	/// The slope terms run 22 to 25 in the order Gentle, Moderate, Steep, then Flat.
	/// </summary>
	public const string Gentle = "wle_param_22";
	public const string Moderate = "wle_param_23";
	public const string Steep = "wle_param_24";
	public const string Flat = "wle_param_25";

	public const string Left = "wle_param_26";
	public const string Right = "wle_param_27";

	public const string Direction = "wle_param_28";
	public const string Colour = "wle_param_29";
	public const string StartDelay = "wle_param_30";
	/// <summary>
	/// StartActive uses a named suffix instead of a number, although its neighbours are numbered.
	/// </summary>
	public const string StartActive = "wle_param_start_active";
	public const string Cooldown = "wle_param_31";
	public const string Style = "wle_param_32";
	public const string Gradient = "wle_param_33";
	public const string Type = "wle_param_34";
	public const string Forwards = "wle_param_35";
	public const string Reversed = "wle_param_36";
	public const string Heavy = "wle_param_37";
	public const string Light = "wle_param_38";
	public const string Power = "wle_param_39";
	public const string Repeat = "wle_param_40";
	public const string Once = "wle_param_41";
	/// <summary>
	/// Short is "wle_short", but its counterpart Long is "wle_param_42", so the pair comes from
	/// different key families.
	/// </summary>
	public const string Short = "wle_short";
	public const string Long = "wle_param_42";
	public const string Tilt = "wle_param_43";

	public const string RotationSpeed = "wle_param_44";

	#endregion Common Params

	#region Terms
	/// <summary>
	/// Disk alone uses a word key; the other shape terms continue the numbered series from 45.
	/// </summary>
	public const string Disk = "wle_disk";
	public const string Hexagon = "wle_param_45";
	public const string Hourglass = "wle_param_46";
	public const string Triangle = "wle_param_47";
	public const string Rhomboid = "wle_param_48";
	public const string Chevron = "wle_param_49";
	public const string Diamond = "wle_param_50";
	public const string Padding = "wle_param_51";
	public const string NoPadding = "wle_param_52";
	public const string Wheel = "wle_param_53";
	public const string Beam = "wle_param_54";
	public const string DoubleBeam = "wle_param_55";
	public const string MovementPattern = "wle_param_56";
	public const string Alternate = "wle_param_58";
	public const string Range = "wle_param_59";
	public const string Force = "wle_param_60";
	public const string Layout = "wle_param_61";
	public const string NumberOfDoors = "wle_param_62";
	public const string NumberOfOpenDoors = "wle_param_63";
	public const string Wave = "wle_param_64";
	public const string Synchronized = "wle_param_65";
	public const string InvertDirection = "wle_param_66";
	public const string Rings = "wle_param_67";
	public const string Obstacle = "wle_param_68";
	public const string NumberOfObstacles = "wle_param_69";
	public const string SwingingAxes = "wle_param_70";
	public const string Fan = "wle_param_71";
	public const string Face = "wle_param_72";
	public const string Rainbow = "wle_param_73";
	public const string Stiffness = "wle_param_74";
	public const string Weight = "wle_param_75";
	public const string TriggerMode = "wle_param_76";
	public const string WindDistance = "wle_param_77";
	public const string StartWaitTime = "wle_param_78";
	public const string EndWaitTime = "wle_param_79";
	public const string SwingSpeed = "wle_param_80";
	public const string MaxDistance = "wle_param_81";
	public const string RandomDirection = "wle_param_82";
	public const string AmmoType = "wle_param_83";
	public const string Banana = "wle_param_84";
	public const string Watermelon = "wle_param_85";
	public const string Orange = "wle_param_86";
	public const string Apple = "wle_param_87";
	public const string Strawberry = "wle_param_88";
	public const string Blueberry = "wle_param_89";
	public const string Log = "wle_param_90";
	public const string Football = "wle_param_91";
	public const string RugbyBall = "wle_param_92";
	public const string Egg = "wle_param_93";
	public const string Confetti = "wle_param_94";
	public const string Boulder = "wle_param_95";
	/// <summary>
	/// The four numbered boulders use the suffixes boulder_1 to boulder_4, separate from Boulder's
	/// wle_param_95.
	/// </summary>
	public const string Boulder1 = "wle_param_boulder_1";
	public const string Boulder2 = "wle_param_boulder_2";
	public const string Boulder3 = "wle_param_boulder_3";
	public const string Boulder4 = "wle_param_boulder_4";
	public const string Accuracy = "wle_param_96";
	public const string Focused = "wle_param_97";
	public const string Scattered = "wle_param_98";
	public const string Bumpers = "wle_param_99";
	public const string Breakable = "wle_param_100";
	public const string Respawn = "wle_param_101";
	public const string RespawnDelay = "wle_param_102";
	/// <summary>
	/// VeryShort and VeryLong are 103 and 104, well away from Short and Long above.
	/// </summary>
	public const string VeryShort = "wle_param_103";
	public const string VeryLong = "wle_param_104";
	public const string Yeet = "wle_param_105";
	#endregion Terms

	/// <summary>
	/// These six keys, 110 to 115, sit after the Terms region but still inside the Parameters
	/// region.
	/// </summary>
	public const string Bin = "wle_param_110";
	public const string Cursor = "wle_param_111";
	public const string Hand = "wle_param_112";
	public const string House = "wle_param_113";
	public const string WiFi = "wle_param_114";
	public const string Speaker = "wle_param_115";
	#endregion Parameters

	#region Powerup Terms
	/// <summary>
	/// ConfettiCannon's value, wle_item_119, is the same string as Item_ConfettiCannon's. A single
	/// switch statement therefore can't use both constants as case labels.
	/// </summary>
	public const string PowerAmmo = "wle_param_116";
	/// <summary>
	/// HourglassAmmo is wle_param_117, a different key from the Hourglass shape term at
	/// wle_param_45.
	/// </summary>
	public const string HourglassAmmo = "wle_param_117";
	public const string ConfettiCannon = "wle_item_119";
	#endregion

	#region Carry Params
	/// <summary>
	/// Carry keys run from wle_param_120 to wle_param_129 in declaration order.
	/// </summary>
	public const string CarryType = "wle_param_120";
	public const string CarryQuantity = "wle_param_121";
	public const string CarryBlock = "wle_param_122";
	public const string CarryHeavyBlock = "wle_param_123";
	public const string CarryBasketfall = "wle_param_124";
	public const string CarryFanUpward = "wle_param_125";
	public const string CarryFanForward = "wle_param_126";
	public const string CarryPuncherUpward = "wle_param_127";
	public const string CarryPuncherForward = "wle_param_128";
	public const string CarryBlastBall = "wle_param_129";
	#endregion Carry Params

	#region Powerup Params
	/// <summary>
	/// The powerup keys are not in numeric order: Duration is 140 but is declared before Cooldown
	/// at 138, and Infinite is 141.
	/// </summary>
	public const string PowerupType = "wle_param_135";
	public const string PowerupSpawnQuantity = "wle_param_136";
	public const string PowerupUses = "wle_param_137";
	public const string PowerupDuration = "wle_param_140";
	public const string PowerupCooldown = "wle_param_138";
	public const string Infinite = "wle_param_141";
	#endregion Powerup Params

	/// <summary>
	/// On and Off come from a toolstatus family of keys rather than the parameter series.
	/// </summary>
	public const string On = "wle_toolstatus_on";
	public const string Off = "wle_toolstatus_off";

	#region Measument
	public const string Size = "wle_size";
	public const string Few = "wle_few";
	public const string Average = "wle_average";
	public const string Many = "wle_many";

	public const string Duration = "wle_duration";
	#endregion

	/// <summary>
	/// NO_KEY_FOUND is the only value without the "wle_" prefix and contains spaces and
	/// punctuation. It can therefore never equal any other value in this class.
	/// </summary>
	public const string NO_KEY_FOUND = "NO KEY FOUND!";
	#region Item Names
	/// <summary>
	/// Item keys are zero-padded three-digit wle_item numbers from 001 to 124 in declaration order,
	/// after which the series resumes at 135, 136 and 138.
	/// </summary>
	public const string Item_Arch = "wle_item_001";
	public const string Item_Balloon = "wle_item_002";
	public const string Item_Banner = "wle_item_003";
	public const string Item_Blimp = "wle_item_004";
	public const string Item_BlizzardFan = "wle_item_005";
	public const string Item_MovingFan = "wle_item_006";
	public const string Item_Bumper = "wle_item_007";
	public const string Item_TriggerButton = "wle_item_008";
	public const string Item_CannonCaged = "wle_item_009";
	public const string Item_Cannon = "wle_item_010";
	public const string Item_Checkpoint = "wle_item_011";
	public const string Item_CliffPlatform = "wle_item_012";
	public const string Item_Cloud = "wle_item_013";
	public const string Item_ConveyorBelt = "wle_item_014";
	public const string Item_ConveyorFloor = "wle_item_015";
	public const string Item_ConveyorRamp = "wle_item_016";
	public const string Item_CornerPlatform = "wle_item_017";
	public const string Item_CurvedDivider = "wle_item_018";
	public const string Item_CurvedEdge = "wle_item_019";
	public const string Item_Drawbridge = "wle_item_020";
	public const string Item_Fan = "wle_item_021";
	public const string Item_FanBeam = "wle_item_022";
	public const string Item_FinishLine = "wle_item_023";
	public const string Item_Flag = "wle_item_024";
	public const string Item_FlipperBlock = "wle_item_025";
	public const string Item_SignArrow_Helper = "wle_item_026";
	public const string Item_CannonFloating = "wle_item_027";
	public const string Item_Sign = "wle_item_028";
	public const string Item_BlizzardFan_Flat = "wle_item_029";
	public const string Item_SlimeFloor = "wle_item_030";
	public const string Item_SlimeSlide = "wle_item_031";
	public const string Item_SlimePole = "wle_item_032";
	public const string Item_HoleyHalfPipe = "wle_item_033";
	public const string Item_BasicBlock = "wle_item_034";
	public const string Item_BasicFloor = "wle_item_035";
	public const string Item_BasicRamp = "wle_item_036";
	public const string Item_BasicTriangle = "wle_item_037";
	public const string Item_HoopPlatform = "wle_item_038";
	public const string Item_SlippyWall = "wle_item_039";
	public const string Item_PaddedBeam = "wle_item_040";
	public const string Item_BumperBlock = "wle_item_041";
	public const string Item_PaddedMound = "wle_item_042";
	public const string Item_BumperTriangle = "wle_item_043";
	public const string Item_PaddedWall = "wle_item_044";
	public const string Item_ThreetoOnePlatform = "wle_item_045";
	public const string Item_TwotoOnePlatform = "wle_item_046";
	public const string Item_PushBox = "wle_item_047";
	public const string Item_PushRamp = "wle_item_048";
	public const string Item_PushBox_Fan = "wle_item_049";
	public const string Item_MovingBumper = "wle_item_050";
	public const string Item_MovingBlock = "wle_item_051";
	public const string Item_Pillar = "wle_item_052";
	public const string Item_PunchingGlove = "wle_item_053";
	public const string Item_PunchingGlove_Flat = "wle_item_054";
	public const string Item_Rainbow = "wle_item_055";
	public const string Item_RotatingHammer = "wle_item_056";
	public const string Item_RotatingWall = "wle_item_057";
	public const string Item_SlippySlope = "wle_item_058";
	public const string Item_PaddedBlock = "wle_item_059";
	public const string Item_PaddedPillar = "wle_item_060";
	public const string Item_BasicDiamond = "wle_item_061";
	public const string Item_PaddedFloor = "wle_item_062";
	public const string Item_PaddedFunnelPlatform = "wle_item_063";
	public const string Item_PaddedRamp = "wle_item_064";
	public const string Item_PaddedSemicircle = "wle_item_065";
	public const string Item_PaddedTriangle = "wle_item_066";
	public const string Item_SpeedBump = "wle_item_067";
	public const string Item_RotatingBeam_Short = "wle_item_068";
	public const string Item_RotatingBeam = "wle_item_069";
	public const string Item_ThiccBonkus = "wle_item_070";
	public const string Item_SpinningPlate = "wle_item_071";
	public const string Item_SpinningBlade = "wle_item_072";
	public const string Item_CannonFloor = "wle_item_073";
	public const string Item_StartLine = "wle_item_074";
	public const string Item_SwingingAxe = "wle_item_075";
	public const string Item_Tree = "wle_item_076";
	public const string Item_Turnstile = "wle_item_077";
	public const string Item_Barrier = "wle_item_078";
	public const string Item_BarrierMedieval = "wle_item_079";
	public const string Item_BarrierWinter = "wle_item_080";
	public const string Item_Pendulum = "wle_item_081";
	public const string Item_Yeetus = "wle_item_082";
	public const string Item_RoundedPlatform = "wle_item_083";
	public const string Item_SemicirclePlatform = "wle_item_084";
	public const string Item_Playpen = "wle_item_085";
	public const string Item_BowlPlatform = "wle_item_086";
	public const string Item_RockSlabs = "wle_item_087";
	public const string Item_MovingPlatform = "wle_item_088";
	public const string Item_Drone = "wle_item_089";
	public const string Item_SnowyMound = "wle_item_090";
	public const string Item_SnowyBlock = "wle_item_091";
	public const string Item_SlippyFloor = "wle_item_092";
	public const string Item_SpikeLog = "wle_item_093";
	public const string Item_ExpandingBalloon = "wle_item_094";
	public const string Item_ExpandingFrog = "wle_item_095";
	public const string Item_Drum = "wle_item_096";
	public const string Item_BasicEdge = "wle_item_097";
	/// <summary>
	/// The four _Custom variants take 098 to 101, apart from their base items; for example,
	/// Item_CurvedDivider is 018.
	/// </summary>
	public const string Item_CurvedDivider_Custom = "wle_item_098";
	public const string Item_CurvedEdge_Custom = "wle_item_099";
	public const string Item_BasicRamp_Custom = "wle_item_100";
	public const string Item_PaddedRamp_Custom = "wle_item_101";
	public const string Item_SpinningPlateMaze = "wle_item_102";
	public const string Item_RotatingBeamMaze = "wle_item_103";
	public const string Item_SpinField = "wle_item_104";
	public const string Item_Trench = "wle_item_105";
	public const string Item_CannonBattery = "wle_item_106";
	public const string Item_DoorDash = "wle_item_107";
	public const string Item_ConveyorClimb = "wle_item_108";
	public const string Item_HelterSkelter = "wle_item_109";
	public const string Item_GateCrash = "wle_item_110";
	public const string Item_Pit = "wle_item_111";
	public const string Item_HoleyHalfpipe_Obstacles = "wle_item_112";
	public const string Item_SlalomClimb = "wle_item_113";
	public const string Item_SlippySlalom = "wle_item_114";
	public const string Item_RotatingTunnel = "wle_item_115";
	public const string Item_BlockPen = "wle_item_116";
	public const string Item_MovingBumperRing = "wle_item_117";
	public const string Item_HoleintheWall = "wle_item_118";
	/// <summary>
	/// This is the same value as the ConfettiCannon powerup term above.
	/// </summary>
	public const string Item_ConfettiCannon = "wle_item_119";
	public const string Item_Fillet = "wle_item_120";
	public const string Item_Seesaw = "wle_item_121";
	public const string Item_CameraTrap = "wle_item_122";
	public const string Item_TriggerVolume = "wle_item_123";
	public const string Item_FloatingMultiCannon = "wle_item_124";

	public const string Item_SpeedArch = "wle_item_135";
	public const string Item_SpeedArchDouble = "wle_item_136";
	public const string Item_Powerup = "wle_item_138";

	#endregion
	#region UndoOptions

	/// <summary>
	/// Each undo action value is wle_undoaction_ followed by the lower-case form of the constant's
	/// suffix; for example, UndoAction_Resized gives wle_undoaction_resized.
	/// </summary>
	public const string UndoAction_Cloned = "wle_undoaction_cloned";
	public const string UndoAction_Created = "wle_undoaction_created";
	public const string UndoAction_Deleted = "wle_undoaction_deleted";
	public const string UndoAction_Edited = "wle_undoaction_edited";
	public const string UndoAction_Linked = "wle_undoaction_linked";
	public const string UndoAction_Selected = "wle_undoaction_selected";
	public const string UndoAction_Start = "wle_undoaction_start";
	public const string UndoAction_Resized = "wle_undoaction_resized";
	public const string UndoAction_Transformed = "wle_undoaction_transformed";
	public const string UndoAction_Unknown = "wle_undoaction_unknown";
	public const string UndoAction_Unlinked = "wle_undoaction_unlinked";
	public const string UndoAction_Unselected = "wle_undoaction_unselected";

	#endregion UndoOptions

	#region RuleBook_UI Elements
	/// <summary>
	/// The title and subtitle keys for the rename and description popups end in _1 and _2, while
	/// their placeholders use named keys.
	/// </summary>
	public const string RuleBook_EditName_Popup_Title = "wle_rename_1";
	public const string RuleBook_EditName_Popup_Subtitle = "wle_rename_2";
	public const string RuleBook_EditName_Popup_Placeholder = "wle_placeholder_level_name";

	public const string RuleBook_EditDescription_Popup_Title = "wle_setdescription_1";
	public const string RuleBook_EditDescription_Popup_Subtitle = "wle_setdescription_2";
	public const string RuleBook_EditDescription_Popup_Placeholder = "wle_placeholder_level_description";

	public const string RuleBook_DuplicateName_ERROR = "wle_error_duplicatename";

	/// <summary>
	/// The one-winner and all-winners keys share the wle_qual_percent_ prefix, ending in one and
	/// all.
	/// </summary>
	public const string RuleBook_OneWinner_LocalisationKey = "wle_qual_percent_one";
	public const string RuleBook_AllWinners_LocalisationKey = "wle_qual_percent_all";
	#endregion RuleBook_UI
}

/*
 * Holds one placed level-editor object as a flat set of nullable fields. Each field is bound by a
 * JsonProperty attribute to a fixed string from the nested ParameterKey table, so Newtonsoft.Json
 * reads and writes it under that exact name. Nested objects such as children, receivers, triggers,
 * walls and components reuse this same type, so one saved object can hold a tree. Callers that
 * only know a parameter name use GetParameterByKey and SetParameterByKey, two switch statements
 * that must list the same keys and fields. TryGetParameterByKeyEnum adds string-to-enum parsing on
 * top of the getter. Equals and GetHashCode compare field by field, not by reference.
 */
using System;
using System.Collections.Generic;
using FG.Common.LevelEditor.Undo.Serialization;
using MIVAREX.Utility;
using Newtonsoft.Json;

namespace FG.Common.LevelEditor.Serialization {
    /// <summary>
    /// Serialization schema to export variables properties from capital letters.
    /// Must not rename variables that are stored in serialized data.
    /// </summary>
    [Serializable]
    public class UGCObjectDataSchema : IEquatable<UGCObjectDataSchema> {
        /// <summary>
        /// String constants that serve both as JSON property names in the attributes below and as
        /// case labels in the two key switches. The text of each value is what sits in saved data,
        /// so changing a value means data stored under the old text no longer binds to its field.
        /// The C# constant name, by contrast, can be renamed freely. Several values contain spaces,
        /// mixed case or upper case, for example "Local Scale" or "SLOPE_DIST", and must match the
        /// stored text character for character.
        /// </summary>
        public static class ParameterKey {
            /// <summary>
            /// The identity, transform and snap keys from here down to ChildrenKey are used only by
            /// the JSON attributes. Neither GetParameterByKey nor SetParameterByKey has a case for
            /// them, so reading or writing Name, ID, GUID, Position, rotation, scale, group type,
            /// snap data or Children by key logs an error. Those fields are set directly on the
            /// object instead.
            /// </summary>
            public const string NameKey = "Name";
            public const string IDKey = "ID";
            /// <summary>
            /// 2025/01/23 - This key is obsolete as we no longer use a singleGUID and a variantGuid.
            /// </summary>
            public const string VariantGuidKey = "VariantGuid";
            /// <summary>
            /// Despite the plural text "GUIDs", the field bound to this key, GUID, holds a single
            /// nullable Guid, not a list.
            /// </summary>
            public const string GUIDsKey = "GUIDs";
            public const string PositionKey = "Position";
            public const string CurrentRotationKey = "CurrentRotation";
            /// <summary>
            /// No field in this class is bound to RotationKey; the object's rotation is stored
            /// under CurrentRotationKey.
            /// </summary>
            public const string RotationKey = "Rotation";
            /// <summary>
            /// The stored text includes a space, so "LocalScale" written without it would not bind
            /// to the LocalScale field.
            /// </summary>
            public const string LocalScaleKey = "Local Scale";
            public const string GroupTypeKey = "Group Type";
            
            public const string SnapStatusKey = "Snap Status";
            /// <summary>
            /// SnappedWith and SnapExceptions are stored as lists of SnapTarget objects. Each entry
            /// carries one Guid under SnapTargetKey.
            /// </summary>
            public const string SnappedWithKey = "SnappedWith";
            public const string SnapExceptionsKey = "SnapExceptions";
            /// <summary>
            /// 2025/01/23 - This key is obsolete as we no longer use a singleGUID and a variantGuid.
            /// </summary>
            public const string SnapTargetKey = "SnapTarget";
            
            // Other
            public const string ChildrenKey = "Children";
            /// <summary>
            /// Keys from here on name per-object parameters, and most of them can be reached by
            /// key. When adding a parameter, add the constant, the field with its JsonProperty, a
            /// case in both GetParameterByKey and SetParameterByKey, and a term in Equals and
            /// GetHashCode. A key left out of a switch only logs an error at runtime.
            /// </summary>
            public const string ParameterTextureIndexKey = "Parameter Texture Index";
            public const string RespawnDelayParamKey = "RespawnDelayParam";
            public const string WeightIndexParamKey = "WeightIndexParam";
            public const string CurrentTiltParamKey = "CurrentTiltParam";
            public const string StyleParamKey = "StyleParam";
            public const string DelayParameterKey = "DelayParameter";
            public const string CurrentScaleParamKey = "CurrentScaleParam";
            public const string CurrentRotationSpeedParamKey = "CurrentRotationSpeedParam";
            public const string RotationDirectionKey = "RotationDirection";
            public const string BumperRotationDirectionKey = "BumperRotationDirection";
            public const string RangeIndexParamKey = "RangeIndexParam";
            public const string MeshSwapParameterKey = "MeshSwapParameter";
            
            public const string CurrentFloorScaleParamKey = "CurrentFloorScaleParam";
            public const string ColourSwapIndexKey = "ColourSwapIndex";
            
            /// <summary>
            /// The upper-case, underscored text is the stored name of SlopeDist and has to be kept
            /// exactly as written.
            /// </summary>
            public const string SLOPE_DISTKey = "SLOPE_DIST";
            public const string CardinalDirectionParamKey = "CardinalDirectionParam";
            /// <summary>
            /// The stored text reads "OccurrenceChangeParam", which is not the spelling of the
            /// constant's name. The string is what binds saved data to OccurrenceChance, so it has
            /// to stay as written.
            /// </summary>
            public const string OccurrenceChanceParamKey = "OccurrenceChangeParam";
            public const string BiDirectionParamKey = "BiDirectionParam";
            public const string AmmoTypeIndexParamKey = "AmmoTypeIndexParam";
            public const string RespawnParamKey = "RespawnParam";
            public const string BreakableParamKey = "BreakableParam";
            public const string PremadeWallsParamKey = "PremadeWallsParam";
            /// <summary>
            /// "Random Direction" is the JSON name of the RandomDirection field.
            /// RandomDirectionParamKey has no field of its own: both switches route it to that same
            /// RandomDirection field, so either key reads or writes one shared value.
            /// </summary>
            public const string RandomDirectionKey = "Random Direction";
            public const string RandomDirectionParamKey = "RandomDirectionParam";
            
            /// <summary>
            /// Receivers is stored as an array of nested UGCObjectDataSchema objects. Fillets is
            /// stored as an array of UGCFilletDataSchema.
            /// </summary>
            public const string ReceiversKey = "Receivers";
            public const string FilletsKey = "Fillets";

            /// <summary>
            /// "Shader Scale" binds a float array, while the three floor keys after it bind single
            /// nullable floats.
            /// </summary>
            public const string ShaderScaleKey = "Shader Scale";
            public const string FloorPivotPosKey = "Floor Pivot Pos";
            public const string FloorDepthKey = "Floor Depth";
            public const string FloorIncrementAmountKey = "Floor Increment Amount";
            /// <summary>
            /// Binds the nullable OtherGuid field, which the switches can reach by key. This is
            /// different from the identity GUID field.
            /// </summary>
            public const string OtherGuidKey = "Other Guid";
            public const string ActiveKey = "Active";
            
            /// <summary>
            /// Triggers and WallsObjs hold arrays of nested schemas. GridRow and GridColumn hold
            /// nullable ints.
            /// </summary>
            public const string TriggersKey = "Triggers";
            public const string GridRowKey = "GridRow";
            public const string GridColumnKey = "GridColumn";
            public const string WallsObjsKey = "WallsObjs";
            /// <summary>
            /// 2025/01/23 - This key is obsolete as we no longer use a singleGUID and a variantGuid.
            /// </summary>
            public const string WallsGUIDKey = "Walls GUID";
            /// <summary>
            /// 2024/04 - Migrated to WallsObjs
            /// </summary>
            public const string WallsKey = "Walls";
            
            // Arch key constants
            public const string CurvatureKey = "Curvature";
            /// <summary>
            /// The "ID" pair binds nullable ints and the "GUID" pair further down binds nullable
            /// Guids. All four are separate fields, each with its own case in both switches.
            /// </summary>
            public const string PillarAIDKey = "PillarA ID";
            public const string PillarBIDKey = "PillarB ID";
            /// <summary>
            /// 2025/01/23 - This key is obsolete as we no longer use a singleGUID and a variantGuid.
            /// </summary>
            public const string PillarAGUIDKey = "PillarA GUID";
            public const string PillarBGUIDKey = "PillarB GUID";
            
            /// <summary>
            /// No field of this class is bound to these two keys, and neither switch has a case for
            /// them, so reaching them by key logs an error.
            /// </summary>
            public const string PlaceableAGuidKey = "PlaceableAGuid";
            public const string PlaceableBGuidKey = "PlaceableBGuid";

            // Floating Platform (moving obstacles)
            public const string LocalEndPositionKey = "Local End Position";
            
            /// <summary>
            /// The obstacle keys bind an int index, a string move pattern and an int count.
            /// MovePattern is one of the few string-typed parameters.
            /// </summary>
            public const string ObstacleIndexKey = "ObstacleIndex";
            public const string MovePatternKey = "MovePattern";
            public const string NumberOfObstaclesKey = "NumberOfObstacles";
            
            public const string SpriteLayoutKey = "SpriteLayout";
            public const string SpriteLayoutColorKey = "SpriteLayoutColor";
            
            /// <summary>
            /// These two stored names start in lower case. They bind the NumDoors and OpenDoors
            /// fields, and the switch cases use the lower-case constant names.
            /// </summary>
            public const string numDoorsKey = "numDoors";
            public const string openDoorsKey = "openDoors";

            /// <summary>
            /// Shape, Size, Direction and Speed bind string fields. Together with MovePattern,
            /// DiskType and Pattern, they are the only parameters reachable by key that can hold an
            /// enum name written through SetParameterByKey or read back through
            /// TryGetParameterByKeyEnum.
            /// </summary>
            public const string ShapeKey = "Shape";
            public const string SizeKey = "Size";
            public const string DirectionKey = "Direction";
            public const string SpeedKey = "Speed";
            public const string PaddingKey = "Padding";
            public const string WheelSpeedChangeKey = "WheelSpeedChange";
            public const string StartSpeedKey = "StartSpeed";
            public const string EndSpeedKey = "EndSpeed";
            public const string DiskTypeKey = "DiskType";
            public const string PatternKey = "Pattern";
            /// <summary>
            /// "Component Array" binds a List of nested schemas rather than an array, so
            /// SetParameterByKey needs a List instance for it.
            /// </summary>
            public const string ComponentArrayKey = "Component Array";

            /// <summary>
            /// Cooldown and CooldownParam further down have different stored names and separate
            /// fields. They are never merged.
            /// </summary>
            public const string CooldownKey = "Cooldown";
            public const string ProjectileParameterKey = "Projectile Parameter";
            public const string PowerIndexParamKey = "PowerIndexParam";
            
            public const string CooldownParamKey = "CooldownParam";
            public const string BeamsParamKey = "BeamsParam";
            public const string TriggerParamKey = "TriggerParam";
            public const string AccuracyKey = "Accuracy";
            public const string SpinningPropellerTypeParamKey = "SpinningPropellerTypeParam";
            public const string RampTypeParamKey = "RampTypeParam";
            public const string TurnstileTypeParamKey = "TurnstileTypeParam";
            public const string ArchTypeParamKey = "ArchTypeParam";

            public const string WindDistanceKey = "WindDistance";
            public const string BeamsAmountKey = "BeamsAmount";
            public const string STARTWAITTIMEKey = "STARTWAITTIME";
            public const string ENDWAITTIMEKey = "ENDWAITTIME";
            public const string SpeedIndexParamKey = "SpeedIndexParam";
            public const string ForceIndexParamKey = "ForceIndexParam";

            public const string BEAMSKey = "BEAMS"; // 2023/04/13 This key name conflicts with another. Keep both.
            /// <summary>
            /// "TYPE" binds the int? field Type, which is compared and hashed like the other int
            /// parameters.
            /// </summary>
            public const string TYPEKey = "TYPE";
            public const string DirectionParamKey = "DirectionParam";
            /// <summary>
            /// Both switches use this key, not InvertDirectionKey, to reach the InvertDirection
            /// field. The field's JSON attribute uses InvertDirectionKey, so saved data is read
            /// under "InvertDirection", while code that goes through the key switches must pass
            /// this constant.
            /// </summary>
            public const string LegacyInvertDirectionKey = "wle_param_66";
            public const string IceBlockDirectionParamKey = "IceBlockDirectionParam";
            public const string IceBlockGradientParamKey = "IceBlockGradientParam";
            public const string ShapeTypeParamKey = "ShapeTypeParam";
            public const string BumperAmountKey = "BUMPER_AMOUNT";
            /// <summary>
            /// These two constants lack the Key suffix but work like the others. Their text is the
            /// JSON name of CompoundPatternShape and HexTileRowCount.
            /// </summary>
            public const string COMPOUND_PATTERN_SHAPE_PARAM_NAME = "CompoundPatternShape";
            public const string HEX_TILE_ROW_NODE_NAME = "Hex_Tile_Param_Rows";
            public const string CannonSizeParamKey = "CannonSizeParam";
            /// <summary>
            /// JSON name of the InvertDirection field. No switch case uses it; key access to that
            /// field goes through LegacyInvertDirectionKey.
            /// </summary>
            public const string InvertDirectionKey = "InvertDirection";
            public const string StyleKey = "Style";
            /// <summary>
            /// "Painter Pos" binds a float array and "Surface Type" binds an int. Both stored names
            /// contain a space.
            /// </summary>
            public const string PainterPosKey = "Painter Pos";
            public const string BeamsTypeParamKey = "BeamsTypeParam";
            public const string RAISEDTIMEKey = "RAISEDTIME";
            public const string SurfaceTypeKey = "Surface Type";
            public const string LOWEREDTIMEKey = "LOWEREDTIME";
            public const string VisualScrollScalarKey = "Visual Scroll Scalar";
            public const string CategoryKey = "Category";
            public const string ReversedKey = "Reversed";
            /// <summary>
            /// Binds an array of UGCFilletSnapshotSchema, which Equals and GetHashCode hand to
            /// EqualityUtils.
            /// </summary>
            public const string FilletSnapshotKey = "FilletSnapshot";
            
            public const string CarryTypeIndexParamKey = "CarryTypeIndexParam";
            public const string CarryQuantityParamKey = "CarryQuantityParam";
            
            /// <summary>
            /// Binds the field HasGroundObjectDisabled, whose name does not follow the key text.
            /// Search by the key when tracing it.
            /// </summary>
            public const string DisableGroundObjectParamKey = "DisableGroundObjectParam";
            
            /// <summary>
            /// (Parameter key) -   Does the ground object start as active or inactive
            /// <para>Datatype   -  bool?</para>
            /// </summary>
            public const string StartActive = "StartActive";
            
            /// <summary>
            /// The four powerup keys all bind nullable ints and all have cases in both switches.
            /// </summary>
            public const string PowerupTypeParamKey = "PowerupTypeParam";
            public const string PowerupSpawnQuantityParamKey = "PowerupSpawnQuantityParam";
            public const string PowerupUsesParamKey = "PowerupUsesParam";
            public const string PowerupDurationParamKey = "PowerupDurationParam";
            
            /// <summary>
            /// The stored text is "ThicknessParam", without "Type", even though both the constant
            /// and the field ThicknessType include it.
            /// </summary>
            public const string ThicknessTypeParamKey = "ThicknessParam";
        }

        #region Attributes
        /// <summary>
        /// Name and GroupType are string fields outside the key switches. Equals compares them with
        /// string ==, which is ordinal and case-sensitive, so "Ramp" and "ramp" differ.
        /// </summary>
        [JsonProperty(ParameterKey.NameKey)]
        public string Name;

        /// <summary>
        /// A nullable int, so an object with no stored ID and one with ID 0 are not equal.
        /// </summary>
        [JsonProperty(ParameterKey.IDKey)]
        public int? ID;
        
        /// <summary>
        /// Shared same key between multi architecture gameobject place.
        /// </summary>
        [JsonProperty(ParameterKey.VariantGuidKey)]
        public Guid? VariantGuid;
        
        /// <summary>
        /// This originally was meant to be a single guid shared across contributing variants.
        /// Still supported, but will replace to be a list of Guids (to support multi-stock placement).
        /// </summary>
        [JsonProperty(ParameterKey.GUIDsKey)] 
        public Guid? GUID;

        /// <summary>
        /// Position, CurrentRotation and LocalScale are raw float arrays whose length this class
        /// does not fix. Equals and GetHashCode pass them to EqualityUtils.ArraysEqual and
        /// ArrayHashCode instead of comparing them with ==.
        /// </summary>
        [JsonProperty(ParameterKey.PositionKey)]
        public float[] Position;

        [JsonProperty(ParameterKey.CurrentRotationKey)]
        public float[] CurrentRotation;

        [JsonProperty(ParameterKey.LocalScaleKey)]
        public float[] LocalScale;

        [JsonProperty(ParameterKey.GroupTypeKey)]
        public string GroupType;

        /// <summary>
        /// Nullable, so a saved object may carry true, false or no value. Under lifted ==, a
        /// missing SnapStatus is not equal to a stored false.
        /// </summary>
        [JsonProperty(ParameterKey.SnapStatusKey)]
        public bool? SnapStatus;

        /// <summary>
        /// A list of SnapTarget entries. Equality for each entry rests on its Guid alone, through
        /// SnapTarget.Equals.
        /// </summary>
        [JsonProperty(ParameterKey.SnappedWithKey)]
        public List<SnapTarget> SnappedWith;

        [JsonProperty(ParameterKey.SnapExceptionsKey)]
        public List<SnapTarget> SnapExceptions;

        /// <summary>
        /// This value should only be stored centrally rather than in each ground object.
        /// </summary>
        [Obsolete("Deprecate")]
        [JsonProperty(ParameterKey.SnapTargetKey)]
        public Guid? SnapTargetGuid;

        /// <summary>
        /// Children, Receivers, Triggers and WallsObjs hold further objects of this same type, so a
        /// saved object forms a tree. Equals and GetHashCode pass these arrays to EqualityUtils,
        /// which decides how deep that comparison goes.
        /// </summary>
        [JsonProperty(ParameterKey.ChildrenKey)]
        public UGCObjectDataSchema[] Children;

        /// <summary>
        /// From this field onward, every field except InvertDirection is reachable through
        /// GetParameterByKey and SetParameterByKey under the key in its own attribute. The switches
        /// cast to the field's declared type, so an int? field must be given a boxed int or null.
        /// </summary>
        [JsonProperty(ParameterKey.ParameterTextureIndexKey)]
        public int? ParameterTextureIndex;
        
        [JsonProperty(ParameterKey.RespawnDelayParamKey)]
        public int? RespawnDelay;
        
        [JsonProperty(ParameterKey.WeightIndexParamKey)]
        public int? WeightIndex;

        [JsonProperty(ParameterKey.CurrentTiltParamKey)]
        public int? CurrentTilt;

        [JsonProperty(ParameterKey.StyleParamKey)] 
        public int? StyleParam;
        
        /// <summary>
        /// SetParameterByKey casts with (float?)value, which needs a boxed float. A boxed double
        /// such as 1.5, or a boxed int such as 2, throws InvalidCastException inside the try; the
        /// exception is logged and Delay keeps its previous value.
        /// </summary>
        [JsonProperty(ParameterKey.DelayParameterKey)]
        public float? Delay;

        /// <summary>
        /// CurrentScale is a float array, unlike CurrentTilt and CurrentRotationSpeed, which are
        /// ints. GetParameterByKey&lt;float[]&gt; returns the field's own array instance, not a
        /// copy.
        /// </summary>
        [JsonProperty(ParameterKey.CurrentScaleParamKey)]
        public float[] CurrentScale;

        [JsonProperty(ParameterKey.CurrentRotationSpeedParamKey)]
        public int? CurrentRotationSpeed;

        /// <summary>
        /// RotationDirection is a bool? while BumperRotationDirection below is an int?. Asking for
        /// the wrong one of these types through GetParameterByKey logs a cast error and returns
        /// default.
        /// </summary>
        [JsonProperty(ParameterKey.RotationDirectionKey)]
        public bool? RotationDirection;
        
        [JsonProperty(ParameterKey.BumperRotationDirectionKey)]
        public int? BumperRotationDirection;
        
        /// <summary>
        /// RangeIndex is an int? reached by RangeIndexParamKey. Its stored name carries the "Param"
        /// suffix that the field name drops.
        /// </summary>
        [JsonProperty(ParameterKey.RangeIndexParamKey)]
        public int? RangeIndex;
        
        /// <summary>
        /// Determines which variant of a GO to use (e.g. standard, night).
        /// </summary>
        [JsonProperty(ParameterKey.MeshSwapParameterKey)]
        public int? MeshSwap;

        /// <summary>
        /// CurrentFloorScale is a float array compared through EqualityUtils, like the other array
        /// fields.
        /// </summary>
        [JsonProperty(ParameterKey.CurrentFloorScaleParamKey)]
        public float[] CurrentFloorScale;
        
        [JsonProperty(ParameterKey.ColourSwapIndexKey)]
        public int? ColourSwapIndex;
        
        /// <summary>
        /// SlopeDist is stored under the upper-case "SLOPE_DIST" name.
        /// </summary>
        [JsonProperty(ParameterKey.SLOPE_DISTKey)]
        public int? SlopeDist;
        
        [JsonProperty(ParameterKey.CardinalDirectionParamKey)]
        public int? CardinalDirection;

        [JsonProperty(ParameterKey.OccurrenceChanceParamKey)]
        public int? OccurrenceChance;
        
        /// <summary>
        /// BiDirection and the bool? flags below are compared with lifted ==, so null, false and
        /// true are three distinct states.
        /// </summary>
        [JsonProperty(ParameterKey.BiDirectionParamKey)]
        public bool? BiDirection;

        [JsonProperty(ParameterKey.AmmoTypeIndexParamKey)]
        public int? AmmoTypeIndex;

        [JsonProperty(ParameterKey.RespawnParamKey)]
        public bool? Respawn;

        [JsonProperty(ParameterKey.BreakableParamKey)]
        public bool? Breakable;

        [JsonProperty(ParameterKey.PremadeWallsParamKey)]
        public bool? PremadeWalls;

        /// <summary>
        /// RandomDirection is reached through both RandomDirectionKey and RandomDirectionParamKey,
        /// but it is saved only under "Random Direction".
        /// </summary>
        [JsonProperty(ParameterKey.RandomDirectionKey)]
        public bool? RandomDirection;

        /// <summary>
        /// Receivers is a nested schema array. SetParameterByKey stores the array it is given by
        /// reference, so later edits to that array show up here.
        /// </summary>
        [JsonProperty(ParameterKey.ReceiversKey)]
        public UGCObjectDataSchema[] Receivers;
        
        /// <summary>
        /// Fillets is the one field that SetParameterByKey assigns with the as operator, so a value
        /// of the wrong type clears Fillets to null instead of being rejected.
        /// </summary>
        [JsonProperty(ParameterKey.FilletsKey)]
        public UGCFilletDataSchema[] Fillets;

        /// <summary>
        /// The model scale passed to a shader.
        /// </summary>
        [JsonProperty(ParameterKey.ShaderScaleKey)]
        public float[] ShaderScale;

        /// <summary>
        /// FloorPivotPos, FloorDepth and FloorIncrementAmount are single nullable floats. Equals
        /// compares them exactly, so 0.1f and a value computed to be close to it differ.
        /// </summary>
        [JsonProperty(ParameterKey.FloorPivotPosKey)]
        public float? FloorPivotPos;

        [JsonProperty(ParameterKey.FloorDepthKey)]
        public float? FloorDepth;

        [JsonProperty(ParameterKey.FloorIncrementAmountKey)]
        public float? FloorIncrementAmount;

        /// <summary>
        /// Typically the "other" somethingElse GUID (but lots of variants).
        /// </summary>
        [JsonProperty(ParameterKey.OtherGuidKey)] 
        public Guid? OtherGuid;

        /// <summary>
        /// Active is a bool?, so an object with no stored value is not equal to one stored as
        /// false.
        /// </summary>
        [JsonProperty(ParameterKey.ActiveKey)]
        public bool? Active;

        /// <summary>
        /// Triggers holds nested schema objects, while TriggerParam further down is a plain int?;
        /// the two are unrelated fields.
        /// </summary>
        [JsonProperty(ParameterKey.TriggersKey)]
        public UGCObjectDataSchema[] Triggers;

        /// <summary>
        /// GridRow and GridColumn are separate int? fields, each with its own key and switch case.
        /// </summary>
        [JsonProperty(ParameterKey.GridRowKey)]
        public int? GridRow;

        [JsonProperty(ParameterKey.GridColumnKey)]
        public int? GridColumn;

        /// <summary>
        /// WallsObjs is the only walls field that carries data. WallsKey and WallsGUIDKey have no
        /// field here.
        /// </summary>
        [JsonProperty(ParameterKey.WallsObjsKey)]
        public UGCObjectDataSchema[] WallsObjs;
        
        /// <summary>
        /// Arch curvature data.
        /// </summary>
        [JsonProperty(ParameterKey.CurvatureKey)]
        public float? Curvature;

        /// <summary>
        /// Arch pillar A RuntimeUniqueID.
        /// </summary>
        [JsonProperty(ParameterKey.PillarAIDKey)]
        public int? PillarAId;

        /// <summary>
        /// Arch pillar B RuntimeUniqueID.
        /// </summary>
        [JsonProperty(ParameterKey.PillarBIDKey)]
        public int? PillarBId;

        /// <summary>
        /// Arch pillar A GUID.
        /// </summary>
        [JsonProperty(ParameterKey.PillarAGUIDKey)]
        public Guid? PillarAGuid;

        /// <summary>
        /// Arch pillar B GUID.
        /// </summary>
        [JsonProperty(ParameterKey.PillarBGUIDKey)]
        public Guid? PillarBGuid;

        /// <summary>
        /// Floating platforms end position.
        /// </summary>
        [JsonProperty(ParameterKey.LocalEndPositionKey)]
        public float[] LocalEndPosition;

        /// <summary>
        /// The three obstacle fields are reachable by key. MovePattern is a string, while the other
        /// two are int?.
        /// </summary>
        [JsonProperty(ParameterKey.ObstacleIndexKey)]
        public int? ObstacleIndex;
        
        /// <summary>
        /// Being a string, MovePattern can receive an enum name from SetParameterByKey and can be
        /// parsed back by TryGetParameterByKeyEnum.
        /// </summary>
        [JsonProperty(ParameterKey.MovePatternKey)]
        public string MovePattern;
        
        /// <summary>
        /// NumberOfObstacles is an int?; passing a boxed long or short to SetParameterByKey fails
        /// the cast and is logged.
        /// </summary>
        [JsonProperty(ParameterKey.NumberOfObstaclesKey)]
        public int? NumberOfObstacles;

        /// <summary>
        /// "SpriteLayout" bumper graphics overlay parameter key.
        /// </summary>
        [JsonProperty(ParameterKey.SpriteLayoutKey)]
        public int? SpriteLayout;
        
        /// <summary>
        /// "SpriteLayoutColor" bumper graphics overlay parameter key.
        /// </summary>
        [JsonProperty(ParameterKey.SpriteLayoutColorKey)]
        public int? SpriteLayoutColor;

        /// <summary>
        /// "numDoors" blast door instance parameter key.
        /// </summary>
        [JsonProperty(ParameterKey.numDoorsKey)]
        public int? NumDoors;

        /// <summary>
        /// "openDoors" blast door instance parameter key.
        /// </summary>
        [JsonProperty(ParameterKey.openDoorsKey)]
        public int? OpenDoors;

        /// <summary>
        /// "Shape" bunker start data parameter key.
        /// </summary>
        [JsonProperty(ParameterKey.ShapeKey)]
        public string Shape;
        
        /// <summary>
        /// "Size" bunker start data parameter key.
        /// </summary>
        [JsonProperty(ParameterKey.SizeKey)]
        public string Size;
        
        /// <summary>
        /// "Direction" bunker start data parameter key.
        /// </summary>
        [JsonProperty(ParameterKey.DirectionKey)]
        public string Direction;
        
        /// <summary>
        /// "Speed" bunker start data parameter key.
        /// </summary>
        [JsonProperty(ParameterKey.SpeedKey)]
        public string Speed;
        
        /// <summary>
        /// "Padding" bunker start data parameter key.
        /// </summary>
        [JsonProperty(ParameterKey.PaddingKey)]
        public bool? Padding;

        // Ferris wheel (big wheel)

        [JsonProperty(ParameterKey.WheelSpeedChangeKey)]
        public bool? WheelSpeedChange;
        /// <summary>
        /// StartSpeed and EndSpeed are int? fields; WheelSpeedChange above them is a bool?.
        /// </summary>
        [JsonProperty(ParameterKey.StartSpeedKey)]
        public int? StartSpeed;
        
        /// <summary>
        /// StartActive sits between StartSpeed and EndSpeed and is bound to the constant
        /// StartActive, which has no Key suffix.
        /// </summary>
        [JsonProperty(ParameterKey.StartActive)]
        public bool? StartActive;
        /// <summary>
        /// EndSpeed is compared and hashed independently of StartSpeed.
        /// </summary>
        [JsonProperty(ParameterKey.EndSpeedKey)]
        public int? EndSpeed;

        // Laydown disc
        /// <summary>
        /// "DiskType" laydown disc parameter key.
        /// </summary>
        [JsonProperty(ParameterKey.DiskTypeKey)]
        public string DiskType;
        /// <summary>
        /// "Pattern" laydown disc parameter key.
        /// </summary>
        [JsonProperty(ParameterKey.PatternKey)]
        public string Pattern;

        /// <summary>
        /// "Component Array" material graphics overlay parameter key.
        /// </summary>
        [JsonProperty(ParameterKey.ComponentArrayKey)]
        public List<UGCObjectDataSchema> Components;

        /// <summary>
        /// "Cooldown" cannon turret parameter key.
        /// </summary>
        [JsonProperty(ParameterKey.CooldownKey)]
        public int? Cooldown;
        /// <summary>
        /// "Projectile Parameter" cannon turret parameter key.
        /// </summary>
        [JsonProperty(ParameterKey.ProjectileParameterKey)]
        public int? Projectile;
        /// <summary>
        /// "PowerIndexParam" cannon turret parameter key.
        /// </summary>
        [JsonProperty(ParameterKey.PowerIndexParamKey)]
        public int? PowerIndex;
        
        /// <summary>
        /// CooldownParam is stored, compared and reached by key separately from Cooldown, so
        /// setting one leaves the other as it was.
        /// </summary>
        [JsonProperty(ParameterKey.CooldownParamKey)]
        public int? CooldownParam;
        
        
        /// <summary>
        /// P12 laser templates parameter key.
        /// </summary>
        [JsonProperty(ParameterKey.BeamsParamKey)]
        public int? BeamsParam;
        /// <summary>
        /// TriggerParam is an int? parameter, unrelated to the Triggers array of nested schemas.
        /// </summary>
        [JsonProperty(ParameterKey.TriggerParamKey)]
        public int? TriggerParam;
        
        /// <summary>
        /// Accuracy is an int? with no unit stated in this class; callers decide how to read it.
        /// </summary>
        [JsonProperty(ParameterKey.AccuracyKey)]
        public int? Accuracy;
        
        
        /// <summary>
        /// "SpinningPropellerTypeParam" spinning propeller parameter key.
        /// </summary>
        [JsonProperty(ParameterKey.SpinningPropellerTypeParamKey)]
        public int? SpinningPropellerType;
        /// <summary>
        /// "RampTypeParam" ramp parameter key.
        /// </summary>
        [JsonProperty(ParameterKey.RampTypeParamKey)]
        public int? RampType;
        /// <summary>
        /// "TurnstileTypeParam" turnstile parameter key.
        /// </summary>
        [JsonProperty(ParameterKey.TurnstileTypeParamKey)]
        public int? TurnstileType;
        
        // Arch

        /// <summary>
        /// "ArchTypeParam" arch parameter key.
        /// </summary>
        [JsonProperty(ParameterKey.ArchTypeParamKey)]
        public int? ArchType;
        
        /// <summary>
        /// WindDistance, BeamsAmount, the two wait times and SpeedIndex are all int? fields.
        /// BeamsAmount, Beams, BeamsParam and BeamsTypeParam are four separate fields under four
        /// different keys.
        /// </summary>
        [JsonProperty(ParameterKey.WindDistanceKey)]
        public int? WindDistance;
        
        [JsonProperty(ParameterKey.BeamsAmountKey)]
        public int? BeamsAmount;
        
        /// <summary>
        /// StartWaitTime and EndWaitTime are stored under upper-case names without spaces.
        /// </summary>
        [JsonProperty(ParameterKey.STARTWAITTIMEKey)]
        public int? StartWaitTime;
        
        [JsonProperty(ParameterKey.ENDWAITTIMEKey)]
        public int? EndWaitTime;
        
        /// <summary>
        /// "SpeedIndexParam" beam maker parameter key.
        /// </summary>
        [JsonProperty(ParameterKey.SpeedIndexParamKey)]
        public int? SpeedIndex;
        
        /// <summary>
        /// "ForceIndexParam" unknown beam maker parameter key.
        /// </summary>
        [JsonProperty(ParameterKey.ForceIndexParamKey)]
        public int? ForceIndex;

        /// <summary>
        /// "BEAMS" beam maker parameter key.
        /// </summary>
        [JsonProperty(ParameterKey.BEAMSKey)] // 2023/04/13 This key name conflicts with another. Keep both.
        public int? Beams;
        
        /// <summary>
        /// "TYPE" paint parameter key.
        /// </summary>
        [JsonProperty(ParameterKey.TYPEKey)]
        public int? Type;
        
        /// <summary>
        /// "DirectionParam" ramp direction parameter key.
        /// </summary>
        [JsonProperty(ParameterKey.DirectionParamKey)]
        public int? DirectionParam;
        
        /// <summary>
        /// "InvertDirection" fans invert direction key.
        /// </summary>
        [JsonProperty(ParameterKey.InvertDirectionKey)]
        public bool? InvertDirection;

        /// <summary>
        /// "IceBlockDirectionParam" ice block direction parameter key.
        /// Will be replaced by DirectionParam in future.
        /// </summary>
        [JsonProperty(ParameterKey.IceBlockDirectionParamKey)]
        public int? IceBlockDirectionParam;
        
        /// <summary>
        /// "IceBlockGradientParam" ice block gradient parameter key.
        /// Will be replaced by GRADIENT in future.
        /// </summary>
        [JsonProperty(ParameterKey.IceBlockGradientParamKey)]
        public int? IceBlockGradientParam;
        
        /// <summary>
        /// "ShapeTypeParam" wind fan shape parameter key.
        /// </summary>
        [JsonProperty(ParameterKey.ShapeTypeParamKey)]
        public int? ShapeTypeParam;
        
        /// <summary>
        /// "BUMPER_AMOUNT" bumpers amount parameter key.
        /// </summary>
        [JsonProperty(ParameterKey.BumperAmountKey)]
        public int? BumperAmount;
        
        /// <summary>
        /// "CompoundPatternShape" node name for Compound Pattern Shape parameter.
        /// </summary>
        [JsonProperty(ParameterKey.COMPOUND_PATTERN_SHAPE_PARAM_NAME)]
        public int? CompoundPatternShape;

        /// <summary>
        /// "Hex_Tile_Param_Rows" node name for hex tile row count.
        /// </summary>
        [JsonProperty(ParameterKey.HEX_TILE_ROW_NODE_NAME)]
        public int? HexTileRowCount;
        
        /// <summary>
        /// CannonSizeParam is an int? reached by key like the other int parameters.
        /// </summary>
        [JsonProperty(ParameterKey.CannonSizeParamKey)]
        public int? CannonSizeParam;

        /// <summary>
        /// Style is an int? under "Style", distinct from StyleParam under "StyleParam"; each has
        /// its own case in both switches.
        /// </summary>
        [JsonProperty(ParameterKey.StyleKey)]
        public int? Style;

        /// <summary>
        /// PainterPos is a float array, compared in Equals through EqualityUtils.ArraysEqual.
        /// </summary>
        [JsonProperty(ParameterKey.PainterPosKey)]
        public float[] PainterPos;

        /// <summary>
        /// The block below binds ints, a float and a bool. RAISEDTIME and LOWEREDTIME keep their
        /// upper-case names as field names too.
        /// </summary>
        [JsonProperty(ParameterKey.BeamsTypeParamKey)]
        public int? BeamsTypeParam;
        [JsonProperty(ParameterKey.RAISEDTIMEKey)]
        public int? RAISEDTIME;
        [JsonProperty(ParameterKey.SurfaceTypeKey)]
        public int? SurfaceType;
        [JsonProperty(ParameterKey.LOWEREDTIMEKey)]
        public int? LOWEREDTIME;
        /// <summary>
        /// VisualScrollScalar is the only float? in this block, so SetParameterByKey needs a boxed
        /// float for it.
        /// </summary>
        [JsonProperty(ParameterKey.VisualScrollScalarKey)]
        public float? VisualScrollScalar;
        [JsonProperty(ParameterKey.CategoryKey)]
        public int? Category;
        [JsonProperty(ParameterKey.ReversedKey)]
        public bool? Reversed;

        /// <summary>
        /// FilletSnapshot is an array of UGCFilletSnapshotSchema. SetParameterByKey casts it
        /// directly, so a wrong type is logged and the field keeps its old value.
        /// </summary>
        [JsonProperty(ParameterKey.FilletSnapshotKey)]
        public UGCFilletSnapshotSchema[] FilletSnapshot;
        
        /// <summary>
        /// CarryType is stored under "CarryTypeIndexParam"; the field name drops the "Index" part.
        /// </summary>
        [JsonProperty(ParameterKey.CarryTypeIndexParamKey)]
        public int? CarryType;

        [JsonProperty(ParameterKey.CarryQuantityParamKey)]
        public int? CarryQuantity;

        /// <summary>
        /// Is the ground object enabled or disabled.
        /// </summary>
        [JsonProperty(ParameterKey.DisableGroundObjectParamKey)]
        public bool? HasGroundObjectDisabled;

        /// <summary>
        /// The powerup fields are int? values reached by key and compared with lifted ==.
        /// </summary>
        [JsonProperty(ParameterKey.PowerupTypeParamKey)]
        public int? PowerupType;
        
        [JsonProperty(ParameterKey.PowerupSpawnQuantityParamKey)]
        public int? PowerupSpawnQuantity;
        [JsonProperty(ParameterKey.PowerupUsesParamKey)]
        public int? PowerupUses;
        [JsonProperty(ParameterKey.PowerupDurationParamKey)]
        public int? PowerupDuration;
        
        /// <summary>
        /// Determines the advanced rail slide thickness parameter.
        /// </summary>
        [JsonProperty(ParameterKey.ThicknessTypeParamKey)]
        public int? ThicknessType;
        
        #endregion
        
        #region Helper Methods
        /// <summary>
        /// Records the state of a single parameter from game obj data.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="result"></param>
        /// <param name="defaultValue">Used when value is not in UGCDocument and is of type Enum.</param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public bool TryGetParameterByKeyEnum<T>(string key, out T result, T defaultValue = default(T)) where T : struct {
            
            // The raw value is fetched as a string, so this can only succeed for string-typed
            // fields such as Shape, Size, Direction, Speed, MovePattern, DiskType or Pattern.
            // Asking for an int? field such as StyleParam makes the cast inside GetParameterByKey
            // fail; that failure is logged and returns null here, which leads to the default-value
            // branch.
            var value = GetParameterByKey<string>(key);

            // A null value, from an unset field, an unknown key or a failed cast, ends here just
            // like an empty string. The method returns false with result set to defaultValue, so
            // callers get defaultValue whenever nothing usable was stored.
            if (String.IsNullOrEmpty(value)) {
                result = defaultValue;
                return false;
            }
            
            // Parsing is handed to EnumHelpers.TryConvertStringToEnum together with defaultValue
            // and a true flag. Whatever it leaves in result is passed back to the caller, and this
            // method returns true only when that helper does.
            if (EnumHelpers.TryConvertStringToEnum(value, out result, defaultValue, true)) return true;
            
            // A non-empty string that does not parse returns false, with result as EnumHelpers
            // left it.
            return false;
        }
        
        /// <summary>
        /// Stores the enum as its ToString name, so the value can only land in a string field; sent
        /// to an int? field, the cast fails and is logged. For a value with no defined name,
        /// ToString gives the number as text, so an undefined 3 is stored as "3".
        /// </summary>
        private void SetParameterByKeyEnum<T>(String key, T value) where T: Enum {
            var enumValue = value.ToString();
            // The value passed on is already a string, so the enum check at the top of
            // SetParameterByKey does not trigger again.
            SetParameterByKey(key, enumValue);
        }
        #endregion

        #region Parameters
        /// <summary>
        /// Records the state of a single parameter from game obj data.
        /// </summary>
        /// <param name="key"></param>
        /// <typeparam name="T">Must return types exactly as defined in nullables.
        /// If parameter does not exist, value may spit out an error and default is returned.</typeparam>
        public T GetParameterByKey<T>(string key)
        {
            // Starts as null so that the default branch and both catch handlers see null when no
            // field was read. The InvalidCastException message prints value?.GetType(), which
            // comes out empty when value is null.
            object value = null;
            try
            {
                // Each case copies one field into value. An int? holding a number boxes as a plain
                // int, and an int? without one boxes as null. Arrays and lists are handed back as
                // the same instance the field holds, so a caller that edits the returned array
                // also edits this object.
                switch (key)
                {
                    case ParameterKey.ParameterTextureIndexKey:
                        value = ParameterTextureIndex;
                        break;
                    case ParameterKey.RespawnDelayParamKey:
                        value = RespawnDelay;
                        break;
                    case ParameterKey.WeightIndexParamKey:
                        value = WeightIndex;
                        break;
                    case ParameterKey.CurrentTiltParamKey:
                        value = CurrentTilt;
                        break;
                    case ParameterKey.StyleParamKey:
                        value = StyleParam;
                        break;
                    case ParameterKey.DelayParameterKey:
                        value = Delay;
                        break;
                    case ParameterKey.CurrentScaleParamKey:
                        value = CurrentScale;
                        break;
                    case ParameterKey.CurrentRotationSpeedParamKey:
                        value = CurrentRotationSpeed;
                        break;
                    case ParameterKey.RotationDirectionKey:
                        value = RotationDirection;
                        break;
                    case ParameterKey.BumperRotationDirectionKey:
                        value = BumperRotationDirection;
                        break;
                    case ParameterKey.RangeIndexParamKey:
                        value = RangeIndex;
                        break;
                    case ParameterKey.MeshSwapParameterKey:
                        value = MeshSwap;
                        break;
                    case ParameterKey.CurrentFloorScaleParamKey:
                        value = CurrentFloorScale;
                        break;
                    case ParameterKey.ColourSwapIndexKey:
                        value = ColourSwapIndex;
                        break;
                    case ParameterKey.SLOPE_DISTKey:
                        value = SlopeDist;
                        break;
                    case ParameterKey.CardinalDirectionParamKey:
                        value = CardinalDirection;
                        break;
                    case ParameterKey.OccurrenceChanceParamKey:
                        value = OccurrenceChance;
                        break;
                    case ParameterKey.BiDirectionParamKey:
                        value = BiDirection;
                        break;
                    case ParameterKey.AmmoTypeIndexParamKey:
                        value = AmmoTypeIndex;
                        break;
                    case ParameterKey.RespawnParamKey:
                        value = Respawn;
                        break;
                    case ParameterKey.BreakableParamKey:
                        value = Breakable;
                        break;
                    case ParameterKey.PremadeWallsParamKey:
                        value = PremadeWalls;
                        break;
                    case ParameterKey.RandomDirectionKey:
                        value = RandomDirection;
                        break;
                    // Reads the same RandomDirection field as the case above, so both keys always
                    // return the same value.
                    case ParameterKey.RandomDirectionParamKey:
                        value = RandomDirection;
                        break;
                    case ParameterKey.ReceiversKey:
                        value = Receivers;
                        break;
                    case ParameterKey.FilletsKey:
                        value = Fillets;
                        break;
                    case ParameterKey.ShaderScaleKey:
                        value = ShaderScale;
                        break;
                    case ParameterKey.FloorPivotPosKey:
                        value = FloorPivotPos;
                        break;
                    case ParameterKey.FloorDepthKey:
                        value = FloorDepth;
                        break;
                    case ParameterKey.FloorIncrementAmountKey:
                        value = FloorIncrementAmount;
                        break;
                    case ParameterKey.OtherGuidKey:
                        value = OtherGuid;
                        break;
                    case ParameterKey.ActiveKey:
                        value = Active;
                        break;
                    case ParameterKey.TriggersKey:
                        value = Triggers;
                        break;
                    case ParameterKey.GridRowKey:
                        value = GridRow;
                        break;
                    case ParameterKey.GridColumnKey:
                        value = GridColumn;
                        break;
                    case ParameterKey.WallsObjsKey:
                        value = WallsObjs;
                        break;
                    case ParameterKey.CurvatureKey:
                        value = Curvature;
                        break;
                    case ParameterKey.PillarAIDKey:
                        value = PillarAId;
                        break;
                    case ParameterKey.PillarBIDKey:
                        value = PillarBId;
                        break;
                    case ParameterKey.PillarAGUIDKey:
                        value = PillarAGuid;
                        break;
                    case ParameterKey.PillarBGUIDKey:
                        value = PillarBGuid;
                        break;
                    case ParameterKey.LocalEndPositionKey:
                        value = LocalEndPosition;
                        break;
                    case ParameterKey.ObstacleIndexKey:
                        value = ObstacleIndex;
                        break;
                    case ParameterKey.MovePatternKey:
                        value = MovePattern;
                        break;
                    case ParameterKey.NumberOfObstaclesKey:
                        value = NumberOfObstacles;
                        break;
                    case ParameterKey.SpriteLayoutKey:
                        value = SpriteLayout;
                        break;
                    case ParameterKey.SpriteLayoutColorKey:
                        value = SpriteLayoutColor;
                        break;
                    case ParameterKey.numDoorsKey:
                        value = NumDoors;
                        break;
                    case ParameterKey.openDoorsKey:
                        value = OpenDoors;
                        break;
                    case ParameterKey.ShapeKey:
                        value = Shape;
                        break;
                    case ParameterKey.SizeKey:
                        value = Size;
                        break;
                    case ParameterKey.DirectionKey:
                        value = Direction;
                        break;
                    case ParameterKey.SpeedKey:
                        value = Speed;
                        break;
                    case ParameterKey.PaddingKey:
                        value = Padding;
                        break;
                    case ParameterKey.WheelSpeedChangeKey:
                        value = WheelSpeedChange;
                        break;
                    case ParameterKey.StartSpeedKey:
                        value = StartSpeed;
                        break;
                    case ParameterKey.StartActive:
                        value = StartActive;
                        break;
                    case ParameterKey.EndSpeedKey:
                        value = EndSpeed;
                        break;
                    case ParameterKey.DiskTypeKey:
                        value = DiskType;
                        break;
                    case ParameterKey.PatternKey:
                        value = Pattern;
                        break;
                    // Returns the Components list itself; adding to it changes this object and its
                    // equality result.
                    case ParameterKey.ComponentArrayKey:
                        value = Components;
                        break;
                    case ParameterKey.CooldownKey:
                        value = Cooldown;
                        break;
                    case ParameterKey.ProjectileParameterKey:
                        value = Projectile;
                        break;
                    case ParameterKey.PowerIndexParamKey:
                        value = PowerIndex;
                        break;
                    case ParameterKey.CooldownParamKey:
                        value = CooldownParam;
                        break;
                    case ParameterKey.BeamsParamKey:
                        value = BeamsParam;
                        break;
                    case ParameterKey.TriggerParamKey:
                        value = TriggerParam;
                        break;
                    case ParameterKey.AccuracyKey:
                        value = Accuracy;
                        break;
                    case ParameterKey.SpinningPropellerTypeParamKey:
                        value = SpinningPropellerType;
                        break;
                    case ParameterKey.RampTypeParamKey:
                        value = RampType;
                        break;
                    case ParameterKey.TurnstileTypeParamKey:
                        value = TurnstileType;
                        break;
                    case ParameterKey.ArchTypeParamKey:
                        value = ArchType;
                        break;
                    case ParameterKey.WindDistanceKey:
                        value = WindDistance;
                        break;
                    case ParameterKey.BeamsAmountKey:
                        value = BeamsAmount;
                        break;
                    case ParameterKey.STARTWAITTIMEKey:
                        value = StartWaitTime;
                        break;
                    case ParameterKey.ENDWAITTIMEKey:
                        value = EndWaitTime;
                        break;
                    case ParameterKey.SpeedIndexParamKey:
                        value = SpeedIndex;
                        break;
                    case ParameterKey.ForceIndexParamKey:
                        value = ForceIndex;
                        break;
                    case ParameterKey.BEAMSKey:
                        value = Beams;
                        break;
                    case ParameterKey.TYPEKey:
                        value = Type;
                        break;
                    case ParameterKey.DirectionParamKey:
                        value = DirectionParam;
                        break;
                    // The legacy key is the only case that reads InvertDirection. Passing
                    // InvertDirectionKey falls to the default branch.
                    case ParameterKey.LegacyInvertDirectionKey:
                        value = InvertDirection;
                        break;
                    case ParameterKey.IceBlockDirectionParamKey:
                        value = IceBlockDirectionParam;
                        break;
                    case ParameterKey.IceBlockGradientParamKey:
                        value = IceBlockGradientParam;
                        break;
                    case ParameterKey.ShapeTypeParamKey:
                        value = ShapeTypeParam;
                        break;
                    case ParameterKey.BumperAmountKey:
                        value = BumperAmount;
                        break;
                    case ParameterKey.COMPOUND_PATTERN_SHAPE_PARAM_NAME:
                        value = CompoundPatternShape;
                        break;
                    case ParameterKey.HEX_TILE_ROW_NODE_NAME:
                        value = HexTileRowCount;
                        break;
                    case ParameterKey.CannonSizeParamKey:
                        value = CannonSizeParam;
                        break;
                    case ParameterKey.StyleKey:
                        value = Style;
                        break;
                    case ParameterKey.PainterPosKey:
                        value = PainterPos;
                        break;
                    case ParameterKey.BeamsTypeParamKey:
                        value = BeamsTypeParam;
                        break;
                    case ParameterKey.RAISEDTIMEKey:
                        value = RAISEDTIME;
                        break;
                    case ParameterKey.SurfaceTypeKey:
                        value = SurfaceType;
                        break;
                    case ParameterKey.LOWEREDTIMEKey:
                        value = LOWEREDTIME;
                        break;
                    case ParameterKey.VisualScrollScalarKey:
                        value = VisualScrollScalar;
                        break;
                    case ParameterKey.CategoryKey:
                        value = Category;
                        break;
                    case ParameterKey.ReversedKey:
                        value = Reversed;
                        break;
                    case ParameterKey.FilletSnapshotKey:
                        value = FilletSnapshot;
                        break;
                    case ParameterKey.CarryTypeIndexParamKey:
                        value = CarryType;
                        break;
                    case ParameterKey.CarryQuantityParamKey:
                        value = CarryQuantity;
                        break;
                    case ParameterKey.DisableGroundObjectParamKey:
                        value = HasGroundObjectDisabled;
                        break;
                    case ParameterKey.PowerupTypeParamKey:
                        value = PowerupType;
                        break;
                    case ParameterKey.PowerupSpawnQuantityParamKey:
                        value = PowerupSpawnQuantity;
                        break;
                    case ParameterKey.PowerupUsesParamKey:
                        value = PowerupUses;
                        break;
                    case ParameterKey.PowerupDurationParamKey:
                        value = PowerupDuration;
                        break;
                    case ParameterKey.ThicknessTypeParamKey:
                        value = ThicknessType;
                        break;
                    // Unknown keys, including identity keys such as NameKey, log an error and
                    // leave value null. The cast below then returns null for a reference or
                    // nullable T, but throws NullReferenceException for a non-nullable value type
                    // such as int. The general catch logs that as a second error and returns
                    // default.
                    default:
                        String error = $"[{nameof(UGCObjectDataSchema)}].{nameof(GetParameterByKey)} Parameter '{key}' of type {typeof(T)} " +
                                       $"not tracked as variable."; 
                        GDbg.DebugLogError(error);
                        break;
                }
                // For example, StyleParam holding 3 is boxed as int 3. GetParameterByKey<int?> and
                // GetParameterByKey<int> both return 3, but <long?> or <float?> throw
                // InvalidCastException, because unboxing needs the exact underlying type. With
                // StyleParam null, <int?> returns null while <int> throws and ends up in the
                // general catch.
                return (T)value;
            }
            catch (InvalidCastException)
            {
                // A type mismatch is logged with both the stored runtime type and the requested
                // type. Execution then falls through to return default.
                String error = $"[{nameof(UGCObjectDataSchema)}].{nameof(GetParameterByKey)} Parameter '{key}' of type {value?.GetType()} " +
                               $"cannot be casted to {typeof(T)}.";
                GDbg.DebugLogError(error);
            }
            catch (Exception e)
            {
                // Catches anything else, such as unboxing null into a non-nullable T, so that this
                // method never throws to its caller.
                String error = $"[{nameof(UGCObjectDataSchema)}].{nameof(GetParameterByKey)} Parameter '{key}' throw an exception. \n{e}";
                GDbg.DebugLogError(error);
            }
            
            // Reached only after a caught exception. It gives null for reference and nullable T,
            // and zero or false for plain value types, so a returned 0 can mean either a stored
            // zero or a failure.
            return default(T);
        }
        
        /// <summary>
        /// Writes value into the field bound to key by casting it to that field's exact declared
        /// type. A mismatch throws inside the try, is logged, and leaves the field as it was, so
        /// the caller is never told about a failure. Passing null clears any nullable or reference
        /// field, for example setting SpeedIndex back to no value.
        /// </summary>
        public void SetParameterByKey(string key, object value)
        {
            // Enum values are turned into their names first, so they can only be stored in string
            // fields. Sent to an int? field such as StyleParam, the string fails the cast and that
            // field keeps its old value. Callers who want the numeric value must cast the enum to
            // int themselves before calling.
            if (value != null && value.GetType().IsEnum) // Safety get string from Enum.
            {
                value = value.ToString();
            }
            
            try
            {
                // Each case writes exactly one field, so one call never changes two parameters.
                // Keys without a case fall to the default branch and change nothing.
                switch (key)
                {
                    case ParameterKey.ParameterTextureIndexKey:
                        // (int?)value accepts a boxed int or null. A boxed long, a boxed short or
                        // a string from an enum throws InvalidCastException, which the catch below
                        // logs.
                        ParameterTextureIndex = (int?)value;
                        break;
                    case ParameterKey.RespawnDelayParamKey:
                        RespawnDelay = (int?)value;
                        break;
                    case ParameterKey.WeightIndexParamKey:
                        WeightIndex = (int?)value;
                        break;
                    case ParameterKey.CurrentTiltParamKey:
                        CurrentTilt = (int?)value;
                        break;
                    case ParameterKey.StyleParamKey:
                        StyleParam = (int?)value;
                        break;
                    case ParameterKey.DelayParameterKey:
                        // Needs a boxed float. A double literal such as 0.5 must be written 0.5f
                        // before being passed, or the cast throws.
                        Delay = (float?)value;
                        break;
                    case ParameterKey.CurrentScaleParamKey:
                        CurrentScale = (float[])value;
                        break;
                    case ParameterKey.CurrentRotationSpeedParamKey:
                        CurrentRotationSpeed = (int?)value;
                        break;
                    case ParameterKey.RotationDirectionKey:
                        RotationDirection = (bool?) value;
                        break;
                    case ParameterKey.BumperRotationDirectionKey:
                        BumperRotationDirection = (int?) value;
                        break;
                    case ParameterKey.RangeIndexParamKey:
                        RangeIndex = (int?)value;
                        break;
                    case ParameterKey.MeshSwapParameterKey:
                        MeshSwap = (int?)value;
                        break;
                    case ParameterKey.CurrentFloorScaleParamKey:
                        CurrentFloorScale = (float[])value;
                        break;
                    case ParameterKey.ColourSwapIndexKey:
                        ColourSwapIndex = (int?)value;
                        break;
                    case ParameterKey.SLOPE_DISTKey:
                        SlopeDist = (int?)value;
                        break;
                    case ParameterKey.CardinalDirectionParamKey:
                        CardinalDirection = (int?)value;
                        break;
                    case ParameterKey.OccurrenceChanceParamKey:
                        OccurrenceChance = (int?)value;
                        break;
                    case ParameterKey.BiDirectionParamKey:
                        BiDirection = (bool?)value;
                        break;
                    case ParameterKey.AmmoTypeIndexParamKey:
                        AmmoTypeIndex = (int?)value;
                        break;
                    case ParameterKey.RespawnParamKey:
                        Respawn = (bool?)value;
                        break;
                    case ParameterKey.BreakableParamKey:
                        Breakable = (bool?)value;
                        break;
                    case ParameterKey.PremadeWallsParamKey:
                        PremadeWalls = (bool?)value;
                        break;
                    case ParameterKey.RandomDirectionKey:
                        RandomDirection = (bool?)value;
                        break;
                    // Writes the same RandomDirection field as the RandomDirectionKey case, so the
                    // two keys cannot hold different values.
                    case ParameterKey.RandomDirectionParamKey:
                        RandomDirection = (bool?)value;
                        break;
                    case ParameterKey.ReceiversKey:
                        // The array is stored by reference, not copied, so the caller and this
                        // object share it afterwards.
                        Receivers = (UGCObjectDataSchema[])value;
                        break;
                    case ParameterKey.FilletsKey:
                        // Unlike the other cases, this uses as, so a value of the wrong type sets
                        // Fillets to null instead of throwing and keeping the old array.
                        Fillets = value as UGCFilletDataSchema[];
                        break;
                    case ParameterKey.ShaderScaleKey:
                        ShaderScale = (float[])value;
                        break;
                    case ParameterKey.FloorPivotPosKey:
                        FloorPivotPos = (float?)value;
                        break;
                    case ParameterKey.FloorDepthKey:
                        FloorDepth = (float?)value;
                        break;
                    case ParameterKey.FloorIncrementAmountKey:
                        FloorIncrementAmount = (float?)value;
                        break;
                    case ParameterKey.OtherGuidKey:
                        OtherGuid = (Guid?)value;
                        break;
                    case ParameterKey.ActiveKey:
                        Active = (bool?) value;
                        break;
                    case ParameterKey.TriggersKey:
                    {
                        Triggers = (UGCObjectDataSchema[]) value;
                        break;
                    }
                    case ParameterKey.GridRowKey:
                        GridRow = (int?) value;
                        break;
                    case ParameterKey.GridColumnKey:
                        GridColumn = (int?) value;
                        break;
                    case ParameterKey.WallsObjsKey:
                        WallsObjs = (UGCObjectDataSchema[]) value;
                        break;
                    case ParameterKey.CurvatureKey:
                        Curvature = (float?) value;
                        break;
                    case ParameterKey.PillarAIDKey:
                        PillarAId = (int?) value;
                        break;
                    case ParameterKey.PillarBIDKey:
                        PillarBId = (int?) value;
                        break;
                    case ParameterKey.PillarAGUIDKey:
                        PillarAGuid = (Guid?) value;
                        break;
                    case ParameterKey.PillarBGUIDKey:
                        PillarBGuid = (Guid?) value;
                        break;
                    case ParameterKey.LocalEndPositionKey:
                        LocalEndPosition = (float[])value;
                        break;
                    case ParameterKey.ObstacleIndexKey:
                        ObstacleIndex = (int?) value;
                        break;
                    case ParameterKey.MovePatternKey:
                        // A string field, so an enum passed here arrives as its name, for example
                        // a member named Loop becomes "Loop".
                        MovePattern = (string) value;
                        break;
                    case ParameterKey.NumberOfObstaclesKey:
                        NumberOfObstacles = (int?) value;
                        break;
                    case ParameterKey.SpriteLayoutKey:
                        SpriteLayout = (int?) value;
                        break;
                    case ParameterKey.SpriteLayoutColorKey:
                        SpriteLayoutColor = (int?) value;
                        break;
                    case ParameterKey.numDoorsKey:
                        NumDoors = (int?) value;
                        break;
                    case ParameterKey.openDoorsKey:
                        OpenDoors = (int?) value;
                        break;
                    case ParameterKey.ShapeKey:
                        Shape = (string) value;
                        break;
                    case ParameterKey.SizeKey:
                        Size = (string) value;
                        break;
                    case ParameterKey.DirectionKey:
                        Direction = (string) value;
                        break;
                    case ParameterKey.SpeedKey:
                        Speed = (string) value;
                        break;
                    case ParameterKey.PaddingKey:
                        Padding = (bool?) value;
                        break;
                    case ParameterKey.WheelSpeedChangeKey:
                        WheelSpeedChange = (bool?) value;
                        break;
                    case ParameterKey.StartSpeedKey:
                        StartSpeed = (int?) value;
                        break;
                    case ParameterKey.StartActive:
                        StartActive = (bool?) value;
                        break;
                    case ParameterKey.EndSpeedKey:
                        EndSpeed = (int?) value;
                        break;
                    case ParameterKey.DiskTypeKey:
                        DiskType = (string) value;
                        break;
                    case ParameterKey.PatternKey:
                        Pattern = (string) value;
                        break;
                    case ParameterKey.ComponentArrayKey:
                        // Requires a List<UGCObjectDataSchema>; an array of schemas fails this
                        // cast, is logged, and leaves Components unchanged.
                        Components = (List<UGCObjectDataSchema>) value;
                        break;
                    case ParameterKey.CooldownKey:
                        Cooldown = (int?) value;
                        break;
                    case ParameterKey.ProjectileParameterKey:
                        Projectile = (int?) value;
                        break;
                    case ParameterKey.PowerIndexParamKey:
                        PowerIndex = (int?) value;
                        break;
                    case ParameterKey.CooldownParamKey:
                        CooldownParam = (int?) value;
                        break;
                    case ParameterKey.BeamsParamKey:
                        BeamsParam = (int?) value;
                        break;
                    case ParameterKey.TriggerParamKey:
                        TriggerParam = (int?) value;
                        break;
                    case ParameterKey.AccuracyKey:
                        Accuracy = (int?) value;
                        break;
                    case ParameterKey.SpinningPropellerTypeParamKey:
                        SpinningPropellerType = (int?) value;
                        break;
                    case ParameterKey.RampTypeParamKey:
                        RampType = (int?) value;
                        break;
                    case ParameterKey.TurnstileTypeParamKey:
                        TurnstileType = (int?) value;
                        break;
                    case ParameterKey.ArchTypeParamKey:
                        ArchType = (int?) value;
                        break;
                    case ParameterKey.WindDistanceKey:
                        WindDistance = (int?) value;
                        break;
                    case ParameterKey.BeamsAmountKey:
                        BeamsAmount = (int?) value;
                        break;
                    case ParameterKey.STARTWAITTIMEKey:
                        StartWaitTime = (int?) value;
                        break;
                    case ParameterKey.ENDWAITTIMEKey:
                        EndWaitTime = (int?) value;
                        break;
                    case ParameterKey.SpeedIndexParamKey:
                        SpeedIndex = (int?) value;
                        break;
                    case ParameterKey.ForceIndexParamKey:
                        ForceIndex = (int?) value;
                        break;
                    case ParameterKey.BEAMSKey:
                        Beams = (int?) value;
                        break;
                    case ParameterKey.TYPEKey:
                        Type = (int?) value;
                        break;
                    case ParameterKey.DirectionParamKey:
                        DirectionParam = (int?) value;
                        break;
                    // The legacy key is the only way to write InvertDirection by key;
                    // InvertDirectionKey falls to the default branch.
                    case ParameterKey.LegacyInvertDirectionKey:
                        InvertDirection = (bool?) value;
                        break;
                    case ParameterKey.IceBlockDirectionParamKey:
                        IceBlockDirectionParam = (int?) value;
                        break;
                    case ParameterKey.IceBlockGradientParamKey:
                        IceBlockGradientParam = (int?) value;
                        break;
                    case ParameterKey.ShapeTypeParamKey:
                        ShapeTypeParam = (int?) value;
                        break;
                    case ParameterKey.BumperAmountKey:
                        BumperAmount = (int?) value;
                        break;
                    case ParameterKey.COMPOUND_PATTERN_SHAPE_PARAM_NAME:
                        CompoundPatternShape = (int?) value;
                        break;
                    case ParameterKey.HEX_TILE_ROW_NODE_NAME:
                        HexTileRowCount = (int?) value;
                        break;
                    case ParameterKey.CannonSizeParamKey:
                        CannonSizeParam = (int?) value;
                        break;
                    case ParameterKey.StyleKey:
                        Style = (int?) value;
                        break;
                    case ParameterKey.PainterPosKey:
                        PainterPos = (float[])value;
                        break;
                    case ParameterKey.BeamsTypeParamKey:
                        BeamsTypeParam = (int?) value;
                        break;
                    case ParameterKey.RAISEDTIMEKey:
                        RAISEDTIME = (int?) value;
                        break;
                    case ParameterKey.SurfaceTypeKey:
                        SurfaceType = (int?) value;
                        break;
                    case ParameterKey.LOWEREDTIMEKey:
                        LOWEREDTIME = (int?) value;
                        break;
                    case ParameterKey.VisualScrollScalarKey:
                        VisualScrollScalar = (float?) value;
                        break;
                    case ParameterKey.CategoryKey:
                        Category = (int?) value;
                        break;
                    case ParameterKey.ReversedKey:
                        Reversed = (bool?)value;
                        break;
                    case ParameterKey.FilletSnapshotKey:
                    {
                        FilletSnapshot = (UGCFilletSnapshotSchema[])value;
                        break;
                    }
                    case ParameterKey.CarryTypeIndexParamKey:
                        CarryType = (int?)value;
                        break;
                    case ParameterKey.CarryQuantityParamKey:
                        CarryQuantity = (int?)value;
                        break;
                    case ParameterKey.DisableGroundObjectParamKey:
                        HasGroundObjectDisabled = (bool?) value;
                        break;
                    case ParameterKey.PowerupTypeParamKey:
                        PowerupType = (int?)value;
                        break;
                    case ParameterKey.PowerupSpawnQuantityParamKey:
                        PowerupSpawnQuantity = (int?)value;
                        break;
                    case ParameterKey.PowerupUsesParamKey:
                        PowerupUses = (int?)value;
                        break;
                    case ParameterKey.PowerupDurationParamKey:
                        PowerupDuration = (int?)value;
                        break;
                    case ParameterKey.ThicknessTypeParamKey:
                        ThicknessType = (int?)value;
                        break;
                    // Logs the unknown key and leaves every field untouched. The value argument is
                    // ignored.
                    default:
                    {
                        String error = $"[{nameof(UGCObjectDataSchema)}].{nameof(SetParameterByKey)} Parameter '{key}' not tracked as variable.";
                        GDbg.DebugLogError(error);
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                // Catches the cast failures from every case above, so a wrong-typed value never
                // propagates to the caller and the targeted field keeps its previous contents.
                String error = $"[{nameof(UGCObjectDataSchema)}].{nameof(SetParameterByKey)} Parameter '{key}' throw an exception. \n{e}";
                GDbg.DebugLogError(error);
            }
        }
        #endregion

        #region Equals
        /// <summary>
        /// The as operator lets any UGCObjectDataSchema, including a derived type, be compared
        /// field by field, and turns null or an unrelated object into null, which the typed
        /// overload rejects.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as UGCObjectDataSchema);
        }

        public bool Equals(UGCObjectDataSchema other)
        {
            // A null argument is never equal, even though operator == treats two nulls as equal
            // before reaching this method.
            if (other is null)
                return false;
            // The same instance is equal without checking any field, which also skips the NaN case
            // described below.
            if (ReferenceEquals(this, other))
                return true;
            // Fields are compared in declaration order with short-circuit &&, and the first
            // difference ends the check. Nullable fields use lifted ==: two nulls are equal and
            // null never equals a value. Floats compare exactly, so a stored NaN in Delay makes
            // two separate copies unequal. Strings compare ordinally, and arrays and lists go
            // through EqualityUtils.
            return Name == other.Name && 
                   ID == other.ID &&
                   VariantGuid == other.VariantGuid &&
                   GUID == other.GUID &&
                   EqualityUtils.ArraysEqual(Position, other.Position) &&
                   EqualityUtils.ArraysEqual(CurrentRotation, other.CurrentRotation) &&
                   EqualityUtils.ArraysEqual(LocalScale, other.LocalScale) &&
                   GroupType == other.GroupType &&
                   SnapStatus == other.SnapStatus &&
                   EqualityUtils.ListEqual(SnappedWith, other.SnappedWith) &&
                   EqualityUtils.ListEqual(SnapExceptions, other.SnapExceptions) &&
                   SnapTargetGuid == other.SnapTargetGuid &&
                   EqualityUtils.ArraysEqual(Children, other.Children) &&
                   ParameterTextureIndex == other.ParameterTextureIndex &&
                   RespawnDelay == other.RespawnDelay &&
                   WeightIndex == other.WeightIndex &&
                   CurrentTilt == other.CurrentTilt &&
                   StyleParam == other.StyleParam &&
                   Delay == other.Delay &&
                   EqualityUtils.ArraysEqual(CurrentScale, other.CurrentScale) &&
                   CurrentRotationSpeed == other.CurrentRotationSpeed && 
                   RotationDirection == other.RotationDirection &&
                   BumperRotationDirection == other.BumperRotationDirection &&
                   RangeIndex == other.RangeIndex &&
                   MeshSwap == other.MeshSwap && 
                   EqualityUtils.ArraysEqual(CurrentFloorScale, other.CurrentFloorScale) &&
                   ColourSwapIndex == other.ColourSwapIndex &&
                   SlopeDist == other.SlopeDist &&
                   CardinalDirection == other.CardinalDirection &&
                   OccurrenceChance == other.OccurrenceChance && 
                   BiDirection == other.BiDirection &&
                   AmmoTypeIndex == other.AmmoTypeIndex &&
                   Respawn == other.Respawn &&
                   Breakable == other.Breakable &&
                   PremadeWalls == other.PremadeWalls &&
                   RandomDirection == other.RandomDirection &&
                   EqualityUtils.ArraysEqual(Receivers, other.Receivers) &&
                   EqualityUtils.ArraysEqual(Fillets, other.Fillets) &&
                   EqualityUtils.ArraysEqual(ShaderScale, other.ShaderScale) &&
                   FloorPivotPos == other.FloorPivotPos &&
                   FloorDepth == other.FloorDepth &&
                   FloorIncrementAmount == other.FloorIncrementAmount &&
                   OtherGuid == other.OtherGuid &&
                   Active == other.Active &&
                   EqualityUtils.ArraysEqual(Triggers, other.Triggers) &&
                   GridRow == other.GridRow &&
                   GridColumn == other.GridColumn &&
                   EqualityUtils.ArraysEqual(WallsObjs, other.WallsObjs) &&
                   Curvature == other.Curvature &&
                   PillarAId == other.PillarAId &&
                   PillarBId == other.PillarBId &&
                   PillarAGuid == other.PillarAGuid &&
                   PillarBGuid == other.PillarBGuid &&
                   EqualityUtils.ArraysEqual(LocalEndPosition, other.LocalEndPosition) &&
                   ObstacleIndex == other.ObstacleIndex &&
                   MovePattern == other.MovePattern &&
                   NumberOfObstacles == other.NumberOfObstacles &&
                   SpriteLayout == other.SpriteLayout &&
                   SpriteLayoutColor == other.SpriteLayoutColor &&
                   NumDoors == other.NumDoors &&
                   OpenDoors == other.OpenDoors &&
                   Shape == other.Shape &&
                   Size == other.Size &&
                   Direction == other.Direction &&
                   Speed == other.Speed &&
                   Padding == other.Padding &&
                   WheelSpeedChange == other.WheelSpeedChange &&
                   StartSpeed == other.StartSpeed &&
                   StartActive == other.StartActive &&
                   EndSpeed == other.EndSpeed &&
                   DiskType == other.DiskType &&
                   Pattern == other.Pattern &&
                   EqualityUtils.ListEqual(Components, other.Components) &&
                   Cooldown == other.Cooldown &&
                   Projectile == other.Projectile &&
                   PowerIndex == other.PowerIndex &&
                   CooldownParam == other.CooldownParam &&
                   BeamsParam == other.BeamsParam &&
                   TriggerParam == other.TriggerParam &&
                   Accuracy == other.Accuracy &&
                   SpinningPropellerType == other.SpinningPropellerType &&
                   RampType == other.RampType &&
                   TurnstileType == other.TurnstileType &&
                   ArchType == other.ArchType &&
                   WindDistance == other.WindDistance &&
                   BeamsAmount == other.BeamsAmount &&
                   StartWaitTime == other.StartWaitTime &&
                   EndWaitTime == other.EndWaitTime &&
                   SpeedIndex == other.SpeedIndex &&
                   ForceIndex == other.ForceIndex &&
                   Beams == other.Beams &&
                   Type == other.Type &&
                   DirectionParam == other.DirectionParam &&
                   InvertDirection == other.InvertDirection &&
                   IceBlockDirectionParam == other.IceBlockDirectionParam &&
                   IceBlockGradientParam == other.IceBlockGradientParam &&
                   ShapeTypeParam == other.ShapeTypeParam &&
                   BumperAmount == other.BumperAmount &&
                   CompoundPatternShape == other.CompoundPatternShape &&
                   HexTileRowCount == other.HexTileRowCount &&
                   CannonSizeParam == other.CannonSizeParam &&
                   Style == other.Style &&
                   EqualityUtils.ArraysEqual(PainterPos, other.PainterPos) &&
                   BeamsTypeParam == other.BeamsTypeParam &&
                   RAISEDTIME == other.RAISEDTIME &&
                   SurfaceType == other.SurfaceType &&
                   LOWEREDTIME == other.LOWEREDTIME &&
                   VisualScrollScalar == other.VisualScrollScalar &&
                   Category == other.Category &&
                   Reversed == other.Reversed &&
                   EqualityUtils.ArraysEqual(FilletSnapshot, other.FilletSnapshot) &&
                   CarryType == other.CarryType &&
                   CarryQuantity == other.CarryQuantity &&
                   HasGroundObjectDisabled == other.HasGroundObjectDisabled &&
                   PowerupType == other.PowerupType &&
                   PowerupSpawnQuantity == other.PowerupSpawnQuantity &&
                   PowerupUses == other.PowerupUses &&
                   PowerupDuration == other.PowerupDuration &&
                   ThicknessType == other.ThicknessType;
        }

        /// <summary>
        /// Combines most of the fields that Equals compares. Some compared fields, such as
        /// StartActive, are not folded in, which still keeps the contract: equal objects hash
        /// alike, while unequal ones may collide.
        /// </summary>
        public override int GetHashCode()
        {
            // unchecked lets the repeated multiply-by-397 steps wrap around instead of throwing in
            // a build that checks overflow. A hash near int.MaxValue times 397 simply wraps to
            // another int.
            unchecked
            {
                // Seeds the hash with Name's hash, or 0 when Name is null, which matches Equals
                // treating two null Names as equal.
                var hashCode = (Name != null ? Name.GetHashCode() : 0);
                // Each step multiplies the running hash by 397 and XORs in the next field's hash,
                // so field order affects the result. A nullable with no value hashes to 0.
                hashCode = (hashCode * 397) ^ ID.GetHashCode();
                hashCode = (hashCode * 397) ^ VariantGuid.GetHashCode();
                hashCode = (hashCode * 397) ^ GUID.GetHashCode();
                // Array and list fields are hashed through EqualityUtils to match the
                // EqualityUtils comparison used in Equals.
                hashCode = (hashCode * 397) ^ EqualityUtils.ArrayHashCode(Position);
                hashCode = (hashCode * 397) ^ EqualityUtils.ArrayHashCode(CurrentRotation);
                hashCode = (hashCode * 397) ^ EqualityUtils.ArrayHashCode(LocalScale);
                hashCode = (hashCode * 397) ^ (GroupType != null ? GroupType.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ SnapStatus.GetHashCode();
                hashCode = (hashCode * 397) ^ EqualityUtils.ListHashCode(SnappedWith);
                hashCode = (hashCode * 397) ^ EqualityUtils.ListHashCode(SnapExceptions);
                hashCode = (hashCode * 397) ^ SnapTargetGuid.GetHashCode();
                hashCode = (hashCode * 397) ^ EqualityUtils.ArrayHashCode(Children);
                hashCode = (hashCode * 397) ^ ParameterTextureIndex.GetHashCode();
                hashCode = (hashCode * 397) ^ RespawnDelay.GetHashCode();
                hashCode = (hashCode * 397) ^ WeightIndex.GetHashCode();
                hashCode = (hashCode * 397) ^ CurrentTilt.GetHashCode();
                hashCode = (hashCode * 397) ^ StyleParam.GetHashCode();
                hashCode = (hashCode * 397) ^ Delay.GetHashCode();
                hashCode = (hashCode * 397) ^ EqualityUtils.ArrayHashCode(CurrentScale);
                hashCode = (hashCode * 397) ^ CurrentRotationSpeed.GetHashCode();
                hashCode = (hashCode * 397) ^ RotationDirection.GetHashCode();
                hashCode = (hashCode * 397) ^ BumperRotationDirection.GetHashCode();
                hashCode = (hashCode * 397) ^ RangeIndex.GetHashCode();
                hashCode = (hashCode * 397) ^ MeshSwap.GetHashCode();
                hashCode = (hashCode * 397) ^ EqualityUtils.ArrayHashCode(CurrentFloorScale);
                hashCode = (hashCode * 397) ^ ColourSwapIndex.GetHashCode();
                hashCode = (hashCode * 397) ^ SlopeDist.GetHashCode();
                hashCode = (hashCode * 397) ^ CardinalDirection.GetHashCode();
                hashCode = (hashCode * 397) ^ OccurrenceChance.GetHashCode();
                hashCode = (hashCode * 397) ^ BiDirection.GetHashCode();
                hashCode = (hashCode * 397) ^ AmmoTypeIndex.GetHashCode();
                hashCode = (hashCode * 397) ^ Respawn.GetHashCode();
                hashCode = (hashCode * 397) ^ Breakable.GetHashCode();
                hashCode = (hashCode * 397) ^ PremadeWalls.GetHashCode();
                hashCode = (hashCode * 397) ^ RandomDirection.GetHashCode();
                hashCode = (hashCode * 397) ^ EqualityUtils.ArrayHashCode(Receivers);
                hashCode = (hashCode * 397) ^ EqualityUtils.ArrayHashCode(Fillets);
                hashCode = (hashCode * 397) ^ EqualityUtils.ArrayHashCode(ShaderScale);
                hashCode = (hashCode * 397) ^ FloorPivotPos.GetHashCode();
                hashCode = (hashCode * 397) ^ FloorDepth.GetHashCode();
                hashCode = (hashCode * 397) ^ FloorIncrementAmount.GetHashCode();
                hashCode = (hashCode * 397) ^ OtherGuid.GetHashCode();
                hashCode = (hashCode * 397) ^ Active.GetHashCode();
                hashCode = (hashCode * 397) ^ EqualityUtils.ArrayHashCode(Triggers);
                hashCode = (hashCode * 397) ^ GridRow.GetHashCode();
                hashCode = (hashCode * 397) ^ GridColumn.GetHashCode();
                hashCode = (hashCode * 397) ^ EqualityUtils.ArrayHashCode(WallsObjs);
                hashCode = (hashCode * 397) ^ Curvature.GetHashCode();
                hashCode = (hashCode * 397) ^ PillarAId.GetHashCode();
                hashCode = (hashCode * 397) ^ PillarBId.GetHashCode();
                hashCode = (hashCode * 397) ^ PillarAGuid.GetHashCode();
                hashCode = (hashCode * 397) ^ PillarBGuid.GetHashCode();
                hashCode = (hashCode * 397) ^ EqualityUtils.ArrayHashCode(LocalEndPosition);
                hashCode = (hashCode * 397) ^ ObstacleIndex.GetHashCode();
                hashCode = (hashCode * 397) ^ (MovePattern != null ? MovePattern.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ NumberOfObstacles.GetHashCode();
                hashCode = (hashCode * 397) ^ SpriteLayout.GetHashCode();
                hashCode = (hashCode * 397) ^ SpriteLayoutColor.GetHashCode();
                hashCode = (hashCode * 397) ^ NumDoors.GetHashCode();
                hashCode = (hashCode * 397) ^ OpenDoors.GetHashCode();
                hashCode = (hashCode * 397) ^ (Shape != null ? Shape.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Size != null ? Size.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Direction != null ? Direction.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Speed != null ? Speed.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ Padding.GetHashCode();
                hashCode = (hashCode * 397) ^ WheelSpeedChange.GetHashCode();
                hashCode = (hashCode * 397) ^ StartSpeed.GetHashCode();
                hashCode = (hashCode * 397) ^ EndSpeed.GetHashCode();
                hashCode = (hashCode * 397) ^ (DiskType != null ? DiskType.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Pattern != null ? Pattern.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ EqualityUtils.ListHashCode(Components);
                hashCode = (hashCode * 397) ^ Cooldown.GetHashCode();
                hashCode = (hashCode * 397) ^ Projectile.GetHashCode();
                hashCode = (hashCode * 397) ^ PowerIndex.GetHashCode();
                hashCode = (hashCode * 397) ^ CooldownParam.GetHashCode();
                hashCode = (hashCode * 397) ^ BeamsParam.GetHashCode();
                hashCode = (hashCode * 397) ^ TriggerParam.GetHashCode();
                hashCode = (hashCode * 397) ^ Accuracy.GetHashCode();
                hashCode = (hashCode * 397) ^ SpinningPropellerType.GetHashCode();
                hashCode = (hashCode * 397) ^ RampType.GetHashCode();
                hashCode = (hashCode * 397) ^ TurnstileType.GetHashCode();
                hashCode = (hashCode * 397) ^ ArchType.GetHashCode();
                hashCode = (hashCode * 397) ^ WindDistance.GetHashCode();
                hashCode = (hashCode * 397) ^ BeamsAmount.GetHashCode();
                hashCode = (hashCode * 397) ^ StartWaitTime.GetHashCode();
                hashCode = (hashCode * 397) ^ EndWaitTime.GetHashCode();
                hashCode = (hashCode * 397) ^ SpeedIndex.GetHashCode();
                hashCode = (hashCode * 397) ^ ForceIndex.GetHashCode();
                hashCode = (hashCode * 397) ^ Beams.GetHashCode();
                hashCode = (hashCode * 397) ^ Type.GetHashCode();
                hashCode = (hashCode * 397) ^ DirectionParam.GetHashCode();
                hashCode = (hashCode * 397) ^ InvertDirection.GetHashCode();
                hashCode = (hashCode * 397) ^ IceBlockDirectionParam.GetHashCode();
                hashCode = (hashCode * 397) ^ IceBlockGradientParam.GetHashCode();
                hashCode = (hashCode * 397) ^ ShapeTypeParam.GetHashCode();
                hashCode = (hashCode * 397) ^ BumperAmount.GetHashCode();
                hashCode = (hashCode * 397) ^ CompoundPatternShape.GetHashCode();
                hashCode = (hashCode * 397) ^ HexTileRowCount.GetHashCode();
                hashCode = (hashCode * 397) ^ CannonSizeParam.GetHashCode();
                hashCode = (hashCode * 397) ^ Style.GetHashCode();
                hashCode = (hashCode * 397) ^ EqualityUtils.ArrayHashCode(LocalEndPosition);
                hashCode = (hashCode * 397) ^ BeamsTypeParam.GetHashCode();
                hashCode = (hashCode * 397) ^ RAISEDTIME.GetHashCode();
                hashCode = (hashCode * 397) ^ SurfaceType.GetHashCode();
                hashCode = (hashCode * 397) ^ LOWEREDTIME.GetHashCode();
                hashCode = (hashCode * 397) ^ VisualScrollScalar.GetHashCode();
                hashCode = (hashCode * 397) ^ Category.GetHashCode();
                hashCode = (hashCode * 397) ^ Reversed.GetHashCode();
                hashCode = (hashCode * 397) ^ EqualityUtils.ArrayHashCode(FilletSnapshot);
                hashCode = (hashCode * 397) ^ CarryType.GetHashCode();
                hashCode = (hashCode * 397) ^ CarryQuantity.GetHashCode();
                hashCode = (hashCode * 397) ^ HasGroundObjectDisabled.GetHashCode();
                hashCode = (hashCode * 397) ^ PowerupType.GetHashCode();
                hashCode = (hashCode * 397) ^ PowerupSpawnQuantity.GetHashCode();
                hashCode = (hashCode * 397) ^ PowerupUses.GetHashCode();
                hashCode = (hashCode * 397) ^ PowerupDuration.GetHashCode();
                hashCode = (hashCode * 397) ^ ThicknessType.GetHashCode();
                // The hash depends on mutable public fields, so an instance used as a dictionary
                // key or set member must not be changed afterwards, or lookups will miss it.
                return hashCode;
            }
        }

        /// <summary>
        /// Calls the static object.Equals, which returns true for two nulls and false when only one
        /// side is null. Otherwise it dispatches to the Equals(object) override. Writing left ==
        /// right here would call this operator again.
        /// </summary>
        public static bool operator ==(UGCObjectDataSchema left, UGCObjectDataSchema right)
        {
            return Equals(left, right);
        }

        /// <summary>
        /// The exact negation of operator ==, so null != null is false.
        /// </summary>
        public static bool operator !=(UGCObjectDataSchema left, UGCObjectDataSchema right)
        {
            return !Equals(left, right);
        }
        #endregion

        #region NestedData
        /// <summary>
        /// Serialization schema to write SnapTarget json object with capital letter.
        /// </summary>
        [Serializable]
        public class SnapTarget : IEquatable<SnapTarget>
        {
            /// <summary>
            /// Each entry's Guid is written under the text "SnapTarget", the same text the outer
            /// class's obsolete SnapTargetGuid uses, but nested inside each list entry. Guid is not
            /// nullable, so an entry without the property keeps the field's default value.
            /// </summary>
            [JsonProperty(ParameterKey.SnapTargetKey)]
            public Guid Guid;

            /// <summary>
            /// The identity of an entry is its Guid alone, so two separate entries with the same
            /// Guid are equal.
            /// </summary>
            public bool Equals(SnapTarget other)
            {
                if (other is null)
                    return false;
                if (ReferenceEquals(this, other))
                    return true;
                return Guid.Equals(other.Guid);
            }

            /// <summary>
            /// Unlike the outer class, this overload requires the exact same runtime type, so a
            /// derived SnapTarget never equals a base one even when their Guids match.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj is null)
                    return false;
                if (ReferenceEquals(this, obj))
                    return true;
                if (obj.GetType() != GetType())
                    return false;
                return Equals((SnapTarget) obj);
            }

            /// <summary>
            /// Hashes only the Guid, matching Equals, which compares only the Guid.
            /// </summary>
            public override int GetHashCode()
            {
                return Guid.GetHashCode();
            }

            /// <summary>
            /// Goes through the static object.Equals, so two null entries are equal and a null
            /// never equals a real entry.
            /// </summary>
            public static bool operator ==(SnapTarget left, SnapTarget right)
            {
                return Equals(left, right);
            }

            /// <summary>
            /// The exact negation of operator == for SnapTarget.
            /// </summary>
            public static bool operator !=(SnapTarget left, SnapTarget right)
            {
                return !Equals(left, right);
            }
        }
        #endregion
    }
}

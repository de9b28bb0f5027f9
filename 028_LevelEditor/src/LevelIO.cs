/*
 * Holds the key strings for level save data, a level's file name and aggregate DTO, and a static
 * registry of placed editor objects. The registry keeps two dictionaries in step, one from
 * instance ID to object and one from GUID to instance ID, so a GUID lookup goes through the
 * instance ID. AddPlaceableObject and RemoveGameObject update both dictionaries, and ResetObjects
 * clears both. Game-mode options are written as comma-separated tags of the form number:value;
 * GetLevelGameTags builds them, and GetTagTypeFromString and GetTagValueFromString split them
 * apart again. Base64 helpers turn byte arrays into text and back.
 */
using Albenia;
using Albenia.Framework;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System;
using FG.Common;
using LevelOptionsDataParsers;
using MIVAREX.Utility;
using FG.Common.LevelEditor.Serialization;

public class LevelIO
{
    [System.ObsoleteAttribute("Previously an enum was stored. Now the ID is stored")]
    protected const string _levelTheme = "Level Theme";
    /// <summary>
    /// Key names for entries in saved level data.
    /// </summary>
    public const string LevelThemeID = "Level Theme ID";
    protected const string _levelDescription = "Level Description";
    protected const string _budget = "Budget";
    protected const string _creator = "Creator";
    protected const string _shareCode = "Share Code";
    protected const string _levelMusic = "Level Music";
    protected const string _maxCapacity = "Max Capacity";
    protected const string _minCapacity = "Min Capacity";
    protected const string _noOfQualifiers = "No of Qualifiers";
    protected const string _noOfEliminations = "No of Eliminations";
    protected const string _timeLimit = "Time Limit";
    protected const string _slimeHeight = "Slime Height";
    protected const string _slimeSpeed = "Slime Speed";
    protected const string _timeOfDay = "Time of Day";
    [System.ObsoleteAttribute("Previously an enum was stored. Now the ID is stored")]
    protected const string _gameMode = "Game Mode";
    protected const string _gameModeID = "Game Mode ID";          
    protected const string _buttonThumbnail = "Button Thumbnail";
    protected const string _camera = "Camera";
    /// <summary>
    /// Floors, SeparateTriggers and OtherObjects have protected twins further down with the same
    /// text, so either name gives the same key.
    /// </summary>
    public const string Floors = "Floors";
    protected const string _walls = "Walls";
    protected const string _pillars = "Pillars";
    protected const string _fillets = "Fillets";
    public const string SeparateTriggers = "Separate Triggers";
    public const string OtherObjects = "Other Objects";
    protected const string _colours = "Colours";
    protected const string _conveyors = "Conveyors";
    protected const string _textures = "Textures";
    protected const string _childObjects = "Child Objects";
    protected const string _activeObjects = "Active Objects";
    public const string Position = "Position";
    protected const string _pitchAndYaw = "Pitch and Yaw";
    protected const string _distance = "Distance";
    protected const string _levelTags = "Level Tags";
    protected const string _floors = "Floors";
    protected const string _separateTriggers = "Separate Triggers";
    protected const string _otherObjects = "Other Objects";
    /// <summary>
    /// Separates the numeric option type from its value in each game tag, e.g. "3:10".
    /// </summary>
    protected const char _tagEncodingCharacter = ':';
    protected const string _id = "ID";
    public  const string Guids = "GUIDs";
    protected const string _rotation = "Rotation";
    public  const string CurrentRotation = "CurrentRotation";
    protected const string _localScale = "Local Scale";
    protected const string _parameterTextureIndex = "Parameter Texture Index"; 
    public  const string GroupType = "Group Type";
    public const string Children = "Children";
    public const string VariantGuid = "VariantGuid";

    protected const string _SnappedWith = "SnappedWith";
    protected const string _SnapExceptions = "SnapExceptions";
    protected const string _SnapTarget = "SnapTarget";
    
    // Metadata
    protected const string  _beanSay                        = "What does the bean say";
    protected const string  _firstBuildSessionId             = "FirstBuildSessionId";
    protected const string  _levelCreationTimestamp           = "LevelCreationTimestamp";
    protected const string  _levelSavedAtTimestamp            = "LevelSavedAtTimestamp";
    protected const string  _levelLastModifiedAtTimestamp     = "LevelLastModifiedAtTimestamp";
    protected const string  _levelPublishedAtTimestamp        = "LevelPublishedAtTimestamp";
    protected const string  _levelNameIsCustom                = "LevelNameIsCustom";
    protected const string  _levelDescriptionIsCustom         = "LevelDescriptionIsCustom";
    public  const string  LevelPublished                     = "Level Published";
    
    /// <summary>
    /// File extensions for level data and for its metadata.
    /// </summary>
    public const  string CurrentFormat = ".json";
    public const  string CurrentMetaFormat = ".meta";
    public const  string MountName = "";
    public enum Version
    {
        MS11_Beta = 0,
        MS15_Influencer = 1,
        V1 = 2
    }

    /// <summary>
    /// Static, so every LevelIO shares one version value.
    /// </summary>
    protected static Version _version = Version.MS11_Beta;
    public static Version CurrentVersion
        { get { return _version; } }

    /// <summary>
    /// File name without its folder or extension, set by ConfigureFilePathAndName.
    /// </summary>
    protected string PathWithoutExtension;
    /// <summary>
    /// Reads the title from the DTO, not from PathWithoutExtension.
    /// </summary>
    public string Name { get { return Dto.Title; } }
    public FG.Common.LevelAggregateDto Dto { get; protected set; }
    /// <summary>
    /// Starting capacity for both registry dictionaries, so they need fewer resizes when many
    /// objects are placed.
    /// </summary>
    private const int defaultContainerSize = 1024; //overriding default dictionary size of 10.
    /// <summary>
    /// Registry of placed objects keyed by Unity instance ID; because it is static, it is shared
    /// across levels until ResetObjects runs.
    /// </summary>
    private static Dictionary<int, LevelEditorPlaceableObject> _instanceIDToPlaceableObject = new Dictionary<int, LevelEditorPlaceableObject>(defaultContainerSize);
    /// <summary>
    /// Maps each object's GUID to its instance ID and is kept in step with the map above.
    /// </summary>
    private static Dictionary<System.Guid, int> _guidToInstantID = new Dictionary<System.Guid, int>(defaultContainerSize);
    /// <summary>
    /// Live view of the registry's values: it shows later adds and removes, and changing the
    /// registry while enumerating it throws.
    /// </summary>
    public static Dictionary<int, LevelEditorPlaceableObject>.ValueCollection PlaceableObjects
    { get { return _instanceIDToPlaceableObject.Values; } }
    public static bool IsCloning { get; set; } = false;
    public string SelectedMusic = "MUS_InGame_Fall_N_Roll";
    public bool TestModeCompleted = false;
    public bool Published = false;
    public string Theme;
    public string LevelDescription;
    protected LevelEditorCameraController _cameraController = null;

    // Level Data Schema
    public UGCLevelDataSchema LevelSchema { get; protected set; }
#region Constructors
    /// <summary>
    /// The description defaults to "..." when none is given.
    /// </summary>
    protected LevelIO(string levelName, string levelDescription = "...")
    {
        ConfigureFilePathAndName(levelName);
        LevelDescription = levelDescription;
    }

    protected void ConfigureFilePathAndName(string levelName)
    {
        // E.g. "levels/MyLevel.json" gives a PathWithoutExtension of "MyLevel" and a
        // version-history title of "MyLevel.json".
        PathWithoutExtension = Path.GetFileNameWithoutExtension(levelName);

        // A new DTO replaces any earlier one and has a single version-history entry that holds the
        // title.
        Dto = new FG.Common.LevelAggregateDto();
        FG.Common.LevelVersionMetadataDto metaDto = new FG.Common.LevelVersionMetadataDto()
        {
            Title = Path.GetFileName(levelName),
        };

        Dto.VersionHistory = new FG.Common.LevelVersionMetadataDto[] { metaDto };

    }

#endregion

#region Conversion Functions
    public static string SerialiseBytesToBase64String(byte[] bytes)
    {
        return Convert.ToBase64String(bytes);
    }

    public static byte[] DeserialiseBase64StringToBytes(string base64String)
    {
        // Throws FormatException when the string is not valid Base64.
        return Convert.FromBase64String(base64String);
    }
    #endregion

    public static void ResetObjects()
    {
        // Empties both maps together so that no GUID points at a missing instance ID.
        _instanceIDToPlaceableObject.Clear();
        _guidToInstantID.Clear();
    }

    public static void RemoveGameObject(System.Guid guid)
    {
        // The GUID must be registered, because the indexer throws KeyNotFoundException otherwise,
        // before either map has changed.
        _instanceIDToPlaceableObject.Remove(_guidToInstantID[guid]);
        _guidToInstantID.Remove(guid);
    }

    public static void AddPlaceableObject(LevelEditorPlaceableObject po)
    {
        // Dictionary.Add throws ArgumentException if the instance ID or the GUID is already
        // registered.
        _instanceIDToPlaceableObject.Add(po.GetInstanceID(), po);
        _guidToInstantID.Add(po.GetGuid(), po.GetInstanceID());
    }

    public static UnityEngine.GameObject GetGameObject(int ID)
    {
        // Returns null when no object is registered under the ID.
        LevelEditorPlaceableObject po = GetPlaceableObject(ID);
        if (Helpers.IsNull(po))
        {
            return null;
        }

        return po.gameObject;
    }

    public static UnityEngine.GameObject GetGameObject(System.Guid guid)
    {
        int ID;
        // Looks up in two steps, from GUID to instance ID and then from instance ID to object, and
        // returns null for an unknown GUID.
        if (_guidToInstantID.TryGetValue(guid, out ID))
        {
            return GetGameObject(ID);
        }
        else
            return null;
    }

    public static LevelEditorPlaceableObject GetPlaceableObject(System.Guid guid)
    {
        int ID;
        if (_guidToInstantID.TryGetValue(guid, out ID))
        {
            return GetPlaceableObject(ID);
        }
        else
            return null;
    }

    public static LevelEditorPlaceableObject GetPlaceableObject(int ID)
    {

        LevelEditorPlaceableObject value = null;

        if (_instanceIDToPlaceableObject.TryGetValue(ID, out value))
        {
            return value;
        }
        else
        {
            return null;
        }
    }

    public static bool IsObjectRegistered(LevelEditorPlaceableObject lepo)
    {
        // A null input counts as unregistered; otherwise only the GUID map is checked.
        if (Helpers.IsNull(lepo))
            return false;

        return _guidToInstantID.ContainsKey(lepo.GetGuid());        
    }

    public static string GetLevelGameTags()
    {
        StringBuilder sb = new StringBuilder();
        
        // The tag types come from the current game mode on LevelEditorManager.Instance.
        LevelEditorOptionsDataParserGatherer.OptionSetParserType[] gameModeTags 
            = LevelEditorManager.Instance.GameMode.GetGameModeOptionTagTypes();
		
        for (int i = 0; i < gameModeTags.Length; i++)
        {
            LevelEditorOptionsDataParserGatherer.OptionSetParserType type = gameModeTags[i];
            sb.Append(GetStringTag(type));
			
            // Commas go only between tags, so two tags give e.g. "3:10,5:2" and no tags give an
            // empty string.
            if(i < gameModeTags.Length - 1)
            {
                sb.Append(",");
            }
        }
		
        return sb.ToString();
    }

    public static string GetStringTag(LevelEditorOptionsDataParserGatherer.OptionSetParserType type)
    {
        LevelEditorOptionsDataParserGatherer.ILevelEditorOptionsChoiceSetParser data = LevelEditorOptionsDataParserGatherer.GetParsedData(type);
        // The enum is written as its integer, so type 3 with value 10 becomes "3:10".
        string stringTag = ((int)type).ToString() + _tagEncodingCharacter + data.GetCurrentValue;
        return stringTag;
    }

    public static LevelEditorOptionsDataParserGatherer.OptionSetParserType GetTagTypeFromString(string jsonEntry)
    {
        string[] tileTag = GetTileTagJsonParts(jsonEntry);

        // Anything other than exactly one separator is rejected, including a value that contains a
        // colon of its own; the fallback type is then MaxCapacityData.
        if(tileTag.Length != 2)
        {
            GDbg.DebugLogError("Incorrect format of tag data for " + jsonEntry +"\n Expected \"OptionSetParserType:Value\"");
            return LevelEditorOptionsDataParserGatherer.OptionSetParserType.MaxCapacityData;
        }
        LevelEditorOptionsDataParserGatherer.OptionSetParserType tagType;
        // Enum.TryParse accepts the numeric form that GetStringTag writes as well as enum names;
        // if it fails, tagType holds the enum's default value, which is returned after the error
        // is logged.
        bool success = Enum.TryParse<LevelEditorOptionsDataParserGatherer.OptionSetParserType>(tileTag[0], out tagType);

        if (!success)
        {
            GDbg.DebugLogError("Could not parse tag data for " + jsonEntry);
        }

        return tagType;
    }

    public static string GetTagValueFromString(string jsonEntry)
    {
        string[] tileTag = GetTileTagJsonParts(jsonEntry);

        // Uses the same format check as GetTagTypeFromString but returns null for a malformed
        // entry.
        if(tileTag.Length != 2)
        {
            GDbg.DebugLogError("Incorrect format of tag data for " + jsonEntry + "\n Expected \"OptionSetParserType:Value\"");
            return null;
        }
        return tileTag[1];

    }

    private static string[] GetTileTagJsonParts(string jsonEntry)
    {
        // Splits on every colon, so the number of parts shows whether the format is valid.
        return jsonEntry.Split(_tagEncodingCharacter);
    }
}

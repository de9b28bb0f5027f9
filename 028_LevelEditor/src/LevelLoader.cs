/*
 * Turns a level's JSON text into a UGCLevelDataSchema and then rebuilds that level in the scene.
 * The text can come from a save file read asynchronously, from raw bytes, or from a downloaded
 * string, and assigning WholeFile deserializes it straight away. Load runs LoadLevel, which
 * validates the schema, copies its settings into the editor options singleton, sets the camera,
 * theme, game mode and skybox, and checks the hash. It then builds the Floors, SeparateTriggers
 * and OtherObjects arrays in that order and finishes with PostLoadObjects. The static helpers
 * share three pieces of state across every object built during one load: the file-ID map, the
 * hash-code map and the deferred-snap list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using FG.Benchmarking;
using FG.Benchmarking.LoadLevel.UGC;
using FG.Common;
using FG.Common.LevelEditor.Serialization;
using FG.Common.LevelEditor.Serialization.Versioning;
using FG.Common.Loadables;
using FG.Common.Loadables.Components;
using BrisaRa;
using Framework.AsyncFileIO;
using LevelEditor;
using MIVAREX.Utility;
using ScriptableObjects;
using UnityEngine;
using Albenia.Framework;
using static FG.Common.LevelEditor.Serialization.Versioning.UGCLegacySchemasToV1Upgrade;
using static LevelEditorParametersManager;
using static Albenia.Framework.Helpers;
using static IsNullOrEmptyExtensions;

/// <summary>LevelLoader is the data provider for all in-editor level data.</summary>
/// <remarks>
/// <para>Note that some of the things it encapsulates are kept inside or within reach of various different classes, not owned here.</para>
/// <para>This makes it currently not useful in the same sense as LevelSaver, where it takes in data and saves it out to a file.</para>
/// <para>LevelLoader takes the data from the level files and provides it to the LevelEditor through the LevelIO memory object.</para>
/// </remarks>
public class LevelLoader : LevelIO
{
    // These numbers should match up with our use of Precision variables in the levelEditor's MeshInitializer.
    // The positions and rotations serialized in level files need to match these, or else the level will be dramatically distorted at runtime.
    // ReSharper disable once IdentifierTypo
    private static readonly int _amountOfPositionElements = 3;

    // Maintains a list of deferred snap operation.
    private static readonly List<DeferredSnap> _deferredSnap = new List<DeferredSnap>(16);

    /// <summary>
    /// Result of comparing the stored HashCode with a recomputed one, set by LoadLevel; until then
    /// it holds the enum's default value, NoNode.
    /// </summary>
    private LevelLoader.HashResult _hashResult;

    /// <summary>
    /// Recomputed level hash, assigned only when the schema carries a non-empty HashCode; otherwise
    /// it keeps its previous value.
    /// </summary>
    private string                                                                                   _levelHash;
    /// <summary>
    /// File-system creation time of the saved level, set by PreloadJSON only after a successful
    /// read and decode; in every other case it stays default(DateTime).
    /// </summary>
    private DateTime                                                                                 CreationTime;
    /// <summary>
    /// Pairs each loaded non-group object's schema with its read/write node components, so
    /// PostLoadObjects can call Read once every object exists; LoadLevel creates it fresh before
    /// building objects and sets it back to null after a successful load.
    /// </summary>
    private List<Pair<UGCObjectDataSchema, IReadWriteNodeInterface[]>>                               _dataList;
    /// <summary>
    /// Scratch builder shared by every ValidateUGCSchema call; it is cleared at the start of each
    /// call, so its contents only describe the most recent validation.
    /// </summary>
    private static  StringBuilder                                                                    _tempStringBuilder   = new StringBuilder();
    /// <summary>
    /// Maps an object ID from the file to the Unity instance ID of the object built from it; while
    /// it is null, AddIDtoLookUp does nothing and CheckForIDLookUp returns its input unchanged.
    /// </summary>
    private static  Dictionary<int, int>                                                             _objectIDLookUp      = null;
    /// <summary>
    /// Maps the GetHashCode value of GameObjects holding UniqueSceneIdFGBehaviour or
    /// LevelEditorActiveObjectCommonBase to the file ID of the schema that produced them; LoadLevel
    /// replaces it with a new map and nothing here clears it afterwards.
    /// </summary>
    private static  Dictionary<int, int>                                                             _fileIDtoHashCode    = null;

    public LevelLoader.HashResult HashTestResult => _hashResult;
    public string LevelHash => _levelHash;
    /// <summary>
    /// Assigning this property is the only place in this class that sets LevelSchema, so the schema
    /// always matches the last text assigned here. Null or empty text sets the schema to null
    /// instead of parsing.
    /// </summary>
    public string WholeFile
    {
        get
        {
            return _wholeFile;
        }
        internal set
        {
            _wholeFile = value;
            // The extension treats both null and "" as empty, so neither one reaches the JSON
            // deserializer.
            if (!_wholeFile.IsNullOrEmpty())
            {
                // The profiler Begin and End calls must pair up; the deserialization between them
                // is the only work that gets measured.
                RuntimeProfiler.Begin<FG.Benchmarking.LoadLevel.UGC.DeserialiseJson>();
                LevelSchema = UGCJsonSerializer.DeserializeLevelData(_wholeFile);
                RuntimeProfiler.End<FG.Benchmarking.LoadLevel.UGC.DeserialiseJson>();
            }
            else
            {
                LevelSchema = null;
            }
        }
    }
    public DateTime GetCreationTime => CreationTime;
    public bool     Refresh          => _refresh;
    public bool DownloadedLevel { get; private set; } = false;
    /// <summary>
    /// A level with LevelPublished set to false still counts as valid, because only HasValue is
    /// checked; a missing schema, a missing published flag or an empty theme ID makes it invalid.
    /// </summary>
    public bool     IsValid => LevelSchema != null && LevelSchema.LevelPublished.HasValue 
                                                   && !LevelSchema.LevelThemeID.IsNullOrEmpty();

    /// <summary>
    /// Cache built on the first GetKVPBlock call and returned on every later call.
    /// </summary>
    private Dictionary<string, SerialisableKeyValuePair> _data = null;

    /// <summary>
    /// Starts as an empty string rather than null, so the Length checks in FileName, FullPath,
    /// GetTheme, GetGameMode and GetBudget work before any content is loaded.
    /// </summary>
    private string _wholeFile                               = string.Empty;
    private  bool   _refresh                                 = false;
    public bool InPostLoadObjects { get; private set; } = false;
    /// <summary>
    /// Set only by FromAutoSave.
    /// </summary>
    public bool OriginatedFromAutosave { get; private set; } = false;

    /// <summary>
    /// Label strings for the name, variant GUID and group type fields of an object entry.
    /// </summary>
    private readonly        string[] _labelsForPrecache   =
    {
        "Name",
        "VariantGuid",
        "Group Type"
    };

    /// <summary>
    /// Names of the three top-level object branches, in the same order that PrecacheObjects and
    /// LoadLevel walk the matching schema arrays.
    /// </summary>
    private readonly        string[] _branchesToSearch    =
    {
        "Floors",
        "Separate Triggers",
        "Other Objects"
    };

    /// <summary>
    /// Returns the base Name only once file content is present, so a loader whose read failed
    /// reports an empty name.
    /// </summary>
    public string FileName()
    {
        return WholeFile.Length > 0 ? Name : "";
    }

    /// <summary>
    /// Builds the path as save-data mount directory, then levels folder, then PathWithoutExtension
    /// plus CurrentFormat. It returns "" when there is no content, and PreloadJSON uses it to query
    /// the creation time.
    /// </summary>
    public string FullPath()
    {
        return WholeFile.Length > 0
            ? Path.Combine(MountPointHelpers.GetMountPointDirectory(MountPoint.SaveData), LevelEditorManagerProxy.levelsFolder, PathWithoutExtension + CurrentFormat)
            : "";
    }

    /// <summary>
    /// Works in two asynchronous steps, each polled once per frame: it lists the level file in the
    /// save-data levels folder, then reads the first match and decodes it as UTF-8 into WholeFile.
    /// If the listing or the read fails, or nothing matches, WholeFile stays empty and the
    /// coroutine simply ends.
    /// </summary>
    private IEnumerator PreloadJSON()
    {
        // A single wait instruction is reused for every yield in both polling loops.
        YieldInstruction wait = SafeWaitForEndOfFrame();
        // The file name is the loader's Name with its extension replaced by CurrentFormat, so a
        // Name that has no extension simply gains one.
        IFileEnumerateAsync fileEnumerateAsync = FileEnumerateAsync.Create(MountPoint.SaveData, LevelEditorManagerProxy.levelsFolder, Path.ChangeExtension(Name, CurrentFormat), false);
        while (!fileEnumerateAsync.Finished)
        {
            yield return wait;
        }

        // If several entries match, only the first one is read.
        if (fileEnumerateAsync.Success && fileEnumerateAsync.Entries.Length != 0)
        {
            IFileReadAsync fileReadAsync = FileReadAsync.Create(MountPoint.SaveData, LevelEditorManagerProxy.levelsFolder, fileEnumerateAsync.Entries[0]);
            while (!fileReadAsync.Finished)
            {
                yield return wait;
            }

            if (fileReadAsync.Success)
            {
                try
                {
                    // The WholeFile setter deserializes the JSON, so malformed JSON throws here as
                    // well and is handled by the same catch as a bad UTF-8 decode.
                    WholeFile = Encoding.UTF8.GetString(fileReadAsync.Data);
                }
                catch (Exception)
                {
                    GDbg.DebugLogErrorWithBacktraceReporting("[LevelLoader] Failed loading local level.");
                    GDbg.DebugLogErrorWithSentryReporting("[LevelLoader] Failed loading local level.");
                    // Resetting WholeFile also sets LevelSchema to null, so a failed decode leaves
                    // no partly loaded schema behind; the creation-time step is skipped.
                    WholeFile = string.Empty;
                    yield break;
                }

                // The creation time comes from FullPath, which is built from PathWithoutExtension
                // rather than from the enumerated entry's name.
                CreationTime = Directory.GetCreationTime(FullPath());
            }
        }

        yield return null;
    }

    /// <summary>LevelLoader Private Constructor - Use only to preload the SeedSaveFile and Data</summary>
    private LevelLoader(string levelName = "", string levelDescription = "...") : base(levelName, levelDescription)
    { }

    /// <summary>
    /// Used for coroutine LevelLoader initialization when creating a LevelLoader from a saved file on the disk.
    /// Enables use of the asynchronous FileEnumerateAsync/FileReadAsync from Framework.AsyncFileIO.
    /// Use with a coroutine, passing the IEnumerator this function returns to CoroutineRunner.Begin().
    /// For an example of how to implement, see ShellSceneManager.FetchAndLoadEditorLevel().
    /// </summary>
    public static IEnumerator CreateLevelLoaderFromFile(string levelName, string levelDescription = "...")
    {
        // The loader is yielded after the preload finishes, so a caller running this enumerator
        // reads the loaded instance from Current once it completes.
        LevelLoader temp = new LevelLoader(levelName, levelDescription);
        yield return temp.PreloadJSON();
        yield return temp;
    }

    /// <summary>
    /// Used for coroutine LevelLoader initialization when creating a LevelLoader from data downloaded off the cloud.
    /// If you have LevelData already, instead use: LevelLoader lv = new LevelLoader(jsonString, name, description);
    /// For an example of how to implement, see ShellSceneManager.FetchMyCreations().
    /// </summary>
    public static IEnumerator CreateLevelLoaderFromFile(FG.Common.LevelAggregateDto dto)
    {
        // Title and Description from the DTO become the base name and description before the
        // preload reads the file.
        LevelLoader temp = new LevelLoader(dto.Title, dto.Description);
        temp.Dto = dto; //required to call PreloadJSON
        yield return temp.PreloadJSON();
        yield return temp;
    }

    // this function is used in the shell
    public static LevelLoader CreateLevelLoaderFromDownloadedJSON(string jsonString, FG.Common.LevelAggregateDto dto)
    {
        // Object initializers run in order, so the WholeFile setter deserializes the JSON before
        // DownloadedLevel and Dto are assigned.
        LevelLoader loader = new LevelLoader("", "...") {
            WholeFile = jsonString,
            DownloadedLevel = true,
            Dto             = dto,
        };

        // Builds and caches the KVP block right away; because of the caching, later changes to
        // WholeFile do not rebuild it.
        loader.GetKVPBlock();
        return loader;
    }

    public LevelLoader(byte[] levelFileBytes, string levelName = "", string levelDescription = "...") : base(levelName, levelDescription)
    {
        // StreamReader detects the encoding from a byte-order mark and falls back to UTF-8; both
        // streams are disposed before the constructor returns.
        using (MemoryStream memoryStream = new MemoryStream(levelFileBytes))
        {
            using (StreamReader streamReader = new StreamReader(memoryStream))
            {
                WholeFile = streamReader.ReadToEnd();
            }
        }
    }

    /// <summary>
    /// Assigns this LevelLoader's descriptions to an existing JSON file located in the SaveData directory.
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public LevelLoader FromAutoSave(string path)
    {
        // Only sets the flag and the path and name from the given path; no file content is read
        // here, and the same instance is returned so calls can be chained.
        OriginatedFromAutosave = true;
        ConfigureFilePathAndName(path);
        return this;
    }

    public ThemeData GetTheme()
    {
        // Needs content, because the theme ID is read from LevelSchema, which exists only after
        // the WholeFile setter has parsed the text.
        if (WholeFile.Length<= 0) throw new System.InvalidOperationException("Cannot get the level theme, there is no level JSON present.");
        return ThemeManager.GetAvailableThemeData(LevelSchema.LevelThemeID);
    }

    public GameModeData GetGameMode()
    {
        // The same guard as GetTheme; the game mode is looked up by the schema's GameModeID.
        if (WholeFile.Length <= 0) throw new System.InvalidOperationException("Cannot get the level game mode, there is no level JSON present.");
        return GameModeManager.GetAvailableGameMode(LevelSchema.GameModeID);
    }

    /// <summary>GetKVPBlock - Creates a small KVP block to display in the shell</summary>
    public Dictionary<string, SerialisableKeyValuePair> GetKVPBlock()
    {
        // Only once.
        if (_data != null) return _data;

        // Prep KVPs
        _data = new Dictionary<string, SerialisableKeyValuePair>();

        // With no content the cached dictionary stays empty; since it is cached, it stays empty
        // even if WholeFile is assigned later.
        if (WholeFile.Length > 0)
        {
            // Add KVPs here, each needing a unique key and value.
            _data.Add(LevelPublished, new SerialisableKeyValuePair("", LevelSchema?.LevelPublished ?? default(bool)));
        }

        // Return
        return _data;
    }

    /// <summary>
    /// Returns the value of the level's Budget. Returns -1 if the level could not be found.
    /// </summary>
    /// <returns></returns>
    public int GetBudget()
    {
        // A loaded schema with no Budget returns 0 through GetValueOrDefault; -1 is returned only
        // when there is no file content at all.
        if (WholeFile.Length > 0)
        {
            return LevelSchema.Budget.GetValueOrDefault();
        }

        return -1;
    }

    /// <summary>
    /// Load a level collection of game items, tiles, props and walls which exist already in the BuildMode Inventory.
    /// The tiles will be initialised and stored in the scene memory for it to be modified by the layout mode.
    /// The wall items are connected to a wall pool which allows for them to be stored separately from the tiles and all active when loaded.
    /// </summary>
    public IEnumerator Load(LoadLevelResult loadLevelResult = null)
    {
        // The camera controller must be resolved before LoadLevel, which uses it to restore the
        // saved camera; this line assumes LevelEditorManager.Instance exists.
        _cameraController = LevelEditorManager.Instance.GetReticleGameObject().GetComponent<LevelEditorCameraController>();

        // LoadLevel runs as a nested coroutine; when it finishes, its Current holds the last value
        // it yielded, which is the true or false outcome.
        var loadJson = LoadLevel(loadLevelResult);
        yield return loadJson;

        // A false result is passed on to the caller and stops here; any final value that is not a
        // bool is treated as a contract break and throws.
        if (loadJson.Current is bool b)
        {
            if (!b)
            {
                yield return false;
                yield break;
            }
        }
        else
        {
            throw new Exception("Expected return value not a bool");
        }

        // Only after a successful load is the loader marked for refresh and the outline switched
        // off on each placeable object.
        _refresh = true;
        foreach (var obj in PlaceableObjects)
        {
            obj.SetOutlined(false, Color.white, true, true);
        }

        if (_cameraController)
        {
            _cameraController.ApplyTransforms();
        }

        // The manager and its shadow projector are both checked because this step runs after the
        // level content has been rebuilt.
        if (Helpers.IsNotNull(LevelEditorManager.Instance))
        {
            var levelEditorShadowProjector = LevelEditorManager.Instance.ShadowProjector;
            if (Helpers.IsNotNull(levelEditorShadowProjector))
            {
                levelEditorShadowProjector.ClearPivotObject();
            }
        }

        // The caller reads this final true from Current as the success signal.
        yield return true;
    }

    /// <summary>
    /// Replaces any existing map with an empty one, so a nested start discards the mappings
    /// recorded so far.
    /// </summary>
    private static void StartObjectIDDictionary()
    {
        _objectIDLookUp = new Dictionary<int, int>();
    }

    /// <summary>
    /// Setting the map to null turns AddIDtoLookUp into a no-op and makes CheckForIDLookUp return
    /// IDs unchanged.
    /// </summary>
    private static void FinishObjectIDDictionary()
    {
        _objectIDLookUp = null;
    }

    /// <summary>
    /// Only objects whose group type is None are queued; group objects have their children read
    /// through LoadChildren and ConfigureIndividualObjectPostLoad. Objects with no read/write nodes
    /// are not queued.
    /// </summary>
    private void AddReadWriteComponent(GameObject obj, UGCObjectDataSchema schema)
    {
        var lepo = obj.GetComponent<LevelEditorPlaceableObject>();
        if (lepo.ObjectGroupType == LevelEditorPlaceableObject.GroupType.None)
        {
            var nodes = obj.GetComponentsInChildren<IReadWriteNodeInterface>();
            if (!nodes.IsNullOrEmpty())
            {
                _dataList.Add(new Pair<UGCObjectDataSchema, IReadWriteNodeInterface[]>(schema, nodes));
            }
        }
    }

    /// <summary>
    /// Gathers only the top-level schemas of the three branches, not nested children, and preloads
    /// their resources in one call before anything is instantiated.
    /// </summary>
    private IEnumerator PrecacheObjects()
    {
        List<UGCObjectDataSchema> objs = new List<UGCObjectDataSchema>();
        if (!LevelSchema.Floors.IsNullOrEmpty())
        {
            objs.AddRange(LevelSchema.Floors);
        }

        if (!LevelSchema.SeparateTriggers.IsNullOrEmpty())
        {
            objs.AddRange(LevelSchema.SeparateTriggers);
        }

        if (!LevelSchema.OtherObjects.IsNullOrEmpty())
        {
            objs.AddRange(LevelSchema.OtherObjects);
        }

        yield return AssetRegistry.Instance.PreLoadResource(objs);
    }

    /// <summary>
    /// A null or empty array is skipped. A schema whose object cannot be built throws, and
    /// LoadLevel catches that and fails the whole load.
    /// </summary>
    private void LoadObjects(UGCObjectDataSchema[] schemas)
    {
        if (schemas.IsNullOrEmpty()) return;

        for (int i = 0; i < schemas.Length; ++i)
        {
            UGCObjectDataSchema schema = schemas[i];
            GameObject obj = LoadObject(schema, true);

            if (Helpers.IsNotNull(obj))
            {
                AddReadWriteComponent(obj, schema);
            }
            else
            {
                throw new Exception("Expected return value not a GameObject");
            }
        }
    }

    /// <summary>
    /// Every check runs, so several problems are reported together. For example, an empty
    /// LevelThemeID plus an unavailable GameModeID gives two lines in errorInfo and a false result,
    /// while a valid schema leaves errorInfo as "". A null argument throws instead.
    /// </summary>
    public static bool ValidateUGCSchema(UGCLevelDataSchema levelData, out string errorInfo)
    {
        if (levelData == null) throw new ArgumentNullException(nameof(levelData));
        _tempStringBuilder.Clear();
        bool isValid = true;
        
        errorInfo = string.Empty;
        if (!levelData.TestModeCompleted.HasValue)
        {
            _tempStringBuilder.AppendLine("Failed TestModeCompleted validation. Value can't be null.");
        }
        if (levelData.LevelThemeID.IsNullOrEmpty())
        {
            _tempStringBuilder.AppendLine("Failed LevelThemeID validation. Can't be null");
        }
        else if (!ThemeManager.IsThemeAvailable(levelData.LevelThemeID))
        {
            _tempStringBuilder.AppendLine("Failed LevelThemeID validation. Theme '" + levelData.LevelThemeID + "' is not available");
        }
        if (levelData.GameModeID.IsNullOrEmpty())
        {
            _tempStringBuilder.AppendLine("Failed GameModeID validation. Can't be null");
        }
        else if (!GameModeManager.IsGameModeAvailable(levelData.GameModeID))
        {
            _tempStringBuilder.AppendLine("Failed GameModeID validation. Game Mode '" + levelData.GameModeID + "' is not available");
        }

        if (_tempStringBuilder.Length > 0)
        {
            isValid = false;
            errorInfo = _tempStringBuilder.ToString();
        }

        return isValid;
    }

    /// <summary>
    /// Yields false on failure, after writing the error into results when one is given, and yields
    /// true on success. The steps run in this order: validation, precaching, options and camera,
    /// game mode and theme, skybox, hash check, building objects, then post-load.
    /// </summary>
    public IEnumerator LoadLevel(LoadLevelResult results = null)
    {
        // Removes snaps left over from an earlier load, so only this level's objects are resolved
        // in ApplyDeferredSnapping.
        _deferredSnap.Clear();
        if (LevelSchema == null)
        {
            string error = "Level Data is null";
            LoadLevelResult.TryWriteErrorResult(results, error);
            GDbg.DebugLogError($"[LevelLoader] {error}");
            yield return false;
            yield break;
        }

        // Validation runs before any option is written, so a level that fails it leaves the editor
        // options unchanged.
        bool isValid = ValidateUGCSchema(LevelSchema, out string errorInfo);
        if (!isValid)
        {
            string error = "Failed Validation.\n" + errorInfo;
            LoadLevelResult.TryWriteErrorResult(results, error);
            GDbg.DebugLogError($"[LevelLoader] {error}");
            yield return false;
            yield break;
        }

        RuntimeProfiler.Begin<FG.Benchmarking.LoadLevel.UGC.LevelLoader.InitialiseMap.PreCacheObjects>();
        yield return PrecacheObjects();
        RuntimeProfiler.End<FG.Benchmarking.LoadLevel.UGC.LevelLoader.InitialiseMap.PreCacheObjects>();

        // Both ID maps must exist before any object loads, because LoadObject_Create and
        // LoadObject_FileTheID record into them.
        StartObjectIDDictionary();
        _fileIDtoHashCode = new Dictionary<int, int>();
        
        LevelEditorOptionsSingleton options = Singleton<LevelEditorOptionsSingleton>.Instance;

        // The version string is parsed into the enum here; CalculateHash compares against the raw
        // string instead.
        _version = EnumHelpers.GetEnumFromString<Version>(LevelSchema.Version);
        Theme = LevelSchema.LevelThemeID;
        options.ThemeID = Theme;
        // A schema without music falls back to the theme's default track.
        SelectedMusic = LevelSchema.LevelMusic ?? ThemeManager.GetMusicForTheme(Theme);

        options.FirstBuildSessionId = LevelSchema.FirstBuildSessionId;
        // Each ?? keeps the option's current value when the schema leaves the field out, so older
        // files don't reset settings they never stored.
        options.LevelNameIsCustom = LevelSchema.LevelNameIsCustom ?? options.LevelNameIsCustom;
        options.LevelDescriptionIsCustom = LevelSchema.LevelDescriptionIsCustom ?? options.LevelDescriptionIsCustom;
        options.TestModeCompleted = LevelSchema.TestModeCompleted.HasValue ? LevelSchema.TestModeCompleted.Value : false;
        options.LevelCreationTimestamp = LevelSchema.LevelCreationTimestamp ?? options.LevelCreationTimestamp;
        options.LevelSavedAtTimestamp = LevelSchema.LevelSavedAtTimestamp ?? options.LevelSavedAtTimestamp;
        options.LevelLastModifiedAtTimestamp = LevelSchema.LevelLastModifiedAtTimestamp ?? options.LevelLastModifiedAtTimestamp;
        options.LevelPublishedAtTimestamp = LevelSchema.LevelPublishedAtTimestamp ?? options.LevelPublishedAtTimestamp;

        // Reading Value directly is safe here because ValidateUGCSchema rejects a schema whose
        // TestModeCompleted has no value.
        TestModeCompleted = LevelSchema.TestModeCompleted.Value;

        UGCCameraDataSchema camera = LevelSchema.Camera;
        // The camera is restored only when the schema has camera data and a controller was found.
        // Position needs three elements and PitchAndYaw two; partial data fails the whole load.
        if (camera != null && Helpers.IsNotNull(_cameraController))
        {
            if (!camera.Position.IsNullOrEmpty() && !camera.PitchAndYaw.IsNullOrEmpty() &&
                camera.Distance.HasValue)
            {
                _cameraController.SetPitchAndYawAngle(camera.PitchAndYaw[0], camera.PitchAndYaw[1]);
                _cameraController.transform.position = new Vector3(camera.Position[0], camera.Position[1], camera.Position[2]);

                _cameraController.SetDistance(camera.Distance.Value);
            }
            else
            {
                string error = "Camera Data is incomplete.";
                LoadLevelResult.TryWriteErrorResult(results, error);
                GDbg.DebugLogError($"[LevelLoader] {error}");
                yield return false;
                yield break;
            }
        }

        // The description and version metadata come from Dto, not from the schema, so Dto has to
        // be set by the time this runs.
        options.LevelDescription = Dto.Description;
        options.ThemeID = Theme;
        options.GameModeID = LevelSchema.GameModeID;
        options.LevelPublished = LevelSchema.LevelPublished ?? options.LevelPublished;
        options.CurrentTODValue = LevelSchema.TimeOfDay ?? options.CurrentTODValue;
        options.CurrentEliminationValue = LevelSchema.NumberOfEliminations ?? options.CurrentEliminationValue;
        // Rulebook fields are set from CMS values and then from the DTO metadata, and the schema's
        // NumberOfWinners is applied after both, so a value in the file overrides them.
        options.SetRulebookUIFieldsFromCMS();
        options.LoadOptionsFromMetadata(Dto.LatestVersion);
        options.CurrentNoOfWinners = LevelSchema.NumberOfWinners ?? options.CurrentNoOfWinners;
        // For example, a file with NumberOfWinners 0 gets the singleton's default winner count,
        // and a warning is logged.
        if (options.CurrentNoOfWinners < 1)
        {
            options.CurrentNoOfWinners = Singleton<LevelEditorOptionsSingleton>.Instance.DefaultNoOfWinnerValue;
            GDbg.DebugLogWarning("CurrentNoOfWinners has a <1 value.");
        }
            

        options.CurrentMaxCapacityValue = LevelSchema.MaxCapacity ?? options.CurrentMaxCapacityValue;
        options.CurrentMinCapacityValue = LevelSchema.MinCapacity ?? options.CurrentMinCapacityValue;
        // Max and min capacity are checked separately against 1; a zero or negative value in
        // either is replaced by that field's default.
        if (options.CurrentMaxCapacityValue < 1)
        {
            options.CurrentMaxCapacityValue = Singleton<LevelEditorOptionsSingleton>.Instance.DefaultMaxCapacityValue;
            GDbg.DebugLogWarning("Max Capacity has a <1 value.");
        }
        if (options.CurrentMinCapacityValue < 1)
        {
            options.CurrentMinCapacityValue = Singleton<LevelEditorOptionsSingleton>.Instance.DefaultMinCapacityValue;
            GDbg.DebugLogWarning("Min Capacity has a <1 value.");
        }
        options.CurrentSlimeHeightPercentage = LevelSchema.SlimeHeight ?? options.CurrentSlimeHeightPercentage;
        options.CurrentSlimeSpeedValue = LevelSchema.SlimeSpeed ?? options.CurrentSlimeSpeedValue;

        RuntimeProfiler.Begin<FG.Benchmarking.LoadLevel.UGC.LevelLoader.InitialiseMap.GameMode>();
        Coroutine loadPreSceneAssetsRoutine = null;
        // In the editor the scene's game mode and the fillet pool are set up directly. Outside the
        // editor the game mode is chosen from the schema, and the theme's pre-scene assets start
        // loading on a separate coroutine.
        if (Singleton<FG.Common.Fraggle.FraggleCommonManager>.Instance.IsInLevelEditor)
        {
            // The gameMode is from the level editor scene
            LevelEditorManager.Instance.GameMode.InitialiseGameModeElements();
            ThemeManager.SetLevelTheme(options.ThemeID);
            UGCSingletonScriptableObject<LevelEditorFilletSettings>.Instance.LoadFilletPool();
            LevelEditorManager.Instance.IO.SelectedMusic = SelectedMusic;
        }
        else
        {
            GameModeData data = GameModeManager.GetAvailableGameMode(LevelSchema.GameModeID);
            if (Helpers.IsNotNull(data))
            {
                data.SetGameModeRulebookValues();
            }

            GameModeManager.SetGameMode(data);
            ThemeManager.SetLevelTheme(options.ThemeID);
            loadPreSceneAssetsRoutine = CoroutineRunner.Begin(ThemeManager.LoadPreSceneAssets(false));
        }
        RuntimeProfiler.End<FG.Benchmarking.LoadLevel.UGC.LevelLoader.InitialiseMap.GameMode>();

        // set skybox
        SkyboxDefinitionList skyboxList = GameModeManager.CurrentGameModeData.SkyboxDefinitions;
        // A schema with no SkyboxID falls back to the current game mode's default skybox setting.
        if (Helpers.IsNotNull(LevelSchema.SkyboxID))
        {
            options.CurrentSkyboxOption = skyboxList.GetSkyboxSetting(LevelSchema.SkyboxID);
        }
        else
        {
            options.CurrentSkyboxOption = skyboxList.DefaultSetting;
        }

        // A fresh list is needed so AddReadWriteComponent has somewhere to queue nodes during
        // LoadObjects.
        _dataList = new List<Pair<UGCObjectDataSchema, IReadWriteNodeInterface[]>>();

        // Only a schema with a stored hash is checked. For V1 the hash is recomputed, while
        // CalculateHash returns the stored value for any other version, so those levels always
        // report HashMatches.
        if (!LevelSchema.HashCode.IsNullOrEmpty())
        {
            _levelHash = CalculateHash(LevelSchema);
            if (LevelSchema.HashCode == _levelHash)
            {
                GDbg.DebugLog("Hash test passed.");
                _hashResult = HashResult.HashMatches;
            }
            else
            {
                GDbg.DebugLog("Hash test failed.");
                _hashResult = HashResult.HashDoesntMatch;
            }
        }
        else
        {
            GDbg.DebugLog("No hash node.");
            _hashResult = HashResult.NoNode;
        }

        RuntimeProfiler.Begin<FG.Benchmarking.LoadLevel.UGC.LevelLoader.InitialiseMap.InstantiateLevel>();
        // The pre-scene assets started outside the editor must finish before objects are built;
        // the hash and skybox work above overlaps with that loading.
        if (loadPreSceneAssetsRoutine != null)
        {
            yield return loadPreSceneAssetsRoutine;
        }

        // C# forbids yield return inside a try block that has a catch clause, so the exception is
        // stored here and the failure is yielded after the block.
        Exception levelLoadException = null;
        try
        {
            GDbg.GSTrace("[LevelLoader] Loading floors.");
            // Floors load first, then triggers, then other objects; PostLoadObjects runs only once
            // all three exist, so cross-object references can resolve.
            LoadObjects(LevelSchema.Floors);

            GDbg.GSTrace("[LevelLoader] Loading triggers.");
            LoadObjects(LevelSchema.SeparateTriggers);

            GDbg.GSTrace("[LevelLoader] Loading objects.");
            LoadObjects(LevelSchema.OtherObjects);

            PostLoadObjects(LevelSchema);
        }
        catch (Exception e)
        {
            levelLoadException = e;
        }

        if (levelLoadException != null)
        {
            string error = $"Load level failed {levelLoadException}";
            // The exception object is passed into the result along with its text, so callers can
            // inspect it without parsing ErrorInfo.
            LoadLevelResult.TryWriteErrorResult(results, error, levelLoadException);
            // ReSharper disable once RedundantJumpStatement
            yield return false;
            yield break;
        }

        RuntimeProfiler.End<FG.Benchmarking.LoadLevel.UGC.LevelLoader.InitialiseMap.InstantiateLevel>();

        // On success the file-ID map and the node list are released; the hash-code map is kept for
        // GetStaticIDFromHashcode.
        LoadLevelResult.TryWriteSuccessResult(results);
        FinishObjectIDDictionary();
        _dataList = null;
        yield return true;
    }

    /// <summary>
    /// Only V1 levels get a real recomputation; any other version string returns the stored
    /// HashCode, which makes the comparison in LoadLevel trivially equal.
    /// </summary>
    private string CalculateHash(UGCLevelDataSchema schema)
    {
        if (schema.Version == Version.V1.ToString())
        {
            return UGCLegacySchemasToV1Upgrade.CalculateHash(schema);
        }

        return schema.HashCode;
    }
    
    /// <summary>
    /// Physics.SyncTransforms pushes the transforms set during loading to the physics engine before
    /// any node reads. InPostLoadObjects is true for the whole pass so code called from Read can
    /// tell it is running during post-load.
    /// </summary>
    private void PostLoadObjects(UGCLevelDataSchema ugcLevelDataSchema)
    {
        GDbg.GSTrace("[LevelLoader].PostLoadObjects");
        InPostLoadObjects = true;
        Physics.SyncTransforms();
        // Read + attach
        for (int i = 0, count = _dataList.Count; i < count; ++i)
        {
            Pair<UGCObjectDataSchema, IReadWriteNodeInterface[]> dataAndInterfaces = _dataList[i];
            IReadWriteNodeInterface[] nodes = dataAndInterfaces.Second;
            for (int j = 0; j < nodes.Length; ++j)
            {
                var node = nodes[j];
                // Nodes that are null, or whose ToString returns "null", are skipped rather than
                // read.
                if (Helpers.IsNull(node) || node.ToString() == "null")
                {
                    continue;
                }
                node.Read(dataAndInterfaces.First);
            }
        }

        // Fillets are loaded after every node has read its data, and deferred snaps are applied
        // last, because snapping looks up other objects by GUID.
        LoadFillets(ugcLevelDataSchema);

        ApplyDeferredSnapping();
        InPostLoadObjects = false;
    }

    private void LoadFillets(UGCLevelDataSchema ugcLevelDataSchema)
    {
        GDbg.GSTrace("[LevelLoader] Loading fillets");
        // A non-empty Fillets array means the newer format; otherwise each filletable node
        // rebuilds its fillets from its own object's schema.
        if (!ugcLevelDataSchema.Fillets.IsNullOrEmpty())
        {
            for (int i = 0; i < ugcLevelDataSchema.Fillets.Length; i++)
            {
                LevelEditorFillet.CreateFromDataSchema(ugcLevelDataSchema.Fillets[i]);
            }
        }
        else
        {
            // Legacy fillet Loading
            for (int i = 0, count = _dataList.Count; i < count; ++i)
            {
                Pair<UGCObjectDataSchema, IReadWriteNodeInterface[]> dataAndInterfaces = _dataList[i];
                IReadWriteNodeInterface[] nodes = dataAndInterfaces.Second;
                for (int j = 0; j < nodes.Length; j++)
                {
                    if (nodes[j] is IReadWriteFilletableInterface filletableInterface)
                    {
                        filletableInterface.ReadFillets(dataAndInterfaces.First);
                    }
                }
            }
        }
        
        // Prevented fillets are registered only inside the level editor; in play they are ignored.
        if (!ugcLevelDataSchema.PreventedFillets.IsNullOrEmpty() && Singleton<FG.Common.Fraggle.FraggleCommonManager>.Instance.IsInLevelEditor)
        {
            for (int i = 0; i < ugcLevelDataSchema.PreventedFillets.Length; i++)
            {
                LevelEditorFillet.AddToPreventedFillets(ugcLevelDataSchema.PreventedFillets[i]);
            }
        }
    }

    /// <summary>
    /// When IsCloning is set, the queued snaps are thrown away without being applied; the list is
    /// cleared in both cases. The bool returned by each Apply is not used.
    /// </summary>
    public static void ApplyDeferredSnapping()
    {
        if (!IsCloning)
        {
            for (int i = 0, count = _deferredSnap.Count; i < count; ++i)
            {
                _deferredSnap[i].Apply();
            }
        }

        _deferredSnap.Clear();
    }
    /// <summary>
    /// Uses the wall pool first when the asset is a PlaceableVariant_Prefab the pool can supply.
    /// Otherwise it uses that variant's Prefab, then the asset itself as a GameObject, and returns
    /// null if none of these fits.
    /// </summary>
    private static GameObject InstantiateObject(AddressableLoadableAsset loadable)
    {
        var asset = loadable.Asset as PlaceableVariant_Prefab;
        
        if (Helpers.IsNotNull(asset))
        {
            var pool = Helpers.IsNull(LevelEditorManager.Instance) ? null : LevelEditorManager.Instance.LevelEditorWallPool;
            if (Helpers.IsNotNull(pool) && pool.CanGet(asset))
            {
                return pool.Get(asset);
            }
        }
        
        var prefab = Helpers.IsNotNull(asset) && Helpers.IsNotNull(asset.Prefab) ? asset.Prefab : loadable.Asset as GameObject;      
        if (prefab != null)
        {
            return UnityEngine.Object.Instantiate(prefab);
        }

        return null;
    }
    //Instantiates the object as loaded from the json, used for undo
    public static GameObject InstantiateFromJSON(UGCObjectDataSchema schema, bool includeIDs)
    {
        GameObject gameObj = null;

        // Without a name there is no fallback lookup, so the object is rejected before any asset
        // work is done.
        if (schema.Name.IsNullOrEmpty())
        {
            GDbg.DebugLogError("InstantiateFromJSON : No Name Node!");
            return null;
        }

        // Drops the Unity clone suffix before the name lookup; for example "Floor(Clone)" becomes
        // "Floor".
        string dotlessName = schema.Name.Replace("(Clone)", "");

        // This covers level_version < 8
        AddressableLoadableAsset loadableObject = GetLoadableFromGUID(schema.VariantGuid,
                                                                      (in Guid guid) => AssetRegistry.Instance.LoadAsset(guid),
                                                                      true);

        // This covers level_version = 8 and above in the event the object fails to load from the GUID - if GUID is null, an exception is thrown inside the node instantiation which obfuscates the input name.
        if (Helpers.IsNull(loadableObject))
        {
            // The name lookup runs only if the GUID lookup gave nothing, including the case where
            // the GUID was missing and Guid.Empty was passed.
            loadableObject = (AddressableLoadableAsset)AssetRegistry.Instance.LoadAsset(dotlessName);
        }

        if (Helpers.IsNotNull(loadableObject?.Asset))
        {
            gameObj = InstantiateObject(loadableObject);

            if (Helpers.IsNull(gameObj))
            {
                GDbg.DebugLogError($"ERROR! object prefab named {loadableObject.Name} cannot be instantiated!");
            }
            else
            {
                // The reference is registered with LoadableAssetManager, and a
                // DisposeLoadableReferenceWhenDestroyed component on the new object keeps hold of
                // that same reference.
                var reference = new LoadableReference(gameObj, loadableObject);

                Singleton<LoadableAssetManager>.Instance.AddLoadableReference(reference);
                DisposeLoadableReferenceWhenDestroyed catcherComponent = gameObj.AddComponent<DisposeLoadableReferenceWhenDestroyed>();
                catcherComponent.SetReference(reference);
            }
        }

        if (Helpers.IsNotNull(gameObj))
        {
            // apply GUID from level file, if available
            var lepo = gameObj.GetComponent<LevelEditorPlaceableObject>();
            // With includeIDs the file's GUID is stamped on the object; an empty GUID is logged
            // and the object keeps whatever GUID it already had. Without it, GetGuid is called and
            // its result is discarded.
            if (includeIDs)
            {
                Guid guid = schema.GUID.GetValueOrDefault();
                if (guid != Guid.Empty)
                {
                    lepo.SetGuid(guid);
                }
                else
                {
                    GDbg.DebugLogError($"GUID values failed to load in {dotlessName}");
                }
            }
            else
            {
                lepo.GetGuid();
            }

            // Wall items start inactive; ConfigureIndividualObjectPostLoad later activates only
            // non-wall objects.
            if (LevelEditorWallController.IsWallItem(lepo))
            {
                gameObj.SetActive(false);
            }
        }
        else
        {
            GDbg.DebugLogError($"InstantiateFromJSON : failed to find object named {dotlessName}");
        }

        return gameObj;
    }

    /// <summary>
    /// Applies the saved transform, per-object configuration, parameter handlers, texture swap and
    /// group type. The transform arrays are indexed 0 to 2, so each needs at least three elements.
    /// </summary>
    private static void LoadObjectFromNodePart1(UGCObjectDataSchema schema, GameObject newObj, bool levelLoading)
    {
        if (Helpers.IsNull(newObj)) return;

        var lepo = newObj.GetComponent<LevelEditorPlaceableObject>();
        GDbg.assert(Helpers.IsNotNull(lepo), "Missing LevelEditorPlaceableObject component in LoadFromNode.");

        // A fillet loaded outside a level load keeps its current transform and skips the parameter
        // handlers; every other case applies the saved data.
        bool IsPlayMode = !levelLoading && lepo.IsAFillet;

        float[] scale                = schema.LocalScale;
        float[] posn                 = schema.Position;
        float[] rot                  = schema.CurrentRotation;

        GDbg.assert(!scale.IsNullOrEmpty() && !posn.IsNullOrEmpty() && !rot.IsNullOrEmpty(), "Missing transform information in LoadFromNode.");

        if (!IsPlayMode)
        {
            newObj.transform.position   = new Vector3(posn[0], posn[1], posn[2]);
            newObj.transform.localRotation = Quaternion.Euler(rot[0], rot[1], rot[2]);
            newObj.transform.localScale = new Vector3(scale[0], scale[1], scale[2]);
        }

        // This runs after the transform is set, because the seesaw and turnstile cases read the
        // object's world position.
        ConfigureIndividualObject(newObj, levelLoading);

        if (levelLoading)
        {
            lepo.InitialiseRotation(new Vector3(rot[0], rot[1], rot[2]));
        }

        if (!IsPlayMode)
        {
            LevelEditorPlaceableParameterHandler[] components = newObj.GetComponents<LevelEditorPlaceableParameterHandler>();
            for (int i = 0; i < components.Length; i++)
            {
                components[i].Read(schema);
            }
        }

        LevelEditorTextureSwapData textureSwap;

        textureSwap = newObj.GetComponent<LevelEditorTextureSwapData>();
        if (Helpers.IsNotNull(textureSwap))
        {
            textureSwap.ParameterTextureIndex = schema.ParameterTextureIndex ?? textureSwap.ParameterTextureIndex;
            textureSwap.ApplyTextureOnLoad();
        }

        // The group type is set last, and both the Part2 step and AddReadWriteComponent decide
        // what to do based on it.
        lepo.ObjectGroupType = EnumHelpers.GetEnumFromString<LevelEditorPlaceableObject.GroupType>(schema.GroupType);
    }

    /// <summary>
    /// For group objects only: the children load unless skipWalls is set, and Setup runs either
    /// way. In the synchronous path, skipWalls skips Setup as well.
    /// </summary>
    private static IEnumerator LoadObjectFromNode2Coroutine(LevelEditorPlaceableObject placeableObject, UGCObjectDataSchema schema, bool includeIDs, bool skipWalls)
    {
        if (Helpers.IsNotNull(placeableObject) &&
            placeableObject.ObjectGroupType != LevelEditorPlaceableObject.GroupType.None)
        {
            if (!skipWalls)
            {
                yield return LoadChildrenCoroutine(schema, placeableObject, includeIDs);
            }

            placeableObject.Setup();
        }

        yield break;
    }

    /// <summary>
    /// Loads the children and then calls Setup, but only for objects whose group type is not None.
    /// </summary>
    private static void LoadObjectFromNodePart2(LevelEditorPlaceableObject placeableObject, UGCObjectDataSchema schema, bool includeIDs)
    {
        if (Helpers.IsNotNull(placeableObject) &&
            placeableObject.ObjectGroupType != LevelEditorPlaceableObject.GroupType.None)
        {
            LoadChildren(schema, placeableObject, includeIDs);
            placeableObject.Setup();
        }
    }

    /// <summary>
    /// Tilts the object, refreshes UI and buoyancy when not in a level load, and clears old snap
    /// links. Unless cloning, it queues the saved SnappedWith and SnapExceptions for
    /// ApplyDeferredSnapping.
    /// </summary>
    private static void LoadObjectFromNodePart3(GameObject newObj, UGCObjectDataSchema schema, bool levelLoading)
    {
        if (Helpers.IsNull(newObj)) return;

        // Are we a Tilterable
        var tilterableComponent = newObj.GetComponent<ITiltInterface>();
        if (Helpers.IsNotNull(tilterableComponent))
        {
            tilterableComponent.TiltObject(false);
        }

        // Port from GroupComponent
        var placeableObject = newObj.GetComponent<LevelEditorPlaceableObject>();
        if (Helpers.IsNull(placeableObject))
        {
            return;
        }

        if (!levelLoading)
        {
            LevelEditorWorldSpaceUIManager.Instance.UpdatePlaceableUIPositions(placeableObject);
            placeableObject.UpdateBuoyancyCachedValues();
        }

        // Old links are cleared right away, but new ones are only queued, because their targets
        // may not exist yet.
        placeableObject.ClearSnappedWith();

        if (!IsCloning)
        {
            if (schema.SnappedWith != null)
            {
                _deferredSnap.Add(new DeferredSnappedWith(placeableObject, schema));
            }

            if (schema.SnapExceptions != null)
            {
                _deferredSnap.Add(new DeferredSnapExceptions(placeableObject, schema));
            }
        }
    }

    /// <summary>
    /// Same three steps as LoadObjectFromNode; only the child-loading step can spread across
    /// frames.
    /// </summary>
    public static IEnumerator LoadObjectFromNodeCoroutine(UGCObjectDataSchema schema, GameObject newObj, bool levelLoading, bool skipWalls, bool includeIDs)
    {
        if (Helpers.IsNull(newObj)) yield break;

        LoadObjectFromNodePart1(schema, newObj, levelLoading);

        LevelEditorPlaceableObject lepo = newObj.GetComponent<LevelEditorPlaceableObject>();

        yield return LoadObjectFromNode2Coroutine(lepo, schema, includeIDs, skipWalls);

        LoadObjectFromNodePart3(newObj, schema, levelLoading);
    }
    
    /// <summary>
    /// LoadObject calls this with levelLoading true; the child loaders call it with false for floor
    /// items.
    /// </summary>
    public static void LoadObjectFromNode(UGCObjectDataSchema schema, GameObject newObj, bool levelLoading, bool skipWalls, bool includeIDs)
    {
        if (Helpers.IsNull(newObj)) return;

        LoadObjectFromNodePart1(schema, newObj, levelLoading);

        if (!skipWalls)
        {
            LoadObjectFromNodePart2(newObj.GetComponent<LevelEditorPlaceableObject>(), schema, includeIDs);
        }

        LoadObjectFromNodePart3(newObj, schema, levelLoading);     
    }

    /// <summary>
    /// Builds each child and remembers the last floor item found, then activates the group and
    /// links everything up. Unlike the coroutine version, floor items also go into the list that
    /// LinkUp configures.
    /// </summary>
    public static void LoadChildren(UGCObjectDataSchema schema, LevelEditorPlaceableObject placeableObj, bool includeIDs)
    {
        if (schema.Children.IsNullOrEmpty()) return;

        var DataList = new List<Pair<GameObject, UGCObjectDataSchema>>(schema.Children.Length);
        LevelEditorPlaceableObject floorLepo = null;
        foreach (UGCObjectDataSchema childSchema in schema.Children)
        {
            LevelEditorPlaceableObject lepo = GetOrCreateObject(childSchema, includeIDs, placeableObj);
            if (Helpers.IsNotNull(lepo))
            {
                DataList.Add(new Pair<GameObject, UGCObjectDataSchema>(lepo.gameObject, childSchema));
            }
            
            if (LevelEditorWallController.IsFloorItem(lepo))
            {
                floorLepo = lepo;
            }
        }

        placeableObj.SetActiveTo(true);

        LinkUp(DataList, floorLepo, placeableObj);
        
    }
    
    /// <summary>
    /// Floor items go through the full node loading here, as a coroutine when
    /// CheckExpensiveObjectOperations allows it, and are kept out of the list passed to LinkUp.
    /// Only non-floor children get the post-load configuration.
    /// </summary>
    public static IEnumerator LoadChildrenCoroutine(UGCObjectDataSchema schema, LevelEditorPlaceableObject placeableObj, bool includeIDs)
    {
        if (schema.Children.IsNullOrEmpty()) yield break;
            
        var DataList = new List<Pair<GameObject, UGCObjectDataSchema>>(schema.Children.Length);
        LevelEditorPlaceableObject floorLepo = null;
        for (int i = 0; i < schema.Children.Length; i++)
        {
            UGCObjectDataSchema childSchema = schema.Children[i];
            LevelEditorPlaceableObject lepo = GetOrCreateObject(childSchema, includeIDs, placeableObj);
            // A child that fails to load is skipped, as in LoadChildren.
            if (Helpers.IsNull(lepo))
            {
                continue;
            }
            if (LevelEditorWallController.IsFloorItem(lepo))
            {
                floorLepo = lepo;
                if (LevelEditorManager.Instance.CheckExpensiveObjectOperations())
                {
                    yield return LoadObjectFromNodeCoroutine(childSchema, floorLepo.gameObject, false, false, includeIDs);
                }
                else
                {
                    LoadObjectFromNode(childSchema, floorLepo.gameObject, false, false, includeIDs);
                }
            }
            else
            {
                DataList.Add(new Pair<GameObject, UGCObjectDataSchema>(lepo.gameObject, childSchema));
            }
        }

        LinkUp(DataList, floorLepo, placeableObj);
    }

    /// <summary>
    /// Builds the child with the given includeIDs. A floor item also reads its first read/write
    /// node, is parented to the group with zero local rotation, and in the editor stores that
    /// rotation.
    /// </summary>
    private static LevelEditorPlaceableObject GetOrCreateObject(UGCObjectDataSchema childSchema, bool includeIDs, LevelEditorPlaceableObject placeableObj)
    {
        GameObject obj = LoadObject(childSchema, includeIDs);
        
        if (Helpers.IsNull(obj)) return null;
        
        LevelEditorPlaceableObject lepo = obj.GetComponent<LevelEditorPlaceableObject>();
        // Ensure that all children are parented after being deserialized.
        if (Helpers.IsNotNull(lepo) && LevelEditorWallController.IsFloorItem(lepo))
        {          
            IReadWriteNodeInterface rwInterface = obj.GetComponentInChildren<IReadWriteNodeInterface>();
            if (Helpers.IsNotNull(rwInterface))
            {
                rwInterface.Read(childSchema);
            }

            // parent the floor item
            LevelEditorPlaceableObject floorLepo = obj.GetComponent<LevelEditorPlaceableObject>();
            floorLepo.transform.parent = placeableObj.gameObject.transform;
            floorLepo.ParentObject = placeableObj;
            floorLepo.transform.localEulerAngles = Vector3.zero;

            if (Singleton<FG.Common.Fraggle.FraggleCommonManager>.Instance.IsInLevelEditor)
            {
                floorLepo.RotationData.CurrentRotation = floorLepo.transform.localEulerAngles;
            }
        }       

        return lepo;
    }

    /// <summary>
    /// The first pass configures every child, including its floor link; the second pass refreshes
    /// wall connections and pillars only once all siblings are configured. The group outline is
    /// rebuilt last.
    /// </summary>
    private static void LinkUp(List<Pair<GameObject, UGCObjectDataSchema>> DataList, LevelEditorPlaceableObject floorLEPO, LevelEditorPlaceableObject placeableObj)
    {
        int i = 0;
        int count = DataList.Count;
        for (; i < count; ++i)
        {
            var placeableAndData = DataList[i];
            if (Helpers.IsNotNull(placeableAndData.First))
            {
                ConfigureIndividualObjectPostLoad(placeableAndData.First, floorLEPO, placeableAndData.Second);
            }
        }

        i = 0;
        for (; i < count; ++i)
        {
            var placeableAndData = DataList[i];
            if (Helpers.IsNotNull(placeableAndData.First) && placeableAndData.First.TryGetComponent(out LevelEditorPlaceableObject childLepo))
            {
                // re-update wall visual data
                LevelEditorWallController.UpdateConnectedWallItems(childLepo);
                LevelEditorWallController.UpdatePillarsofWall(childLepo);
            }
        }

        placeableObj.MakeGroupOutline();
    }

    /// <summary>
    /// Carries the file ID, the built object and the cloning flag from LoadObject_Create to
    /// LoadObject_FileTheID.
    /// </summary>
    private class LoadObjectVars
    {
        public int index;
        public GameObject gameObject;
        public bool IDLookUpMadeForCloning;
    }

    /// <summary>
    /// Looks in this order: an object revived by GUID through the manager, then (with IDs) an
    /// existing object by file ID, then by GUID, and only then builds a new one from the JSON.
    /// schema.ID must have a value, because Value throws otherwise.
    /// </summary>
    private static LoadObjectVars LoadObject_Create(UGCObjectDataSchema schema, bool includeIDs)
    {
        GDbg.assert(schema.GUID.HasValue, "LevelLoader.LoadObject_Create() - schema.GUID is null");
        Guid guid = schema.GUID.GetValueOrDefault();
        
        LevelEditorManager levelEditorManager = LevelEditorManager.Instance;

        GameObject obj = null;
        if (Helpers.IsNotNull(levelEditorManager))
        {
            obj = levelEditorManager.ReviveObject(guid);
        }
        
        int index = schema.ID.Value;
        if (includeIDs && Helpers.IsNull(obj))
        {
            obj = GetGameObject(index);
            if (Helpers.IsNull(obj))
            {
                obj = GetGameObject(guid);
            }
        }

        if (Helpers.IsNull(obj))
        {
            obj = InstantiateFromJSON(schema, includeIDs);

            if (Helpers.IsNull(obj))
            {
                GDbg.DebugLogError("LevelLoader.LoadObject() failed to instantiate from JSON");
                return null;
            }
        }

        bool IDLookUpMadeForCloning = false;
        if (obj.TryGetComponent(out LevelEditorPlaceableObject lepo))
        {
            // Building a group without IDs starts a fresh map, so each child's file ID maps to its
            // new instance during LoadObjectFromNode. LoadObject_FileTheID for that same group
            // then clears the map.
            if (!includeIDs && lepo.ObjectGroupType != LevelEditorPlaceableObject.GroupType.None)
            {
                StartObjectIDDictionary();
                IDLookUpMadeForCloning = true;
            }
            // Dictionary.Add throws on a repeated key, so file IDs must be unique while a map is
            // active.
            AddIDtoLookUp(index, lepo.GetInstanceID());
        }

        return new LoadObjectVars { index = index,
            gameObject = obj, 
            IDLookUpMadeForCloning = IDLookUpMadeForCloning
        };
    }

    /// <summary>
    /// A repeated UniqueSceneIdFGBehaviour hash is logged and skipped, while repeated active-object
    /// hashes are skipped without a log; both map to the owning schema's file ID.
    /// </summary>
    private static void LoadObject_FileTheID(
        UGCObjectDataSchema schema,
        LoadObjectVars vars)
    {
        // Make a map for object id's for identifying stage walls and connecting them later
        if (Helpers.IsNotNull(_fileIDtoHashCode))
        {
            UniqueSceneIdFGBehaviour[] uniqueIds = vars.gameObject.GetComponentsInChildren<UniqueSceneIdFGBehaviour>(true);

            for (int i = 0; i < uniqueIds.Length; i++)
            {
                int hashCode = uniqueIds[i].gameObject.GetHashCode();
                if (_fileIDtoHashCode.ContainsKey(hashCode))
                {
                    GDbg.DebugLogError($"{schema.Name} has already been added to the dictionary");
                }
                else
                {
                    _fileIDtoHashCode.Add(hashCode, vars.index);
                }
            }     

            LevelEditorActiveObjectCommonBase[] editorActiveObjs =
                vars.gameObject.GetComponentsInChildren<LevelEditorActiveObjectCommonBase>(true);

            for (int i = 0; i < editorActiveObjs.Length; i++)
            {
                LevelEditorActiveObjectCommonBase activeObj = editorActiveObjs[i];
                int hashCode = activeObj.gameObject.GetHashCode();

                if (!_fileIDtoHashCode.ContainsKey(hashCode))
                {
                    _fileIDtoHashCode.Add(hashCode, vars.index);
                }

            }
        }

        // The map started for this cloned group is closed only after its children have recorded
        // their IDs.
        if (vars.IDLookUpMadeForCloning)
        {
            FinishObjectIDDictionary();
        }

        // In the editor every object is registered with the manager; outside it the object is
        // added to the placeable list instead.
        if (Singleton<FG.Common.Fraggle.FraggleCommonManager>.Instance.IsInLevelEditor)
        {
            // all objects initialised in the level editor need to go through the registration process, so the undo and redo beahsviours work as intended
            LevelEditorManager.Instance.RegisterObject(vars.gameObject.GetComponent<LevelEditorPlaceableObject>(), true);
        }
        else
        {
            AddPlaceableObject(vars.gameObject.GetComponent<LevelEditorPlaceableObject>());
        }
    }

    /// <summary>
    /// Yields null if the object could not be built; otherwise the final yielded value is the
    /// loaded GameObject.
    /// </summary>
    public static IEnumerator LoadObjectCoroutine(UGCObjectDataSchema schema, bool includeIDs)
    {
        LoadObjectVars vars = LoadObject_Create(schema, includeIDs);
        if (vars == null)
        {
            yield return null;
            yield break;
        }

        yield return LoadObjectFromNodeCoroutine(schema, vars.gameObject, true, false, includeIDs);

        LoadObject_FileTheID(schema, vars);

        yield return vars.gameObject;
    }

    public static GameObject LoadObject(UGCObjectDataSchema schema, bool includeIDs)
    {
        // A null result means no object could be found or built; nothing is loaded or filed in
        // that case.
        LoadObjectVars vars = LoadObject_Create(schema, includeIDs);
        if (vars == null) return null;

        LoadObjectFromNode(schema, vars.gameObject, true, false, includeIDs);

        LoadObject_FileTheID(schema, vars);

        return vars.gameObject;
    }
    /// <summary>
    /// Passes the placeable as the lookup hint, so the private overload skips its GetComponent
    /// call.
    /// </summary>
    public static void ConfigureIndividualObjectPostLoad(LevelEditorPlaceableObject lepo, LevelEditorPlaceableObject floorLepo, UGCObjectDataSchema schema)
    {
        ConfigureIndividualObjectPostLoad(lepo.gameObject, floorLepo, schema, lepo);
    }

    public static void ConfigureIndividualObjectPostLoad(GameObject gameObject, LevelEditorPlaceableObject floorLepo, UGCObjectDataSchema schema)
    {
        ConfigureIndividualObjectPostLoad(gameObject, floorLepo, schema, null);
    }

    /// <summary>
    /// Stops in the editor when there is no manager, and for missing objects or placeables. Group
    /// objects stop after the rotation is set. Wall items get their wall, pillar and floor-link
    /// data, and other objects are activated; every read/write node then reads the schema.
    /// </summary>
    private static void ConfigureIndividualObjectPostLoad(GameObject gameObj, LevelEditorPlaceableObject floorLepo, UGCObjectDataSchema schema, LevelEditorPlaceableObject lepoHint)
    {
        if (Helpers.IsNull(LevelEditorManager.Instance) && Singleton<FG.Common.Fraggle.FraggleCommonManager>.Instance.IsInLevelEditor)
        {
            // Don't do anything when the level editor doesn't exist.
            return;
        }

        if (Helpers.IsNull(gameObj))
        {
            return;
        }

        LevelEditorPlaceableObject placeableObject = Helpers.IsNotNull(lepoHint) ? lepoHint : gameObj.GetComponent<LevelEditorPlaceableObject>();
        if (Helpers.IsNull(placeableObject))
        {
            return;
        }

        // CurrentRotation is indexed 0 to 2, so the schema must hold at least three rotation
        // values.
        placeableObject.InitialiseRotation(new Vector3(schema.CurrentRotation[0], schema.CurrentRotation[1], schema.CurrentRotation[2]));

        // Only initialise the wall and pillar behaviours needed for non-group objects, because their behaviour will be
        // managed by their group component. If this object is a group object, stop here.
        var groupObjectType = placeableObject.ObjectGroupType;
        if (groupObjectType != LevelEditorPlaceableObject.GroupType.None)
            return;

        // Wall items might need to be deactivated here, since they are children of the wall segment and don't
        // get broken out if we're in the level editor.
        if (LevelEditorWallController.IsWallItem(placeableObject))
        {
            // need to check to see if object is a segment, because at the start it will be a
            // child of itself, because we have the component when it is a segment
            if (placeableObject.ObjectSemantic == LevelEditorPlaceableObject.Semantic.Wall_Segment)
            {
                if (Helpers.IsNull(gameObj.GetComponent<LevelEditorWallData>()))
                {
                    gameObj.AddComponent<LevelEditorWallData>();
                }
            }

            if (placeableObject.ObjectSemantic == LevelEditorPlaceableObject.Semantic.Wall_Pillar)
            {
                if (Helpers.IsNull(gameObj.GetComponent<LevelEditorPillarData>()))
                {
                    gameObj.AddComponent<LevelEditorPillarData>();
                }
            }

            // link the floor item to the associated floor tile. Need to do this after load, as floor items should already exist.
            if (Helpers.IsNotNull(floorLepo))
            {
                // The floor-data component is reused if it already exists, so configuring the same
                // object twice does not add a second one.
                if (!gameObj.TryGetComponent(out LevelEditorWallItemFloorData floorData))
                {
                    floorData = gameObj.AddComponent<LevelEditorWallItemFloorData>();
                }

                floorData.LinkToFoundation(floorLepo);
            }
        }
        else
        {
            placeableObject.SetActiveTo(true);
        }

        IReadWriteNodeInterface[] rwInterfaces = gameObj.GetComponentsInChildren<IReadWriteNodeInterface>();
        for (int i = 0; i < rwInterfaces.Length; i++)
        {
            var node = rwInterfaces[i];
            if (Helpers.IsNull(node) || node.ToString() == "null")
            {
                continue;
            }

            node.Read(schema);
        }
    }

    /// <summary>
    /// Resets buoyancy, makes the first Rigidbody found kinematic, and sets up joints whose anchors
    /// depend on the object's current position.
    /// </summary>
    private static void ConfigureIndividualObject(GameObject newObj, bool levelLoading)
    {
        var lepo = newObj.GetComponent<LevelEditorPlaceableObject>();

        lepo.ResetBuoyancy();
        Rigidbody rb = newObj.GetComponentInChildren<Rigidbody>();
        if (Helpers.IsNotNull(rb)) rb.isKinematic = true;

        switch (lepo.ObjectSemantic)
        {
            case LevelEditorPlaceableObject.Semantic.Seesaw:
            {
                LevelEditorSeeSaw levelEditorSeeSaw = lepo.GetComponent<LevelEditorSeeSaw>();
                levelEditorSeeSaw.SetObjectConnectedAnchorPositionRotation(lepo.transform.position);
            }
                break;
            case LevelEditorPlaceableObject.Semantic.Turnstile:
            {
                HingeJoint joint = lepo.GetComponentInChildren<HingeJoint>();
                if (Helpers.IsNotNull(joint))
                {
                    // Only the X and Z of the anchor follow the object; the existing Y is kept,
                    // and the hinge axis is forced to world up.
                    joint.connectedAnchor = new Vector3(lepo.transform.position.x, joint.connectedAnchor.y,
                                                        lepo.transform.position.z);
                    joint.axis = Vector3.up;
                }
            }
                break;
            case LevelEditorPlaceableObject.Semantic.Button:
                lepo.GetComponentInChildren<LevelEditorCommonButton>().CalculateDefaultAndDepressedPositions();
                break;
        }
    }

    /// <summary>
    /// Does nothing while no map is active.
    /// </summary>
    private static void AddIDtoLookUp(int key, int value)
    {
        _objectIDLookUp?.Add(key, value);
    }

    /// <summary>
    /// Returns the mapped instance ID when one exists and the input otherwise; for example, with 12
    /// mapped to -4530, 12 gives -4530 and an unmapped 99 gives 99.
    /// </summary>
    public static int CheckForIDLookUp(int ID)
    {
        return (Helpers.IsNotNull(_objectIDLookUp) && _objectIDLookUp.TryGetValue(ID, out int sceneID)) ? sceneID : ID;
    }

    /// <summary>
    /// Returns null only when the map itself is null; a hash that is missing from a non-null map
    /// makes the indexer throw.
    /// </summary>
    public static int? GetStaticIDFromHashcode(int hashCode)
    {
        return _fileIDtoHashCode?[hashCode];
    }

    
    /// <summary>
    /// True when any of the five legacy colour flags is set on the object.
    /// </summary>
    private bool HasAnyColourParameter(LevelEditorPlaceableObject obj)
    {
        return obj.ParameterTypes.HasFlag(LevelEditorParametersManager.LegacyParameterTypes.VanillaColours) ||
                obj.ParameterTypes.HasFlag(LevelEditorParametersManager.LegacyParameterTypes.WinterColours) ||
                obj.ParameterTypes.HasFlag(LevelEditorParametersManager.LegacyParameterTypes.ConveyorColours) ||
                obj.ParameterTypes.HasFlag(LevelEditorParametersManager.LegacyParameterTypes.MedievalColours) ||
                obj.ParameterTypes.HasFlag(LevelEditorParametersManager.LegacyParameterTypes.BreakColours);
    }


    /// <summary>
    /// The asset resolver takes its GUID by in reference, which matches the lambda passed to
    /// GetLoadableFromGUID; ResourceFunction takes it by value, which matches GetGameObject.
    /// </summary>
    public delegate FG.Common.Loadables.AddressableLoadableAsset ResourceAddressableFunction(in Guid guid);
    public delegate GameObject ResourceFunction(Guid guid);
    /// <summary>
    /// A null or empty GUID triggers an assert unless optional is set, but the resolver is still
    /// called, with Guid.Empty.
    /// </summary>
    public static AddressableLoadableAsset GetLoadableFromGUID(Guid? guid, ResourceAddressableFunction resource, bool optional)
    {
        if (guid is null || guid == Guid.Empty)
        {
            if (!optional)
            {
                GDbg.assert(false, "LevelLoader.GetLoadableFromGUID - GUID is null");
            }
            guid = Guid.Empty;
        }

        return resource(guid.Value);
    }

    /// <summary>
    /// Every writer accepts a null result and does nothing; a success write leaves any earlier
    /// Exception in place.
    /// </summary>
    public class LoadLevelResult
    {
        public bool Success { get; internal set; }
        public string ErrorInfo { get; internal set; }
        public Exception Exception { get; internal set; }
        
        internal static void TryWriteSuccessResult(LoadLevelResult results)
        {
            if (results == null) return;
            results.Success = true;
            results.ErrorInfo = null;
        }

        internal static void TryWriteErrorResult(LoadLevelResult results, string errorInfo, Exception exception = null)
        {
            if (results == null) return;
            results.Success = false;
            results.ErrorInfo = errorInfo;
            results.Exception = exception;
        }
    }

    public static LevelEditorPlaceableObject GetPlaceableFromGuid(Guid guid)
    {
        GameObject obj = GetGameObject(guid);
        return Helpers.IsNotNull(obj) ? obj.GetComponent<LevelEditorPlaceableObject>() : null;
    }

    /// <summary>
    /// Same rule as GetLoadableFromGUID: a missing GUID asserts unless optional, and the resolver
    /// is still called with Guid.Empty.
    /// </summary>
    public static GameObject GetObjectFromGUID(Guid? guid, ResourceFunction resource, bool optional)
    {
        if (guid is null || guid == Guid.Empty)
        {
            if (!optional)
            {
                GDbg.assert(false, "LevelLoader.GetObjectFromGUID - Input guid is null or empty");
            }
            guid = Guid.Empty;
        }

        return resource(guid.Value);
    }

    /// <summary>
    /// Non-optional, so a null or empty GUID raises the assert before the lookup.
    /// </summary>
    public static LevelEditorPlaceableObject GetPlaceableFromGUID(Guid? guid)
    {
        GameObject go = GetObjectFromGUID(guid, GetGameObject, false);
        return Helpers.IsNotNull(go) ? go.GetComponent<LevelEditorPlaceableObject>() : null;
    }

    /// <summary>
    /// A schema without a GUID compares as Guid.Empty, so an empty compareGuid matches such a
    /// schema.
    /// </summary>
    public static bool ContainsGUID(Guid compareGuid, List<UGCObjectDataSchema> schemas)
    {
        for (int i = 0, count = schemas.Count; i < count; ++i)
        {
            if (compareGuid.Equals(schemas[i].GUID.GetValueOrDefault()))
            {
                return true;
            }
        }

        return false;
    }

    public void MarkForRefresh()
    {
        _refresh = true;
    }


    /// <summary>
    /// Holds an object together with its schema until ApplyDeferredSnapping runs, after every
    /// object of the load exists.
    /// </summary>
    private abstract class DeferredSnap
    {
        protected readonly LevelEditorPlaceableObject _placeable;
        protected readonly UGCObjectDataSchema _schema;

        protected DeferredSnap(LevelEditorPlaceableObject placeable, UGCObjectDataSchema schema)
        {
            _placeable = placeable;
            _schema    = schema;
        }

        public abstract bool Apply();
    }

    private class DeferredSnappedWith : DeferredSnap
    {
        public DeferredSnappedWith(LevelEditorPlaceableObject placeable, UGCObjectDataSchema schema) : base(placeable, schema) { }

        /// <summary>
        /// Clears the object's links and then links each target both ways. A missing target makes
        /// the result false, but the remaining targets are still processed.
        /// </summary>
        public override bool Apply()
        {
            bool isSuccess = true;
            _placeable.ClearSnappedWith();
            if (_schema.SnappedWith == null)
            {
                GDbg.DebugLogError($"[DeferredSnappedWith] Snapped With property not found on schema {_schema.Name}.");
                return false;
            }
            for (int i = 0, count = _schema.SnappedWith.Count; i < count; ++i)
            {
                var guid = _schema.SnappedWith[i].Guid;
                LevelEditorPlaceableObject placeable = GetPlaceableFromGuid(guid);
                if (Helpers.IsNotNull(placeable))
                {
                    _placeable.AddToSnappedWith(placeable);
                    placeable.AddToSnappedWith(_placeable);
                }
                else
                {
                    isSuccess = false;
                    if (GDbg.DebugLogsEnabled)
                    {
                        string s = guid.ToString();
                        GDbg.DebugLogWarning($"LevelLoader.DeferredSnappedWith.Fixup(\"{_placeable.name}\") - Failed to find target with guid \"{s}\"");
                    }
                }
            }

            return isSuccess;
        }
    }

    private class DeferredSnapExceptions : DeferredSnap
    {
        public DeferredSnapExceptions(LevelEditorPlaceableObject placeable, UGCObjectDataSchema schema) : base(placeable, schema) { }

        /// <summary>
        /// Rebuilds the exception list from the schema; unlike the snap links, exceptions are added
        /// on this object only.
        /// </summary>
        public override bool Apply()
        {
            bool isSuccess = true;
            _placeable.RemoveAllSnapExceptions();
            if (_schema.SnapExceptions == null)
            {
                GDbg.DebugLogError($"[DeferredSnappedWith] Snap Exceptions property not found on schema {_schema.Name}.");
                return false;
            }
            for (int i = 0, count = _schema.SnapExceptions.Count; i < count; ++i)
            {
                var guid = _schema.SnapExceptions[i].Guid;
                LevelEditorPlaceableObject placeable = GetPlaceableFromGuid(guid);
                if (Helpers.IsNotNull(placeable))
                {
                    _placeable.AddSnapExceptions(placeable);
                }
                else
                {
                    isSuccess = false;
                    if (GDbg.DebugLogsEnabled)
                    {
                        string s = guid.ToString();
                        GDbg.DebugLogWarning($"LevelLoader.DeferredSnapExceptions.Fixup(\"{_placeable.name}\") - Failed to find target with guid \"{s}\"");
                    }
                }
            }

            return isSuccess;
        }
    }

    /// <summary>
    /// NoNode is the first member, so it is also the value of an unset field.
    /// </summary>
    public enum HashResult
    {
        NoNode,
        HashDoesntMatch,
        HashMatches
    }

    private delegate void OnObjectLoad(GameObject obj, UGCObjectDataSchema schema);
}

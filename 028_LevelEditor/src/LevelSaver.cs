/*
 * Turns the level editor's current scene into a UGCLevelDataSchema and writes it to the save-data
 * levels folder, together with a JPG thumbnail and a metadata JSON. Save and SaveToMemory both
 * call PopulateSchema, which fills the inherited LevelSchema from the options singleton, the
 * camera and the placeable objects. They then call CaptureThumbnail and CalculateHash in that
 * order, so the hash is taken after every field is set. Per-object data comes from
 * GetObjectSchema, which recurses into group children. Disk writes run as coroutines that poll an
 * async file write once per end of frame, and both entry points yield the finished schema as their
 * last value so a caller can take it for upload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using FG.Common;
using FG.Common.LevelEditor.Serialization;
using FG.Common.LevelEditor.Serialization.Versioning;
using BrisaRa;
using BrisaRa.UI;
using LevelEditor;
using Albenia.Framework;
using Albenia.Framework.ExtensionMethods;
using MIVAREX.Utility;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;
using Framework.AsyncFileIO;

/// <summary>
///     A <see cref="LevelIO" /> which supports writing <see cref="LevelEditorPlaceableObject" />(s) to file.
/// </summary>
public class LevelSaver : LevelIO
{
    /// <summary>
    /// Written into every schema PopulateSchema builds. CalculateHash accepts only the V1 version
    /// string, so changing this without extending CalculateHash makes every save throw.
    /// </summary>
    public const Version CurrentSaveVersion = Version.V1;

    /// <summary>
    /// A single shared end-of-frame yield, reused by every polling loop in SaveLevel and
    /// WriteLevelMetadata.
    /// </summary>
    private static readonly YieldInstruction _wait = Helpers.SafeWaitForEndOfFrame();

    public LevelSaver(string name, string description) : base(name, description)
    {
    }

    /// <summary>
    /// Renders the editor camera into a temporary render texture with editor-only visuals stripped,
    /// reads it back into a CPU texture and returns it JPG-encoded. Each piece of state changed
    /// before the Render call (outlines, culling mask, world-space UI command buffer, gizmos,
    /// motion blur) is restored after it, so a change on one side needs the matching change on the
    /// other.
    /// </summary>
    public static byte[] CaptureThumbnail(bool isAutoSave)
    {
        LevelEditorManager levelEditor = LevelEditorManager.Instance;

        // Both sizes are snapped to a power of two. With no manager, the fallback 469 becomes 512
        // (512 is 43 away, 256 is 213 away) and 512 stays 512, giving a 512x512 thumbnail.
        int thumbWidth = Mathf.ClosestPowerOfTwo(levelEditor ? levelEditor.ThumbWidth : 469);
        int thumbHeight = Mathf.ClosestPowerOfTwo(levelEditor ? levelEditor.ThumbHeight : 512);

        RenderTexture renderTexture = RenderTexture.GetTemporary(thumbWidth, thumbHeight, 24);
        TextureFormat format = TextureFormat.RGB24;

        Texture2D thumbnail = new Texture2D(thumbWidth, thumbHeight, format, false);
        LevelEditorOutlineManager outlineManager = LevelEditorOutlineManager.Instance;

        if (Helpers.IsNotNull(outlineManager))
        {
            outlineManager.EnableOutlineRenderers(false);
        }

        Camera camera = LevelEditorManager.Instance.Camera.Controller._camera;
        int mask = camera.cullingMask;
        // -1 sets every bit, so all layers render for the thumbnail. The old mask is kept in mask
        // and put back after Render.
        camera.cullingMask = -1;
        CommandBuffer commandBuffer = LevelEditorWorldSpaceUIManager.Instance.WorldSpaceUIBuffer;

        if (Helpers.IsNotNull(commandBuffer))
        {
            // Removing the world-space UI buffer keeps editor UI out of the image. It is re-added
            // to the same camera event after rendering.
            camera.RemoveCommandBuffer(LevelEditorWorldSpaceUIManager.Instance.WorldSpaceUICamEvent, commandBuffer);
        }

        bool toggleGizmos = false;
        if (Helpers.IsNotNull(levelEditor.HighlightedObject) && Helpers.IsNotNull(levelEditor.HighlightedObject.Helper))
        {
            // Records whether a helper was showing, so gizmos are shown again afterwards only if
            // they were visible before.
            toggleGizmos = levelEditor.HighlightedObject.Helper.CurrentlyHasHelper();
            levelEditor.HighlightedObject.Helper.HideGizmosForObject();
        }

        MotionBlur motionBlur = null;
        bool prevActive = false;

        if (camera.TryGetComponent(out PostProcessVolume postProcess))
        {
            motionBlur = postProcess.profile.GetSetting<MotionBlur>();

            // Only a blur that was enabled is turned off, and prevActive records that so the
            // restore step does not switch on a blur that was already off.
            if (motionBlur != null && motionBlur.enabled.value)
            {
                prevActive = true;
                motionBlur.enabled.value = false;
            }
        }

        // Render the scene and write to our texture 
        camera.targetTexture = renderTexture;
        camera.Render();

        // Reset state
        camera.targetTexture = null;

        if (Helpers.IsNotNull(motionBlur) && prevActive)
        {
            motionBlur.enabled.value = true;
        }

        if (Helpers.IsNotNull(commandBuffer))
        {
            camera.AddCommandBuffer(LevelEditorWorldSpaceUIManager.Instance.WorldSpaceUICamEvent, commandBuffer);
        }

        if (Helpers.IsNotNull(levelEditor.HighlightedObject) && Helpers.IsNotNull(levelEditor.HighlightedObject.Helper) && toggleGizmos)
        {
            levelEditor.HighlightedObject.Helper.ShowGizmosForObject();
        }

        camera.cullingMask = mask;

        if (Helpers.IsNotNull(outlineManager))
        {
            outlineManager.EnableOutlineRenderers(true);
        }

        // ReadPixels copies from whatever RenderTexture.active is, so the render texture is made
        // active just for the read and cleared afterwards.
        RenderTexture.active = renderTexture;
        thumbnail.ReadPixels(new Rect(0, 0, thumbWidth, thumbHeight), 0, 0, false);
        RenderTexture.active = null;

        // Autosave thumbnails have their RGB channels inverted, each channel becoming 255 minus
        // itself: a pixel (200, 30, 0) becomes (55, 225, 255).
        if (isAutoSave)
        {
            //get colors
            Color32[] arrayColor = thumbnail.GetPixels32();

            //invert colors
            for (int i = 0; i < arrayColor.Length; i++)
            {
                arrayColor[i].r = (byte)(255 - arrayColor[i].r);
                arrayColor[i].g = (byte)(255 - arrayColor[i].g);
                arrayColor[i].b = (byte)(255 - arrayColor[i].b);
            }

            //set pixels
            thumbnail.SetPixels32(arrayColor);
        }

        // Destroy on a Unity object takes effect later in the frame, so EncodeToJPG below still
        // reads this texture's pixels.
        RenderTexture.ReleaseTemporary(renderTexture);
        UnityEngine.Object.Destroy(thumbnail);

        byte[] fileBytes = thumbnail.EncodeToJPG();

        return fileBytes;
    }

    /// <summary>
    /// Decodes the JPG bytes from CaptureThumbnail into a new texture; LoadImage resizes the 1x1
    /// placeholder to the image's real size. Returns null if no bytes came back.
    /// </summary>
    public static Texture2D CaptureThumbnailAsTexture(bool isAutoSave = false)
    {
        Texture2D thumbnail = null;
        byte[] thumbBytes = CaptureThumbnail(isAutoSave);

        if (!thumbBytes.IsNullOrEmpty())
        {
            thumbnail = new Texture2D(1, 1);
            thumbnail.LoadImage(thumbBytes);
        }

        return thumbnail;
    }

    /// <summary>
    /// Builds one schema per object through GetObjectSchema, in the order the collection yields
    /// them. An empty collection gives an empty array, not null.
    /// </summary>
    private UGCObjectDataSchema[] GetObjectSchemas(IEnumerable<LevelEditorPlaceableObject> objects)
    {
        List<UGCObjectDataSchema> objectSchemaList = new List<UGCObjectDataSchema>();

        foreach (LevelEditorPlaceableObject @object in objects)
        {
            UGCObjectDataSchema schema = GetObjectSchema(@object);
            objectSchemaList.Add(schema);
        }

        return objectSchemaList.ToArray();
    }

    /// <summary>
    /// Modifies static variables, namely the LevelSchema - which must be set to utilize public methods of this class
    /// </summary>
    private UGCLevelDataSchema PopulateSchema(LevelEditorOptionsSingleton options)
    {
        // Serialize basic properties such as name, description & thumbnail
        LevelSchema = new UGCLevelDataSchema();
        // LevelSchema is replaced on every call, and _version is overwritten with
        // CurrentSaveVersion before its string form is stored. That string is the value
        // CalculateHash later checks.
        _version = CurrentSaveVersion;
        LevelSchema.Version = _version.ToString();
        LevelSchema.TestModeCompleted = TestModeCompleted;
        LevelSchema.LevelThemeID = Theme.ToString();
        LevelSchema.LevelMusic = SelectedMusic.ToString();
        LevelSchema.LevelPublished = Published;

        LevelSchema.MinCapacity = options.CurrentMinCapacityValue;
        LevelSchema.MaxCapacity = options.CurrentMaxCapacityValue;
        LevelSchema.NumberOfWinners = options.CurrentNoOfWinners;
        LevelSchema.NumberOfEliminations = options.CurrentEliminationValue;
        LevelSchema.SlimeHeight = options.CurrentSlimeHeightPercentage;
        LevelSchema.SlimeSpeed = options.CurrentSlimeSpeedValue;
        LevelSchema.TimeOfDay = options.CurrentTODValue;
        LevelSchema.GameModeID = options.GameModeID;
        LevelSchema.SkyboxID = options.CurrentSkyboxOption.SkyboxID;
        LevelSchema.FirstBuildSessionId = options.FirstBuildSessionId;
        LevelSchema.LevelCreationTimestamp = options.LevelCreationTimestamp;
        LevelSchema.LevelSavedAtTimestamp = options.LevelSavedAtTimestamp;
        LevelSchema.LevelLastModifiedAtTimestamp = options.LevelLastModifiedAtTimestamp;
        LevelSchema.LevelPublishedAtTimestamp = options.LevelPublishedAtTimestamp;
        LevelSchema.LevelNameIsCustom = options.LevelNameIsCustom;
        LevelSchema.LevelDescriptionIsCustom = options.LevelDescriptionIsCustom;

        // Serialize Camera Position
        _cameraController = LevelEditorManager.Instance.GetReticleGameObject().GetComponent<LevelEditorCameraController>();
        LevelSchema.Camera = new UGCCameraDataSchema();

        // Camera state is taken from the controller on the reticle object: its world position, a
        // pitch/yaw pair and its distance, each stored as plain floats or arrays.
        Vector3 cameraPos = _cameraController.transform.position;
        LevelSchema.Camera.Position = new[] { cameraPos.x, cameraPos.y, cameraPos.z };
        _cameraController.GetPitchAndYawAngles(out float pitch, out float yaw);
        LevelSchema.Camera.PitchAndYaw = new[] { pitch, yaw };
        LevelSchema.Camera.Distance = _cameraController.GetDistance();

        // Serialize level, separating floor objects from other objects so when the level is loaded we can create the 
        // floor first, then build objects on top of it.
        HashSet<LevelEditorPlaceableObject> floorList = new HashSet<LevelEditorPlaceableObject>();
        HashSet<LevelEditorPlaceableObject> otherList = new HashSet<LevelEditorPlaceableObject>();
        HashSet<LevelEditorPlaceableObject> separateTriggerList = new HashSet<LevelEditorPlaceableObject>();
        
        // The dictionary exists only when the previous editor state was explore. While it stays
        // null, both the reset inside the loop and the restore after serialisation are skipped.
        Dictionary<LevelEditorActiveObjectBase, Quaternion> activeObjectsAndTheirRotations = null;
        if (LevelEditorManager.Instance.IsPreviousLevelEditorState<LevelEditorStateExplore>())
        {
            // Essentially pausing all active objects before serialisation to ensure the schema is correctly saved
            activeObjectsAndTheirRotations = new Dictionary<LevelEditorActiveObjectBase, Quaternion>();
        }
        
        // Each top-level object lands in at most one list. Floors go to Floors and explore spawn
        // points are dropped. Objects with a trigger or button component go to SeparateTriggers.
        // The rest go to OtherObjects unless they carry a fillet component, in which case they are
        // left to SaveFillets. Because the lists are hash sets, an object listed twice in
        // PlaceableObjects is written once.
        foreach (LevelEditorPlaceableObject obj in PlaceableObjects)
        {
            if (Helpers.IsNull(obj))
            {
                continue;
            }

            // Objects with a parent are skipped here because GetObjectSchema writes them into
            // their group's Children array.
            if (Helpers.IsNotNull(obj.ParentObject))
            {
                continue;
            }

            switch (obj.ObjectSemantic)
            {
                case LevelEditorPlaceableObject.Semantic.Floor:
                    floorList.Add(obj);
                    continue;
                case LevelEditorPlaceableObject.Semantic.Explore_Spawnpoint:
                    continue;
            }

            LevelEditorTrigger triggerComp = obj.GetComponent<LevelEditorTrigger>();
            LevelEditorCommonButton buttonComp = obj.GetComponent<LevelEditorCommonButton>();
            LevelEditorFillet filletComp = obj.GetComponent<LevelEditorFillet>();

            // The trigger-or-button check comes first, so an object that also has a fillet
            // component still goes to SeparateTriggers.
            if (Helpers.IsNotNull(triggerComp) || Helpers.IsNotNull(buttonComp))
            {
                separateTriggerList.Add(obj);
            }
            else if (Helpers.IsNull(filletComp))
            {
                otherList.Add(obj);
            }
            
            // Runs after the list choice, so active triggers and other objects are paused too, but
            // floors and spawn points have already hit continue and are not. The rotation is
            // stored before ResetActiveObject so the pose can be put back after serialisation.
            if (activeObjectsAndTheirRotations != null && obj.TryGetComponent(out LevelEditorActiveObjectBase activeObject) && activeObject.IsObjectCurrentlyActive())
            {
                activeObjectsAndTheirRotations[activeObject] = obj.transform.rotation;
                activeObject.ResetActiveObject();
            }
        }

        // The lists are written only after the loop, so every active object has already been reset
        // when its schema is read.
        LevelSchema.Floors = GetObjectSchemas(floorList);
        LevelSchema.SeparateTriggers = GetObjectSchemas(separateTriggerList);
        LevelSchema.OtherObjects = GetObjectSchemas(otherList);
        LevelSchema.Fillets = SaveFillets();
        LevelSchema.PreventedFillets = LevelEditorFillet.SavePreventedFillets();
        // End Serialize
        
        if (activeObjectsAndTheirRotations != null)
        {
            // "Unpausing" the active objects and restoring their rotations
            foreach (KeyValuePair<LevelEditorActiveObjectBase, Quaternion> activeObjectAndRotation in activeObjectsAndTheirRotations)
            {
                // StartActiveObject runs before the rotation is set, so the saved rotation is what
                // remains afterwards.
                activeObjectAndRotation.Key.StartActiveObject(true);
                activeObjectAndRotation.Key.gameObject.transform.rotation = activeObjectAndRotation.Value;
            }
        }

        return LevelSchema;
    }
    
    /// <summary>
    /// Coroutine that builds the schema and, unless autosaving, writes the level file and then its
    /// metadata file. An autosave writes nothing here and only yields the schema. The last value
    /// yielded is always the schema itself, so a caller driving this enumerator reads it from
    /// Current.
    /// </summary>
    public IEnumerator Save(bool isAutoSave)
    {   
        LevelEditorOptionsSingleton options = Singleton<LevelEditorOptionsSingleton>.Instance;
        
        UGCLevelDataSchema LevelSchema = PopulateSchema(options);

        // Autosave thumbnails come back colour-inverted from CaptureThumbnail.
        byte[] bytes = CaptureThumbnail(isAutoSave);

        LevelSchema.ButtonThumbnail = bytes;
        // The hash is computed only after the thumbnail is attached, so it sees the final schema.
        LevelSchema.HashCode = CalculateHash(LevelSchema);

        string thumbnailStr = SerialiseBytesToBase64String(LevelSchema.ButtonThumbnail);

        if (!isAutoSave)
        {
            // Yields the nested coroutine, so the metadata is written only after the level-file
            // polling loop ends.
            yield return SaveLevel(LevelSchema);
            Dictionary<string, object> config = LevelEditorManagerProxy.CurrentLevel.Config;
            string metaText = CreateLocalLevelMetaDataJSONObject(Name, LevelDescription, options.CurrentMaxCapacityValue, thumbnailStr, config);
            
            // CreateLocalLevelMetaDataJSONObject returns null for an empty Name, and in that case
            // no metadata file is written.
            if (!metaText.IsNullOrEmpty())
            {
                yield return WriteLevelMetadata(metaText, Name);
            }
        }
        
        yield return LevelSchema; // so we can upload it
    }

    /// <summary>
    /// Runs the same schema and hash steps as Save with a non-inverted thumbnail, but writes
    /// nothing to disk. The schema is the enumerator's only yielded value.
    /// </summary>
    public IEnumerator SaveToMemory()
    {
        LevelEditorOptionsSingleton options = Singleton<LevelEditorOptionsSingleton>.Instance;
        UGCLevelDataSchema LevelSchema = PopulateSchema(options);
        LevelSchema.ButtonThumbnail = CaptureThumbnail(false);
        LevelSchema.HashCode = CalculateHash(LevelSchema);
        
        yield return LevelSchema; // so we can upload it
    }

    /// <summary>
    /// Only schemas whose Version string equals V1 are hashed, through the legacy-to-V1 upgrader's
    /// hash. Any other string, including null, throws.
    /// </summary>
    internal static string CalculateHash(UGCLevelDataSchema schema)
    {
        if (schema.Version == Version.V1.ToString())
        {
            // The upgrade always gives us a V1-"styled" hash
            return UGCLegacySchemasToV1Upgrade.CalculateHash(schema);
        }
        
        throw new Exception("VersionKey is not valid.");
    }

    /// <summary>
    /// Returns null in three cases: top-level fillet saving is off, GetAllFillets gives null or
    /// nothing, or every fillet it gives is null. Otherwise it returns an array with one schema per
    /// non-null fillet.
    /// </summary>
    private UGCFilletDataSchema[] SaveFillets()
    {
        if (!LevelEditorFillet.SerialiseFilletsAtTopLevel)
        {
            return null;
        }
        
        IEnumerator<LevelEditorFillet> enumerator = LevelEditorFillet.GetAllFillets()?.GetEnumerator();
        if (enumerator == null || !enumerator.MoveNext())
        {
            return null;
        }
        
        List<UGCFilletDataSchema> output = new();

        // The first MoveNext was spent on the emptiness check, so its element is saved here before
        // the loop continues from the second.
        TrySaveFillet(output, enumerator.Current);
        while (enumerator.MoveNext())
        {
            TrySaveFillet(output, enumerator.Current);
        }

        return output.Count > 0 ? output.ToArray() : null;
    }

    /// <summary>
    /// Null fillets are skipped. Each other fillet writes its own schema, called with null as its
    /// argument.
    /// </summary>
    internal static void TrySaveFillet(List<UGCFilletDataSchema> fillets, LevelEditorFillet fillet)
    {
        if (Helpers.IsNotNull(fillet))
        {
            fillets.Add(fillet.WriteDataSchema(null));
        }
    }

    /// <summary>
    /// Rebuilds metadata from a saved schema alone. The description is a fixed placeholder,
    /// maxPlayers falls back to the options default when the schema has no MaxCapacity, and config
    /// is null when no current level is loaded.
    /// </summary>
    public static string GenerateLocalLevelMetaDataFromJSON(UGCLevelDataSchema schema, string levelName)
        {
            // creating metadata for when we write creation results in brisara
            LevelEditorOptionsSingleton options = Singleton<LevelEditorOptionsSingleton>.Instance;
            
            const string defaultLocalLevelDescription = "could not restore.";
            
            int maxPlayers = schema.MaxCapacity ?? options.DefaultMaxCapacityValue;

            string thumbnail = null;
            
            // A missing thumbnail is logged and passed on as null rather than stopping metadata
            // creation.
            if (schema.ButtonThumbnail != null)
            {
                thumbnail = SerialiseBytesToBase64String(schema.ButtonThumbnail);
            }
            else
            {
                GDbg.DebugLogError($"[{nameof(LevelSaver)}] Thumbnail data is null for level '{levelName}', metadata will not include it.");
            }

            Dictionary<string, object> config = LevelEditorManagerProxy.CurrentLevel?.Config;
            
            return CreateLocalLevelMetaDataJSONObject(levelName, defaultLocalLevelDescription, maxPlayers, thumbnail, config);
        }
    
    /// <summary>
    /// Returns indented JSON for a local-level metadata object whose file name is levelName
    /// followed by CurrentFormat. Returns null when the name is null or empty, or when the
    /// aggregate could not be created.
    /// </summary>
    private static string CreateLocalLevelMetaDataJSONObject(string levelName, string description, int maxPlayers, string thumbnail, Dictionary<string, object> config)
        {
            if (!levelName.IsNullOrEmpty())
            {
                string fileName = levelName + CurrentFormat;

                
                LevelAggregateDto localLevelFromCache = LevelAggregateDto.Debug_CreateNewLocalLevel(levelName, fileName, description, maxPlayers, thumbnail, config);
                
                if (localLevelFromCache != null)
                {
                    return new LocalLevelMetaDataJSONObject(localLevelFromCache).SerializeObject(Formatting.Indented);
                }
            }
            
            return null;
        }

    /// <summary>
    /// Writes one object's identity, transform and parameters into a new schema and, for groups,
    /// recurses into the group's children. ID is the game object's Unity instance ID, which is a
    /// runtime value rather than a persistent one.
    /// </summary>
    public static UGCObjectDataSchema GetObjectSchema(LevelEditorPlaceableObject obj)
    {
        UGCObjectDataSchema schema = new UGCObjectDataSchema();

        string name = obj.name;

        schema.Name = name;
        schema.ID = obj.gameObject.GetInstanceID();

        if (obj.ObjectData)
        {
            schema.VariantGuid = obj.ObjectData.Guid;
        }

        schema.GUID = obj.GetGuid();

        Transform objectTransform = obj.gameObject.transform;
        // Position is world-space and scale is local, while rotation comes from RotationData
        // rather than from the transform.
        schema.Position = new[] { objectTransform.position.x, objectTransform.position.y, objectTransform.position.z };
        schema.CurrentRotation = new[] { obj.RotationData.CurrentRotation.x, obj.RotationData.CurrentRotation.y, obj.RotationData.CurrentRotation.z };
        schema.LocalScale = new[] { objectTransform.localScale.x, objectTransform.localScale.y, objectTransform.localScale.z };

        // Strictly save variables for non group objects
        if (obj.ObjectGroupType == LevelEditorPlaceableObject.GroupType.None)
        {
            // GetComponentsInChildren includes the object itself, so node writers anywhere in its
            // hierarchy all write into this one schema. Group objects skip this step.
            IReadWriteNodeInterface[] nodeSaves = obj.gameObject.GetComponentsInChildren<IReadWriteNodeInterface>();
            foreach (IReadWriteNodeInterface nodeSave in nodeSaves)
            {
                if (Helpers.IsNotNull(nodeSave))
                {
                    nodeSave.Write(schema);
                }
            }
        }

        // Parameter handlers are read only from the object's own game object, and they run for
        // group and non-group objects alike.
        LevelEditorPlaceableParameterHandler[] handlers = obj.gameObject.GetComponents<LevelEditorPlaceableParameterHandler>();

        foreach (LevelEditorPlaceableParameterHandler handler in handlers)
        {
            handler.Write(schema);
        }

        LevelEditorTextureSwapData texSwap = obj.gameObject.GetComponent<LevelEditorTextureSwapData>();
        if (texSwap != null) schema.ParameterTextureIndex = texSwap.ParameterTextureIndex;

        schema.GroupType = obj.ObjectGroupType.ToString();

        if (obj.ObjectGroupType != LevelEditorPlaceableObject.GroupType.None)
        {
            List<UGCObjectDataSchema> groupChildren = new List<UGCObjectDataSchema>();

            HashSet<LevelEditorPlaceableObject> groupObjects = obj.GetAllObjectsInGroup();

            // Only grouped objects that have a ParentObject are written as children. Each one goes
            // through this same method, so nested groups become nested Children arrays.
            foreach (LevelEditorPlaceableObject groupedObject in groupObjects)
            {
                if (Helpers.IsNotNull(groupedObject.ParentObject))
                {
                    UGCObjectDataSchema child = GetObjectSchema(groupedObject);
                    groupChildren.Add(child);
                }
            }

            schema.Children = groupChildren.ToArray();
        }

        // Snap links are stored only as the other objects' GUIDs, and SnappedWith stays unset when
        // the list is empty.
        if (obj.SnappedWith.Count > 0)
        {
            List<UGCObjectDataSchema.SnapTarget> snappedWith = new List<UGCObjectDataSchema.SnapTarget>();
            foreach (LevelEditorPlaceableObject snapped in obj.SnappedWith)
            {
                var snap = new UGCObjectDataSchema.SnapTarget
                {
                    Guid = snapped.GetGuid()
                };
                snappedWith.Add(snap);
            }

            schema.SnappedWith = snappedWith;
        }
        
        // SnapExceptions likewise stays unset when it is null or empty.
        if (!obj.SnapExceptions.IsNullOrEmpty())
        {
            List<UGCObjectDataSchema.SnapTarget> snapExceptions = new List<UGCObjectDataSchema.SnapTarget>();
            foreach (LevelEditorPlaceableObject snapped in obj.SnapExceptions)
            {
                var snap = new UGCObjectDataSchema.SnapTarget
                {
                    Guid = snapped.GetGuid()
                };
                snapExceptions.Add(snap);
            }

            schema.SnapExceptions = snapExceptions;
        }

        return schema;
    }

    /// <summary>
    /// Serialises the schema to JSON, encodes it as UTF-8 and writes it to Name plus CurrentFormat
    /// in the levels folder. It yields once per frame end until the write reports finished; the
    /// write's success is not checked here.
    /// </summary>
    IEnumerator SaveLevel(UGCLevelDataSchema levelSchema)
    {
        string output = UGCJsonSerializer.SerializeObject(levelSchema, false);
        
        byte[] outputBytes = Encoding.UTF8.GetBytes(output);

        IFileWriteAsync fileWriteAsync = FileWriteAsync.Create(MountPoint.SaveData, LevelEditorManagerProxy.levelsFolder, Name + CurrentFormat, outputBytes);
      
        while (!fileWriteAsync.Finished)
        {
            yield return _wait;
        }
    }
    /// <summary>
    /// Writes the metadata using CurrentMetaFormat as the extension. With a name, that name is used
    /// directly. Without one, the levels folder is enumerated first and the entry count picks a
    /// numbered name: two matching entries give "could_not_restore_3", and a failed enumeration
    /// gives plain "could_not_restore".
    /// </summary>
    public static IEnumerator WriteLevelMetadata(string serializedMetaData, string levelName)
    {
        // count the metafiles to establish the naming convention
        // We do this late so that in the case that we never write out a level we don't iterate the file name
        bool nameIsNullOrEmpty = levelName.IsNullOrEmpty();
        string name;
        if(nameIsNullOrEmpty)
        {
            IFileEnumerateAsync enumerate = FileEnumerateAsync.Create(MountPoint.SaveData, LevelEditorManagerProxy.levelsFolder, "could_not_restore, false", false);

            while (!enumerate.Finished)
            {
                yield return _wait;
            }

            name = enumerate.Success
                ? $"could_not_restore_{enumerate.Entries.Length + 1}"
                : "could_not_restore";
        }
        else
        {
            name = levelName;
        }

        // Uses the same polling loop as SaveLevel: the coroutine ends once the write finishes,
        // whatever its outcome.
        IFileWriteAsync fileWriteAsync = FileWriteAsync.Create(MountPoint.SaveData, LevelEditorManagerProxy.levelsFolder, name + CurrentMetaFormat, Encoding.UTF8.GetBytes(serializedMetaData));
      
        while (!fileWriteAsync.Finished)
        {
            yield return _wait;
        }
    }
}

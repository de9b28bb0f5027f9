/*
 * Keeps the physics bodies of a spawn basket's carry objects frozen in a build pose while the
 * level editor is editing, and returns them to their recorded physics settings for play. In the
 * level editor, Awake hooks the basket's spawn and destroy events. Those events fill and empty a
 * list of bodies and a dictionary holding each body's starting kinematic flag, gravity flag, local
 * position and rotation. Start, end and reset switch every tracked body between those recorded
 * settings and the kinematic build pose. The carry type and quantity setters change the basket and
 * then rebuild its editor layers, outline, colliders and selection.
 */
using UnityEngine;
using System.Collections.Generic;
using MIVAREX.Utility;

public class LevelEditorCommonSpawnBasketResponder : LevelEditorActiveObjectBase, 
    IParameterCarryTypeResponder, IParameterCarryQuantityResponder
{
    [SerializeField]
    private Levels.Obstacles.COMMON_SpawnBasket _spawnBasket;

    /// <summary>
    /// Bodies currently tracked; AddRigidbody and RemoveRigidbody change this list and
    /// _initialRigidbodySettings together, so every entry here has a snapshot there.
    /// </summary>
    private List<Rigidbody> _rigidbodies = new List<Rigidbody>();

    /// <summary>
    /// Snapshot taken when a body is spawned; both build mode and play mode read their values back
    /// from it.
    /// </summary>
    private struct RigidbodySettings
    {
        public bool IsKinematic;
        public bool UsingGravity;
        public Vector3 InitialLocalPosition;
        public Quaternion InitialRotation;

        public RigidbodySettings(bool isKinematic, bool usingGravity, Vector3 initialPosition, Quaternion initialRotation)
        {
            IsKinematic = isKinematic;
            UsingGravity = usingGravity;
            InitialLocalPosition = initialPosition;
            InitialRotation = initialRotation;
        }
    }

    /// <summary>
    /// Keyed by body; Dictionary.Add in AddRigidbody throws if the same body is reported spawned
    /// twice without being removed in between.
    /// </summary>
    private Dictionary<Rigidbody, RigidbodySettings> _initialRigidbodySettings = new Dictionary<Rigidbody, RigidbodySettings>();

    public System.Action OnStartActiveObject;

    public System.Action OnEndActiveObject;

    public System.Action OnResetActiveObject;

    /// <summary>
    /// Local position but world rotation are captured, matching the spaces in which
    /// SetRigidbodyToBuildMode writes them back.
    /// </summary>
    private RigidbodySettings GetSettingsForRigidbody(Rigidbody rb)
    {
        // Store initial settings
        var settings = new RigidbodySettings(rb.isKinematic, rb.useGravity, rb.transform.localPosition, rb.transform.rotation);
        return settings;
    }

    protected override void Awake()
    {
        base.Awake();

        GDbg.assert(_spawnBasket != null,
            "[LevelEditorCommonSpawnBasketResponder] _spawnBasket is null, please assign it for the Basket Spawner to work in the level editor.");

        // Outside the level editor the handlers are never attached, so the collections stay empty
        // and every mode switch below loops over nothing.
        if (MIVAREX.Utility.Singleton<FG.Common.Fraggle.FraggleCommonManager>.Instance.IsInLevelEditor)
        {
            _spawnBasket.OnCarryObjectWithRigidbodySpawned += AddRigidbody;
            _spawnBasket.OnCarryObjectWithRigidbodyDestroyed += RemoveRigidbody;
        }
    }

    private void AddRigidbody(Rigidbody rb)
    {
        _rigidbodies.Add(rb);
        // The snapshot is taken before build mode is applied, so it records the flags the body was
        // spawned with rather than the forced kinematic state.
        var settings = GetSettingsForRigidbody(rb);
        _initialRigidbodySettings.Add(rb, settings);

        SetRigidbodyToBuildMode(rb);
    }

    private void RemoveRigidbody(Rigidbody rb)
    {
        if (_rigidbodies.Contains(rb))
        {
            // A body Unity has already destroyed compares equal to null here; its settings are not
            // restored, but it is still dropped from both collections.
            if (rb != null)
            {
                RestoreInitialSettings(rb);
            }

            _rigidbodies.Remove(rb);
            _initialRigidbodySettings.Remove(rb);
        }
    }

    public override void StartActiveObject(bool newState)
    {
        base.StartActiveObject(newState);
        // Play starts by putting each body back to its recorded flags and position; listeners are
        // notified only after that.
        UpdateObstacleMode(true);
        OnStartActiveObject?.Invoke();
    }

    public override void EndActiveObject()
    {
        base.EndActiveObject();

        UpdateObstacleMode(false);
        OnEndActiveObject?.Invoke();
    }

    public override void ResetActiveObject()
    {
        base.ResetActiveObject();
        // Reset first puts every body into build mode, then cancels pending self-respawns, and
        // only then notifies listeners.
        UpdateObstacleMode(false);
        ResetRespawnersIfNecessary();
        OnResetActiveObject?.Invoke();
    }

    public override void OnPlaced(Vector3 position)
    {
        base.OnPlaced(position);

        _placeableObject.ResetLayerForThisAndChildren();
    }

    public override void OnPreDestroy()
    {
        base.OnPreDestroy();
        
        // Everything is destroyed when we unregister spawn basket, except for the initial carry type display object. The spawn basket does not have ownership of the
        // initial carry type display object.
        _spawnBasket.DestroyAllItems_LevelEditor();

        // The basket is emptied while these handlers are still attached, so any destroy
        // notifications it raises can still reach RemoveRigidbody; removing a handler that was
        // never added, as happens outside the level editor, is a no-op for C# delegates.
        _spawnBasket.OnCarryObjectWithRigidbodySpawned -= AddRigidbody;
        _spawnBasket.OnCarryObjectWithRigidbodyDestroyed -= RemoveRigidbody;
    }


    /// <summary>
    /// true restores each body's recorded flags and position; false forces the kinematic build
    /// pose.
    /// </summary>
    private void UpdateObstacleMode(bool isPlaying)
    {
        for (int i = _rigidbodies.Count - 1; i >= 0; --i)
        {
            Rigidbody rb = _rigidbodies[i];
            if (isPlaying)
            {
                RestoreInitialSettings(rb);
            }
            else
            {
                SetRigidbodyToBuildMode(rb);
            }
        }
    }

    /// <summary>
    /// Only bodies that PhysicsManager maps to a self-respawner are touched; restore followed by
    /// build mode leaves them with their recorded useGravity, isKinematic true, and the recorded
    /// position and rotation.
    /// </summary>
    private void ResetRespawnersIfNecessary()
    {
        foreach (Rigidbody rb in _rigidbodies)
        {
            if (PhysicsManager.Instance.TryGetSelfRespawnerForGameObject(
                rb.gameObject, 
                out Levels.Obstacles.COMMON_SelfRespawner respawner))
            {
                respawner.CancelRespawn();

                if (respawner.HasCustomGravityModifier)
                {
                    respawner.GravityModifier.ResetGravityModifier();
                }

                RestoreInitialSettings(rb);
                SetRigidbodyToBuildMode(rb);
            }
        }
    }

    /// <summary>
    /// Only isKinematic is forced and useGravity is left as it is; bodies without a snapshot are
    /// ignored.
    /// </summary>
    private void SetRigidbodyToBuildMode(Rigidbody rb)
    {
        if (_initialRigidbodySettings.TryGetValue(rb, out RigidbodySettings settings))
        {
            Transform rbTransform = rb.transform;
            rb.isKinematic = true;
            rbTransform.localPosition = settings.InitialLocalPosition;
            rbTransform.rotation = settings.InitialRotation;
        }
    }

    /// <summary>
    /// Puts back both flags and the local position; rotation is not written here, so a body keeps
    /// its current rotation until the next build-mode call.
    /// </summary>
    private void RestoreInitialSettings(Rigidbody rb)
    {
        if (_initialRigidbodySettings.TryGetValue(rb, out RigidbodySettings settings))
        {
            rb.isKinematic = settings.IsKinematic;
            rb.useGravity = settings.UsingGravity;
            rb.transform.localPosition = settings.InitialLocalPosition;
        }
    }

    private void RefreshObject()
    {
        // Does nothing when there is no placeable object or the game is not in the level editor;
        // otherwise the four refreshes run in the order below.
        if (Albenia.Framework.Helpers.IsNull(_placeableObject) || !MIVAREX.Utility.Singleton<FG.Common.Fraggle.FraggleCommonManager>.Instance.IsInLevelEditor)
        {
            return;
        }

        RefreshLayers();
        RefreshOutline();
        RefreshColliders();
        RefreshSelection();
    }

    private void RefreshLayers()
    {
        _placeableObject.FindDefaultLayers();
        _placeableObject.SetLayerForThisAndChildren(LevelEditorPlaceableObject.SelectionLayer);
    }

    private void RefreshOutline()
    {
        bool outlinesEnabled = LevelEditorOutlineManager.Instance.IsOutlineEnabled(_placeableObject.gameObject, out Color outlineColor);

        // The outline is turned off and the renderer cache rebuilt before the outline is turned
        // back on, so renderers under a newly swapped carry object get the colour the outline
        // manager reports.
        _placeableObject.SetOutlined(false, new Color(), true, true);
        _placeableObject.CacheOutlineRenderersEnabledOnly();
        if (outlinesEnabled)
        {
            _placeableObject.SetOutlined(true, outlineColor, true, true);
        }
    }

    private void RefreshColliders()
    {
        _placeableObject.ProcessColliders();
        LevelEditorPlaceableObject.RegisterAllCollidersForPlaceable(_placeableObject);
        _placeableObject.CorrectColliders();

        // This must be done after corrected colliders, as we need valid colliders in the bounds calculation
        _placeableObject.OnApplicationStateChanged();
    }

    private void RefreshSelection()
    {
        // Must also remove the pivot object from the shadow projector else it may cause a rendering issue
        if (Albenia.Framework.Helpers.IsNotNull(FG.Common.LevelEditorManager.Instance))
        {
            LevelEditorShadowProjector projector = FG.Common.LevelEditorManager.Instance.ShadowProjector;
            if (Albenia.Framework.Helpers.IsNotNull(projector))
            {
                projector.ClearPivotObject();
            }
        }
    }

    public void SetCarryType(GameObject carryObject, LiveOps.Challenges.CarryType carryType)
    {
        // Set 'base' placeable object layer before changing to new carry object
        if (Albenia.Framework.Helpers.IsNotNull(_placeableObject))
        {
            _placeableObject.ResetLayerForThisAndChildren();
        }

        _spawnBasket.ChangeSpawningCarryType(carryObject, carryType);
        // The basket has already swapped its carry object, so the refresh works on the new
        // children.
        RefreshObject();
    }

    public void SetCarrySpawnQuantity(int carryNumber)
    {
        // Set 'base' placeable object layer before changing to new carry count
        if (Albenia.Framework.Helpers.IsNotNull(_placeableObject))
        {
            _placeableObject.ResetLayerForThisAndChildren();
        }

        _spawnBasket.ChangeCarrySpawnQuantity(carryNumber);
        RefreshObject();
    }

    /// <summary>
    /// Signals the Basket Spawner static pool driver to clear pools if present
    /// </summary>
    public static void ClearPools()
    {
        Levels.Obstacles.COMMON_SpawnBasket.ClearPools();
    }
}

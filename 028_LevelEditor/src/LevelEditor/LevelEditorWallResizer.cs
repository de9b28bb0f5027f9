/*
 * Runs an interactive resize session for the wall pillars and wall segments attached to one
 * drawable surface. Begin gathers the drawable's wall items, wraps them as Pillar and Wall
 * objects, links each wall to its two pillars, hides their renderers and hooks a post-render draw.
 * Each Update snaps pillars to attach points, box-tests pillars and walls against physics
 * colliders, and rebuilds line and point blueprint meshes, which OnPostRender draws with a shared
 * material. End moves attached pillars, removes wall items left unattached, replaces walls whose
 * length is outside their variant's range, then resets; Cancel only resets. Sizes, meshes, the
 * collider buffer and the ignore list are static and shared by every instance; the file also holds
 * a raycast hit sorter and an allocation-free enumerator over raycast hits.
 */
namespace LevelEditor
{
    using UnityEngine;
    using System.Collections.Generic;
    using Albenia.Framework.ExtensionMethods;
    using Albenia.Framework;
    using System;
    using FG.Common;
    using MIVAREX.Utility;
    using FG.Common.Fraggle;
    using ScriptableObjects;
    using Albenia.LevelEditor;
    using BrisaRa;

    /// <summary>
    /// Calls must run in order: Begin, then any number of Update calls, then End or Cancel. Update
    /// and End do nothing unless Begin has set the in-progress flag.
    /// </summary>
    public class LevelEditorWallResizer
    {
        /// <summary>
        /// Wraps one wall placeable and its wall data, and holds references to the two Pillar
        /// wrappers it spans. Wall width and height are static, so every wall shares one size.
        /// </summary>
        public class Wall
        {
            /// <summary>
            /// Written only through the Width and Height setters, and read by Update to size the
            /// collision box.
            /// </summary>
            private static float _width;
            private static float _height;

            public LevelEditorPlaceableObject PlaceableObject { get; }
            public LevelEditorWallData WallData { get; }

            public LevelEditorWallResizer.Pillar PillarA { get; private set; }
            public LevelEditorWallResizer.Pillar PillarB { get; private set; }

            /// <summary>
            /// Set to true at the start of each Update and cleared as soon as any collider that is
            /// not ignored overlaps the wall's box.
            /// </summary>
            private bool _collisionValid;

            public Wall(LevelEditorPlaceableObject po, LevelEditorWallData wd)
            {
                PlaceableObject = po;
                WallData = wd;
            }

            /// <summary>
            /// True only when both pillars were bound and each one kept an attach point in its last
            /// Update. Walls that fail this are left out of the blueprint mesh and are removed on
            /// End.
            /// </summary>
            public bool AttachPointsValid
            {
                get
                {
                    return Helpers.IsNotNull(PillarA) && Helpers.IsNotNull(PillarA.AttachPoint) &&
                           Helpers.IsNotNull(PillarB) && Helpers.IsNotNull(PillarB.AttachPoint);
                }
            }

            /// <summary>
            /// This property can only be written. Each write also goes to the material's wall
            /// height property, so the shader draws the same height that the collision test uses.
            /// If the material is still null, only the field changes.
            /// </summary>
            public static float Height
            {
                set
                {
                    _height = value;
                    Material mat = WallResizerMaterial;
                    if (Helpers.IsNotNull(mat))
                    {
                        mat.SetFloat(_blueprintWallHeight, _height);
                    }
                }
            }

            public static float Width
            {
                set
                {
                    _width = value;
                    Material mat = WallResizerMaterial;
                    if (Helpers.IsNotNull(mat))
                    {
                        mat.SetFloat(_blueprintWallWidth, _width);
                    }
                }
            }

            /// <summary>
            /// Finds pillars by reference equality on their pillar data and registers this wall
            /// with each match, which lets Pillar.AttachPointValid see it. If no pillar matches,
            /// that end stays null and AttachPointsValid is false.
            /// </summary>
            public void BindPillars(List<LevelEditorWallResizer.Pillar> pillars)
            {
                PillarA = FindPillar(WallData.PillarDataA);
                PillarB = FindPillar(WallData.PillarDataB);

                LevelEditorWallResizer.Pillar FindPillar(LevelEditorPillarData pd)
                {
                    for (int i = 0, count = pillars.Count; i < count; i++)
                    {
                        LevelEditorWallResizer.Pillar pillar = pillars[i];
                        if (pillar.PillarData == pd)
                        {
                            pillar.AddWall(this);
                            return pillar;
                        }
                    }

                    return null;
                }
            }

            public bool CollisionValid
            {
                get => _collisionValid;
            }

            /// <summary>
            /// Tests a box that spans both pillars for overlaps. If a pillar is missing or the two
            /// pillars share a position, the method returns early and the wall stays
            /// collision-valid.
            /// </summary>
            public void Update(LevelEditorWallResizer resizer)
            {
                _collisionValid = true;

                if (Helpers.IsNull(PillarA) || Helpers.IsNull(PillarB))
                {
                    return;
                }

                Vector3 dir = GeomUtils.FastSubtract(PillarB.Position, PillarA.Position);
                float len = dir.magnitude;
                if (len.Approximately(0f))
                {
                    return;
                }

                // Box centre is the midpoint between the pillars, raised by half the height so the
                // box sits on the surface. Example: pillars at (0,0,0) and (4,0,0) with height 2
                // give centre (2,1,0) and half extents (width/2, 1, 2).
                Vector3 center = GeomUtils.FastAdd(
                    GeomUtils.FastAdd(PillarA.Position, GeomUtils.FastMultiply(dir, 0.5f)),
                    GeomUtils.FastMultiply(Vector3.up, 0.5f * _height)
                );

                Vector3 halfExtents = new Vector3(_width * 0.5f, _height * 0.5f, len * 0.5f);

                // LookRotation aligns the box's local z with the wall direction and its up with
                // PillarA's normal. GetColliders fills a shared static buffer, so the results are
                // used right away; the first blocking collider ends the search.
                using (var it = resizer.GetColliders(center, halfExtents, Quaternion.LookRotation(dir, PillarA.Normal)).GetEnumerator())
                {
                    while (it.MoveNext())
                    {
                        Collider c = it.Current;
                        if (!ShouldIgnoreCollider(c))
                        {
                            _collisionValid = false;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Wraps one pillar placeable. Its attach point is looked up again on every Update. The
        /// constructor writes itself back into the pillar data's pillar field.
        /// </summary>
        public class Pillar
        {
            /// <summary>
            /// Null means the pillar is not attached. In that case Position, Normal and Rotation
            /// fall back to zero, up and identity.
            /// </summary>
            public ILevelEditorWallAttachPointData AttachPoint;

            public LevelEditorPillarData PillarData { get; }
            public LevelEditorPlaceableObject PlaceableObject { get; }

            /// <summary>
            /// Walls registered by Wall.BindPillars. ClearWalls empties this list before walls are
            /// bound again, so entries do not pile up.
            /// </summary>
            private readonly List<LevelEditorWallResizer.Wall> _walls = new List<LevelEditorWallResizer.Wall>(32);

            private static float _diameter;
            private static float _height;
            private bool _collisionValid;

            public Pillar(LevelEditorPlaceableObject po, LevelEditorPillarData pd)
            {
                PlaceableObject = po;
                PillarData = pd;
                pd.pillar = this;
            }

            /// <summary>
            /// True only when the pillar has an attach point and at least one of its walls has both
            /// ends attached. A pillar with no bound walls is never valid, so it is removed on End.
            /// </summary>
            public bool AttachPointValid
            {
                get
                {
                    if (Helpers.IsNotNull(AttachPoint))
                    {
                        for (int i = 0, count = _walls.Count; i < count; i++)
                        {
                            if (_walls[i].AttachPointsValid)
                            {
                                return true;
                            }
                        }
                    }

                    return false;
                }
            }

            public Vector3 Position => Helpers.IsNull(AttachPoint) ? Vector3.zero : AttachPoint.Position;
            public Vector3 Normal => Helpers.IsNull(AttachPoint) ? Vector3.up : AttachPoint.Normal;
            private Quaternion Rotation => Helpers.IsNull(AttachPoint) ? Quaternion.identity : AttachPoint.Rotation;

            public static float Diameter
            {
                set
                {
                    _diameter = value;
                    Material mat = WallResizerMaterial;
                    if (Helpers.IsNotNull(mat))
                    {
                        mat.SetFloat(_blueprintPillarDiameter, _diameter);
                    }
                }
            }

            public static float Height
            {
                set
                {
                    _height = value;
                    Material mat = WallResizerMaterial;
                    if (Helpers.IsNotNull(mat))
                    {
                        mat.SetFloat(_blueprintPillarHeight, _height);
                    }
                }
            }

            public bool CollisionValid
            {
                get => _collisionValid;
            }

            public void AddWall(LevelEditorWallResizer.Wall wall)
            {
                _walls.Add(wall);
            }

            public void ClearWalls()
            {
                _walls.Clear();
            }

            /// <summary>
            /// Looks up an attach point on the resizer's placeable for the pillar's current
            /// transform position, then drops it if it is farther away than radius. Example: with
            /// radius 0.5 and a point 0.6 away, 0.36 &gt; 0.25, so the pillar ends up unattached.
            /// </summary>
            public void Update(LevelEditorWallResizer resizer, float radius)
            {
                _collisionValid = true;

                AttachPoint = (Helpers.IsNull(PillarData) || Helpers.IsNull(resizer._placeable))
                    ? null
                    : LevelEditorWallAttachPoint.GetAttachPoint(resizer._placeable, PillarData.transform.position);

                if (AttachPoint != null)
                {
                    Vector3 attachDir = GeomUtils.FastSubtract(AttachPoint.Position, PillarData.transform.position);
                    float sqrDist = Vector3.SqrMagnitude(attachDir);
                    // Comparing squared values avoids a square root.
                    if (sqrDist > (radius * radius))
                    {
                        AttachPoint = null;
                    }
                }

                // The collision box is upright with a diameter by diameter footprint, sits on
                // Position and is turned by the attach point's rotation.
                Vector3 center = GeomUtils.FastAdd(Position, GeomUtils.FastMultiply(Vector3.up, 0.5f * _height));
                Vector3 halfExtents = new Vector3(_diameter * 0.5f, _height * 0.5f, _diameter * 0.5f);

                using (var it = resizer.GetColliders(center, halfExtents, Rotation).GetEnumerator())
                {
                    while (it.MoveNext())
                    {
                        Collider c = it.Current;
                        if (!ShouldIgnoreCollider(c))
                        {
                            _collisionValid = false;
                            break;
                        }
                    }
                }
            }

            /// <summary>
            /// Expects AttachPoint to be non-null; the resizer calls this only when
            /// AttachPointValid holds. It moves the pillar, copies the grid cell into the pillar
            /// data, and then updates the wall items connected to it.
            /// </summary>
            public void ApplyChanges()
            {
                var t = PlaceableObject.transform;
                t.SetPositionAndRotation(Position, Rotation);

                PillarData.GridRow = AttachPoint.GridRow;
                PillarData.GridColumn = AttachPoint.GridColumn;

                LevelEditorWallController.UpdateConnectedWallItems(PlaceableObject);
            }
        }

        /// <summary>
        /// Unity's built-in UI layer index.
        /// </summary>
        private const int _UILayer = 5;

        /// <summary>
        /// Second-stage filter that runs after GetColliders. Colliders on the UI layer, colliders
        /// carrying the ignore tag, and colliders that belong to a volume placeable never block a
        /// pillar or wall.
        /// </summary>
        private static bool ShouldIgnoreCollider(Collider col)
        {
            if (col.gameObject.layer == _UILayer)
            {
                return true;
            }

            if (col.gameObject.CompareTag(LevelEditorManager.IgnorePlaceableColliderTag))
            {
                return true;
            }

            LevelEditorPlaceableObject po = LevelEditorPlaceableObject.LookupFromCollider(col);
            if (Helpers.IsNotNull(po) && po.IsVolume)
            {
                return true;
            }

            return false;
        }

        public LevelEditorPlaceableObject Placeable
        {
            get
            {
                return _placeable;
            }
        }

        private const int _DefaultCapacity = 32;

        /// <summary>
        /// All wall items attached to the drawable. GetColliders uses this list to skip their
        /// colliders, and ShowWallItems uses it to toggle their renderers.
        /// </summary>
        private readonly List<LevelEditorPlaceableObject> _wallItems = new List<LevelEditorPlaceableObject>(_DefaultCapacity);
        private readonly List<LevelEditorWallResizer.Pillar> _pillars = new List<LevelEditorWallResizer.Pillar>(_DefaultCapacity);
        private readonly List<LevelEditorWallResizer.Wall> _walls = new List<LevelEditorWallResizer.Wall>(_DefaultCapacity);

        private readonly LevelEditorDrawableData _drawableData;
        /// <summary>
        /// The drawable's own placeable, or null when there is no drawable data. Attach points are
        /// looked up on it, and its own colliders are skipped.
        /// </summary>
        private readonly LevelEditorPlaceableObject _placeable;

        private bool _inProgress;

        public LevelEditorWallResizer(LevelEditorDrawableData drawableData)
        {
            _drawableData = drawableData;
            _placeable = Helpers.IsNull(_drawableData) ? null : _drawableData.GetComponent<LevelEditorPlaceableObject>();
        }

        #region Blueprint Mesh
        /// <summary>
        /// Created the first time they are needed and reused across sessions and instances. They
        /// are cleared and refilled on every Update.
        /// </summary>
        private static Mesh _wallsMesh;
        private static Mesh _pillarsMesh;
        private static Material _material;

        private static readonly int _blueprintWallHeight = Shader.PropertyToID("_BlueprintWallHeight");
        private static readonly int _blueprintWallWidth = Shader.PropertyToID("_BlueprintWallWidth");

        private static readonly int _blueprintPillarDiameter = Shader.PropertyToID("_BlueprintPillarDiameter");
        private static readonly int _blueprintPillarHeight = Shader.PropertyToID("_BlueprintPillarHeight");

        /// <summary>
        /// Shader pass indices that OnPostRender uses for the line mesh and the point mesh.
        /// </summary>
        private const int _ShaderPassWalls = 0;
        private const int _ShaderPassPillars = 1;

        /// <summary>
        /// Scratch lists shared by both mesh builders. Each builder clears them before use, so
        /// builds must not run at the same time.
        /// </summary>
        private static readonly List<Vector3> _verts = new List<Vector3>(64);
        private static readonly List<Vector3> _normals = new List<Vector3>(64);
        private static readonly List<int> _indices = new List<int>(64);

        /// <summary>
        /// Shared query buffer that grows by _ColliderResultsGrowRate whenever a query fills it; it
        /// never shrinks.
        /// </summary>
        private static Collider[] _colliderResults = new Collider[_DefaultCapacity];
        private const int _ColliderResultsInitialSize = _DefaultCapacity;
        private const int _ColliderResultsGrowRate = 8;

        // Keep a list of currently "misc" items that we added to the ignore list when
        // trying to attach to a wall.
        private static readonly List<GameObject> _miscIgnoreItems = new List<GameObject>(4);

        /// <summary>
        /// Fetched from the settings the first time it is used. While the value is still null, each
        /// access tries again.
        /// </summary>
        private static Material WallResizerMaterial
        {
            get
            {
                if (Helpers.IsNull(_material))
                {
                    _material = LevelEditorWallControllerSettings.Instance.WallResizerMaterial;
                }

                return _material;
            }
        }

        /// <summary>
        /// Theme sizes are pushed into the statics before the first Update reads them. That first
        /// Update builds the meshes before the newly hooked post-render callback draws anything.
        /// </summary>
        public void Begin()
        {
            _inProgress = true;

            Camera.onPostRender += OnPostRender;

            SetBlueprintValuesFromCurrentTheme();

            DiscoverWallItems();
            ShowWallItems(false);
            Update();
        }

        private void SetBlueprintValuesFromCurrentTheme()
        {
            LevelEditorWallControllerSettings settings = LevelEditorWallControllerSettings.Instance;
            if (Helpers.IsNotNull(settings))
            {
                LevelEditorWallResizer.Wall.Height = settings.GetCurrentThemeBlueprintWallHeight();
                LevelEditorWallResizer.Wall.Width = settings.GetCurrentThemeBlueprintWallWidth();

                LevelEditorWallResizer.Pillar.Diameter = settings.GetCurrentThemeBlueprintPillarDiameter();
                LevelEditorWallResizer.Pillar.Height = settings.GetCurrentThemeBlueprintPillarHeight();
            }
        }

        /// <summary>
        /// Pillars are updated before walls because each wall's box is built from the pillar
        /// positions found in this same pass. The meshes are rebuilt last, from the new validity
        /// flags.
        /// </summary>
        public void Update()
        {
            if (_inProgress)
            {
                _drawableData.GenerateWallNodes();

                float radius = LevelEditorWallControllerSettings.Instance.WallResizerAttachPointRadius;
                for (int i = 0, count = _pillars.Count; i < count; i++)
                {
                    _pillars[i].Update(this, radius);
                }

                for (int i = 0, count = _walls.Count; i < count; i++)
                {
                    _walls[i].Update(this);
                }

                UpdateBlueprintMeshes();
            }
        }

        /// <summary>
        /// Returns a list of Colliders for the specified values.
        /// NOTE: _colliderResults' lifetime must not extend beyond
        /// use/iteration.  Each subsequent call to GetColliders will
        /// overwrite existing content.
        /// </summary>
        private IEnumerable<Collider> GetColliders(Vector3 boxPos, Vector3 halfExtents, Quaternion orientation)
        {
            // Keep trying until we find a good fit.
            // e.g. If we have 32 colliders, then numColliders returned
            // will be 32.  Then we need to try again before we know that
            // we have 32 actual colliders.
            int numColliders = -1;
            do
            {
                // Need to check for equality because that is when it is unknown whether _colliderResults has exactly exhausted
                // available spaces for Colliders or whether it has managed to fit all colliders.
                if (numColliders == _colliderResults.Length)
                {
                    // Worked example: with 32 slots and 32 hits, the buffer grows to 40 and the
                    // query runs again. If it now returns 35, then 35 < 40 and the loop ends.
                    _colliderResults = new Collider[_colliderResults.Length + _ColliderResultsGrowRate];
                }

                numColliders = Physics.OverlapBoxNonAlloc(boxPos, halfExtents, _colliderResults, orientation);
            }
            while (numColliders >= _colliderResults.Length);

            for (int i = 0; i < numColliders; i++)
            {
                Collider c = _colliderResults[i];

                if (Helpers.IsNotNull(c))
                {
                    LevelEditorPlaceableObject po = LevelEditorPlaceableObject.LookupFromCollider(c);

                    if (po == _placeable)
                    {
                        // A collision with the object being resized
                        // tells us nothing, so skip it.
                        continue;
                    }

                    bool shouldIgnore = false;

                    if (Helpers.IsNotNull(po))
                    {
                        // Colliders of this drawable's own wall items are skipped, since those
                        // items are the ones being resized.
                        for (int j = 0, wallCount = _wallItems.Count; j < wallCount; j++)
                        {
                            if (po == _wallItems[j])
                            {
                                shouldIgnore = true;
                                break;
                            }
                        }
                    }

                    if (!shouldIgnore)
                    {
                        GameObject go = c.gameObject;

                        for (int j = 0, ignoreCount = _miscIgnoreItems.Count; j < ignoreCount; j++)
                        {
                            GameObject miscIgnoreItem = _miscIgnoreItems[j];

                            if (go == miscIgnoreItem)
                            {
                                shouldIgnore = true;
                                break;
                            }
                        }
                    }

                    if (!shouldIgnore)
                    {
                        // A user grid collider is added to the static ignore list the first time
                        // it is hit, so later queries catch it in the loop above. For that reason
                        // each grid is added only once.
                        if (c.TryGetComponent(out LevelEditorUserGrid userGrid))
                        {
                            // Remove destroyed items from the misc ignore list.
                            for (int ia = _miscIgnoreItems.Count; ia > 0; ia--)
                            {
                                if (Helpers.IsNull(_miscIgnoreItems[ia - 1]))
                                {
                                    _miscIgnoreItems.RemoveAt(ia - 1);
                                }
                            }

                            _miscIgnoreItems.Add(userGrid.gameObject);
                            shouldIgnore = true;
                        }
                    }

                    if (!shouldIgnore)
                    {
                        yield return c;
                    }
                }
            }
        }

        private void UpdateBlueprintMeshes()
        {
            UpdateWallsMesh();
            UpdatePillarsMesh();
        }

        /// <summary>
        /// Builds one line segment for each wall with both ends attached, with one vertex at each
        /// pillar. Example: three walls with the middle one unattached give four vertices, indices
        /// 0,1,2,3, and two lines.
        /// </summary>
        private void UpdateWallsMesh()
        {
            if (Helpers.IsNull(_wallsMesh))
            {
                _wallsMesh = new Mesh();
            }

            if (Helpers.IsNotNull(_wallsMesh))
            {
                _wallsMesh.Clear();

                _verts.Clear();
                _normals.Clear();
                _indices.Clear();

                int numVertices = 0;

                for (int i = 0, count = _walls.Count; i < count; i++)
                {
                    LevelEditorWallResizer.Wall wall = _walls[i];
                    if (wall.AttachPointsValid)
                    {
                        _verts.Add(wall.PillarA.Position);
                        _normals.Add(wall.PillarA.Normal);
                        _indices.Add(numVertices++);

                        _verts.Add(wall.PillarB.Position);
                        _normals.Add(wall.PillarB.Normal);
                        _indices.Add(numVertices++);
                    }
                }

                _wallsMesh.SetVertices(_verts);
                _wallsMesh.SetNormals(_normals);
                _wallsMesh.SetIndices(_indices, MeshTopology.Lines, 0);
            }
        }

        /// <summary>
        /// Builds one point for each pillar whose AttachPointValid holds, using the same scratch
        /// lists.
        /// </summary>
        private void UpdatePillarsMesh()
        {
            if (Helpers.IsNull(_pillarsMesh))
            {
                _pillarsMesh = new Mesh();
            }

            if (Helpers.IsNotNull(_pillarsMesh))
            {
                _pillarsMesh.Clear();

                _verts.Clear();
                _normals.Clear();
                _indices.Clear();

                int numVertices = 0;

                for (int i = 0, count = _pillars.Count; i < count; i++)
                {
                    LevelEditorWallResizer.Pillar pillar = _pillars[i];
                    if (pillar.AttachPointValid)
                    {
                        _verts.Add(pillar.Position);
                        _normals.Add(pillar.Normal);
                        _indices.Add(numVertices++);
                    }
                }

                _pillarsMesh.SetVertices(_verts);
                _pillarsMesh.SetNormals(_normals);
                _pillarsMesh.SetIndices(_indices, MeshTopology.Points, 0);
            }
        }

        public void End()
        {
            if (_inProgress)
            {
                ApplyChanges();
                Reset();
            }
        }

        /// <summary>
        /// Attached pillars are moved. Pillars and walls that are unattached are removed unless
        /// their data is already pending destruction. Walls that stay are checked against their
        /// length limits.
        /// </summary>
        private void ApplyChanges()
        {
            for (int i = 0, count = _pillars.Count; i < count; i++)
            {
                LevelEditorWallResizer.Pillar pillar = _pillars[i];
                if (pillar.AttachPointValid)
                {
                    pillar.ApplyChanges();
                }
                else
                {
                    if (!pillar.PillarData.PendingDestruction)
                    {
                        LevelEditorWallController.RemoveWallItem(pillar.PlaceableObject, false, false, false);
                    }
                }
            }

            for (int i = 0, count = _walls.Count; i < count; i++)
            {
                LevelEditorWallResizer.Wall wall = _walls[i];
                if (!wall.AttachPointsValid)
                {
                    if (!wall.WallData.PendingDestruction)
                    {
                        LevelEditorWallController.RemoveWallItem(wall.PlaceableObject, false, false, false);
                    }
                }
                else
                {
                    EnsureCorrectWallSegment(wall);
                }
            }
        }

        /// <summary>
        /// Only wall variants are checked. Example: with MinLength 2, MaxLength 4 and length 5, the
        /// wall controller of the current reticle state adds a new wall between the same two
        /// pillars. The old item is removed only if the new one was created.
        /// </summary>
        private void EnsureCorrectWallSegment(LevelEditorWallResizer.Wall wall)
        {
            if (Helpers.IsNotNull(wall.PlaceableObject.ObjectData))
            {
                if (wall.PlaceableObject.ObjectData is PlaceableVariant_Wall newObjectData)
                {
                    float length = wall.WallData.Length;

                    if (length < newObjectData.MinLength || length > newObjectData.MaxLength)
                    {
                        LevelEditorStateReticle reticle = (LevelEditorStateReticle)LevelEditorManager.Instance.CurrentState;
                        if (Helpers.IsNotNull(reticle))
                        {
                            // A new wall is created between the two pillars...
                            LevelEditorPlaceableObject newWallItem = reticle._wallController.AddWall(
                                _drawableData.Placeable,
                                wall.PillarA.PlaceableObject.gameObject,
                                wall.PillarB.PlaceableObject.gameObject
                                );

                            if (Helpers.IsNotNull(newWallItem))
                            {
                                LevelEditorWallController.RemoveWallItem(wall.PlaceableObject, false, false, false);
                            }
                        }
                    }
                }
            }
        }
        #endregion Blueprint Mesh

        /// <summary>
        /// Rebuilds all three lists from the drawable's attached objects. One object can become
        /// both a Pillar and a Wall, because the two component checks are independent. Each
        /// pillar's data gets a back-reference to this resizer.
        /// </summary>
        private void DiscoverWallItems()
        {
            _wallItems.Clear();
            _pillars.Clear();
            _walls.Clear();

            foreach (LevelEditorPlaceableObject po in _drawableData.AttachedPlaceableObjects)
            {
                if (Helpers.IsNotNull(po) &&
                    LevelEditorWallController.IsWallItem(po))
                {
                    _wallItems.Add(po);

                    if (po.TryGetComponent(out LevelEditorPillarData pd))
                    {
                        _pillars.Add(new LevelEditorWallResizer.Pillar(po, pd));
                        pd.resizer = this;
                    }

                    if (po.TryGetComponent(out LevelEditorWallData bd))
                    {
                        _walls.Add(new LevelEditorWallResizer.Wall(po, bd));
                    }
                }
            }

            BindPillarsAndWalls();
        }

        /// <summary>
        /// Empties each pillar's wall list first, so binding again does not register a wall twice.
        /// </summary>
        private void BindPillarsAndWalls()
        {
            for (int i = 0, count = _pillars.Count; i < count; i++)
            {
                _pillars[i].ClearWalls();
            }

            for (int i = 0, count = _walls.Count; i < count; i++)
            {
                _walls[i].BindPillars(_pillars);
            }
        }
        /// <summary>
        /// Turns on or off every renderer of the wall items, including inactive children, and
        /// recaches their outline renderers. The drawable's outline is read first, switched off,
        /// and turned back on with the same colour only if it was enabled.
        /// </summary>
        private void ShowWallItems(bool b)
        {
            if (Helpers.IsNull(_drawableData))
            {
                return;
            }

            Color outlineColor = Color.black;

            bool outlineOn =
                FraggleCommonManager.HasInstance &&
                FraggleCommonManager.Instance.IsInLevelEditor &&
                Helpers.IsNotNull(_drawableData.Placeable) &&
                Helpers.IsNotNull(LevelEditorOutlineManager.Instance) &&
                LevelEditorOutlineManager.Instance.IsOutlineEnabled(_drawableData.Placeable.gameObject, out outlineColor);

            _drawableData.Placeable.SetOutlined(false, default, true, true);

            for (int index = 0, count = _wallItems.Count; index < count; index++)
            {
                LevelEditorPlaceableObject placeable = _wallItems[index];
                if (Helpers.IsNotNull(placeable))
                {
                    if (LevelEditorWallController.IsWallItem(placeable))
                    {
                        Renderer[] renderers = placeable.GetComponentsInChildren<Renderer>(true);
                        foreach (Renderer renderer in renderers)
                        {
                            if (renderer.enabled != b)
                            {
                                renderer.enabled = b;
                            }
                        }

                        // Always recache if we change the visibility of renderer components.
                        placeable.CacheOutlineRenderers(r => b);
                    }
                }
            }

            if (outlineOn)
            {
                _drawableData.Placeable.SetOutlined(true, outlineColor, true, true);
            }
        }

        /// <summary>
        /// Draws both meshes immediately after every camera renders. The identity matrix is used
        /// because the vertices are already in world space.
        /// </summary>
        private void OnPostRender(Camera cam)
        {
            Material material = WallResizerMaterial;
            if (Helpers.IsNotNull(material))
            {
                if (Helpers.IsNotNull(_wallsMesh))
                {
                    material.SetPass(_ShaderPassWalls);
                    Graphics.DrawMeshNow(_wallsMesh, Matrix4x4.identity);
                }

                if (Helpers.IsNotNull(_pillarsMesh))
                {
                    material.SetPass(_ShaderPassPillars);
                    Graphics.DrawMeshNow(_pillarsMesh, Matrix4x4.identity);
                }
            }
        }

        /// <summary>
        /// Ends the session without moving or removing anything.
        /// </summary>
        public void Cancel()
        {
            Reset();
        }

        /// <summary>
        /// ShowWallItems runs before the lists are cleared because it walks _wallItems to turn the
        /// renderers back on.
        /// </summary>
        private void Reset()
        {
            // Re-enable all wall segment renderers now that the resizer
            // has been reset back to its normal level editor state.
            ShowWallItems(true);

            _wallItems.Clear();
            _pillars.Clear();
            _walls.Clear();

            _inProgress = false;
            Camera.onPostRender -= OnPostRender;
        }

        /// <summary>
        /// Only items that will survive End are checked, meaning those with valid attach points;
        /// unattached items are removed anyway. With empty lists the result is true.
        /// </summary>
        public bool IsInValidPosition()
        {
            for (int i = 0, count = _walls.Count; i < count; i++)
            {
                LevelEditorWallResizer.Wall wall = _walls[i];
                if (wall.AttachPointsValid && !wall.CollisionValid)
                {
                    return false;
                }
            }

            for (int i = 0, count = _pillars.Count; i < count; i++)
            {
                LevelEditorWallResizer.Pillar pillar = _pillars[i];
                if (pillar.AttachPointValid && !pillar.CollisionValid)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The list is static, so clearing it affects every resizer.
        /// </summary>
        public static void ClearIgnoreItems()
        {
             _miscIgnoreItems.Clear();
        }
    }

    /// <summary>
    /// Sorts a reused hit array with a caller-supplied comparison.
    /// </summary>
    public class RaycastHitSorter
    {
        private readonly Comparison<RaycastHit> _comparison;

        public RaycastHitSorter(Comparison<RaycastHit> comparison)
        {
            _comparison = comparison;
        }

        /// <summary>
        /// Entries from numHits to the end are reset to default so that hits left over from an
        /// earlier query are not sorted with the current ones. Example: length 8 and numHits 3
        /// clear indices 7 down to 3. Null or empty arrays are left unchanged.
        /// </summary>
        public void Sort(RaycastHit[] hits, int numHits)
        {
            if (hits.IsNullOrEmpty())
            {
                return;
            }

            // Clear out existing values
            for (int i = hits.Length - 1; i >= numHits; i--)
            {
                hits[i] = default;
            }

            Array.Sort(hits, _comparison);
        }

        /// <summary>
        /// Helper for comparisons that orders hits rejected by IsValid after valid ones. It returns
        /// true with the final result when at least one hit is invalid. When it returns false, both
        /// hits are valid and the caller must compare them itself.
        /// </summary>
        public static bool FilterInvalidResultsAndSortToEnd(RaycastHit x, RaycastHit y, out int result)
        {
            bool xInvalid = !x.IsValid();
            bool yInvalid = !y.IsValid();

            if (xInvalid && yInvalid)
            {
                result = 0;
                return true;
            }

            if (xInvalid)
            {
                result = 1;
                return true;
            }

            if (yInvalid)
            {
                result = -1;
                return true;
            }

            result = 0;
            return false;
        }
    }

    /// <summary>
    /// Pairs a hit array with a count. Because GetEnumerator returns a struct, foreach can walk the
    /// results without allocating.
    /// </summary>
    public readonly struct ReticleRaycastResults
    {
        private readonly RaycastHit[] _results;
        private readonly int _size;

        public ReticleRaycastResults(RaycastHit[] results, int size)
        {
            _results = results;
            _size = size;
        }

        public ReticleRaycastResultsEnumerator GetEnumerator()
        {
            return new ReticleRaycastResultsEnumerator(_results, _size);
        }
    }

    /// <summary>
    /// _index is one past the current element. Current throws before the first MoveNext call.
    /// </summary>
    public struct ReticleRaycastResultsEnumerator
    {
        private readonly RaycastHit[] _results;
        private readonly int _size;
        private int _index;

        public ReticleRaycastResultsEnumerator(RaycastHit[] results, int size)
        {
            _results = results;
            _size = size;
            _index = 0;
        }

        public RaycastHit Current
        {
            get
            {
                if (_results == null || _index == 0)
                {
                    throw new InvalidOperationException();
                }

                return _results[_index - 1];
            }
        }

        public bool MoveNext()
        {
            _index += 1;

            // Stops at whichever is smaller, the size or the array length. Example: size 3 with
            // length 2 yields two hits.
            return _results != null && _results.Length >= _index && _index <= _size;
        }

        public void Reset()
        {
            _index = 0;
        }
    }
}

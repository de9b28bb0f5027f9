using System;
using System.Collections.Generic;
using Events;
using FG.Common;
using FG.Common.Fraggle;
using UnityEngine;
using Albenia.Framework;
using Debug = UnityEngine.Debug;

[RequireComponent(typeof(LevelEditorDrawableData))]
public class LevelEditorDrawablePremadeWallSurface : LevelEditorCostOverride, ILevelEditorDrawableSurface,
                                                     IParameterPremadeWallsResponder, ILevelEditorOnlyComponent
{
    #region  Serialized Fields

    [SerializeField]
    private LevelEditorDrawableData _drawableData;

    private List<Collider> _secondaryColliders = new();

    private List<Renderer> _secondaryRenderers = new();

    [SerializeField]
    private bool _wallsEnabled;

    [SerializeField]
    private Transform _wallParent;

    [SerializeField]
    private bool _useBetaWalls;

    [SerializeField]
    private bool _divideIntoEvenLengths = false;

    /// <summary>
    /// Interate through this list to get info that we need to generate the walls.
    /// </summary>
    [SerializeField] // Do not edit manually. Use the Create Walls Tool to generate.
    private List<WallData> _premadeWallData = new();

    #endregion

    [Header("Costing")]
    [SerializeField]
    private bool _shouldAddToCost;

    [SerializeField]
    private int _carouselCost = 0;

    [SerializeField]
    private bool _useStaticAddedWallCost;

    [SerializeField]
    private int _staticWallCost = 10;

    [SerializeField]
    private bool _useCustomCosts = false;

    [SerializeField]
    private int _customPillarCost = 2;

    [SerializeField]
    private int _customWallSegmentCost = 2;

    private List<Renderer> _newWallRenderers = new();
    private List<Collider> _newColliderList = new();

    private GameObject _endPillarPrefab;
    private GameObject _middlePillarPrefab;

    private int _pillarCost;
    private int _wallCost;
    private int _calculatedDynamicCost = 0;
    private readonly List<GameObject> _createdWallObjects = new();
    private readonly List<float> _distances = new();
    private List<Vector2> _wallSizes = new ();

    private Vector3 _prevSize = Vector3.zero;

    private float _smallestPossibleDist;

    private float _wallHeight;
    private float _pillarHeight;
    private float _pillarDiameter;

    private LevelEditorPlaceableObject _lepo;

    private bool _outlineEnabled;
    private Color _outlineColor;


    public override int GetCost(bool nextCost = false)
    {
        if (placeable.IsNotNull() && placeable.GetCostHandler(true).IsNotNull())
        {
            int cost = placeable.GetCostHandler(true).BaseCost;
            if (_wallsEnabled && _shouldAddToCost)
            {
                cost += _useStaticAddedWallCost ? _staticWallCost : _calculatedDynamicCost;
            }

            return cost;
        }

        return _carouselCost;
    }

    public bool ComponentsValid()
    {
        for (int i = 0, length = _premadeWallData.Count; i < length; i++)
        {
            WallData wallData = _premadeWallData[i];
            if (wallData._wallStartPoint.IsNull() || wallData._wallEndPoint.IsNull())
            {
                return false;
            }
        }
        
        return _lepo.IsNotNull() 
            && _wallParent.IsNotNull();
    }

    public void Initialize(LevelEditorPlaceableObject lepo)
    {
        _lepo = lepo;

        GetComponentsInChildren(true, _secondaryRenderers);
        GetComponentsInChildren(true, _secondaryColliders);
    }

    public void UpdateSharedMeshbounds(Vector3 newSize)
    {
    }

    public void OnObjectTilted(LevelEditorPlaceableObject lepo, Vector3 shaderScale)
    {
    }

    public void ScaleSecondaryColliders(Vector3 newSize, Vector3 shaderScale)
    {
        bool hasSizeChanged = newSize.x != _prevSize.x || newSize.z != _prevSize.z;
        if (hasSizeChanged)
        {
            DestroyWalls();
            if (_wallsEnabled)
            {
                CreateWalls();
            }

            FinalizeWalls();
        }

        _prevSize = newSize;
    }

    public void SetWallsEnabled(bool e, bool fromRead)
    {
        _wallsEnabled = e;

        DestroyWalls();

        for (int i = 0; i < _premadeWallData.Count; i++)
        {
            WallData wallData = _premadeWallData[i];
            if (wallData.WallBoxColider.IsNotNull())
                wallData.WallBoxColider.enabled = _wallsEnabled;
            if (wallData.WallBoxLeoc.IsNotNull() && !fromRead)
            {
                wallData.WallBoxLeoc.SetActiveObject(_wallsEnabled);
            }
        }

        if (_wallsEnabled)
        {
            CreateWalls();

            if (LevelEditorManager.Instance.IsNotNull() && LevelEditorManager.Instance.GetReticleBase().IsNotNull())
            {
                LevelEditorManager.Instance.GetReticleBase().SelectedObjectSetUnsnapped();
                LevelEditorManager.Instance.GetReticleBase().ShowHeightHelperForSelectedObject();
            }
        }

        FinalizeWalls();

        if (FraggleCommonManager.HasInstance && 
            FraggleCommonManager.Instance.IsInLevelEditor && 
            LevelEditorManager.Instance.IsNotNull() &&
            LevelEditorManager.Instance.CostManager.IsNotNull())
        {
            LevelEditorManager.Instance.CostManager.RegisterBuildCost(_lepo);
        }
    }

    #region Wall cost

    private void CreateWalls()
    {
        if (_endPillarPrefab.IsNull() || _middlePillarPrefab.IsNull())
        {
            LevelEditor.LevelEditorWallControllerSettings settings = LevelEditor.LevelEditorWallControllerSettings.Instance;

            if (settings.IsNotNull())
            {
                GameObject pillarData = settings.GetCurrentThemePillarPrefab(_useBetaWalls);

                if (pillarData.IsNotNull())
                {
                    LevelEditor.LevelEditorPillarData levelEditorPillarData =
                        pillarData.GetComponent<LevelEditor.LevelEditorPillarData>();

                    _wallSizes = settings.GetCurrentThemeSizes(_useBetaWalls);
                    _wallHeight = settings.GetCurrentThemeBlueprintWallHeight();
                    _pillarDiameter = settings.GetCurrentThemeBlueprintPillarDiameter();
                    _pillarHeight = settings.GetCurrentThemeBlueprintPillarHeight();
                    _smallestPossibleDist = _wallSizes[^1].x;

                    if (levelEditorPillarData.IsNotNull())
                    {
                        _endPillarPrefab = levelEditorPillarData.EndPillar;
                        _middlePillarPrefab = levelEditorPillarData.MiddlePillar;

                        _pillarCost = LevelEditor.LevelEditorWallController.PillarCost;
                        _wallCost = LevelEditor.LevelEditorWallController.WallCost;
                    }
                }
            }
        }

        _calculatedDynamicCost = 0;

        if (_endPillarPrefab.IsNotNull() && _middlePillarPrefab.IsNotNull())
        {
            for (int i = 0, length = _premadeWallData.Count; i < length; i++)
            {
                WallData data = _premadeWallData[i];
                int colliderStart = _newColliderList.Count;
                Transform parent = data.OverrideParent.IsNull() ? _wallParent : data.OverrideParent.transform;
                Transform start = data._wallStartPoint.transform;
                Transform end = data._wallEndPoint.transform;

                // Instantiate start and end pillars
                GameObject startPillar = Instantiate(_endPillarPrefab, start.position, start.rotation, parent);
                GameObject endPillar = Instantiate(_endPillarPrefab, end.position, end.rotation, parent);

                Vector3 startPos = startPillar.transform.position;
                Vector3 endPos = endPillar.transform.position;

                startPillar.transform.rotation = Quaternion.LookRotation((endPos - startPos), startPillar.transform.up);
                endPillar.transform.rotation = Quaternion.LookRotation((startPos - endPos), endPillar.transform.up);

                startPillar.SetActive(true);
                endPillar.SetActive(true);

                _newWallRenderers.Add(startPillar.GetComponent<Renderer>());
                _newWallRenderers.Add(endPillar.GetComponent<Renderer>());

                _newColliderList.Add(startPillar.GetComponent<Collider>());
                _newColliderList.Add(endPillar.GetComponent<Collider>());

                _createdWallObjects.Add(startPillar);

                _calculatedDynamicCost += (_useCustomCosts ? _customPillarCost : _pillarCost) * 2; // Add cost for start and end pillar.

                float dist = Vector3.Distance(startPillar.transform.localPosition, endPillar.transform.localPosition);

                DivideDistance(dist);
                AddMiddlePillars(startPillar.transform, endPillar.transform, parent);
                AddMiddleSegments(startPillar.transform, endPillar.transform, parent);

                _createdWallObjects.Add(endPillar);

                // Box Colliders needed for game object assosiated with the wall
                if (data.WallBoxColider.IsNotNull())
                {
                    float height = data.UsePillarHeightForBoxCollider ? _pillarHeight : _wallHeight;

                    data.WallBoxColider.size = new Vector3(_pillarDiameter, height, (dist + _pillarDiameter));
                    data.WallBoxColider.center = new Vector3(0, height * 0.5f, 0);

                    // Dont need the rest of the colliders in the case of a GO that has its own colliders
                    for (int j = colliderStart, dataLength = _newColliderList.Count; j < dataLength; j++)
                    {
                        _newColliderList[j].enabled = false;
                    }

                    if (data.WallBoxLeoc.IsNotNull() && _lepo.LayersChanged)
                    {
                        data.WallBoxLeoc.ConvertToTrigger();
                    }
                }
            }

            for (int i = 0, length = _createdWallObjects.Count; i < length; i++)
            {
                GameObject obj = _createdWallObjects[i];
                Vector3 objLocalPosition = obj.transform.localPosition;
                objLocalPosition.y = 0;
                obj.transform.localPosition = objLocalPosition;

                if (!obj.TryGetComponent(out LevelEditorBaseObjectCollider leboc))
                {
                    leboc = obj.AddComponent<LevelEditorObjectCollider>();
                }
                
                if (_lepo.LayersChanged && leboc.IsNotNull())
                {
                    leboc.ConvertToTrigger();

                    LevelEditorObjectCollider leoc = leboc as LevelEditorObjectCollider;
                    if (leoc is not null)
                    {
                        leoc.SetActiveObject(true);
                    }
                }
            }

            LevelEditorPlaceableObject.RegisterAllCollidersForPlaceable(_lepo);
        }
    }

    private void DivideDistance(float dist)
    {
        _distances.Clear();
        float remaining = dist;

        if (_divideIntoEvenLengths)
        {
            DivideDistanceIntoEvenSegments(remaining);
        }
        else
        {
            DivideDistanceIntoSegments(ref remaining, 0);
        }
    }

    private bool DivideDistanceIntoSegments(ref float dist, int sizePrefId)
    {
        float remaining = dist;
        while (remaining > _wallSizes[sizePrefId].x)
        {
            if (remaining < _wallSizes[sizePrefId].y)
            {
                AddDistance(remaining, ref remaining);

                return true;
            }
            else
            {
                if (!AddDistance((_wallSizes[sizePrefId].x + _wallSizes[sizePrefId].y) * .5f, ref remaining)) // in between two sizes, use the average to divide the distance if there wasn't an exact match
                {
                    float allowed = remaining - _smallestPossibleDist;
                    if (!AddDistance(allowed, ref remaining))
                    {
                        break;
                    }
                }
            }
        }

        if (sizePrefId == _wallSizes.Count - 1)
        {
            return false;
        }
        else
        {
            return DivideDistanceIntoSegments(ref remaining, sizePrefId + 1);
        }
    }

    private bool DivideDistanceIntoEvenSegments(float dist)
    {
        int limit = 0;
        int listLength = _wallSizes.Count;

        while (limit < listLength)
        {
            Vector2 size = _wallSizes[limit];
            if (dist < size.x)
            {

            }
            else
            {
                if (dist < size.y)
                {
                    AddDistance(dist, ref dist);
                    return true;
                }

                int tmin = (int)((float)dist / size.x);
                int tmax = (int)((float)dist / size.y);

                if (tmin != tmax)
                {
                    AddDistanceSegments(dist, (tmin + tmax) / 2);
                    return true;
                }
            }

            limit++;
        }

        return false;
    }

    private bool AddDistance(float toAdd, ref float remaining)
    {
        float remainingAfter = remaining - toAdd;
        bool isSegmentTooSmall = remainingAfter < _smallestPossibleDist && remainingAfter != 0;
        if (isSegmentTooSmall)
            return false;

        _distances.Add(toAdd);
        remaining = remaining - toAdd;

        return true;
    }

    private void AddDistanceSegments(float totalDist, int segments)
    {
        float dist = totalDist / segments;
        for (int i = 0; i < segments; i++)
            _distances.Add(dist);
    }

    private void AddMiddlePillars(Transform a, Transform b, Transform parent)
    {
        Vector3 dir = (b.localPosition - a.localPosition).normalized;
        float traveled = 0;

        for (int i = 0, length = _distances.Count - 1; i < length; i++)
        {
            traveled += _distances[i];

            GameObject newMiddlePillar = Instantiate(_middlePillarPrefab, a.position, a.rotation, parent);
            newMiddlePillar.transform.localPosition += dir * traveled;
            newMiddlePillar.transform.localRotation = a.localRotation * Quaternion.Euler(0f, 90f, 0f);
            newMiddlePillar.SetActive(true);

            _newWallRenderers.Add(newMiddlePillar.GetComponent<Renderer>());
            _newColliderList.Add(newMiddlePillar.GetComponent<Collider>());
            _createdWallObjects.Add(newMiddlePillar);

            _calculatedDynamicCost += _useCustomCosts ? _customPillarCost : _pillarCost;
        }
    }

    private void AddMiddleSegments(Transform a, Transform b, Transform parent)
    {
        LevelEditor.LevelEditorWallControllerSettings settings = LevelEditor.LevelEditorWallControllerSettings.Instance;

        if (settings.IsNotNull())
        {
            Vector3 dir = ((b.localPosition - a.localPosition).normalized);
            float traveled = 0;
            for (int i = 0; i < _distances.Count; i++)
            {
                traveled += _distances[i] * 0.5f;

                GameObject wallSegmentPrefab = settings.GetCurrentThemeWallPrefabFromLength(_distances[i], _useBetaWalls);
                LevelEditorWallCachedPrefabData wallSegmentCachedData = wallSegmentPrefab.GetComponentInChildren<LevelEditorWallCachedPrefabData>();

                if (wallSegmentCachedData.IsNotNull())
                {
                    LevelEditorWallCachedPrefabData newWallSegment = Instantiate(wallSegmentCachedData, a.position, a.rotation, parent);

                    if (newWallSegment.IsNotNull())
                    {
                        newWallSegment.transform.localPosition += dir * traveled;
                        newWallSegment.transform.localScale = new Vector3(1f, 1f, _distances[i] / newWallSegment.DefaultSize);

                        _newColliderList.Add(newWallSegment.BoxCollider);

                        foreach (Collider col in newWallSegment.SecondaryColliders)
                        {
                            _newColliderList.Add(col);
                        }

                        _calculatedDynamicCost += (_useCustomCosts ? _customWallSegmentCost : _wallCost);

                        _newWallRenderers.Add(newWallSegment.Renderer);
                        newWallSegment.gameObject.SetActive(true);
                        _createdWallObjects.Add(newWallSegment.gameObject);
                    }
                }

                traveled += _distances[i] * 0.5f;
            }
        }
    }

    #endregion

    private void DestroyWalls()
    {
        _lepo.RemoveFromShadowCache(_newWallRenderers);

        _outlineEnabled = LevelEditorOutlineManager.Instance != null
                          && LevelEditorOutlineManager.Instance.IsOutlineEnabled(_lepo.gameObject, out _outlineColor);

        _lepo.SetOutlined(false, default, true);

        foreach (GameObject obj in _createdWallObjects)
        {
            obj.SafeDestroy();
        }

        if (!_wallsEnabled)
        {
            foreach (WallData data in _premadeWallData)
            {
                if (data.WallBoxLeoc.IsNotNull())
                {
                    data.WallBoxLeoc.RevertFromTrigger();
                }
            }
        }

        _createdWallObjects.Clear();
        _newWallRenderers.Clear();
        _newColliderList.Clear();
    }

    private void FinalizeWalls()
    {
        _newColliderList.AddRange(_secondaryColliders);
        _lepo.ProcessColliders(_newColliderList);
        _lepo.FindDefaultLayers();

        if (_lepo.LayersChanged)
        {
            foreach (GameObject o in _createdWallObjects)
            {
                o.layer = LevelEditorPlaceableObject.SelectionLayer;
                SetLayerRecursive(o.transform);
            }
        }

        List<Renderer> renderers = new(_newWallRenderers.Count + _secondaryRenderers.Count);
        renderers.AddRange(_secondaryRenderers);
        renderers.RemoveAll(r => !r.gameObject.activeInHierarchy || !r.enabled);
        renderers.AddRange(_newWallRenderers);

        _lepo.CacheOutlineRenderersEnabledOnly(renderers);
        _lepo.SetOutlined(_outlineEnabled, _outlineColor, true);
        _lepo.AddToShadowCache(_newWallRenderers);

        _lepo.BuildColliderBounds();

        LevelEditorManager lem = LevelEditorManager.Instance;
        if (lem.IsNotNull())
        {
            LevelEditorShadowProjector shadowProjector = lem.ShadowProjector;
            if (shadowProjector.IsNotNull() && lem.SelectedObject == _lepo)
            {
                shadowProjector.OnSelectedPlaceableObjectChanged(_lepo);
            }

            lem.CostManager.RegisterBuildCost(_lepo);

            if ((lem.SelectedObject == _lepo)
                && _lepo.IsNotNull())
            {
                Broadcaster.Instance.RaiseEvent(new OnSelectedObjectUpdated());
            }
        }
    }

    public float GetTopMagnetismOffset()
    {
        return 0;
    }

    public void SetUnseparatedSize(Vector3 unseparatedSize)
    {
    }

    internal static void SetLayerRecursive(Transform transform)
    {
        if (transform.IsNotNull())
        {
            transform.gameObject.layer = LevelEditorPlaceableObject.SelectionLayer;
            for (int i = 0; i < transform.childCount; i++)
            {
                SetLayerRecursive(transform.GetChild(i));
            }
        }
    }

    [Serializable]
    private struct WallData
    {
        public Transform _wallStartPoint;
        public Transform _wallEndPoint;
        public GameObject OverrideParent;
        public BoxCollider WallBoxColider;
        public LevelEditorObjectCollider WallBoxLeoc;
        public bool UsePillarHeightForBoxCollider;
    }
}

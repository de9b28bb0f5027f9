/*
 * Spawns copies of one prefab as children of TileParent and places them at the local positions a
 * LevelEditorCompoundPattern calculates. Generate picks the current pattern, or the default one.
 * It then rebuilds every item (Full), adds or removes items at the end of the list to reach the
 * target count (Partial), or leaves the items alone (Soft), and finally hands the collected
 * renderer and active-object lists to the placeable object. The item list and the inherited
 * renderer, collider and active-object lists are kept in step: an item's parts are added when it
 * is spawned and removed when it is destroyed. UpdateSpawnPattern swaps the pattern and runs a
 * partial generation.
 */
using FG.Common;
using UnityEngine;
using System.Collections.Generic;
using Albenia.Framework;

public class LevelEditorCompoundObjectPatternSpawn : CompoundObjectBase
{
    [HeaderAttribute("Compound Pattern Spawner")]
    [SerializeField]
    protected GameObject _objectToSpawn;

    /// <summary>
    /// Spawned items in spawn order; after each Full or Partial pass, item i is moved to entry i of
    /// the pattern's position list.
    /// </summary>
    protected List<LevelEditorCompoundSpawnObject> _currentItems = new List<LevelEditorCompoundSpawnObject>();

    public GameObject TileParent;

    [HeaderAttribute("Pattern Settings")]
    [SerializeField]
    protected LevelEditorCompoundPattern _defautPattern = null;
    /// <summary>
    /// Pattern in use; Generate falls back to _defautPattern while this is null, and
    /// UpdateSpawnPattern replaces it.
    /// </summary>
    protected LevelEditorCompoundPattern _currentPattern = null;
    /// <summary>
    /// Target item count unless the pattern has AlwaysCompletePattern set; it is also passed to the
    /// pattern when positions are calculated.
    /// </summary>
    [SerializeField]
    protected int _amountToSpawn = 30;

    protected override void Awake()
    {
        base.Awake();
        // Builds every item straight away, so the object has its pieces as soon as it wakes.
        Generate(GenerateHint.Full);
    }

    public override bool Generate(GenerateHint hint)
    {
        _placeableObject.ResetLayerForThisAndChildren();

        if (_currentPattern == null)
            _currentPattern = _defautPattern;

        // With neither a current nor a default pattern, nothing is spawned and failure is reported
        // before the items or the editor are touched.
        if (_currentPattern == null)
            return false;

        bool success = true;

        switch (hint)
        {
            case GenerateHint.Full:
            {
                success &= FullyRecreate();
                break;
            }

            case GenerateHint.Partial:
            {
                success &= CreateOrDestroyItemsNeeded();
                break;
            }

            // Soft leaves the items as they are, but the placeable object and the selection state
            // below are still refreshed.
            case GenerateHint.Soft:
            {
                break;
            }
        }

        if (Helpers.IsNotNull(_placeableObject))
        {
            _placeableObject.SetLevelEditorRenderers(_rendererArr);
            _placeableObject.CacheActiveObjects(_activeObjectArr);
        }

        FinaliseObject(this.gameObject);
        _placeableObject.FindDefaultLayers();

        LevelEditorManager levelEditorManager = LevelEditorManager.Instance;
        if (Helpers.IsNotNull(levelEditorManager) && levelEditorManager.SelectedObject == _placeableObject)
        {
            if (hint != GenerateHint.Soft)
            {
                levelEditorManager.OnSelectedObjectUpdated(updateShadows: true);
            }

            // Outside the level editor, the in-game selection callback is skipped.
            if (!MIVAREX.Utility.Singleton<FG.Common.Fraggle.FraggleCommonManager>.Instance.IsInLevelEditor)
                return success;

            _placeableObject.OnSelectInGameEditor();
        }

        return success;
    }

    public override void TearDownGeneratedObjects()
    {
        int numItems = _currentItems.Count;

        for (int i = 0; i < numItems; ++i)
        {
            LevelEditorCompoundSpawnObject spawnedObject = _currentItems[i];

            Helpers.SafeDestroy(spawnedObject.gameObject);
        }

        _currentItems.Clear();

        base.TearDownGeneratedObjects();
    }

    private bool FullyRecreate()
    {
        // Destroys every existing item first, so a full rebuild never mixes old and new pieces.
        TearDownGeneratedObjects();

        List<Vector3> localPositions = CalculateLocalPositions();

        _currentItems.Clear();

        _rendererArr.Clear();
        _colliderArr.Clear();
        _activeObjectArr.Clear();
        // The compound itself is listed as an active object ahead of its spawned pieces.
        _activeObjectArr.Add(this);

        // Only CreateItem writes this flag, through SpawnSubObject, so when there are zero items
        // to spawn the result stays false.
        bool success = false;

        // Example: a pattern with AlwaysCompletePattern that returns 12 positions gets 12 items
        // whatever _amountToSpawn says; otherwise _amountToSpawn items are spawned.
        int max = _currentPattern.AlwaysCompletePattern ? localPositions.Count : _amountToSpawn;

        for (int i = 0; i < max; ++i)
        {
            CreateItem(ref success);
        }

        for (int i = 0, itemCount = _currentItems.Count; i < itemCount; ++i)
        {
            _currentItems[i].gameObject.transform.localPosition = localPositions[i];
        }

        return success;
    }

    private bool CreateOrDestroyItemsNeeded()
    {
        List<Vector3> localPositions = CalculateLocalPositions();

        bool success = false;

        //if negative, remove some items, otherwise, add some items
        int itemsNeeded = (_currentPattern.AlwaysCompletePattern ? localPositions.Count : _amountToSpawn) - _currentItems.Count;
        if (itemsNeeded < 0)
        {
            int iterations = _currentItems.Count;

            // Walks from the last item down to index Count - |itemsNeeded|. For example, 30 items
            // and a target of 20 give itemsNeeded -10, so indices 29 down to 20 are removed, ten
            // items in all.
            for (int i = iterations - 1, j = iterations - Mathf.Abs(itemsNeeded); i >= j; --i)
            {
                // Each removed item's renderers, colliders and active objects are taken out of the
                // shared lists so those lists keep matching the items that remain.
                LevelEditorCompoundSpawnObject spawnedObject = _currentItems[i];

                //Remove Renderers
                for (int r = 0, s = spawnedObject.Renderers.Count; r < s; ++r)
                {
                    _rendererArr.Remove(spawnedObject.Renderers[r]);
                }

                //Remove Colliders
                for (int r = 0, s = spawnedObject.Colliders.Count; r < s; ++r)
                {
                    IList<Collider> colliders = spawnedObject.Colliders[r].OwnColliders;
                    for (int k = 0, l = colliders.Count; k < l; ++k)
                    {
                        _colliderArr.Remove(colliders[k]);
                    }
                }

                //Remove Active Objects
                for (int r = 0, s = spawnedObject.ActiveObjects.Count; r < s; ++r)
                {
                    _activeObjectArr.Remove(spawnedObject.ActiveObjects[r]);
                }

                _currentItems.Remove(spawnedObject);
                Helpers.SafeDestroy(spawnedObject.gameObject);
            }
        }

        else if (itemsNeeded > 0)
        {
            for (int i = 0; i < itemsNeeded; ++i)
            {
                CreateItem(ref success);
            }
        }

        // Every remaining item is repositioned, since a new pattern or count can move the ones
        // that were kept.
        for (int i = 0, itemCount = _currentItems.Count; i < itemCount; ++i)
        {
            _currentItems[i].gameObject.transform.localPosition = localPositions[i];
        }

        return success;
    }

    /// <summary>
    /// Spawns one item at the local origin under TileParent; the caller sets its position
    /// afterwards. The prefab is expected to carry LevelEditorCompoundSpawnObject, whose lists are
    /// read at once.
    /// </summary>
    private void CreateItem(ref bool succes)
    {
        GameObject go = SpawnSubObject(_objectToSpawn, TileParent.transform, Vector3.zero, 0, Quaternion.identity, Vector3.zero, ref succes);

        LevelEditorCompoundSpawnObject spawnedObject = go.GetComponent<LevelEditorCompoundSpawnObject>();

        //Add renderers
        _rendererArr.AddRange(spawnedObject.Renderers);

        //Add colliders
        for (int i = 0, j = spawnedObject.Colliders.Count; i < j; ++i)
        {
            _colliderArr.AddRange(spawnedObject.Colliders[i].OwnColliders);
        }

        //Add active objects
        _activeObjectArr.AddRange(spawnedObject.ActiveObjects);

        _currentItems.Add(spawnedObject);
    }

    private List<Vector3> CalculateLocalPositions()
    {
        if (Helpers.IsNotNull(_currentPattern))
        {
            // Callers index the returned list by item number.
            return _currentPattern.CalculateLocalPositions(_amountToSpawn);
        }

        return null;
    }

    public void UpdateSpawnPattern(LevelEditorCompoundPattern newPattern)
    {
        _currentPattern = newPattern;
        // Partial keeps the existing items, adds or removes only the difference, and then
        // repositions all of them.
        Generate(GenerateHint.Partial);
    }
}

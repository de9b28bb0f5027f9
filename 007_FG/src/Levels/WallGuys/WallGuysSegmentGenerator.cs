/*
 * Fills a box collider's area with obstacles on the server. The server picks one object set from
 * the tier config, shuffles it, splits it across rows of equal depth and spawns each object with a
 * random yaw inside its own cell. On clients the component removes itself. The collider is turned
 * off in both cases and serves only to mark out the area.
 */
using System.Collections.Generic;
using FG.Common;
using Levels.ProceduralGeneration;
using MIVAREX.Utility;
using UnityEngine;

namespace Levels.WallGuys
{
    public class WallGuysSegmentGenerator : FGBehaviour
    {
        [SerializeField] private RandomObjectTier _randomSetConfig = null;
        [SerializeField] private int _rowCount = 2;
        private BoxCollider _collider;
        [SerializeField]
        [Tooltip("If you have multiple instances of this in the scene, give each a different ObjectId")]
        private uint _objectId;
        private Bounds _areaBounds;
        private Vector3 _areaDimensions;
        private float _cellHeight;
        private List<int> _objectCountPerRow;
        private FGRandom _random;

        private void Awake()
        {
            _collider = GetComponent<BoxCollider>();
            // The same object id and round seed give the same set choice.
            _random = FGRandom.Create(_objectId, GameState.RoundRandomSeed);
            if (GameState.IsGameServer)
            {
                CreateSegmentObstacles();
            }
            else
            {
                // Destroy is deferred, so the collider is still disabled below on clients.
                Destroy(this);
            }
            _collider.enabled = false;
        }

        private void CreateSegmentObstacles()
        {
            //randomly select a list of prefabs to instantiate
            var selectedPrefabIndex = _randomSetConfig.RandomlySelectPrefabIndex(ref _random);
            var chosenGameObjectSet = _randomSetConfig.SelectObject<GameObjectSet>(selectedPrefabIndex);
            List<GameObject> gameObjects = new List<GameObject>(chosenGameObjectSet.GameObjects);
            UtilityList.Shuffle(gameObjects);
            int totalObjectCount = gameObjects.Count;
          

            //divide total number of objects per row
            _areaBounds = _collider.bounds;
            _areaDimensions = _areaBounds.size;
            // Rows divide the area's depth along z; for example, 10 units over 2 rows gives 5 per
            // row.
            _cellHeight = _areaDimensions.z / _rowCount;
            
            //distribute objects within rows
            var distributeObjectsIntoRows = DistributeObjectsIntoRows(totalObjectCount, gameObjects);

            for (int i = 0; i < _rowCount; i++)
                InstantiateRowGameObjects(distributeObjectsIntoRows[i], i);
        }

        /// <summary>
        /// Returns shuffled list, divided into row list
        /// </summary>
        private List<GameObject>[] DistributeObjectsIntoRows(int totalObjectCount, List<GameObject> shuffledGameObjects)
        {
            // Example: 7 objects in 3 rows give 2 each plus one extra, so the counts are 3, 2 and
            // 2; shuffling then puts the fuller row anywhere.
            int extraObjectCount = totalObjectCount % _rowCount;
            _objectCountPerRow = new List<int>();
            int minObjectCountPerRow = totalObjectCount / _rowCount;
            for (int i = 0; i < _rowCount; i++)
            {
                int rowObjectCount = minObjectCountPerRow;
                if (extraObjectCount > 0)
                {
                    rowObjectCount++;
                    extraObjectCount--;
                }

                _objectCountPerRow.Add(rowObjectCount);
            }

            UtilityList.Shuffle(_objectCountPerRow);

            List<GameObject>[] distribution = new List<GameObject>[_rowCount];
            int totalIndex = 0;
            for (int i = 0; i < _rowCount; i++)
            {
                int gameObjectCount = _objectCountPerRow[i];
                // Rows take consecutive slices of the already shuffled list.
                distribution[i] = shuffledGameObjects.GetRange(totalIndex, gameObjectCount);
                totalIndex += gameObjectCount;
            }

            return distribution;
        }

        private void InstantiateRowGameObjects(List<GameObject> gameObjects, int rowIndex)
        {
            int rowObjectCount = gameObjects.Count;
            // Cells split the area's width evenly; width 12 with 3 objects gives centres at 2, 6
            // and 10 from the left edge.
            float cellWidth = _areaDimensions.x / rowObjectCount;
            // Starts at this row's left cell, at the centre of its depth band and at the area's
            // lowest y.
            var areaWidthPoint = _areaBounds.min + new Vector3(cellWidth * 0.5f, 0, (rowIndex + 0.5f) * _cellHeight);
            var cellCenterToExtents = new Vector3(cellWidth/2, 0, _cellHeight / 2);

            Vector3 cellPosition = areaWidthPoint;
            foreach (var gameObject in gameObjects)
            {
                GameObject go = Instantiate(gameObject, cellPosition, RandomRotationAroundY(), CachedTransform);
                Collider collider = go.GetComponent<Collider>();
                Bounds boundingBox = collider.bounds;

                //Note: mesh bounding box and the prefab collider may not be same,
                // This creates outofbound positions making objects unable to move at times.
                var cellBoxMin = cellPosition - cellCenterToExtents;
                var cellBoxMax = cellPosition + cellCenterToExtents;
                GDbg.assert(collider != null,
                    $"Spawned Wall Guys Obstacles need colliders.");
                // Valid x and z shifts run from aligning the spawned collider's min with the
                // cell's min to aligning its max with the cell's max, so a collider smaller than
                // the cell stays inside it.
                var offsetFromNewBoundingBoxMin = cellBoxMin - boundingBox.min;
                var offsetFromNewBoundingBoxMax = cellBoxMax - boundingBox.max;
                // The y shift puts the collider's bottom on the cell's y: the bottom is center
                // minus extents, and adding extents plus cellY minus center leaves exactly cellY.
                go.transform.position += new Vector3(Random.Range(offsetFromNewBoundingBoxMin.x, 
                    offsetFromNewBoundingBoxMax.x), 
                    boundingBox.extents.y + (cellPosition.y-boundingBox.center.y),
                    Random.Range(offsetFromNewBoundingBoxMin.z, offsetFromNewBoundingBoxMax.z));

                // Moves to the next cell along x.
                cellPosition += new Vector3(cellWidth, 0, 0);
            }
        }

        private Quaternion RandomRotationAroundY()
        {
            // Uses UnityEngine.Random rather than the seeded _random, so yaw and placement offsets
            // are not derived from the round seed.
            return Quaternion.Euler(new Vector3(0,Random.Range(0f,360f),0));
        }
    }
}

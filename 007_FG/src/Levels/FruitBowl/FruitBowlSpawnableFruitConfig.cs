/*
 * Asset pairing a fruit's spawner entry with the UV image data that FruitBowlManager.SetTileImages
 * puts on the tiles showing that fruit.
 */
using Levels.Obstacles;
using UnityEngine;

namespace Levels.FruitBowl
{
    [CreateAssetMenu(fileName = "FruitBowlSpawnableFruit_", menuName = "Scriptable Objects/Levels/Fruit Bowl/Spawnable Fruit")]
    public class FruitBowlSpawnableFruitConfig : ScriptableObject
    {
        public COMMON_PrefabSpawnerBase.SpawnerEntry SpawnerEntry;
        public TextureUVImageData ImageData;
    }
}

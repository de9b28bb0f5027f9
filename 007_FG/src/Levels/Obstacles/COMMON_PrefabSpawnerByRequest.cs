/*
 * Exposes SpawnSpecific publicly so other code can spawn a chosen entry on demand.
 */
namespace Levels.Obstacles
{
    public class COMMON_PrefabSpawnerByRequest : COMMON_PrefabSpawnerBase
    {
        public void SpawnEntry(SpawnerEntry entryToSpawn)
        {
            SpawnSpecific(entryToSpawn);
        }
    }
}

/*
 * Classifies spawn types: NPC counts as both a player and a bot, Player as a player only, and
 * every other type as neither.
 */
namespace FG.Common
{
    public static class SpawnObjectTypeExtension
    {
        public static bool IsPlayer(this EnumSpawnObjectType spawnObjectType)
        {
            return spawnObjectType == EnumSpawnObjectType.Player || spawnObjectType == EnumSpawnObjectType.NPC;
        }

        public static bool IsBot(this EnumSpawnObjectType spawnObjectType)
        {
            return spawnObjectType == EnumSpawnObjectType.NPC;
        }
    }
}

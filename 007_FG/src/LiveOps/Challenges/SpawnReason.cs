/*
 * Spawn reasons stored as short: None (0) and Respawn (1).
 */
namespace LiveOps.Challenges {
    public enum SpawnReason: short {
        None,
        Respawn
    }
}

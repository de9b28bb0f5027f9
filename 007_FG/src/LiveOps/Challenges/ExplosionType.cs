/*
 * Explosion kinds stored as short: None (0), Blast_Ball (1) and Water_Balloon (2).
 */
namespace LiveOps.Challenges {
    public enum ExplosionType: short {
        None,
        Blast_Ball,
        Water_Balloon
    }
}

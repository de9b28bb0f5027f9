/*
 * Elimination reasons stored as short: None (0) and Slime (1).
 */
namespace LiveOps.Challenges {
    public enum EliminationReason: short {
        None,
        Slime
    }
}

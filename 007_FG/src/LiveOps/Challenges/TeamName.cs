/*
 * Team names stored as short, from Yellow (0) to Hider (5).
 */
namespace LiveOps.Challenges {
    public enum TeamName: short {
        Yellow,
        Blue,
        Red,
        Green,
        Seeker,
        Hider
    }
}

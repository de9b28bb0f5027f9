/*
 * Button kinds stored as short, from Default (0) to Deliver (6).
 */
namespace LiveOps.Challenges {
    public enum ButtonType: short {
        Default,
        Meat,
        Lettuce,
        Tomato,
        Slice,
        Cook,
        Deliver
    }
}

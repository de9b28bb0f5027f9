/*
 * Carry object kinds stored as short. None is 0 and the rest count up in order, so inserting a
 * member mid-list shifts every later value, for example moving PickUp off 24.
 */
namespace LiveOps.Challenges {
    public enum CarryType: short {
        None,
        Basketball,
        Battery,
        Egg,
        Pegwin,
        Blast_Ball,
        Sweet,
        FoodUnit,
        Block,
        Heavy_Block,
        Fan_Upward,
        Fan_Forward,
        Puncher_Upward,
        Puncher_Forward,
        FallGuyBall,
        Sausage,
        Slug,
        MysteryTV,
        KaosCrown,
        Bullseye,
        Astronaut,
        Chicken,
        Shark,
        Roadrunner,
        PickUp
    }
}

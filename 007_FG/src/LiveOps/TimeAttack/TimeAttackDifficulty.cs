/*
 * Time attack difficulties; Low is an alias of Easy, and both are 0.
 */
namespace LiveOps.TimeAttack
{
    public enum TimeAttackDifficulty
        {
            Easy,
            Medium,
            Hard,
            Low = Easy,
        }
}

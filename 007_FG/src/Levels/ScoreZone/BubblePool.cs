/*
 * A seeded object pool of collectable bubbles that share one score value.
 */
using FG.Common;


namespace Levels.ScoreZone
{
    public class BubblePool : ObjectPoolSeeded<SpawnableCollectable>
    {
        public int Value;

        public BubblePool(SpawnableCollectable[] bubbles, int value, uint seed)
        {
            Value = value;
            _objects = bubbles;
            // Init runs on the assigned bubble array before Seed is applied.
            Init();
            Seed(seed);
        }
    }
}

namespace FG.Common
{
    /// <summary>
    /// Linear congruential generator: the same seed gives the same sequence on every machine.
    /// Next() returns a value in [0, MaxValue].
    /// </summary>
    public struct LCGRandom
    {
        public const int MaxValue = int.MaxValue;

        private const uint Multiplier = 1103515245u;
        private const uint Increment = 12345u;

        private uint _state;

        public LCGRandom(int seed)
        {
            _state = (uint)seed;
        }

        public int Next()
        {
            _state = unchecked(_state * Multiplier + Increment);
            return (int)(_state & MaxValue);
        }
    }
}

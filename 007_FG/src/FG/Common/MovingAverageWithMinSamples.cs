namespace FG.Common
{
    /// <summary>
    /// Mean of the last windowSize samples. It counts as valid only once a full window has been
    /// taken since construction or the last Reset; until then CurrentValue is the mean so far,
    /// or the initial value when there are no samples.
    /// </summary>
    public class MovingAverageWithMinSamples
    {
        private readonly float[] _samples;
        private int _count;
        private int _next;
        private float _sum;

        public float CurrentValue { get; private set; }

        public bool IsValid => _count >= _samples.Length;

        public MovingAverageWithMinSamples(int windowSize, float initialValue)
        {
            _samples = new float[System.Math.Max(1, windowSize)];
            Reset(initialValue);
        }

        public void Update(float sample)
        {
            if (_count >= _samples.Length)
            {
                _sum -= _samples[_next];
            }
            else
            {
                _count++;
            }

            _samples[_next] = sample;
            _sum += sample;
            _next = (_next + 1) % _samples.Length;
            CurrentValue = _sum / _count;
        }

        public void Reset(float initialValue)
        {
            _count = 0;
            _next = 0;
            _sum = 0f;
            CurrentValue = initialValue;
        }
    }
}

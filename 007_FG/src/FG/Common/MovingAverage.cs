namespace FG.Common
{
    /// <summary>
    /// Exponential moving average: each sample moves the value by the given fraction of its
    /// distance from the sample, so with 1/60 a steady input is followed over about a second of
    /// frames. Starts at 0 until Reset gives another value.
    /// </summary>
    public class MovingAverage
    {
        private readonly float _sampleWeight;

        public float CurrentValue { get; private set; }

        public MovingAverage(float sampleWeight)
        {
            _sampleWeight = sampleWeight;
        }

        public void Update(float sample)
        {
            CurrentValue += (sample - CurrentValue) * _sampleWeight;
        }

        public void Reset(float value)
        {
            CurrentValue = value;
        }
    }
}

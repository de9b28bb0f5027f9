using MIVAREX.Utility;

namespace FG.Common
{
	/// <summary>
	/// Integer samples (milliseconds or counts) for one reporting period; Reset empties it for the
	/// next period.
	/// </summary>
	public class IntStatisticSampler : StatisticSampler<int>
	{
		public IntStatisticSampler(StatisticSamplerConfig config) : base(config) { }

		public void Reset()
		{
			Samples.Clear();
		}
	}
}

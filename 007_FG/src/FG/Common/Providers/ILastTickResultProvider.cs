namespace FG.Common.Providers
{
	/// <summary>
	/// Can be overridden as a service to return true if a time system tick happened.
	/// </summary>
	public interface ILastTickResultProvider
	{
		bool LastTickResult { get; }
	}
}

namespace FG.Common
{	
	/// <summary>
	/// All covers every preview event category.
	/// </summary>
	public enum PreviewEventId
	{
		Default,
		Seasons,
		Store,
		All
	}
}

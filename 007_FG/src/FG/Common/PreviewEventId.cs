namespace FG.Common
{	
	/// <summary>
	/// ALL covers every preview event category.
	/// </summary>
	public enum PreviewEventId
	{
		Default,
		SeasonPass,
		ShopMenu,
		ALL,
		Reward,
		AppCosmeticsPreview
	}
}

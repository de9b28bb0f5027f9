namespace FG.Common.CMS
{
	public enum CMSLoaderState
	{
		/// <summary>
		/// NotInit is the default value, so a freshly created field reads as not initialised.
		/// </summary>
		NotInit,
		Loading,
		Ready,
		Loaded = Ready,
		LOADED = Ready,
	}
}

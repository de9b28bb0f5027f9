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
		// The names the client's managers wait for the loaded content under.
		Active = Ready,
		Complete = Ready,
		FromServer = Ready,
		FullyLoadedWithCMS = Ready,
		LoadFinished = Ready,
	}
}

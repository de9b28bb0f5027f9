using System;

using Rennelor.Tools.ParsingUtils;

namespace Rennelor.Tools.CMS
{
	/// <summary>
	/// Denotes that a CMSData class has data that must be loaded at game startup.
	/// </summary>
	public class PreLoginCMSDataAttribute : System.Attribute
	{
	}
}

/*
 * Dictionary mapping string keys to localised strings, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
	public class LocalisedStringData : Dictionary<string, LocalisedString>
	{
		
	}
}

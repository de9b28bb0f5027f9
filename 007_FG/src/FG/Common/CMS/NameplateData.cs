/*
 * Dictionary of nameplates keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
	public class NameplateData : Dictionary<string, Nameplate>
	{
		
	}
}

/*
 * Dictionary of private lobby shows keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
	public class PrivateLobbiesShowData : Dictionary<string, PrivateLobbiesShow>
	{
	}
}

/*
 * Dictionary of private lobby tabs keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
	public class PrivateLobbiesShowTabData : Dictionary<string, PrivateLobbiesShowTab>
	{
	}
}

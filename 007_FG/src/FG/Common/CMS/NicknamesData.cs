/*
 * Dictionary of nicknames keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
	public class NicknamesData : Dictionary<string, Nickname>
	{
	}
}

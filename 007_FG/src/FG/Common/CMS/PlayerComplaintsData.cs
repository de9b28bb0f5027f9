/*
 * Dictionary of player complaints keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
	public class PlayerComplaintsData : Dictionary<string, PlayerComplaint>
	{
	}
}

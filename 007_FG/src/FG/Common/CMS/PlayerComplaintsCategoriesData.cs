/*
 * Dictionary of complaint categories keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
	public class PlayerComplaintsCategoriesData : Dictionary<string, PlayerComplaintCategories>
	{
		
	}
}

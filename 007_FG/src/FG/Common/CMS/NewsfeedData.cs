/*
 * Dictionary of newsfeed articles keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
	public class NewsfeedData : Dictionary<string, NewsfeedArticleSchema>
	{
	}
}

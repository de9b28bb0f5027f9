/*
 * Prime level record holding a scene name with a public setter.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
	[CMSGroup("prime_levels", false)]
	public class PrimeLevels : CMSDataGroup
	{
		[CMSField("scene_name")]
		public string SceneName { get; set; }
	}
}

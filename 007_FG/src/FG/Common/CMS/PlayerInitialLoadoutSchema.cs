using Rennelor.Tools.ParsingUtils;
using UnityEngine;

namespace FG.Common.CMS
{
	[CMSGroup("player_initial_loadout", false)]
	public class PlayerInitialLoadoutSchema : CMSDataGroup
	{
		/// <summary>
		/// Gets the default lower costume on this game mode.
		/// </summary>
		[CMSField("lower_costume_id")]
		[CMSDefault(null)]
		[CMSReference]
		public CustomiserCostumeBottom LowerCostume { get; private set; }

		/// <summary>
		/// Gets the default upper costume on this game mode.
		/// </summary>
		[CMSDefault(null)]
		[CMSField("upper_costume_id")]
		[CMSReference]
		public CustomiserCostumeTop UpperCostume { get; private set; }

		/// <summary>
		/// Gets the default full costume on this game mode.
		/// </summary>
		[CMSDefault(null)]
		[CMSField("monolithic_costume_id")]
		[CMSReference]
		public CustomiserCostumeFull MonolithicCostume { get; private set; }

		/// <summary>
		/// Gets the default nickname on this game mode.
		/// </summary>
		[CMSField("nickname_id")]
		[CMSReference]
		[CMSDefault(null)]
		public Nickname DefaultNickname { get; private set; }

		/// <summary>
		/// Gets the default nameplate on this game mode.
		/// </summary>
		[CMSReference]
		[CMSField("nameplate_id")]
		[CMSDefault(null)]
		public Nameplate DefaultNameplate { get; private set; }
	}
}

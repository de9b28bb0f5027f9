using Rennelor.Tools.ParsingUtils;
using UnityEngine;

namespace FG.Common.CMS
{
	[CMSGroup("lives_systems", false)]
	public class LivesSystemSchema : CMSDataGroup
	{
		/// <summary>
		/// Gets the amount of lives per player on this game mode.
		/// </summary>
		[CMSDefault(5)]
		[CMSField("number_of_lives_per_player")]
		public int NumberOfLivesPerPlayer { get; private set; }

		/// <summary>
		/// Gets the current behaviour that occurs once the player has exhausted their amount of lives.
		/// </summary>
		[CMSDefault(LivesExhaustedBehaviour.Respawn)]
		[CMSField("lives_exhausted_behaviour")]
		public LivesExhaustedBehaviour LivesExhaustedBehaviour { get; private set; }
		
		/// <summary>
		/// Gets the current behaviour that occurs when a player enters an elimination volume.
		/// </summary>
		[CMSField("elimination_volume_behaviour")]
		[CMSDefault(EliminationVolumeBehaviour.EliminateImmediately)]
		public EliminationVolumeBehaviour EliminationVolumeBehaviour { get; private set; }

		/// <summary>
		/// Gets a value indicating whether the squad will use shared lives.
		/// </summary>
		[CMSField("using_shared_squad_lives")]
		[CMSDefault(false)]
		public bool UsingSharedSquadLives { get; private set; }
		
		/// <summary>
		/// Gets the amount of lives the squad should have collectively.
		/// This is not used if <see cref="UsingSharedSquadLives"/> is false.
		/// </summary>
		[CMSField("number_of_shared_lives_per_squad")]
		[CMSDefault(10)]
		public int NumberOfSharedLivesPerSquad { get; private set; }

		/// <summary>
		/// The penalty multiplier of shared lives when a player is eliminated
		/// </summary>
		[CMSField("shared_lives_lost_player_penalty_factor")]
		[CMSDefault(1f)]
		public float SharedLivesLostPlayerPenaltyFactor { get; private set; }
	}
}

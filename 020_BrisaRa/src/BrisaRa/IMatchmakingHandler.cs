using System;
using System.Collections.Generic;

namespace BrisaRa
{
	/// <summary>
	/// Matchmaking party coordination: leader region, selected show, and the exchange of player
	/// tokens.
	/// </summary>
	public interface IMatchmakingHandler
	{
		bool IsPartyMatchmaking { get; }

		/// <summary>
		/// Returns the Party's preferred matchmaking region.
		/// null if not in a party or that the party has not yet defined a leader.
		/// </summary>
		string LeaderPreferredMatchRegion { get; }

		/// <summary>
		/// Get the show ID (ContentId) of the selected show of the party leader.
		/// </summary>
		string LeaderSelectedShowId { get; }

		void DeregisterEvents();

		/// <summary>
		/// Callback with two flags, called when matchmaking is cancelled.
		/// </summary>
		void SetOnCancelCallback(Action<bool, bool> cancelCallback);

		/// <summary>
		/// Let the Matchmaking Handler start their Data transfer part of matchmaking
		/// </summary>
		void BeginPartyCommunication(Action<List<string>> onPlayerTokensRecieved, Action<bool, bool> onCancel);
	}
}

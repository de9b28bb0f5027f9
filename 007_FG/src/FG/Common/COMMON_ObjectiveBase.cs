using System.Collections.Generic;
using MIVAREX.Utility;

namespace FG.Common
{
	/// <summary>
	/// A collection of common Fall Guys-specific objective component behaviours. All will be "Serialisable networked components",
	/// (See the INetworkedSerialisableComponent interface.) so I'll not be overriding their serialisation and de-serialisation
	/// methods.
	/// </summary>
	public abstract class COMMON_ObjectiveBase : FGBehaviour
	{
		/// <summary>
		/// The server event fires at most once per character per objective instance.
		/// </summary>
		public delegate void HandleObjectiveSatisfied(MIVAREXNetID playerObjectNetID, COMMON_ObjectiveBase pObjective);

    public static event HandleObjectiveSatisfied m_OnObjectiveSatisfied_SERVERONLY;

		public abstract bool UnspawnSuccessfulPlayers { get; }

		/// <summary>
		/// This is the canonical means of doing bookkeeping and registering new IDs.
		/// If you are adding a new way to satisfy objectives, implement EndZone trigger or
		/// GrabZone instead, because those will be much safer ways to do that without
		/// having to duplicate this work (visual effects, et al.)
		/// </summary>
		/// <param name="objectNetID">Object net identifier.</param>
		protected void characterHasSatisfiedObjective(MIVAREXNetID objectNetID) 
		{
			// Invalid IDs and characters already recorded are ignored. A character is recorded
			// only on the server, so on a client this does nothing.
			if (objectNetID != MIVAREXNetID.Invalid && !_charactersAchievingObjective.Contains(objectNetID)) // if we have found our objective...
			{
        if (GameState.IsGameServer) // then we should let the rest of the system know
        {
          _charactersAchievingObjective.Add(objectNetID);
          GDbg.assert(m_OnObjectiveSatisfied_SERVERONLY != null, "Missing Objective Satisfied Event Handler(s)!");
          if (m_OnObjectiveSatisfied_SERVERONLY != null)
          {
            m_OnObjectiveSatisfied_SERVERONLY(objectNetID, this);
          }
        }
			}
		}

		/// <summary>
		/// Keep track of the players who do reach objectives, so that we don't fire unnecessary events multiple times.
		/// </summary>
		private List<MIVAREXNetID> _charactersAchievingObjective = new List<MIVAREXNetID>(200);
	}
}

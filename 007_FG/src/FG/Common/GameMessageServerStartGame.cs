/*
 * Starts a round. It carries countdown and round times, participant, bot, team, group and entity
 * counts, each team's initial score, and three maps from network ids or byte-sized keys to team,
 * group or entity numbers. Serialize writes the times as floats and every count, score, key and
 * value as one byte. Each map is written only when its matching count is above zero, so NumTeams,
 * NumVsGroups and NumEntities must be set before the maps are filled and must agree on both ends.
 * Deserialize appends to the existing collections, so they must be empty first, as Refurbish
 * leaves them.
 */
using System.Collections.Generic;
using MIVAREX.Utility;
using UnityEngine.Networking;

namespace FG.Common
{
    public class GameMessageServerStartGame : GameMessageBase, ICopyable<GameMessageServerStartGame>
    {
        public int InitialNumParticipants;
        public float StartRoundTime = 0;
        public float EndRoundTime = 0;
        public int NumTeams = 0;
        public List<int> InitialTeamScores = new List<int>();
        /// <summary>
        /// Each map is created with room for 200 entries, so it need not grow until it holds more
        /// than that.
        /// </summary>
        public Dictionary<MIVAREXNetID, int> TeamAssignments = new Dictionary<MIVAREXNetID, int>(200);
        public int NumVsGroups = 0;
        public Dictionary<int, int> VsGroupAssignments = new Dictionary<int, int>(200);
        public int NumEntities = 0;
        public Dictionary<MIVAREXNetID, int> EntityAssignments = new Dictionary<MIVAREXNetID, int>(200);
        public int NumBotsRemaining = 0;

        public GameMessageServerStartGame() : base(EnumGameMessageType.GMT_SERVER_START_GAME)
        {
        }
        /// <summary>
        /// countdown becomes StartRoundTime and gameTime becomes EndRoundTime; team scores and
        /// assignments are added afterwards.
        /// </summary>
        public GameMessageServerStartGame(float countdown, float gameTime, int numTeams, int initialNumParticipants, int numVsGroups, int numEntities, int numBotsRemaining)
            : base(EnumGameMessageType.GMT_SERVER_START_GAME)
        {
            StartRoundTime = countdown;
            EndRoundTime = gameTime;
            NumTeams = numTeams;
            InitialNumParticipants = initialNumParticipants;
            NumVsGroups = numVsGroups;
            NumEntities = numEntities;
            NumBotsRemaining = numBotsRemaining;
        }

        public void CopyFrom(GameMessageServerStartGame original)
        {
            StartRoundTime = original.StartRoundTime;
            EndRoundTime = original.EndRoundTime;
            NumTeams = original.NumTeams;
            InitialNumParticipants = original.InitialNumParticipants;
            // New collections are built so the copy and the original can change independently.
            InitialTeamScores = new List<int>(original.InitialTeamScores);
            TeamAssignments = new Dictionary<MIVAREXNetID, int>(original.TeamAssignments);
            VsGroupAssignments = new Dictionary<int, int>(original.VsGroupAssignments);
            EntityAssignments = new Dictionary<MIVAREXNetID, int>(original.EntityAssignments);
            NumVsGroups = original.NumVsGroups;
            NumEntities = original.NumEntities;
            NumBotsRemaining = original.NumBotsRemaining;
        }

        /// <summary>
        /// Clears only the four collections; counts and times keep their values until something
        /// overwrites them.
        /// </summary>
        public override void Refurbish()
        {
            InitialTeamScores.Clear();
            TeamAssignments.Clear();
            VsGroupAssignments.Clear();
            EntityAssignments.Clear();
        }

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);
            StartRoundTime = reader.ReadSingle();
            EndRoundTime = reader.ReadSingle();
            // Each count is one byte on the wire, so only values from 0 to 255 round-trip; for
            // example, NumTeams of 300 is written as (byte)300 and read back as 44.
            NumTeams = reader.ReadByte();
            InitialNumParticipants = reader.ReadByte();
            NumVsGroups = reader.ReadByte();
            NumEntities = reader.ReadByte();
            NumBotsRemaining = reader.ReadByte();
            // Grab Initial values for each team
            for (int i = 0; i < NumTeams; i++)
            {
                InitialTeamScores.Add(reader.ReadByte());
            }

            // Grab Assignments for each team
            if (NumTeams > 0)
            {
                // For example, with NumTeams 2 the stream holds two score bytes, then a one-byte
                // assignment count, then that many pairs of id and team byte.
                byte numAssignments = reader.ReadByte();
                for (int i = 0; i < numAssignments; i++)
                {
                    MIVAREXNetID playerNetId = new MIVAREXNetID();
                    playerNetId.Deserialise(reader);
                    int teamId = reader.ReadByte();
                    // Assigning by key means a repeated id replaces the earlier team instead of
                    // adding a second entry.
                    AddTeamAssignment(playerNetId, teamId);
                }
            }

            if (NumVsGroups > 0)
            {
                byte numAssignments = reader.ReadByte();
                for (int i = 0; i < numAssignments; i++)
                {
                    // Keys in this map are single bytes rather than network ids, so keys above 255
                    // do not round-trip.
                    int playerNetId = reader.ReadByte();
                    int groupId = reader.ReadByte();
                    AddVsGroupAssignment(playerNetId, groupId);
                }
            }

            if (NumEntities > 0)
            {
                byte numAssignments = reader.ReadByte();
                for (int i = 0; i < numAssignments; i++)
                {
                    MIVAREXNetID playerNetId = new MIVAREXNetID();
                    playerNetId.Deserialise(reader);
                    int entityId = reader.ReadByte();
                    AddEntityAssignment(playerNetId, entityId);
                }
            }

            SanityCheckReader(reader);
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);
            writer.Write(StartRoundTime);
            writer.Write(EndRoundTime);
            writer.Write((byte)NumTeams);
            writer.Write((byte)InitialNumParticipants);
            writer.Write((byte)NumVsGroups);
            writer.Write((byte)NumEntities);
            writer.Write((byte)NumBotsRemaining);
            for (int i = 0; i < NumTeams; i++)
            {
                // Indexes InitialTeamScores from 0 to NumTeams - 1, so fewer scores than NumTeams
                // makes this line throw.
                writer.Write((byte)InitialTeamScores[i]);
            }

            if (NumTeams > 0)
            {
                writer.Write((byte)TeamAssignments.Count);
                // Pairs go out in the dictionary's enumeration order; the receiver rebuilds the
                // map by key, so that order does not matter.
                foreach (KeyValuePair<MIVAREXNetID, int> result in TeamAssignments)
                {
                    result.Key.Serialise(writer);
                    writer.Write((byte)result.Value);
                }
            }

            if (NumVsGroups > 0)
            {
                writer.Write((byte)VsGroupAssignments.Count);
                foreach (KeyValuePair<int, int> result in VsGroupAssignments)
                {
                    writer.Write((byte)result.Key);
                    writer.Write((byte)result.Value);
                }
            }

            if (NumEntities > 0)
            {
                writer.Write((byte)EntityAssignments.Count);
                foreach (KeyValuePair<MIVAREXNetID, int> result in EntityAssignments)
                {
                    result.Key.Serialise(writer);
                    writer.Write((byte)result.Value);
                }
            }

            SanityCheckWriter(writer);
        }

        /// <summary>
        /// The assert mirrors Serialize, which writes this map only when NumTeams is above zero;
        /// assignments made with zero teams would never be sent.
        /// </summary>
        public void AddTeamAssignment(MIVAREXNetID playerNetObjId, int teamId)
        {
            GDbg.assert(NumTeams > 0);
            TeamAssignments[playerNetObjId] = teamId;
        }

        /// <summary>
        /// Same rule as AddTeamAssignment, guarded by NumVsGroups; a repeated key overwrites its
        /// group.
        /// </summary>
        public void AddVsGroupAssignment(int entityId, int groupId)
        {
            GDbg.assert(NumVsGroups > 0);
            VsGroupAssignments[entityId] = groupId;
        }

        /// <summary>
        /// Same rule, guarded by NumEntities; a repeated id overwrites its entity number.
        /// </summary>
        public void AddEntityAssignment(MIVAREXNetID playerNetObjId, int entityId)
        {
            GDbg.assert(NumEntities > 0);
            EntityAssignments[playerNetObjId] = entityId;
        }
    }
}


/*
 * Holds one player's result for a round. Serialize and Deserialize must write and read the same
 * fields in the same order, and accountID, and so IsBot, is not part of that format. CompareTo
 * puts successful results first and then sorts by comparisonScore, highest first. The static
 * helpers search a result list by player id.
 */
namespace FG.Common
{
    public class RoundResult : System.IComparable<RoundResult>
    {
        public const string BotsAccountId = "BOT";

        public uint netObjectID;
        public uint playerID;
        public int teamId;
        public int teamScore;
        public int teamPosition;
        public bool wasSuccessful;
        public string extraDisplayInfo;
        public int possessionScore;
        public float comparisonScore;
        public string accountID;

        public bool IsBot => (accountID == BotsAccountId);

        public void Deserialize(UnityEngine.Networking.NetworkReader reader)
        {
            netObjectID = reader.ReadPackedUInt32();
            playerID = reader.ReadPackedUInt32();
            // teamId is written as teamId + 1 in one byte, so NoTeam (-1) travels as 0, and team 2
            // goes out as 3 and reads back as 2. Only values from -1 to 254 fit.
            teamId = (int)reader.ReadByte() - 1;
            // These ints are sent as uint for packed encoding. In an unchecked context the casts
            // keep the bits, so -1 goes out as 4294967295 and reads back as -1.
            teamScore = (int)reader.ReadPackedUInt32();
            possessionScore = (int)reader.ReadPackedUInt32();
            teamPosition = (int)reader.ReadPackedUInt32();
            wasSuccessful = reader.ReadBoolean();
            extraDisplayInfo = reader.ReadString();
            comparisonScore = reader.ReadSingle();
        }

        public void Serialize(UnityEngine.Networking.NetworkWriter writer)
        {
            writer.WritePackedUInt32(netObjectID);
            writer.WritePackedUInt32(playerID);
            writer.Write((byte)(teamId + 1));
            writer.WritePackedUInt32((uint)teamScore);
            writer.WritePackedUInt32((uint)possessionScore);
            writer.WritePackedUInt32((uint)teamPosition);
            writer.Write(wasSuccessful);
            writer.Write(extraDisplayInfo);
            writer.Write(comparisonScore);
        }

        public int CompareTo(RoundResult other)
        {
            if (wasSuccessful && !other.wasSuccessful)
            {
                return -1;
            }
            else if (!wasSuccessful && other.wasSuccessful)
            {
                return 1;
            }
            else
            {
                // The reversed arguments put the higher comparisonScore first: scores 10 and 7
                // give -1 for the result with 10.
                return other.comparisonScore.CompareTo(comparisonScore);
            }
        }

        /// <summary>
        /// The format ###.00 keeps two decimals and drops a leading zero, so 12.5 gives 12.50s and
        /// 0.5 gives .50s.
        /// </summary>
        public static string FormatDisplayInfo(float successTime)
        {
            return float.IsInfinity(successTime) ? "DNF" : $"{successTime:###.00}s";
        }

        /// <summary>
        /// Returns the zero-based index of the first matching result, or -1 if there is none. The
        /// index is a rank only if the list was sorted first.
        /// </summary>
        public static int GetPlayerRank<T>(T results, uint playerId) where T : System.Collections.Generic.IList<RoundResult>
        {
            for (int i = 0; i < results.Count; i++)
            {
                if (results[i].playerID == playerId)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// A player missing from the list reads as unsuccessful.
        /// </summary>
        public static bool GetIfPlayerWasSuccessful<T>(T results, uint playerId) where T : System.Collections.Generic.IList<RoundResult>
        {
            for (int i = 0; i < results.Count; i++)
            {
                if (results[i].playerID == playerId)
                {
                    return results[i].wasSuccessful;
                }
            }
            return false;
        }
    }
}

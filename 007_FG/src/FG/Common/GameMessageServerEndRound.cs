/*
 * Reports the end of a round: an overall episode progress value, a progress state per player, the
 * highest checkpoint reached and a flag for whether new teams could still qualify. The per-player
 * list is created once in the constructor, and Refurbish, Deserialize and CopyFrom empty and
 * refill it rather than replace it. On the wire, the list is a 32-bit count followed by each
 * entry's packed id and one state byte.
 */
using System.Collections.Generic;
using UnityEngine.Networking;

namespace FG.Common
{
    /// <summary>
    /// GameMessage sent to clients when the round is done.
    /// </summary>
    public class GameMessageServerEndRound : GameMessageBase, ICopyable<GameMessageServerEndRound>
    {
        public struct PerPlayerProgressState
        {
            public uint remotePlayerId;
            public PlayerProgressState progressState;
        }

        public EpisodeProgressStatus episodeProgress;

        public List<PerPlayerProgressState> progressStatePerPlayer;
        
        public uint highestCheckpointReached;
        
        /// <summary>
        /// This is only the list's starting capacity; the list grows past it if more entries are
        /// added.
        /// </summary>
        private const int MaxLocalPlayers = 60;

        public bool noNewTeamsCouldQualify;

        /// <summary> For deserialisation. </summary>
        public GameMessageServerEndRound() : base(EnumGameMessageType.GMT_SERVER_END_ROUND)
        {
            progressStatePerPlayer = new List<PerPlayerProgressState>(MaxLocalPlayers);
        }

        public override void Refurbish()
        {
            episodeProgress = EpisodeProgressStatus.Fail;
            progressStatePerPlayer.Clear();
            highestCheckpointReached = 0;
            noNewTeamsCouldQualify = false;
        }

        public void CopyFrom(GameMessageServerEndRound original)
        {
            episodeProgress = original.episodeProgress;
            // Copies the entries into this message's own list, so the two messages stay independent.
            if (!ReferenceEquals(progressStatePerPlayer, original.progressStatePerPlayer))
            {
                progressStatePerPlayer.Clear();
                progressStatePerPlayer.AddRange(original.progressStatePerPlayer);
            }
            highestCheckpointReached = original.highestCheckpointReached;
            noNewTeamsCouldQualify = original.noNewTeamsCouldQualify;
        }

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);

            // Both enums travel as single bytes, so their underlying values must stay within 0 to
            // 255.
            episodeProgress = (EpisodeProgressStatus) reader.ReadByte();
            
            var count = reader.ReadInt32();
            // Clearing first stops a reused instance from keeping entries from an earlier message.
            progressStatePerPlayer.Clear();
            for (var i = 0; i < count; ++i)
            {
                progressStatePerPlayer.Add(new PerPlayerProgressState
                {
                    remotePlayerId = reader.ReadPackedUInt32(),
                    progressState = (PlayerProgressState)reader.ReadByte()
                }
                );
            }
            
            // Packed encoding keeps small checkpoint numbers short; the field order must match
            // Serialize exactly.
            highestCheckpointReached = reader.ReadPackedUInt32();
            noNewTeamsCouldQualify = reader.ReadBoolean();

            SanityCheckReader(reader);
        }


        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);
            writer.Write((byte)episodeProgress);
            writer.Write(progressStatePerPlayer.Count);
            foreach (var perPlayerProgressState in progressStatePerPlayer)
            {
                writer.WritePackedUInt32(perPlayerProgressState.remotePlayerId);
                writer.Write((byte)perPlayerProgressState.progressState);
            }

            writer.WritePackedUInt32(highestCheckpointReached);

            writer.Write(noNewTeamsCouldQualify);

            SanityCheckWriter(writer);
        }
    }
}

/*
 * Reports a player's readiness state, with an optional string whose presence depends on that
 * state. After the id and a one-byte state, a LevelLoaded message adds ugcHash and a ReadyToPlay
 * message adds sceneName. Any other state carries no string. Serialize and Deserialize test the
 * state in the same order, so the byte layout matches only while both keep these branches
 * identical.
 */
using System;
using MIVAREX.Utility;
using UnityEngine.Networking;

namespace FG.Common
{
    public class GameMessageClientSetReady : GameMessageBase, ICopyable<GameMessageClientSetReady>
    {
        // what player is ready?
        public FG_NetworkID playerNetworkID;

        //in lobby, in-game
        public PlayerReadinessState readinessState;

        //only sent when the state is ReadyToPlay, which spawns them into the game scene
        public string sceneName;
        //only sent when the state is LevelLoaded, which lets us load the UGC level
        public string ugcHash;

        public GameMessageClientSetReady()
            : base(EnumGameMessageType.GMT_CLIENT_SET_READY)
        {
        }

        /// <summary>
        /// sceneName and ugcHash stay null after this constructor until the caller assigns them.
        /// </summary>
        public GameMessageClientSetReady(FG_NetworkID playerNetworkID, PlayerReadinessState readinessState)
            : base(EnumGameMessageType.GMT_CLIENT_SET_READY)
        {
            GDbg.assert(playerNetworkID.IsValid());

            this.playerNetworkID = playerNetworkID;
            this.readinessState = readinessState;
        }

        public void CopyFrom(GameMessageClientSetReady original)
        {
            this.playerNetworkID = original.playerNetworkID;
            this.readinessState = original.readinessState;
            // Null and empty source strings both become null here, so an empty string never
            // survives a copy.
            if (string.IsNullOrEmpty(original.sceneName))
            {
                this.sceneName = null;
            }
            else
            {
                this.sceneName = string.Copy(original.sceneName);
            }

            if (string.IsNullOrEmpty(original.ugcHash))
            {
                this.ugcHash = null;
            }
            else
            {
                this.ugcHash = string.Copy(original.ugcHash);
            }
        }

        public override void Refurbish()
        {
            this.playerNetworkID.Clear();
            this.readinessState = PlayerReadinessState.NotReady;
            this.sceneName = null;
            this.ugcHash = null;
        }

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);
            this.playerNetworkID.Deserialise(reader);

            // The state travels as one byte, so PlayerReadinessState values must fit in a byte for
            // the cast in Serialize to round-trip.
            byte readinessStateAsByte = reader.ReadByte();
            // An unknown state byte throws here, before the cast to an undefined enum value and
            // before the string branches below are reached.
            if (Enum.IsDefined(typeof(PlayerReadinessState), readinessStateAsByte) == false)
            {
                throw new IndexOutOfRangeException(string.Format("[GameMessageClientSetReady].Deserialize, Value {0} passed is not a valid Enum {1}", readinessStateAsByte, typeof(PlayerReadinessState).ToString()));
            }

            this.readinessState = (PlayerReadinessState)readinessStateAsByte;

            // At most one of the two strings is read, because the state cannot be both LevelLoaded
            // and ReadyToPlay. The other string field keeps whatever value it already held.
            if (this.readinessState == PlayerReadinessState.LevelLoaded)
                this.ugcHash = reader.ReadString();

            if (this.readinessState == PlayerReadinessState.ReadyToPlay)
                this.sceneName = reader.ReadString();

            SanityCheckReader(reader);
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);

            GDbg.assert(this.playerNetworkID.IsValid());
            this.playerNetworkID.Serialise(writer);

            writer.Write((byte)readinessState);

            if (this.readinessState == PlayerReadinessState.LevelLoaded)
                writer.Write(this.ugcHash);

            if (this.readinessState == PlayerReadinessState.ReadyToPlay)
                writer.Write(this.sceneName);

            SanityCheckWriter(writer);
        }
    }
}

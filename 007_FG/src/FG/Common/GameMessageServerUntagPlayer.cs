/*
 * Server message carrying two networked object IDs, a main one and an other one, written and read
 * in that order. Only the main ID is required to be valid.
 */
using UnityEngine.Networking;
using MIVAREX.Utility;

namespace FG.Common
{
public class GameMessageServerUntagPlayer : GameMessageBase, ICopyable<GameMessageServerUntagPlayer>
{
    public MIVAREXNetID m_mainNetObjectID;  // generally player who is or and has_been was tagged
    public MIVAREXNetID m_otherNetObjectID; // generally player who tags m_mainNetObjectID player

    public GameMessageServerUntagPlayer() : base(EnumGameMessageType.GMT_SERVER_UNTAG_PLAYER)
    {
    }

    public GameMessageServerUntagPlayer(MIVAREXNetID mainNetObjectID, MIVAREXNetID otherNetObjectID) : base(EnumGameMessageType.GMT_SERVER_UNTAG_PLAYER)
    {
        GDbg.assert(mainNetObjectID.IsValid());
        m_mainNetObjectID = mainNetObjectID;
        m_otherNetObjectID = otherNetObjectID;
    }

    public void CopyFrom(GameMessageServerUntagPlayer original)
    {
        m_mainNetObjectID = original.m_mainNetObjectID;
        m_otherNetObjectID = original.m_otherNetObjectID;
    }

    public override void Refurbish()
    {
        m_mainNetObjectID.Clear();
        m_otherNetObjectID.Clear();
    }

    public override void Deserialize(NetworkReader reader)
    {
        base.Deserialize(reader);
        m_mainNetObjectID.Deserialise(reader);
        m_otherNetObjectID.Deserialise(reader);
        SanityCheckReader(reader);
    }

    public override void Serialize(NetworkWriter writer)
    {
        base.Serialize(writer);
        // Only the main ID is asserted; the other ID is written even when not valid, so readers
        // must allow for that.
        GDbg.assert(m_mainNetObjectID.IsValid());
        m_mainNetObjectID.Serialise(writer);
        m_otherNetObjectID.Serialise(writer);
        SanityCheckWriter(writer);
    }
}
}

/*
 * Message carrying one networked object ID; Serialize asserts it is valid, while CopyFrom and
 * Refurbish copy or clear it.
 */
using UnityEngine.Networking;
using MIVAREX.Utility;

namespace FG.Common
{
public class GameMessageServerUnspawnObject : GameMessageBase, ICopyable<GameMessageServerUnspawnObject>
{
    public MIVAREXNetID m_netID;

    public GameMessageServerUnspawnObject() : base(EnumGameMessageType.GMT_SERVER_UNSPAWN_OBJECT)
    {
    }

    public GameMessageServerUnspawnObject(MIVAREXNetID netID) : base(EnumGameMessageType.GMT_SERVER_UNSPAWN_OBJECT)
    {
        GDbg.assert(netID.IsValid());
        m_netID = netID;
    }

    public void CopyFrom(GameMessageServerUnspawnObject original)
    {
        m_netID = original.m_netID;
    }

    public override void Refurbish()
    {
        // Leaves the ID cleared, which the Serialize assert rejects until a valid one is set.
        m_netID.Clear();
    }

    public override void Deserialize(NetworkReader reader)
    {
        base.Deserialize(reader);
        m_netID.Deserialise(reader);
        SanityCheckReader(reader);
    }

    public override void Serialize(NetworkWriter writer)
    {
        base.Serialize(writer);
        GDbg.assert(m_netID.IsValid());
        m_netID.Serialise(writer);
        SanityCheckWriter(writer);
    }
}
}

/*
 * Network message carrying a networked object id and a score value; pooled instances are reset by
 * Refurbish, duplicated by CopyFrom, and written and read field by field in matching order.
 */
using UnityEngine;
using UnityEngine.Networking;
using FG.Common;
using MIVAREX.Utility;

public class GameMessageServerEnableTagAccessory : GameMessageBase, ICopyable<GameMessageServerEnableTagAccessory>
{
    public MIVAREXNetID NetObjectId;

    public int ScoreValue;
    
    public GameMessageServerEnableTagAccessory() 
        : base(EnumGameMessageType.GMT_SERVER_ENABLE_TAG_ACCESSORY)
    {
    }

    public GameMessageServerEnableTagAccessory(MIVAREXNetID netObjectId)
        : base(EnumGameMessageType.GMT_SERVER_ENABLE_TAG_ACCESSORY)
    {
        GDbg.assert(netObjectId.IsValid());
        NetObjectId = netObjectId;
    }

    public void CopyFrom(GameMessageServerEnableTagAccessory original)
    {
        NetObjectId = original.NetObjectId;
        ScoreValue = original.ScoreValue;
    }

    public override void Refurbish()
    {
        NetObjectId.Clear();
    }

    public override void Deserialize(NetworkReader reader)
    {
        base.Deserialize(reader);
        // Reads must follow the order Serialize writes: the base header, then the id, then the
        // score.
        NetObjectId.Deserialise(reader);
        // The score is cast to uint for writing and back to int here, so the same 32-bit pattern
        // comes back, negative values included.
        ScoreValue = (int)reader.ReadPackedUInt32();
        SanityCheckReader(reader);
    }

    public override void Serialize(NetworkWriter writer)
    {
        base.Serialize(writer);
        GDbg.assert(NetObjectId.IsValid());
        NetObjectId.Serialise(writer);
        writer.WritePackedUInt32((uint)ScoreValue);
        SanityCheckWriter(writer);
    }
}

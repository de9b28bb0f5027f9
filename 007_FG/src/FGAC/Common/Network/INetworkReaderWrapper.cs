/*
 * Reader wrapper with one method per type: byte, bool, 32- and 64-bit integers, uint, float,
 * Vector3 and string.
 */
using UnityEngine;

namespace FGAC.Common.Network
{
    public interface INetworkReaderWrapper
    {
        byte ReadByte();

        bool ReadBoolean();

        int ReadInt32();

        long ReadInt64();

        uint ReadUInt32();

        float ReadSingle();

        Vector3 ReadVector3();

        string ReadString();
    }
}

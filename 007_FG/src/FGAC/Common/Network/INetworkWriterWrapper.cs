/*
 * Writer wrapper whose Write overloads match the reader wrapper's methods type for type. C# picks
 * the overload from the argument's static type, so Write(5) calls Write(int), which pairs with
 * ReadInt32.
 */
using UnityEngine;

namespace FGAC.Common.Network
{
    public interface INetworkWriterWrapper
    {
        void Write(byte value);

        void Write(bool value);

        void Write(int value);

        void Write(long value);

        void Write(uint value);

        void Write(float value);

        void Write(Vector3 value);

        void Write(string value);
    }
}

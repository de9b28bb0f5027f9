/*
 * Attribute that carries one key name string, fixed when constructed and read-only afterward.
 */
using System;

namespace DeviceIO.KeyStorage
{
    public class KeyNameAttribute : Attribute
    {
        public KeyNameAttribute(string  keyName)
        {
            this.KeyName = keyName;
        }

        public string KeyName { get; }
    }
}

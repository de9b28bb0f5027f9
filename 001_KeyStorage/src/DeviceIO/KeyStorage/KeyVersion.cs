/*
 * Version numbers for the stored layout; Current is Json.
 */
namespace DeviceIO.KeyStorage
{
    public class KeyVersion
    {
        public const int Current = KeyVersion.Json;
        public const int Binary = 0x00;
        public const int Json = 0x01;
    }
}

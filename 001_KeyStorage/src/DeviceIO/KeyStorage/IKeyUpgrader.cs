/*
 * Checked with IsRequired, run per key with Upgrade, then ended with MarkComplete.
 */
namespace DeviceIO.KeyStorage
{
    public interface IKeyUpgrader
    {
        bool IsRequired();

        void Upgrade(string key);

        void MarkComplete();
    }
}

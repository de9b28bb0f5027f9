/*
 * Declares start-up and shutdown calls for a platform statistics service.
 */
namespace FG.Common
{
    public interface IStatPlatformService
    {
        void Initialize();
        void Shutdown();
    }
}

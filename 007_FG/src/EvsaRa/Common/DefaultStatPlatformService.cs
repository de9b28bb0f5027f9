/*
 * Implements the stat platform service with empty initialize and shutdown methods.
 */
using FG.Common;
namespace EvsaRa.Common 
{
    public class DefaultStatPlatformService : IStatPlatformService {

        public void Initialize() {
        }

        public void Shutdown() {
        }
    }
}

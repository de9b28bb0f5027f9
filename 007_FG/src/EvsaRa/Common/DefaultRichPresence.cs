/*
 * Accepts rich presence message ids and discards them without effect.
 */
using FG.Common;
namespace EvsaRa.Common {
    public class DefaultRichPresence : IRichPresence
    {
        public void SetPresenceData(string messageId)
        {
            
        }
    }
}

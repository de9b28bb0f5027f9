/*
 * Sets rich presence data from a single message ID string.
 */
namespace FG.Common
{
    public interface IRichPresence
    {
        void SetPresenceData(string messageId);
	}
}

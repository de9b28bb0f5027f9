/*
 * Implements the core-party invite hook interface with no behaviour: Init,
 * HandleSendNativeInviteResult and Dispose do nothing, and this class never raises
 * OnSendNativeInvite.
 */
namespace FG.Common
{
   public class DefaultCorePartyInviteHookService : ICorePartyInviteHookService
    {
        public event CorePartyInviteHookService.SendNativeInvite OnSendNativeInvite;

        public void Init()
        {
            // Do nothing
        }

        public void HandleSendNativeInviteResult(ulong uiEventId, CorePartyInviteHookService.Result result)
        {
            // Do nothing
        }

        public void Dispose()
        {
            // Do nothing
        }
    }
}

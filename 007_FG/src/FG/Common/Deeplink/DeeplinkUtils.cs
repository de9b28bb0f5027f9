/*
 * Acts on a deeplink: local fg links are broadcast as a DeeplinkRaisedEvent through
 * Broadcaster.Instance, https links are opened with Application.OpenURL, and anything else returns
 * false without action.
 */
using FG.Common.CMS;
using UnityEngine;
using Events;

namespace FG.Common.Deeplink
{
    public struct DeeplinkRaisedEvent : IEvent
    {
        public DeeplinkSchema Deeplink { get; set; }
    }

    public static class DeeplinkUtils
    {
        public static bool Raise(DeeplinkSchema deeplink)
        {
            if (deeplink.IsLocal())
            {
                var @event = new DeeplinkRaisedEvent { Deeplink = deeplink };
                Broadcaster.Instance.Broadcast(@event);
            }
            else if (deeplink.IsUrl())
            {
                Application.OpenURL(deeplink.Url);
            }
            else
            {
                // Also reached when the Url is null.
                return false;
            }
            
            return true;
        }
    }
}

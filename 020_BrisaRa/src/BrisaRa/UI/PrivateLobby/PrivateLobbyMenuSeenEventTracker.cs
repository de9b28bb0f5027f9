/*
 * Broadcasts a tab-shown event every time this component is enabled, but only while private
 * lobbies V2 are enabled.
 */
using UnityEngine;
using FallGuys.Scheduling.Resolution;
using FG.Common;

namespace BrisaRa.UI.PrivateLobby
{ 
  public class PrivateLobbyMenuSeenEventTracker : MonoBehaviour
  {
    void OnEnable()
    {
      if(PlayerTargetSettings.PrivateLobbiesV2Enabled)
        Events.Broadcaster.Instance.Broadcast(new TabShownPrivateLobbyV2Event());
    }
  }
}

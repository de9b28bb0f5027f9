/*
 * Shows or hides a bot's identifier object: Awake applies the current debug option, then each
 * ToggleBotInfoEvent overrides it until destruction removes the listener.
 */
using Events;
using UnityEngine;
using static SROptions;

namespace FG.Common.AI
{
public class BotDebugger : MonoBehaviour
{
    [SerializeField] private GameObject _botIdentifier;
    private EventSystem.Handle _toggleBotInfoHandle;

    private void Awake()
    {
        _botIdentifier.SetActive(Current.EnableBotIcon);
        _toggleBotInfoHandle = Broadcaster.Instance.Register<ToggleBotInfoEvent>(OnToggleBotInfo);
    }

    private void OnDestroy()
    {
        Broadcaster.Instance.Deregister(_toggleBotInfoHandle);
    }

    private void OnToggleBotInfo(ToggleBotInfoEvent evt)
    {
        _botIdentifier.SetActive(evt.DisplayIcon);
    }
}
}

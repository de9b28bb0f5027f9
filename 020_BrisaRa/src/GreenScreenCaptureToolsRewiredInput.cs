/*
 * Toggles between a green-screen background and the default background when player one presses the
 * green-screen action, but only while capture tools are usable. Each toggle stores the new state
 * on CaptureToolsManager and broadcasts an UpdateGreenScreenCaptureToolStateEvent before swapping
 * which background is active.
 */
using Events;
using BrisaRa;
using MIVAREX.Utility;
using Rewired;
using UnityEngine;

public class GreenScreenCaptureToolsRewiredInput : MonoBehaviour
{
    private const int CaptureToolGreenScreenAction = 151;

    [SerializeField]
    private GameObject _defaultBackground;
    [SerializeField]
    private GameObject _greenScreenBackground;

    private void Awake()
    {
        // The green screen starts hidden, so the first press turns it on.
        _greenScreenBackground.SetActive(false);
    }

    private void Update()
    {
        if (Singleton<CaptureToolsManager>.Instance.CanUseCaptureTools)
        {
            HandleToggleBackground();
        }
    }

    private void HandleToggleBackground()
    {
        const int PLAYER_ONE = 0;
        Player player = ReInput.players.GetPlayer(PLAYER_ONE);

        if (player.GetButtonDown(CaptureToolGreenScreenAction))
        {
            SetGreenScreenActive();
        }
    }

    private void SetGreenScreenActive()
    {
        // The new state is the inverse of the current one, and the default background is always
        // set to the opposite of it.
        bool greenScreenActiveSelf = !_greenScreenBackground.activeSelf;
        Singleton<CaptureToolsManager>.Instance.IsCaptureToolsToggleMenuBackgroundEnabled = greenScreenActiveSelf;

        Broadcaster.Instance.Broadcast(new UpdateGreenScreenCaptureToolStateEvent(greenScreenActiveSelf));

        _greenScreenBackground.SetActive(greenScreenActiveSelf);
        _defaultBackground.SetActive(!greenScreenActiveSelf);
    }
}

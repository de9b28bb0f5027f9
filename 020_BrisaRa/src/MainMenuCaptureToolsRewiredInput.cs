/*
 * Lets player one zoom a Cinemachine virtual camera while capture tools are usable. Each frame,
 * the field of view moves by one degree in the direction of the zoom axis. Zoom only runs for
 * non-joystick input, which is checked each time the component is enabled.
 */
using Cinemachine;
using BrisaRa;
using MIVAREX.Utility;
using Rewired;
using UnityEngine;

public class MainMenuCaptureToolsRewiredInput : MonoBehaviour
{
    private const int CaptureToolsZoomInOutAction = 150;

    [SerializeField]
    CinemachineVirtualCamera _camera;

    private bool _usingController;

    void OnEnable()
    {
        if (ReInput.isReady)
        {
            Player player = ReInput.players.GetPlayer(0);
            Controller controller = RewiredUtility.GetActiveControllerOrAssigned(player);
            // This stays false when Rewired is not ready at enable time, so zoom is then allowed.
            _usingController = controller != null && controller.type == ControllerType.Joystick;
        }
    }

    void Update()
    {
        if (Singleton<CaptureToolsManager>.Instance.CanUseCaptureTools)
        {
            HandleCommonInputs();
        }
    }

    void HandleCommonInputs()
    {
        if (!_usingController)
        {
            HandleCameraZoom();
        }
    }

    void HandleCameraZoom()
    {
        const int PLAYER_ONE = 0;
        Player player = ReInput.players.GetPlayer(PLAYER_ONE);
        float axis = player.GetAxis(CaptureToolsZoomInOutAction);

        // A negative axis widens the field of view and a positive one narrows it. A zero axis
        // leaves it unchanged.
        if (axis < 0f)
        {
            _camera.m_Lens.FieldOfView++;
        }
        else if (axis > 0f)
        {
            _camera.m_Lens.FieldOfView--;
        }
    }
}

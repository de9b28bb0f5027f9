using BrisaRa;
using BrisaRa.UI;
using MIVAREX.Utility;
using Rewired;
using System;
using System.IO;
using UnityEngine;

public class CaptureToolsInputHandler : MonoBehaviour
{
    private const int CaptureToolShowUIAction = 148;
    private const int CaptureToolTakeScreenshotAction = 149;

    /// <summary>
    /// Looked up on every access, so it is null whenever no GlobalDebug object exists.
    /// </summary>
    private static FGDebug.GlobalDebug GlobalDebug => FindObjectOfType<FGDebug.GlobalDebug>();
    private Rewired.Player RewiredPlayer
    {
        get
        {
            const int PLAYER_ONE = 0;

            return ReInput.players.GetPlayer(PLAYER_ONE);
        }
    }

    private bool _isCanvasEnabled = true;

    [SerializeField] CaptureToolsOverlayViewModel _captureToolsViewModel;

    void Update()
    {
        if (Singleton<CaptureToolsManager>.Instance.CanUseCaptureTools)
        {
            UpdateCommonInputHandlers();
        }
    }

    private void UpdateCommonInputHandlers()
    {
        HandleToogleUI();
        HandleTakeScreenshot();
    }

    private void HandleToogleUI()
    {
        if (RewiredPlayer.GetButtonDown(CaptureToolShowUIAction))
        {
            // When the capture widget is open the first press only closes it; the next press
            // toggles the whole overlay.
            if (_captureToolsViewModel && _captureToolsViewModel.ShowCaptureToolsUI)
            {
                // close capture tools UI widget when orbital toggle is pressed while capture ui is open
                _captureToolsViewModel.ShowCaptureToolsUI = false;
            }
            else if (GlobalDebug)
            {
                // toggle orbital UI (including capture tools UI widget)
                GlobalDebug.UIToggler.Toggle();

                // Tracked locally rather than read from the toggler, so it can drift if the UI is
                // toggled elsewhere.
                _isCanvasEnabled = !_isCanvasEnabled;
                Events.Broadcaster.Instance.Broadcast(new CaptureToolsManager.CaptureToolsToggleUIEvent() { visible = _isCanvasEnabled });

                // open capture tools UI widget when enabled
                if (_isCanvasEnabled)
                {
                    _captureToolsViewModel.ShowCaptureToolsUI = true;
                }
            }           
        }
    }

    private void HandleTakeScreenshot()
    {
        if (RewiredPlayer.GetButtonDown(CaptureToolTakeScreenshotAction))
        {
            string folderPath = Path.Combine(Directory.GetCurrentDirectory(), "Screenshots");

            // Check if the folder exists
            if (!Directory.Exists(folderPath))
            {
                // Create the folder if it doesn't exist
                Directory.CreateDirectory(folderPath);
            }

            // Get the current date and time in a specific format
            string timestamp = DateTime.Now.ToString("dd-MM-yyyy-HH-mm-ss-ff");

            // Combine the folder path and timestamp to create the full screenshot path
            string screenshotName = $"Screenshot_{timestamp}.png";
            string screenshotPath = Path.Combine(folderPath, screenshotName);

            // Capture the screenshot
            ScreenCapture.CaptureScreenshot(screenshotPath);

            // Notify that the screenshot was saved
            Debug.LogFormat("[CAPTURE TOOLS] Took screenshot ({0})", screenshotPath);
        }
    }
}
